using System;
using System.Windows.Forms;

using Resco.UIElements;

using NorleVel;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;

namespace Welvirix.Utilities.Keypads
{
    /// <summary>
    /// Base of the entry keypads: a caption, an entry box and the page the keys go on,
    /// with OK on footer button 3; shown on the navigation stack until OK or Back.
    /// </summary>
    public abstract class EntryFormBase : GFormPages
    {
        protected UIPanel elementPanel;
        protected UITextBox NumberEntryBox;
        protected GPanelCaption titleLabel;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            elementPanel = new UIPanel();
            elementPanel.AllowedScrollDirection = ScrollDirection.None;
            elementPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 272, 461);
            MainPagePanel.Children.Add(elementPanel);

            titleLabel = new GPanelCaption(this);
            titleLabel.AllowedScrollDirection = ScrollDirection.None;
            titleLabel.EnableScroll = false;
            titleLabel.Layout = Fonts.getInstance().CAPTION_LAYOUT;
            elementPanel.Children.Add(titleLabel);

            NumberEntryBox = new UITextBox();
            NumberEntryBox.Font = Fonts.getInstance().aa36Bold;
            NumberEntryBox.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, 84, 0, 0, 266, 52);
            NumberEntryBox.TextChanged += new EventHandler(NumberEntryBox_TextChanged);
            NumberEntryBox.Click += new UIMouseEventHandler(NumberEntryBox_Click);
            elementPanel.Children.Add(NumberEntryBox);
        }

        /// <summary>
        /// Called when the text of the entry box changes.
        /// </summary>
        protected virtual void NumberEntryBox_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called when the entry box is touched.
        /// </summary>
        protected virtual void NumberEntryBox_Click(object sender, UIMouseEventArgs e)
        {
        }

        /// <summary>
        /// Accepts the entry and closes the keypad.
        /// </summary>
        protected virtual void Click_OK(object sender, UIMouseEventArgs e)
        {
            DialogResult = DialogResult.OK;
            GoBack(sender, e);
        }

        /// <summary>
        /// Shows the keypad with the given caption and waits until OK or Back closes it.
        /// </summary>
        public DialogResult Show(string sTitle)
        {
            titleLabel.setCaption(sTitle);
            DialogResult = DialogResult.Cancel;
            ShowForm();
            TopMost = true;
            while (Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return DialogResult;
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            elementPanel.BackColor = Colours.COLOR_TRANS;
            NumberEntryBox.BackColor = Colours.COLOR_TEXTBOX;
            NumberEntryBox.ForeColor = Colours.COLOR_TEXTBOX_TEXT;
            gformPanelFooter.getButton3().Image = ButtonIcons.GetTick();
        }

        public override void setButton3()
        {
            gformPanelFooter.getButton3().Visible = true;
            gformPanelFooter.getButton3().AddClickEventHandler(Click_OK);
        }

        public override void setButton4()
        {
            gformPanelFooter.getButton4().Visible = false;
        }
    }
}
