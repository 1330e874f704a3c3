/*
 * Draws the caption strip of a GForm: a single label on a panel coloured with the caption colours.
 * The constructor builds the label, then registers the panel in the form's background list, then
 * applies the colours. The label must exist before refreshBackground touches it. setCaption
 * reloads the caption font before showing the text in upper case.
 */
using System;
using Resco.UIElements;
using NorleVel;
using System.Drawing;
using Resco.Drawing;
using Welvirix.UI.Forms;
using Welvirix.UI.Interfaces;

namespace Welvirix.UI.Panels
{
	public class GPanelCaption : UIUserPanel , IBackgroundHandler
	{
		private UILabel label;

		private GForm					theForm;

		public GPanelCaption(GForm form)
		{
			theForm = form;

			this.InitializeComponent();
			this.addToList();
			this.refreshBackground();
		}

		public void addToList()
		{
			// Joining formBackgroundList lets the form reach this panel again through
			// IBackgroundHandler.
			theForm.formBackgroundList.Add(this);
		}

		public void refreshBackground()
		{
			this.SuspendLayout();

			this.BackColor = Colours.COLOR_CAPTION;
			label.ForeColor = Colours.COLOR_CAPTION_TEXT;

			this.ResumeLayout();
		}

		//----------------------------------
		public void refreshLanguage()
		{
			//Language maybe changed.
			label.Font = Fonts.getInstance().aaCaption;
			label.Refresh();
		}

		public void setCaption(string strCaption)
		{
			refreshLanguage();
			label.Text = strCaption.ToUpper();
		}

		/// <summary>
		/// Moves the label to the top-left corner at (6, 6) with a 260x70 area, replacing the
		/// designer layout.
		/// </summary>
		public void setLabelLayoutForDocumenting()
		{
			label.TextAlignment = Alignment.TopLeft;
			label.Size = new System.Drawing.Size(260, 70);
			label.Location = new System.Drawing.Point(6, 6);
		}

		#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			label = new Resco.UIElements.UILabel();

			this.SuspendLayout();

            // label
            this.label.Font = Fonts.getInstance().aaCaption;
            this.label.AutoSize = false;
            this.label.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.LeftMargins, Resco.UIElements.VAlignment.CenterMargins, 6, 0, 0, 3, 266, 70);
            this.label.Name = "label";
            this.label.Text = "DASHBOARD";
            this.label.TextAlignment = Resco.Drawing.Alignment.BottomLeft;

            // this
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Children.Add(this.label);
            this.Size = new System.Drawing.Size(266, 70);

			this.ResumeLayout();
        }

        #endregion
    }
}
