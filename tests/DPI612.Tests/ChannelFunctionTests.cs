/*
 * Checks the calibrator's channel windows as a user would change them: choosing functions, reading
 * the device, sourcing through the keypad and nudge buttons, ramps and defined steps, tare, alarm,
 * scaling, leak test and hold. Calls that may open a modal dialog or keypad go through p.Post, and
 * the test then answers or taps that dialog. Other calls go through p.Run, which returns a value
 * from the UI thread. The constructor waits for P1 to be connected, and Dispose puts back the
 * factory channel setup, because every test changes the shared GFormCalibrator.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleVel;
using NorleVel.Controls;
using NorleVel.FunctionViews;
using NorleVel.Setup;
using Welvirix;
using Welvirix.UI.Forms;
using Xunit;
using static DPI612.Tests.ProgramFixture;

namespace DPI612.Tests
{
    /// <summary>
    /// Channel functions on the calibrator's main screen: choosing a function, measure and source views,
    /// processes, utilities and hold, through the views as GFormCalibrator creates them.
    /// </summary>
    [Collection("Program")]
    public class ChannelFunctionTests : IDisposable
    {
        /// <summary>
        /// Function area indexes, cast to E_FUNCTION_AREA for the calibrator and passed as plain
        /// ints to DLL.
        /// </summary>
        private const int ELEC = 0;
        private const int P1 = 2;
        private const int IDOS = 4;
        private readonly ProgramFixture p;
        private readonly GFormCalibrator cal = Program.formCalibrator;
        /// <summary>
        /// Read once per test instance, because each xUnit test gets a new instance; Dispose writes
        /// it back after the hold test clears it.
        /// </summary>
        private readonly bool bHoldEnabled = DInstrument.HoldEnabled;

        public ChannelFunctionTests(ProgramFixture fixture)
        {
            p = fixture;
            Assert.True(p.WaitFor(() => cal.GetSensorConnected(E_FUNCTION_TYPE.FUNCTION_P1), 5000), "P1 is connected");
        }

        /// <summary>Puts back the windows of the factory setup for the other tests.</summary>
        public void Dispose()
        {
            p.Run(() =>
            {
                DInstrument.HoldEnabled = bHoldEnabled;
                if (DInstrument.HoldOn)
                {
                    // SetHold is private and is invoked by reflection, so hold is released without
                    // going through the footer button.
                    typeof(GFormCalibrator).GetMethod("SetHold", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cal, new object[] { false });
                }
                // The factory setup is mA measure on window 1, nothing on IDOS, and no processes
                // or utility on P1. ApplySettings then puts it into effect.
                cal.SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_MEASURE, true);
                cal.SetFunction(IDOS, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
                cal.SetTareState(P1, false);
                cal.SetAlarmState(P1, false);
                cal.SetScalingState(P1, false);
                cal.SetUtility(P1, E_UTILITY_TYPE.None);
                cal.ApplySettings();
            });
        }

        #region Helpers

        private static void Tap(Form form, int x, int y)
        {
            // Taps go to the first element panel among the form's direct controls; x and y are in
            // that panel's coordinates.
            Control c = form.Controls.OfType<Resco.UIElements.Controls.UIElementPanelControl>().First();
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            // OnMouseDown and OnMouseUp are protected, so they are invoked by reflection as one
            // press and release at the same point. This runs on the calling thread, so callers
            // wrap it in p.Run or p.Post.
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            down.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            up.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>Taps a point of a form on the UI thread without waiting (the tap may open a dialog).</summary>
        private void TapLater(Form form, int x, int y)
        {
            p.Post(() => Tap(form, x, y));
            p.Pump(500);
        }

        /// <summary>Types digits on the numeric keypad shown by the UI thread and presses OK.</summary>
        private void TypeOnKeypad(string sDigits)
        {
            // sDigits is expected to hold only digits.
            Form kp = Program.NumericKeypadNew;
            Assert.True(p.WaitFor(() => kp.Visible, 5000), "the keypad opens");
            foreach (char c in sDigits)
            {
                int i = "0123456789".IndexOf(c);
                // Rows 1 to 3 hold 7-9, 4-6 and 1-3, and 0 sits in column 1 of row 4. For '5': i =
                // 5, row = 3 - 4/3 = 2, col = 4 % 3 = 1, so the tap lands at (136, 275). For '0':
                // (136, 383).
                int row = (i == 0) ? 4 : 3 - (i - 1) / 3;
                int col = (i == 0) ? 1 : (i - 1) % 3;
                p.Run(() => Tap(kp, 46 + col * 90, 167 + row * 54));
            }
            // OK is tapped without waiting, because the value entered may bring up a range message
            // that the test must answer.
            TapLater(kp, 200, 455);
        }

        private FunctionView View(int iArea)
        {
            return p.Run(() => cal.GetFunctionView((E_FUNCTION_AREA)iArea));
        }

        private ChannelWindow Window(int iArea)
        {
            // Null when the area's function is FUNCTION_NULL.
            return p.Run(() => cal.GetFunctionView((E_FUNCTION_AREA)iArea).GetChannelWindow());
        }

        private void SetFunction(int iArea, E_FUNCTION_TYPE eFunction, E_IO_TYPE eDir)
        {
            p.Run(() => cal.SetFunction(iArea, eFunction, eDir, true));
            // A FUNCTION_NULL area has no channel window, so for that function the wait passes at
            // once.
            Assert.True(p.WaitFor(() => cal.GetFunctionView((E_FUNCTION_AREA)iArea).GetChannelWindow() != null
                || eFunction == E_FUNCTION_TYPE.FUNCTION_NULL, 5000));
        }

        /// <summary>Waits until the window shows the device's reading of its area.</summary>
        private bool ShowsDeviceReading(int iArea)
        {
            // The window is taken once, so a window that later replaces it is not what gets
            // checked.
            ChannelWindow cw = Window(iArea);
            return p.WaitFor(() =>
            {
                double d = 0;
                DLL.AmcGetReading(iArea, 0, ref d);
                // The reading is fetched anew on each check. The number must match within 1e-9 and
                // the text must equal the device value formatted with the window's own format
                // string, both in the same check.
                return Math.Abs(cw.GetMainReading() - d) < 1e-9 && cw.GetMainReadingString() == d.ToString(cw.GetFormatString());
            }, 5000);
        }

        #endregion

        [Fact]
        public void ChannelSettingsApplyRunsTheChosenFunctionAndKeepsItInTheSettingsFile()
        {
            // TaskSetupButtonFunction is private and opens the task settings form, so it is
            // invoked by reflection and posted.
            p.Post(() => typeof(GFormCalibrator).GetMethod("TaskSetupButtonFunction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cal, null));
            Assert.True(p.WaitFor(() => Program.formCalibratorTasks.Visible, 5000), "the task settings open");
            // The first tap opens the channel settings for window 1.
            TapLater(Program.formCalibratorTasks, 130, 110);
            Form ch = Program.ChannelSettingsForm;
            Assert.True(p.WaitFor(() => ch.Visible, 5000), "the channel settings open");
            TapLater(ch, 130, 124);   // DIRECTION
            TapLater(ch, 130, 152);   // Source
            TapLater(ch, 130, 180);   // FUNCTION
            TapLater(ch, 130, 215);   // the source current function
            TapLater(ch, 200, 455);   // OK
            TapLater(Program.formCalibratorTasks, 200, 455);   // OK
            Assert.True(p.WaitFor(() => !Program.formCalibratorTasks.Visible, 5000));

            Assert.IsType<SourceMAFunctionView>(View(ELEC));
            Assert.Equal("mA", p.Run(() => Window(ELEC).Units));
            Assert.Equal(p.Run(() => View(ELEC).GetDescription()), p.Run(() => Window(ELEC).Caption));
            Assert.True(ShowsDeviceReading(ELEC));
            // A new DSettingsFunction reads the settings back, showing that the choice made
            // through the form was saved.
            DSettingsFunction restarted = new DSettingsFunction();
            E_FUNCTION_TYPE eFunction;
            E_IO_TYPE eDir;
            restarted.GetSelectedFunction(ELEC, out eFunction);
            restarted.GetFunctionDir(ELEC, out eDir);
            Assert.Equal(E_FUNCTION_TYPE.FUNCTION_MA, eFunction);
            Assert.Equal(E_IO_TYPE.IO_SOURCE, eDir);
        }

        [Fact]
        public void EveryMeasureViewShowsTheDeviceReadingInItsUnits()
        {
            // IDOS must be reported as connected before the IDOS functions can be set.
            AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
            Assert.True(p.WaitFor(() => cal.GetIdosConnected(), 5000));
            // Each entry is an area, a measure function for it, and the units its window must
            // show.
            var views = new[]
            {
                Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, "mA"), Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_MA_24V, "mA"),
                Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_VOLTS, "V"), Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_VOLTS_10V, "V"),
                Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_VOLTS_24V, "V"), Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_MV, "mV"),
                Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_MV_10V, "mV"), Tuple.Create(ELEC, E_FUNCTION_TYPE.FUNCTION_MV_24V, "mV"),
                Tuple.Create(P1, E_FUNCTION_TYPE.FUNCTION_P1, "mbar"), Tuple.Create(IDOS, E_FUNCTION_TYPE.FUNCTION_IDOS, "mbar"),
                Tuple.Create(IDOS, E_FUNCTION_TYPE.FUNCTION_P1IDOS, "mbar"),
            };
            foreach (var v in views)
            {
                SetFunction(v.Item1, v.Item2, E_IO_TYPE.IO_MEASURE);
                Assert.Equal(v.Item2, View(v.Item1).GetFunctionType());
                Assert.Equal(v.Item3, p.Run(() => Window(v.Item1).Units));
                Assert.True(ShowsDeviceReading(v.Item1), v.Item2 + " shows the device reading");
            }

            // IDOS is cleared and disconnected again, so later tests start with only P1 connected.
            SetFunction(IDOS, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE);
            Assert.Null(Window(IDOS));
            AmcStubSendEvent("WM_MESG_SENSOR_DISCONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
            Assert.True(p.WaitFor(() => !cal.GetIdosConnected(), 5000));

            // The observed function takes its value from the keypad rather than the device.
            SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_OBSERVED1, E_IO_TYPE.IO_SOURCE);
            ChannelWindow cw = Window(ELEC);
            p.Post(() => cw.MainReadingTouchFunction());
            TypeOnKeypad("42");
            Assert.True(p.WaitFor(() => cw.GetMainReading() == 42, 5000), "the observed window shows the typed value");
        }

        [Fact]
        public void TheSourceOutputFollowsTheKeypadAndTheNudgeButtons()
        {
            SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_SOURCE);
            // Nudge makes Button2 step the output up and Button1 step it down, by 1 mA here: 12
            // goes to 13, then back to 12.
            p.Run(() => cal.SetSourceProcessType(ELEC, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE));
            ChannelWindow cw = Window(ELEC);
            p.Post(() => cw.MainReadingTouchFunction());
            TypeOnKeypad("12");
            Assert.True(p.WaitFor(() => cw.GetMainReading() == 12, 5000), "the reading follows the output set");
            p.Run(() => cw.Button2.PerformClick());
            Assert.True(p.WaitFor(() => cw.GetMainReading() == 13, 5000), "nudge up by the 1 mA step");
            p.Run(() => cw.Button1.PerformClick());
            Assert.True(p.WaitFor(() => cw.GetMainReading() == 12, 5000), "nudge down");
        }

        [Fact]
        public void AnOutputOutsideTheRangeIsRefused()
        {
            SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_SOURCE);
            p.Run(() => cal.SetSourceProcessType(ELEC, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE));
            ChannelWindow cw = Window(ELEC);
            // The output starts at 4 mA, so a refused entry can be told apart from an accepted
            // one.
            p.Run(() => DLL.AmcSetOutput(ELEC, (int)E_AMC_INDEX.IDX_VALUE, 4));
            p.Post(() => cw.MainReadingTouchFunction());
            TypeOnKeypad("30");
            // 30 mA is outside the mA source range; cancelling the range message must leave the
            // output unchanged.
            Assert.Contains(DInstrument.Translate("ID_RANGE"), p.Answer(DialogResult.Cancel));
            Assert.True(p.WaitFor(() => !Program.NumericKeypadNew.Visible, 5000));
            // Gives any late update time to reach the window before the reading is compared.
            p.Pump(1200);
            Assert.Equal(4, p.Run(() => cw.GetMainReading()));
        }

        /// <summary>Window 1 sources current with a ramp from 4 mA to dHi in iTravel seconds.</summary>
        private void SetUpRamp(double dHi, int iTravel)
        {
            // The low end is always 4 mA; only the high end and the travel time vary.
            SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_SOURCE);
            p.Run(() =>
            {
                cal.SetSourceProcessType(ELEC, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP);
                cal.SetRampLo(ELEC, 4);
                cal.SetRampHi(ELEC, dHi);
                cal.SetRampTravel(ELEC, iTravel);
            });
        }

        [Fact]
        public void ARampMovesTheOutputUntilItIsStopped()
        {
            SetUpRamp(20, 10);
            ChannelWindow cw = Window(ELEC);
            FunctionView fv = View(ELEC);
            // Button1 starts the ramp and a second click stops it, with ProcessActive following
            // each click.
            p.Run(() => cw.Button1.PerformClick());
            Assert.True(p.Run(() => fv.ProcessActive));
            // The reading must be between 4 and 20 mA, so the ramp has moved and has not yet
            // finished.
            Assert.True(p.WaitFor(() => cw.GetMainReading() > 6 && cw.GetMainReading() < 20, 8000), "the output ramps up from 4 mA");
            p.Run(() => cw.Button1.PerformClick());
            Assert.False(p.Run(() => fv.ProcessActive));
            // The last update after stopping is allowed to show first; the reading must then hold
            // to 3 decimal places over 1.5 more seconds.
            p.Pump(1000);
            double dStopped = p.Run(() => cw.GetMainReading());
            p.Pump(1500);
            Assert.Equal(dStopped, p.Run(() => cw.GetMainReading()), 3);
        }

        [Fact]
        public void ARampThatEndsByItselfShowsGoAgainAndReportsTheAutomationDone()
        {
            // A 4 to 6 mA ramp over one second, with no dwell and no repeat, ends on its own.
            SetUpRamp(6, 1);
            p.Run(() =>
            {
                cal.SetRampDwell(ELEC, 0);
                cal.SetRampAutoRepeat(ELEC, false);
            });
            ChannelWindow cw = Window(ELEC);
            FunctionView fv = View(ELEC);
            int iDone = 0;
            // Counts AutomationDoneEv raises; exactly one is expected for one finished ramp. The
            // handler is removed in finally, so it cannot count events in later tests.
            GFormCalibrator.AutomationDoneEvent done = () => iDone++;
            p.Run(() => cal.AutomationDoneEv += done);
            try
            {
                p.Run(() => cw.Button1.PerformClick());
                Assert.True(p.WaitFor(() => !fv.ProcessActive, 8000), "the ramp ends by itself");
                Assert.True(p.Run(() => cw.Button1.Image == ButtonIcons.GetGo()), "Go is shown again");
                Assert.Equal(1, iDone);
                Assert.True(p.WaitFor(() => cw.GetMainReading() == 6, 3000), "the output stays at the ramp's end");
            }
            finally
            {
                p.Run(() => cal.AutomationDoneEv -= done);
            }
        }

        [Fact]
        public void TheSettingsOfAnElectricalMeasureWindowOpenItsProcessMenu()
        {
            // Window 1 is in the factory mA measure setup here.
            FunctionView fv = View(ELEC);
            p.Post(() => fv.FunctionSettings());
            Assert.True(p.WaitFor(() => Program.navigationGetTop() is GFormMenu, 5000), "a menu opens");
            try
            {
                Assert.Equal(E_MENU_ID.MEASURE_PROCESS_NO_UNITS, p.Run(() => ((GFormMenu)Program.navigationGetTop()).theMenuID));
                Assert.Equal(new[] { "TARE", "ALARM", "FILTER", "SCALING" }, p.Items());
            }
            finally
            {
                // Runs even if an assertion fails, so the menu opened here does not stay on top
                // for the next test.
                p.Home();
            }
        }

        [Fact]
        public void TheRampMenuChosenFromTheProcessListShowsOkAndPagesToDwellAndAutoRepeat()
        {
            SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_SOURCE);
            p.Run(() => cal.SetSourceProcessType(ELEC, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE));
            FunctionView fv = View(ELEC);
            p.Post(() => fv.FunctionSettings());
            p.Pump(500);
            try
            {
                // AUTOMATION then PROCESS leads to the radio list of source processes; choosing
                // ID_RAMP opens the ramp menu.
                p.Tap("AUTOMATION");
                p.Tap("PROCESS");
                p.Run(() => Elements(Program.navigationGetTop()).OfType<Welvirix.UI.Panels.GPanelMenuItemRadio>()
                    .First(r => r.Caption.Text == DInstrument.Translate("ID_RAMP")).Children.OfType<Resco.UIElements.UIRadioButton>().First().PerformClick());
                Assert.Equal(E_MENU_ID.AUTOMATION_RAMP, p.Run(() => ((GFormMenu)Program.navigationGetTop()).theMenuID));
                Assert.True(p.Run(() => Elements(Program.navigationGetTop()).OfType<Welvirix.UI.Panels.GPanelFooter>().First().getButton3().Image != null), "Ok shown");
                // Footer button 4 pages to the second page of ramp items, and button 3 (Ok)
                // returns to the source function settings.
                p.Footer(4);
                Assert.Equal(new[] { "DWELL", "AUTO REPEAT" }, p.Items());
                p.Footer(3);
                Assert.Equal(E_MENU_ID.SOURCE_FUNCTION_SETTINGS, p.Run(() => ((GFormMenu)Program.navigationGetTop()).theMenuID));
            }
            finally
            {
                p.Home();
            }
        }

        [Fact]
        public void AProcessWithInvalidSettingsDoesNotStart()
        {
            SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_SOURCE);
            p.Run(() =>
            {
                cal.SetSourceProcessType(ELEC, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP);
                // A low step above the high step makes the automation parameters invalid.
                cal.SetDefStepLo(ELEC, 10);
                cal.SetDefStepHi(ELEC, 5);
            });
            ChannelWindow cw = Window(ELEC);
            // Button3 is posted because it brings up the invalid-parameter message, which is
            // answered below.
            p.Post(() => cw.Button3.PerformClick());
            Assert.Contains(DInstrument.Translate("ID_ONE_OR_MORE_AUTOMATION_PARAMETER_INVALID"), p.Answer(DialogResult.OK));
            Assert.False(p.Run(() => View(ELEC).ProcessActive));
        }

        [Fact]
        public void TareAndAlarmShowOnTheWindowAndAreRestoredFromTheSettingsFile()
        {
            ChannelWindow cw = Window(P1);
            p.Run(() =>
            {
                cal.SetTareValue(P1, 1.0);
                cal.SetTareState(P1, true);
                cal.SetAlarmHigh(P1, 1.0);
                cal.SetAlarmState(P1, true);
            });
            Assert.True(p.Run(() => cw.Tare && cw.Alarm));
            // P1 reads 2.5 mbar, so with a 1 mbar tare the window shows about 1.5.
            Assert.True(p.WaitFor(() => Math.Abs(cw.GetMainReading() - 1.5) < 0.1, 5000), "2.5 mbar less the 1 mbar tare");

            // The settings are reloaded from the calibrator's critical file; Serialise(true) then
            // fills a new function data object from them.
            p.Run(() => Program.Instrument.UserFunction.Reload(Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR)));
            MeasurePressureFunctionData restored = p.Run(() =>
            {
                MeasurePressureFunctionData fd = new MeasurePressureFunctionData(P1, E_FUNCTION_TYPE.FUNCTION_P1, "");
                fd.Serialise(true);
                return fd;
            });
            Assert.True(restored.GetTareState());
            Assert.Equal(1.0, restored.GetTareValue());
            Assert.True(restored.GetAlarmState());
            Assert.Equal(1.0, restored.GetAlarmHi());
        }

        [Fact]
        public void ScalingShowsTheScaledValueAndAnInvalidPairIsReported()
        {
            ChannelWindow cw = Window(P1);
            p.Run(() =>
            {
                cal.SetScalingX1(P1, 0);
                cal.SetScalingX2(P1, 10);
                cal.SetScalingY1(P1, 0);
                cal.SetScalingY2(P1, 100);
                cal.SetScalingLabel(P1, "%");
                cal.SetScalingState(P1, true);
            });
            Assert.Equal("%", p.Run(() => cw.Units));
            // X from 0 to 10 maps to Y from 0 to 100, so 2.5 mbar shows as 25 %.
            Assert.True(p.WaitFor(() => Math.Abs(cw.GetMainReading() - 25) < 1, 5000), "2.5 mbar of 10 mbar is 25 %");

            // Setting X2 equal to X1 (both 0) makes the pair invalid; the calibrator reports it,
            // turns scaling off and saves ScalingState as "False".
            p.Post(() => cal.SetScalingX2(P1, 0));
            Assert.Contains(DInstrument.Translate("ID_INVALID_PARAMETERS_PROCESS_TURNED_OFF"), p.Answer(DialogResult.OK));
            Assert.False(p.Run(() => cal.GetScalingState(P1)));
            DataTable saved = new DSettingsFunction().MeasureFunctionDataTable[P1, (int)E_FUNCTION_TYPE.FUNCTION_P1];
            Assert.Equal("False", saved.Select("Key = 'ScalingState'")[0]["Value"]);
        }

        [Fact]
        public void AScalingInputIsEnteredWithinTheSensorsOwnRange()
        {
            p.Run(() =>
            {
                cal.SetScalingX1(P1, 0);
                cal.SetScalingX2(P1, 10);
                cal.SetScalingY1(P1, 0);
                cal.SetScalingY2(P1, 100);
                cal.SetScalingState(P1, true);
            });
            FunctionView fv = View(P1);
            p.Post(() => fv.FunctionSettings());
            Assert.True(p.WaitFor(() => Program.navigationGetTop() is GFormMenu, 5000), "a menu opens");
            try
            {
                // Posted because it opens the numeric keypad, which is then typed on.
                p.Post(() => Welvirix.MenuDelegates.MD.SetScalingX1());
                TypeOnKeypad("5");                          // 5 mbar of P1's -1 to 20 mbar
                Assert.True(p.WaitFor(() => Menus.CurrentContext.FunctionSettings.GetScalingX1() == 5, 5000), "X1 is taken");
            }
            finally
            {
                p.Home();
            }
        }

        [Fact]
        public void ALeakTestWaitsTimesAndEndsDone()
        {
            p.Run(() =>
            {
                cal.SetUtility(P1, E_UTILITY_TYPE.LeakTest);
                // A 2-second test time; the state goes from Timing to Done within the 6000 waited.
                cal.LeakTestTestTime(P1, 2);
                cal.ApplySettings();
            });
            ChannelWindow cw = Window(P1);
            // Button1 starts the leak test once the utility is applied.
            p.Run(() => cw.Button1.PerformClick());
            Assert.Equal(E_LEAK_STATE.Timing, p.Run(() => cal.eLeakState));
            Assert.True(p.Run(() => View(P1).ProcessActive));
            Assert.True(p.WaitFor(() => cal.eLeakState == E_LEAK_STATE.Done, 6000), "the leak test ends");
            Assert.False(p.Run(() => View(P1).ProcessActive));
        }

        [Fact]
        public void HoldFreezesEveryWindowAndLocksFunctionChangesUntilReleased()
        {
            ChannelWindow cw = Window(P1);
            p.Run(() => DInstrument.HoldEnabled = false);
            // The footer is in a private GForm field; its button 3 toggles hold.
            Resco.UIElements.UIElement hold = p.Run(() => ((Welvirix.UI.Panels.GPanelFooter)typeof(GForm).GetField("gformPanelFooter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cal)).getButton3());
            p.Post(() => hold.PerformClick());
            // Turning hold on asks a question, answered Yes here; releasing it below asks nothing.
            p.Answer(DialogResult.Yes);
            Assert.True(p.WaitFor(() => DInstrument.HoldOn, 5000));
            Assert.False(p.Run(() => cal.IsFunctionChangeAllowed()));
            // While held, the reading must stay the same over 1.5 seconds, and function changes
            // must be refused.
            double dHeld = p.Run(() => cw.GetMainReading());
            p.Pump(1500);
            Assert.Equal(dHeld, p.Run(() => cw.GetMainReading()));

            p.Run(() => hold.PerformClick());
            Assert.False(DInstrument.HoldOn);
            Assert.True(p.Run(() => cal.IsFunctionChangeAllowed()));
            // After release, the reading must change again within the wait.
            Assert.True(p.WaitFor(() => cw.GetMainReading() != dHeld, 5000), "the readings are live again");
        }
    }
}
