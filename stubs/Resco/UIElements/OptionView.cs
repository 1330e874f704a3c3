// Part of the stand-in for the Resco library: the option view (sections of rows, sub-pages, radio boxes) and its events.
using System;
using System.Collections.Generic;
using System.Drawing;
using Resco.Drawing;

namespace Resco.UIElements
{
    /// <summary>How an option row looks.</summary>
    public enum OptionLabelType
    {
        NormalItem,
        PageDownItem,
        CheckBox
    }

    /// <summary>
    /// The item that an option action is about; set Cancel to stop the action.
    /// </summary>
    public class UIOptionActionEventArgs : EventArgs
    {
        /// <summary>The item.</summary>
        public OptionItem Item { get; private set; }
        /// <summary>Set to stop the action.</summary>
        public bool Cancel { get; set; }

        /// <summary>Action data.</summary>
        public UIOptionActionEventArgs(OptionItem item)
        {
            Item = item;
        }
    }

    /// <summary>Handles an option action.</summary>
    public delegate void UIOptionActionEventArgsHandler(object sender, UIOptionActionEventArgs e);

    /// <summary>
    /// The item about to be selected; set Cancel to keep the old selection.
    /// </summary>
    public class UIOptionViewSelectionEventArgs : EventArgs
    {
        /// <summary>The item about to be selected.</summary>
        public OptionItem SelectedItem { get; private set; }
        /// <summary>Set to keep the old selection.</summary>
        public bool Cancel { get; set; }

        /// <summary>Selection data.</summary>
        public UIOptionViewSelectionEventArgs(OptionItem item)
        {
            SelectedItem = item;
        }
    }

    /// <summary>Handles a selection that is about to change.</summary>
    public delegate void UIOptionViewSelectionEventHandler(object sender, UIOptionViewSelectionEventArgs e);

    /// <summary>
    /// Position holder of the mark at the right of a row.
    /// </summary>
    public class OptionRightControl
    {
        /// <summary>Position of the mark in the row (empty: at the right edge).</summary>
        public Point Location { get; set; }
    }

    /// <summary>
    /// A row of an option section: a small label above a text, an icon, and a mark.
    /// </summary>
    public class OptionItem
    {
        private readonly OptionRightControl m_Right = new OptionRightControl();
        private string m_sText = string.Empty;

        /// <summary>Name of the item.</summary>
        public string Name { get; set; }
        /// <summary>Small caption above the text.</summary>
        public string Label { get; set; }
        /// <summary>Icon at the left.</summary>
        public Image Icon { get; set; }
        /// <summary>Row height (0: the view's RowHeight).</summary>
        public int Height { get; set; }
        /// <summary>Look of the row.</summary>
        public OptionLabelType OptionLabelType { get; set; }
        /// <summary>User data.</summary>
        public object Tag { get; set; }
        /// <summary>Whether the row is shown.</summary>
        public bool Visible { get; set; }
        /// <summary>Whether the row takes clicks.</summary>
        public bool Enabled { get; set; }
        /// <summary>The section holding the item.</summary>
        public OptionSection Section { get; internal set; }

        /// <summary>An empty visible item.</summary>
        public OptionItem()
        {
            Visible = true;
            Enabled = true;
        }

        /// <summary>The main text.</summary>
        public virtual string Text
        {
            get { return m_sText; }
            set
            {
                m_sText = value ?? string.Empty;
                Invalidate();
            }
        }

        /// <summary>The mark at the right.</summary>
        public OptionRightControl RightControl
        {
            get { return m_Right; }
        }

        internal void Invalidate()
        {
            UIOptionView view = Section != null ? Section.View : null;
            if (view != null)
            {
                view.Invalidate();
            }
        }
    }

    /// <summary>A row showing a label and a text.</summary>
    public class OptionLabel : OptionItem
    {
    }

    /// <summary>A row with a text that the application edits.</summary>
    public class OptionTextBox : OptionItem
    {
    }

    /// <summary>
    /// A row that opens a page of its own sections.
    /// </summary>
    public class OptionPage : OptionItem
    {
        private readonly OptionSectionCollection m_Sections;

        /// <summary>An empty page.</summary>
        public OptionPage()
        {
            m_Sections = new OptionSectionCollection(this, null);
            OptionLabelType = OptionLabelType.PageDownItem;
        }

        /// <summary>The sections shown when the page is open.</summary>
        public OptionSectionCollection Sections
        {
            get { return m_Sections; }
        }
    }

    /// <summary>
    /// A row that is checked when clicked, unchecking the other radio boxes of its section.
    /// </summary>
    public class OptionRadioBox : OptionItem
    {
        private bool m_bChecked;

        /// <summary>Whether the row is checked.</summary>
        public bool Checked
        {
            get { return m_bChecked; }
            set
            {
                m_bChecked = value;
                if (value && Section != null)
                {
                    foreach (OptionItem item in Section.Items)
                    {
                        OptionRadioBox other = item as OptionRadioBox;
                        if (other != null && other != this)
                        {
                            other.m_bChecked = false;
                        }
                    }
                }
                if (value && ModifyParentsText && Section != null && Section.Page != null)
                {
                    Section.Page.Text = Text;
                }
                Invalidate();
            }
        }

        /// <summary>Whether checking it goes back to the previous page.</summary>
        public bool AutoBackOnPrevPage { get; set; }
        /// <summary>Whether checking it copies its text to the page that holds it.</summary>
        public bool ModifyParentsText { get; set; }

        /// <summary>A radio box drawn with a check mark.</summary>
        public OptionRadioBox()
        {
            OptionLabelType = OptionLabelType.CheckBox;
        }
    }

    /// <summary>
    /// The items of a section.
    /// </summary>
    public class OptionItemCollection : List<OptionItem>
    {
        private readonly OptionSection m_Owner;

        internal OptionItemCollection(OptionSection owner)
        {
            m_Owner = owner;
        }

        /// <summary>Adds an item.</summary>
        public new void Add(OptionItem item)
        {
            item.Section = m_Owner;
            base.Add(item);
            item.Invalidate();
        }

        /// <summary>Removes all items.</summary>
        public new void Clear()
        {
            base.Clear();
            UIOptionView view = m_Owner.View;
            if (view != null)
            {
                view.Invalidate();
            }
        }
    }

    /// <summary>
    /// A group of option rows under an optional header.
    /// </summary>
    public class OptionSection
    {
        private readonly OptionItemCollection m_Items;

        /// <summary>Name of the section.</summary>
        public string Name { get; set; }
        /// <summary>Header text (empty: no header).</summary>
        public string Text { get; set; }
        /// <summary>Gap between rows.</summary>
        public int Spacing { get; set; }
        /// <summary>Whether the section is shown.</summary>
        public bool Visible { get; set; }
        /// <summary>Whether the rows of the section take clicks.</summary>
        public bool Enabled { get; set; }
        internal OptionPage Page { get; set; }
        internal UIOptionView OwnerView { get; set; }

        /// <summary>Raised (sender: the view) when an item of the section is clicked.</summary>
        public event UIOptionActionEventArgsHandler ItemClicked;

        /// <summary>An empty section.</summary>
        public OptionSection()
        {
            m_Items = new OptionItemCollection(this);
            Visible = true;
            Enabled = true;
        }

        /// <summary>The rows.</summary>
        public OptionItemCollection Items
        {
            get { return m_Items; }
        }

        internal UIOptionView View
        {
            get
            {
                if (OwnerView != null)
                {
                    return OwnerView;
                }
                OptionPage page = Page;
                return page != null && page.Section != null ? page.Section.View : null;
            }
        }

        internal void RaiseItemClicked(UIOptionView view, OptionItem item)
        {
            if (ItemClicked != null)
            {
                ItemClicked(view, new UIOptionActionEventArgs(item));
            }
        }
    }

    /// <summary>
    /// The sections of a view or of a page.
    /// </summary>
    public class OptionSectionCollection : List<OptionSection>
    {
        private readonly OptionPage m_Page;
        private readonly UIOptionView m_View;

        internal OptionSectionCollection(OptionPage page, UIOptionView view)
        {
            m_Page = page;
            m_View = view;
        }

        /// <summary>Adds a section.</summary>
        public new void Add(OptionSection section)
        {
            section.Page = m_Page;
            section.OwnerView = m_View;
            base.Add(section);
            if (m_View != null)
            {
                m_View.Invalidate();
            }
        }
    }

    /// <summary>
    /// A list of option sections; a click on a page row opens its page, a click on a radio box checks it.
    /// </summary>
    public class UIOptionView : UIScrollView
    {
        private readonly OptionSectionCollection m_Sections;
        private readonly Stack<OptionPage> m_Pages = new Stack<OptionPage>();
        private OptionItem m_Selected;
        private OptionItem m_Pressed;

        /// <summary>Raised before the selection changes.</summary>
        public event UIOptionViewSelectionEventHandler SelectionChanging;
        /// <summary>Raised after the selection changed.</summary>
        public event EventHandler SelectionChanged;
        /// <summary>Raised before another page is shown (Item: the page row or the radio box).</summary>
        public event UIOptionActionEventArgsHandler OptionPageChanging;
        /// <summary>Raised after another page is shown.</summary>
        public event UIOptionActionEventArgsHandler OptionPageChanged;

        /// <summary>An empty option view.</summary>
        public UIOptionView()
        {
            m_Sections = new OptionSectionCollection(null, this);
            RowHeight = 40;
            IconAreaWidth = 0;
            RowColor = Color.Transparent;
            SelectedRowColor = SystemColors.Highlight;
        }

        /// <summary>Sections of the main page.</summary>
        public OptionSectionCollection Sections
        {
            get { return m_Sections; }
        }

        /// <summary>The selected item of the page shown.</summary>
        public OptionItem SelectedItem
        {
            get { return m_Selected; }
        }

        /// <summary>Row type of new items (kept).</summary>
        public OptionLabelType DefaultRowType { get; set; }
        /// <summary>Default row height.</summary>
        public int RowHeight { get; set; }
        /// <summary>Width of the icon column.</summary>
        public int IconAreaWidth { get; set; }
        /// <summary>Section border width (kept).</summary>
        public Thickness SectionBorderThickness { get; set; }
        /// <summary>Section corner radius (kept).</summary>
        public int SectionRoundedCornerRadius { get; set; }
        /// <summary>Border colour of the selected row (kept).</summary>
        public Color SelectedBorderColor { get; set; }
        /// <summary>Font of the small labels.</summary>
        public Font LabelFont { get; set; }
        /// <summary>Font of the section headers.</summary>
        public Font HeaderFont { get; set; }
        /// <summary>Colour of the small labels.</summary>
        public Color LabelForeColor { get; set; }
        /// <summary>Colour of the section headers.</summary>
        public Color HeaderForeColor { get; set; }
        /// <summary>Row background.</summary>
        public Color RowColor { get; set; }
        /// <summary>Background of the pressed row.</summary>
        public Color SelectedRowColor { get; set; }

        /// <summary>Goes back from a page to the page that opened it.</summary>
        public void BackToPreviousPage()
        {
            if (m_Pages.Count == 0)
            {
                return;
            }
            OptionPage page = m_Pages.Pop();
            m_Selected = page;
            ScrollPosition = Point.Empty;
            Invalidate();
            if (OptionPageChanged != null)
            {
                OptionPageChanged(this, new UIOptionActionEventArgs(page));
            }
        }

        private IList<OptionSection> ShownSections
        {
            get { return m_Pages.Count > 0 ? (IList<OptionSection>)m_Pages.Peek().Sections : m_Sections; }
        }

        private struct Row
        {
            public OptionSection Section;
            public OptionItem Item;
            public Rectangle Rect;
        }

        private List<Row> Rows()
        {
            List<Row> rows = new List<Row>();
            Rectangle content = ContentRectangle;
            int y = content.Y;
            foreach (OptionSection section in ShownSections)
            {
                if (!section.Visible)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(section.Text))
                {
                    int h = (HeaderFont ?? Font).Height + 6;
                    rows.Add(new Row { Section = section, Rect = new Rectangle(content.X, y, content.Width, h) });
                    y += h;
                }
                foreach (OptionItem item in section.Items.ToArray())
                {
                    if (item.Visible)
                    {
                        int h = item.Height > 0 ? item.Height : RowHeight;
                        rows.Add(new Row { Section = section, Item = item, Rect = new Rectangle(content.X, y, content.Width, h) });
                        y += h + section.Spacing;
                    }
                }
            }
            return rows;
        }

        private OptionItem RowAt(Point p, out OptionSection owner)
        {
            owner = null;
            foreach (Row row in Rows())
            {
                if (row.Item != null && row.Rect.Contains(p.X, p.Y + ScrollPosition.Y))
                {
                    owner = row.Section;
                    return row.Item;
                }
            }
            return null;
        }

        /// <summary>Shows the pressed row.</summary>
        protected override void OnMouseDown(UIMouseEventArgs e)
        {
            OptionSection section;
            m_Pressed = RowAt(e.Location, out section);
            Invalidate();
            base.OnMouseDown(e);
            e.Handled = true;
        }

        /// <summary>Ends the pressed look.</summary>
        protected override void OnMouseUp(UIMouseEventArgs e)
        {
            m_Pressed = null;
            Invalidate();
            base.OnMouseUp(e);
            e.Handled = true;
        }

        internal override void CancelPress()
        {
            m_Pressed = null;
            Invalidate();
        }

        /// <summary>Selects the clicked row and acts on it.</summary>
        protected override void OnClick(UIMouseEventArgs e)
        {
            OptionSection section;
            OptionItem item = RowAt(e.Location, out section);
            base.OnClick(e);
            e.Handled = true;
            if (item == null || !item.Enabled || !section.Enabled)
            {
                return;
            }
            if (SelectionChanging != null)
            {
                UIOptionViewSelectionEventArgs sel = new UIOptionViewSelectionEventArgs(item);
                SelectionChanging(this, sel);
                if (sel.Cancel)
                {
                    return;
                }
            }
            m_Selected = item;
            Invalidate();
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
            section.RaiseItemClicked(this, item);
            OptionPage page = item as OptionPage;
            OptionRadioBox radio = item as OptionRadioBox;
            if (page != null)
            {
                if (!RaiseChanging(page))
                {
                    return;
                }
                m_Pages.Push(page);
                m_Selected = null;
                ScrollPosition = Point.Empty;
                Invalidate();
                if (OptionPageChanged != null)
                {
                    OptionPageChanged(this, new UIOptionActionEventArgs(page));
                }
            }
            else if (radio != null)
            {
                if (radio.AutoBackOnPrevPage && m_Pages.Count > 0 && !RaiseChanging(radio))
                {
                    return;
                }
                radio.Checked = true;
                if (radio.AutoBackOnPrevPage)
                {
                    BackToPreviousPage();
                }
            }
        }

        private bool RaiseChanging(OptionItem item)
        {
            if (OptionPageChanging == null)
            {
                return true;
            }
            UIOptionActionEventArgs args = new UIOptionActionEventArgs(item);
            OptionPageChanging(this, args);
            return !args.Cancel;
        }

        internal override Point ScrollOffset
        {
            get { return Point.Empty; }
        }

        internal override Size ScrollExtent()
        {
            List<Row> rows = Rows();
            return new Size(0, rows.Count == 0 ? 0 : Math.Max(0, rows[rows.Count - 1].Rect.Bottom - ContentRectangle.Bottom));
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            Font font = Font;
            Font labelFont = LabelFont ?? font;
            Color fore = ForeColor;
            foreach (Row row in Rows())
            {
                Rectangle r = row.Rect;
                r.Y -= ScrollPosition.Y;
                OptionItem item = row.Item;
                if (item == null)
                {
                    DrawText(g, row.Section.Text, HeaderFont ?? font, HeaderForeColor.IsEmpty ? fore : HeaderForeColor, r, Alignment.MiddleLeft, false, true);
                    continue;
                }
                DrawHelper.Fill(g, item == m_Pressed ? SelectedRowColor : RowColor, r);
                int left = r.X + Math.Max(6, IconAreaWidth);
                if (item.Icon != null)
                {
                    int w = Math.Max(IconAreaWidth, item.Icon.Width + 8);
                    UIImage.DrawSized(g, item.Icon, new Rectangle(r.X, r.Y, w, r.Height), ImageSizeMode.CenterImageIfSmaller);
                    left = r.X + w;
                }
                Color color = item.Enabled && row.Section.Enabled ? fore : SystemColors.GrayText;
                Rectangle text = Rectangle.FromLTRB(left, r.Top, r.Right - (item.OptionLabelType == OptionLabelType.NormalItem ? 4 : 32), r.Bottom);
                if (!string.IsNullOrEmpty(item.Label))
                {
                    int lh = labelFont.Height + 2;
                    DrawText(g, item.Label, labelFont, LabelForeColor.IsEmpty ? fore : LabelForeColor, new Rectangle(text.X, r.Y + 2, text.Width, lh), Alignment.TopLeft, false, true);
                    text = Rectangle.FromLTRB(text.Left, r.Top + lh, text.Right, r.Bottom);
                }
                DrawText(g, item.Text, font, color, text, Alignment.MiddleLeft, false, true);
                DrawMark(g, item, r, color);
            }
        }

        private static void DrawMark(Graphics g, OptionItem item, Rectangle r, Color color)
        {
            using (Pen pen = new Pen(color, 3))
            {
                if (item.OptionLabelType == OptionLabelType.PageDownItem)
                {
                    int x = r.Right - 18;
                    int y = r.Y + r.Height / 2;
                    g.DrawLines(pen, new Point[] { new Point(x, y - 7), new Point(x + 7, y), new Point(x, y + 7) });
                }
                else if (item.OptionLabelType == OptionLabelType.CheckBox)
                {
                    OptionRadioBox radio = item as OptionRadioBox;
                    if (radio != null && radio.Checked)
                    {
                        Point at = item.RightControl.Location;
                        int x = at.IsEmpty ? r.Right - 26 : r.X + Math.Min(at.X, r.Width - 20);
                        int y = at.IsEmpty ? r.Y + r.Height / 2 - 8 : r.Y + Math.Min(at.Y, r.Height - 16) - 4;
                        g.DrawLines(pen, new Point[] { new Point(x, y + 8), new Point(x + 6, y + 14), new Point(x + 18, y) });
                    }
                }
            }
        }
    }
}
