/*
 * Lets the user choose one string from a list shown six rows per page, and returns OK with the
 * chosen index or the preset Cancel. ShowDialog stores the items and the marked index, opens on
 * the page that holds that index, and pumps messages until the form is hidden. Footer buttons 3
 * and 4 page up and down. ShowItems rebuilds the rows and shows each paging button only where
 * there is a page to go to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Resco.UIElements;

using NorleVel;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;

namespace Welvirix.Utilities.Keypads
{
    /// <summary>
    /// Picker: a caption over a list of items, a page at a time (page up/down on footer buttons 3 and 4);
    /// touching an item chooses it and closes the list.
    /// </summary>
    public class SelectionListForm : GFormPages
    {
        private const int ITEMS_PER_PAGE = 6;
        /// <summary>
        /// Rows are 54 pixels high with a 2-pixel gap, so itemPanel is 6 * 56 = 336 pixels high.
        /// </summary>
        private const int ITEM_HEIGHT = 54;

        private UIPanel itemPanel;
        private GPanelCaption titleLabel;
        private string[] items = new string[0];
        private int selectedIndex = -1;
        /// <summary>
        /// Index in items of the top row; it starts at 0 or on a page boundary and moves by whole
        /// pages, so it stays a multiple of six.
        /// </summary>
        private int firstItem;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            UIPanel panel = new UIPanel();
            MainPagePanel.Children.Add(panel);

            titleLabel = new GPanelCaption(this);
            titleLabel.AllowedScrollDirection = ScrollDirection.None;
            titleLabel.EnableScroll = false;
            titleLabel.Layout = Fonts.getInstance().CAPTION_LAYOUT;
            panel.Children.Add(titleLabel);

            itemPanel = new UIPanel();
            itemPanel.AllowedScrollDirection = ScrollDirection.None;
            itemPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 84, 0, 0, 272, ITEMS_PER_PAGE * (ITEM_HEIGHT + 2));
            panel.Children.Add(itemPanel);
        }

        private void ShowItems()
        {
            itemPanel.Children.Clear();
            for (int i = firstItem; i < items.Length && i < firstItem + ITEMS_PER_PAGE; i++)
            {
                UIButton item = new UIButton();
                // The button name carries the item's absolute index, which Item_Click parses back.
                item.Name = i.ToString();
                item.Text = items[i];
                item.Font = Fonts.getInstance().aa22Bold;
                item.BorderThickness = 0;
                item.IsFocusable = false;
                item.Location = new Point(3, (i - firstItem) * (ITEM_HEIGHT + 2));
                item.Size = new Size(266, ITEM_HEIGHT);
                item.BackColor = (i == selectedIndex) ? Colours.COLOR_HIGHLIGHT : Colours.COLOR_BUTTON;
                item.PressedBackground.BackColor = Colours.COLOR_BUTTON_PRESSED;
                item.ForeColor = Colours.COLOR_CAPTION_TEXT;
                item.Click += new UIMouseEventHandler(Item_Click);
                itemPanel.Children.Add(item);
            }
            // With 14 items and firstItem 6, rows 6 to 11 are shown and both buttons are visible;
            // at firstItem 12 only rows 12 and 13 show, and page down is hidden.
            gformPanelFooter.getButton3().Visible = firstItem > 0;
            gformPanelFooter.getButton4().Visible = firstItem + ITEMS_PER_PAGE < items.Length;
        }

        private void Item_Click(object sender, UIMouseEventArgs e)
        {
            selectedIndex = Convert.ToInt32(((UIButton)sender).Name);
            DialogResult = DialogResult.OK;
            GoBack(sender, e);
        }

        private void Click_PageUp(object sender, UIMouseEventArgs e)
        {
            firstItem = Math.Max(0, firstItem - ITEMS_PER_PAGE);
            ShowItems();
        }

        private void Click_PageDown(object sender, UIMouseEventArgs e)
        {
            // Page down never moves past the last page.
            if (firstItem + ITEMS_PER_PAGE < items.Length)
            {
                firstItem += ITEMS_PER_PAGE;
            }
            ShowItems();
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            gformPanelFooter.getButton3().Image = ButtonIcons.GetPageUp();
            gformPanelFooter.getButton4().Image = ButtonIcons.GetPageDown();
            // Rebuilding the rows reapplies the current colours to them.
            ShowItems();
        }

        public override void setButton3()
        {
            gformPanelFooter.getButton3().AddClickEventHandler(this.Click_PageUp);
        }

        public override void setButton4()
        {
            gformPanelFooter.getButton4().AddClickEventHandler(this.Click_PageDown);
        }

        /// <summary>
        /// Shows the items (iSelected marked, -1 for none) and waits until one is chosen or Back is pressed.
        /// </summary>
        public DialogResult ShowDialog(string sTitle, string[] sItems, int iSelected)
        {
            items = (sItems != null) ? sItems : new string[0];
            selectedIndex = iSelected;
            // Opens on the page that holds iSelected, e.g. 8 gives 8 - 8 % 6 = 6; an index of 0,
            // -1 or beyond the list opens the first page.
            firstItem = (iSelected > 0 && iSelected < items.Length) ? iSelected - iSelected % ITEMS_PER_PAGE : 0;
            titleLabel.setCaption(sTitle);
            ShowItems();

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

        /// <summary>
        /// Index of the item chosen.
        /// </summary>
        public int getSelectedIndex()
        {
            // After Cancel this is still the iSelected passed to ShowDialog, which may be -1 or
            // out of range.
            return selectedIndex;
        }
    }
}
