/*
 * Drives the task page with simulated touches. Tap calls OnMouseDown and OnMouseUp through
 * reflection on the form's first UIElementPanelControl. Screen state is read back through the
 * form's private fields (ChannelSelectPanel, MainPagePanel, MenuList) via Field. Tests open the
 * task page from a rebuilt list, step into folders tracked by Menu.TaskStack, and close dialogs
 * with Answer. Task files are created and deleted directly in the Tasks folders. Tests that load a
 * task run inside KeepingTheSetup, which copies the current settings file beforehand and loads the
 * copy again afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleVel;
using Welvirix;
using Welvirix.Controls;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;
using Xunit;
using static DPI612.Tests.ProgramFixture;

namespace DPI612.Tests
{
    /// <summary>
    /// Tasks: the calibrator's second page (GUIMenu of GPanelTaskMenuItemList rows) lists the task files under
    /// \NANDFlash\AMC\Tasks\; a task is chosen, saved as a user task, added to favourites or deleted, all by
    /// touching the screen as a user does (rows at y = 138 + 82 * row, footer buttons at y = 455).
    /// </summary>
    [Collection("Program")]
    public class TaskTests : IDisposable
    {
        private const string TASKS = "/NANDFlash/AMC/Tasks/";
        private const string USER = TASKS + "USER/";
        /// <summary>
        /// A factory task that several tests copy into USER as a ready-made task file.
        /// </summary>
        private const string FACTORY_TASK = TASKS + "INTERNAL/M=ID_P,S=CH1 mA,h=0.xml";
        /// <summary>
        /// Touch coordinates in pixels: x values for the footer buttons and the row checkbox, and
        /// the y of the footer row. In a folder listing the SAVE position acts as the paging
        /// button.
        /// </summary>
        private const int BACK = 32, SAVE = 170, BUTTON4 = 236, FOOTER = 455, CHECKBOX = 248;
        private readonly ProgramFixture p;
        private readonly GFormCalibrator cal;

        public TaskTests(ProgramFixture fixture)
        {
            p = fixture;
            cal = Program.formCalibrator;
        }

        /// <summary>Each test ends on the main screen, the task list at its top.</summary>
        public void Dispose()
        {
            p.Run(() =>
            {
                Menu.CreateTaskList();
                Pages.ShowPage(0);
            });
        }

        #region Helpers

        private GUIMenu Menu
        {
            // The menu is a private field of the form, reached by name through Field.
            get { return (GUIMenu)Field(cal, "ChannelSelectPanel"); }
        }

        private Resco.UIElements.UIPagePanel Pages
        {
            get { return (Resco.UIElements.UIPagePanel)Field(cal, "MainPagePanel"); }
        }

        /// <summary>A touch: press, hold past the debounce time, lift (the lift runs on without waiting).</summary>
        private void Tap(Form form, int x, int y)
        {
            // Events are sent to the first UIElementPanelControl on the form, so x and y are in
            // that control's coordinates.
            Control c = p.Run(() => form.Controls.OfType<Resco.UIElements.Controls.UIElementPanelControl>().First());
            // OnMouseDown and OnMouseUp are protected, so they are found by reflection on Control
            // and called with a left-button event.
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            p.Run(() => down.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) }));
            p.Pump(300);
            // The lift is posted, not run, so a dialog opened by the lift does not hold up the
            // test; the second Pump lets its handlers start.
            p.Post(() => up.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) }));
            p.Pump(300);
        }

        /// <summary>The rows shown: each row's lines, joined with '|'.</summary>
        private string[] Rows()
        {
            // Empty lines are dropped before joining. A one-line row therefore reads as just its
            // text, such as "tt saved", and a two-line row reads as "P|mA".
            return p.Run(() => ((Resco.UIElements.UIPanel)Field(Menu, "MenuList")).Children
                .OfType<GPanelTaskMenuItemList>()
                .Select(r => string.Join("|", r.Parameter.Select(l => l.Text).Where(s => s != string.Empty)))
                .ToArray());
        }

        private void TapRow(string sRow)
        {
            int i = Array.IndexOf(Rows(), sRow);
            Assert.True(i >= 0, sRow + " is listed");
            // Row i is tapped at y = 138 + 82 * i; for the third row (i = 2) that is 302.
            Tap(cal, 100, 138 + 82 * i);
        }

        /// <summary>From the main screen, the footer's right button pages to the task list (its top).</summary>
        private void OpenTaskPage()
        {
            p.Run(() =>
            {
                Menu.CreateTaskList();
                Pages.ShowPage(0);
            });
            Tap(cal, BUTTON4, FOOTER);
            // Page 1 of the page panel is the task list.
            Assert.True(p.WaitFor(() => Pages.SelectedPageIndex == 1, 3000));
        }

        private void OpenFolder(string sRow)
        {
            OpenTaskPage();
            TapRow(sRow);
            // A TaskStack count of 2 means one folder is open below the root.
            Assert.True(p.WaitFor(() => Menu.TaskStack.Count == 2, 3000));
        }

        /// <summary>Save on the task list, the name typed on the QWERTY keypad, OK.</summary>
        private void SaveAs(string sName)
        {
            OpenTaskPage();
            Tap(cal, SAVE, FOOTER);
            Assert.True(p.WaitFor(() => Program.QwertyKeypad.Visible, 5000), "the keypad opens");
            // The name is written straight into the keypad's entry box rather than typed key by
            // key. The keypad's own button at the SAVE position then confirms it.
            p.Run(() => ((Resco.UIElements.UITextBox)Field(Program.QwertyKeypad, "NumberEntryBox")).Text = sName);
            Tap(Program.QwertyKeypad, SAVE, FOOTER);
        }

        private string SettingsFile
        {
            get { return Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR).Replace('\\', '/'); }
        }

        private string Window(int i)
        {
            return p.Run(() =>
            {
                DisplayWindow dw = cal.GetCurrentFunctionWindowArray()[i];
                // Produces strings such as "FUNCTION_MA IO_SOURCE", which the tests compare whole.
                return dw.Type + " " + dw.Direction;
            });
        }

        /// <summary>Runs a test that changes the setup, then loads the setup it started with back.</summary>
        private void KeepingTheSetup(Action test)
        {
            // GetTempFileName creates an empty file, and Copy with overwrite set fills it with the
            // current settings.
            string sSaved = Path.GetTempFileName();
            File.Copy(SettingsFile, sSaved, true);
            try
            {
                test();
            }
            finally
            {
                // The private ChangeTask loads the copy back. The loop is then pumped so the
                // windows rebuild before the copy is deleted.
                p.Run(() => typeof(GFormCalibrator).GetMethod("ChangeTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cal, new object[] { sSaved }));
                p.Pump(1500);
                File.Delete(sSaved);
            }
        }

        #endregion

        [Fact]
        public void TaskPageListsFoldersTheirTasksAndBackReturns()
        {
            OpenTaskPage();
            Assert.Contains("CALIBRATOR", Rows());
            Assert.Contains("USER", Rows());
            // CUSTOM TASK must be the last row of the root list.
            Assert.Equal("CUSTOM TASK", Rows().Last());

            TapRow("CALIBRATOR");
            Assert.True(p.WaitFor(() => Menu.TaskStack.Count == 2, 3000));
            // The order of tasks in a folder is not checked, so rows are sorted before comparing.
            Assert.Equal(new[] { "mA|Vo 10V", "P|mA" }, Rows().OrderBy(s => s).ToArray());

            Tap(cal, BACK, FOOTER);
            Assert.True(p.WaitFor(() => Menu.TaskStack.Count == 1, 3000));
            Assert.Contains("CALIBRATOR", Rows());
            // Back returns to the root list but stays on page 1.
            Assert.Equal(1, p.Run(() => Pages.SelectedPageIndex));
        }

        [Fact]
        public void NextPagesThroughALongFolderListingHelpTasksFirst()
        {
            string[] names = { "a1", "a2", "a3", "a4", "a5" };
            foreach (string s in names)
            {
                File.Copy(FACTORY_TASK, USER + s + ".xml", true);
            }
            // Six tasks in USER fill one screen of four rows plus a second screen of two. The file
            // with the factory name is listed first and shown by its parameters as "P|mA". The
            // five others show their file names.
            File.Copy(FACTORY_TASK, USER + "M=ID_P,S=CH1 mA,h=0.xml", true);
            try
            {
                OpenFolder("USER");
                string[] first = Rows();
                Assert.Equal(4, first.Length);
                Assert.Equal("P|mA", first[0]);

                Tap(cal, SAVE, FOOTER);
                // Here the SAVE position pages forward; the wait ends once the top row has
                // changed.
                Assert.True(p.WaitFor(() => Rows()[0] != first[0], 3000));
                string[] second = Rows();
                Assert.Equal(2, second.Length);
                Assert.Equal(names, first.Skip(1).Concat(second).OrderBy(s => s).ToArray());

                Tap(cal, SAVE, FOOTER);
                // Paging from the last screen goes back to the first one.
                Assert.True(p.WaitFor(() => Rows().SequenceEqual(first), 3000));
            }
            finally
            {
                foreach (string s in names)
                {
                    File.Delete(USER + s + ".xml");
                }
                File.Delete(USER + "M=ID_P,S=CH1 mA,h=0.xml");
            }
        }

        [Fact]
        public void ChoosingATaskLoadsItAndRebuildsTheWindowsWithItsFunctions()
        {
            KeepingTheSetup(() =>
            {
                OpenFolder("CALIBRATOR");
                TapRow("P|mA");
                // The P|mA task sets window 0 to an mA source and window 2 to a P1 measurement.
                // The longer 10000 limit covers the rebuilding of the windows.
                Assert.True(p.WaitFor(() => Window(0) == "FUNCTION_MA IO_SOURCE" && Window(2) == "FUNCTION_P1 IO_MEASURE", 10000),
                    "windows: " + Window(0) + ", " + Window(2));
                E_FUNCTION_TYPE eWindow3 = E_FUNCTION_TYPE.FUNCTION_NULL;
                p.Run(() => Program.Instrument.UserFunction.GetSelectedFunction(2, out eWindow3));
                Assert.Equal(E_FUNCTION_TYPE.FUNCTION_P1, eWindow3);
                // After the load, the page panel returns to the main screen.
                Assert.True(p.WaitFor(() => Pages.SelectedPageIndex == 0, 5000), "the main screen shows the windows");
                Assert.NotNull(p.Run(() => cal.GetFunctionView(E_FUNCTION_AREA.P1_FUNC_AREA).GetChannelWindow()));
            });
        }

        [Fact]
        public void SaveStoresTheCurrentSetupAsAUserTask()
        {
            try
            {
                SaveAs("tt saved");
                p.Answer(DialogResult.OK);
                // The saved task's text must equal the current settings file's text.
                Assert.Equal(File.ReadAllText(SettingsFile), File.ReadAllText(USER + "tt saved.xml"));

                // The task list is still showing after the save, so the USER folder can be tapped
                // straight away.
                TapRow("USER");
                Assert.True(p.WaitFor(() => Rows().Contains("tt saved"), 3000));
            }
            finally
            {
                File.Delete(USER + "tt saved.xml");
            }
        }

        [Fact]
        public void AddToFavouritesCopiesTheTickedTaskToUser()
        {
            string sCopy = USER + Path.GetFileName(FACTORY_TASK);
            File.Delete(sCopy);
            try
            {
                OpenFolder("CALIBRATOR");
                int i = Array.IndexOf(Rows(), "P|mA");
                // The checkbox sits 18 pixels above a row's tap point, at y = 120 + 82 * i and x =
                // 248.
                Tap(cal, CHECKBOX, 120 + 82 * i);
                // With a factory task ticked, the fourth footer button asks for confirmation; Yes
                // copies the file into USER under the same name.
                Tap(cal, BUTTON4, FOOTER);
                p.Answer(DialogResult.Yes);
                Assert.True(p.WaitFor(() => File.Exists(sCopy), 3000));
                Assert.Equal(File.ReadAllText(FACTORY_TASK), File.ReadAllText(sCopy));
            }
            finally
            {
                File.Delete(sCopy);
            }
        }

        [Fact]
        public void DeleteAsksFirstThenRemovesTheUserTaskAndRefreshesTheList()
        {
            File.Copy(FACTORY_TASK, USER + "tt delete.xml", true);
            try
            {
                OpenFolder("USER");
                int i = Array.IndexOf(Rows(), "tt delete");
                Tap(cal, CHECKBOX, 120 + 82 * i);

                Tap(cal, BUTTON4, FOOTER);
                // Answering No leaves the file in place, and the tick stays set for the second
                // press.
                p.Answer(DialogResult.No);
                Assert.True(File.Exists(USER + "tt delete.xml"));

                Tap(cal, BUTTON4, FOOTER);
                p.Answer(DialogResult.Yes);
                Assert.True(p.WaitFor(() => !File.Exists(USER + "tt delete.xml"), 3000));
                Assert.True(p.WaitFor(() => !Rows().Contains("tt delete"), 3000), "the list is refreshed");
            }
            finally
            {
                File.Delete(USER + "tt delete.xml");
            }
        }

        [Fact]
        public void IdosTasksAreShownOnlyWithTheIdosSensorConnected()
        {
            // The current connections are recorded so the finally block can restore them.
            bool bIdos = p.Run(() => cal.GetIdosConnected());
            bool bTerps = p.Run(() => cal.GetTerpsConnected());
            try
            {
                if (bIdos)
                {
                    // AmcStubSendEvent raises sensor events so that only TERPS is connected.
                    AmcStubSendEvent("WM_MESG_SENSOR_DISCONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
                }
                AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_TERPS);
                Assert.True(p.WaitFor(() => cal.GetTerpsConnected() && !cal.GetIdosConnected(), 5000));
                OpenFolder("PRESSURE");
                // With only TERPS connected, the PRESSURE folder lists just the TERPS task.
                Assert.Equal(new[] { "P-TERPS|mA" }, Rows());

                AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
                Assert.True(p.WaitFor(() => cal.GetIdosConnected(), 5000));
                OpenFolder("PRESSURE");
                // Once IDOS is connected too, its task joins the list.
                Assert.Equal(new[] { "P-IDOS|mA", "P-TERPS|mA" }, Rows().OrderBy(s => s).ToArray());
            }
            finally
            {
                // A sensor is disconnected only if it was not connected at the start. IDOS, if it
                // was connected before, has already been reconnected by the test.
                if (!bIdos)
                {
                    AmcStubSendEvent("WM_MESG_SENSOR_DISCONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
                }
                if (!bTerps)
                {
                    AmcStubSendEvent("WM_MESG_SENSOR_DISCONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_TERPS);
                }
                p.WaitFor(() => cal.GetIdosConnected() == bIdos && cal.GetTerpsConnected() == bTerps, 5000);
            }
        }

        [Fact]
        public void SavingUnderAnExistingNameReplacesThatTask()
        {
            // The old file holds plain text, so a match with the settings file shows it was
            // overwritten.
            File.WriteAllText(USER + "tt same.xml", "old");
            try
            {
                SaveAs("tt same");
                p.Answer(DialogResult.OK);
                Assert.Equal(File.ReadAllText(SettingsFile), File.ReadAllText(USER + "tt same.xml"));
            }
            finally
            {
                File.Delete(USER + "tt same.xml");
            }
        }

        [Fact]
        public void AnEmptyNameIsRefusedAndNothingIsSaved()
        {
            // The folder listing is taken before and after; equal arrays show no file was written.
            string[] before = Directory.GetFiles(USER);
            SaveAs(string.Empty);
            // An empty name brings two messages, an error and then a save message, each answered
            // with OK. Each text Answer returns must begin with the translated id followed by " |
            // ".
            Assert.StartsWith(DInstrument.Translate("ID_ERROR") + " | ", p.Answer(DialogResult.OK));
            Assert.StartsWith(DInstrument.Translate("ID_SAVE") + " | ", p.Answer(DialogResult.OK));
            Assert.Equal(before, Directory.GetFiles(USER));
        }

        [Fact]
        public void ATaskThatFailsToLoadLeavesAnEmptyReadableSetup()
        {
            // The text stops inside an opened Key element, so it is not a complete XML document.
            File.WriteAllText(USER + "tt broken.xml", "<CalibratorSettings><Global><Key>");
            try
            {
                KeepingTheSetup(() =>
                {
                    OpenFolder("USER");
                    TapRow("tt broken");
                    // The failed load leaves both windows as FUNCTION_NULL measurements. The
                    // settings file still holds a CalibratorSettings document, and the broken task
                    // file is kept.
                    Assert.True(p.WaitFor(() => Window(0) == "FUNCTION_NULL IO_MEASURE" && Window(2) == "FUNCTION_NULL IO_MEASURE", 10000));
                    Assert.Contains("CalibratorSettings", File.ReadAllText(SettingsFile));
                    Assert.True(File.Exists(USER + "tt broken.xml"));
                });
            }
            finally
            {
                File.Delete(USER + "tt broken.xml");
            }
        }
    }
}
