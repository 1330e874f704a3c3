/*
 * Maps between x and y along the straight line through (xMin, yMin) and (xMax, yMax): YmXplusC in
 * double, YmXplusCFP in fixed point with 12 fractional bits. SetExtents, called directly or by the
 * four-value constructor, derives the slope m and intercept c that GetY and GetX share; the
 * parameterless constructors leave both at zero.
 */
using System;
using System.Windows.Forms;

using Resco.Data.SQLite;
using Resco.Controls.CommonControls;
using Resco.Controls.OutlookControls;
using Resco.Charting;
using Resco.MessageBox;

using Welvirix.Doc;

namespace UI.Graph
{
    public class YmXplusC
    {
        private double m_xMin;
        private double m_xMax;
        private double m_yMin;
        private double m_yMax;
        private double m;
        private double c;

        // Construction/Destruction

        public YmXplusC()
        {
        }

        public YmXplusC(
            double xMin,
            double xMax,
            double yMin,
            double yMax)
        {
            this.SetExtents(xMin, xMax, yMin, yMax);
        }

        public void SetExtents(
            double xMin,
            double xMax,
            double yMin,
            double yMax)
        {
            this.m_xMin = xMin;
            this.m_xMax = xMax;
            this.m_yMin = yMin;
            this.m_yMax = yMax;

            this.DetermineMC();
        }

        private void DetermineMC()
        {
            // Example: with x over 0..10 and y over 0..100, m is 10 and c is 100 - 10*10 = 0, so
            // GetY(5) is 50 and GetX(50) is 5; equal xMin and xMax make the divisor zero.
            this.m = (this.m_yMax - this.m_yMin) / (this.m_xMax - this.m_xMin);
            this.c = this.m_yMax - (m * this.m_xMax);
        }

        public double GetY(double X)
        {
            return (this.m * X) + this.c;
        }

        public double GetX(double Y)
        {
            return (Y - this.c) / this.m;
        }
    }

    public class YmXplusCFP
    {
        /// <summary>
        /// One is 4096, so a value v is held as round(v * 4096), and m and c are kept in that same
        /// scale.
        /// </summary>
        private const int SHIFT_AMOUNT = 12;
        public const long One = (1 << SHIFT_AMOUNT);
        private long m_xMin;
        private long m_xMax;
        private long m_yMin;
        private long m_yMax;
        private long m;
        private long c;

        // Construction/Destruction

        public YmXplusCFP()
        {
        }

        public YmXplusCFP(
            double xMin,
            double xMax,
            double yMin,
            double yMax)
        {
            this.SetExtents(xMin, xMax, yMin, yMax);
        }

        public void SetExtents(
            double xMin,
            double xMax,
            double yMin,
            double yMax)
        {
            this.m_xMin = (int)(Math.Round(xMin * (double)(One)));
            this.m_xMax = (int)(Math.Round(xMax * (double)(One)));
            this.m_yMin = (int)(Math.Round(yMin * (double)(One)));
            this.m_yMax = (int)(Math.Round(yMax * (double)(One)));

            this.DetermineMC();
        }

        private void DetermineMC()
        {
            // Shifting the numerator left before dividing keeps 12 fractional bits in the
            // quotient: for the 0..10 and 0..100 extents, (409600 << 12) / 40960 gives m = 40960,
            // which is 10 in fixed point.
            this.m = ((this.m_yMax - this.m_yMin) << SHIFT_AMOUNT) / (this.m_xMax - this.m_xMin);
            this.c = this.m_yMax - ((m * this.m_xMax) >> SHIFT_AMOUNT);
        }

        public double GetY(double X)
        {
            // The cast truncates X, and the final division is on longs, so the result is a whole
            // number: X = 5.7 is treated as 5 and gives 50 for the extents above.
            long lX = (int)X * One;
            long lY = ((this.m * lX) >> SHIFT_AMOUNT) + this.c;

            return lY / One;
        }

        public double GetX(double Y)
        {
            // m and c are both scaled by One, so the scales cancel and the result is X in real
            // units.
            return (Y * (double)(One) - this.c) / this.m;
        }
    }
}
