// Part of the stand-in for the Resco library: scroll views, panels, grids, page panels and scroll bars.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.UIElements
{
    /// <summary>
    /// A control whose content can be scrolled by dragging, with optional scroll bars.
    /// </summary>
    public class UIScrollView : UIControl
    {
        private readonly UIElementCollection m_Children;
        private Point m_Scroll;

        /// <summary>Directions the content may scroll in.</summary>
        public ScrollDirection AllowedScrollDirection { get; set; }
        /// <summary>Whether dragging scrolls the content.</summary>
        public bool EnableScroll { get; set; }
        /// <summary>Bar drawn when the content scrolls vertically.</summary>
        public UIScrollBar VerticalScroller { get; set; }
        /// <summary>Bar drawn when the content scrolls horizontally (page indicator of a page panel).</summary>
        public UIScrollBar HorizontalScroller { get; set; }
        /// <summary>Drag distance before a scroll starts (kept).</summary>
        public int TouchScrollSensitivity { get; set; }
        /// <summary>Slow-down of a flick (kept; scrolling follows the finger only).</summary>
        public int TouchScrollFriction { get; set; }

        /// <summary>A scroll view that may scroll both ways.</summary>
        public UIScrollView()
        {
            m_Children = new UIElementCollection(this);
            AllowedScrollDirection = ScrollDirection.Both;
            EnableScroll = true;
        }

        /// <summary>The child elements, back to front.</summary>
        public UIElementCollection Children
        {
            get { return m_Children; }
        }

        internal override IList<UIElement> VisualChildren
        {
            get { return m_Children.List; }
        }

        internal override void ArrangeChildren()
        {
            Rectangle slot = ContentRectangle;
            foreach (UIElement child in m_Children.List)
            {
                child.Arrange(slot);
            }
        }

        /// <summary>Always false: scrolling follows the finger and stops with it.</summary>
        public bool IsScrolling
        {
            get { return false; }
        }

        /// <summary>Stops a running scroll.</summary>
        public void StopScroll()
        {
        }

        internal Point ScrollPosition
        {
            get { return m_Scroll; }
            set
            {
                Size extent = ScrollExtent();
                int x = Math.Max(0, Math.Min(value.X, extent.Width));
                int y = Math.Max(0, Math.Min(value.Y, extent.Height));
                m_Scroll = new Point(x, y);
                Invalidate();
            }
        }

        internal override Point ScrollOffset
        {
            get { return m_Scroll; }
        }

        internal virtual Size ScrollExtent()
        {
            IList<UIElement> children = VisualChildren;
            if (children == null)
            {
                return Size.Empty;
            }
            int right = 0;
            int bottom = 0;
            foreach (UIElement child in children)
            {
                if (child.Visible)
                {
                    right = Math.Max(right, child.Bounds.Right);
                    bottom = Math.Max(bottom, child.Bounds.Bottom);
                }
            }
            Rectangle content = ContentRectangle;
            return new Size(Math.Max(0, right - content.Right),
                Math.Max(0, bottom - content.Bottom));
        }

        internal virtual bool CanDragScroll(int dx, int dy)
        {
            if (!EnableScroll)
            {
                return false;
            }
            Size extent = ScrollExtent();
            bool bVertical = Math.Abs(dy) >= Math.Abs(dx);
            if (bVertical)
            {
                return (AllowedScrollDirection & ScrollDirection.Vertical) != 0 && extent.Height > 0;
            }
            return (AllowedScrollDirection & ScrollDirection.Horizontal) != 0 && extent.Width > 0;
        }

        internal virtual void DragScroll(Point start, int dx, int dy)
        {
            int x = (AllowedScrollDirection & ScrollDirection.Horizontal) != 0 ? start.X - dx : m_Scroll.X;
            int y = (AllowedScrollDirection & ScrollDirection.Vertical) != 0 ? start.Y - dy : m_Scroll.Y;
            ScrollPosition = new Point(x, y);
        }

        internal virtual void DragEnd(int dx, int dy)
        {
        }

        internal override void DrawOver(Graphics g, Rectangle rect)
        {
            base.DrawOver(g, rect);
            DrawScrollers(g, rect);
        }

        internal virtual void DrawScrollers(Graphics g, Rectangle rect)
        {
            Size extent = ScrollExtent();
            if (VerticalScroller != null && EnableScroll && extent.Height > 0)
            {
                int w = Math.Max(2, VerticalScroller.Width);
                Rectangle track = new Rectangle(rect.Right - w, rect.Y, w, rect.Height);
                VerticalScroller.DrawBar(g, track, true, m_Scroll.Y, extent.Height, rect.Height);
            }
        }
    }

    /// <summary>
    /// A scroll view holding child elements placed by their layouts.
    /// </summary>
    public class UIPanel : UIScrollView
    {
    }

    /// <summary>
    /// A panel meant for deriving user-made composite elements.
    /// </summary>
    public class UIUserPanel : UIPanel
    {
        /// <summary>Text of the panel (kept, not drawn).</summary>
        public string Text { get; set; }
        /// <summary>Alignment of the text (kept).</summary>
        public Resco.Drawing.Alignment TextAlignment { get; set; }

        /// <summary>Scaling mode (kept, not used).</summary>
        public AutoScaleMode AutoScaleMode { get; set; }
        /// <summary>Scaling base (kept, not used).</summary>
        public SizeF AutoScaleDimensions { get; set; }
    }

    /// <summary>
    /// Row heights or column widths of a grid panel.
    /// </summary>
    public class GridLinePositionCollection : List<GridLinePosition>
    {
        internal int[] Sizes(int iTotal)
        {
            if (Count == 0)
            {
                return new int[] { iTotal };
            }
            return ConvertAll(delegate (GridLinePosition p) { return (int)p.Value; }).ToArray();
        }
    }

    /// <summary>
    /// A panel whose children sit in cells of rows and columns (Children.Add(element, column, row)).
    /// </summary>
    public class UIGridPanel : UIPanel
    {
        private readonly GridLinePositionCollection m_Rows = new GridLinePositionCollection();
        private readonly GridLinePositionCollection m_Columns = new GridLinePositionCollection();

        /// <summary>Row heights, top to bottom.</summary>
        public GridLinePositionCollection Rows
        {
            get { return m_Rows; }
        }

        /// <summary>Column widths, left to right.</summary>
        public GridLinePositionCollection Columns
        {
            get { return m_Columns; }
        }

        internal override void ArrangeChildren()
        {
            Rectangle content = ContentRectangle;
            int[] cols = m_Columns.Sizes(content.Width);
            int[] rows = m_Rows.Sizes(content.Height);
            foreach (UIElement child in Children.List)
            {
                int c = Math.Max(0, Math.Min(child.m_iGridColumn, cols.Length - 1));
                int r = Math.Max(0, Math.Min(child.m_iGridRow, rows.Length - 1));
                int x = content.X;
                for (int i = 0; i < c; i++)
                {
                    x += cols[i];
                }
                int y = content.Y;
                for (int i = 0; i < r; i++)
                {
                    y += rows[i];
                }
                child.Arrange(new Rectangle(x, y, cols[c], rows[r]));
            }
        }
    }

    /// <summary>
    /// A panel that puts its children, in order, into equal cells row by row.
    /// </summary>
    public class UIUniformGrid : UIPanel
    {
        /// <summary>Number of rows.</summary>
        public int Rows { get; set; }
        /// <summary>Number of columns.</summary>
        public int Columns { get; set; }

        internal override void ArrangeChildren()
        {
            Rectangle content = ContentRectangle;
            int count = Children.Count;
            int cols = Columns > 0 ? Columns : Math.Max(1, (int)Math.Ceiling(Math.Sqrt(count)));
            int rows = Rows > 0 ? Rows : Math.Max(1, (count + cols - 1) / cols);
            int i = 0;
            foreach (UIElement child in Children.List)
            {
                int r = i / cols;
                int c = i % cols;
                Rectangle cell = new Rectangle(content.X + content.Width * c / cols, content.Y + content.Height * r / rows,
                    content.Width * (c + 1) / cols - content.Width * c / cols, content.Height * (r + 1) / rows - content.Height * r / rows);
                child.Arrange(cell);
                if (child.Visible)
                {
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// A panel that shows one child (page) at a time; swipes or ShowPage change the page.
    /// </summary>
    public class UIPagePanel : UIPanel
    {
        private int m_iSelected;
        private readonly UIElement[] m_One = new UIElement[1];

        /// <summary>How a scroll settles (pages always snap here).</summary>
        public ScrollSnapMode SnapMode { get; set; }

        /// <summary>Raised when another page is shown.</summary>
        public event SelectedIndexChangedEventHandler SelectedPageIndexChanged;

        /// <summary>A page panel; swiping is allowed horizontally.</summary>
        public UIPagePanel()
        {
            AllowedScrollDirection = ScrollDirection.Horizontal;
            SnapMode = ScrollSnapMode.Page;
        }

        /// <summary>Index of the page shown.</summary>
        public int SelectedPageIndex
        {
            get { return Math.Max(0, Math.Min(m_iSelected, Children.Count - 1)); }
            set { ShowPage(value); }
        }

        /// <summary>Shows the page at an index.</summary>
        public void ShowPage(int iIndex)
        {
            if (Children.Count == 0)
            {
                m_iSelected = 0;
                return;
            }
            iIndex = Math.Max(0, Math.Min(iIndex, Children.Count - 1));
            int old = SelectedPageIndex;
            m_iSelected = iIndex;
            OnLayoutChanged();
            if (old != iIndex && SelectedPageIndexChanged != null)
            {
                SelectedPageIndexChanged(this, new SelectedIndexChangedEventArgs(old, iIndex));
            }
        }

        /// <summary>Shows the page at an index (the animation time is ignored).</summary>
        public void ShowPage(int iIndex, int iAnimationTime)
        {
            ShowPage(iIndex);
        }

        /// <summary>Shows the next page.</summary>
        public void ShowNextPage()
        {
            ShowPage(SelectedPageIndex + 1);
        }

        /// <summary>Shows the previous page.</summary>
        public void ShowPreviousPage()
        {
            ShowPage(SelectedPageIndex - 1);
        }

        /// <summary>Shows the previous page (the animation time is ignored).</summary>
        public void ShowPreviousPage(int iAnimationTime)
        {
            ShowPreviousPage();
        }

        /// <summary>Shows the next page (the animation time is ignored).</summary>
        public void ShowNextPage(int iAnimationTime)
        {
            ShowNextPage();
        }

        internal override IList<UIElement> VisualChildren
        {
            get
            {
                if (Children.Count == 0)
                {
                    return null;
                }
                m_One[0] = Children[SelectedPageIndex];
                return m_One;
            }
        }

        internal override Point ScrollOffset
        {
            get { return Point.Empty; }
        }

        internal override bool CanDragScroll(int dx, int dy)
        {
            return EnableScroll && Children.Count > 1 && Math.Abs(dx) > Math.Abs(dy);
        }

        internal override void DragScroll(Point start, int dx, int dy)
        {
        }

        internal override void DragEnd(int dx, int dy)
        {
            if (dx <= -40)
            {
                ShowNextPage();
            }
            else if (dx >= 40)
            {
                ShowPreviousPage();
            }
        }

        internal override void DrawScrollers(Graphics g, Rectangle rect)
        {
            UIScrollBar bar = HorizontalScroller;
            if (bar != null && Children.Count > 1 && bar.Visible)
            {
                Rectangle track = bar.Width > 0 && bar.Height > 0 ? new Rectangle(bar.Location, bar.Size) : new Rectangle(rect.X, rect.Y, rect.Width, 8);
                bar.DrawBar(g, track, false, SelectedPageIndex * track.Width, (Children.Count - 1) * track.Width, track.Width);
            }
        }
    }

    /// <summary>
    /// Draws the scroll state of the scroll view (or page panel) that it is the scroller of.
    /// </summary>
    public class UIScrollIndicator : UIControl
    {
        private readonly UIScrollBarThumb m_Thumb = new UIScrollBarThumb();

        /// <summary>Smallest thumb length in pixels.</summary>
        public int MinimalThumbSize { get; set; }
        /// <summary>The thumb.</summary>
        public UIScrollBarThumb Thumb
        {
            get { return m_Thumb; }
        }

        /// <summary>An indicator with a dark thumb.</summary>
        public UIScrollIndicator()
        {
            m_Thumb.BackColor = SystemColors.ControlDark;
        }

        internal void DrawBar(Graphics g, Rectangle track, bool bVertical, int iPosition, int iExtent, int iViewport)
        {
            Resco.Drawing.DrawHelper.Fill(g, BackColor, track);
            int length = bVertical ? track.Height : track.Width;
            int total = Math.Max(1, iExtent + iViewport);
            int thumb = Math.Max(MinimalThumbSize, length * Math.Max(1, iViewport) / total);
            thumb = Math.Min(length, Math.Max(4, thumb));
            int offset = iExtent > 0 ? (length - thumb) * Math.Max(0, Math.Min(iPosition, iExtent)) / iExtent : 0;
            Rectangle r = bVertical
                ? new Rectangle(track.X, track.Y + offset, track.Width, thumb)
                : new Rectangle(track.X + offset, track.Y, thumb, track.Height);
            Resco.Drawing.DrawHelper.Fill(g, m_Thumb.BackColor, r);
        }
    }

    /// <summary>
    /// A scroll bar (arrow buttons are not drawn).
    /// </summary>
    public class UIScrollBar : UIScrollIndicator
    {
        /// <summary>Arrow buttons layout (kept).</summary>
        public ScrollBarArrowButtonsLayout ArrowButtonsLayout { get; set; }
        /// <summary>Arrow colour (kept).</summary>
        public Color ArrowsColor { get; set; }
    }

    /// <summary>
    /// The thumb of a scroll bar.
    /// </summary>
    public class UIScrollBarThumb : UIControl
    {
        /// <summary>Number of grip lines (kept).</summary>
        public int GripLines { get; set; }
    }
}
