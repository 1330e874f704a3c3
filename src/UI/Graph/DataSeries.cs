/*
 * Holds one plotted series: its points, optional text labels for category-style x values, titles,
 * colour and the grid lines drawn with it. Points are added with AddDataPoint and removed with
 * ClearData. SetDataExtents then scans them to fill m_DataSize. SetDataGridLines builds grid lines
 * at the given bounds, and the SetDate/SetEndPoint text-position methods then set the string
 * alignment of lines already in m_GridLines, so they must run after the lines exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace UI.Graph
{
    public class DataSeries
    {
        /// <summary>
        /// Plot bounds in data units; SetDataExtents stores the y maximum in Top, the y minimum in
        /// Bottom and the x range in Left and Right.
        /// </summary>
        public struct Extents
        {
            public double Top;
            public double Bottom;
            public double Left;
            public double Right;
        }

        internal RectangleF m_ViewSize;
        internal Color m_LineColour;
        internal string m_Title;
        internal string m_XTitle;
        internal string m_YTitle;
        internal string m_ZTitle;
        internal SizeF m_TitleTextSize;
        internal SizeF m_XTitleTextSize;
        internal SizeF m_YTitleTextSize;
        internal float m_XmaxTextWidth;
        internal float m_YmaxTextWidth;

        internal List<double> m_ExpectedPoints = new List<double>();
        internal List<DataPoint> m_DataPoints = new List<DataPoint>();
        /// <summary>
        /// Keyed by the point index assigned in the string overload of AddDataPoint, so each label
        /// sits at the integer x position of its point.
        /// </summary>
        internal Dictionary<int, string> m_TextList = new Dictionary<int, string>();
        internal string m_XFormatString = "0.00";
        internal string m_YFormatString = "0.00";
        internal bool m_legacy = false;
        public bool m_bVisible = true;
        public string m_CalTypeDesc;
        public string m_DataTypeDesc;
        public Extents m_DataSize;
        public int m_RangeId;


        private List<GridLine> m_GridLines = new List<GridLine>();

        public DataSeries(int id, string title, string xTitle, string yTitle, string zTitle, Color col)
        {
            m_RangeId = id;
            m_Title = title;
            m_XTitle = xTitle;
            m_YTitle = yTitle;
            m_ZTitle = zTitle;

            m_LineColour = col;
        }

        public void SetTypeDesc(string calType, string dataType)
        {

            m_CalTypeDesc = calType;
            m_DataTypeDesc = dataType;
        }

        /// <summary>
        /// Set range to these, roundo and pad out range by small amount
        /// </summary>
        /// <param name="xMinPref"></param>
        /// <param name="xMaxPref"></param>
        /// <param name="yMinPref"></param>
        /// <param name="yMaxPref"></param>
        public void SetDataExtents(double xMinPref, double xMaxPref, double yMinPref, double yMaxPref)
        {
            SetDataExtents(true, true, xMinPref, xMaxPref, yMinPref, yMaxPref);
        }
        /// <summary>
        /// Starts from the preferred bounds and widens them to take in every point, so the
        /// preferences act as a minimum range, never a clip. With no points the preferences pass
        /// through unchanged.
        /// </summary>
        public void SetDataExtents(bool bRoundx, bool bRoundy, double xMinPref, double xMaxPref, double yMinPref, double yMaxPref)
        {

            double xMin, xMax, yMin, yMax;
            yMin = yMinPref;
            yMax = yMaxPref;
            xMax = xMaxPref;
            xMin = xMinPref;
            for (int i = 0; i < m_DataPoints.Count; i++)
            {
                if (m_DataPoints[i].X > xMax)
                {
                    xMax = m_DataPoints[i].X;
                }
                if (m_DataPoints[i].X < xMin)
                {
                    xMin = m_DataPoints[i].X;
                }
                if (m_DataPoints[i].Y > yMax)
                {
                    yMax = m_DataPoints[i].Y;
                }
                // check only data - no longer espected limits
                if (m_DataPoints[i].Y < yMin)
                {
                    yMin = m_DataPoints[i].Y;
                }
            }

            // Rounding to whole numbers happens only when the span exceeds 10. For x 0.3..12.7 the
            // range becomes 0..13, while for 0.3..5.7 it stays as is, so small ranges are not
            // stretched badly.
            const double minscale = 10;
            if (bRoundx && (xMax - xMin) > minscale)
            {
                xMin = Math.Floor(xMin);
                xMax = Math.Ceiling(xMax);
            }
            if (bRoundy && (yMax - yMin) > minscale)
            {
                yMin = Math.Floor(yMin);
                yMax = Math.Ceiling(yMax);
            }
            // Only y is padded. For y 5..5 with no points this gives 4.998..5.002, a diff of
            // 0.004, which then gets a second pad below to reach 4.996..5.004.
            const double aw = 0.002;
            yMin -= aw; ;
            yMax += aw;

            m_DataSize.Top = yMax;
            m_DataSize.Bottom = yMin;
            m_DataSize.Left = xMin;
            m_DataSize.Right = xMax;

            // force some size when have same value for top/bottom due to aw addition to 0
            double diff = m_DataSize.Top - m_DataSize.Bottom;

            // Guarantees a non-zero height for a flat series, though the result can still be under
            // 0.01.
            if (diff < 0.01)
            {
                m_DataSize.Top += aw;
                m_DataSize.Bottom -= aw;

            }
        }

        public void ClearData()
        {
            m_DataPoints.Clear();
            m_ExpectedPoints.Clear();
            m_TextList.Clear();
        }
        /// <summary>
        /// Each AddDataPoint overload returns the point count after adding, which is the new
        /// point's index plus one. This overload narrows both values to float.
        /// </summary>
        public int AddDataPoint(double x, double y)
        {
            DataPoint dP = new DataPoint((float)x, (float)y);
            m_DataPoints.Add(dP);
            return m_DataPoints.Count;
        }
        public int AddDataPoint(float x, float y)
        {
            DataPoint dP = new DataPoint(x, y);
            m_DataPoints.Add(dP);
            return m_DataPoints.Count;
        }
        public int AddDataPoint(List<DataPoint> pts)
        {
            m_DataPoints.AddRange(pts);
            return m_DataPoints.Count;
        }

        /// <summary>
        /// Uses the current count as x, so labelled points land at 0, 1, 2 and so on.
        /// Dictionary.Add throws if that index is already a key, which ClearData avoids by clearing
        /// both lists together.
        /// </summary>
        public int AddDataPoint(string xStr, double y)
        {
            int x = m_DataPoints.Count;
            DataPoint dP = new DataPoint(x, y);
            m_DataPoints.Add(dP);
            m_TextList.Add(x, xStr);
            return m_DataPoints.Count;
        }
        /// <summary>
        /// Arguments come y first, but the rectangle is built x first: xMax 10, xMin 2, yMax 5,
        /// yMin 1 give location (2, 1) and size 8 by 4.
        /// </summary>
        internal static RectangleF CreateExtentsRect(double yMax, double yMin, double xMax, double xMin)
        {
            // RectangleF(Single, Single, Single, Single)
            // Initializes a new instance of the RectangleF structure with the specified location and size.
            RectangleF tmp = new RectangleF((float)xMin, (float)yMin, (float)(xMax - xMin), (float)(yMax - yMin));


            return tmp;
        }

        /// <summary>
        /// Appends one grid line at val in the given colour, passing the same fixed flags and 0.2
        /// value as the x boundary lines below.
        /// </summary>
        internal void AddGridLine(Color col, bool bHoriz, float val) // for vertical line
        {
            m_GridLines.Add(new GridLine(val, true, false, 0.2f, col));
        }
        internal void SetDataGridLines(float yMin, float yMax, float xMin, float xMax)
        {
            SetDataGridLines(false, false, false, false, yMin, yMax, xMin, xMax);

        }
        /// <summary>
        /// Always adds four boundary lines first, with the second GridLine argument true for x
        /// positions and false for y, and the third false. The optional inner lines pass true as
        /// the third argument. Calling this twice adds a second set, because nothing is cleared.
        /// </summary>
        internal void SetDataGridLines(bool bQuartileX, bool bErrorTypeX, bool bQuartileY, bool bErrorTypeY, float yMin, float yMax, float xMin, float xMax)
        {
            m_GridLines.Add(new GridLine(yMin, false, false, 0.2f, Color.Gray));
            m_GridLines.Add(new GridLine(yMax, false, false, 0.2f, Color.Gray));
            m_GridLines.Add(new GridLine(xMin, true, false, 0.2f, Color.Gray));
            m_GridLines.Add(new GridLine(xMax, true, false, 0.2f, Color.Gray));
            float d;
            float cI;
            // Adds three inner lines at quarter steps. For xMin 0 and xMax 8, cI is 2, giving
            // lines at 2, 4 and 6.
            if (bQuartileX)
            {
                d = xMin;
                cI = (xMax - xMin) * 0.25f;
                d = d + cI;
                m_GridLines.Add(new GridLine(d, true, true, 0.2f, Color.Gray));
                d = d + cI;
                m_GridLines.Add(new GridLine(d, true, true, 0.2f, Color.Gray));
                d = d + cI;
                m_GridLines.Add(new GridLine(d, true, true, 0.2f, Color.Gray));
            }
            if (bQuartileY)
            {
                d = yMin;
                cI = (yMax - yMin) * 0.25f;
                d = d + cI;
                m_GridLines.Add(new GridLine(d, false, true, 0.2f, Color.Gray));
                d = d + cI;
                m_GridLines.Add(new GridLine(d, false, true, 0.2f, Color.Gray));
                d = d + cI;
                m_GridLines.Add(new GridLine(d, false, true, 0.2f, Color.Gray));
            }
            // Places lines at half of each bound, not at a quarter of the span. For xMax 10 and
            // xMin -4 the lines are at 5 and -2.
            if (bErrorTypeX)
            {
                d = xMax * 0.5f;
                m_GridLines.Add(new GridLine(d, true, true, 0.2f, Color.Gray));
                d = xMin * 0.5f;
                m_GridLines.Add(new GridLine(d, true, true, 0.2f, Color.Gray));
            }
            if (bErrorTypeY)
            {
                d = yMax * 0.5f;
                m_GridLines.Add(new GridLine(d, false, true, 0.2f, Color.Gray));
                d = yMin * 0.5f;
                m_GridLines.Add(new GridLine(d, false, true, 0.2f, Color.Gray));
            }

        }

        /// <summary>
        /// Returns a new array, but the GridLine objects are shared, so alignment changes made by
        /// the text-position methods show through it.
        /// </summary>
        internal GridLine[] GridLines()
        {
            return m_GridLines.ToArray();
        }

        /// <summary>
        /// Among lines whose m_bHoriz is false, the first in list order gets Near and the last one
        /// after it gets Far. With only one such line, it keeps Near.
        /// </summary>
        internal void SetDateGraphTextPositions() // Vertical Axis Text drawn appropriately
        {
            GridLine scY0 = null;
            bool bAligned = false;
            for (int i = 0; i < m_GridLines.Count; i++)
            {
                if (m_GridLines[i].m_bHoriz == false)
                {
                    if (bAligned == false)
                    {
                        m_GridLines[i].m_StrFmt.Alignment = StringAlignment.Near;
                        bAligned = true;
                    }
                    else
                    {
                        scY0 = m_GridLines[i];
                    }
                }
            }
            if (scY0 != null)
            {
                scY0.m_StrFmt.Alignment = StringAlignment.Far;
            }

        }
        /// <summary>
        /// The first such line gets Near and becomes the candidate. Later lines replace it when
        /// their position is at least as large, so ties go to the later line. With a single such
        /// line, that line ends up Far, which overrides the Near it was given.
        /// </summary>
        internal void SetEndPointTextPositions() // Horizontal Axis Text drawn appropriately
        {
            GridLine scX0 = null;
            bool bAligned = false;
            for (int i = 0; i < m_GridLines.Count; i++)
            {
                if (m_GridLines[i].m_bHoriz == false)
                {
                    if (bAligned == false)
                    {
                        m_GridLines[i].m_StrFmt.Alignment = StringAlignment.Near;
                        bAligned = true;
                        scX0 = m_GridLines[i]; // fudge the order of gridlines
                    }
                    else if (m_GridLines[i].m_Posn >= scX0.m_Posn)
                    {
                        scX0 = m_GridLines[i];
                    }

                }
            }
            if (scX0 != null)
            {
                scX0.m_StrFmt.Alignment = StringAlignment.Far;
            }

        }

        internal void Showdata()
        {

            for (int i = 0; i < m_DataPoints.Count; i++)
            {


            }

            for (int i = 0; i < m_GridLines.Count; i++)
            {

            }
        }


    }
}
