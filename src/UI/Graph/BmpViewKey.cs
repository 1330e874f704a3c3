/*
 * Draws a graph key into a bitmap, one line per data series, with each line showing a colour
 * sample and a caption made from the series title, X title and Y title.
 */
using System;
using System.Drawing;


namespace UI.Graph
{
    public class BmpKey : BmpViewBase
    {
        public BmpKey(Size sz)
            : base(sz)
        {
        }

        override protected void CreateBitmap(bool bReCreateBm, int bmWidth, int bmHeight)
        {
            if( m_DataSeries.Count <= 0 )
            {
                // With no series, the bitmap is dropped and nothing is drawn.
                m_DrawnBitmap = null; return;
            }

            if (m_DrawnBitmap == null || bReCreateBm)
            {
                // Forces a collection before a new bitmap of the requested size is allocated.
                System.GC.Collect();
                m_DrawnBitmap = null;
                m_DrawnBitmap = new Bitmap(bmWidth, bmHeight);
            }

            Graphics g = Graphics.FromImage(m_DrawnBitmap);
            g.Clear(m_BackColor);

            StringFormat stfTitle = new StringFormat(StringFormatFlags.NoWrap);
            stfTitle.Alignment = StringAlignment.Near;
            stfTitle.LineAlignment = StringAlignment.Center;

            // The row height is the measured height of a sample string in m_Font. For example,
            // h=14 with bmWidth=240 puts the first sample at x 24–64 and y 7, its text from x 64,
            // and the next row at y 21.
            SizeF stringSize = g.MeasureString("Qwerty", m_Font );
            int h = (int)stringSize.Height;
            int keyW = 40;

            int left = bmWidth / 10;
            int top = h/2;

            for (int i = 0; i < m_DataSeries.Count; ++i)
            {
                DataSeries ds = (DataSeries)m_DataSeries[i];

                Pen pen = new Pen(ds.m_LineColour);
                SolidBrush br = new SolidBrush(ds.m_LineColour);

                int X = left;
                int Y = top;

                g.DrawLine(pen, X, Y, X + keyW, Y);
                String sKeyText = ds.m_Title + ' ' + ds.m_XTitle + ' ' + ds.m_YTitle;
                g.DrawString(sKeyText, m_Font, br, X + keyW, Y, stfTitle);
                
                top += h;
            }

            g.Dispose();
        }
    }
}
