using System;

using Resco.UIElements;
using Welvirix.UI.Forms;
using NorleVel;

namespace Welvirix.UI.Panels
{
    // This menu item is represented by a top text label.
    // It also contains a centred image (which will be a switch).
    public class GPanelMenuItemGrid : GPanelMenuItem
    {

        private UIImage imageMain;

        protected UIImage imageLED;

        private LoadImageDelegate theImageFunc;

        private StateDelegate theLedImageFunc;

		// Constructor.   
		public GPanelMenuItemGrid(GFormMenu parentMenu) : base(parentMenu)
		{
			// Instantiate the components.
			InitializeComponent();
            
		}


		// Method to update the background according to selected background style.
        public override void refreshBackground()
        {
            // The base refresh runs first. The image function is then called without a check, so
            // setMenuItem must have supplied a non-null imageFunc before any refresh.
            base.refreshBackground();
            SuspendLayout();
            imageMain.Image = theImageFunc();
            // With no LED state function, the LED is cleared on every refresh, even if setMenuItem
            // was given ledOn true.
            bool bLedOn = false;
            if (theLedImageFunc != null)
            {
                bLedOn = theLedImageFunc();
            }

            if (bLedOn)
                imageLED.Image = GridIcons.GetRedLED();
            else
                imageLED.Image = null;

            ResumeLayout();
        }



		// Method to reset the language at the item.
		public override void resetLanguage()
		{
            // Set the font
            Caption.Font = Fonts.getInstance().aaDashboardTile;
		}


		// Method to set this as a menu item
		public void setMenuItem(string strLabel, System.Drawing.Image imageMain, bool ledOn,
					SetDelegate tfunction, HoldDelegate hfunction, E_MENU_ID nextmenu, LoadImageDelegate imageFunc, StateDelegate imageLedFunc)
		{
            // These functions are kept for later refreshes. The image and LED state passed here
            // last only until the next refreshBackground.
            theImageFunc = imageFunc;
            theLedImageFunc = imageLedFunc;

			//  Set out the text (which we assumed will be in lower case form a language
			//  file for example)
			// We set it to uppercase here to save replicating the fonts for bold and non bold.
			this.Caption.Text = strLabel.ToUpper();

			//  Set out the colour image for the pbscolour and upload.
			this.imageMain.Image = imageMain;

			// Set the next menu to go to.
			NextMenu = nextmenu;

            // Display a red LED if the item is enabled, otherwise no image.
            if (ledOn)
                imageLED.Image = GridIcons.GetRedLED();
            else
                imageLED.Image = null;

			HoldFunction = hfunction;
			TouchFunction = tfunction;
		}



		/// <summary>
		/// The LED sits at x=98 and is 28 wide, so it ends at x=126 inside the 132-wide tile. The
		/// caption sits at y=103 with height 16, ending at 119 of 126.
		/// </summary>
		private void InitializeComponent()
		{
            this.imageLED = new Resco.UIElements.UIImage();
            this.Caption = new Resco.UIElements.UILabel();
            this.imageMain = new Resco.UIElements.UIImage();

            this.SuspendLayout();

            // 
            // imageLED
            // 
            this.imageLED.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 98, 0, 0, 0, 28, 27);
            this.imageLED.Name = "imageLED";

            // 
            // Caption
            // 
            this.Caption.AutoSize = false;
            this.Caption.Font = NorleVel.Fonts.getInstance().aaDashboardTile;
            this.Caption.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 2, 103, 0, 0, 128, 16);
            this.Caption.Name = "Caption";
            this.Caption.Text = "LABEL";
            this.Caption.TextAlignment = Resco.Drawing.Alignment.TopLeft;

            // 
            // imageMain
            // 
            this.imageMain.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Stretch, 18, 28, 0, 25, 96, 90);
            this.imageMain.Name = "imageMain";

            // 
            // GPanelMenuItemGrid
            // 
            this.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.Children.Add(this.Caption);
            this.Children.Add(this.imageMain);
            this.Children.Add(this.imageLED);
            this.Size = new System.Drawing.Size(132, 126);

            this.ResumeLayout();
		}

	}
}
