/*
 * Measures the size that text would take when word-wrapped to a given width. It asks the native
 * DrawText call in coredll.dll to compute a bounding rectangle instead of drawing. The font is
 * turned into a GDI handle and selected into the Graphics object's device context for the
 * measurement, and afterwards everything is restored and released.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace NorleVel.Utilities
{
    class GraphicsEx
    {
        public const int DEFAULT_CHARSET = 1;
        public const uint DEFAULT_QUALITY = 0;
        private const int DT_WORDBREAK = 0x00000010;
        private const int DT_CALCRECT = 0x00000400;

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern int DrawText(IntPtr hdc, String lpStr, int nCount, ref Rect lpRect, int wFormat);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The field order Left, Top, Right, Bottom matches the native RECT layout that DrawText
        /// reads and writes by reference.
        /// </summary>
        struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Rect(Rectangle r)
            {
                Left = r.Left;
                Top = r.Top;
                Bottom = r.Bottom;
                Right = r.Right;
            }
        }

        private static IntPtr SelectFont(IntPtr hdc, IntPtr hFont)
        {
            IntPtr oldFont = SelectObject(hdc, hFont);
            return oldFont;
        }

        public static SizeF MeasureStringExtended(Graphics g, String text, Font font, int desWidth)
		{			
			int flags = DT_WORDBREAK | DT_CALCRECT;
			return MeasureStringExtended(g, text, font, desWidth, flags);
		}

        public static SizeF MeasureStringExtended(Graphics g, String text, Font font, int desWidth, int flags)
        {
            // Starts at width desWidth and height zero; with DT_CALCRECT, DrawText extends Bottom
            // to fit the wrapped lines, so three lines of 14 pixels give Bottom 42.
            Rect r = new Rect(new Rectangle(0, 0, desWidth, 0));
            IntPtr hFont = font.ToHfont();
            IntPtr hDC = g.GetHdc();
            IntPtr lastFont = SelectFont(hDC, hFont);
            DrawText(hDC, text, text.Length, ref r, flags); // calc rect
            // The previous font is selected again before the DC is released, so the HFONT from
            // ToHfont is no longer selected when DeleteObject frees it.
            SelectFont(hDC, lastFont);
            g.ReleaseHdc(hDC);
            DeleteObject(hFont);
            return new SizeF(r.Right, r.Bottom);
        }
    }
}
