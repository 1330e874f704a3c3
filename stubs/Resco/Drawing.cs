// Part of the stand-in for the Resco library: Resco.Drawing (text alignment, colours, corner styles).
using System;
using System.Drawing;

namespace Resco.Drawing
{
    /// <summary>
    /// Where text or an image sits in its rectangle.
    /// </summary>
    public enum Alignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        /// <summary>Text spread over the width; drawn centred.</summary>
        DistributedText,
        DownCenter = BottomCenter,
        MiddleBottom = BottomCenter,
        RightBottom = BottomRight,
        CenterRight = MiddleRight
    }

    /// <summary>
    /// Which corners of a rectangle are rounded.
    /// </summary>
    [Flags]
    public enum RoundedCornerStyles
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = 15
    }

    /// <summary>
    /// Colour helpers.
    /// </summary>
    public static class ColorEx
    {
        /// <summary>Colour from alpha, red, green and blue.</summary>
        public static Color FromArgb(int a, int r, int g, int b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>The colour with the given alpha.</summary>
        public static Color FromColor(int a, Color color)
        {
            return Color.FromArgb(a, color);
        }
    }

    /// <summary>
    /// Drawing helpers shared by the elements.
    /// </summary>
    internal static class DrawHelper
    {
        /// <summary>StringFormat for an alignment.</summary>
        public static StringFormat Format(Alignment align, bool bWordWrap, bool bEllipsis)
        {
            StringFormat sf = new StringFormat();
            int col;
            int row;
            Split(align, out col, out row);
            sf.Alignment = col == 0 ? StringAlignment.Near : (col == 1 ? StringAlignment.Center : StringAlignment.Far);
            sf.LineAlignment = row == 0 ? StringAlignment.Near : (row == 1 ? StringAlignment.Center : StringAlignment.Far);
            if (!bWordWrap)
            {
                sf.FormatFlags |= StringFormatFlags.NoWrap;
            }
            sf.Trimming = bEllipsis ? StringTrimming.EllipsisCharacter : StringTrimming.None;
            return sf;
        }

        /// <summary>Column (0..2) and row (0..2) of an alignment.</summary>
        public static void Split(Alignment align, out int col, out int row)
        {
            if (align == Alignment.DistributedText)
            {
                col = 1;
                row = 1;
                return;
            }
            int i = (int)align;
            col = i % 3;
            row = i / 3;
        }

        /// <summary>Places a size in a rectangle by alignment.</summary>
        public static Rectangle Place(Size size, Rectangle rect, Alignment align)
        {
            int col;
            int row;
            Split(align, out col, out row);
            int x = col == 0 ? rect.X : (col == 1 ? rect.X + (rect.Width - size.Width) / 2 : rect.Right - size.Width);
            int y = row == 0 ? rect.Y : (row == 1 ? rect.Y + (rect.Height - size.Height) / 2 : rect.Bottom - size.Height);
            return new Rectangle(x, y, size.Width, size.Height);
        }

        /// <summary>Fills a rectangle unless the colour is empty or transparent.</summary>
        public static void Fill(Graphics g, Color color, Rectangle rect)
        {
            if (color.IsEmpty || color.A == 0 || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, rect);
            }
        }
    }
}
