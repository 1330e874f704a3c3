/*
 * Shows a borderless, always-on-top strip 272 by 12 pixels that holds two public labels for
 * callers to fill: one left-aligned at the left edge and one right-aligned beside it. OnLoad
 * applies the status-bar colours and places the strip at 0,18 before the base load runs.
 */
using System;
using NorleVel ;
using System.ComponentModel ;
using System.Drawing ;
using System.Windows.Forms ;

namespace Welvirix.Logging
{
	public class LogStatusBar : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer 			components;

		public System.Windows.Forms.Label					DataPointsCaption;
		public System.Windows.Forms.Label 					FilenameCaption;

		protected override void Dispose( bool disposing )
		{
			if( 	disposing 
				&& 	(components != 		null))
			{
				components.Dispose();
			}

			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code

		private void 	InitializeComponent()
		{
			this.DataPointsCaption 		= 		new 		System.Windows.Forms.Label();
			this.FilenameCaption 		= 		new 		System.Windows.Forms.Label();

			this.SuspendLayout();

			// 
			// DataPointsCaption
			// 
			this.DataPointsCaption.Font 			=		Fonts.getInstance().LogStatusBarFont;
			this.DataPointsCaption.Location 		= 		new 		System.Drawing.Point( 136 			, 	0 );
			this.DataPointsCaption.Size 			= 		new 		System.Drawing.Size( 129 			,	12 );
			this.DataPointsCaption.TextAlign 		= 		ContentAlignment.TopRight;
			// 
			// FilenameCaption
			// 
			this.FilenameCaption.Font 				=		Fonts.getInstance().LogStatusBarFont;
			this.FilenameCaption.Location 			= 		new 		System.Drawing.Point( 4 			,	 0 );
			this.FilenameCaption.Size 				= 		new 		System.Drawing.Size( 129 			,	 12 );
			this.FilenameCaption.TextAlign 			= 		ContentAlignment.TopLeft;
			// 
			// LogStatusBar
			// 
			this.AutoScaleMode 						= 		System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll 						= 		false;
			this.Size 								= 		new System.Drawing.Size( 272 	, 	12 );
			this.ControlBox 						= 		false;	
			this.Controls.Add( this.FilenameCaption );
			this.Controls.Add( this.DataPointsCaption );
			this.FormBorderStyle 					= 		FormBorderStyle.None ;
			this.TopMost 							= 		true ;
			this.ResumeLayout( false );
		}
		#endregion


		public 	LogStatusBar()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Both labels and the form take the first label's colours, so all three stay the same.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			this.DataPointsCaption.BackColor 		= 		Colours.STATUS_BAR_BACKCOLOR;
			this.DataPointsCaption.ForeColor 		= 		Colours.STATUS_BAR_FORECOLOR;
			this.FilenameCaption.BackColor 			= 		this.DataPointsCaption.BackColor;
			this.FilenameCaption.ForeColor 			= 		this.DataPointsCaption.ForeColor;
			this.BackColor							=		this.DataPointsCaption.BackColor;				
			this.Location 							= 		new 	System.Drawing.Point( 0 , 18) ;
			base.OnLoad(e);
		}

	}
}
