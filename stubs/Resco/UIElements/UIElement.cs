// Part of the stand-in for the Resco library: the element tree (UIElement, UIRectangle, UIControl, UIElementCollection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Resco.Drawing;
using Resco.UIElements.Controls;

namespace Resco.UIElements
{
    /// <summary>
    /// A lightweight element (not a Control): placed by its Layout in its parent, painted and
    /// given mouse input by the UIElementPanelControl that hosts its tree.
    /// </summary>
    public class UIElement : IDisposable
    {
        private ElementLayout m_Layout = new ElementLayout(HAlignment.Stretch, VAlignment.Stretch, 0, 0, 0, 0, 0, 0);
        private Rectangle m_Bounds;
        private bool m_bVisible = true;
        private bool m_bEnabled = true;
        internal UIElement m_Parent;
        internal UIElementPanelControl m_Host;
        internal int m_iGridColumn;
        internal int m_iGridRow;

        /// <summary>Name of the element.</summary>
        public string Name { get; set; }
        /// <summary>User data.</summary>
        public object Tag { get; set; }
        /// <summary>Tab order (kept, not used).</summary>
        public int TabIndex { get; set; }
        /// <summary>Whether the element takes part in tabbing (kept, not used).</summary>
        public bool TabStop { get; set; }
        /// <summary>Whether a touch gives the element the focus.</summary>
        public bool IsFocusable { get; set; }
        /// <summary>Whether the element (and its subtree) receives mouse input.</summary>
        public bool IsHitTestVisible { get; set; }

        /// <summary>Raised when the element is clicked (pointer down and up on it).</summary>
        public event UIMouseEventHandler Click;
        /// <summary>Raised when the pointer goes down on the element (or on a child without handlers).</summary>
        public event UIMouseEventHandler MouseDown;
        /// <summary>Raised when the pointer that went down on the element goes up.</summary>
        public event UIMouseEventHandler MouseUp;
        /// <summary>Raised when the pointer that went down on the element moves.</summary>
        public event UIMouseEventHandler MouseMove;
        /// <summary>Raised when the element loses the focus.</summary>
        public event EventHandler LostFocus;
        /// <summary>An element that fills its parent until given a layout, location or size.</summary>
        public UIElement()
        {
            IsHitTestVisible = true;
            TabStop = true;
        }

        /// <summary>The parent element (null for a root element).</summary>
        public UIElement Parent
        {
            get { return m_Parent; }
        }

        /// <summary>Alignments, margins and size in the parent.</summary>
        public ElementLayout Layout
        {
            get { return m_Layout; }
            set
            {
                m_Layout = value;
                if (value.HorizontalAlignment != HAlignment.Stretch)
                {
                    m_Bounds.Width = value.Width;
                }
                if (value.VerticalAlignment != VAlignment.Stretch)
                {
                    m_Bounds.Height = value.Height;
                }
                if (value.HorizontalAlignment == HAlignment.Left || value.HorizontalAlignment == HAlignment.LeftMargins)
                {
                    m_Bounds.X = value.LeftMargin;
                }
                if (value.VerticalAlignment == VAlignment.Top || value.VerticalAlignment == VAlignment.TopMargins)
                {
                    m_Bounds.Y = value.TopMargin;
                }
                OnLayoutChanged();
            }
        }

        /// <summary>Vertical alignment of the layout.</summary>
        public VAlignment VerticalAlignment
        {
            get { return m_Layout.VerticalAlignment; }
            set
            {
                ElementLayout l = m_Layout;
                l.VerticalAlignment = value;
                Layout = l;
            }
        }

        /// <summary>Position in the parent; setting it anchors the element top-left.</summary>
        public Point Location
        {
            get { return m_Bounds.Location; }
            set
            {
                ElementLayout l = m_Layout;
                // a stretched element not laid out yet keeps the size its parent gives it
                Size size = (m_Parent != null) ? m_Layout.Place(m_Parent.ClientRectangle).Size : m_Bounds.Size;
                l.HorizontalAlignment = HAlignment.Left;
                l.VerticalAlignment = VAlignment.Top;
                l.LeftMargin = value.X;
                l.TopMargin = value.Y;
                l.Width = (m_Layout.HorizontalAlignment == HAlignment.Stretch) ? size.Width : m_Bounds.Width;
                l.Height = (m_Layout.VerticalAlignment == VAlignment.Stretch) ? size.Height : m_Bounds.Height;
                Layout = l;
            }
        }

        /// <summary>Size; setting it ends stretching.</summary>
        public Size Size
        {
            get { return m_Bounds.Size; }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>Width; setting it ends horizontal stretching.</summary>
        public int Width
        {
            get { return m_Bounds.Width; }
            set
            {
                ElementLayout l = m_Layout;
                if (l.HorizontalAlignment == HAlignment.Stretch)
                {
                    l.HorizontalAlignment = HAlignment.Left;
                    l.LeftMargin = m_Bounds.X;
                }
                l.Width = value;
                Layout = l;
            }
        }

        /// <summary>Height; setting it ends vertical stretching.</summary>
        public int Height
        {
            get { return m_Bounds.Height; }
            set
            {
                ElementLayout l = m_Layout;
                if (l.VerticalAlignment == VAlignment.Stretch)
                {
                    l.VerticalAlignment = VAlignment.Top;
                    l.TopMargin = m_Bounds.Y;
                }
                l.Height = value;
                Layout = l;
            }
        }

        internal Rectangle Bounds
        {
            get { return m_Bounds; }
        }

        internal Rectangle ClientRectangle
        {
            get { return new Rectangle(0, 0, m_Bounds.Width, m_Bounds.Height); }
        }

        /// <summary>Whether the element is shown.</summary>
        public bool Visible
        {
            get { return m_bVisible; }
            set
            {
                if (m_bVisible != value)
                {
                    m_bVisible = value;
                    OnLayoutChanged();
                }
            }
        }

        /// <summary>Whether the element (and its subtree) takes input.</summary>
        public bool Enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled != value)
                {
                    m_bEnabled = value;
                    OnEnabledChanged();
                    Invalidate();
                }
            }
        }

        internal UIElementPanelControl Host
        {
            get
            {
                UIElement e = this;
                while (e.m_Parent != null)
                {
                    e = e.m_Parent;
                }
                return e.m_Host;
            }
        }

        internal Point HostOffset()
        {
            Point p = m_Bounds.Location;
            UIElement e = m_Parent;
            while (e != null)
            {
                Point scroll = e.ScrollOffset;
                p.X += e.m_Bounds.X - scroll.X;
                p.Y += e.m_Bounds.Y - scroll.Y;
                e = e.m_Parent;
            }
            return p;
        }

        internal virtual IList<UIElement> VisualChildren
        {
            get { return null; }
        }

        internal virtual Point ScrollOffset
        {
            get { return Point.Empty; }
        }

        internal void Arrange(Rectangle slot)
        {
            m_Bounds = m_Layout.Place(slot);
            ArrangeChildren();
        }

        internal virtual void ArrangeChildren()
        {
        }

        /// <summary>Asks the host to lay out and repaint.</summary>
        protected void OnLayoutChanged()
        {
            UIElementPanelControl host = Host;
            if (host != null)
            {
                host.RequestLayout();
            }
        }

        /// <summary>Repaints the element.</summary>
        public void Invalidate()
        {
            UIElementPanelControl host = Host;
            if (host != null)
            {
                host.Invalidate();
            }
        }

        /// <summary>Repaints the element.</summary>
        public void Refresh()
        {
            Invalidate();
        }

        /// <summary>Kept for the callers; layout happens at paint time.</summary>
        public void SuspendLayout()
        {
        }

        /// <summary>Lays out and repaints.</summary>
        public void ResumeLayout()
        {
            OnLayoutChanged();
        }

        /// <summary>Lays out and repaints.</summary>
        public void ResumeLayout(bool bPerformLayout)
        {
            OnLayoutChanged();
        }

        /// <summary>Moves the element on top of its siblings.</summary>
        public void BringToFront()
        {
            UIScrollView panel = m_Parent as UIScrollView;
            if (panel != null)
            {
                panel.Children.MoveTo(this, panel.Children.Count - 1);
            }
            else if (m_Host != null)
            {
                m_Host.Children.MoveTo(this, m_Host.Children.Count - 1);
            }
        }

        /// <summary>Moves the element below its siblings.</summary>
        public void SendToBack()
        {
            UIScrollView panel = m_Parent as UIScrollView;
            if (panel != null)
            {
                panel.Children.MoveTo(this, 0);
            }
            else if (m_Host != null)
            {
                m_Host.Children.MoveTo(this, 0);
            }
        }

        /// <summary>Whether a call must go through Invoke (true off the host's thread).</summary>
        public bool InvokeRequired
        {
            get
            {
                UIElementPanelControl host = Host;
                return host != null && host.IsHandleCreated && host.InvokeRequired;
            }
        }

        /// <summary>Runs a delegate on the host's thread.</summary>
        public object Invoke(Delegate method, params object[] args)
        {
            UIElementPanelControl host = Host;
            if (host != null && host.IsHandleCreated && host.InvokeRequired)
            {
                return host.Invoke(method, args);
            }
            return method.DynamicInvoke(args);
        }

        /// <summary>Raises Click; an element with handlers stops the event from reaching its parents.</summary>
        protected virtual void OnClick(UIMouseEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
                e.Handled = true;
            }
        }

        /// <summary>Raises MouseDown; an element with handlers stops the event from reaching its parents.</summary>
        protected virtual void OnMouseDown(UIMouseEventArgs e)
        {
            if (MouseDown != null)
            {
                MouseDown(this, e);
                e.Handled = true;
            }
        }

        /// <summary>Raises MouseUp; an element with handlers stops the event from reaching its parents.</summary>
        protected virtual void OnMouseUp(UIMouseEventArgs e)
        {
            if (MouseUp != null)
            {
                MouseUp(this, e);
                e.Handled = true;
            }
        }

        /// <summary>Raises MouseMove; an element with handlers stops the event from reaching its parents.</summary>
        protected virtual void OnMouseMove(UIMouseEventArgs e)
        {
            if (MouseMove != null)
            {
                MouseMove(this, e);
                e.Handled = true;
            }
        }

        /// <summary>Raises LostFocus.</summary>
        protected virtual void OnLostFocus()
        {
            if (LostFocus != null)
            {
                LostFocus(this, EventArgs.Empty);
            }
        }

        /// <summary>Called when Enabled changes.</summary>
        protected virtual void OnEnabledChanged()
        {
        }

        /// <summary>Clicks the element from code.</summary>
        public void PerformClick()
        {
            Point center = new Point(m_Bounds.Width / 2, m_Bounds.Height / 2);
            OnClick(new UIMouseEventArgs(center, center, Environment.TickCount));
        }

        internal void RaiseClick(UIMouseEventArgs e)
        {
            OnClick(e);
        }

        internal void RaiseMouseDown(UIMouseEventArgs e)
        {
            OnMouseDown(e);
        }

        internal void RaiseMouseUp(UIMouseEventArgs e)
        {
            OnMouseUp(e);
        }

        internal void RaiseMouseMove(UIMouseEventArgs e)
        {
            OnMouseMove(e);
        }

        internal void RaiseLostFocus()
        {
            OnLostFocus();
        }

        internal virtual void CancelPress()
        {
        }

        internal virtual void KeyTyped(char c)
        {
        }

        internal UIElement HitTest(Point p)
        {
            if (!m_bVisible || !m_bEnabled || !IsHitTestVisible || !m_Bounds.Contains(p))
            {
                return null;
            }
            IList<UIElement> children = VisualChildren;
            if (children != null)
            {
                Point scroll = ScrollOffset;
                Point local = new Point(p.X - m_Bounds.X + scroll.X, p.Y - m_Bounds.Y + scroll.Y);
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    UIElement hit = children[i].HitTest(local);
                    if (hit != null)
                    {
                        return hit;
                    }
                }
            }
            return this;
        }

        internal void PaintTree(Graphics g)
        {
            if (!m_bVisible || m_Bounds.Width <= 0 || m_Bounds.Height <= 0)
            {
                return;
            }
            GraphicsState state = g.Save();
            try
            {
                g.TranslateTransform(m_Bounds.X, m_Bounds.Y);
                g.IntersectClip(new Rectangle(0, 0, m_Bounds.Width, m_Bounds.Height));
                Rectangle rect = new Rectangle(0, 0, m_Bounds.Width, m_Bounds.Height);
                Draw(g, rect);
                IList<UIElement> children = VisualChildren;
                if (children != null && children.Count > 0)
                {
                    GraphicsState inner = g.Save();
                    Point scroll = ScrollOffset;
                    g.TranslateTransform(-scroll.X, -scroll.Y);
                    for (int i = 0; i < children.Count; i++)
                    {
                        children[i].PaintTree(g);
                    }
                    g.Restore(inner);
                }
                DrawOver(g, rect);
            }
            finally
            {
                g.Restore(state);
            }
        }

        internal virtual void Draw(Graphics g, Rectangle rect)
        {
        }

        internal virtual void DrawOver(Graphics g, Rectangle rect)
        {
        }

        /// <summary>Releases the element.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases the element's resources.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// An element with a background (colour or image), a border and rounded corners.
    /// </summary>
    public class UIRectangle : UIElement
    {
        private Color m_BackColor = Color.Transparent;
        private Color m_BorderColor = Color.Transparent;
        private Thickness m_BorderThickness;
        private Image m_BackgroundImage;

        /// <summary>Background colour (transparent by default).</summary>
        public virtual Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                m_BackColor = value;
                Invalidate();
            }
        }

        /// <summary>Border colour.</summary>
        public Color BorderColor
        {
            get { return m_BorderColor; }
            set
            {
                m_BorderColor = value;
                Invalidate();
            }
        }

        /// <summary>Border widths.</summary>
        public Thickness BorderThickness
        {
            get { return m_BorderThickness; }
            set
            {
                m_BorderThickness = value;
                Invalidate();
            }
        }

        /// <summary>Background image.</summary>
        public Image BackgroundImage
        {
            get { return m_BackgroundImage; }
            set
            {
                m_BackgroundImage = value;
                Invalidate();
            }
        }

        /// <summary>How the background image fills the element.</summary>
        public ImageLayout BackgroundImageLayout { get; set; }
        /// <summary>Radius of the rounded corners (drawn square here).</summary>
        public int RoundedCornerRadius { get; set; }
        /// <summary>Which corners are rounded (drawn square here).</summary>
        public RoundedCornerStyles RoundedCornerStyles { get; set; }

        /// <summary>Empty transparent rectangle.</summary>
        public UIRectangle()
        {
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>Makes the background see-through.</summary>
        public void SetTransparentBackground()
        {
            BackColor = Color.Transparent;
        }

        internal virtual Color CurrentBackColor
        {
            get { return BackColor; }
        }

        internal virtual Image CurrentBackgroundImage
        {
            get { return BackgroundImage; }
        }

        internal override void Draw(Graphics g, Rectangle rect)
        {
            DrawBackground(g, rect);
        }

        internal void DrawBackground(Graphics g, Rectangle rect)
        {
            DrawHelper.Fill(g, CurrentBackColor, rect);
            Image img = CurrentBackgroundImage;
            if (img != null)
            {
                DrawBackgroundImage(g, img, rect, BackgroundImageLayout);
            }
        }

        internal override void DrawOver(Graphics g, Rectangle rect)
        {
            Thickness t = m_BorderThickness;
            if (t.IsEmpty || m_BorderColor.IsEmpty || m_BorderColor.A == 0)
            {
                return;
            }
            using (SolidBrush brush = new SolidBrush(m_BorderColor))
            {
                g.FillRectangle(brush, 0, 0, rect.Width, t.Top);
                g.FillRectangle(brush, 0, rect.Height - t.Bottom, rect.Width, t.Bottom);
                g.FillRectangle(brush, 0, 0, t.Left, rect.Height);
                g.FillRectangle(brush, rect.Width - t.Right, 0, t.Right, rect.Height);
            }
        }

        internal static void DrawBackgroundImage(Graphics g, Image img, Rectangle rect, ImageLayout layout)
        {
            switch (layout)
            {
                case ImageLayout.None:
                    g.DrawImage(img, new Rectangle(rect.Location, img.Size));
                    break;
                case ImageLayout.Center:
                    g.DrawImage(img, DrawHelper.Place(img.Size, rect, Alignment.MiddleCenter));
                    break;
                case ImageLayout.Tile:
                    using (TextureBrush brush = new TextureBrush(img))
                    {
                        g.FillRectangle(brush, rect);
                    }
                    break;
                case ImageLayout.Fit:
                    UIImage.DrawSized(g, img, rect, ImageSizeMode.ScaledToFit);
                    break;
                default:
                    g.DrawImage(img, rect);
                    break;
            }
        }
    }

    /// <summary>
    /// A rectangle with font, text colour and padding, which its children inherit.
    /// </summary>
    public class UIControl : UIRectangle
    {
        private Font m_Font;
        private Color m_ForeColor = Color.Empty;
        private Thickness m_Padding;
        private static Font s_DefaultFont;

        /// <summary>Font; unset it is the parent's.</summary>
        public virtual Font Font
        {
            get
            {
                if (m_Font != null)
                {
                    return m_Font;
                }
                UIControl parent = Parent as UIControl;
                if (parent != null)
                {
                    return parent.Font;
                }
                UIElementPanelControl host = Host;
                if (host != null)
                {
                    return host.Font;
                }
                if (s_DefaultFont == null)
                {
                    s_DefaultFont = new Font(FontFamily.GenericSansSerif, 9f);
                }
                return s_DefaultFont;
            }
            set
            {
                m_Font = value;
                Invalidate();
            }
        }

        /// <summary>Text colour; unset it is the parent's.</summary>
        public virtual Color ForeColor
        {
            get
            {
                if (!m_ForeColor.IsEmpty)
                {
                    return m_ForeColor;
                }
                UIControl parent = Parent as UIControl;
                if (parent != null)
                {
                    return parent.ForeColor;
                }
                UIElementPanelControl host = Host;
                return host != null ? host.ForeColor : Color.Black;
            }
            set
            {
                m_ForeColor = value;
                Invalidate();
            }
        }

        /// <summary>Space between the border and the content.</summary>
        public Thickness Padding
        {
            get { return m_Padding; }
            set
            {
                m_Padding = value;
                OnLayoutChanged();
            }
        }

        /// <summary>Whether the element sizes itself to its content (a label: to its text, when the text is set).</summary>
        public bool AutoSize { get; set; }

        internal Rectangle ContentRectangle
        {
            get { return m_Padding.Deflate(ClientRectangle); }
        }

        /// <summary>Size of the rectangle inside the padding.</summary>
        public Size ContentSize
        {
            get { return ContentRectangle.Size; }
        }

        /// <summary>Size of a text in this element's font.</summary>
        public Size MeasureString(string sText)
        {
            return MeasureText(sText, Font);
        }

        internal static Size MeasureText(string sText, Font font)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    SizeF size = g.MeasureString(sText ?? string.Empty, font);
                    return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
                }
            }
        }

        internal static void DrawText(Graphics g, string sText, Font font, Color color, Rectangle rect, Alignment align, bool bWordWrap, bool bEllipsis)
        {
            if (string.IsNullOrEmpty(sText) || color.A == 0 || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            using (StringFormat sf = DrawHelper.Format(align, bWordWrap, bEllipsis))
            {
                if (!bWordWrap && sf.Alignment != StringAlignment.Near && g.MeasureString(sText, font, PointF.Empty, sf).Width > rect.Width)
                {
                    sf.Alignment = StringAlignment.Near; // a line too wide for its box keeps its start in view
                }
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.DrawString(sText, font, brush, rect, sf);
                }
            }
        }
    }

    /// <summary>
    /// The children of a panel (or of a host control), in painting order.
    /// </summary>
    public class UIElementCollection : IEnumerable<UIElement>
    {
        private readonly List<UIElement> m_List = new List<UIElement>();
        private readonly UIElement m_Owner;
        private readonly UIElementPanelControl m_HostOwner;

        internal UIElementCollection(UIElement owner)
        {
            m_Owner = owner;
        }

        internal UIElementCollection(UIElementPanelControl host)
        {
            m_HostOwner = host;
        }

        internal List<UIElement> List
        {
            get { return m_List; }
        }

        /// <summary>Number of children.</summary>
        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>The child at an index.</summary>
        public UIElement this[int index]
        {
            get { return m_List[index]; }
        }

        /// <summary>Adds a child on top.</summary>
        public void Add(UIElement element)
        {
            Insert(m_List.Count, element);
        }

        /// <summary>Adds a child in a grid cell.</summary>
        public void Add(UIElement element, int iColumn, int iRow)
        {
            element.m_iGridColumn = iColumn;
            element.m_iGridRow = iRow;
            Add(element);
        }

        /// <summary>Inserts a child at an index (taking it from its old parent).</summary>
        public void Insert(int index, UIElement element)
        {
            if (element == null)
            {
                return;
            }
            UIScrollView panel = element.m_Parent as UIScrollView;
            if (panel != null)
            {
                panel.Children.Remove(element);
            }
            else if (element.m_Host != null)
            {
                element.m_Host.Children.Remove(element);
            }
            m_List.Insert(Math.Min(index, m_List.Count), element);
            if (m_Owner != null)
            {
                element.m_Parent = m_Owner;
            }
            else
            {
                element.m_Host = m_HostOwner;
            }
            Changed();
        }

        /// <summary>Removes a child.</summary>
        public bool Remove(UIElement element)
        {
            if (!m_List.Remove(element))
            {
                return false;
            }
            Detach(element);
            Changed();
            return true;
        }

        /// <summary>Removes the child at an index.</summary>
        public void RemoveAt(int index)
        {
            Remove(m_List[index]);
        }

        /// <summary>Removes all children.</summary>
        public void Clear()
        {
            foreach (UIElement e in m_List.ToArray())
            {
                Detach(e);
            }
            m_List.Clear();
            Changed();
        }

        /// <summary>Whether the element is a child.</summary>
        public bool Contains(UIElement element)
        {
            return m_List.Contains(element);
        }

        /// <summary>Index of a child, or -1.</summary>
        public int IndexOf(UIElement element)
        {
            return m_List.IndexOf(element);
        }

        /// <summary>Enumerates a snapshot of the children.</summary>
        public IEnumerator<UIElement> GetEnumerator()
        {
            return new List<UIElement>(m_List).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void MoveTo(UIElement element, int index)
        {
            if (m_List.Remove(element))
            {
                m_List.Insert(Math.Min(index, m_List.Count), element);
                Changed();
            }
        }

        private static void Detach(UIElement element)
        {
            UIElementPanelControl host = element.Host;
            if (host != null)
            {
                host.ElementRemoved(element);
            }
            element.m_Parent = null;
            element.m_Host = null;
        }

        private void Changed()
        {
            UIElementPanelControl host = m_HostOwner ?? m_Owner.Host;
            if (host != null)
            {
                host.RequestLayout();
            }
        }
    }
}
