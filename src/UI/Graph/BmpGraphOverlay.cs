using System;
using System.Drawing;

namespace UI.Graph
{
    /// <summary>
    /// Draws the selected point's marker and its text box into a separate bitmap that sits over the
    /// graph.
    /// </summary>
    public class BmpGraphOverlay : BmpViewBase
    {
        // Objects reqd for plotting using a Windows Bitmap
        protected Pen m_SelPointPen;
        protected SolidBrush m_OverLayBackBrush;
        protected SolidBrush m_OverLayForeBrush;
        private Color m_OverLayBackColour;

        public BmpGraphOverlay(Size sz)
            : base(sz)
        {
        }

        public override void Clear()
        {
            // Release the old m_DrawnBitmap - it will be recreated on next Draw
            BitMapGraph.ReleaseBitmap(ref m_DrawnBitmap);

            base.Clear();
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                // The base setter runs first because the brush is built from the m_ForeColor it
                // updates.
                m_OverLayForeBrush = new SolidBrush(m_ForeColor);
            }
        }

        // New background color
        public override Color BackColor
        {
            get
            {
                return m_OverLayBackColour;
            }
            set
            {
                // The overlay keeps its own background colour apart from the base BackColor.
                m_OverLayBackColour = value;
                m_OverLayBackBrush = new SolidBrush(m_OverLayBackColour);
            }
        }
        BitMapGraph m_Graph;

        // Constructors
        public BmpGraphOverlay(BitMapGraph bmGraph)
        {
            // m_SelColor, m_ForeColor and m_BackColor come from the base. The pen and brushes take
            // their values here.
            Graph = bmGraph;
            Size = bmGraph.Size;
            m_SelPointPen = new Pen(m_SelColor, 2.0f);
            m_OverLayForeBrush = new SolidBrush(m_ForeColor); // Solid brush for text
            m_OverLayBackColour = m_BackColor;
            m_OverLayBackBrush = new SolidBrush(m_OverLayBackColour);
        }

        public BitMapGraph Graph
        {
            get
            {
                return m_Graph;
            }
            set
            {
                m_Graph = value;
            }
        }

        protected override void CreateBitmap(bool bReCreateBm, int width, int height)
        {
            // With no valid selection, the bitmap is released and this returns early without
            // clearing m_bGraphChanged.
            if (!m_Graph.m_SelPoint.m_bValid)
            {
                // Release the bitmap,  nothing to plot
                BitMapGraph.ReleaseBitmap(ref m_DrawnBitmap);
                return;
            }

            // When false, the existing m_DrawnBitmap is reused, so it must already exist.
            if (bReCreateBm) // if created bitmap after Clear() then create new anyway
            {
                BitMapGraph.GetNewBitmap(ref m_DrawnBitmap, width, height);
            }

            // use a device control to draw in a different way
            Graphics dGraph = Graphics.FromImage(m_DrawnBitmap);

            //  Draw selected point
            //     (Chart Rect, Data size, data point)
            // make sure the selected point pen is the same colour as the seetlected serries
            // also clear the overlay backing
            dGraph.Clear(m_Graph.m_BackColor);

            int markerSize;
            int markerWidth;

            // With markers shown, the selected point gets a larger, thinner marker so it stands
            // apart from the regular ones.
            if (m_Graph.DrawMarkers)
            {
                markerSize = 7;
                markerWidth = 1;
            }
            else
            {
                markerSize = 4;
                markerWidth = 2;
            }

            // The pen is rebuilt only when the series colour changes, so its width stays whatever
            // it was last built with.
            if (m_SelPointPen.Color != m_Graph.m_SelPoint.m_DataSeries.m_LineColour)
            {
                m_SelPointPen = new Pen(m_Graph.m_SelPoint.m_DataSeries.m_LineColour, markerWidth);
            }

            // The chart position is recomputed on every draw and stored back, so it follows
            // changes to the chart rect or view size.
            m_Graph.m_SelPoint.m_ChartPoint = m_Graph.CalcGraphPoint(m_Graph.m_ChartRect, m_Graph.m_SelPoint.m_DataSeries.m_ViewSize, m_Graph.m_SelPoint.m_Point);
            m_Graph.DrawMarker(dGraph, m_SelPointPen, m_Graph.m_SelPoint.m_ChartPoint, markerSize, false);

            // count the number of text lines
            string[] strArr = m_Graph.GetSelectedPointText();

            if (strArr.Length > 0)
            {
                SizeF size = new SizeF();
                float txtHeight = 0f;
                float txtWidth = 0f;

                for (int i = 0; i < strArr.Length; i++)
                {
                    size = dGraph.MeasureString(strArr[i], m_Font);

                    // accumulate line height
                    txtHeight += size.Height;

                    // track the widest line
                    txtWidth = Math.Max(txtWidth, size.Width);
                }

                //default to fixed spacing
                float yHeight = size.Height;

                Rectangle rect = new Rectangle(0, 0,
                                    (int)txtWidth, (int)txtHeight);

                int yPos = 0;
                int xBorderInflate = 6; // border around box
                
                // can the text fit above the window
                if (txtHeight < m_Graph.m_SelPoint.m_ChartPoint.Y - xBorderInflate)
                {
                    yPos = (int)(m_Graph.m_SelPoint.m_ChartPoint.Y) - xBorderInflate - (int)txtHeight;
                }
                else if (txtHeight < height - m_Graph.m_SelPoint.m_ChartPoint.Y + xBorderInflate)
                {
                    yPos = (int)(m_Graph.m_SelPoint.m_ChartPoint.Y) + xBorderInflate;
                }
                else
                {
                    yPos = (int)(m_Graph.m_SelPoint.m_ChartPoint.Y) - xBorderInflate - (int)txtHeight;
                }

                // make the text centred on point is possible
                int xPos = 0;

                // can the text fit to left of window
                if (txtWidth < m_Graph.m_SelPoint.m_ChartPoint.X - xBorderInflate)
                {
                    xPos = (int)(m_Graph.m_SelPoint.m_ChartPoint.X) - xBorderInflate - (int)txtWidth;
                }
                else if (txtWidth < width - m_Graph.m_SelPoint.m_ChartPoint.X + xBorderInflate)
                {
                    xPos = (int)(m_Graph.m_SelPoint.m_ChartPoint.X) + xBorderInflate;
                }
                else
                {
                    xPos = (int)(width / 2 - txtWidth / 2.0f);
                }

                rect.X = xPos;
                rect.Y = yPos;
                // Inflating by 3 on each side grows the box by 6 in each dimension, leaving a 3 px
                // margin round text drawn at xPos, yPos.
                rect.Inflate(xBorderInflate/2, xBorderInflate/2); // increase by border size

                // background  Draw selected point rect
                dGraph.FillRectangle(m_OverLayBackBrush, rect);

                int yOffSet = yPos;

                for (int i = 0; i < strArr.Length; i++)
                {
                    dGraph.DrawString(strArr[i], m_Font, m_OverLayForeBrush, xPos, yOffSet);
                    // The step is truncated to whole pixels, so a 13.7 px line height advances 13
                    // px.
                    yOffSet += (int)yHeight;
                }                
            }

            dGraph.Dispose();
            // Marks the overlay as current with the selection just drawn.
            m_bGraphChanged = false;
        }
    }
}
