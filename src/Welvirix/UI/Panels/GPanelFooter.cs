/*
 * Builds the 42-pixel-high footer bar with four borderless, non-focusable buttons separated by
 * three divider images, then applies theme images and colours to them. Only the first two buttons
 * are shown, and they are wired to the owning form's GoBack and GoHome. The third and fourth
 * buttons and the third divider start hidden and are handed out through the getters.
 * refreshBackground can be called again after a theme change to re-read images and colours.
 */
using Resco.UIElements;
using Welvirix.UI.Controls;
using Welvirix.Controls;
using Welvirix.UI.Forms;
using Welvirix.UI.Interfaces;
using NorleVel.Utilities;

namespace Welvirix.UI.Panels
{
    public class GPanelFooter : UIUserPanel, IBackgroundHandler
    {
        private static int NUM_BUTTONS = 4;
        private GUIButton[] button = new GUIButton[NUM_BUTTONS];

        private GForm theForm;

        private UIImage imgDivider1;
        private UIImage imgDivider2;
        public UIImage imgDivider3;

        private System.ComponentModel.IContainer components;

        public GPanelFooter(GForm form)
        {
            // Must be set before InitializeComponent, which binds the back and home button clicks
            // to this form.
            theForm = form;

            InitializeComponent();
            addToList();

            refreshBackground();
        }

        public void addToList()
        {
        }

        public void refreshLanguage()
        {
        }

        public void refreshBackground()
        {
            SuspendLayout();

            BackgroundImage = NorleVel.Backgrounds.GetFooter();

            for (int i = 0; i < NUM_BUTTONS; i++)
            {
                button[i].BackColor = NorleVel.Colours.COLOR_TRANS;
                button[i].PressedBackground.BackColor = NorleVel.Colours.COLOR_CAPTION_PRESSED;
                button[i].ForeColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
            }

            imgDivider1.ImageSource = NorleVel.Backgrounds.GetDivider1();
            imgDivider2.ImageSource = NorleVel.Backgrounds.GetDivider2();
            // The third divider reuses the first divider's image.
            imgDivider3.ImageSource = NorleVel.Backgrounds.GetDivider1();

            button[0].Image = NorleVel.ButtonIcons.GetBack();

            // The home button shows an alarm variant of its icon while the start state is set.
            if (NorleVel.Program.isStartStateSet())
            {
                button[1].Image = NorleVel.ButtonIcons.GetHomeAlarm();
            }
            else
            {
                button[1].Image = NorleVel.ButtonIcons.GetHome();
            }

            ResumeLayout();
        }

        /// <summary>
        /// Buttons are 65 pixels wide at x 0, 66, 137 and 204, leaving room for the dividers at x
        /// 65 (1 wide), 131 (6 wide) and 202 (1 wide).
        /// </summary>
        private void InitializeComponent()
        {
            for (int i = 0; i < NUM_BUTTONS; i++)
            {
                button[i] = new GUIButton();
                button[i].BorderThickness = 0;
                button[i].BorderColor = System.Drawing.Color.Transparent;
                button[i].IsFocusable = false;
                button[i].TabStop = false;
                Children.Add(button[i]);
            }
            imgDivider1 = new UIImage();
            imgDivider2 = new UIImage();
            imgDivider3 = new UIImage();
            imgDivider3.Visible = false;
            SuspendLayout();
            // 
            // this
            //
            AllowedScrollDirection = ScrollDirection.None;
            EnableScroll = false;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BorderColor = System.Drawing.Color.Transparent;
            Size = new System.Drawing.Size(272, 42);
            // 
            // imgDivider1
            //
            imgDivider1.Layout = new ElementLayout(HAlignment.Left, VAlignment.Bottom, 65, 4, 0, 0, 1, 42);
            // 
            // imgDivider2
            //
            imgDivider2.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 131, 4, 0, 0, 6, 42);
            //
            // imgDivider3
            //
            imgDivider3.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 202, 4, 0, 0, 1, 42);

            // 
            // GPanelFooter
            //
            button[0].UnscribeDefaultHandler();
            button[0].Click += new UIMouseEventHandler(theForm.GoBack);

            button[1].UnscribeDefaultHandler();
            button[1].Click += new UIMouseEventHandler(theForm.GoHome);


            Children.Add(imgDivider1);
            Children.Add(imgDivider2);
            Children.Add(imgDivider3);

            // 
            // buttons
            //
            int left = 0;
            int top = 2 + 2; // offset for icon

            button[0].Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, left, top, 0, 0, 65, 42);
            left += 65 + 1;

            button[1].Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, left, top, 0, 0, 65, 42);
            left += 65 + 6;

            button[2].Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, left, top, 0, 0, 65, 42);
            button[2].Visible = false;
            left += 65 + 2;

            button[3].Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, left, top, 0, 0, 65, 42);
            button[3].Visible = false;
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public GUIButton getButton1()
        {
            return button[0];
        }

        public GUIButton getButton2()
        {
            return button[1];
        }

        public GUIButton getButton3()
        {
            return button[2];
        }

        public GUIButton getButton4()
        {
            return button[3];
        }

        public UIImage getDivider3()
        {
            return imgDivider3;
        }
    }
}
