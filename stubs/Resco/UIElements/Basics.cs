// Part of the stand-in for the Resco library: Resco.UIElements layout values, enums and event types.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Resco.UIElements
{
    /// <summary>Horizontal placement of an element in its parent.</summary>
    public enum HAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
        LeftMargins,
        CenterMargins,
        RightMargins
    }

    /// <summary>Vertical placement of an element in its parent.</summary>
    public enum VAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
        TopMargins,
        CenterMargins,
        BottomMargins,
        Middle = Center
    }

    /// <summary>Directions in which a scroll view may scroll.</summary>
    [Flags]
    public enum ScrollDirection
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3
    }

    /// <summary>How a page panel settles after a scroll.</summary>
    public enum ScrollSnapMode
    {
        None,
        Page
    }

    /// <summary>Arrow buttons of a scroll bar.</summary>
    public enum ScrollBarArrowButtonsLayout
    {
        None,
        Standard
    }

    /// <summary>How a background image fills its element.</summary>
    public enum ImageLayout
    {
        None,
        Tile,
        Center,
        Stretch,
        Fit
    }

    /// <summary>How an image is sized in its element.</summary>
    public enum ImageSizeMode
    {
        Normal,
        Stretch,
        Centered,
        CenterStretch,
        CenterImageIfSmaller,
        ScaledToFit,
        FitOutside
    }

    /// <summary>Unit of a grid row or column size (pixels only).</summary>
    public enum GridLineValueType
    {
        Pixcel
    }

    /// <summary>
    /// Border or padding widths of the four sides.
    /// </summary>
    public struct Thickness
    {
        /// <summary>Left width.</summary>
        public int Left;
        /// <summary>Top width.</summary>
        public int Top;
        /// <summary>Right width.</summary>
        public int Right;
        /// <summary>Bottom width.</summary>
        public int Bottom;

        /// <summary>The same width on all sides.</summary>
        public Thickness(int iAll)
        {
            Left = Top = Right = Bottom = iAll;
        }

        /// <summary>Each side its own width.</summary>
        public Thickness(int iLeft, int iTop, int iRight, int iBottom)
        {
            Left = iLeft;
            Top = iTop;
            Right = iRight;
            Bottom = iBottom;
        }

        /// <summary>A uniform thickness.</summary>
        public static implicit operator Thickness(int iAll)
        {
            return new Thickness(iAll);
        }

        /// <summary>True when every side is 0.</summary>
        public bool IsEmpty
        {
            get { return Left == 0 && Top == 0 && Right == 0 && Bottom == 0; }
        }

        /// <summary>The rectangle shrunk by this thickness.</summary>
        public Rectangle Deflate(Rectangle rect)
        {
            return new Rectangle(rect.X + Left, rect.Y + Top,
                Math.Max(0, rect.Width - Left - Right), Math.Max(0, rect.Height - Top - Bottom));
        }
    }

    /// <summary>
    /// Where an element sits in its parent: alignments, margins and size.
    /// </summary>
    public struct ElementLayout
    {
        /// <summary>Horizontal alignment.</summary>
        public HAlignment HorizontalAlignment { get; set; }
        /// <summary>Vertical alignment.</summary>
        public VAlignment VerticalAlignment { get; set; }
        /// <summary>Left margin.</summary>
        public int LeftMargin { get; set; }
        /// <summary>Top margin.</summary>
        public int TopMargin { get; set; }
        /// <summary>Right margin.</summary>
        public int RightMargin { get; set; }
        /// <summary>Bottom margin.</summary>
        public int BottomMargin { get; set; }
        /// <summary>Width (ignored when stretched).</summary>
        public int Width { get; set; }
        /// <summary>Height (ignored when stretched).</summary>
        public int Height { get; set; }

        /// <summary>A layout from alignments, margins (left, top, right, bottom) and size.</summary>
        public ElementLayout(HAlignment eHorizontal, VAlignment eVertical, int iLeft, int iTop, int iRight, int iBottom, int iWidth, int iHeight)
            : this()
        {
            HorizontalAlignment = eHorizontal;
            VerticalAlignment = eVertical;
            LeftMargin = iLeft;
            TopMargin = iTop;
            RightMargin = iRight;
            BottomMargin = iBottom;
            Width = iWidth;
            Height = iHeight;
        }

        /// <summary>Left and top margins as a point.</summary>
        public Point Location
        {
            get { return new Point(LeftMargin, TopMargin); }
            set
            {
                LeftMargin = value.X;
                TopMargin = value.Y;
            }
        }

        /// <summary>Width and height as a size.</summary>
        public Size Size
        {
            get { return new Size(Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        internal Rectangle Place(Rectangle slot)
        {
            int x;
            int w;
            switch (HorizontalAlignment)
            {
                case HAlignment.Right:
                case HAlignment.RightMargins:
                    w = Width;
                    x = slot.Right - RightMargin - w;
                    break;
                case HAlignment.Center:
                case HAlignment.CenterMargins:
                    w = Width;
                    x = slot.X + LeftMargin + (slot.Width - LeftMargin - RightMargin - w) / 2;
                    break;
                case HAlignment.Stretch:
                    w = Math.Max(0, slot.Width - LeftMargin - RightMargin);
                    x = slot.X + LeftMargin;
                    break;
                default:
                    w = Width;
                    x = slot.X + LeftMargin;
                    break;
            }
            int y;
            int h;
            switch (VerticalAlignment)
            {
                case VAlignment.Bottom:
                case VAlignment.BottomMargins:
                    h = Height;
                    y = slot.Bottom - BottomMargin - h;
                    break;
                case VAlignment.Center:
                case VAlignment.CenterMargins:
                    h = Height;
                    y = slot.Y + TopMargin + (slot.Height - TopMargin - BottomMargin - h) / 2;
                    break;
                case VAlignment.Stretch:
                    h = Math.Max(0, slot.Height - TopMargin - BottomMargin);
                    y = slot.Y + TopMargin;
                    break;
                default:
                    h = Height;
                    y = slot.Y + TopMargin;
                    break;
            }
            return new Rectangle(x, y, w, h);
        }
    }

    /// <summary>
    /// Size of one row or column of a grid panel.
    /// </summary>
    public class GridLinePosition
    {
        /// <summary>The size value.</summary>
        public double Value { get; set; }

        /// <summary>A row or column of the given size in pixels (the unit and the enabled flag are not kept).</summary>
        public GridLinePosition(double dValue, GridLineValueType eType, bool bEnabled)
        {
            Value = dValue;
        }
    }

    /// <summary>
    /// Pointer data of an element's mouse event, in the element's own coordinates.
    /// </summary>
    public class UIMouseEventArgs : EventArgs
    {
        /// <summary>Pointer position.</summary>
        public Point Location { get; internal set; }
        /// <summary>Where the pointer went down.</summary>
        public Point MouseDownLocation { get; internal set; }
        /// <summary>Environment.TickCount when the pointer went down.</summary>
        public int MouseDownTickCount { get; internal set; }
        /// <summary>Environment.TickCount of this event.</summary>
        public int TickCount { get; internal set; }
        /// <summary>Set to stop the event from going on to the parent elements.</summary>
        public bool Handled { get; set; }
        /// <summary>X of the pointer.</summary>
        public int X
        {
            get { return Location.X; }
        }
        /// <summary>Y of the pointer.</summary>
        public int Y
        {
            get { return Location.Y; }
        }

        /// <summary>Mouse event data.</summary>
        public UIMouseEventArgs(Point location, Point mouseDownLocation, int iMouseDownTickCount)
        {
            Location = location;
            MouseDownLocation = mouseDownLocation;
            MouseDownTickCount = iMouseDownTickCount;
            TickCount = Environment.TickCount;
        }
    }

    /// <summary>Handles an element's mouse event.</summary>
    public delegate void UIMouseEventHandler(object sender, UIMouseEventArgs e);

    /// <summary>
    /// The new index of a selection.
    /// </summary>
    public class SelectedIndexChangedEventArgs : EventArgs
    {
        /// <summary>Index after the change.</summary>
        public int NewIndex { get; private set; }

        /// <summary>Selection change data (the old index is not kept).</summary>
        public SelectedIndexChangedEventArgs(int iOldIndex, int iNewIndex)
        {
            NewIndex = iNewIndex;
        }
    }

    /// <summary>Handles a selection change.</summary>
    public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs e);
}
