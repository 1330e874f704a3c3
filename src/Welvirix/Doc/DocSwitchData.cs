/*
 * Holds one switch test: its parameters in Setup and a fixed array of per-cycle results, driven by
 * a state machine that scores the trip and reset of each cycle. A caller picks a Configure
 * overload (legacy, FCINTF or custom), which clears all results, then calls Start and passes each
 * sample to CheckSwitchActData until that returns true. Between cycles the state becomes
 * E_REPEAT_CYCLE, and Repeat must be called to advance the cycle index and re-enter E_INIT.
 * Scoring stores values, errors, strings in the SetFormat pattern and PASS, ADJUST, FAIL or NONE
 * verdicts, which GetTestResult then combines.
 */
using System;

namespace Welvirix.Doc
{
    class DocSwitchData
    {
        internal enum E_CONTACT_TYPE
        {
            Wet = 0,
            Dry = 1,
        }

        internal enum E_FORM
        {
            NormallyOpen = 0,
            NormallyClosed = 1
        }

        internal enum E_TEST_STATE
        {
            E_NOT_STARTED = 0,
            E_INIT = 1,
            E_WAITING_FOR_OPEN = 2,
            E_WAITING_FOR_CLOSE = 3,
            E_REPEAT_CYCLE = 4,
            E_FINISHED = 5,
        }

        internal enum E_TEST_TYPE
        {
            Custom = 0,
            FCINTF = 1,
            Legacy = 2,
        }

        internal enum E_TRIP_DIRECTION
        {
            Rising = 0,
            Falling = 1,
        }

        /// <summary>
        /// One cycle's outcome; each numeric value has a matching preformatted string, and Clear
        /// resets every field to zero, empty or NONE.
        /// </summary>
        internal struct TestResults
        {
            internal E_DOC_RESULT_TYPE InitialStateResult;
            internal double ActuateValue;
            internal string ActuatedAtStr;
            internal double ActuateError;
            internal string ActuateErrorStr;
            internal E_DOC_RESULT_TYPE ActuateResult;
            internal double DeActuateValue;
            internal string DeActuatedAtStr;
            internal double DeActuateError;
            internal string DeActuateErrorStr;
            internal E_DOC_RESULT_TYPE DeActuateResult;
            internal double HysteresisValue;
            internal string HysteresisStr;
            internal double HysteresisError;
            internal string HysteresisErrorStr;
            internal E_DOC_RESULT_TYPE HysteresisResult;
        }

        /// <summary>
        /// Length of Results, so every cycle index passed to the getters and setters, and every
        /// index reached through Repeat, must stay below 10.
        /// </summary>
        internal const int MAX_REPEAT_COUNT = 10;

        /// <summary>
        /// Written by Configure and SetRamp; only the Custom overload sets nonzero adjust bands and
        /// a repeat count other than 1, and the FCINTF overload sets no reset point or tolerance.
        /// </summary>
        internal struct TestSpec
        {
            internal E_TEST_TYPE TestType;
            internal double ActuatePoint;
            internal double ActuateTol;
            internal double DeActuatePoint;
            internal double DeActuateTol;
            internal double Hysteresis;
            internal double HysteresisTol;
            internal bool TestReset;
            internal E_FORM Form;
            internal E_CONTACT_TYPE ContactType;
            internal E_TRIP_DIRECTION TripDirection;
            internal double WetContactVoltage;
            internal int RepeatCount;
            internal double TripTolAdjust;
            internal double ResetTolAdjust;
            internal double RampStart;
            internal double RampStop;
        }

        /// <summary>
        /// Starts at E_INIT, but Clear, called by every Configure overload, moves it to
        /// E_NOT_STARTED, where CheckSwitchActData does nothing until Start is called.
        /// </summary>
        private E_TEST_STATE m_CurrState = E_TEST_STATE.E_INIT;
        /// <summary>
        /// Index into Results for the cycle in progress; the parameterless getters,
        /// SetResultStrings and all scoring read it.
        /// </summary>
        private int m_iCurrentCycle;
        private string m_CycleStr = string.Empty;
        internal TestSpec Setup;
        /// <summary>
        /// One slot per cycle; the array is allocated once and Clear reuses it.
        /// </summary>
        internal TestResults[] Results = new TestResults[MAX_REPEAT_COUNT];
        internal string m_RampStr = string.Empty;
        private string m_FmtStr = string.Empty;

        public E_TEST_STATE GetTestState()
        {
            return m_CurrState;
        }

        /// <summary>
        /// Builds a pattern with nDp zeros after the point, so 3 gives "0.000" and 1.23456 formats
        /// as 1.235; a negative nDp leaves the current pattern in place.
        /// </summary>
        internal void SetFormat(int nDp)
        {
            if (nDp >= 0)
            {
                m_FmtStr = "0." + new string('0', nDp);
            }
        }

        /// <summary>
        /// Rewinds only the cycle index; unlike Clear and Start, it leaves the state and the stored
        /// results as they are.
        /// </summary>
        public void Initialise()
        {
            m_iCurrentCycle = 0;
        }

        /// <summary>
        /// Initial state and trip must both be PASS, while reset and hysteresis pass unless they
        /// are FAIL, so NONE or ADJUST there is accepted but an ADJUST trip fails overall. A cycle
        /// whose InitialStateTest was never run keeps NONE and so reports FAIL.
        /// </summary>
        public E_DOC_RESULT_TYPE GetTestResult(int index)
        {
            E_DOC_RESULT_TYPE res = E_DOC_RESULT_TYPE.FAIL;


            if (Results[index].InitialStateResult == E_DOC_RESULT_TYPE.PASS
                && Results[index].ActuateResult == E_DOC_RESULT_TYPE.PASS
                && Results[index].DeActuateResult != E_DOC_RESULT_TYPE.FAIL
                && Results[index].HysteresisResult != E_DOC_RESULT_TYPE.FAIL)
            {
                res = E_DOC_RESULT_TYPE.PASS;
            }

            return res;
        }

        internal string GetActuateErrorStr(int index)
        {
            return Results[index].ActuateErrorStr;
        }

        internal string GetDeActuateErrorStr(int index)
        {
            return Results[index].DeActuateErrorStr;
        }

        /// <summary>
        /// Parameterless getters read the current cycle's slot; the indexed overloads read any slot
        /// below MAX_REPEAT_COUNT.
        /// </summary>
        internal string GetActuatedAtStr()
        {
            return GetActuatedAtStr(m_iCurrentCycle);
        }
        internal string GetActuatedAtStr(int index)
        {
            return Results[index].ActuatedAtStr;
        }

        internal string GetDeActuatedAtStr()
        {
            return GetDeActuatedAtStr(m_iCurrentCycle);
        }
        internal string GetDeActuatedAtStr(int index)
        {
            return Results[index].DeActuatedAtStr;
        }

        internal string GetHysteresisStr()
        {
            return GetHysteresisStr(m_iCurrentCycle);
        }
        internal string GetHysteresisStr(int index)
        {
            return Results[index].HysteresisStr;
        }

        internal string GetHysteresisErrorStr(int index)
        {
            return Results[index].HysteresisErrorStr;
        }

        internal E_DOC_RESULT_TYPE GetInitialStateResult()
        {
            return GetInitialStateResult(m_iCurrentCycle);
        }
        internal E_DOC_RESULT_TYPE GetInitialStateResult(int index)
        {
            return Results[index].InitialStateResult;
        }

        internal E_DOC_RESULT_TYPE GetActuateResult()
        {
            return GetActuateResult(m_iCurrentCycle);
        }
        internal E_DOC_RESULT_TYPE GetActuateResult(int index)
        {
            return Results[index].ActuateResult;
        }

        internal E_DOC_RESULT_TYPE GetDeActuateResult()
        {
            return GetDeActuateResult(m_iCurrentCycle);
        }
        internal E_DOC_RESULT_TYPE GetDeActuateResult(int index)
        {
            return Results[index].DeActuateResult;
        }

        internal E_DOC_RESULT_TYPE GetHysteresisResult()
        {
            return GetHysteresisResult(m_iCurrentCycle);
        }
        internal E_DOC_RESULT_TYPE GetHysteresisResult(int index)
        {
            return Results[index].HysteresisResult;
        }

        /// <summary>
        /// Setters write one field of the given slot directly, bypassing scoring, so a verdict set
        /// here is not checked against the stored value or error.
        /// </summary>
        internal void SetActuateErrorStr(int index, string str)
        {
            Results[index].ActuateErrorStr = str;
        }

        internal void SetDeActuateErrorStr(int index, string str)
        {
            Results[index].DeActuateErrorStr = str;
        }

        internal void SetActuatedAtStr(int index, string str)
        {
            Results[index].ActuatedAtStr = str;
        }

        internal void SetDeActuatedAtStr(int index, string str)
        {
            Results[index].DeActuatedAtStr = str;
        }

        internal void SetHysteresisStr(int index, string str)
        {
            Results[index].HysteresisStr = str;
        }

        internal void SetHysteresisErrorStr(int index, string str)
        {
            Results[index].HysteresisErrorStr = str;
        }

        internal void SetInitialStateResult(int index, E_DOC_RESULT_TYPE res)
        {
            Results[index].InitialStateResult = res;
        }

        internal void SetActuateResult(int index, E_DOC_RESULT_TYPE res)
        {
            Results[index].ActuateResult = res;
        }

        internal void SetDeActuateResult(int index, E_DOC_RESULT_TYPE res)
        {
            Results[index].DeActuateResult = res;
        }

        internal void SetHysteresisResult(int index, E_DOC_RESULT_TYPE res)
        {
            Results[index].HysteresisResult = res;
        }

        /// <summary>
        /// Writes the three display strings of the current cycle without touching its numeric
        /// values or verdicts.
        /// </summary>
        internal void SetResultStrings(string openedAt, string closedAt, string hyst)
        {
            Results[m_iCurrentCycle].ActuatedAtStr = openedAt;
            Results[m_iCurrentCycle].DeActuatedAtStr = closedAt;
            Results[m_iCurrentCycle].HysteresisStr = hyst;
        }

        /// <summary>
        /// Resets every Results slot and the cycle bookkeeping but leaves Setup and the format
        /// pattern alone, so earlier Configure and SetFormat values carry over.
        /// </summary>
        internal void Clear()
        {
            for (int i = 0; i < MAX_REPEAT_COUNT; i++)
            {
                Results[i].InitialStateResult = E_DOC_RESULT_TYPE.NONE;
                Results[i].ActuateValue = 0.0;
                Results[i].ActuatedAtStr = string.Empty;
                Results[i].ActuateError = 0.0;
                Results[i].ActuateErrorStr = string.Empty;
                Results[i].ActuateResult = E_DOC_RESULT_TYPE.NONE;
                Results[i].DeActuateValue = 0.0;
                Results[i].DeActuatedAtStr = string.Empty;
                Results[i].DeActuateError = 0.0;
                Results[i].DeActuateErrorStr = string.Empty;
                Results[i].DeActuateResult = E_DOC_RESULT_TYPE.NONE;
                Results[i].HysteresisValue = 0.0;
                Results[i].HysteresisStr = string.Empty;
                Results[i].HysteresisError = 0.0;
                Results[i].HysteresisErrorStr = string.Empty;
                Results[i].HysteresisResult = E_DOC_RESULT_TYPE.NONE;
            }

            m_CurrState = E_TEST_STATE.E_NOT_STARTED;
            m_iCurrentCycle = 0;
            m_CycleStr = string.Empty;
        }

        /// <summary>
        /// E_INIT makes the next CheckSwitchActData call choose which transition to wait for;
        /// results already stored are kept.
        /// </summary>
        internal void Start()
        {
            m_CurrState = E_TEST_STATE.E_INIT;
            m_iCurrentCycle = 0;
        }

        /// <summary>
        /// Needed to leave E_REPEAT_CYCLE, which CheckSwitchActData ignores; it moves to the next
        /// slot and restarts at E_INIT, and the slot keeps its old contents until scoring
        /// overwrites them.
        /// </summary>
        internal void Repeat()
        {
            ++m_iCurrentCycle;
            m_CurrState = E_TEST_STATE.E_INIT;
        }

        /// <summary>
        /// Advances the machine by one sample. The E_INIT call ignores the flags and only picks the
        /// first transition: a normally closed switch waits to open, and a normally open one waits
        /// to close. In a waiting state the matching flag triggers scoring with its value, which
        /// may lead to waiting for the reverse transition or to E_FINISHED.
        /// </summary>
        internal bool CheckSwitchActData(bool bOpenSeen, double openedAt, bool bCloseSeen, double closedAt)
        {
            switch (m_CurrState)
            {
                case E_TEST_STATE.E_INIT:
                    {
                        if (Setup.Form == E_FORM.NormallyClosed)
                        {
                            m_CurrState = E_TEST_STATE.E_WAITING_FOR_OPEN;
                        }
                        else
                        {
                            m_CurrState = E_TEST_STATE.E_WAITING_FOR_CLOSE;
                        }
                        break;
                    }

                case E_TEST_STATE.E_WAITING_FOR_OPEN:
                    {
                        if (true == bOpenSeen)
                        {
                            SwitchOpenedEvent(openedAt);
                        }
                        break;
                    }

                case E_TEST_STATE.E_WAITING_FOR_CLOSE:
                    {
                        if (true == bCloseSeen)
                        {
                            SwitchClosedEvent(closedAt);
                        }
                        break;
                    }

                case E_TEST_STATE.E_NOT_STARTED:
                default:
                    {
                        break;
                    }
            }

            // With RepeatCount 3, cycle index 0 gives 1 < 3 and repeats, while index 2 gives 3 <
            // 3, false, and stays finished, so the method returns true only after the last cycle.
            if ((m_CurrState == E_TEST_STATE.E_FINISHED) && ((m_iCurrentCycle + 1) < Setup.RepeatCount))
            {
                m_CurrState = E_TEST_STATE.E_REPEAT_CYCLE;
            }

            // Rebuilt on every call from the translated label and a one-based counter, for example
            // "label 1/3" during the first of three cycles.
            m_CycleStr = string.Format(DInstrument.Translate("ID_DOC_TEST_CYCLE") + " {0:D}/{1:D}", m_iCurrentCycle + 1, Setup.RepeatCount);


            return (m_CurrState == E_TEST_STATE.E_FINISHED);
        }

        /// <summary>
        /// An opening is the trip of a normally closed switch, after which the test waits for the
        /// reclose only if TestReset is set. For a normally open switch it is the reset, so
        /// hysteresis is computed and the cycle ends.
        /// </summary>
        private void SwitchOpenedEvent(double openedAt)
        {
            CalculateSwitchResult(Setup.Form, true, openedAt);

            if (Setup.Form == E_FORM.NormallyClosed)
            {
                if (Setup.TestReset == true)
                {
                    m_CurrState = E_TEST_STATE.E_WAITING_FOR_CLOSE;
                }
                else
                {
                    m_CurrState = E_TEST_STATE.E_FINISHED;
                }
            }
            else
            {
                DetermineHysteresis();
                m_CurrState = E_TEST_STATE.E_FINISHED;
            }
        }

        /// <summary>
        /// Mirrors SwitchOpenedEvent for a closing, which is the trip of a normally open switch or
        /// the reset of a normally closed one.
        /// </summary>
        private void SwitchClosedEvent(double closedAt)
        {
            CalculateSwitchResult(Setup.Form, false, closedAt);

            if (Setup.Form == E_FORM.NormallyOpen)
            {
                if (Setup.TestReset == true)
                {
                    m_CurrState = E_TEST_STATE.E_WAITING_FOR_OPEN;
                }
                else
                {
                    m_CurrState = E_TEST_STATE.E_FINISHED;
                }
            }
            else
            {
                DetermineHysteresis();
                m_CurrState = E_TEST_STATE.E_FINISHED;
            }
        }

        /// <summary>
        /// Runs only after a reset, so both stored values belong to the current cycle. Example:
        /// trip 10.2 and reset 9.0 give 1.2; with Setup.Hysteresis 1.0 and HysteresisTol 0.5, the
        /// error of 0.2 is below the tolerance and passes.
        /// </summary>
        private void DetermineHysteresis()
        {
            // Any exception is swallowed, so the fields written before it keep their values, and
            // the caller still sets E_FINISHED.
            try
            {
                double dHysteresis = Math.Abs(Results[m_iCurrentCycle].ActuateValue - Results[m_iCurrentCycle].DeActuateValue);
                Results[m_iCurrentCycle].HysteresisValue = dHysteresis;
                Results[m_iCurrentCycle].HysteresisStr = dHysteresis.ToString(m_FmtStr);

                // Only FCINTF tests score hysteresis, and only while the verdict is still NONE;
                // legacy and custom tests, and an FCINTF cycle whose verdict is already set, get
                // NONE.
                if (Setup.TestType == E_TEST_TYPE.FCINTF &&
                    Results[m_iCurrentCycle].HysteresisResult == E_DOC_RESULT_TYPE.NONE)
                {
                    double herr = Math.Abs(dHysteresis - Setup.Hysteresis);
                    Results[m_iCurrentCycle].HysteresisError = herr;
                    Results[m_iCurrentCycle].HysteresisErrorStr = herr.ToString(m_FmtStr);

                    // The comparison is strict, so an error equal to HysteresisTol fails, whereas
                    // the trip and reset checks pass an error equal to their tolerance.
                    if (herr < Setup.HysteresisTol)
                    {
                        Results[m_iCurrentCycle].HysteresisResult = E_DOC_RESULT_TYPE.PASS;
                    }
                    else
                    {
                        Results[m_iCurrentCycle].HysteresisResult = E_DOC_RESULT_TYPE.FAIL;
                    }
                }
                else
                {
                    Results[m_iCurrentCycle].HysteresisResult = E_DOC_RESULT_TYPE.NONE;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scores the trip when the switch leaves its normal state (a normally closed switch
        /// opening or a normally open one closing) and the reset otherwise. Exceptions are
        /// swallowed, so a failure leaves the cycle partly filled while the caller's state change
        /// still happens.
        /// </summary>
        private void CalculateSwitchResult(E_FORM eForm, bool bOpened, double val)
        {
            try
            {
                if (((eForm == E_FORM.NormallyClosed) && (bOpened == true)) ||
                    ((eForm == E_FORM.NormallyOpen) && (bOpened == false)))
                {
                    Results[m_iCurrentCycle].ActuateValue = val;
                    // The error is signed (value minus set point), and only its magnitude is
                    // compared with the bands.
                    double actuateErr = val - Setup.ActuatePoint;
                    Results[m_iCurrentCycle].ActuateError = actuateErr;

                    // A zero adjust band means plain pass or fail. Otherwise the band splits the
                    // tolerance: with ActuatePoint 10, ActuateTol 0.5 and TripTolAdjust 0.2, a
                    // trip at 10.1 passes, at 10.3 gives ADJUST and at 10.6 fails.
                    if (Setup.TripTolAdjust == 0.0)
                    {
                        if (Math.Abs(actuateErr) > Setup.ActuateTol)
                        {
                            Results[m_iCurrentCycle].ActuateResult = E_DOC_RESULT_TYPE.FAIL;
                        }
                        else
                        {
                            Results[m_iCurrentCycle].ActuateResult = E_DOC_RESULT_TYPE.PASS;
                        }
                    }
                    else
                    {
                        if (Math.Abs(actuateErr) > Setup.ActuateTol)
                        {
                            Results[m_iCurrentCycle].ActuateResult = E_DOC_RESULT_TYPE.FAIL;
                        }
                        else if (Math.Abs(actuateErr) <= Setup.TripTolAdjust)
                        {
                            Results[m_iCurrentCycle].ActuateResult = E_DOC_RESULT_TYPE.PASS;
                        }
                        else
                        {
                            Results[m_iCurrentCycle].ActuateResult = E_DOC_RESULT_TYPE.ADJUST;
                        }
                    }

                    Results[m_iCurrentCycle].ActuatedAtStr = Results[m_iCurrentCycle].ActuateValue.ToString(m_FmtStr);
                    Results[m_iCurrentCycle].ActuateErrorStr = Results[m_iCurrentCycle].ActuateError.ToString(m_FmtStr);
                }
                else
                {
                    // Without TestReset, the reset value, string and verdict keep their cleared
                    // values.
                    if (Setup.TestReset == true)
                    {
                        Results[m_iCurrentCycle].DeActuateValue = val;
                        Results[m_iCurrentCycle].DeActuatedAtStr = Results[m_iCurrentCycle].DeActuateValue.ToString(m_FmtStr);

                        // FCINTF records the reset value but scores no reset error, so
                        // DeActuateError and its string stay cleared and the hysteresis check
                        // follows instead.
                        if (Setup.TestType == E_TEST_TYPE.FCINTF)
                        {
                            Results[m_iCurrentCycle].DeActuateResult = E_DOC_RESULT_TYPE.NONE;
                        }
                        else
                        {
                            double deActuateErr = val - Setup.DeActuatePoint;
                            Results[m_iCurrentCycle].DeActuateError = deActuateErr;

                            // Uses the same banding as the trip check, with DeActuatePoint,
                            // DeActuateTol and ResetTolAdjust.
                            if (Setup.ResetTolAdjust == 0.0)
                            {
                                if (Math.Abs(deActuateErr) > Setup.DeActuateTol)
                                {
                                    Results[m_iCurrentCycle].DeActuateResult = E_DOC_RESULT_TYPE.FAIL;
                                }
                                else
                                {
                                    Results[m_iCurrentCycle].DeActuateResult = E_DOC_RESULT_TYPE.PASS;
                                }
                            }
                            else
                            {
                                if (Math.Abs(deActuateErr) > Setup.DeActuateTol)
                                {
                                    Results[m_iCurrentCycle].DeActuateResult = E_DOC_RESULT_TYPE.FAIL;
                                }
                                else if (Math.Abs(deActuateErr) <= Setup.ResetTolAdjust)
                                {
                                    Results[m_iCurrentCycle].DeActuateResult = E_DOC_RESULT_TYPE.PASS;
                                }
                                else
                                {
                                    Results[m_iCurrentCycle].DeActuateResult = E_DOC_RESULT_TYPE.ADJUST;
                                }
                            }

                            Results[m_iCurrentCycle].DeActuateErrorStr = Results[m_iCurrentCycle].DeActuateError.ToString(m_FmtStr);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Legacy setup: the trip tolerance also serves the reset, the expected hysteresis is the
        /// gap between the set points (trip 10 and reset 8 give 2), the reset is always tested and
        /// one cycle runs.
        /// </summary>
        internal void Configure(string cmdStr, int ch,
            double dTripSetPoint, double dTripTolerance,
            double dResetSetPoint,
            double dHysteresisTol,
            E_FORM eForm, E_CONTACT_TYPE eContactType, E_TRIP_DIRECTION eTripDirection)
        {
            Clear();

            Setup.TestType = E_TEST_TYPE.Legacy;
            Setup.ActuatePoint = dTripSetPoint;
            Setup.ActuateTol = dTripTolerance;
            Setup.DeActuatePoint = dResetSetPoint;
            Setup.DeActuateTol = dTripTolerance;
            Setup.Hysteresis = Math.Abs(dTripSetPoint - dResetSetPoint);
            Setup.HysteresisTol = dHysteresisTol;
            Setup.TestReset = true;
            Setup.Form = eForm;
            Setup.ContactType = eContactType;
            Setup.TripDirection = eTripDirection;
            Setup.WetContactVoltage = 0.0;
            Setup.RepeatCount = 1;
            Setup.TripTolAdjust = 0.0;
            Setup.ResetTolAdjust = 0.0;
        }

        /// <summary>
        /// FCINTF setup: hysteresis and its tolerance are given directly and the reset is optional;
        /// DeActuatePoint and DeActuateTol keep earlier values, since Clear does not reset Setup.
        /// </summary>
        internal void Configure(string cmdStr, int ch,
            double dTripSetPoint, double dTripTolerance,
            double dHysteresis, double dHysteresisTol,
            bool bTestReset,
            E_FORM eForm, E_CONTACT_TYPE eContactType, E_TRIP_DIRECTION eTripDirection,
            double dWetContactVoltage)
        {
            Clear();

            Setup.TestType = E_TEST_TYPE.FCINTF;
            Setup.ActuatePoint = dTripSetPoint;
            Setup.ActuateTol = dTripTolerance;
            Setup.Hysteresis = dHysteresis;
            Setup.HysteresisTol = dHysteresisTol;
            Setup.TestReset = bTestReset;
            Setup.Form = eForm;
            Setup.ContactType = eContactType;
            Setup.TripDirection = eTripDirection;
            Setup.WetContactVoltage = dWetContactVoltage;
            Setup.RepeatCount = 1;
            Setup.TripTolAdjust = 0.0;
            Setup.ResetTolAdjust = 0.0;
        }

        /// <summary>
        /// Custom setup with its own reset tolerance, repeat count and adjust bands; the contact
        /// type is forced to Dry, and Hysteresis, HysteresisTol and WetContactVoltage keep whatever
        /// an earlier call left.
        /// </summary>
        internal void Configure(string cmdStr, int ch,
            double dTripSetPoint, double dTripTolerance,
            double dResetSetPoint, double dResetTolerance,
            int iRepeatCount,
            E_FORM eForm,
            E_TRIP_DIRECTION eTripDirection,
            double dTripTolAdjust, double dResetTolAdjust)
        {
            Clear();

            Setup.TestType = E_TEST_TYPE.Custom;
            Setup.ActuatePoint = dTripSetPoint;
            Setup.ActuateTol = dTripTolerance;
            Setup.DeActuatePoint = dResetSetPoint;
            Setup.DeActuateTol = dResetTolerance;
            Setup.TestReset = true;
            Setup.Form = eForm;
            Setup.ContactType = E_CONTACT_TYPE.Dry;
            Setup.TripDirection = eTripDirection;
            Setup.RepeatCount = iRepeatCount;
            Setup.TripTolAdjust = dTripTolAdjust;
            Setup.ResetTolAdjust = dResetTolAdjust;
        }

        /// <summary>
        /// The label runs start-stop-start in fixed-point format with the culture's default decimal
        /// count, so 0 and 20 give " 0.00-20.00-0.00" where that count is two.
        /// </summary>
        internal void SetRamp(double dStart, double dStop)
        {
            this.Setup.RampStart = dStart;
            this.Setup.RampStop = dStop;

            this.m_RampStr = string.Format(" {0:f}-{1:f}-{0:f}", dStart, dStop);
        }

        /// <summary>
        /// A pass needs the switch in its normal state before the ramp: closed if normally closed,
        /// open if normally open. GetTestResult requires this PASS for the cycle to pass.
        /// </summary>
        internal void InitialStateTest(bool bOpen)
        {
            if ((Setup.Form == E_FORM.NormallyClosed) && (bOpen == false))
            {
                Results[m_iCurrentCycle].InitialStateResult = E_DOC_RESULT_TYPE.PASS;
            }
            else if ((Setup.Form == E_FORM.NormallyOpen) && (bOpen == true))
            {
                Results[m_iCurrentCycle].InitialStateResult = E_DOC_RESULT_TYPE.PASS;
            }
            else
            {
                Results[m_iCurrentCycle].InitialStateResult = E_DOC_RESULT_TYPE.FAIL;
            }
        }

        internal int GetCurrentCycle()
        {
            return m_iCurrentCycle;
        }

        /// <summary>
        /// Returns the configured RepeatCount, which is 1 for legacy and FCINTF setups.
        /// </summary>
        internal int GetNumCycles()
        {
            return Setup.RepeatCount;
        }

        internal string GetCycleString()
        {
            return m_CycleStr;
        }
    }
}
