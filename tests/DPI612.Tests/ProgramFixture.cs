using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NorleVel;
using Resco.UIElements;
using Resco.UIElements.Controls;
using Welvirix;
using Welvirix.UI.Controls;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;
using Welvirix.UI.Forms.Utils;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// The tests that need the started program share it: [Collection("Program")] on the test class and
    /// a ProgramFixture constructor parameter.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }

    /// <summary>
    /// Starts the program once, as its Main does (Program.Main: Program.Start, then Application.Run on the
    /// calibrator), on its own UI thread whose message loop keeps running: the device stand-in's messages
    /// are handled there while a test waits. Copies flash/ to /NANDFlash/AMC first if it is not there.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        private readonly Thread m_UiThread;

        public ProgramFixture()
        {
            // The Languages folder stands for the whole copy: if it exists, flash/ is not copied
            // again, even when other folders are missing.
            if (!Directory.Exists("/NANDFlash/AMC/Languages"))
            {
                // CallerFilePath gives the directory of this source file at build time, so flash/
                // is found next to the test sources, not the output folder.
                Program.CopyFolderContents(Path.Combine(ThisDirectory(), "../../flash"), "/NANDFlash/AMC");
            }
            // WinForms only accepts this before any window is made. CatchException sends UI-thread
            // exceptions to ThreadException instead of ending the test host.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            m_UiThread = new Thread(() =>
            {
                // The handler is added on the UI thread before Main, so an exception in a message
                // handler is printed and the loop goes on serving later tests.
                Application.ThreadException += (s, e) => Console.Error.WriteLine("UI thread: " + e.Exception);
                Program.Main();
            });
            // WinForms needs a single-threaded apartment, and it must be set before Start.
            m_UiThread.SetApartmentState(ApartmentState.STA);
            // If the loop does not end within Dispose's join, a background thread still lets the
            // test host exit.
            m_UiThread.IsBackground = true;
            m_UiThread.Start();
            try
            {
                // The handle check comes first because Invoke needs a handle; until it exists,
                // WaitFor does not run the condition.
                Assert.True(WaitFor(() => Program.formCalibrator != null && Program.formCalibrator.IsHandleCreated
                    && !Program.isInitializing, 30000), "the program did not start");
                Assert.True(WaitFor(Settled, 30000), "the start's functions did not settle");
            }
            catch
            {
                Dispose();      // else the engine's thread keeps the test host from exiting
                throw;
            }
        }

        /// <summary>No function of the calibrator is changing: the engine has said each is ready, its "function setting" banner is gone.</summary>
        public static bool Settled()
        {
            // m_iFunctionsChanging is read by name. If the field is renamed, Field returns null
            // and the unboxing cast throws.
            return !Program.isChangingFunctions && (int)Field(Program.formCalibrator, "m_iFunctionsChanging") == 0
                && !Application.OpenForms.OfType<GFormBanner>().Any(b => b.Visible);
        }

        /// <summary>Closes the message boxes left open and shows the main screen again, settled.</summary>
        public void Home()
        {
            Run(() =>
            {
                // ToList takes a copy first, because each Close changes OpenForms while the loop
                // runs.
                foreach (GMessageBox box in Application.OpenForms.OfType<GMessageBox>().ToList())
                {
                    box.Close();
                }
                Program.navigationRemoveAll();
                Program.navigationShowCalibrator();
            });
            // The result is not checked: Home returns after 5 s even if the functions have not
            // settled.
            WaitFor(Settled, 5000);
        }

        /// <summary>Runs an action on the UI thread and waits for it.</summary>
        public void Run(Action action)
        {
            Program.formCalibrator.Invoke(action);
        }

        /// <summary>Runs a function on the UI thread and returns its result.</summary>
        public T Run<T>(Func<T> func)
        {
            // Invoke returns object; the cast unboxes value types such as bool and double.
            return (T)Program.formCalibrator.Invoke(func);
        }

        /// <summary>Starts an action on the UI thread without waiting (e.g. one that opens a modal dialog).</summary>
        public void Post(Action action)
        {
            // Invoke would block until a modal dialog opened by the action closes, so an action
            // that opens one must be posted.
            Program.formCalibrator.BeginInvoke(action);
        }

        /// <summary>Lets the UI thread handle its messages (device readings, timers, ...) for ms milliseconds.</summary>
        public void Pump(int ms)
        {
            // The message loop runs on its own thread, so sleeping here lets it work; nothing is
            // pumped on the calling thread.
            Thread.Sleep(ms);
        }

        /// <summary>Waits up to ms milliseconds until the condition, checked on the UI thread, holds.</summary>
        public bool WaitFor(Func<bool> condition, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Form form = Program.formCalibrator;
                // The condition runs on the UI thread, at least once even when ms is 0, and is
                // retried every 50 ms.
                if (form != null && form.IsHandleCreated && (bool)form.Invoke(condition))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            while (DateTime.Now < end);
            return false;
        }

        /// <summary>Stops the device's engine and the UI thread's message loop.</summary>
        public void Dispose()
        {
            // This is also called when the start failed, so formCalibrator may be null or have no
            // handle yet. The engine is stopped whether or not the loop is running.
            Welvirix.DLL.AmcExit();
            if (Program.formCalibrator != null && Program.formCalibrator.IsHandleCreated)
            {
                // ExitThread must run on the UI thread. It is posted, so Dispose does not wait on
                // a loop that is ending.
                Post(Application.ExitThread);
            }
            // The wait is bounded: after 5 s Dispose returns even if the thread is still running.
            m_UiThread.Join(5000);
        }

        #region Driving the screens as a user does
        [DllImport("AmcFunction")] public static extern int AmcStubSendEvent(string sName, int w, int l);
        [DllImport("AmcFunction")] public static extern int AmcStubCommand(string sLine);
        [DllImport("AmcFunction")] public static extern int AmcStubTransmitted(StringBuilder sText, int iSize);

        /// <summary>What the engine has sent on the serial port since the last call (and clears it).</summary>
        public static string Transmitted()
        {
            // The buffer's capacity is passed as its size, so the native side is given room for at
            // most 65536 characters.
            StringBuilder sb = new StringBuilder(65536);
            AmcStubTransmitted(sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>A field of an object, public or not, declared on its class or a base class.</summary>
        public static object Field(object obj, string sName)
        {
            // GetField with NonPublic does not find private fields declared on a base class, hence
            // the walk up BaseType. The result is null if no class in the chain declares the
            // field.
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return f.GetValue(obj);
                }
            }
            return null;
        }

        /// <summary>
        /// Depth first: each element comes before its children. The children are copied with ToList
        /// before the walk.
        /// </summary>
        public static IEnumerable<UIElement> Tree(UIElement e)
        {
            UIScrollView view = e as UIScrollView;
            return new[] { e }.Concat(view == null ? new UIElement[0] : view.Children.Cast<UIElement>().ToList().SelectMany(Tree));
        }

        /// <summary>The elements of a form, the children of its scroll views included.</summary>
        public static IEnumerable<UIElement> Elements(Form form)
        {
            // Only elements under UIElementPanelControl controls are found; other controls on the
            // form are skipped.
            return form.Controls.OfType<UIElementPanelControl>().SelectMany(c => c.Children.Cast<UIElement>()).SelectMany(Tree);
        }

        /// <summary>The items on the first page of the menu on top, top to bottom, left to right.</summary>
        public static GPanelMenuItem[] MenuItems()
        {
            // The cast throws if the top form is not a GFormMenu.
            return ((GFormMenu)Program.navigationGetTop()).panelPageOne.Children.OfType<GPanelMenuItem>()
                .OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X).ToArray();
        }

        /// <summary>Captions of the items on the first page of the menu on top.</summary>
        public string[] Items()
        {
            return Run(() => MenuItems().Select(i => i.Caption.Text).ToArray());
        }

        /// <summary>Touches the first menu item that passes the test (after the touch debounce).</summary>
        public void Tap(Func<GPanelMenuItem, bool> which)
        {
            Post(() =>
            {
                GPanelMenuItem item = MenuItems().First(which);
                // The click handler is called directly; Pump then gives it time to act.
                item.GPanelMenuItem_Click(item, null);
            });
            Pump(500);
        }

        /// <summary>Touches the menu item with this caption, paging the menu on (button 4) until it shows.</summary>
        public void Tap(string sCaption)
        {
            // At most 8 pages are tried. If the caption is still not shown, First in Tap throws
            // InvalidOperationException.
            for (int i = 0; i < 8 && !Items().Contains(sCaption); i++)
            {
                Footer(4);
            }
            Tap(i => i.Caption != null && i.Caption.Text == sCaption);
        }

        /// <summary>Presses footer button n (1 Back, 2 Home, 3 and 4 the form's own) of the top form or the given one.</summary>
        public void Footer(int n, Form form = null)
        {
            Func<GUIButton> button = () =>
            {
                GPanelFooter footer = Elements(form ?? Program.navigationGetTop()).OfType<GPanelFooter>().First();
                // Any n other than 1, 2 or 3 presses button 4.
                return n == 1 ? footer.getButton1() : n == 2 ? footer.getButton2() : n == 3 ? footer.getButton3() : footer.getButton4();
            };
            Assert.True(Run(() => button().Visible), "footer button " + n + " shown");
            // The click is posted because it may open a modal form.
            Post(() => button().PerformClick());
            Pump(600);
        }

        /// <summary>Types keys (by text or name) on the keypad that is open and presses OK.</summary>
        public void Keypad<T>(params string[] keys) where T : GForm
        {
            Assert.True(WaitFor(() => Application.OpenForms.OfType<T>().Any(f => f.Visible), 5000), typeof(T).Name + " shown");
            Form keypad = Run(() => (Form)Application.OpenForms.OfType<T>().First(f => f.Visible));
            foreach (string key in keys)
            {
                // the QWERTY keypad keeps its letters/digits page: "123" goes to the digits if they aren't shown
                if (key == "123" && Run(() => Elements(keypad).OfType<UIButton>().Any(b => b.Visible && b.Text == "0")))
                {
                    // With the digits already shown, pressing "123" would switch back to the
                    // letters, so it is skipped.
                    continue;
                }
                UIButton button = Run(() => Elements(keypad).OfType<UIButton>()
                    .FirstOrDefault(b => b.Visible && (b.Text == key || b.Name == key || (key == "123" && b.Name == "type")) && !(b is GUIButton)));
                Assert.True(button != null, "key " + key);
                Run(() => button.PerformClick());
            }
            // Footer button 3 of the keypad is its OK.
            Footer(3, keypad);
        }

        /// <summary>Answers the newest message box with the button of this text id; returns its texts joined by '|'.</summary>
        public string Answer(string sButtonId)
        {
            Assert.True(WaitFor(() => Application.OpenForms.OfType<GMessageBox>().Any(f => f.Visible), 5000), "message box shown");
            // Last is taken as the newest, the one on top.
            Form box = Run(() => (Form)Application.OpenForms.OfType<GMessageBox>().Last(f => f.Visible));
            string sTexts = Run(() => string.Join("|", Elements(box).Where(e => e.Visible).OfType<UILabel>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t))));
            // The button is found by its translated text, so this depends on the loaded language
            // table.
            UIButton button = Run(() => Elements(box).OfType<UIButton>().First(b => b.Text == DInstrument.Translate(sButtonId)));
            // Clicking closes the modal box, so the click is posted rather than invoked.
            Post(() => button.PerformClick());
            Pump(300);
            return sTexts;
        }

        /// <summary>Waits for the message box a handler opened, answers it and returns "title | text".</summary>
        public string Answer(DialogResult eAnswer)
        {
            GMessageBox box = null;
            // box is set inside the condition, on the UI thread, and the later steps use it.
            Assert.True(WaitFor(() => (box = Application.OpenForms.OfType<GMessageBox>().LastOrDefault(f => f.Visible)) != null, 5000), "a message box opens");
            string sText = Run(() => ((UILabel)Field(box, "title")).Text + " | " + ((UILabel)Field(box, "body")).Text);
            // Setting DialogResult on a modal form closes it.
            Run(() => box.DialogResult = eAnswer);
            Assert.True(WaitFor(() => box.IsDisposed || !box.Visible, 5000), "the message box closes");
            return sText;
        }
        #endregion

        /// <summary>
        /// CallerFilePath fills sPath with this file's path at build time; callers pass nothing.
        /// </summary>
        private static string ThisDirectory([CallerFilePath] string sPath = "")
        {
            return Path.GetDirectoryName(sPath);
        }
    }
}
