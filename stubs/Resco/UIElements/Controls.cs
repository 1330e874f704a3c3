// Part of the stand-in for the Resco library: labels, buttons, images, check boxes, text boxes, segmented buttons and rollers.
using System;
using System.Collections.Generic;
using System.Drawing;
using Resco.Drawing;

namespace Resco.UIElements
{
    /// <summary>
    /// Background look of a button state; the normal look is the owner's own background.
    /// </summary>
    public class UIBackground
    {
        private readonly UIRectangle m_Owner;
        private Color m_BackColor = Color.Empty;
        private Image m_Image;

        /// <summary>A look of its own.</summary>
        public UIBackground()
        {
        }

        internal UIBackground(UIRectangle owner)
        {
            m_Owner = owner;
        }

        /// <summary>Background colour (empty: not used).</summary>
        public Color BackColor
        {
            get { return m_Owner != null ? m_Owner.BackColor : m_BackColor; }
            set
            {
                if (m_Owner != null)
                {
                    m_Owner.BackColor = value;
                }
                m_BackColor = value;
            }
        }

        /// <summary>Background image (null: not used).</summary>
        public Image Image
        {
            get { return m_Owner != null ? m_Owner.BackgroundImage : m_Image; }
            set
            {
                if (m_Owner != null)
                {
                    m_Owner.BackgroundImage = value;
                }
                m_Image = value;
            }
        }

        /// <summary>Border colour (kept).</summary>
        public Color BorderColor { get; set; }
    }

    /// <summary>
    /// Text look of a state.
    /// </summary>
    public class UITextStyle
    {
        /// <summary>Text colour (empty: not used).</summary>
        public Color ForeColor { get; set; }
    }

    /// <summary>
    /// A text (and optional image) in a rectangle.
    /// </summary>
    public class UILabel : UIControl
    {
        private string m_sText = string.Empty;
        private Image m_Image;

        /// <summary>An empty label.</summary>
        public UILabel()
        {
            TextAlignment = Alignment.MiddleLeft;
            ImageAlignment = Alignment.MiddleCenter;
        }

        /// <summary>The text.</summary>
        public string Text
        {
            get { return m_sText; }
            set
            {
                m_sText = value ?? string.Empty;
                if (AutoSize)
                {
                    Size = MeasureString(m_sText);
                }
                Invalidate();
            }
        }

        /// <summary>Image drawn beside (or, without text, instead of) the text.</summary>
        public Image Image
        {
            get { return m_Image; }
            set
            {
                m_Image = value;
                Invalidate();
            }
        }

        /// <summary>Where the text sits.</summary>
        public Alignment TextAlignment { get; set; }
        /// <summary>Where the image sits; a left or right image pushes the text aside.</summary>
        public Alignment ImageAlignment { get; set; }
        /// <summary>Whether the text wraps.</summary>
        public bool WordWrap { get; set; }
        /// <summary>Whether a cut text ends with an ellipsis.</summary>
        public bool AutoEllipsis { get; set; }

        internal virtual Color CurrentForeColor
        {
            get { return Enabled ? ForeColor : SystemColors.GrayText; }
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            Rectangle content = Padding.Deflate(rect);
            Rectangle textRect = content;
            if (m_Image != null)
            {
                Alignment align = ImageAlignment;
                if (m_sText.Length > 0 && align == Alignment.MiddleCenter)
                {
                    align = Alignment.MiddleLeft;
                }
                Rectangle r = DrawHelper.Place(m_Image.Size, content, align);
                g.DrawImage(m_Image, r);
                int col;
                int row;
                DrawHelper.Split(align, out col, out row);
                if (col == 0)
                {
                    textRect = Rectangle.FromLTRB(r.Right, content.Top, content.Right, content.Bottom);
                }
                else if (col == 2)
                {
                    textRect = Rectangle.FromLTRB(content.Left, content.Top, r.Left, content.Bottom);
                }
            }
            DrawText(g, m_sText, Font, CurrentForeColor, textRect, TextAlignment, WordWrap || m_sText.IndexOf('\n') >= 0, AutoEllipsis);
        }
    }

    /// <summary>
    /// A label that shows its pressed look while held and keeps its mouse events to itself.
    /// </summary>
    public class UIButton : UILabel
    {
        private readonly UIBackground m_Normal;
        private readonly UIBackground m_Pressed = new UIBackground();
        private readonly UIBackground m_Focused = new UIBackground();
        private bool m_bPressed;

        /// <summary>A button with centred text.</summary>
        public UIButton()
        {
            m_Normal = new UIBackground(this);
            TextAlignment = Alignment.MiddleCenter;
            IsFocusable = true;
        }

        /// <summary>Look when not pressed (the button's own BackColor and BackgroundImage).</summary>
        public UIBackground NormalBackground
        {
            get { return m_Normal; }
        }

        /// <summary>Look while pressed.</summary>
        public UIBackground PressedBackground
        {
            get { return m_Pressed; }
        }

        /// <summary>Look with the focus (kept, not drawn).</summary>
        public UIBackground FocusedBackground
        {
            get { return m_Focused; }
        }

        /// <summary>Text colour while pressed (empty: ForeColor).</summary>
        public Color PressedForeColor { get; set; }

        internal override Color CurrentBackColor
        {
            get { return m_bPressed && !m_Pressed.BackColor.IsEmpty ? m_Pressed.BackColor : BackColor; }
        }

        internal override Image CurrentBackgroundImage
        {
            get { return m_bPressed && m_Pressed.Image != null ? m_Pressed.Image : BackgroundImage; }
        }

        internal override Color CurrentForeColor
        {
            get { return m_bPressed && !PressedForeColor.IsEmpty ? PressedForeColor : base.CurrentForeColor; }
        }

        /// <summary>Shows the pressed look and raises MouseDown.</summary>
        protected override void OnMouseDown(UIMouseEventArgs e)
        {
            SetPressed(true);
            base.OnMouseDown(e);
            e.Handled = true;
        }

        /// <summary>Ends the pressed look and raises MouseUp.</summary>
        protected override void OnMouseUp(UIMouseEventArgs e)
        {
            SetPressed(false);
            base.OnMouseUp(e);
            e.Handled = true;
        }

        /// <summary>Raises MouseMove.</summary>
        protected override void OnMouseMove(UIMouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Handled = true;
        }

        /// <summary>Raises Click.</summary>
        protected override void OnClick(UIMouseEventArgs e)
        {
            base.OnClick(e);
            e.Handled = true;
        }

        internal override void CancelPress()
        {
            SetPressed(false);
        }

        /// <summary>Draws the button; one with an image and no text gets a thin frame in its text colour (the art is a blank placeholder).</summary>
        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            if (Image != null && Text.Length == 0)
            {
                using (Pen pen = new Pen(CurrentForeColor))
                {
                    g.DrawRectangle(pen, rect.X + 2, rect.Y + 2, rect.Width - 5, rect.Height - 5);
                }
            }
        }

        private void SetPressed(bool bPressed)
        {
            m_bPressed = bPressed;
            Invalidate();
        }
    }

    /// <summary>
    /// An image in a rectangle.
    /// </summary>
    public class UIImage : UIControl
    {
        private Image m_Image;

        /// <summary>The image.</summary>
        public Image Image
        {
            get { return m_Image; }
            set
            {
                m_Image = value;
                Invalidate();
            }
        }

        /// <summary>The image (same as Image).</summary>
        public Image ImageSource
        {
            get { return Image; }
            set { Image = value; }
        }

        /// <summary>How the image is sized.</summary>
        public ImageSizeMode ImageSizeMode { get; set; }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            if (m_Image != null)
            {
                DrawSized(g, m_Image, Padding.Deflate(rect), ImageSizeMode);
            }
        }

        internal static void DrawSized(Graphics g, Image img, Rectangle rect, ImageSizeMode mode)
        {
            Size size = img.Size;
            if (size.Width <= 0 || size.Height <= 0 || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            bool bSmaller = size.Width <= rect.Width && size.Height <= rect.Height;
            if (mode == ImageSizeMode.Stretch)
            {
                g.DrawImage(img, rect);
                return;
            }
            if (mode == ImageSizeMode.Normal)
            {
                g.DrawImage(img, new Rectangle(rect.Location, size));
                return;
            }
            if (mode == ImageSizeMode.Centered || (mode == ImageSizeMode.CenterImageIfSmaller && bSmaller))
            {
                g.DrawImage(img, DrawHelper.Place(size, rect, Alignment.MiddleCenter));
                return;
            }
            double sx = (double)rect.Width / size.Width;
            double sy = (double)rect.Height / size.Height;
            double scale = mode == ImageSizeMode.FitOutside ? Math.Max(sx, sy) : Math.Min(sx, sy);
            Size scaled = new Size(Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
            g.DrawImage(img, DrawHelper.Place(scaled, rect, Alignment.MiddleCenter));
        }
    }

    /// <summary>
    /// A box that a click ticks or unticks, with a text beside it.
    /// </summary>
    public class UICheckBox : UILabel
    {
        private bool m_bChecked;

        /// <summary>Raised when Checked changes.</summary>
        public event EventHandler CheckedChanged;

        /// <summary>Whether the box is ticked.</summary>
        public bool Checked
        {
            get { return m_bChecked; }
            set
            {
                if (m_bChecked != value)
                {
                    m_bChecked = value;
                    Invalidate();
                    OnCheckedChanged();
                }
            }
        }

        /// <summary>Whether the box is ticked (same as Checked).</summary>
        public bool Check
        {
            get { return Checked; }
            set { Checked = value; }
        }

        /// <summary>Raises CheckedChanged.</summary>
        protected virtual void OnCheckedChanged()
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Changes the state and raises Click.</summary>
        protected override void OnClick(UIMouseEventArgs e)
        {
            Checked = this is UIRadioButton || !Checked;
            base.OnClick(e);
            e.Handled = true;
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            DrawBackground(g, rect);
            Rectangle content = Padding.Deflate(rect);
            int side = Math.Max(8, Math.Min(20, content.Height - 4));
            int x = Text.Length == 0 ? content.X + (content.Width - side) / 2 : content.X + 2;
            Rectangle box = new Rectangle(x, content.Y + (content.Height - side) / 2, side, side);
            Color color = CurrentForeColor;
            using (Pen pen = new Pen(color, 2))
            {
                if (this is UIRadioButton)
                {
                    g.DrawEllipse(pen, box);
                    if (m_bChecked)
                    {
                        using (SolidBrush brush = new SolidBrush(color))
                        {
                            g.FillEllipse(brush, Rectangle.Inflate(box, -box.Width / 4, -box.Height / 4));
                        }
                    }
                }
                else
                {
                    g.DrawRectangle(pen, box);
                    if (m_bChecked)
                    {
                        g.DrawLines(pen, new Point[] { new Point(box.X + side / 5, box.Y + side / 2),
                            new Point(box.X + side * 2 / 5, box.Bottom - side / 5), new Point(box.Right - side / 5, box.Y + side / 5) });
                    }
                }
            }
            DrawText(g, Text, Font, color, Rectangle.FromLTRB(box.Right + 6, content.Top, content.Right, content.Bottom), TextAlignment, WordWrap, AutoEllipsis);
        }
    }

    /// <summary>
    /// A round mark that a click sets; setting it clears the other radio buttons of the parent.
    /// </summary>
    public class UIRadioButton : UICheckBox
    {
        /// <summary>Clears the sibling radio buttons when set, and raises CheckedChanged.</summary>
        protected override void OnCheckedChanged()
        {
            UIScrollView panel = Parent as UIScrollView;
            if (Checked && panel != null)
            {
                foreach (UIElement e in panel.Children)
                {
                    UIRadioButton other = e as UIRadioButton;
                    if (other != null && other != this)
                    {
                        other.Checked = false;
                    }
                }
            }
            base.OnCheckedChanged();
        }
    }

    /// <summary>
    /// An editable text; keys come from code or, when focused, from the host's keyboard.
    /// </summary>
    public class UITextBox : UIControl
    {
        private string m_sText = string.Empty;
        private int m_iSelectionStart;
        private int m_iSelectionLength;

        /// <summary>Raised when the text changes.</summary>
        public event EventHandler TextChanged;

        /// <summary>An empty single-line text box.</summary>
        public UITextBox()
        {
            IsFocusable = true;
            TextAlignment = Alignment.MiddleLeft;
            BackColor = SystemColors.Window;
        }

        /// <summary>The text.</summary>
        public string Text
        {
            get { return m_sText; }
            set
            {
                string s = value ?? string.Empty;
                bool bChanged = s != m_sText;
                m_sText = s;
                m_iSelectionStart = Math.Min(m_iSelectionStart, s.Length);
                m_iSelectionLength = Math.Min(m_iSelectionLength, s.Length - m_iSelectionStart);
                Invalidate();
                if (bChanged && TextChanged != null)
                {
                    TextChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Caret position.</summary>
        public int SelectionStart
        {
            get { return m_iSelectionStart; }
            set
            {
                m_iSelectionStart = Math.Max(0, Math.Min(value, m_sText.Length));
                m_iSelectionLength = Math.Min(m_iSelectionLength, m_sText.Length - m_iSelectionStart);
            }
        }

        /// <summary>Length of the selection after the caret.</summary>
        public int SelectionLength
        {
            get { return m_iSelectionLength; }
            set { m_iSelectionLength = Math.Max(0, Math.Min(value, m_sText.Length - m_iSelectionStart)); }
        }

        /// <summary>The selected text; setting it replaces the selection.</summary>
        public string SelectedText
        {
            get { return m_sText.Substring(m_iSelectionStart, m_iSelectionLength); }
            set
            {
                string s = value ?? string.Empty;
                int caret = m_iSelectionStart + s.Length;
                string text = m_sText.Remove(m_iSelectionStart, m_iSelectionLength).Insert(m_iSelectionStart, s);
                m_iSelectionLength = 0;
                Text = text;
                SelectionStart = caret;
            }
        }

        /// <summary>Where the text sits.</summary>
        public Alignment TextAlignment { get; set; }
        /// <summary>Whether the text may have several lines.</summary>
        public bool Multiline { get; set; }
        /// <summary>Caret width (kept; no caret is drawn).</summary>
        public int CaretWidth { get; set; }
        /// <summary>Whether the text scrolls (kept).</summary>
        public bool EnableScroll { get; set; }

        /// <summary>Selects a range.</summary>
        public void Select(int iStart, int iLength)
        {
            SelectionStart = iStart;
            SelectionLength = iLength;
        }

        /// <summary>Keeps the caret visible (the whole text is drawn here).</summary>
        public void ScrollToCaret()
        {
            Invalidate();
        }

        /// <summary>Raises Click.</summary>
        protected override void OnClick(UIMouseEventArgs e)
        {
            base.OnClick(e);
            e.Handled = true;
        }

        internal override void KeyTyped(char c)
        {
            if (c == '\b')
            {
                if (m_iSelectionLength == 0 && m_iSelectionStart > 0)
                {
                    m_iSelectionStart--;
                    m_iSelectionLength = 1;
                }
                SelectedText = string.Empty;
            }
            else if (c >= ' ' || (c == '\r' && Multiline))
            {
                SelectedText = c == '\r' ? "\n" : c.ToString();
            }
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            DrawText(g, m_sText, Font, Enabled ? ForeColor : SystemColors.GrayText, Padding.Deflate(rect), TextAlignment, Multiline, false);
        }
    }

    /// <summary>
    /// One segment of a UISegmentedButtons.
    /// </summary>
    public class UIBarItem
    {
        /// <summary>Text of the segment.</summary>
        public string Text { get; set; }
        /// <summary>Whether the segment is the checked one.</summary>
        public bool Check { get; set; }
    }

    /// <summary>
    /// Look of the checked segment of a UISegmentedButtons.
    /// </summary>
    public class UIBarItemTemplate
    {
        private readonly UIBackground m_Pressed = new UIBackground();
        private readonly UITextStyle m_PressedText = new UITextStyle();

        /// <summary>Background of the checked segment.</summary>
        public UIBackground PressedBackground
        {
            get { return m_Pressed; }
        }

        /// <summary>Text look of the checked segment.</summary>
        public UITextStyle PressedText
        {
            get { return m_PressedText; }
        }
    }

    /// <summary>
    /// A row of segments of which one is checked; a click checks the segment under it and raises Click.
    /// </summary>
    public class UISegmentedButtons : UIControl
    {
        private readonly List<UIBarItem> m_Items = new List<UIBarItem>();
        private readonly UIBarItemTemplate m_Template = new UIBarItemTemplate();
        private readonly UIBackground m_Focused = new UIBackground();
        private readonly UIBackground m_Disabled = new UIBackground();

        /// <summary>The segments, left to right.</summary>
        public List<UIBarItem> Items
        {
            get { return m_Items; }
        }

        /// <summary>Look of the checked segment.</summary>
        public UIBarItemTemplate ItemTemplate
        {
            get { return m_Template; }
        }

        /// <summary>Look when focused (kept).</summary>
        public UIBackground FocusedBackground
        {
            get { return m_Focused; }
        }

        /// <summary>Look when disabled (kept).</summary>
        public UIBackground DisabledBackground
        {
            get { return m_Disabled; }
        }

        /// <summary>Checks the segment under the pointer and raises Click.</summary>
        protected override void OnClick(UIMouseEventArgs e)
        {
            int count = m_Items.Count;
            for (int i = 0; i < count && Width > 0; i++)
            {
                m_Items[i].Check = i == Math.Max(0, Math.Min(count - 1, e.X * count / Width));
            }
            Invalidate();
            base.OnClick(e);
            e.Handled = true;
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            int count = m_Items.Count;
            for (int i = 0; i < count; i++)
            {
                Rectangle seg = Rectangle.FromLTRB(rect.X + rect.Width * i / count, rect.Y, rect.X + rect.Width * (i + 1) / count, rect.Bottom);
                Color fore = ForeColor;
                if (m_Items[i].Check)
                {
                    Color back = m_Template.PressedBackground.BackColor;
                    DrawHelper.Fill(g, back.IsEmpty ? SystemColors.Highlight : back, seg);
                    fore = m_Template.PressedText.ForeColor.IsEmpty ? fore : m_Template.PressedText.ForeColor;
                }
                if (i > 0)
                {
                    DrawHelper.Fill(g, BorderColor, new Rectangle(seg.X, seg.Y, Math.Max(1, BorderThickness.Left), seg.Height));
                }
                DrawText(g, m_Items[i].Text, Font, fore, seg, Alignment.MiddleCenter, false, true);
            }
        }
    }

    /// <summary>
    /// One wheel of a UIRollerPanel: a list of strings of which one is selected.
    /// </summary>
    public class UIRoller
    {
        private string[] m_Data = new string[0];
        private int m_iSelected;

        /// <summary>Title shown above the wheel.</summary>
        public string Title { get; set; }
        /// <summary>Name of the wheel.</summary>
        public string Name { get; set; }
        /// <summary>Smallest cell size (kept).</summary>
        public Size CellMinimumSize { get; set; }
        internal UIRollerPanel Owner { get; set; }

        /// <summary>The strings of the wheel.</summary>
        public string[] StringData
        {
            get { return m_Data; }
            set
            {
                m_Data = value ?? new string[0];
                SelectedIndex = m_iSelected;
            }
        }

        /// <summary>Index of the selected string.</summary>
        public int SelectedIndex
        {
            get { return m_iSelected; }
            set
            {
                int i = Math.Max(0, Math.Min(value, m_Data.Length - 1));
                bool bChanged = i != m_iSelected;
                m_iSelected = i;
                if (Owner != null)
                {
                    Owner.RollerChanged(bChanged);
                }
            }
        }

        /// <summary>The selected string; setting it selects the first equal string.</summary>
        public string SelectedItem
        {
            get { return m_iSelected < m_Data.Length ? m_Data[m_iSelected] : null; }
            set
            {
                int i = Array.IndexOf(m_Data, value);
                if (i >= 0)
                {
                    SelectedIndex = i;
                }
            }
        }
    }

    /// <summary>
    /// Side-by-side wheels; a click above or below the middle row turns the wheel under it.
    /// </summary>
    public class UIRollerPanel : UIControl
    {
        private readonly RollerCollection m_Rollers;

        /// <summary>Raised when a selected index changes.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>An empty roller panel.</summary>
        public UIRollerPanel()
        {
            m_Rollers = new RollerCollection(this);
        }

        /// <summary>The wheels, left to right.</summary>
        public RollerCollection Rollers
        {
            get { return m_Rollers; }
        }

        /// <summary>Alignment of the texts (kept; they are centred).</summary>
        public Alignment TextAlignment { get; set; }
        /// <summary>Font of the titles.</summary>
        public Font TitleFont { get; set; }
        /// <summary>Background of the titles.</summary>
        public Color TitleBackColor { get; set; }
        /// <summary>Text colour of the titles.</summary>
        public Color TitleForeColor { get; set; }
        /// <summary>Whether the titles are shown.</summary>
        public bool ShowRollerTitles { get; set; }

        internal void RollerChanged(bool bSelection)
        {
            Invalidate();
            if (bSelection && SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private int TitleHeight
        {
            get { return ShowRollerTitles ? (TitleFont ?? Font).Height + 8 : 0; }
        }

        private int RowHeight
        {
            get { return Font.Height + 10; }
        }

        /// <summary>Steps the wheel under the pointer when the click was above or below the middle row.</summary>
        protected override void OnClick(UIMouseEventArgs e)
        {
            int count = m_Rollers.Count;
            if (count > 0 && Width > 0)
            {
                UIRoller roller = m_Rollers[Math.Max(0, Math.Min(count - 1, e.X * count / Width))];
                int middle = TitleHeight + (Height - TitleHeight) / 2;
                if (e.Y < middle - RowHeight / 2)
                {
                    roller.SelectedIndex--;
                }
                else if (e.Y > middle + RowHeight / 2)
                {
                    roller.SelectedIndex++;
                }
            }
            base.OnClick(e);
            e.Handled = true;
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            base.Draw(g, rect);
            int count = m_Rollers.Count;
            int top = TitleHeight;
            int row = RowHeight;
            int middle = top + (rect.Height - top) / 2;
            DrawHelper.Fill(g, SystemColors.Highlight, new Rectangle(rect.X, middle - row / 2, rect.Width, row));
            for (int i = 0; i < count; i++)
            {
                UIRoller roller = m_Rollers[i];
                Rectangle column = Rectangle.FromLTRB(rect.X + rect.Width * i / count, rect.Y, rect.X + rect.Width * (i + 1) / count, rect.Bottom);
                for (int k = 0; k < roller.StringData.Length; k++)
                {
                    Rectangle cell = new Rectangle(column.X, middle - row / 2 + (k - roller.SelectedIndex) * row, column.Width, row);
                    if (cell.Bottom > top && cell.Top < rect.Bottom)
                    {
                        DrawText(g, roller.StringData[k], Font, ForeColor, cell, Alignment.MiddleCenter, false, false);
                    }
                }
                if (ShowRollerTitles)
                {
                    Rectangle title = new Rectangle(column.X, rect.Y, column.Width, top);
                    DrawHelper.Fill(g, TitleBackColor, title);
                    DrawText(g, roller.Title, TitleFont ?? Font, TitleForeColor.IsEmpty ? ForeColor : TitleForeColor, title, Alignment.MiddleCenter, false, true);
                }
            }
        }

        /// <summary>
        /// The wheels of a roller panel.
        /// </summary>
        public class RollerCollection : List<UIRoller>
        {
            private readonly UIRollerPanel m_Owner;

            internal RollerCollection(UIRollerPanel owner)
            {
                m_Owner = owner;
            }

            /// <summary>Adds a wheel.</summary>
            public new void Add(UIRoller roller)
            {
                roller.Owner = m_Owner;
                base.Add(roller);
                m_Owner.Invalidate();
            }
        }
    }
}
