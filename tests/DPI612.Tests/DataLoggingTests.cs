/*
 * Drives the program's data logging end to end through its real screens, on the UI thread of the
 * shared ProgramFixture. Each test walks the DATALOG menus, answers the dialogs they raise, and
 * then checks three things: the instrument's operating mode, the calibrator's footer and timer,
 * and the session files on disk. Do is the core: it posts an action, pumps messages, and answers
 * each message box, selection list or keypad in turn from a queue. Tap, Footer, SetUp and Record
 * are built on Do. The constructor sets mA measure in area 0 and P1 measure in area 2. Dispose
 * cancels visible dialogs and leaves any logging mode, so each test starts from the live
 * calibrator screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using NorleVel;
using NorleVel.Utilities;
using Resco.UIElements;
using Resco.UIElements.Controls;
using Welvirix;
using Welvirix.Logging;
using Welvirix.MenuDelegates;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;
using Welvirix.Utilities.Keypads;
using Xunit;
using static DPI612.Tests.ProgramFixture;

namespace DPI612.Tests
{
    /// <summary>
    /// Data logging as the program joins it: the DATALOG menus set it up, the calibrator's footer starts,
    /// logs and stops it, DataLogging writes the session file, plays it back, exports and erases it.
    /// </summary>
    [Collection("Program")]
    public class DataLoggingTests : IDisposable
    {
        /// <summary>
        /// Shared running program; the tests touch forms only inside its Run or Post callbacks and
        /// let time pass with Pump.
        /// </summary>
        private readonly ProgramFixture p;
        /// <summary>
        /// Bodies of the message boxes Do has answered, in the order they appeared. xUnit builds a
        /// new instance per test, so the list starts empty each time; tests check its last entry or
        /// its whole contents.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public DataLoggingTests(ProgramFixture fixture)
        {
            p = fixture;
            p.Run(() =>
            {
                Program.navigationShowCalibrator();
                Program.formCalibrator.ClearAllFunctions();     // two channels run: current and pressure
                Program.formCalibrator.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_MEASURE, true);
                Program.formCalibrator.SetFunction(2, E_FUNCTION_TYPE.FUNCTION_P1, E_IO_TYPE.IO_MEASURE, true);
            });
            // Gives the two newly set functions time to start before the test touches any menu.
            p.Pump(1500);
        }

        public void Dispose()
        {
            p.Run(() =>
            {
                // ToList takes a snapshot first, so the loop does not walk the live OpenForms
                // collection while it hides forms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f is GMessageBox || f is EntryFormBase || f is SelectionListForm)).ToList())
                {
                    // Setting Cancel ends any modal dialog a failed test left waiting, so the code
                    // that opened it gets a refusal rather than hanging.
                    f.DialogResult = DialogResult.Cancel;
                    f.Hide();
                }
                // A test that failed mid-session can leave a logging or playback mode behind;
                // ExitLogging is called so the next test does not inherit it.
                if (DInstrument.OperatingMode != E_OPERATION_MODE.NORMAL)
                {
                    DInstrument.LogFunction.ExitLogging();
                }
                Program.navigationShowCalibrator();
                Program.formCalibrator.showCalibrator();
            });
            p.Pump(300);
        }

        #region Driving the screens
        /// <summary>
        /// Turns a string ID into the text shown on screen, so captions and messages are matched in
        /// whatever language the instrument uses.
        /// </summary>
        private static string T(string sId)
        {
            return DInstrument.Translate(sId);
        }

        /// <summary>
        /// Does the action on the UI thread and answers, in turn, what it opens: a message box gets the
        /// DialogResult (its text is kept in messages), the selection list the item with that text, the
        /// QWERTY keypad that text and OK. Waits until the action returns and every answer is given.
        /// </summary>
        private void Do(Action action, params object[] answers)
        {
            // Answers are used front to back, one per dialog seen, so their order must match the
            // order in which the dialogs appear.
            Queue<object> todo = new Queue<object>(answers);
            bool done = false;
            Exception thrown = null;
            // The action is posted rather than run, because it may open a modal dialog and block
            // until this loop answers it. An exception it throws is kept and reported by
            // Assert.Null below.
            p.Post(() => { try { action(); } catch (Exception e) { thrown = e; } finally { done = true; } });
            DateTime end = DateTime.Now.AddSeconds(20);
            // Both conditions are needed: dialogs can appear before the action returns or still be
            // waiting after it has returned. Twenty seconds is the limit either way.
            while ((!done || todo.Count > 0) && DateTime.Now < end)
            {
                p.Pump(100);
                p.Run(() =>
                {
                    // LastOrDefault takes the most recently opened visible dialog, which is the
                    // one on top when dialogs are nested.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && (x is GMessageBox || x is EntryFormBase || x is SelectionListForm));
                    // With no dialog showing, or no answers left, this round only pumps messages.
                    if (f == null || todo.Count == 0) return;
                    object answer = todo.Peek();
                    // A DialogResult answer becomes null through "as string", so for message boxes
                    // no button matches and item goes unused.
                    UIButton item = Elements(f).OfType<UIButton>().FirstOrDefault(b => b.Visible && b.Text == answer as string);
                    // If the wanted text is not on this page of the list, footer button 4 pages on
                    // and the answer stays queued. A text that is never found keeps paging until
                    // the 20-second limit.
                    if (f is SelectionListForm && item == null)
                    {
                        Elements(f).OfType<GPanelFooter>().First().getButton4().PerformClick();    // next page
                        return;
                    }
                    todo.Dequeue();
                    if (f is GMessageBox)
                    {
                        // The body is recorded before the assertion, so an unexpected box shows
                        // its own text in the failure message.
                        messages.Add(((UILabel)Field(f, "body")).Text);
                        Assert.True(answer is DialogResult, "message '" + messages.Last() + "' instead of " + answer);
                        // Setting DialogResult closes the modal box and hands that result back to
                        // the code that showed it.
                        f.DialogResult = (DialogResult)answer;
                    }
                    else if (f is SelectionListForm)
                    {
                        item.PerformClick();
                    }
                    else
                    {
                        ((UITextBox)Field(f, "NumberEntryBox")).Text = (string)answer;
                        // Footer button 3 confirms, as OK, the text just placed in the keypad's
                        // entry box.
                        Elements(f).OfType<GPanelFooter>().First().getButton3().PerformClick();
                    }
                });
            }
            // An answer that is never needed keeps the loop running to the time limit. So a
            // surplus answer fails here after 20 seconds, with the leftovers listed; it is not
            // reported by Assert.Empty.
            Assert.True(done, "still waiting; left: " + string.Join(", ", todo));
            Assert.Null(thrown);
            Assert.Empty(todo);
        }

        /// <summary>Touches the item with this caption on the menu on top.</summary>
        private void Tap(string sCaption, params object[] answers)
        {
            Do(() =>
            {
                // Captions are compared ignoring case. First throws if the top menu has no such
                // item, and Do reports that as the action's exception.
                GPanelMenuItem item = Elements(Program.navigationGetTop()).OfType<GPanelMenuItem>().First(i => string.Equals(i.Caption.Text, sCaption, StringComparison.OrdinalIgnoreCase));
                // Calls the item's click handler directly, the same handler a touch on the screen
                // runs.
                item.GPanelMenuItem_Click(item, null);
            }, answers);
        }

        /// <summary>Presses footer button 3 or 4 of the form on top.</summary>
        private void Footer(int n, params object[] answers)
        {
            Do(() =>
            {
                // Any n other than 3 presses button 4. What the button does depends on the screen:
                // in these tests 4 starts, captures or stops logging, and 3 confirms setup or ends
                // a keypress session.
                GPanelFooter footer = Elements(Program.navigationGetTop()).OfType<GPanelFooter>().First();
                (n == 3 ? footer.getButton3() : footer.getButton4()).PerformClick();
            }, answers);
        }

        /// <summary>Sets up a session in the DATALOG menu: name (QWERTY keypad, internal area), trigger, period; then OK.</summary>
        private void SetUp(string sSession, string sTrigger, string sPeriod, params object[] answers)
        {
            // Starts from an empty navigation stack, so the next Tap finds the top-level data
            // logging item.
            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_SETUP"));
            Tap(T("ID_LOG_FILENAME"));
            // Choosing the internal area opens the QWERTY keypad, which receives the session name.
            Tap(T("ID_INTERNAL"), sSession);
            Tap(T("ID_TRIGGER"));
            // The trigger is chosen by clicking the radio button under the item captioned with the
            // translated trigger ID, for example ID_LOG_PERIODIC.
            Do(() => Elements(Program.navigationGetTop()).OfType<GPanelMenuItemRadio>().First(r => r.Caption.Text == T(sTrigger))
                .Children.OfType<UIRadioButton>().First().PerformClick());
            // Keypress sessions have no period, so null skips this step.
            if (sPeriod != null)
            {
                Tap(T("ID_PERIOD"), sPeriod);
            }
            // Confirms the setup; the given answers cover the message it raises, such as the
            // prompt to touch the log button.
            Footer(3, answers);
        }

        /// <summary>Records a session of two key presses (set up in the menu, logged and stopped on the footer); returns its folder.</summary>
        private string Record(string sSession)
        {
            // Two presses of footer 4 write two rows, and footer 3 with Yes ends the session. The
            // playback test depends on exactly these two rows ("1 of 2", "2 of 2").
            SetUp(sSession, "ID_LOG_KEYPRESS", null, DialogResult.OK);
            Footer(4);
            Footer(4);
            Footer(3, DialogResult.Yes);
            // The session folder is the storage area's path, then the data path, then the session
            // name. The session file and UserSettings.xml are read from and deleted in this
            // folder.
            return Path.Combine(p.Run(() => MD.GetPath(DataLogging.m_StorageArea)), DataLogging.m_DataPath, sSession);
        }

        #endregion

        private static string Unique(string sPrefix)
        {
            // Keeps the last six digits of the time in milliseconds: ticks 638400001234567890 give
            // 63840000123456 ms and the suffix 123456. The suffix repeats every 1000 seconds.
            return sPrefix + (DateTime.Now.Ticks / 10000 % 1000000);
        }

        /// <summary>The data rows of a session file (after DATA and the title row).</summary>
        private static string[] Rows(string sFile)
        {
            string[] lines = File.ReadAllLines(sFile);
            // Rows start two lines after the first line beginning with DATA, which skips the title
            // row. If there is no DATA line, FindIndex gives -1 and Skip(1) returns everything
            // after the first line.
            return lines.Skip(Array.FindIndex(lines, l => l.StartsWith("DATA")) + 2).ToArray();
        }

        [Fact]
        public void ARefusedPeriodIsAskedAgainAndOnlyTheGoodOneIsKept()
        {
            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_SETUP"));
            // The first entry has a letter in the seconds field. Its refusal is answered with OK,
            // and the valid entry follows.
            Tap(T("ID_PERIOD"), "00:00:0a", DialogResult.OK, "00:00:03");
            Assert.Equal(new[] { T("ID_PLEASE_REENTER_TIME_OR_CANCEL") }, messages);
            // Only the accepted entry is stored: 00:00:03 becomes a period of 3.
            Assert.Equal(3, DataLogging.m_Period);
        }

        [Fact]
        public void SetUpInTheMenuThenLogPeriodicallyUntilStop()
        {
            string session = Unique("P");
            SetUp(session, "ID_LOG_PERIODIC", "00:00:01", DialogResult.OK);
            Assert.Equal(T("ID_TOUCH_LOG_BUTTON_TO_START_DATALOG"), messages.Last());
            Assert.Equal(E_OPERATION_MODE.DATALOGGING_PERIODIC, DInstrument.OperatingMode);
            Assert.Equal(1, DataLogging.m_Period);
            // While a session is armed, the calibrator refuses function changes, so the channels
            // cannot change under the file's header.
            Assert.False(p.Run(() => Program.formCalibrator.IsFunctionChangeAllowed()));

            Footer(4);                                  // start: a row now, then one per period
            // 2.5 seconds at a 1-second period, plus the row written at start, gives about three
            // rows. The range check below allows for timer slack.
            p.Pump(2500);
            Footer(4, DialogResult.Yes);                // the same button now stops
            Assert.Equal(T("ID_LOG_CONFIRM_STOP"), messages.Last());
            Assert.Equal(E_OPERATION_MODE.NORMAL, DInstrument.OperatingMode);
            Assert.True(p.Run(() => Program.formCalibrator.IsFunctionChangeAllowed()));
            Assert.False(p.Run(() => Program.formCalibrator.LogTimer.Enabled));

            string file = p.Run(() => DInstrument.LogFunction.GetDataLogFile());
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("FILENAME," + session, lines[0]);
            Assert.Equal("COLUMNS,3,17", lines[1]);
            Assert.Equal(2, lines.Count(l => l.StartsWith("CHANNEL ")));
            string[] rows = Rows(file);
            Assert.InRange(rows.Length, 3, 5);
            // Each row has 3 + 2 × 17 + 1 = 38 comma-separated fields for the two logged channels,
            // matching the COLUMNS line.
            Assert.All(rows, r => Assert.Equal(3 + 2 * 17 + 1, r.Split(',').Length));
            // m_Session is set to this session before the header is read back. The point count it
            // reports must equal the rows actually in the file.
            p.Run(() => { DataLogging.m_Session = session; DInstrument.LogFunction.ReadFileHeader(file); });
            Assert.Equal(rows.Length.ToString(), p.Run(() => DInstrument.LogFunction.GetNumPointsStr()));
        }

        [Fact]
        public void EachPressOfTheLogKeyWritesOneRow()
        {
            string session = Unique("K");
            SetUp(session, "ID_LOG_KEYPRESS", null, DialogResult.OK);
            Assert.Equal(T("ID_TOUCH_LOG_BUTTON_TO_CAPTURE"), messages.Last());
            string file = null;
            // Each press must add exactly one row, so the count is checked after every press.
            for (int i = 1; i <= 3; i++)
            {
                Footer(4);
                file = p.Run(() => DInstrument.LogFunction.GetDataLogFile());
                Assert.Equal(i, Rows(file).Length);
            }
            Footer(3, DialogResult.Yes);
            Assert.Equal(E_OPERATION_MODE.NORMAL, DInstrument.OperatingMode);
            Assert.StartsWith("2,", Rows(file)[2]);
        }

        [Fact]
        public void PlaybackStepsThroughTheRowsAndLeavingRestoresTheLiveSetup()
        {
            string dir = Record(Unique("R"));
            // Fields 4 and 21 hold the main readings of the two channels, since 21 = 4 + 17, one
            // channel's width further on.
            string[][] rows = Rows(Path.Combine(dir, "DPI612.DataLog")).Select(r => r.Split(',')).ToArray();
            // Area 0 is switched to volts after recording. Playback must then show the recorded mA
            // setup, and leaving playback must bring volts back.
            p.Run(() => Program.formCalibrator.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_VOLTS, E_IO_TYPE.IO_MEASURE, true));
            p.Pump(1500);

            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_RECALL"));
            Tap(T("ID_LOG_FILENAME"));
            Tap(T("ID_INTERNAL"), Path.GetFileName(dir));
            // OK starts playback, which loads the session's saved settings; that is why area 0
            // shows FUNCTION_MA again below.
            Footer(3, DialogResult.OK);
            Assert.True(p.WaitFor(() => DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_KEYPRESS, 10000));
            // Snapshot of what playback shows: area 0's function, both main readings, and the
            // status bar's "n of total" caption.
            Func<string[]> shown = () => p.Run(() =>
            {
                DisplayWindow[] w = Program.formCalibrator.GetCurrentFunctionWindowArray();
                return new[] { w[0].Type.ToString(), w[0].GetFunctionView().GetChannelWindow().GetMainReadingString(),
                    w[2].GetFunctionView().GetChannelWindow().GetMainReadingString(), DInstrument.LogFunction.m_LogStatusBar.DataPointsCaption.Text };
            });
            Assert.Equal(new[] { "FUNCTION_MA", rows[0][4], rows[0][21], "1 of 2" }, shown());
            Footer(4);                                  // next
            Assert.Equal(new[] { "FUNCTION_MA", rows[1][4], rows[1][21], "2 of 2" }, shown());
            Footer(3);                                  // previous
            Assert.Equal(new[] { "FUNCTION_MA", rows[0][4], rows[0][21], "1 of 2" }, shown());

            // Going back asks whether to leave playback; Yes restores the live setup, so area 0
            // returns to volts.
            Do(() => Program.formCalibrator.GoBack(null, null), DialogResult.Yes);
            Assert.True(p.WaitFor(() => Program.formCalibrator.GetCurrentFunctionWindowArray()[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS, 10000));
            Assert.Equal(E_OPERATION_MODE.NORMAL, DInstrument.OperatingMode);
        }

        [Fact]
        public void TransferCopiesTheSessionToTheUsbStickAsCsvAndSendsItOnTheSerialPort()
        {
            string dir = Record(Unique("T"));
            Directory.CreateDirectory(AmcFileTools.UsbStickRoot);      // the stick is in
            string csv = AmcFileTools.UsbStickRoot + Path.GetFileName(dir) + ".csv";
            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_TRANSFER"));
            // Yes to the session from the list, then OK to the completion message checked next.
            Tap(T("ID_USB_STICK"), Path.GetFileName(dir), DialogResult.OK);
            Assert.Equal(T("ID_FILE_TRANSFER_COMPLETE"), messages.Last());
            // The exported .csv holds the same text as the session file.
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "DPI612.DataLog")), File.ReadAllText(csv));
            File.Delete(csv);

            // Called with null and 0, so that Transmitted below holds only what this transfer
            // sends.
            AmcStubTransmitted(null, 0);
            Tap(T("ID_SERIAL_PORT"), Path.GetFileName(dir));           // the same session line by line on the serial port
            // Each line is ended by a carriage return, and the whole ends with CR CR LF. For lines
            // a and b that is "a\rb\r\r\n". A leading byte order mark is trimmed before comparing.
            Assert.Equal(string.Join("\r", File.ReadAllLines(Path.Combine(dir, "DPI612.DataLog"))) + "\r\r\n", Transmitted().TrimStart('\uFEFF'));
        }

        [Fact]
        public void EraseOneSessionThenAll()
        {
            string one = Record(Unique("E"));
            string two = Record(Unique("F"));
            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_ERASE"));
            Tap(T("ID_ERASE_SINGLE"));
            // Yes confirms the erase, and OK dismisses the completion message whose text is
            // checked next.
            Tap(T("ID_INTERNAL"), Path.GetFileName(one), DialogResult.Yes, DialogResult.OK);
            Assert.Equal(T("ID_ERASE_COMPLETE"), messages.Last());
            Assert.False(Directory.Exists(one));
            Assert.True(Directory.Exists(two));

            Tap(T("ID_ERASE_INTERNAL"), DialogResult.Yes, DialogResult.OK);
            // Erasing the whole internal area leaves no session folder, including the second one.
            Assert.Empty(Directory.GetDirectories(Path.GetDirectoryName(two)));
        }

        [Fact]
        public void PlaybackRefusedWhenTheSessionHasNoUserSettings()
        {
            string dir = Record(Unique("U"));
            // Without its saved settings the session cannot bring back its setup. Playback is
            // refused with a file error, and the mode stays NORMAL.
            File.Delete(Path.Combine(dir, "UserSettings.xml"));
            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_RECALL"));
            Tap(T("ID_LOG_FILENAME"));
            Tap(T("ID_INTERNAL"), Path.GetFileName(dir));
            Footer(3, DialogResult.OK);
            Assert.Equal(T("ID_FILE_ERROR"), messages.Last());
            Assert.Equal(E_OPERATION_MODE.NORMAL, DInstrument.OperatingMode);
        }

        [Fact]
        public void InvalidFileNameRefused()
        {
            Do(() => Program.navigationRemoveAll());
            Tap(T("ID_DATA_LOGGING"));
            Tap(T("ID_SETUP"));
            Tap(T("ID_LOG_FILENAME"));
            // A slash in the name is refused with a message, and no session name is kept.
            Tap(T("ID_INTERNAL"), "a/b", DialogResult.OK);
            Assert.Equal(T("ID_FILE_INVALID_CHARS"), messages.Last());
            Assert.Equal(string.Empty, DataLogging.m_Session);
        }

        [Fact]
        public void LoggingEndsWhenARowCannotBeWritten()
        {
            string session = Unique("W");
            SetUp(session, "ID_LOG_PERIODIC", "00:00:01", DialogResult.OK);
            Footer(4);
            string file = p.Run(() => DInstrument.LogFunction.GetDataLogFile());
            File.Delete(file);
            Directory.CreateDirectory(file);            // the storage refuses the next row
            // The next periodic write fails, and within three seconds the session ends by itself.
            Assert.True(p.WaitFor(() => DInstrument.OperatingMode == E_OPERATION_MODE.NORMAL, 3000));
            Assert.False(p.Run(() => Program.formCalibrator.LogTimer.Enabled));
            Assert.True(p.Run(() => Program.formCalibrator.IsFunctionChangeAllowed()));
            Footer(4);                                  // the footer is the live screen's again: no "stop logging?"
            Assert.DoesNotContain(T("ID_LOG_CONFIRM_STOP"), messages);
        }
    }
}
