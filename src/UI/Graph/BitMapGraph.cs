/*
 * Renders one or more data series as a line chart into an off-screen bitmap, with grid lines,
 * labels, point markers and tap-to-select. CreateBitmap drives drawing: MeasureGrid sizes the
 * label margins and marks which grid lines fall in the view, which fixes m_ChartRect; then the
 * border, the grid lines and the series are drawn inside it. Data coordinates (the m_ViewSize
 * window) become pixels through CalcGraphPoint, and segments that leave the window are clipped
 * against its edges before drawing. SetSelectedPoint reuses m_ChartRect from the last CreateBitmap
 * to find the nearest plotted point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace UI.Graph
{
    public class BitMapGraph : BmpViewBase
    {
        /// <summary>
        /// Visible window in data coordinates; it is the source range for every data-to-pixel
        /// mapping and the range that decides which grid lines and points are shown.
        /// </summary>
        protected RectangleF m_ViewSize;
        /// <summary>
        /// Pixel area inside the label margins, recomputed on each CreateBitmap; hit testing in
        /// SetSelectedPoint maps points into this rectangle, so it is only meaningful after a
        /// bitmap has been drawn.
        /// </summary>
        internal RectangleF m_ChartRect;
        /// <summary>
        /// Current selection; m_bValid is false until SetSelectedPoint finds a point and is reset
        /// by Clear.
        /// </summary>
        public SelectedGraphPoint m_SelPoint = new SelectedGraphPoint();
        protected bool m_bDrawMarkers = true;
        List<GridLine> m_GridLines = new List<GridLine>();
        /// <summary>
        /// Vertical and horizontal mappers, reset by CalcGraphPoint on every call, so they hold no
        /// state between calls.
        /// </summary>
        YmXplusC mxH = new YmXplusC();
        YmXplusC mxW = new YmXplusC();

        public BitMapGraph(Size sz) : base(sz)
        {
        }

        public bool DrawMarkers
        {
            get { return m_bDrawMarkers; }
            // Setting the flag marks the bitmap as needing a redraw.
            set { m_bDrawMarkers = value; m_bGraphChanged = true; }
        }

        /// <summary>
        /// Returns the list count after adding, which is also the one-based position of the new
        /// line.
        /// </summary>
        public int AddGridLine(float posn, bool bHoriz, int lineWidth, Color col)
        {
            m_GridLines.Add(new GridLine(posn, bHoriz, false, (float)lineWidth, col));
            return m_GridLines.Count;
        }

        public int AddGridLine(double posn, bool bHoriz)
        {
            m_GridLines.Add(new GridLine(posn, bHoriz, false));
            return m_GridLines.Count;
        }

        /// <summary>
        /// AddRange throws ArgumentNullException for a null array; the lines are appended as given,
        /// with no duplicate check.
        /// </summary>
        public int AddGridLines(GridLine[] glArr)
        {
            m_GridLines.AddRange(glArr);
            return m_GridLines.Count;
        }

        /// <summary>
        /// Matches on orientation and exact equality of position, so 1.0 and 1.0000001 count as
        /// different lines.
        /// </summary>
        bool CheckGridLineExists(double val , bool bHoriz)
        {
            foreach (GridLine gl in m_GridLines)
            {
                if (bHoriz == gl.m_bHoriz && val == gl.m_Posn)
                    return true;
            }
            return false;
        }


        public override void Clear()
        {
            // Grid lines and the selection are dropped before the base class clears its own state.
            m_GridLines.Clear();
            m_SelPoint.m_bValid = false;
            base.Clear();
        }

        /// <summary>
        /// For every series, adds horizontal lines at the data's Top, Bottom and zero and vertical
        /// lines at its Left, Right and zero, skipping any position already present with the same
        /// orientation. Two series that share a Bottom of 0, for example, yield one line at 0
        /// rather than three. Returns the total grid line count.
        /// </summary>
        public int AddExtentsGridLines()
        {
            double posn;
            bool bHoriz;

            foreach (DataSeries ds in m_DataSeries)
            {
                bHoriz = true;
                posn = ds.m_DataSize.Top;
                if (!CheckGridLineExists(posn, bHoriz))
                {
                    AddGridLine(posn, bHoriz);
                }

                posn = ds.m_DataSize.Bottom;
                if (!CheckGridLineExists(posn, bHoriz))
                {
                    AddGridLine(posn, bHoriz);
                }

                posn = 0;
                if (!CheckGridLineExists(posn, bHoriz))
                {
                    AddGridLine(posn, bHoriz);
                }

                bHoriz = false;
                posn = ds.m_DataSize.Left;
                if (!CheckGridLineExists(posn, bHoriz))
                {
                    AddGridLine(posn, bHoriz);
                }

                posn = ds.m_DataSize.Right;
                if (!CheckGridLineExists(posn, bHoriz))
                {
                    AddGridLine(posn, bHoriz);
                }
                posn = 0;
                if (!CheckGridLineExists(posn, bHoriz))
                {
                    AddGridLine(posn, bHoriz);
                }
            }


            return m_GridLines.Count;
        }

        public RectangleF ViewArea
        {
            get { return m_ViewSize; }
            // The new window is copied into every series currently held, because point visibility
            // and selection use each series's own m_ViewSize.
            set { m_ViewSize = value; m_bGraphChanged  = true;
                  for (int ii = 0; ii < m_DataSeries.Count; ii++)
                      m_DataSeries[ii].m_ViewSize = value; 
            }
        }



        /// <summary>
        /// Returns with a null bitmap when there is nothing to plot. Otherwise an existing bitmap
        /// is reused unless it is missing or a rebuild is requested. The steps run in a fixed
        /// order: margins must be measured before m_ChartRect exists, and grid lines are drawn
        /// before the series so the data lines paint over them.
        /// </summary>
        protected override void CreateBitmap(bool bReCreateBm, int width, int height)
        {
            if (m_DataSeries.Count <= 0)
            {
                m_DrawnBitmap = null;
                return;
            }

            if (m_DrawnBitmap == null || bReCreateBm)
            {
                m_DrawnBitmap = null;
                m_DrawnBitmap = new System.Drawing.Bitmap(width, height);
            }

            Pen linePen = new Pen(this.m_ForeColor, 2f);
            Pen borderPen = new Pen(this.m_BorderColor);
            Pen gridLinePen = new Pen(this.m_LineColor, 1f);
            gridLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            Graphics gxOff = Graphics.FromImage(m_DrawnBitmap);

            gxOff.Clear(m_BackColor);
            float leftMargin, rightMargin, btmMargin, topMargin;
            // Height of a sample string in the current font; it is the minimum bottom margin when
            // no vertical label is taller.
            float fontHeight = gxOff.MeasureString("yY", m_Font).Height;
            MeasureGrid(gxOff, fontHeight, out leftMargin, out  rightMargin, out topMargin, out  btmMargin);

            // Example: a 240x180 bitmap with left 30, right 2, top 2 and bottom 14 gives a chart
            // rectangle at (30, 2) of size 208x164.
            m_ChartRect = new RectangleF(leftMargin, topMargin, width - leftMargin - rightMargin, height - topMargin - btmMargin);


            DrawBorder(gxOff, borderPen, m_ChartRect);
            DrawGridLines(gxOff, m_ChartRect, linePen, gridLinePen);

            DrawChart(gxOff, linePen, m_ChartRect);


            // Cleared only after a full draw, so an early return above leaves the flag as it was.
            m_bGraphChanged = false;
            gxOff.Dispose();

        }

        /// <summary>
        /// In DATE mode, each vertical grid line's label is first rebuilt by reading its position
        /// as DateTime ticks and formatting it with m_DateFmtStr. Each line's label is then
        /// measured and its visibility decided against m_ViewSize with a small tolerance.
        /// </summary>
        protected void MeasureGrid(Graphics gxOff, float textHeight, out float leftMargin, out float rightMargin, out float topMargin, out float btmMargin)
        {
            GridLine gl;

            switch (m_XColMode)
            {
                case E_XCOL_MODE.DATE:
                    for (int ii = 0; ii < m_GridLines.Count; ii++)
                    {
                        gl = m_GridLines[ii];
                        if (!gl.m_bHoriz)
                        {
                            DateTime  dt = new DateTime ((long)gl.m_Posn);
                            gl.m_Str = dt.ToString (m_DateFmtStr) ;
                        }
                    }
                    break;

                case E_XCOL_MODE.NUMERIC:
                    break;

                case E_XCOL_MODE.TEXT:
                    break;
            }

            // Left margin becomes the widest visible, non-midpoint horizontal label (at least 0)
            // and bottom margin the tallest such vertical label (at least textHeight). Labels of
            // 24 and 14 pixels wide give a left margin of 24. Right and top are never set from
            // labels, so they always end up as 2.
            leftMargin = rightMargin = topMargin = btmMargin = 0;
            SizeF HorizTextSz = new SizeF(0, textHeight);
            SizeF VertTextSz = HorizTextSz;


            for (int ii = 0; ii < m_GridLines.Count; ii++)
            {
                gl = m_GridLines[ii];
                gl.m_TextSize = gxOff.MeasureString(gl.m_Str, m_Font);
                if (gl.m_bHoriz)
                {
                    gl.m_bVisible = IsBetween(gl.m_Posn, m_ViewSize.Top, m_ViewSize.Bottom);
                    if (gl.m_bVisible && (!gl.m_MidPoint) && (gl.m_TextSize.Width > HorizTextSz.Width))
                    {
                        HorizTextSz = gl.m_TextSize;
                    }
                }
                else
                {
                    gl.m_bVisible = IsBetween(gl.m_Posn, m_ViewSize.Left, m_ViewSize.Right);
                    if (gl.m_bVisible && (!gl.m_MidPoint) && gl.m_TextSize.Height > VertTextSz.Height)
                    {
                        VertTextSz = gl.m_TextSize;
                    }
                }
                m_GridLines[ii] = gl;
            }                

            leftMargin = HorizTextSz.Width;
            btmMargin = VertTextSz.Height;

            // put in minimum bounds....
            if (rightMargin <= 0)
                rightMargin = 2;
            if (topMargin <= 0)
                topMargin = 2;
        }

        /// <summary>
        /// For each visible series, CalcBmLines produces clipped pixel segments, drawn in the
        /// series colour by recolouring the shared pen. When markers are off markerPts is never
        /// filled, so the marker loop draws nothing; when on, markers use the same series colour as
        /// the lines.
        /// </summary>
        protected void DrawChart(Graphics gxOff, Pen linePen, RectangleF drawRect)
        {

            List<GraphLine> drwLines = new List<GraphLine>();
            List<DataPoint> markerPts = new List<DataPoint>();

            for (int ii = 0; ii < m_DataSeries.Count; ii++)
            {
                if (m_DataSeries[ii].m_bVisible)
                {
                    DataSeries ds = m_DataSeries[ii];
                    CalcBmLines(drawRect, m_ViewSize, ref ds.m_DataPoints, ref drwLines);
                    linePen.Color = ds.m_LineColour;
                    for (int jj = 0; jj < drwLines.Count; jj++)
                    {
                        DrawGraphLine(gxOff, linePen, drwLines[jj]); 
                    }

                    if (m_bDrawMarkers)
                        CalcBmMarkers(drawRect, m_ViewSize, ds.m_DataPoints, ref markerPts);
                    for (int jj = 0; jj < markerPts.Count; jj++)
                    {
                        DrawMarker(gxOff, linePen, markerPts[jj]);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a single series against an explicit view window instead of m_ViewSize and
        /// regardless of the series's m_bVisible flag, with markers controlled by the argument
        /// rather than by DrawMarkers.
        /// </summary>
        protected void DrawChart(Graphics gxOff, Pen linePen, RectangleF drawRect, DataSeries ds, RectangleF viewSize, bool bDrawMarkers)
        {

            List<GraphLine> drwLines = new List<GraphLine>();
            List<DataPoint> markerPts = new List<DataPoint>();

           
                    CalcBmLines(drawRect, viewSize, ref ds.m_DataPoints, ref drwLines);
                    linePen.Color = ds.m_LineColour;
                    for (int jj = 0; jj < drwLines.Count; jj++)
                    {
                        DrawGraphLine(gxOff, linePen, drwLines[jj]);
                    }

                    if (bDrawMarkers)
                    {
                        CalcBmMarkers(drawRect, viewSize, ds.m_DataPoints, ref markerPts);
                        for (int jj = 0; jj < markerPts.Count; jj++)
                        {
                            DrawMarker(gxOff, linePen, markerPts[jj]);
                        }
                    }
                }

        /// <summary>
        /// Only lines marked visible by MeasureGrid are drawn, so MeasureGrid must run first.
        /// Ordinary lines draw their label at the pixel start of the line, placed by the line's own
        /// string format, and use the solid pen; midpoint lines get no label and the dotted pen.
        /// Both pens are recoloured per line.
        /// </summary>
        protected void DrawGridLines(Graphics gxOff, RectangleF drawRect, Pen linePen, Pen dashLinePen)
        {
            GridLine gl;
            SolidBrush foreBr = new SolidBrush(m_ForeColor);


            GraphLine line = new GraphLine();
            for (int ii = 0; ii < m_GridLines.Count; ii++)
            {
                gl = m_GridLines[ii];
                if (gl.m_bVisible)
                {
                    line = CalcGridLine(drawRect, m_ViewSize, gl);
                    if (!gl.m_MidPoint)
                    {
                        linePen.Color = gl.m_LineColor;
                        gxOff.DrawString(gl.m_Str, this.m_Font, foreBr, (float)line.m_Start.X, (float)line.m_Start.Y, gl.m_StrFmt);
                        DrawGraphLine(gxOff, linePen, line);
                    }
                    else
                    {
                        dashLinePen.Color = gl.m_LineColor;
                        DrawGraphLine(gxOff, dashLinePen, line);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the four edges of drawRect as given, in pixels, with no data mapping.
        /// </summary>
        protected void DrawBorder(Graphics gxOff, Pen borderPen, RectangleF drawRect)
        {
            GraphLine[] lines = new GraphLine[4];
            GetRectLines(drawRect, ref lines);
            GraphLine gLine= new GraphLine();
            for (int ii = 0; ii <= lines.GetUpperBound(0); ii++)
            {
                gLine.m_Start = lines[ii].m_Start;
                gLine.m_End = lines[ii].m_End;
                
                DrawGraphLine(gxOff, borderPen, gLine);
            }
        }

        /// <summary>
        /// Draws the edges of a data-space window, mapping each corner through CalcGraphPoint into
        /// drawRect.
        /// </summary>
        protected void DrawBorder(Graphics gxOff, Pen borderPen, RectangleF drawRect, RectangleF viewSize)
        {
            GraphLine[] lines = new GraphLine[4];
            GetRectLines(viewSize, ref lines);
            GraphLine gLine = new GraphLine();
            for (int ii = 0; ii <= lines.GetUpperBound(0); ii++)
            {
                gLine.m_Start = CalcGraphPoint(drawRect, viewSize, lines[ii].m_Start);
                gLine.m_End = CalcGraphPoint(drawRect, viewSize, lines[ii].m_End);

                DrawGraphLine(gxOff, borderPen, gLine);
            }
        }

        internal void DrawGraphLine(Graphics gxOff, Pen linePen, GraphLine line)
        {
            // Coordinates are truncated to whole pixels, so 10.9 draws at 10.
            gxOff.DrawLine(linePen, (int)line.m_Start.X, (int)line.m_Start.Y, (int)line.m_End.X, (int)line.m_End.Y);
        }

        private void DrawMarker(Graphics gxOff, Pen linePen, DataPoint pt)
        {
            DrawMarker(gxOff, linePen, pt, 3, true);
        }

        /// <summary>
        /// Inflating a zero-sized rectangle at the point by size on every side centres the ellipse
        /// on it: size 3 at (50, 40) gives the box (47, 37, 6, 6).
        /// </summary>
        public void DrawMarker(Graphics gxOff, Pen linePen, DataPoint pt, int size, bool bFilled)
        {
            Rectangle r = new Rectangle((int)pt.X, (int)pt.Y, 0, 0);
            SolidBrush br = new SolidBrush(linePen.Color);
            r.Inflate (size,size);

            if (bFilled)
            {
                gxOff.FillEllipse(br, r);
            }
            else
            {
                gxOff.DrawEllipse(linePen, r);
            }
   
        }

        /// <summary>
        /// Returns an empty array when nothing is selected; otherwise two strings, the Y value to
        /// three decimals with the series Y title, and the X value formatted by mode.
        /// </summary>
        internal string[] GetSelectedPointText()
        {
            if (!m_SelPoint.m_bValid)
                return new string[0];

            string s1, s2 = String.Empty;

            s1 = m_SelPoint.m_Point.Y.ToString("0.000") + " " + m_SelPoint.m_DataSeries.m_YTitle;

            switch (m_XColMode)
            {
                case E_XCOL_MODE.TEXT:
                    // In TEXT mode the X value is truncated to an int key in the series text list;
                    // an absent key gives an empty string.
                    if (!m_SelPoint.m_DataSeries.m_TextList.TryGetValue((int)m_SelPoint.m_Point.X, out s2))
                        s2 = String.Empty;

                    break;

                case E_XCOL_MODE.NUMERIC:
                    s2 = m_SelPoint.m_Point.X.ToString(m_SelPoint.m_DataSeries.m_XFormatString) + " " + m_SelPoint.m_DataSeries.m_XTitle;
                    break;

                case E_XCOL_MODE.DATE:
                    // In DATE mode X is taken as a tick offset from StartTime.
                    DateTime dt = StartTime.AddTicks((Int64)(m_SelPoint.m_Point.X));
                    s2 = dt.ToString(m_DateFmtStr);
                    break;
            }

            return new string[] { s1, s2 };
        }

        /// <summary>
        /// Tap coordinates are first turned to match the chart in landscape: with Size.Width 240, a
        /// tap at (200, 50) becomes (50, 40). The starting distance is that of the current
        /// selection, so another point replaces it only if strictly closer; with no valid selection
        /// any visible point wins. Points outside their series's window are skipped. Returns true
        /// only when the selection changed.
        /// </summary>
        public bool SetSelectedPoint(int xPoint, int yPoint)
        {
            int tapX = xPoint, tapY = yPoint;
            if (m_bLandScape)
            {
                tapX = yPoint;
                tapY = Size.Width - xPoint;
            }

            Rectangle checkRect = new Rectangle((int)m_ChartRect.X, (int)m_ChartRect.Y, (int)m_ChartRect.Width, (int)m_ChartRect.Height);

            bool bNewSelPoint=false;
            double dist = double.MaxValue;
            double thisDist;

	        // first look at previous point if valid
			DataPoint pt, thisPt;
            DataSeries selDs=null;

	        if (m_SelPoint.m_bValid)
	        {
                thisPt = CalcGraphPoint (m_ChartRect, m_SelPoint.m_DataSeries.m_ViewSize, m_SelPoint.m_Point); 
                dist = CalcDistance(tapX, tapY, thisPt);
	        }

	        // now go thru the rest of the values in this chart
    		
            for (int ii=0;ii<m_DataSeries.Count;ii++)
            {
                DataSeries ds = m_DataSeries[ii];
		        for (int jj=0; jj < ds.m_DataPoints.Count; jj++)
		        {
			        pt = ds.m_DataPoints[jj];
			        if (CheckPtVisible (pt, ds.m_ViewSize))
			        {
          		        thisPt = CalcGraphPoint (m_ChartRect, ds.m_ViewSize, pt);
          		        thisDist = CalcDistance(tapX, tapY,thisPt);
                        if (thisDist < dist)
                        {
                            dist = thisDist;
               	            selDs = ds;
				            m_SelPoint.m_DataSeries = ds;
				            m_SelPoint.m_Point = pt;
					        m_SelPoint.m_bValid = true;
                            m_SelPoint.m_PointNum  = jj;
                            bNewSelPoint = true;
                        }
			        }
                }
            }

            return bNewSelPoint;
        }

        /// <summary>
        /// Straight-line pixel distance; a point 3 across and 4 down from the tap is 5 away.
        /// </summary>
        private double CalcDistance (int x, int y, DataPoint pointF)
        {
            double  res;
            double  a = Math.Abs(x - pointF.X);
            double  b = Math.Abs(y - pointF.Y);

            res = Math.Sqrt(a * a + b * b);
            return res;

        }



        /// <summary>
        /// A horizontal line spans the graph's own m_ViewSize from Left to Right at its position, a
        /// vertical one from Top to Bottom, and both ends are then mapped into drawRect through the
        /// viewSize argument.
        /// </summary>
        private GraphLine CalcGridLine(RectangleF drawRect, RectangleF viewSize, GridLine gridLine)
        {
           GraphLine res;
           DataPoint startPt = new DataPoint();
           DataPoint pt, endPt;

            if (gridLine.m_bHoriz)
            {
                startPt.X = m_ViewSize.Left;
                startPt.Y = gridLine.m_Posn;
                pt = CalcGraphPoint(drawRect, viewSize, startPt);
                startPt.X = m_ViewSize.Right;
                startPt.Y = gridLine.m_Posn;
                endPt = CalcGraphPoint(drawRect, viewSize, startPt);
                res = new GraphLine(pt, endPt);
            }
            else
            {
                startPt.X = gridLine.m_Posn;
                startPt.Y = m_ViewSize.Top;
                pt = CalcGraphPoint(drawRect, viewSize, startPt);
                startPt.X = gridLine.m_Posn;
                startPt.Y = m_ViewSize.Bottom;
                endPt = CalcGraphPoint(drawRect, viewSize, startPt);
                res = new GraphLine(pt, endPt);
            }
                
            return res;
        }
        

        /// <summary>
        /// Turns consecutive data points into pixel segments clipped to viewSize, replacing
        /// whatever drwLines held. Each pair gathers its visible ends and, if either end is
        /// outside, its crossings with the window edges. A segment is drawn only when exactly two
        /// points were gathered: both ends inside, one inside plus one crossing, or both outside
        /// with two crossings. Any other count, such as a pair entirely outside that misses the
        /// window or a crossing reported by two edges at a corner, draws nothing. Fewer than two
        /// data points produce no segments.
        /// </summary>
        internal void CalcBmLines(RectangleF drawRect, RectangleF viewSize, ref List<DataPoint> dataPts, ref List<GraphLine> drwLines)
        {


            DataPoint startPt, thisPt;
            bool bPtStart, bPtEnd;
            List<DataPoint> pts = new List<DataPoint>();
            List<DataPoint> intersects = new List<DataPoint>();

            drwLines.Clear();

            for (int pointNum = 0; pointNum < dataPts.Count - 1; pointNum++)
            {
                pts.Clear();
                startPt = dataPts[pointNum];
                thisPt = dataPts[pointNum + 1];
                bPtStart = CheckPtVisible(startPt, viewSize);
                bPtEnd = CheckPtVisible(thisPt, viewSize);


                if (bPtStart)
                    pts.Add(CalcGraphPoint(drawRect, viewSize, startPt));
                if (bPtEnd )
                    pts.Add(CalcGraphPoint(drawRect, viewSize, thisPt));

                if (!bPtStart || !bPtEnd)
                { 
   
                    CalcIntersects(startPt, thisPt, viewSize, ref intersects);
                    for (int ii = 0; ii < intersects.Count ; ii++)
                        pts.Add(CalcGraphPoint(drawRect, viewSize, intersects[ii]));
                }

                if (pts.Count == 2)
                    drwLines.Add (new GraphLine (pts [0], pts [1] ));
            }


        }

        /// <summary>
        /// Maps every data point lying inside viewSize, inclusive of its edges, to pixels;
        /// markerPts is emptied first.
        /// </summary>
        protected void CalcBmMarkers(RectangleF drawRect, RectangleF viewSize, List<DataPoint> dataPts, ref List<DataPoint> markerPts)
        {


            DataPoint pt;
            markerPts.Clear();

            for (int pointNum = 0; pointNum < dataPts.Count; pointNum++)
            {
                pt = dataPts[pointNum];
                if (CheckPtVisible(pt, viewSize))
                    markerPts.Add(CalcGraphPoint(drawRect, viewSize, pt));
            }


        }

        /// <summary>
        /// Intersects the segment with each of the four window edges. Because lineIntersection
        /// works on infinite lines, a result is kept only when it lies within both the edge and the
        /// segment, each checked with IsBetween's small tolerance. Returns the number of crossings
        /// found.
        /// </summary>
        private int CalcIntersects(DataPoint startPt, DataPoint endPt, RectangleF m_ViewSize, ref List<DataPoint> intersects)
        {
            GraphLine[] rectLines = new GraphLine[4];
            GraphLine testLine = new GraphLine(startPt, endPt);
            bool success;
            double x, y;
            x = y = 0;

            intersects.Clear();

            GetRectLines(m_ViewSize, ref rectLines);

            foreach (GraphLine ln in rectLines)
            {
                success = IntersectLines(testLine, ln, ref x, ref y);
                if (success)
                    if (IsBetween(x, ln.m_Start.X, ln.m_End.X) &&
                        IsBetween(y, ln.m_Start.Y, ln.m_End.Y) &&
                        IsBetween(x, testLine.m_Start.X, testLine.m_End.X) &&
                        IsBetween(y, testLine.m_Start.Y, testLine.m_End.Y))
                        intersects.Add(new DataPoint(x, y));
            }

            return intersects.Count;
        }

        private bool IntersectLines(GraphLine testLine, GraphLine ln,
            ref double x, ref double y)
        {
            bool res;

            res =lineIntersection(testLine.m_Start.X, testLine.m_Start.Y, testLine.m_End.X, testLine.m_End.Y,
                    ln.m_Start.X, ln.m_Start.Y, ln.m_End.X, ln.m_End.Y,
                    ref x, ref y);
            return res;
        }
        /// <summary>
        /// Works on the infinite lines through A-B and C-D, not on the segments. Example: A(0,0),
        /// B(2,0), C(1,-1), D(1,1) gives cos 1 and sin 0, leaves C and D unchanged, so ABpos is 1 +
        /// 0 and the result is (1, 0).
        /// </summary>
        private bool lineIntersection(double Ax, double Ay,
            double Bx, double By,
            double Cx, double Cy,
            double Dx, double Dy,
            ref double X, ref double Y)
        {

            // Fail if either line is undefined.
            if (Ax == Bx && Ay == By || Cx == Dx && Cy == Dy) return false;

            // (1) Translate the system so that point A is on the origin.
            Bx -= Ax; By -= Ay;
            Cx -= Ax; Cy -= Ay;
            Dx -= Ax; Dy -= Ay;

            // Discover the length of segment A-B.
            double distAB = Math.Sqrt(Bx * Bx + By * By);

            // (2) Rotate the system so that point B is on the positive X axis.
            double theCos = Bx / distAB;
            double theSin = By / distAB;
            double newX = Cx * theCos + Cy * theSin;
            Cy = Cy * theCos - Cx * theSin; Cx = newX;
            newX = Dx * theCos + Dy * theSin;
            Dy = Dy * theCos - Dx * theSin; Dx = newX;

            // Fail if the lines are parallel.
            if (Cy == Dy) return false;

            // (3) Discover the position of the intersection point along line A-B.
            double ABpos = Dx + (Cx - Dx) * Dy / (Dy - Cy);

            // (4) Apply the discovered position to line A-B in the original coordinate system.
            X = Ax + ABpos * theCos;
            Y = Ay + ABpos * theSin;


            // Success.
            return true;
        }

        /// <summary>
        /// The vertical extents are passed with the view's Bottom paired against the draw
        /// rectangle's Top, while the horizontal ones pair Left with Left and Right with Right, so
        /// the Y axis is reversed relative to X and larger data Y values land nearer the top of the
        /// bitmap.
        /// </summary>
        internal DataPoint CalcGraphPoint(RectangleF drawRect, RectangleF viewSize, DataPoint startPt)
        {

            DataPoint res = new DataPoint();


            mxH.SetExtents(viewSize.Bottom, viewSize.Top, drawRect.Top, drawRect.Bottom);
            mxW.SetExtents(viewSize.Left, viewSize.Right, drawRect.Left, drawRect.Right);
            res.X = mxW.GetY(startPt.X);
            res.Y = mxH.GetY(startPt.Y);

            return res;
        }

        /// <summary>
        /// Inclusive on all four edges and indifferent to which of each pair is larger; unlike
        /// IsBetween it allows no tolerance.
        /// </summary>
        protected bool CheckPtVisible(DataPoint startPt, RectangleF viewSize)
        {
            if (startPt.X <= Math.Max (viewSize.Left, viewSize.Right) &&
                startPt.X >= Math.Min (viewSize.Left, viewSize.Right) &&
                startPt.Y <= Math.Max (viewSize.Top, viewSize.Bottom) &&
                startPt.Y >= Math.Min (viewSize.Top, viewSize.Bottom))
                return true;

            return false;

        }

        /// <summary>
        /// Fills the first four slots in the order top, bottom, right, left, so the array needs
        /// room for at least four lines.
        /// </summary>
        private static void GetRectLines(RectangleF rect, ref GraphLine[] lines)
        {

            lines[0] = new GraphLine(rect.Left, rect.Top, rect.Right, rect.Top);
            lines[1] = new GraphLine(rect.Left, rect.Bottom, rect.Right, rect.Bottom);
            lines[2] = new GraphLine(rect.Right, rect.Top, rect.Right, rect.Bottom);
            lines[3] = new GraphLine(rect.Left, rect.Top, rect.Left, rect.Bottom);

        }

        /// <summary>
        /// Inclusive range test that accepts either order of a and b and widens both ends by
        /// 0.0001, so 5.00005 counts as between 0 and 5.
        /// </summary>
        private bool IsBetween(double cmp, double a, double b)
        {
            float small = .0001F;

            if ((cmp <= Math.Max(a, b) + small) && (cmp >= Math.Min(a, b) - small))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A start and end point pair, used both for data-space lines such as the window edges and
        /// for pixel-space lines ready to draw.
        /// </summary>
        internal class GraphLine
        {

            public DataPoint m_Start;
            public DataPoint m_End;

            public GraphLine(DataPoint st, DataPoint end)
            {
                m_Start = st;
                m_End = end;
            }
            public GraphLine(float x0, float y0, float x1, float y1)
            {
                m_Start.X = x0;
                m_Start.Y = y0;
                m_End.X = x1;
                m_End.Y = y1;
            }

            public GraphLine()
            {
                m_Start.X = 0;
                m_Start.Y = 0;
                m_End.X = 0;
                m_End.Y = 0;
            }
        }
    }
}
