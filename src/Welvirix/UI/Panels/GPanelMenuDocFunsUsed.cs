/*
 * Shows a menu list item with a translated upper-case title and two value lines beside a measure
 * icon and a source icon. SetMenuItemDocOverview stores the three delegates and calls the array
 * delegate once. It fills the labels in order: the title at index 0, then the top and bottom value
 * lines. The title and bottom line start hidden and become visible only when a non-null entry
 * reaches them. In the dark theme the value lines turn deep sky blue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Resco.UIElements;
using Welvirix.Controls;

namespace Welvirix.UI.Panels
{

	public class GPanelMenuItemDocFuncsUsed : GPanelMenuItemList
	{
		private System.ComponentModel.IContainer components;
		private GUILabel                Title;
		private GUIImage				TopLeft;
		private GUILabel                TopRight;
		private GUIImage				BottomLeft;
		private GUILabel                BottomRight;
		public SetStringDelegate 	SetValueDelegate;
		public GetDelegate			GetValueDelegate;
		public GetStringArrayDelegate GetArrayDelegate;

		public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
		{
			GetArrayDelegate = ofunction;
		}

		/// <summary>
		/// Array positions 0, 1 and 2 map to Title, TopRight and BottomRight; the constructor fills
		/// them after InitializeComponent creates the labels. The array delegate is therefore
		/// expected to return at most three entries.
		/// </summary>
		private GUILabel [] labelArray = new GUILabel[3];
		private Font FontLarge = NorleVel.Fonts.getInstance().aa20Bold;

		public GPanelMenuItemDocFuncsUsed(Welvirix.UI.Forms.GFormMenu parentMenu)
			: base(parentMenu)
		{
			this.InitializeComponent();
			labelArray[0] = Title;
			labelArray[1] = TopRight;
			labelArray[2] = BottomRight;
		}

		public override void GPanelMenuItem_Click(Object sender, UIMouseEventArgs e)
		{
			base.GPanelMenuItem_Click(sender, e);
		}


		public void SetMenuItemDocOverview(SetStringDelegate sfunction, GetDelegate gfunction, GetStringArrayDelegate afunction)
		{
			GetValueDelegate = gfunction;
			SetValueDelegate = sfunction;
			GetArrayDelegate = afunction;
			// The array delegate runs at once, so its strings are shown when this call returns.
			System.String[] myString = afunction.Invoke();

			int count = 0;
			foreach (System.String value in myString)
			{
				if (value != null)
				{
					if (count == 0)
					{
						labelArray[count].Text = Welvirix.DInstrument.Translate(value).ToUpper();
                        
					}
					else
					{
						labelArray[count].Text = value;
						if (NorleVel.Program.Instrument.ReadInstrumentTheme() == NorleVel.E_THEME.Dark)
						{
							labelArray[count].ForeColor = Color.DeepSkyBlue;

						}
					}
					labelArray[count].Visible = true;
				}
				// count also advances past null entries, keeping positions aligned. For example,
				// {"ID_X", null, "b"} sets Title and BottomRight and leaves TopRight as it was.
				count++;
			}  
		}	
        
		/// <summary>
		/// The value is forwarded only when a set delegate has been supplied.
		/// </summary>
		public void setValue(string value)
		{
			if (SetValueDelegate != null)
				SetValueDelegate.Invoke(value);
		}

		public override void resetLanguage()
		{
		}

		public void LoadResults(string filename)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Icons sit at x = 3 and labels at x = 3 + 40 = 43. The rows start at y = 3 for the title,
		/// and y = 28 and y = 53 for the two value lines.
		/// </summary>
		private void InitializeComponent()
		{

			this.SuspendLayout();

			Title = new GUILabel();
			TopRight = new GUILabel();
			BottomRight = new GUILabel();
			TopLeft = new GUIImage();
			BottomLeft = new GUIImage();

			int leftBorder = 3;
			int topBorder = 3;
			int iconXcoord = leftBorder + 40;
			int ySize = 40;
			int xSize = 260;

			Title.Font = FontLarge;
			Title.Layout = new ElementLayout(HAlignment.LeftMargins, VAlignment.TopMargins, leftBorder, topBorder , 0, 0, xSize, ySize);
			Title.Visible = false;

			TopLeft.Layout = new ElementLayout(HAlignment.LeftMargins, VAlignment.TopMargins, leftBorder, topBorder + 25, 0, 0, 24, 24);
			TopLeft.Visible = true;
			TopLeft.Image = NorleVel.ListIcons.GetMeasureSmall();

			BottomLeft.Layout = new ElementLayout(HAlignment.LeftMargins, VAlignment.TopMargins, leftBorder, topBorder + 50, 0, 0, 24, 24);
			BottomLeft.Size = new System.Drawing.Size(24, 24);
			BottomLeft.Visible = true;
			BottomLeft.Image = NorleVel.ListIcons.GetSourceSmall();

			TopRight.Font = FontLarge;
			TopRight.Layout = new ElementLayout(HAlignment.LeftMargins, VAlignment.TopMargins, iconXcoord, topBorder + 25, 0, 0, xSize, ySize);
			TopRight.Visible = true;

			BottomRight.Font = FontLarge;
			BottomRight.Layout = new ElementLayout(HAlignment.LeftMargins, VAlignment.TopMargins, iconXcoord, topBorder +50, 0, 0, xSize, ySize);
			BottomRight.ForeColor = System.Drawing.Color.SlateGray;
			BottomRight.Visible = false;	

			this.Children.Add(Title);
			this.Children.Add(TopLeft);
			this.Children.Add(TopRight);
			this.Children.Add(BottomLeft);
			this.Children.Add(BottomRight);

			this.ResumeLayout();
		}
		#endregion
	}
}
