/*
 * Holds calibration results for one channel and turns them into comma-separated text.
 * DocTestResults keeps two lists of point results, as-found and as-left. AddTestPointResult fills
 * each list, SetFinalResults sums it into pass and adjust flags, and GetDataLine writes it one
 * point at a time. DocSwitchTestResult keeps per-cycle switch results in a ten-slot array and
 * combines them into cycle and overall verdicts. It writes and reads those results as lines in a
 * short single-cycle layout or a longer per-cycle one. DocTestPointResult is a plain record of one
 * point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NorleVel.Utilities;

namespace Welvirix.Doc
{
    public class DocTestResults
    {

        /// <summary>
        /// Points are kept in the order added; GetDataLine's index follows this order.
        /// </summary>
        internal List<DocTestPointResult> m_AsFound = new List<DocTestPointResult>();
        internal List<DocTestPointResult> m_AsLeft = new List<DocTestPointResult>();

        internal bool m_bInUse = false;
        internal bool m_bAsFoundPassed;
        internal bool m_bAsLeftPassed;
        internal bool m_bAsLeftAdjust;
        internal bool m_bAsFoundAdjust;
        internal string m_InputUnits;
        internal string m_ReadingUnits;
        internal E_DOC_CALC_TYPE m_CalcType;
        internal E_DOC_LIN_TYPE m_LinType;
        internal double m_InputPosFs;
        internal double m_InputNegFs;
        internal double m_RefPosFs;
        internal double m_RefNegFs;
        internal double m_ErrPos;
        internal double m_ErrNeg;
        internal double m_AdjustTol;
        internal bool m_bLegacyType = false;
        internal string m_ChannelLine = String.Empty;

        private int m_RefNumDp;
        private string m_RefFmtStr;
        /// <summary>
        /// Setting the count also rebuilds the matching format string, so the two stay in step;
        /// InpNumDp and ErrNumDp work the same way, and Clear(type) sets all three to -1.
        /// </summary>
        internal int RefNumDp
        {
            get { return m_RefNumDp; }
            set
            {
                m_RefNumDp = value;
                m_RefFmtStr = StringFormatter.CreateFormatString(m_RefNumDp);
            }
        }

        private int m_InpNumDp;
        private string m_InpFmtStr;
        internal int InpNumDp
        {
            get { return m_InpNumDp; }
            set
            {
                m_InpNumDp = value;
                m_InpFmtStr = StringFormatter.CreateFormatString(m_InpNumDp);
            }
        }

        private int m_ErrNumDp;
        private string m_ErrFmtStr;
        internal int ErrNumDp
        {
            get { return m_ErrNumDp; }
            set
            {
                m_ErrNumDp = value;
                m_ErrFmtStr = StringFormatter.CreateFormatString(m_ErrNumDp);
            }
        }

        internal int m_ChannelNum;

        /// <summary>
        /// The parameterless Clear does not touch the decimal-place counts, so a new object has
        /// them at zero and the format strings null, unlike after Clear(type).
        /// </summary>
        public DocTestResults()
        {
            Clear();
        }


        /// <summary>
        /// A set passes only if every point is PASS or ADJUST; the first FAIL or NONE stops the
        /// scan. Adjust is set only by an ADJUST point that comes before any failing one. For
        /// example PASS, ADJUST, FAIL gives passed false and adjust true, while FAIL, ADJUST gives
        /// passed false and adjust false. An empty list counts as passed with no adjust.
        /// </summary>
        internal void SetFinalResults(E_DOC_RESULT_STATE type)
        {
            if (type == E_DOC_RESULT_STATE.AS_FOUND)
            {
                m_bAsFoundPassed = true;
                m_bAsFoundAdjust = false;
                foreach (DocTestPointResult res in m_AsFound)
                {
                    if (res.m_Result == E_DOC_RESULT_TYPE.FAIL || res.m_Result == E_DOC_RESULT_TYPE.NONE)
                    {
                        m_bAsFoundPassed = false;
                        break;
                    }
                    else if (res.m_Result == E_DOC_RESULT_TYPE.ADJUST)
                    {
                        m_bAsFoundAdjust = true;
                    }
                }
            }
            else
            {
                // Any state other than AS_FOUND is treated as as-left, here and in every other
                // method of this class that takes a state.
                m_bAsLeftPassed = true;
                m_bAsLeftAdjust = false;
                foreach (DocTestPointResult res in m_AsLeft)
                {
                    if (res.m_Result == E_DOC_RESULT_TYPE.FAIL || res.m_Result == E_DOC_RESULT_TYPE.NONE)
                    {
                        m_bAsLeftPassed = false;
                        break;
                    }
                    else if (res.m_Result == E_DOC_RESULT_TYPE.ADJUST)
                    {
                        m_bAsLeftAdjust = true;
                    }
                }
            }
        }

        /// <summary>
        /// Empties both lists but leaves the pass flags, units, ranges and decimal places as they
        /// are.
        /// </summary>
        internal void Clear()
        {
            m_bInUse = false;
            m_AsFound.Clear();
            m_AsLeft.Clear();
            m_bLegacyType = false;
        }

        /// <summary>
        /// Returns the new count of the chosen list, which is one more than the zero-based index
        /// GetDataLine needs to read this point back.
        /// </summary>
        public int AddTestPointResult(E_DOC_RESULT_STATE type,
                                        double applied, double rdg, double err,
                                        E_DOC_CALC_TYPE calcType, E_DOC_RESULT_TYPE calcRes, double currentPoint,
                                        double errRef)
        {
            int cnt = 0;

            if (type == E_DOC_RESULT_STATE.AS_FOUND)
            {
                m_AsFound.Add(new DocTestPointResult(applied, rdg, err, calcType, calcRes, currentPoint, errRef) );
                cnt = m_AsFound.Count;
            }
            else
            {
                m_AsLeft.Add(new DocTestPointResult(applied, rdg, err, calcType, calcRes, currentPoint, errRef) );
                cnt = m_AsLeft.Count;
            }

            return cnt;
        }


        /// <summary>
        /// Clears only the chosen list but resets the decimal places for both, because those
        /// settings are shared.
        /// </summary>
        public void Clear(E_DOC_RESULT_STATE type)
        {
            m_bInUse = false;
            RefNumDp = -1;
            InpNumDp = -1;
            ErrNumDp = -1;
            if (type == E_DOC_RESULT_STATE.AS_FOUND)
            {
                m_AsFound.Clear();
            }
            else
            {
                m_AsLeft.Clear();
            }
        }

        /// <summary>
        /// Values use twelve fixed decimals and the invariant culture, so 1.5 is written as
        /// 1.500000000000 with a dot whatever the device locale. A tp at or past the list count
        /// returns three commas. The result is written by its enum name, and the expected input and
        /// reference error use default number formatting.
        /// </summary>
        public string GetDataLine(E_DOC_RESULT_STATE resultState, int tp)
        {
              string appliedStr = "0.000000000000";    // 12 decimal places
              string rdgStr = "0.000000000000";        // 12 decimal places
              string errStr = "0.000000000000";        // 12 decimal places

            DocTestPointResult result = null;

            if (resultState == E_DOC_RESULT_STATE.AS_FOUND)
            {
                if (tp < m_AsFound.Count)
                {
                    result = m_AsFound[tp];
                }
            }
            else
            {
                if (tp < m_AsLeft.Count)
                {
                    result = m_AsLeft[tp];
                }
            }

            if (result == null)
                return ",,,";

            string line = result.m_Applied.ToString(appliedStr, CultureInfo.InvariantCulture) + "," +
                          result.m_Reading.ToString(rdgStr, CultureInfo.InvariantCulture) + "," +
                          result.m_Error.ToString(errStr, CultureInfo.InvariantCulture) + "," +
                          result.m_Result + "," +
                          result.m_ExpectedIn.ToString(CultureInfo.InvariantCulture) + "," +
                          result.m_RefError.ToString(CultureInfo.InvariantCulture);

            return line;
        }


        /// <summary>
        /// Starts with INPUT and both unit names, then appends the stored channel text. For example
        /// psi and mA with an empty m_ChannelLine give INPUT,psi,mA, with a trailing comma.
        /// </summary>
        internal string GetChannelLine()
        {
            string str = string.Format("INPUT,{0:S},{1:S},", m_InputUnits, m_ReadingUnits);

            return str + m_ChannelLine;
        }

    }

    /// <summary>
    /// One recorded test point: applied and read values, error, calculation type, verdict, expected
    /// input and reference error.
    /// </summary>
    public class DocTestPointResult
    {
        internal double m_Applied;
        internal double m_Reading;
        internal double m_Error;
        internal E_DOC_CALC_TYPE m_CalcType;
        internal E_DOC_RESULT_TYPE m_Result;
        internal double m_ExpectedIn;          // value of currect point
        internal double m_RefError;
        public DocTestPointResult(double app, double rdg, double err, E_DOC_CALC_TYPE calcType, E_DOC_RESULT_TYPE calcRes, double currentPoint, double errRef)
        {
            m_Applied = app;
            m_Reading = rdg;
            m_Error = err;
            m_CalcType = calcType;
            m_Result = calcRes;
            m_ExpectedIn = currentPoint;
            m_RefError = errRef;
        }
    }

    public class DocSwitchTestResult
    {
        /// <summary>
        /// One slot per repeat cycle. Every index argument in this class indexes this array
        /// directly, so it must be between 0 and 9.
        /// </summary>
        internal DocSwitchData.TestResults[] Results = new DocSwitchData.TestResults[10];

        private string m_UnitStr;
        private int m_iNumRepeatCycles;
        private bool m_bResetTested;
        private int m_iCurrentCycle;
        private bool m_bLegacyType = false;

        public void SetNumRepeatCycles(int cycles) { m_iNumRepeatCycles = cycles; }
        public void SetLegacyType(bool bState) { m_bLegacyType = bState; ; }
        public void SetUnitStr(string str) { m_UnitStr = str; }
        public void SetActuateStr(int index, string str) { Results[index].ActuatedAtStr = str; }
        public void SetActuateErrorStr(int index, string str) { Results[index].ActuateErrorStr = str; }
        public void SetDeActuatedAtStr(int index, string str) { Results[index].DeActuatedAtStr = str; }
        public void SetDeActuateErrorStr(int index, string str) { Results[index].DeActuateErrorStr = str; }
        public void SetHysteresisStr(int index, string str) { Results[index].HysteresisStr = str; }
        public void SetHysteresisErrorStr(int index, string str) { Results[index].HysteresisErrorStr = str; }
        public void SetResetTested(bool bState) { m_bResetTested = bState; }
        public void SetInitialStateResult(int index, E_DOC_RESULT_TYPE res) { Results[index].InitialStateResult = res; }
        public void SetActuateResult(int index, E_DOC_RESULT_TYPE res) { Results[index].ActuateResult = res; }
        public void SetDeActuateResult(int index, E_DOC_RESULT_TYPE res) { Results[index].DeActuateResult = res; }
        public void SetHysteresisResult(int index, E_DOC_RESULT_TYPE res) { Results[index].HysteresisResult = res; }

        public int GetNumRepeatCycles() { return m_iNumRepeatCycles; }
        public bool QueryLegacyType() { return m_bLegacyType; }
        public string GetUnitStr() { return m_UnitStr; }

        internal int CurrentCycle
        {
            get { return m_iCurrentCycle; }
            set { m_iCurrentCycle = value; }
        }

        /// <summary>
        /// Combines the first m_iNumRepeatCycles cycles. Any FAIL returns FAIL at once; otherwise
        /// any ADJUST gives ADJUST, and if there is neither the result is PASS. With zero cycles
        /// the result is PASS.
        /// </summary>
        public E_DOC_RESULT_TYPE GetResult()
        {
            E_DOC_RESULT_TYPE result = E_DOC_RESULT_TYPE.PASS;
            for (int i = 0; i < m_iNumRepeatCycles; i++)
            {
                if (GetResult(i) == E_DOC_RESULT_TYPE.FAIL)
                {
                    result = E_DOC_RESULT_TYPE.FAIL;
                    break;
                }
                else if (GetResult(i) == E_DOC_RESULT_TYPE.ADJUST)
                {
                    result = E_DOC_RESULT_TYPE.ADJUST;
                }
            }
            return result;
        }

        /// <summary>
        /// A cycle is ADJUST when its initial state passed, neither actuate nor de-actuate failed,
        /// and at least one of them is ADJUST; hysteresis is not checked then. It is PASS when
        /// initial state, actuate and de-actuate all pass and hysteresis is not FAIL, so NONE
        /// hysteresis still passes. Anything else is FAIL. For example actuate PASS with de-actuate
        /// NONE gives FAIL, while actuate ADJUST with de-actuate NONE gives ADJUST.
        /// </summary>
        public E_DOC_RESULT_TYPE GetResult(int index)
        {
            E_DOC_RESULT_TYPE result = E_DOC_RESULT_TYPE.FAIL;

            if (Results[index].InitialStateResult == E_DOC_RESULT_TYPE.PASS)
            {
                if ((Results[index].ActuateResult == E_DOC_RESULT_TYPE.ADJUST || Results[index].DeActuateResult == E_DOC_RESULT_TYPE.ADJUST) &&
                    Results[index].ActuateResult != E_DOC_RESULT_TYPE.FAIL && Results[index].DeActuateResult != E_DOC_RESULT_TYPE.FAIL)
                {
                    result = E_DOC_RESULT_TYPE.ADJUST;
                    return result;
                }
            }
            
            if (Results[index].InitialStateResult == E_DOC_RESULT_TYPE.PASS &&
                Results[index].ActuateResult == E_DOC_RESULT_TYPE.PASS &&
                Results[index].DeActuateResult == E_DOC_RESULT_TYPE.PASS &&
                Results[index].HysteresisResult != E_DOC_RESULT_TYPE.FAIL )
            {
                result = E_DOC_RESULT_TYPE.PASS;
            }
        
            return result;
        }

        public string GetActuatedAtStr(int index) { return Results[index].ActuatedAtStr; }
        public string GetActuateErrorStr(int index) { return Results[index].ActuateErrorStr; }
        public string GetDeActuatedAtStr(int index) { return Results[index].DeActuatedAtStr; }
        public string GetDeActuateErrorStr(int index) { return Results[index].DeActuateErrorStr; }
        public string GetHysteresisStr(int index) { return Results[index].HysteresisStr; }
        public string GetHysteresisErrorStr(int index) { return Results[index].HysteresisErrorStr; }
        public bool GetResetTested() { return m_bResetTested; }
        public E_DOC_RESULT_TYPE GetInitialStateResult(int index) { return Results[index].InitialStateResult; }
        public E_DOC_RESULT_TYPE GetActuateResult(int index) { return Results[index].ActuateResult; }
        public E_DOC_RESULT_TYPE GetDeActuateResult(int index) { return Results[index].DeActuateResult; }
        public E_DOC_RESULT_TYPE GetHysteresisResult(int index) { return Results[index].HysteresisResult; }


        /// <summary>
        /// Short single-cycle layout taken from slot 0: unit text, the five value strings, a
        /// verdict, then the initial-state result. The verdict is PASS only when actuate,
        /// de-actuate and initial state all passed, so an ADJUST actuate writes FAIL.
        /// ReadOldSwitchTestResultsLine reads the same field order and stores the verdict field in
        /// ActuateResult.
        /// </summary>
        internal string GetSwitchTestDataLine()
        {
            string line = String.Empty;
            E_DOC_RESULT_TYPE finalResult = E_DOC_RESULT_TYPE.FAIL;

            if (Results[0].ActuateResult == E_DOC_RESULT_TYPE.PASS &&
                Results[0].DeActuateResult == E_DOC_RESULT_TYPE.PASS &&
                Results[0].InitialStateResult == E_DOC_RESULT_TYPE.PASS)
            {
                finalResult = E_DOC_RESULT_TYPE.PASS;
            }

            line =
                m_UnitStr + "," +
                Results[0].ActuatedAtStr + "," +
                Results[0].ActuateErrorStr + "," +
                Results[0].DeActuatedAtStr + "," +
                Results[0].DeActuateErrorStr + "," +
                Results[0].HysteresisStr + "," +
                finalResult.ToString() + "," +
                Results[0].InitialStateResult.ToString();

            return line;
        }

        /// <summary>
        /// Per-cycle layout: the unit as a HART unit code string, the initial result, then actuate
        /// value, error and result. With reset tested it adds de-actuate value, error and result,
        /// or three empty fields when that result is NONE. It then adds hysteresis value, error and
        /// result, or three empty fields when that result is NONE. Without reset tested it adds six
        /// empty fields. Every written line therefore has eleven fields. An index outside 0 to
        /// cycle count minus 1 returns an empty string.
        /// </summary>
        internal string GetSwitchTestDataLine(int index)
        {
            string line = String.Empty;

            if ((index >= 0) && (index < m_iNumRepeatCycles))
            {
                line = NorleVel.SharedData.HartUnitCodes.StringToCodeStr(m_UnitStr) + "," +
                    Results[index].InitialStateResult.ToString() + "," +
                    Results[index].ActuatedAtStr + "," +
                    Results[index].ActuateErrorStr + "," +
                    Results[index].ActuateResult.ToString() + ",";

                // output reset test results if tested
                if (m_bResetTested)
                {
                    if (Results[index].DeActuateResult != E_DOC_RESULT_TYPE.NONE)
                    {
                        line +=
                            Results[index].DeActuatedAtStr + "," +
                            Results[index].DeActuateErrorStr + "," +
                            Results[index].DeActuateResult.ToString() + ",";
                    }
                    else
                    {
                        line += ",,,"; // no results to save
                    }

                    if (Results[index].HysteresisResult != E_DOC_RESULT_TYPE.NONE)
                    {
                        line +=
                            Results[index].HysteresisStr + "," +
                            Results[index].HysteresisErrorStr + "," +
                            Results[index].HysteresisResult.ToString();
                    }
                    else
                    {
                        line += ",,";   // no results to save
                    }
                }
                else
                {
                    line += ",,,,,";    // switch test type/de-actuate resuls/hysteresis only
                }

            }

            return line;
        }

        /// <summary>
        /// A line of eight fields or fewer is read as the short layout, which always fills slot 0
        /// and ignores index; a longer line fills the given slot. Returns 0, or -1 on any parse
        /// failure.
        /// </summary>
        internal int ReadDataLine(int index, string line)
        {
            int status = 0;

            string[] split = line.Split(new char[] { ',' });

            if (split.Length <= 8)  // assume old style line
            {
                status = ReadOldSwitchTestResultsLine(ref split);
            }
            else
            {
                status = ReadSwitchTestResultsLine(index, ref split);
            }

            return status;
        }

        /// <summary>
        /// Sets legacy mode and a single cycle. Needs at least seven fields, and the optional
        /// eighth field sets the initial-state result, which is left as it was when absent. Any
        /// exception returns -1, after storing whatever fields were read before it.
        /// </summary>
        private int ReadOldSwitchTestResultsLine(ref string[] split)
        {
            try
            {
                int arrayIndex = 0;

                SetLegacyType(true);
                SetNumRepeatCycles(1);

                m_UnitStr = split[arrayIndex++];
                Results[0].ActuatedAtStr = split[arrayIndex++];
                Results[0].ActuateErrorStr = split[arrayIndex++];
                Results[0].DeActuatedAtStr = split[arrayIndex++];
                Results[0].DeActuateErrorStr = split[arrayIndex++];
                Results[0].HysteresisStr = split[arrayIndex++];

                string tmp = split[arrayIndex++];
                // Parsing ignores case, so "pass" and "PASS" both match; an unknown name throws
                // and the method returns -1.
                Results[0].ActuateResult = (E_DOC_RESULT_TYPE)Enum.Parse(typeof(E_DOC_RESULT_TYPE), tmp, true);
                
                if (split.Length > arrayIndex)
                {
                    tmp = split[arrayIndex++];
                    Results[0].InitialStateResult = (E_DOC_RESULT_TYPE)Enum.Parse(typeof(E_DOC_RESULT_TYPE), tmp, true);
                }

            }
            catch (Exception)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Field order: cycle count, unit text, initial result, actuate value, error and result,
        /// de-actuate value, error and result, hysteresis value and error, then an optional
        /// hysteresis result. Each line resets the cycle count from its first field. Empty
        /// de-actuate or hysteresis result fields become NONE, matching the empty fields
        /// GetSwitchTestDataLine writes.
        /// </summary>
        private int ReadSwitchTestResultsLine(int index, ref string[] split)
        {
            try
            {
                int arrayIndex = 0;

                SetLegacyType(false);
                SetNumRepeatCycles(StringParser.ToInt(split[arrayIndex++]));

                m_UnitStr = split[arrayIndex++];
                Results[index].InitialStateResult = (E_DOC_RESULT_TYPE)Enum.Parse(typeof(E_DOC_RESULT_TYPE), split[arrayIndex++], true);
                Results[index].ActuatedAtStr = split[arrayIndex++];
                Results[index].ActuateErrorStr = split[arrayIndex++];
                Results[index].ActuateResult = (E_DOC_RESULT_TYPE)Enum.Parse(typeof(E_DOC_RESULT_TYPE), split[arrayIndex++], true);
                Results[index].DeActuatedAtStr = split[arrayIndex++];
                Results[index].DeActuateErrorStr = split[arrayIndex++];

                string tmp = split[arrayIndex++];
                if (String.IsNullOrEmpty(tmp))
                {
                    Results[index].DeActuateResult = E_DOC_RESULT_TYPE.NONE;
                }
                else
                {
                    Results[index].DeActuateResult = (E_DOC_RESULT_TYPE)Enum.Parse(typeof(E_DOC_RESULT_TYPE), tmp, true);
                }

                Results[index].HysteresisStr = split[arrayIndex++];
                Results[index].HysteresisErrorStr = split[arrayIndex++];

                // With exactly eleven fields the hysteresis result is absent and is read as NONE;
                // nine or ten fields throw at the fields before it and return -1.
                if (split.Length > arrayIndex)
                {
                    tmp = split[arrayIndex];
                }
                else
                {
                    tmp = String.Empty;
                }

                if (String.IsNullOrEmpty(tmp))
                {
                    Results[index].HysteresisResult = E_DOC_RESULT_TYPE.NONE;
                }
                else
                {
                    Results[index].HysteresisResult = (E_DOC_RESULT_TYPE)Enum.Parse(typeof(E_DOC_RESULT_TYPE), tmp, true);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 0;
        }

    }
}
