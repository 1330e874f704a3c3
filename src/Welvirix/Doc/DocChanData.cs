/*
 * Holds one channel's scaling, tolerances and latest readings, and grades a reading against the
 * value applied to it. Each scaling setter, and Configure, recomputes the spans and a straight
 * line from the reference value to the expected input reading. CalcErrors uses that line and a
 * square-root curve to work out errors as a percent of span or of reading, selects one by
 * m_CalcType and m_LinType, and sets m_CalcResult to PASS, ADJUST or FAIL. CheckRef grades a
 * reference channel against a set point, and SwitchTests compares live switch values read through
 * m_FuncView. m_LastRdg must hold the latest reading before either grading method is called.
 */
using System;
using NorleVel.FunctionViews;
using NorleVel;

namespace Welvirix.Doc
{
    public class DocChanData
    {
        private double m_ScalingInputLow;       /* ei */
        private double m_ScalingInputHigh;      /* eh */
        private double m_ScalingReferenceLow;   /* oi */
        private double m_ScalingReferenceHigh;  /* oh */
        /// <summary>
        /// Slope and offset of the expected reading: expected = reference value times m_AnalysisM
        /// plus m_AnalysisC.
        /// </summary>
        private double m_AnalysisM;
        private double m_AnalysisC;
        private double m_ScalingInputSpan;
        private double m_ScalingReferenceSpan;
        private double m_SpanSquared;
        internal NorleVel.FunctionViews.FunctionView m_FuncView;
        internal E_FUNCTION_TYPE m_eFunctionType;
        internal E_IO_TYPE m_eIoType;
        internal String m_UnitStr;
        internal String m_RefUnitStr;
        internal String m_CaptionText;
        internal E_UTILITY_TYPE m_eUtilityType;
        internal String m_Description;
        internal int m_WindowId;
        internal bool m_bInUse;
        internal DocTestResults m_rTestResults;
        internal int m_DecimalPlaces;
        internal double m_PosFs;
        internal double m_NegFs;
        internal bool m_bRefChan;
        internal bool m_bClosedLoop;
        internal String m_CmdLine;
        internal int m_TaIndex;
        internal E_DOC_CALC_TYPE m_CalcType;
        internal E_DOC_LIN_TYPE m_LinType;
        internal int m_ChannelNum;
        internal int m_MeasureChannelNum;
        internal double m_Tolerance;
        /// <summary>
        /// When nonzero, this tighter limit separates PASS from ADJUST inside m_Tolerance; zero
        /// means only PASS or FAIL.
        /// </summary>
        internal double m_ToleranceAdjust;
        internal double m_Applied;
        internal double m_LastRdg;
        internal double m_ErrValueSpan;
        internal double m_ErrValueRdg;
        internal double m_ErrValueRootSpan;
        internal double m_ErrValueRootRdg;
        /// <summary>
        /// The error CalcErrors selected; CheckRef stores the raw difference from the set point
        /// here.
        /// </summary>
        internal double m_ErrValue;
        internal double dErrPerCentSpan;
        internal E_CHANNEL_STATE m_eChannelState;
        internal E_DOC_RESULT_TYPE m_CalcResult;
        internal DocSwitchData m_SwitchTestData = new DocSwitchData();

        public DocChanData()
        {
        }

        
        /// <summary>
        /// Every scaling setter recomputes all derived values at once, so between two assignments
        /// the spans reflect a partly updated range.
        /// </summary>
        internal double ScalingInputLow
        {
            get { return m_ScalingInputLow; }
            set { m_ScalingInputLow = value; SetSpans(); }
        }
        internal double ScalingInputHigh
        {
            get { return m_ScalingInputHigh; }
            set { m_ScalingInputHigh = value; SetSpans(); }
        }
        internal double ScalingReferenceLow
        {
            get { return m_ScalingReferenceLow; }
            set { m_ScalingReferenceLow = value; SetSpans(); }
        }
        internal double ScalingReferenceHigh
        {
            get { return m_ScalingReferenceHigh; }
            set { m_ScalingReferenceHigh = value; SetSpans(); }
        }

        /// <summary>
        /// Example: input 4 to 20 and reference 0 to 100 give spans 16 and 100, slope 0.16 and
        /// offset 20 minus 100 times 0.16, which is 4, so reference 50 expects 12. The division is
        /// a double operation, so a zero reference span gives an infinite or NaN slope instead of
        /// an exception.
        /// </summary>
        private void SetSpans()
        {
            m_ScalingReferenceSpan = m_ScalingReferenceHigh - m_ScalingReferenceLow;
            m_ScalingInputSpan = m_ScalingInputHigh - m_ScalingInputLow;
            m_AnalysisM = m_ScalingInputSpan / m_ScalingReferenceSpan;
            m_AnalysisC = m_ScalingInputHigh - m_ScalingReferenceHigh * m_AnalysisM;
            m_SpanSquared = Math.Pow(m_ScalingInputSpan, 2);
        }

        /// <summary>
        /// The fields are set directly so the spans are recomputed once, after all four values are
        /// in place; the return value is 0 in every case.
        /// </summary>
        public int Configure(double inpLo, double inpHi, double outpLo, double outpHi,
            E_DOC_CALC_TYPE calcType, E_DOC_LIN_TYPE linType, double tol)
        {

            m_ScalingInputLow = inpLo;
            m_ScalingInputHigh = inpHi;
            m_ScalingReferenceLow = outpLo;
            m_ScalingReferenceHigh = outpHi;
            m_CalcType = calcType;
            m_LinType = linType;
            m_Tolerance = tol;
            SetSpans();
            return 0;
        }

        /// <summary>
        /// Resets identity, usage and switch data only; scaling, m_Tolerance, m_CalcType,
        /// m_LinType, readings and m_CalcResult keep their values.
        /// </summary>
        internal void Clear()
        {
            m_eFunctionType = E_FUNCTION_TYPE.FUNCTION_NULL;
            m_eIoType = E_IO_TYPE.IO_MEASURE;
            m_UnitStr = String.Empty;
            m_CaptionText = String.Empty;
            m_eUtilityType = E_UTILITY_TYPE.None;
            m_Description = String.Empty;
            m_WindowId = 0;
            m_bInUse = false;
            m_ToleranceAdjust = 0;
            m_bRefChan = false;
            m_rTestResults = null;
            m_FuncView = null;
            m_SwitchTestData.Clear();
        }

        /// <summary>
        /// With the scaling above, reference 50 and last reading 12.1: the linear error is 0.1,
        /// which is 0.625 percent of span and about 0.83 percent of reading. The root curve expects
        /// 4 plus the square root of 0.5 times 16, about 15.31, so the root span error is about
        /// -20.1 percent.
        /// </summary>
        internal void CalcErrors(double refValue)
        {

            double dErr;
            double dNewRdg;
            double dRootFactor;
            m_Applied = refValue;

            /* Linear errors */

            dNewRdg = (refValue * m_AnalysisM) + m_AnalysisC;
            // Positive when the reading is above the expected value; the percent-of-reading form
            // divides by m_LastRdg, so a zero reading gives an infinite or NaN result.
            dErr = m_LastRdg - dNewRdg;

            /* Errors based on span */

            m_ErrValueSpan = (dErr / m_ScalingInputSpan) * 100.0;
            /* Errors based on reading */
            m_ErrValueRdg = (dErr / m_LastRdg) * 100.0;

            /* Root extraction errors, first calculate new reading */
            dRootFactor = refValue - m_ScalingReferenceLow;
            // Below the low end of the reference range, the root is taken of the magnitude and the
            // sign restored, so the curve continues below the low point instead of failing on a
            // negative root.
            if (dRootFactor < 0)
            {
                dRootFactor *= -1.0;
                dRootFactor = -1.0 * Math.Sqrt(dRootFactor / m_ScalingReferenceSpan);
            }
            else
            {
                dRootFactor = Math.Sqrt(dRootFactor / m_ScalingReferenceSpan);
            }
            dNewRdg = m_ScalingInputLow + dRootFactor * m_ScalingInputSpan;
            dErr = m_LastRdg - dNewRdg;

            /* Root errors based on span */

            m_ErrValueRootSpan = (dErr / m_ScalingInputSpan) * 100.0;
            /* Root errors based on reading */
            m_ErrValueRootRdg = (dErr / m_LastRdg) * 100.0;

            /* Now calculate the error to use */
            if ((m_CalcType == E_DOC_CALC_TYPE.PERCENT_SPAN) && (m_LinType == E_DOC_LIN_TYPE.LINEAR))
            {
                // If the type pair matches none of these four cases, m_ErrValue keeps its previous
                // value.
                m_ErrValue = m_ErrValueSpan;
            }
            else if ((m_CalcType == E_DOC_CALC_TYPE.PERCENT_SPAN) && (m_LinType == E_DOC_LIN_TYPE.ROOT))
            {
                m_ErrValue = m_ErrValueRootSpan;
            }
            else if ((m_CalcType == E_DOC_CALC_TYPE.PERCENT_RDG) && (m_LinType == E_DOC_LIN_TYPE.LINEAR))
            {
                m_ErrValue = m_ErrValueRdg;
            }
            else if ((m_CalcType == E_DOC_CALC_TYPE.PERCENT_RDG) && (m_LinType == E_DOC_LIN_TYPE.ROOT))
            {
                m_ErrValue = m_ErrValueRootRdg;
            }

            // FAIL is the default and is only raised by the checks below. With tolerance 1 and
            // adjust 0.5, an error of 0.3 gives PASS, 0.625 gives ADJUST and 1.2 gives FAIL; the
            // signs of both limits are ignored.
            m_CalcResult = E_DOC_RESULT_TYPE.FAIL;

            /* There are two cases if there is no adjust to do then the result can only equal
             * PASS or FAIL. If adjust is possible there are three cases */

            if (m_ToleranceAdjust == 0)
            {
                if (Math.Abs(m_ErrValue) <= Math.Abs(m_Tolerance))
                {
                    m_CalcResult = E_DOC_RESULT_TYPE.PASS;
                }
            }
            else
            {
                if (Math.Abs(m_ErrValue) <= Math.Abs(m_ToleranceAdjust))
                {
                    m_CalcResult = E_DOC_RESULT_TYPE.PASS;
                }
                else if (Math.Abs(m_ErrValue) <= Math.Abs(m_Tolerance))
                {
                    m_CalcResult = E_DOC_RESULT_TYPE.ADJUST;
                }
            }

        }

        /// <summary>
        /// Checks the Ref chan reading against set point
        /// </summary>
        public void CheckRef(double m_RefValue, double setPoint)
        {
            /* First calculate the error and the % error with respect to span */

            m_ErrValue = m_LastRdg - setPoint;
            // Percent of the reference span: a set point of 50 with a reading of 50.2 and a span
            // of 100 gives 0.2, which passes a tolerance of 0.2 or more. There is no ADJUST
            // outcome here.
            dErrPerCentSpan = m_ErrValue / m_ScalingReferenceSpan * 100;
            if (Math.Abs(dErrPerCentSpan) <= Math.Abs(m_Tolerance))
            {
                m_CalcResult = E_DOC_RESULT_TYPE.PASS;
                return;
            }

            m_CalcResult = E_DOC_RESULT_TYPE.FAIL;
        }

        /// <summary>
        /// Reads the current output state, current, current-limit flag and pressure from the
        /// channel window of m_FuncView, which Clear sets to null, so a view must be assigned
        /// first. The result comes from the switch test data.
        /// </summary>
        internal bool SwitchTests()
        {
            bool bDigitalOutState;
            double CurrentAmpsValue;
            bool bAmpsLimit;
            double dPressureValue;

            m_FuncView.GetChannelWindow().GetSwitchvalues(out bDigitalOutState, out CurrentAmpsValue,
                                                    out bAmpsLimit, out dPressureValue);

            return m_SwitchTestData.CheckSwitchActData(bDigitalOutState, CurrentAmpsValue, bAmpsLimit, dPressureValue);
        }

        /// <summary>
        /// NONE marks the reading as not graded while still recording the value applied.
        /// </summary>
        internal void OutOfRangeReading(double dReading)
        {
            m_Applied = dReading;
            m_CalcResult = E_DOC_RESULT_TYPE.NONE;
        }

        internal void SetChannelState(E_CHANNEL_STATE eChannelState)
        {
            m_eChannelState = eChannelState;
        }
    }
}
