/*
 * Draws several data series on one bitmap, each against its own Y axis, all sharing one optional X
 * axis. AddAxis registers a series with its range and tick spacing, computed from the range when
 * not given, and SetXAxis sets the shared axis. CreateBitmap measures every axis to size the
 * margins, draws the X axis, and draws the Y axes one after another further left. It plots each
 * series in the common chart rectangle against its own Y range. MeasureAxes must run before
 * DrawYAxis, because the width each axis returns is the one MeasureAxes stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using UI;
using System.Windows.Forms;


namespace UI.Graph
{
    public class MultiYBitMapGraph : BitMapGraph
    {
        DataAxis m_XAxis;
        List<DataAxis> m_YAxisList = new List<DataAxis>();

        public MultiYBitMapGraph(Size sz)
            : base(sz)
        {
        }

        private bool m_bDrawAxes = true;
        public bool DrawAxes
        {
            get { return m_bDrawAxes; }
            // Setting the flag marks the graph as changed so the bitmap is redrawn; CreateBitmap
            // clears that mark after drawing.
            set
            {
                m_bDrawAxes = value;
                m_bGraphChanged = true;
            }
        }

        /// <summary>
        /// One axis: range, major and minor tick spacing, colour, title and the size MeasureAxes
        /// computes. Y axes hold their series; the X axis holds none.
        /// </summary>
        public class DataAxis
        {
            public DataSeries m_DataSeries;
            public double MajorDiv;
            public double MinorDiv;
            public double Max;
            public double Min;
            public string Title;
            public Color Colour;
            public SizeF Size;

            /// <summary>
            /// Pixel lengths of major and minor ticks and the gap between stacked Y axes, shared by
            /// every axis.
            /// </summary>
            public static int MajorLinelength = 10;
            public static int MinorLinelength = 3;
            public static int Padding = 5;

            public double GetFirstMajorUnit()
            {
                // Starts one step below Min. With Min 0 and MajorDiv 2, GetNextMajorUnit(-2) gives
                // 0; with Min 1 it gives 2.
                return GetNextMajorUnit(Min - MajorDiv);
            }

            /// <summary>
            /// Rounds lastVal to the nearest multiple of MajorDiv and returns the next multiple;
            /// Math.Round sends halves to the even value. With MajorDiv 2 and lastVal 4, 4/2 = 2
            /// and the result is 2 × 3 = 6.
            /// </summary>
            public double GetNextMajorUnit(double lastVal)
            {
                double dNewVal = Math.Round(lastVal / MajorDiv);
                double dRetVal = MajorDiv * (dNewVal + 1.0);
                return dRetVal;
            }

            public double GetFirstMinorUnit()
            {
                return GetNextMajorUnit(Min - MajorDiv);
            }

            public double GetNextMinorUnit(double lastVal, bool bIgnoreMajor)
            {
                // Same rounding and stepping as GetNextMajorUnit, using MinorDiv: with MinorDiv
                // 0.5 and lastVal 1.2, 2.4 rounds to 2 and the result is 1.5.
                double dNewVal = Math.Round(lastVal / MinorDiv);
                double dRetVal = MinorDiv * (dNewVal + 1.0);
                return dRetVal;
            }
        }

        public override void Clear()
        {
            // Axes are emptied and DrawAxes is turned off, so axes stay hidden until a caller sets
            // DrawAxes again; the X axis is kept.
            m_YAxisList.Clear();
            DrawAxes = false;
            base.Clear();
        }

        public void AddAxis(DataSeries ds, double min, double max)
        {
            double major, minor;
            // The format string computed for the range becomes the series' Y label format, used
            // when measuring and drawing its axis labels.
            ds.m_YFormatString = CalcMajorMinorScales(min, max, out minor, out major);
            AddAxis(ds, min, max, minor, major);
        }

        public void SetXAxis(string title, Color col, double min, double max)
        {
            double major, minor;
            // For the X axis the computed format string is discarded; only the tick spacing is
            // kept.
            CalcMajorMinorScales(min, max, out minor, out major);
            SetXAxis(title, col, min, max, minor, major);
        }

        public void SetXAxis(string title, Color col, double min, double max, double minor, double major)
        {
            m_XAxis = new DataAxis();
            m_XAxis.m_DataSeries = null;
            m_XAxis.Min = min;
            m_XAxis.Max = max;
            m_XAxis.MajorDiv = major;
            m_XAxis.MinorDiv = minor;
            m_XAxis.Colour = col;
        }

        public void AddAxis(DataSeries ds, double min, double max, double minor, double major)
        {
            DataAxis yAxis = new DataAxis();
            yAxis.m_DataSeries = ds;
            yAxis.Min = min;
            yAxis.Max = max;
            yAxis.MajorDiv = major;
            yAxis.MinorDiv = minor;
            // Colour and title come from the series, so the axis matches its line.
            yAxis.Colour = ds.m_LineColour;
            yAxis.Title = ds.m_YTitle;

            m_YAxisList.Add(yAxis);
        }

        private string CalcMajorMinorScales(double min, double max, out double minor, out double major)
        {
            // Scales the range into [0.1, 1) of the next power of ten, then takes a fifth of it,
            // rounded to two decimals, as major and a fifth of major as minor, giving about five
            // major divisions. For 0..250: log10 is 2.4, floor 2, normalized 250/1000 = 0.25,
            // major 0.05 × 1000 = 50, minor 10.
            double dRange = max - min;
            double dLogRange = Math.Log10(dRange);
            int iWholeLogRange = (int)Math.Floor(dLogRange);

            double dNormalized = dRange / Math.Pow(10.0, (iWholeLogRange + 1));

            major = Math.Round(dNormalized / 5.0, 2);
            minor = major / 5.0;

            major = major * Math.Pow(10.0, (iWholeLogRange + 1));
            minor = minor * Math.Pow(10.0, (iWholeLogRange + 1));

            StringBuilder sb = new StringBuilder("0.0");
            string formatString = "0.0";
            // Ranges below 1 add one decimal per power of ten: range 0.05 gives floor −2 and
            // format 0.000. Ranges of 10^7 and above use scientific notation, as do infinite or
            // NaN limits.
            if (iWholeLogRange < 0)
            {
                string sDec = new string('0', (int)-iWholeLogRange);
                char[] sDecArray = sDec.ToCharArray();
                sb.Append(sDecArray);
                formatString = sb.ToString();
            }
            else if (iWholeLogRange > 6)
            {
                formatString = "e1";
            }

            if (!IsValidDouble(min)||!IsValidDouble(max))
            {
                return "e1";
            }
            return formatString;

        }

        private bool IsValidDouble(double min)
        {
            if (double.IsInfinity(min)
                ||double.IsNaN(min))
            {
                return false;
            }
            return true;
        }

     
        #region create bitmap

        protected override void CreateBitmap(bool bReCreateBm, int width, int height)
        {
            // With no series there is nothing to draw and the bitmap is dropped.
            if (m_DataSeries.Count <= 0)
            {
                m_DrawnBitmap = null;
                return;
            }

            // A new bitmap is made only when none exists or the caller asks for one.
            if (m_DrawnBitmap == null || bReCreateBm)
            {
                GetNewBitmap(ref m_DrawnBitmap, width, height);
            }
            Pen thickpen = new Pen(m_ForeColor, 2.0f);
            Pen borderPen = new Pen(m_BorderColor);
            Pen graphLinePen = new Pen(m_LineColor, 1);
            graphLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            Graphics gxOff = Graphics.FromImage(m_DrawnBitmap);

            //Reset Background
            gxOff.Clear(m_BackColor);
            RectangleF RectFull = new RectangleF(0, 0, width, height);

            float axisleftmargin, axisrightmargin, axistopmargin, axisbtmmargin;
            // The height of "yY" covers both ascenders and descenders, giving one text line's
            // height for axis sizing.
            float textheight = gxOff.MeasureString("yY", m_Font).Height;
            MeasureAxes(gxOff, RectFull, textheight, out axisleftmargin,
                out axisrightmargin, out axistopmargin, out axisbtmmargin);

            float _leftmargin, _rightmargin, _topmargin, _btmmargin;
            // Grid margins are used while axes are hidden; when axes are drawn, the margins
            // measured for them replace these.
            MeasureGrid(gxOff, textheight, out _leftmargin, out _rightmargin, out _btmmargin, out _topmargin);

            if (m_bDrawAxes)
            {
                _leftmargin = axisleftmargin;
                _rightmargin = axisrightmargin;
                _btmmargin = axistopmargin;
                _topmargin = axisbtmmargin;
            }


            // The chart area is the full bitmap minus the chosen margins; axes and series are
            // drawn around and inside it, then the border is drawn on top.
            m_ChartRect = new RectangleF(_leftmargin, _btmmargin, width - _leftmargin - _rightmargin, height - _topmargin - _btmmargin);
            DrawAxesAndChart(gxOff, m_ChartRect, borderPen, RectFull, m_bDrawAxes, m_bDrawMarkers);
            DrawBorder(gxOff, borderPen, m_ChartRect);
            m_bGraphChanged = false;
            gxOff.Dispose();
        }

        private void MeasureAxes(Graphics gxOff,
            RectangleF rect, float textHeight,
            out float leftMgn, out float rightMgn, out float topMgn, out float btmMgn)
        {
            float height = rect.Height;

            leftMgn = rightMgn = topMgn = btmMgn = 0.0f;

            float xAxisHeight = 0.0f;
            if (m_XAxis != null)
            {
                // The X axis needs room below the chart for a major tick plus one line of label
                // text.
                xAxisHeight = DataAxis.MajorLinelength + textHeight;
            }

            float yAxisHeight = height - xAxisHeight;

            bool bTitles = false;


            // If any Y axis has a title, every axis reserves title width and the top margin grows
            // to the tallest title.
            for (int i = 0; i < m_YAxisList.Count; i++)
            {
                if (!string.IsNullOrEmpty(m_YAxisList[i].Title))
                {
                    bTitles = true;
                    break;
                }
            }

            SizeF theSize;
            float axisWidth;
            float total = 0.0f;

            topMgn = 0;

            for (int i = 0; i < m_YAxisList.Count; i++)
            {
                axisWidth = 0.0f;

                if (bTitles)
                {
                    theSize = gxOff.MeasureString(m_YAxisList[i].Title, m_Font);
                    axisWidth = theSize.Width;
                    topMgn = Math.Max(topMgn, theSize.Height);
                }

                // Labels at Min and Max in the series' format, each plus a major tick, set the
                // axis width unless the title is wider.
                string max = m_YAxisList[i].Max.ToString(m_YAxisList[i].m_DataSeries.m_YFormatString);
                theSize = gxOff.MeasureString(max, m_Font);
                axisWidth = Math.Max(axisWidth, theSize.Width + DataAxis.MajorLinelength);

                string min = m_YAxisList[i].Min.ToString(m_YAxisList[i].m_DataSeries.m_YFormatString);
                theSize = gxOff.MeasureString(min, m_Font);
                axisWidth = Math.Max(axisWidth, theSize.Width + DataAxis.MajorLinelength);


                m_YAxisList[i].Size.Width = axisWidth;
                m_YAxisList[i].Size.Height = yAxisHeight;

                // Widths are summed with padding after each and the trailing padding is removed:
                // axes of 40 and 30 pixels give 40 + 5 + 30 + 5 − 5 = 75 for the left margin.
                total += axisWidth + DataAxis.Padding;
            }
            total -= DataAxis.Padding;
            if (m_XAxis != null)
            {
                // The X axis spans the bitmap width left over after the Y axes.
                m_XAxis.Size = new SizeF(rect.Width - total, xAxisHeight);
            }

            leftMgn = total;
            btmMgn = xAxisHeight;

            // The right margin is never measured here, so it is always 2; the top margin falls
            // back to 2 when there are no titles.
            if (rightMgn <= 0.0f) rightMgn = 2f;
            if (topMgn <= 0.0f) topMgn = 2f;
        }

        private void DrawAxesAndChart(Graphics gxOff, RectangleF chartRect,
             Pen borderPen, RectangleF drawRect, bool bDrawAxes, bool bDrawmarkers)
        {
            // The X axis depends on the field m_bDrawAxes while the Y axes use the bDrawAxes
            // argument; CreateBitmap passes the same value for both.
            if (m_XAxis != null && m_bDrawAxes)
            {
                DrawXAxis(gxOff, chartRect, m_XAxis);
            }

            Pen dashPen;

            // Without an X axis both values are 0, and each series keeps the X span already in its
            // own m_ViewSize.
            float xMinRange = m_XAxis != null ? (float)m_XAxis.Min : 0.0f;
            float xRange = m_XAxis != null ? (float)(m_XAxis.Max - m_XAxis.Min) : 0.0f;


            float yMinRange, yRange;

            RectangleF viewRect;
            RectangleF localRect = chartRect;
            float yOriginOffset = 0.0f;
         
            for (int i = 0; i < m_YAxisList.Count; i++)
            {
                if (bDrawAxes)
                {
                    // DrawYAxis returns the axis width; shifting localRect left by it places the
                    // next axis beside the previous one. With axes hidden the offset stays 0.
                    yOriginOffset = DrawYAxis(gxOff, localRect,  m_YAxisList[i]);
                }

                localRect = new RectangleF(localRect.Left - yOriginOffset,
                    localRect.Top, localRect.Width + yOriginOffset, localRect.Height);

                yMinRange = (float)m_YAxisList[i].Min;
                yRange = (float)(m_YAxisList[i].Max - m_YAxisList[i].Min);

                viewRect = m_XAxis != null ? new RectangleF(xMinRange, yMinRange, xRange, yRange)
                    : new RectangleF(m_YAxisList[i].m_DataSeries.m_ViewSize.X, yMinRange, m_YAxisList[i].m_DataSeries.m_ViewSize.Width, yRange);
                // The view range is written back into the series, so every series is plotted in
                // the same chartRect but scaled to its own Y range.
                m_YAxisList[i].m_DataSeries.m_ViewSize = viewRect;

                dashPen = new Pen(m_YAxisList[i].m_DataSeries.m_LineColour);

                DrawChart(gxOff, dashPen, chartRect, m_YAxisList[i].m_DataSeries,viewRect, bDrawmarkers);
            }

        }

        private void DrawXAxis(Graphics gxOff, RectangleF chartRect, DataAxis axis)
        {
            // xScale, built from the chart's left and right edges and the axis range, gives the
            // pixel X for each tick value.
            YmXplusC xScale = new YmXplusC(chartRect.Left, chartRect.Right, axis.Min, axis.Max);
            DataPoint a = new DataPoint(), b = new DataPoint();
            Pen axisPen = new Pen(axis.Colour);
            SolidBrush brush = new SolidBrush(axis.Colour);
            StringFormat format;
            format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Near;

            // Ticks hang down from the chart's bottom edge: 10 pixels for major ticks, 3 for
            // minor.
            a.Y = chartRect.Bottom;
            b.Y = a.Y + DataAxis.MajorLinelength;

            //Draw the major markings
            double maj = axis.GetFirstMajorUnit();
            GraphLine lineX;
            // The do-while draws at least one tick even if the first value is already past Max;
            // the loop stops before Max, whereas the Y axis loops include Max.
            do
            {
                a.X = (float)xScale.GetX(maj);
                b.X = a.X;

                lineX = new GraphLine(a,b);
                DrawGraphLine(gxOff, axisPen, lineX);

                // In date mode the numeric labels are left off.
                if (!m_bDateMode)
                {
                    gxOff.DrawString(maj.ToString(), m_Font, brush, (float)b.X, (float)b.Y, format);
                }

                maj = axis.GetNextMajorUnit(maj);
            } while (maj < axis.Max);

            //Draw the minor markings
            b.Y = a.Y + DataAxis.MinorLinelength;
            maj = axis.GetFirstMinorUnit();

            do
            {
                a.X = (float)xScale.GetX(maj);
                b.X = a.X;

                lineX = new GraphLine(a,b);
                DrawGraphLine(gxOff, axisPen, lineX);
                maj = axis.GetNextMinorUnit(maj, true);
            } while (maj < axis.Max);
        }

        private float DrawYAxis(Graphics gxOff, RectangleF rect, DataAxis axis)
        {
            // yScale takes rect.Bottom before rect.Top, mirroring how the X scale takes Left then
            // Right.
            YmXplusC yScale = new YmXplusC(rect.Bottom, rect.Top, axis.Min, axis.Max);

            DataPoint a = new DataPoint(), b = new DataPoint();
            Pen axisPen = new Pen(axis.Colour);
            SolidBrush brush = new SolidBrush(axis.Colour);
            string sMaxLength;
            StringFormat format;
            format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Center;

            // Ticks point left from the axis line at rect.Left; labels are right-aligned at the
            // tick end and centred on it vertically.
            a.X = rect.Left;
            b.X = a.X - DataAxis.MajorLinelength;

            //Draw the major markings
            double maj = axis.GetFirstMajorUnit();
            float maxTextWidth = 0.0f;
            GraphLine axisLine;
            do
            {
                a.Y = (float)yScale.GetX(maj);
                b.Y = a.Y;

                axisLine = new GraphLine(a,b);
                DrawGraphLine(gxOff, axisPen, axisLine);

                // The widest label is measured with default number formatting, while the drawn
                // label uses the series format; this width only places the title.
                sMaxLength = maj.ToString();
                maxTextWidth = Math.Max(maxTextWidth, gxOff.MeasureString(sMaxLength, m_Font).Width);

                gxOff.DrawString(maj.ToString(axis.m_DataSeries.m_YFormatString), m_Font,
                    brush, (float)b.X, (float)b.Y, format);

                maj = axis.GetNextMajorUnit(maj);
            } while (maj <= axis.Max);

            b.X = a.X - DataAxis.MinorLinelength;

            //Draw the minor markings
            maj = axis.GetFirstMinorUnit();

            do
            {
                a.Y = (float)yScale.GetX(maj);
                b.Y = a.Y;

                axisLine = new GraphLine(a,b);
                DrawGraphLine(gxOff, axisPen, axisLine);

                maj = axis.GetNextMinorUnit(maj, false);
            } while (maj <= axis.Max);

            float totalWidth = DataAxis.MajorLinelength + maxTextWidth + DataAxis.Padding;
            //Draw the name
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Near;
            // The title is centred under the axis, one major-tick length below the chart bottom.
            gxOff.DrawString(axis.Title, m_Font, brush, rect.Left - totalWidth / 2, rect.Bottom + DataAxis.MajorLinelength, format);

            // Returns the width stored by MeasureAxes, not the width measured while drawing.
            return axis.Size.Width;
        }

        #endregion

        internal void GetNearestPoint(int x, int y)
        {
          
        }

       

      
    }



}
