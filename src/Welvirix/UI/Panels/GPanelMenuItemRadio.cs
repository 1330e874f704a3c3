/*
 * Shows a menu row with a caption and a radio button that stands for one string choice. A tap on
 * the row or on the button checks the button and raises Touch. It then passes the caption to the
 * supplied SetStringDelegate. Finally it makes the top navigation form show its first page and
 * refresh its language.
 */
using NorleVel;
using Welvirix.UI.Forms;
using Resco.UIElements;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemRadio : GPanelMenuItem
    {
        Resco.UIElements.UIRadioButton radio;

        private MenuItemTouchEvent at;
        public event MenuItemTouchEvent Touch
        {
            add { lock (this) { at += value; } }
            remove { lock (this) { at -= value; } }
        }

        string strCaption = "";
        private SetStringDelegate sbd;

        public GPanelMenuItemRadio(GFormMenu parentMenu, string setValue, SetStringDelegate sbd)
            : base(parentMenu)
        {
            this.sbd = sbd;
            Click += GPanelMenuItemRadio_Click;
            // This must be set before InitializeComponent runs, because that method copies it into
            // Caption.Text.
            strCaption = setValue;
            InitializeComponent();
        }

        public void setChecked()
        {
            radio.Check = true;
        }

        public void setChecked(bool bState)
        {
            radio.Check = bState; 
        }

        private void InitializeComponent()
        {
            radio = new UIRadioButton();
            radio.Layout = new ElementLayout(HAlignment.Right, VAlignment.Center, 0, 0, 22, 0, 28, 60);
            radio.Click += new Resco.UIElements.UIMouseEventHandler(radio_Click);
            radio.MouseDown += new Resco.UIElements.UIMouseEventHandler(radio_MouseDown);

            SuspendLayout();
            // 
            // Caption
            // 
            Caption.AutoSize = false;
            Caption.Font = Fonts.getInstance().aa20Bold;
            Caption.ForeColor = NorleVel.Colours.COLOR_TIME;
            Caption.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 10, 14, 0, 0, 192, 22);
            Caption.Name = "Caption";
            Caption.Text = strCaption;
            Caption.TextAlignment = Resco.Drawing.Alignment.RightBottom;
            // 
            // GPanelMenuItemRadio
            // 
            AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.SystemColors.InactiveCaption;
            Children.Add(Caption);
            Children.Add(radio);
            Size = new System.Drawing.Size(215, 60);
            ResumeLayout();
        }

        public void SetUnicodeFont()
        {
            Caption.Font = Fonts.getInstance().aa20BoldUnicode;
        }

        void radio_MouseDown(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            ShowPressed();
        }

        void GPanelMenuItemRadio_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            // Tapping anywhere on the row behaves the same as tapping the radio button.
            this.radio_Click(sender, e);
        }

        void radio_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            setChecked();
            ShowUnpressed();
            if (at != null)
            {
                at(this, new MenuItemEventArgs());
            }
            // The caption text itself is the value handed back, so each item's caption also serves
            // as its choice.
            sbd(strCaption);
            //show first page (otherwise have to wait for btns)
            NorleVel.Program.navigationGetTop().showFirstPage();
            NorleVel.Program.navigationGetTop().refreshLanguage();
        }

    }
}
