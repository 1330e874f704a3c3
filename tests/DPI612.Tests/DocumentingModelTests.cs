/*
 * Exercises the documenting model without the program fixture, building fresh objects in each test
 * so no state is shared. Channels map an input range onto a reference range and grade the error as
 * PASS, ADJUST or FAIL against a tolerance and an adjust band. Switch data records trip and reset
 * points for a cycle and grades them. A procedure file combines the graded channel results, and
 * procedure command lines are split into typed parameters.
 */
using Welvirix.Doc;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// The documenting model: error calculation and verdicts of a channel, switch test verdicts, procedure lines.
    /// </summary>
    public class DocumentingModelTests
    {
        /// <summary>
        /// Builds a 4–20 mA input over a 0–10 reference, with the error taken as a percent of span,
        /// and sets the adjust band on the field after Configure.
        /// </summary>
        private static DocChanData Channel(double dTolerance, double dAdjust)
        {
            DocChanData chan = new DocChanData();
            chan.Configure(4.0, 20.0, 0.0, 10.0, E_DOC_CALC_TYPE.PERCENT_SPAN, E_DOC_LIN_TYPE.LINEAR, dTolerance);
            chan.m_ToleranceAdjust = dAdjust;
            return chan;
        }

        [Fact]
        public void ErrorOfSpanGivesPassAdjustAndFail()
        {
            DocChanData chan = Channel(1.0, 0.5);
            chan.m_LastRdg = 12.0 + 0.04;       // 0.25 % of the 16 mA span
            // Reference 5.0 is half of 0–10, so the expected reading is 4 + 16 × 0.5 = 12 mA, and
            // the 0.04 mA excess is 0.04 / 16 = 0.25 %.
            chan.CalcErrors(5.0);
            Assert.Equal(0.25, chan.m_ErrValue, 6);
            Assert.Equal(E_DOC_RESULT_TYPE.PASS, chan.m_CalcResult);

            // 0.12 / 16 = 0.75 %, which is above the 0.5 band and below the 1.0 tolerance.
            chan.m_LastRdg = 12.0 + 0.12;       // 0.75 %: inside the tolerance, outside the adjust band
            chan.CalcErrors(5.0);
            Assert.Equal(E_DOC_RESULT_TYPE.ADJUST, chan.m_CalcResult);

            // -0.32 / 16 = -2 %: the error keeps its sign and its size is beyond the 1 %
            // tolerance.
            chan.m_LastRdg = 12.0 - 0.32;       // -2 %
            chan.CalcErrors(5.0);
            Assert.Equal(-2.0, chan.m_ErrValue, 6);
            Assert.Equal(E_DOC_RESULT_TYPE.FAIL, chan.m_CalcResult);
        }

        [Fact]
        public void WithoutAdjustBandOnlyPassOrFail()
        {
            DocChanData chan = Channel(1.0, 0.0);
            // The same 0.75 % reading that gave ADJUST above passes here, because with a zero band
            // only the tolerance is applied.
            chan.m_LastRdg = 12.12;
            chan.CalcErrors(5.0);
            Assert.Equal(E_DOC_RESULT_TYPE.PASS, chan.m_CalcResult);
        }

        [Fact]
        public void RootErrorOfReading()
        {
            DocChanData chan = new DocChanData();
            chan.Configure(4.0, 20.0, 0.0, 100.0, E_DOC_CALC_TYPE.PERCENT_RDG, E_DOC_LIN_TYPE.ROOT, 1.0);
            // Reference 25 of 0–100 is 0.25, so its root 0.5 gives 4 + 16 × 0.5 = 12 mA, exactly
            // the reading.
            chan.m_LastRdg = 12.0;               // sqrt(25 %) of the span: exact
            chan.CalcErrors(25.0);
            Assert.Equal(0.0, chan.m_ErrValue, 6);
            Assert.Equal(E_DOC_RESULT_TYPE.PASS, chan.m_CalcResult);
        }

        [Fact]
        public void SwitchTestVerdicts()
        {
            DocSwitchData sw = new DocSwitchData();
            sw.Configure("TT", 1, 10.0, 0.5, 8.0, 0.5, 1, DocSwitchData.E_FORM.NormallyOpen,
                DocSwitchData.E_TRIP_DIRECTION.Rising, 0.2, 0.0);
            sw.InitialStateTest(true);
            Assert.Equal(E_DOC_RESULT_TYPE.PASS, sw.GetInitialStateResult());
            sw.Start();
            // With neither a trip nor a reset reported, the cycle is not complete.
            Assert.False(sw.CheckSwitchActData(false, 0.0, false, 0.0));
            // A trip at 10.3 is recorded, but the call still returns false because no reset has
            // been seen.
            Assert.False(sw.CheckSwitchActData(false, 0.0, true, 10.3));
            Assert.Equal(E_DOC_RESULT_TYPE.ADJUST, sw.GetActuateResult());
            // The reset at 8.8 completes the cycle, and the hysteresis is 10.3 − 8.8 = 1.5.
            Assert.True(sw.CheckSwitchActData(true, 8.8, false, 0.0));
            Assert.Equal(E_DOC_RESULT_TYPE.FAIL, sw.GetDeActuateResult(0));
            Assert.Equal(1.5, sw.Results[0].HysteresisValue, 6);
            // A one-cycle result set holds a copy of the switch's first cycle, and its overall
            // grade is taken over the cycles it holds.
            DocSwitchTestResult cycles = new DocSwitchTestResult();
            cycles.SetNumRepeatCycles(1);
            cycles.Results[0] = sw.Results[0];
            Assert.Equal(E_DOC_RESULT_TYPE.FAIL, cycles.GetResult());    // a failed reset outweighs the adjusted trip
        }

        [Fact]
        public void AProcedureFailsWhenAnyChannelFails()
        {
            DuciProcFile proc = new DuciProcFile(3);
            proc.m_ResultState = E_DOC_RESULT_STATE.AS_FOUND;
            E_DOC_RESULT_TYPE[] points = { E_DOC_RESULT_TYPE.FAIL, E_DOC_RESULT_TYPE.PASS };
            for (int i = 0; i < points.Length; i++)
            {
                proc.m_Results[i].m_bInUse = true;
                proc.m_Results[i].AddTestPointResult(E_DOC_RESULT_STATE.AS_FOUND, 5.0, 12.0, 0.0,
                    E_DOC_CALC_TYPE.PERCENT_SPAN, points[i], 5.0, 0.0);
            }
            // CheckProcResults combines the channel results that GetResult reports.
            proc.CheckProcResults();
            Assert.Equal(E_DOC_RESULT_TYPE.FAIL, proc.GetResult());    // the first channel failed, the second passed
        }

        [Fact]
        public void ProcedureLinesAreParsed()
        {
            // A TA line carries the channel number after "TA". Its fields are input low, high and
            // units, then reference low, high and units, two codes, the tolerance and the adjust
            // band. A return of 0 means all were read.
            DuciProcCmd ta = new DuciProcCmd("TA1=4,20,mA,0,10,bar,0,0,1.0,0.5");
            double inLo, inHi, refLo, refHi, tol, tolAdj;
            string inUnits, refUnits;
            E_DOC_CALC_TYPE calc;
            E_DOC_LIN_TYPE lin;
            Assert.Equal(0, ta.GetTaParams(out inLo, out inHi, out inUnits, out refLo, out refHi, out refUnits,
                out calc, out lin, out tol, out tolAdj));
            Assert.Equal(1, ta.m_ChanNum);
            Assert.Equal(20.0, inHi);
            Assert.Equal("bar", refUnits);
            Assert.Equal(0.5, tolAdj);

            // The text after '=' is split at the colon into the prompt and the entry.
            DuciProcCmd tn = new DuciProcCmd("TN2=Operator:Jo");
            Assert.Equal("Operator", tn.GetTnPrompt());
            Assert.Equal("Jo", tn.GetTnEntry());

            // The fields are the set point, the tolerance and a log flag, where 1 reads as true.
            DuciProcCmd tp = new DuciProcCmd("TP=2.5,0.1,1");
            double setPt, tpTol;
            bool bLog;
            tp.GetTpParams(out setPt, out tpTol, out bLog);
            Assert.Equal(2.5, setPt);
            Assert.True(bLog);
        }

        [Fact]
        public void BadProcedureLineIsRefused()
        {
            DuciProcCmd ta = new DuciProcCmd("TA1=4,20,mA");
            double d;
            string s;
            E_DOC_CALC_TYPE calc;
            E_DOC_LIN_TYPE lin;
            // Three fields are too few for a TA line, so it returns -2. A TP line asked for TA
            // parameters returns -1.
            Assert.Equal(-2, ta.GetTaParams(out d, out d, out s, out d, out d, out s, out calc, out lin, out d, out d));
            Assert.Equal(-1, new DuciProcCmd("TP=1,2,0").GetTaParams(out d, out d, out s, out d, out d, out s,
                out calc, out lin, out d, out d));
            // A line without '=' gives an empty command.
            Assert.Equal(string.Empty, new DuciProcCmd("X").m_Cmd);
        }
    }
}
