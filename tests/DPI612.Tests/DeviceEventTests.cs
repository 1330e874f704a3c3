/*
 * Checks how GFormCalibrator reacts to events from the device. Each test sends a named window
 * message with AmcStubSendEvent, or sets device state with AmcStubCommand. It then waits with
 * WaitFor until the screen, the instrument object or the transmitted output shows the effect. The
 * constructor sets mA measure on the electrical area and pressure measure on P1, and waits for a
 * reading, so tests start from live readings and empty transmitted output. All tests in the
 * Program collection share one running program, so tests that change battery, Hold, remote mode,
 * units or serial number put them back in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using NorleVel;
using NorleVel.Controls;
using NorleVel.Main;
using Resco.UIElements;
using Welvirix;
using Welvirix.UI.Forms;
using Welvirix.UI.Forms.Utils;
using Welvirix.UI.Panels;
using Xunit;
using static DPI612.Tests.ProgramFixture;

namespace DPI612.Tests
{
    /// <summary>
    /// What the device tells the calibrator: each event is produced by the device stand-in, which calls
    /// GFormCalibrator's window procedure with the registered message, as the engine does.
    /// </summary>
    [Collection("Program")]
    public class DeviceEventTests
    {
        /// <summary>
        /// Area indexes, sent as the first message parameter and cast back to E_FUNCTION_AREA for
        /// GetFunctionView.
        /// </summary>
        private const int ELEC = (int)E_FUNCTION_AREA.ELEC_FUNC_AREA;
        private const int P1 = (int)E_FUNCTION_AREA.P1_FUNC_AREA;
        /// <summary>
        /// Ends in a slash, so file names are appended directly.
        /// </summary>
        private const string DOC_DATA = "/NANDFlash/AMC/Data/DocData/";
        /// <summary>
        /// Request file from which the upload and erase commands take their file name. The program
        /// deletes it once a request is taken, which the tests wait on.
        /// </summary>
        private const string DUCI_FILE = "/NANDFlash/AMC/Data/DuciRequest.txt";
        private readonly ProgramFixture p;

        public DeviceEventTests(ProgramFixture fixture)
        {
            p = fixture;
            p.Run(() =>
            {
                Cal.SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_MEASURE, true);
                Cal.SetFunction(P1, E_FUNCTION_TYPE.FUNCTION_P1, E_IO_TYPE.IO_MEASURE, true);
            });
            // Waits up to five seconds for the calibrator to settle and the electrical channel to
            // show a reading.
            Assert.True(p.WaitFor(() => Settled() && Cal.GetFunctionView((E_FUNCTION_AREA)ELEC).GetChannelWindow().GetMainReadingString() != string.Empty, 5000));
            // Called with null and 0, so each test starts with empty transmitted output.
            AmcStubTransmitted(null, 0);
            Directory.CreateDirectory(DOC_DATA);     // the engine's request files and the procedures go there
        }

        private static GFormCalibrator Cal
        {
            get { return Program.formCalibrator; }
        }

        /// <summary>
        /// Takes the area as an int, so ELEC and P1 can be passed as they are.
        /// </summary>
        private ChannelWindow Channel(int iArea)
        {
            return p.Run(() => Cal.GetFunctionView((E_FUNCTION_AREA)iArea).GetChannelWindow());
        }

        private GFormBanner Banner()
        {
            // First throws if no banner form has been created.
            return p.Run(() => Application.OpenForms.OfType<GFormBanner>().First());
        }

        [Fact]
        public void StatusBarShowsTheDevicesBatteryAndClock()
        {
            GPanelStatusBar bar = p.Run(() => Cal.gformStatusBar);
            // The status bar's battery image, reached through Field.
            UIImage level = (UIImage)Field(bar, "BatteryLevel");
            try
            {
                // A level of 10 is shown as level 1 of 10 and flashes: the test waits to see the
                // icon off, then on again.
                AmcStubCommand("BATTERY 10 0");
                Assert.True(p.WaitFor(() => bar.getBatteryImageIndex() == 1 && !level.Visible, 3000), "low battery: level 1 of 10, flashing off");
                Assert.True(p.WaitFor(() => level.Visible, 3000), "and on again");
                // While charging, the image must be one of the eleven charging images and then
                // change to another, which shows the animation runs.
                AmcStubCommand("BATTERY 55 1");
                Image[] charging = { StatusIcons.GetCharging0(), StatusIcons.GetCharging10LiION(), StatusIcons.GetCharging20LiION(),
                    StatusIcons.GetCharging30LiION(), StatusIcons.GetCharging40LiION(), StatusIcons.GetCharging50LiION(), StatusIcons.GetCharging60LiION(),
                    StatusIcons.GetCharging70LiION(), StatusIcons.GetCharging80LiION(), StatusIcons.GetCharging90LiION(), StatusIcons.GetCharging100LiION() };
                Image shown = null;
                Assert.True(p.WaitFor(() => charging.Contains(shown = level.Image), 3000), "charging");
                Assert.True(p.WaitFor(() => level.Image != shown && charging.Contains(level.Image), 3000), "the charging images run");
                // A level of -1 means no battery and is shown as the mains-powered image.
                AmcStubCommand("BATTERY -1 1");
                Assert.True(p.WaitFor(() => level.Image == StatusIcons.GetMainsPowered(), 3000), "no battery: mains");
                General.SYSTEMTIME st = new General.SYSTEMTIME();
                DLL.GetTimeAndDate(ref st);
                DateTime now = General.ConvertToDateTime(st);
                string sTime = ((UILabel)Field(bar, "TimeCaption")).Text;
                // The bar's clock may lag, so the minute of now or of two seconds earlier is
                // accepted. At 10:00:01, both 10:00 and 09:59 pass.
                Assert.Contains(sTime, new[] { now.ToString("HH:mm"), now.AddSeconds(-2).ToString("HH:mm") });
            }
            finally
            {
                // Restores the battery level used by the other tests.
                AmcStubCommand("BATTERY 85 0");
            }
        }

        [Fact]
        public void TerpsConnectAndDisconnectAreShownWithTheSensorsSerialNumber()
        {
            uint uSerial = 0;
            // The serial number is read from the device first, then compared with what the
            // calibrator reports once TERPS connects.
            DLL.AmcGetSensorSerialNumber((int)E_FUNCTION_TYPE.FUNCTION_TERPS, ref uSerial);
            AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_TERPS);
            Assert.True(p.WaitFor(() => Cal.GetTerpsConnected() && Program.Instrument.GetTerpsAvailable(), 5000));
            Assert.Equal("TERPS : Connected", p.Run(() => Banner().theLabel.Text));
            Assert.Equal(uSerial, p.Run(() => Cal.GetConnectedSensorSerialNumber(E_FUNCTION_TYPE.FUNCTION_TERPS)));
            AmcStubSendEvent("WM_MESG_SENSOR_DISCONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_TERPS);
            Assert.True(p.WaitFor(() => !Cal.GetTerpsConnected() && !Program.Instrument.GetTerpsAvailable(), 5000));
        }

        [Fact]
        public void SensorConnectDuringHoldIsTakenWhenHoldEnds()
        {
            GPanelFooter footer = (GPanelFooter)Field(Cal, "gformPanelFooter");
            // Hold is enabled so that footer button 3 switches it on; the previous setting is
            // restored in finally.
            bool bHoldEnabled = DInstrument.HoldEnabled;
            p.Run(() => DInstrument.HoldEnabled = true);
            p.Run(() => footer.getButton3().PerformClick());
            try
            {
                Assert.True(DInstrument.HoldOn);
                AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
                // A connect event that arrives during Hold is held back rather than dropped. After
                // 1.5 seconds IDOS is still not connected, and it connects only once Hold ends.
                p.Pump(1500);
                Assert.False(p.Run(() => Cal.GetIdosConnected()), "held back during Hold");
            }
            finally
            {
                // Presses the button only if Hold is still on, because a second press would toggle
                // it back.
                p.Run(() => { if (DInstrument.HoldOn) footer.getButton3().PerformClick(); DInstrument.HoldEnabled = bHoldEnabled; });
            }
            Assert.False(DInstrument.HoldOn);
            Assert.True(p.WaitFor(() => Cal.GetIdosConnected() && Program.Instrument.GetIdosAvailable(), 5000), "taken when Hold ends");
            // Disconnects IDOS again, so later tests do not see it connected.
            AmcStubSendEvent("WM_MESG_SENSOR_DISCONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
            Assert.True(p.WaitFor(() => !Cal.GetIdosConnected(), 5000));
        }

        [Fact]
        public void FunctionStatusAndRangeMessagesReachTheWindow()
        {
            p.Run(() => Cal.SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MV, E_IO_TYPE.IO_MEASURE, true));
            // A new function marks the window as changing until the device reports ready and the
            // banner is gone.
            Assert.True(p.Run(() => Cal.GetCurrentFunctionWindowArray()[ELEC].Changing));
            Assert.True(p.WaitFor(() => !Cal.GetCurrentFunctionWindowArray()[ELEC].Changing && !Banner().Visible, 5000), "ready: the change ends");
            p.Run(() => Cal.SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_MEASURE, true));
            Assert.True(p.WaitFor(() => !Cal.GetCurrentFunctionWindowArray()[ELEC].Changing, 5000));
            ChannelWindow cw = Channel(ELEC);

            // The second parameter sets the decimal places shown: 1 here.
            AmcStubSendEvent("WM_MESG_FUNCTION_RANGE_UPDATE", ELEC, 1);
            Assert.True(p.WaitFor(() => cw.DecimalPlaces == 1, 3000));
            // A full-scale change makes the window take its resolution from the device again, here
            // the mA measure resolution read below.
            AmcStubSendEvent("WM_MESG_FULLSCALE_CHANGE", ELEC, 0);
            int iDp = 0;
            DLL.AmcGetChannelResolution((int)E_FUNCTION_TYPE.FUNCTION_MA, (int)E_IO_TYPE.IO_MEASURE, ref iDp);
            Assert.True(p.WaitFor(() => cw.DecimalPlaces == iDp, 3000));

            // 0 and 1 turn the in-tolerance status off and on.
            AmcStubSendEvent("WM_MESG_IN_TOLERANCE_UPDATE", ELEC, 0);
            Assert.True(p.WaitFor(() => !cw.GetInToleranceStatus(), 3000));
            AmcStubSendEvent("WM_MESG_IN_TOLERANCE_UPDATE", ELEC, 1);
            Assert.True(p.WaitFor(() => cw.GetInToleranceStatus(), 3000));

            try
            {
                // This calibration status marks the instrument out of calibration. The finally
                // block clears the flag and redraws the background for later tests.
                AmcStubSendEvent("WM_MESG_CAL_STATUS", ELEC, 2);
                Assert.True(p.WaitFor(() => Program.startState.isOutOfCalibration, 3000), "out of cal");
            }
            finally
            {
                p.Run(() => { Program.startState.isOutOfCalibration = false; Program.SetBackground(); });
            }

            AmcStubSendEvent("WM_MESG_SENSOR_STATUS", (int)E_SENSOR_STATUS.ZERO_FAILED, 0);
            Assert.Equal("Sensor error | Zero failed", p.Answer(DialogResult.OK));
        }

        [Fact]
        public void FaultRetryRestartsTheFunction()
        {
            ChannelWindow cw = Channel(ELEC);
            // The range is first forced to one decimal place, so the later return to 3 shows the
            // function was restarted.
            AmcStubSendEvent("WM_MESG_FUNCTION_RANGE_UPDATE", ELEC, 1);
            Assert.True(p.WaitFor(() => cw.DecimalPlaces == 1, 3000));
            AmcStubSendEvent("WM_MESG_FAULT_CONDITION", ELEC, (int)E_FAULT_TYPE.DFCurrent);
            // Retry on the fault box restarts the function, which reports its mA range again with
            // 3 decimal places.
            Assert.StartsWith("Current error | ", p.Answer(DialogResult.Retry));
            Assert.True(p.WaitFor(() => cw.DecimalPlaces == 3, 3000), "the restarted function reports its range again");
        }

        [Fact]
        public void RemoteModeLocksTheScreenUntilReleased()
        {
            ChannelWindow cw = Channel(ELEC);
            // First parameter 1 enters remote mode and 0 leaves it. The finally block always
            // leaves it, so a failed assertion cannot keep the screen locked for later tests.
            AmcStubSendEvent("WM_MESG_REMOTE_MODE", 1, 0);
            try
            {
                Assert.True(p.WaitFor(() => Program.Instrument.GetRemoteMode() && !cw.Enabled && !Program.dashboard.Enabled, 5000), "the screen is locked");
                Assert.True(p.Run(() => Banner().Visible));
                Assert.Equal("Remote mode", p.Run(() => Banner().theLabel.Text));
            }
            finally
            {
                AmcStubSendEvent("WM_MESG_REMOTE_MODE", 0, 0);
            }
            Assert.True(p.WaitFor(() => !Program.Instrument.GetRemoteMode() && !Banner().Visible && cw.Enabled && Program.dashboard.Enabled, 5000));
        }

        [Fact]
        public void RemoteFunctionSetPointAndUserActionDriveTheSource()
        {
            // A positive function type requests that function as a source in the area. Its
            // negative, sent in finally, returns the area to measure.
            AmcStubSendEvent("WM_MESG_REQUEST_FUNCTION", ELEC, (int)E_FUNCTION_TYPE.FUNCTION_MA);
            try
            {
                Assert.True(p.WaitFor(() => Cal.GetCurrentFunctionWindowArray()[ELEC].Direction == E_IO_TYPE.IO_SOURCE
                    && Cal.GetFunctionView((E_FUNCTION_AREA)ELEC) != null, 5000), "mA source");
                // The set point is given in thousandths: 12500 shows as 12.500.
                AmcStubSendEvent("WM_MESG_SETPOINT", ELEC, 12500);
                Assert.True(p.WaitFor(() => Channel(ELEC).GetMainReadingString() == "12.500", 5000));
                // User action 1 starts the process and 0 stops it.
                AmcStubSendEvent("WM_MESG_REQUEST_USER_ACTION", ELEC, 1);
                Assert.True(p.WaitFor(() => Cal.GetFunctionView((E_FUNCTION_AREA)ELEC).ProcessActive, 3000), "run");
                AmcStubSendEvent("WM_MESG_REQUEST_USER_ACTION", ELEC, 0);
                Assert.True(p.WaitFor(() => !Cal.GetFunctionView((E_FUNCTION_AREA)ELEC).ProcessActive, 3000), "stop");
            }
            finally
            {
                AmcStubSendEvent("WM_MESG_REQUEST_FUNCTION", ELEC, -(int)E_FUNCTION_TYPE.FUNCTION_MA);
                Assert.True(p.WaitFor(() => Cal.GetCurrentFunctionWindowArray()[ELEC].Direction == E_IO_TYPE.IO_MEASURE, 5000));
            }
        }

        [Fact]
        public void RemoteSettingRequestsChangeTheInstrument()
        {
            // fd is polled after each request, so the getters below see changes the messages make
            // to it.
            FunctionData fd = p.Run(() => Cal.GetFunctionData(P1));
            int iUnits = fd.GetUnits();
            int iSerial = Program.Instrument.GetSerialNumber();
            try
            {
                // Units move one code up from the current value and are set back in finally.
                AmcStubSendEvent("WM_MESG_REQUEST_UNITS", P1, iUnits + 1);
                Assert.True(p.WaitFor(() => fd.GetUnits() == iUnits + 1, 3000));
                AmcStubSendEvent("WM_MESG_SET_PROCESS_TARE", P1, 1);
                Assert.True(p.WaitFor(() => ((MeasureFunctionData)fd).GetTareState(), 3000));
                // The caption text is loaded into the device first; the SetCaption request then
                // makes the calibrator fetch it.
                AmcStubCommand("CAPTION 2 FROM HOST");
                AmcStubSendEvent("WM_MESG_REQUEST_SETTING", P1, (int)E_REQUEST_SETTING_TYPE.SetCaption);
                Assert.True(p.WaitFor(() => fd.GetCaption() == "FROM HOST", 3000));
                AmcStubSendEvent("WM_MESG_SERIAL_NO_CHANGE_REQUEST", 612345, 0);
                Assert.True(p.WaitFor(() => Program.Instrument.GetSerialNumber() == 612345, 3000));
            }
            finally
            {
                AmcStubSendEvent("WM_MESG_SET_PROCESS_TARE", P1, 0);
                AmcStubSendEvent("WM_MESG_REQUEST_UNITS", P1, iUnits);
                AmcStubSendEvent("WM_MESG_SERIAL_NO_CHANGE_REQUEST", iSerial, 0);
                // Not asserted: this wait only gives the restore time to finish before the next
                // test.
                p.WaitFor(() => fd.GetUnits() == iUnits && Program.Instrument.GetSerialNumber() == iSerial, 3000);
            }
        }

        [Fact]
        public void UnknownRequestSettingChangesNothing()
        {
            FunctionData fd = p.Run(() => Cal.GetFunctionData(P1));
            string sCaption = fd.GetCaption();
            AmcStubCommand("CAPTION 2 NOT TAKEN");
            // An unknown setting type is ignored. The caption loaded into the device is not taken,
            // and no message box opens.
            AmcStubSendEvent("WM_MESG_REQUEST_SETTING", P1, 99);
            AmcStubSendEvent("WM_MESG_REQUEST_UNITS", P1, fd.GetUnits());   // the next request still gets through
            p.Pump(1000);
            Assert.Equal(sCaption, fd.GetCaption());
            Assert.Empty(p.Run(() => Application.OpenForms.OfType<GMessageBox>().ToList()));
        }

        [Fact]
        public void DuciMemoryCommandsAnswerThroughTheEngine()
        {
            // A small procedure file in the calibration area, for the memory commands to list,
            // send and erase.
            File.WriteAllLines(DOC_DATA + "EVT1.ITP", new[] { "EVT1", "TA0=4,20,mA,0,10,bar,0,0,1.0,0.5", "TP=0,1,1", "TF" });
            // Tells the device which request file the upload and erase commands read their file
            // name from.
            AmcStubCommand(@"DUCI \NANDFlash\AMC\Data\DuciRequest.txt");

            AmcStubSendEvent("WM_MESG_MEMORY_CMD", (int)E_FILE_AREA.INTECAL, (int)E_MEMORY_CMD_TYPES.DIR_LISTING);
            Assert.True(p.WaitFor(() => Transmitted().StartsWith("!ML1=EVT1.ITP\t"), 3000), "directory listing");

            // The request holds the file name after '='.
            File.WriteAllText(DUCI_FILE, "=EVT1.ITP\n");
            AmcStubSendEvent("WM_MESG_MEMORY_CMD", (int)E_FILE_AREA.INTECAL, (int)E_MEMORY_CMD_TYPES.FILE_UPLOAD);
            Assert.True(p.WaitFor(() => !File.Exists(DUCI_FILE), 3000));
            // The upload sends each line of the file ended by CR, then a final CR LF.
            Assert.Equal("EVT1\rTA0=4,20,mA,0,10,bar,0,0,1.0,0.5\rTP=0,1,1\rTF\r\r\n", Transmitted());

            File.WriteAllText(DUCI_FILE, "=EVT1.ITP\n");
            AmcStubSendEvent("WM_MESG_MEMORY_CMD", (int)E_FILE_AREA.INTECAL, (int)E_MEMORY_CMD_TYPES.FILE_ERASE);
            Assert.True(p.WaitFor(() => !File.Exists(DOC_DATA + "EVT1.ITP"), 3000), "erased");

            AmcStubSendEvent("WM_MESG_MEMORY_CMD", (int)E_FILE_AREA.INTECAL, (int)E_MEMORY_CMD_TYPES.MEMORY_STATUS);
            Assert.True(p.WaitFor(() => Transmitted().StartsWith("!MS1="), 3000), "memory status");
        }

        [Fact]
        public void UploadOfAMissingFileSendsNothing()
        {
            // The request names a file that does not exist. It is still consumed, but after a
            // short wait nothing has been transmitted.
            File.WriteAllText(DUCI_FILE, "=NOSUCH.ITP\n");
            AmcStubCommand(@"DUCI \NANDFlash\AMC\Data\DuciRequest.txt");
            AmcStubSendEvent("WM_MESG_MEMORY_CMD", (int)E_FILE_AREA.INTECAL, (int)E_MEMORY_CMD_TYPES.FILE_UPLOAD);
            Assert.True(p.WaitFor(() => !File.Exists(DUCI_FILE), 3000), "the request is taken");
            p.Pump(300);
            Assert.Equal(string.Empty, Transmitted());
        }

        [Fact]
        public void RemoteProcedureRunOpensTheProcedure()
        {
            File.WriteAllLines(DOC_DATA + "REMOTE1.ITP", new[] { "REMOTE1", "SF0=1,0", "TI2", "TN=ID_USER_ID:J Smith",
                "TA0=4,20,mA,0,10,bar,0,0,1.0,0.5", "TP=0,1,1", "TP=10,1,1", "TF" });
            // The registry value names the procedure to run; the event makes the program read it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Torverio\AMC"))
            {
                key.SetValue("StartTest", @"\NANDFlash\AMC\Data\DocData\REMOTE1.ITP");
            }
            AmcStubSendEvent("WM_START_DOC_PROC_MESSAGE", 0, 0);
            try
            {
                // The procedure's summary menu on top and the RemoteProcedure flag show the
                // procedure was opened from the remote request.
                Assert.True(p.WaitFor(() => Program.navigationGetTop().theMenuID == E_MENU_ID.DOC_SUMMARY, 5000), "the procedure's summary");
                Assert.True(DInstrument.DocFunction.RemoteProcedure);
            }
            finally
            {
                // Clears the remote flag and the procedure menus, then returns to the calibrator
                // before the file is deleted.
                p.Run(() => { DInstrument.DocFunction.RemoteProcedure = false; Welvirix.MenuDelegates.MD.CleanUpMenuAfterFieldCalProc(); Program.navigationShowCalibrator(); });
                File.Delete(DOC_DATA + "REMOTE1.ITP");
            }
        }

        [Fact]
        public void SensorUpgradeShowsItsProgressAndResult()
        {
            // The first parameter is the upgrade stage: 1 opens the progress form, 2 sets the
            // percent from the second parameter, and 3 ends with an error code in the second.
            AmcStubSendEvent("WM_MESG_SENSOR_FIRMWARE_UPGRADE", 1, 0);
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<NorleVel.Utilities.ProgressForm>().Any(f => f.Visible), 3000));
            AmcStubSendEvent("WM_MESG_SENSOR_FIRMWARE_UPGRADE", 2, 40);
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<NorleVel.Utilities.ProgressForm>().Single().PercentDone.Text == "40%", 3000));
            AmcStubSendEvent("WM_MESG_SENSOR_FIRMWARE_UPGRADE", 3, 3);   // FirmwareState.ERR_SENSOR_TIMEOUT
            Assert.Equal("Upgrade | Failed.\r\nSensor not responding", p.Answer(DialogResult.OK));
            // Once the error is answered, no progress form remains.
            Assert.False(p.Run(() => Application.OpenForms.OfType<NorleVel.Utilities.ProgressForm>().Any()));
        }

        [Fact]
        public void BatteryCriticalWarnsAndSwitchesOff()
        {
            int iClosing = 0;
            // Counts closing attempts and cancels each one, so the switch-off can be seen without
            // the program closing.
            FormClosingEventHandler keep = (s, e) => { iClosing++; e.Cancel = true; };
            p.Run(() => Cal.FormClosing += keep);
            try
            {
                AmcStubSendEvent("WM_MESG_BATTERY_CRITICAL", 0, 0);
                Assert.Equal("Battery | Battery critical switching off", p.Answer(DialogResult.OK));
                Assert.True(p.WaitFor(() => iClosing > 0, 3000), "the program closes");
            }
            finally
            {
                // Removes the handler and calls AmcRun again after the switch-off, for the tests
                // that follow.
                p.Run(() => { Cal.FormClosing -= keep; DLL.AmcRun(); });
            }
        }
    }
}
