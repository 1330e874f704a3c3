// Part of the stand-in for the Resco library: Resco.Controls.CompactChart (a plain line chart control).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.CompactChart
{
    /// <summary>Kind of chart (lines are drawn for every kind).</summary>
    public enum ChartType
    {
        Line,
        Bar
    }

    /// <summary>How a series is drawn (kept).</summary>
    public enum SeriesDisplay
    {
        Lines,
        Markers
    }

    /// <summary>How an axis finds its range.</summary>
    public enum AxisComputation
    {
        Automatic,
        Fixed
    }

    /// <summary>Shape of the point markers (drawn as squares).</summary>
    public enum MarkerStyle
    {
        None,
        Diamond,
        Triangle
    }

    /// <summary>Where the legend is (drawn at the bottom).</summary>
    public enum LegendAlignment
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Space between the control edges and the plot.
    /// </summary>
    public class MarginPadding
    {
        /// <summary>Margins left, top, right, bottom.</summary>
        public MarginPadding(int iLeft, int iTop, int iRight, int iBottom)
        {
            Left = iLeft;
            Top = iTop;
            Right = iRight;
            Bottom = iBottom;
        }

        /// <summary>Left margin.</summary>
        public int Left { get; set; }
        /// <summary>Top margin.</summary>
        public int Top { get; set; }
        /// <summary>Right margin.</summary>
        public int Right { get; set; }
        /// <summary>Bottom margin.</summary>
        public int Bottom { get; set; }
    }

    /// <summary>
    /// A named list of values with a colour.
    /// </summary>
    public class SeriesByData
    {
        private readonly double[] m_Values;

        /// <summary>A series of values.</summary>
        public SeriesByData(Color color, string sName, double[] values)
        {
            Color = color;
            Name = sName;
            m_Values = values ?? new double[0];
        }

        /// <summary>Line colour.</summary>
        public Color Color { get; set; }
        /// <summary>Name (legend text).</summary>
        public string Name { get; set; }
        /// <summary>How the series is drawn (kept).</summary>
        public SeriesDisplay DisplayType { get; set; }

        /// <summary>Number of values.</summary>
        public int Count
        {
            get { return m_Values.Length; }
        }

        /// <summary>The value at an index (clamped to the range).</summary>
        public double GetValue(int iIndex)
        {
            return m_Values.Length == 0 ? 0 : m_Values[Math.Max(0, Math.Min(iIndex, m_Values.Length - 1))];
        }
    }

    /// <summary>
    /// An axis of a chart.
    /// </summary>
    public class ChartAxis
    {
        /// <summary>A black automatic axis.</summary>
        public ChartAxis()
        {
            AxisColor = Color.Black;
            ForeColor = Color.Black;
        }

        /// <summary>Line colour.</summary>
        public Color AxisColor { get; set; }
        /// <summary>Label colour.</summary>
        public Color ForeColor { get; set; }
        /// <summary>Label font (null: the chart's).</summary>
        public Font Font { get; set; }
        /// <summary>Whether grid lines are drawn.</summary>
        public bool GridLines { get; set; }
        /// <summary>How the range is found.</summary>
        public AxisComputation AxisComputation { get; set; }
        /// <summary>Lowest value of a fixed range.</summary>
        public double Minimum { get; set; }
        /// <summary>Highest value of a fixed range.</summary>
        public double Maximum { get; set; }
        /// <summary>Step between labels (kept).</summary>
        public double Unit { get; set; }
        /// <summary>Whether the axis runs backwards.</summary>
        public bool Inverted { get; set; }
        /// <summary>Where the other axis crosses (kept).</summary>
        public double CrossingValue { get; set; }

        internal void Range(double dDataMin, double dDataMax, out double dMin, out double dMax)
        {
            bool bFixed = AxisComputation == AxisComputation.Fixed && Maximum > Minimum;
            dMin = bFixed ? Minimum : dDataMin;
            dMax = bFixed ? Maximum : Math.Max(dDataMax, dDataMin + 1e-9);
        }
    }

    /// <summary>
    /// Settings of one chart kind.
    /// </summary>
    public class ChartSettings
    {
        private readonly ChartAxis m_Main = new ChartAxis();
        private readonly ChartAxis m_Primary = new ChartAxis();
        private readonly ChartAxis m_Secondary = new ChartAxis();

        /// <summary>The x axis.</summary>
        public ChartAxis MainAxis
        {
            get { return m_Main; }
        }

        /// <summary>The y axis.</summary>
        public ChartAxis PrimaryAxis
        {
            get { return m_Primary; }
        }

        /// <summary>The second y axis (kept).</summary>
        public ChartAxis SecondaryAxis
        {
            get { return m_Secondary; }
        }

        /// <summary>Whether the chart is turned on its side (kept).</summary>
        public bool Vertical { get; set; }
        /// <summary>Line width.</summary>
        public int LineSize { get; set; }
        /// <summary>Marker size.</summary>
        public int MarkerSize { get; set; }
        /// <summary>Marker shape.</summary>
        public MarkerStyle MarkerStyle { get; set; }
        /// <summary>Whether lines join the points.</summary>
        public bool DrawLines { get; set; }
        /// <summary>Name of the series holding the x values.</summary>
        public string XSeriesName { get; set; }
    }

    /// <summary>
    /// A chart control drawing its series as lines over the x series, with axes and a legend.
    /// </summary>
    public class CompactChart : Control
    {
        private readonly List<SeriesByData> m_Series = new List<SeriesByData>();
        private readonly ChartSettings m_Line = new ChartSettings();
        private readonly ChartSettings m_Bar = new ChartSettings();
        private readonly ChartSettings m_Candle = new ChartSettings();

        /// <summary>An empty line chart.</summary>
        public CompactChart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Margin = new MarginPadding(30, 10, 10, 30);
            m_Line.LineSize = 1;
            m_Line.DrawLines = true;
        }

        /// <summary>The series; the one named LineChart.XSeriesName holds the x values.</summary>
        public List<SeriesByData> Series
        {
            get { return m_Series; }
        }

        /// <summary>Line chart settings.</summary>
        public ChartSettings LineChart
        {
            get { return m_Line; }
        }

        /// <summary>Bar chart settings (kept).</summary>
        public ChartSettings BarChart
        {
            get { return m_Bar; }
        }

        /// <summary>Candle stick chart settings (kept).</summary>
        public ChartSettings CandleStickChart
        {
            get { return m_Candle; }
        }

        /// <summary>Kind of chart.</summary>
        public ChartType ChartType { get; set; }
        /// <summary>Whether the legend is drawn.</summary>
        public bool ShowLegend { get; set; }
        /// <summary>Legend columns (kept; one entry a line).</summary>
        public int LegendColumns { get; set; }
        /// <summary>Where the legend is (kept).</summary>
        public LegendAlignment LegendAlign { get; set; }
        /// <summary>Scrolling (kept).</summary>
        public bool AutoScroll { get; set; }
        /// <summary>Space around the plot.</summary>
        public new MarginPadding Margin { get; set; }

        /// <summary>Paints axes, series and legend.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            SeriesByData xs = m_Series.Find(delegate (SeriesByData s) { return s.Name == m_Line.XSeriesName; });
            List<SeriesByData> ys = m_Series.FindAll(delegate (SeriesByData s) { return s != xs; });
            double yLow = double.MaxValue;
            double yHigh = double.MinValue;
            foreach (SeriesByData s in ys)
            {
                for (int i = 0; i < s.Count; i++)
                {
                    yLow = Math.Min(yLow, s.GetValue(i));
                    yHigh = Math.Max(yHigh, s.GetValue(i));
                }
            }
            if (yLow > yHigh)
            {
                return;
            }
            int n = ys[0].Count;
            double xMin;
            double xMax;
            double yMin;
            double yMax;
            m_Line.MainAxis.Range(xs != null ? xs.GetValue(0) : 0, xs != null ? xs.GetValue(xs.Count - 1) : n - 1, out xMin, out xMax);
            m_Line.PrimaryAxis.Range(yLow, yHigh, out yMin, out yMax);
            int legend = ShowLegend ? (Font.Height + 2) * ys.Count : 0;
            Rectangle plot = new Rectangle(Margin.Left, Margin.Top, Math.Max(1, Width - Margin.Left - Margin.Right),
                Math.Max(1, Height - Margin.Top - Margin.Bottom - legend));
            ChartAxis axis = m_Line.PrimaryAxis;
            using (Pen pen = new Pen(axis.AxisColor))
            {
                using (SolidBrush brush = new SolidBrush(axis.ForeColor))
                {
                    for (int k = 0; k <= 4; k++)
                    {
                        int y = plot.Bottom - plot.Height * k / 4;
                        if (axis.GridLines)
                        {
                            g.DrawLine(pen, plot.Left, y, plot.Right, y);
                        }
                        g.DrawString((yMin + (yMax - yMin) * k / 4).ToString("G4"), axis.Font ?? Font, brush, 0, y - Font.Height / 2);
                    }
                }
                g.DrawLine(pen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(pen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            }
            using (SolidBrush brush = new SolidBrush(m_Line.MainAxis.ForeColor))
            {
                g.DrawString(xMin.ToString("G4") + " .. " + xMax.ToString("G4"), m_Line.MainAxis.Font ?? Font, brush, plot.Left, plot.Bottom + 2);
            }
            for (int s = 0; s < ys.Count; s++)
            {
                PointF[] points = new PointF[ys[s].Count];
                for (int i = 0; i < points.Length; i++)
                {
                    double fx = ((xs != null ? xs.GetValue(i) : i) - xMin) / (xMax - xMin);
                    points[i] = new PointF(plot.Left + (float)((m_Line.MainAxis.Inverted ? 1 - fx : fx) * plot.Width),
                        plot.Bottom - (float)((ys[s].GetValue(i) - yMin) / (yMax - yMin) * plot.Height));
                }
                using (Pen pen = new Pen(ys[s].Color, Math.Max(1, m_Line.LineSize)))
                {
                    using (SolidBrush brush = new SolidBrush(ys[s].Color))
                    {
                        if (m_Line.DrawLines && points.Length > 1)
                        {
                            g.DrawLines(pen, points);
                        }
                        float r = m_Line.MarkerStyle == MarkerStyle.None ? 0 : m_Line.MarkerSize / 2f;
                        foreach (PointF p in points)
                        {
                            g.FillRectangle(brush, p.X - r, p.Y - r, 2 * r, 2 * r);
                        }
                        if (ShowLegend)
                        {
                            int ly = Height - legend + s * (Font.Height + 2);
                            g.FillRectangle(brush, 4, ly + Font.Height / 4, 12, Font.Height / 2);
                            g.DrawString(ys[s].Name ?? string.Empty, Font, brush, 20, ly);
                        }
                    }
                }
            }
        }
    }
}
