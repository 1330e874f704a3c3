/*
 * Plots a list of data series as a Resco CompactChart line chart and, when the user presses and
 * releases on the chart without dragging, opens a details form listing every series' value at that
 * x position. The caller fills dsGraphList and then calls loadData, which puts an X series at
 * index 0 and one Y series per list entry after it. loadData also sizes the chart from the point
 * count, fixes the main axis range and wires the mouse handlers. MouseDown records the press,
 * MouseMove marks a drag once the pointer strays, and MouseUp turns the recorded x into a point
 * index using xGap and span. ShowDialog pumps messages until the back button hides the form.
 */
using Microsoft.Win32;
using Resco.Controls.CompactChart;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using UI.Graph;


namespace Welvirix.UI.Forms.Graph
{
    public class GFormGraph : System.Windows.Forms.Form
    {
        #region static methods

        /// <summary>
        /// MARGIN_LEFT serves three purposes: the chart's left margin, the minimum per-point
        /// spacing in loadData, and the offset subtracted from the press x in MouseUp.
        /// </summary>
        private const int MARGIN_LEFT = 50;
        private const int MARGIN_TOP = 6;
        private const int MARGIN_RIGHT = 16;
        private const int MARGIN_BOTTOM = 16;

        [DllImport("coredll.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("coredll.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        private const int WS_EX_NOANIMATION = 0x04000000;
        private const int GWL_EX_STYLE = -20;

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the extended window style, ORs in the no-animation bit and writes it back, so the
        /// other style bits are kept; reading form.Handle forces the window handle to exist.
        /// </summary>
        internal static void StopAnimation(Form form)
        {
            var exStyle = GetWindowLong(form.Handle, GWL_EX_STYLE);
            exStyle |= WS_EX_NOANIMATION;
            SetWindowLong(form.Handle, GWL_EX_STYLE, exStyle);
        }

        #endregion

        #region Constructor Destructor

        /// <summary>
        /// dsGraphList is created before anything else so callers can fill it right after
        /// construction, and setBackground runs after InitializeComponent so its black theme
        /// replaces the designer's white chart background.
        /// </summary>
        public GFormGraph()
        {
            dsGraphList = new List<DataSeries>();
            InitializeComponent();
            StopAnimation(this);
            setBackground();
            imageButton1.BringToFront();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Mimics a modal dialog with a non-modal Show: DialogResult is preset to Cancel, and
        /// Application.DoEvents keeps the UI responsive until Visible goes false, which
        /// imageButton1_Click causes through Hide.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog()
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Show();
            this.TopMost = true;

            while (this.Visible)
            {
                Application.DoEvents();
            }

            return this.DialogResult;
        }

        public void setBackground()
        {
            compactChart1.BackColor = Color.Black;
            compactChart1.ForeColor = Color.White;
            compactChart1.LineChart.MainAxis.AxisColor = System.Drawing.Color.White;
            compactChart1.LineChart.PrimaryAxis.AxisColor = System.Drawing.Color.White;
            compactChart1.LineChart.SecondaryAxis.AxisColor = System.Drawing.Color.White;
            compactChart1.LineChart.MainAxis.ForeColor = System.Drawing.Color.White;
            compactChart1.LineChart.PrimaryAxis.ForeColor = System.Drawing.Color.Green;
            compactChart1.LineChart.SecondaryAxis.ForeColor = System.Drawing.Color.Yellow;
        }



        #endregion PUblic Methods



        #region Private Methods

        /// <summary>
        /// Indexed by series position in loadData and MouseUp; with more than six series the lookup
        /// throws, and loadData's catch shows the draw error message.
        /// </summary>
        private System.Drawing.Color[] lineColours = new Color[] { Color.Red, Color.Blue, Color.Cyan, Color.Orange, Color.Purple, Color.Green };

        /// <summary>
        /// Spacing between generated timepoint x values; MouseUp also divides the pressed point
        /// index by it.
        /// </summary>
        private int span = 1;

        /// <summary>
        /// dsGraphList must hold at least one series, and every series must have at least as many
        /// points as the first; an empty list or a short series throws and ends in the error
        /// message.
        /// </summary>
        public void loadData(bool isTimepoint, int iSpan)
        {
            span = iSpan;
            
            // Load data

            try
            {
                compactChart1.Series.Clear();
                // Handlers are detached before being reattached at the end, so calling loadData
                // again does not subscribe them twice.
                compactChart1.MouseDown -= compactChart1_MouseDown;
                compactChart1.MouseMove -= compactChart1_MouseMove;
                compactChart1.MouseUp -= compactChart1_MouseUp;

                int pointCount = dsGraphList[0].m_DataPoints.Count;
                double[] xValues = new double[pointCount];
                for (int j = 0; j < pointCount; j++)
                {
                    if (isTimepoint)
                    {
                        // Timepoints are generated rather than read, e.g. iSpan 2 gives 1, 3, 5,
                        // 7.
                        xValues[j] = iSpan * j + 1;
                    }
                    else
                    {
                        xValues[j] = dsGraphList[0].m_DataPoints[j].X;
                    }
                }
                SeriesByData sbd = new SeriesByData(Color.Blue, "X", xValues);
                sbd.DisplayType = SeriesDisplay.Lines;
                // The X series sits at index 0 under the name "X", matching XSeriesName set below;
                // MouseUp relies on that position.
                compactChart1.Series.Insert(0, sbd);
                
                int countSeries = 0;
                
                // Add values
                for (int i = 0; i < dsGraphList.Count; i++)
                {
                    countSeries++; //increment by one as we have an x series

                    double[] yValues = new double[pointCount];
                    for (int j = 0; j < pointCount; j++)
                    {
                        // Values are rounded to four decimals before plotting, so the details form
                        // shows the rounded values.
                        yValues[j] = System.Math.Round(dsGraphList[i].m_DataPoints[j].Y, 4);
                    }
                    SeriesByData sbd1 = new SeriesByData(lineColours[i], dsGraphList[i].m_Title, yValues);
                    // Series i goes to slot i + 1, which is why MouseUp maps chart series j back
                    // to dsGraphList[j - 1] and lineColours[j - 1].
                    compactChart1.Series.Insert(i + 1, sbd1);
                }

                // Widen the graph if there are many datapoints. Note due to lack of scaling. This means all graphs will be a standard width!! 
                int panelWidth = 206;
                int minGap = MARGIN_LEFT;
                // Integer spacing per point within 206 pixels: 3 points give 68, so the width
                // becomes 204; 10 points give 20, below the 50 minimum, so xGap becomes 50 and the
                // width 500. Zero points divide by zero and reach the catch.
                xGap = panelWidth / compactChart1.Series[0].Count;
                if (xGap >= minGap)
                {
                    compactChart1.Width = xGap * compactChart1.Series[0].Count;
                }
                else
                {
                    xGap = minGap;
                    int width = minGap * compactChart1.Series[0].Count;
                    compactChart1.Width = width;
                }
                // Each call reduces the height by another 20 pixels.
                compactChart1.Height -= 20;
                compactChart1.ShowLegend = true;                
                compactChart1.LineChart.PrimaryAxis.GridLines = true;

                // Fixed computation makes the chart use the Minimum, Maximum and Unit assigned
                // below instead of deriving them from the data.
                compactChart1.LineChart.MainAxis.AxisComputation = AxisComputation.Fixed;
                double Unit = 0;
                if (isTimepoint)
                {
                    // Manually adjust the x value dependent on whether the value is a timepoint or actual X value
                    compactChart1.LineChart.MainAxis.Minimum = 1;
                    compactChart1.LineChart.MainAxis.Maximum = xValues[pointCount - 1];
                    Unit = 1;
                }
                else
                {
                    compactChart1.LineChart.MainAxis.Minimum = xValues[0];
                    compactChart1.LineChart.MainAxis.Maximum = xValues[pointCount - 1];
                    // Unit is the last x divided by the point count, e.g. x from 0 to 90 over 10
                    // points gives 9.
                    Unit = xValues[pointCount - 1] / pointCount;
                }
                compactChart1.LineChart.MainAxis.Unit = Unit;
                compactChart1.LineChart.MainAxis.Inverted = false;
                compactChart1.LineChart.Vertical = false;
                compactChart1.LineChart.LineSize = 3;
                compactChart1.LineChart.MarkerSize = 6;

                compactChart1.LineChart.MarkerStyle = MarkerStyle.Diamond;
                compactChart1.LineChart.DrawLines = true;
                compactChart1.LineChart.XSeriesName = "X";

                // This replaces the Diamond style set above, so markers are drawn as triangles.
                compactChart1.LineChart.MarkerStyle = MarkerStyle.Triangle;

                compactChart1.LineChart.MainAxis.Font = NorleVel.Fonts.getInstance().aaTime;
                compactChart1.LineChart.PrimaryAxis.Font = NorleVel.Fonts.getInstance().aaTime;
                compactChart1.LineChart.SecondaryAxis.Font = NorleVel.Fonts.getInstance().aaTime;

                compactChart1.MouseDown += compactChart1_MouseDown;
                compactChart1.MouseMove += compactChart1_MouseMove;
                compactChart1.MouseUp += compactChart1_MouseUp;

                compactChart1.LegendColumns = 1;
                compactChart1.LegendAlign = LegendAlignment.Bottom;
                compactChart1.AutoScroll = true;
                AutoScroll = true;

                MarginPadding marginP = new MarginPadding(MARGIN_LEFT, MARGIN_TOP, MARGIN_RIGHT, MARGIN_BOTTOM);
                compactChart1.Margin = marginP;

            }
            catch (Exception)
            {
                // Any failure while building the chart shows one generic message. The chart may
                // stay partly configured, and if the failure comes before the handlers are
                // reattached, taps do nothing.
                GMessageBox.ShowDialog("ID_ERROR", "ID_GRAPH_DRAW_EXCEPTION",
                                              GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Only a press and release without a drag opens the details. The index comes from the
        /// press position stored in myMouseEventArgs, not from the release position.
        /// </summary>
        private void compactChart1_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_Moving)
            {
                if (myMouseEventArgs != null)
                { 

                    // Based on the position of the X co-ordinate find the X axis value
                    double rawDouble = myMouseEventArgs.X - MARGIN_LEFT;
                    // Example: a press at x 150 with xGap 50 gives (150 - 50) / 50 = 2, so point
                    // 2. Math.Round rounds halves to even.
                    Double d1 = (double)(rawDouble / xGap);
                    int xValue = (int)System.Math.Round(d1);

                    // Integer division by span, e.g. index 5 with span 2 gives 2. The clamp then
                    // keeps presses left of the margin or past the end inside the series.
                    xValue = (xValue / span);
                    xValue = Math.Max(0, Math.Min(xValue, compactChart1.Series[0].Count - 1));

                    // Get unit used to calc the y axis labels for each point
                    double unit = compactChart1.LineChart.MainAxis.Unit;

                    // List for values of each point for each series
                    List<double> values = new List<double>();
                    List<Color> colours = new List<Color>();
                    List<string> legendText = new List<string>();

                    // The x shown in the details comes from the X series at the chosen index, not
                    // from the pixel position.
                    double xVal = compactChart1.Series[0].GetValue(xValue);

                    for (int j = 1; j < compactChart1.Series.Count; j++)
                    {
                        double yValue = compactChart1.Series[j].GetValue(xValue);
                        values.Add(yValue);
                        colours.Add(lineColours[j-1]);
                        legendText.Add(dsGraphList[j - 1].m_Title);
                    }

                    GFormGraphDetails form = new GFormGraphDetails();
                    // MousePosition is the cursor in screen coordinates, read at release time.
                    form.addValues(xVal, values, colours, legendText, MousePosition.X, MousePosition.Y);
                    form.ShowDialog();
                    form = null;
                }
            }

            // Both flags are reset on every release, whichever branch ran, ready for the next
            // press.
            m_MouseDown = false;
            m_Moving = false;
        }
        /// <summary>
        /// Stays null until the first press, so a release without a recorded press opens nothing.
        /// </summary>
        private MouseEventArgs myMouseEventArgs;
        private int xGap;
        private bool m_Moving = false;
        private bool m_MouseDown = false;

        private void compactChart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_MouseDown && !m_Moving)
            {
                // More than 2 pixels on either axis from the press point counts as a drag, which
                // suppresses the details on release.
                int xDist = Math.Abs(myMouseEventArgs.X - e.X);
                int yDist = Math.Abs(myMouseEventArgs.Y - e.Y);
                if (xDist > 2 || yDist > 2)
                {
                    m_Moving = true;
                }
            }
        }

        private void compactChart1_MouseDown(object sender, MouseEventArgs e)
        {
            myMouseEventArgs = e;
            m_MouseDown = true;
        }

        #endregion


  

        #region windows created code

        /// <summary>
        /// Filled by the caller before loadData. Its order sets each series' colour and legend
        /// text.
        /// </summary>
        public List<DataSeries> dsGraphList;



        private System.Windows.Forms.MainMenu mainMenu1;
        private Resco.Controls.CompactChart.CompactChart compactChart1;
        private PictureBox pictureBox1;
        private Resco.Controls.OutlookControls.ImageButton imageButton1;
        private PictureBox pictureBox2;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>        
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.compactChart1 = new Resco.Controls.CompactChart.CompactChart();
            this.pictureBox2 = new PictureBox();
            this.imageButton1 = new Resco.Controls.OutlookControls.ImageButton();
            this.pictureBox1 = new PictureBox();

            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
            
            this.SuspendLayout();
            // 
            // compactChart1
            //
            this.compactChart1.BackColor = Color.White;
            this.compactChart1.BarChart.MainAxis.CrossingValue = 0.5D;
            this.compactChart1.CandleStickChart.MainAxis.CrossingValue = 0.5D;

            this.compactChart1.ChartType = Resco.Controls.CompactChart.ChartType.Line;
            this.compactChart1.Location = new System.Drawing.Point(0, 0);
            this.compactChart1.Name = "compactChart1";
            this.compactChart1.Size = new System.Drawing.Size(272, 433);
            this.compactChart1.TabIndex = 0;

            //
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Location = new System.Drawing.Point(66, 438);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(1, 42);

            //
            // imageButton1
            // 
            this.imageButton1.BorderColor = System.Drawing.Color.Transparent;
            this.imageButton1.DisabledForeColor = System.Drawing.Color.Transparent;
            this.imageButton1.FocusedBorderColor = System.Drawing.Color.Transparent;
            this.imageButton1.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, 50, 50, Resco.Controls.OutlookControls.FillDirection.TopToBottom);
            this.imageButton1.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, 50, 50, Resco.Controls.OutlookControls.FillDirection.TopToBottom);
            this.imageButton1.ImageDefault = (System.Drawing.Image)Welvirix.Images.WelvirixImageManager.GetImage("Images.Dark.ButtonIcons.Back");
            this.imageButton1.Location = new System.Drawing.Point(0, 438);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.PressedBackColor = System.Drawing.Color.Transparent;
            this.imageButton1.PressedBorderColor = System.Drawing.Color.Transparent;
            this.imageButton1.PressedForeColor = System.Drawing.Color.Transparent;
            this.imageButton1.Size = new System.Drawing.Size(65, 42);
            this.imageButton1.TabIndex = 3;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);


            // background
            this.pictureBox1.Image = (System.Drawing.Image)Welvirix.Images.WelvirixImageManager.GetImage("Images.Dark.Background.Footer");
            this.pictureBox1.Location = new System.Drawing.Point(0, 433);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(272, 46);
            
            // 
            // GFormGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = Color.Black;
            this.ClientSize = new System.Drawing.Size(272, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.imageButton1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.compactChart1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GFormGraph";
            this.Text = "GFormGraph";
            this.TopMost = true;
            
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        
        /// <summary>
        /// Hiding makes Visible false, which ends the ShowDialog loop.
        /// </summary>
        private void imageButton1_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
