using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using NorleVel;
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
            if (!Directory.Exists("/NANDFlash/AMC/Languages"))
            {
                Program.CopyFolderContents(Path.Combine(ThisDirectory(), "../../flash"), "/NANDFlash/AMC");
            }
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            m_UiThread = new Thread(() =>
            {
                Application.ThreadException += (s, e) => Console.Error.WriteLine("UI thread: " + e.Exception);
                Program.Main();
            });
            m_UiThread.SetApartmentState(ApartmentState.STA);
            m_UiThread.IsBackground = true;
            m_UiThread.Start();
            Assert.True(WaitFor(() => Program.formCalibrator != null && Program.formCalibrator.IsHandleCreated
                && !Program.isInitializing, 30000), "the program did not start");
        }

        /// <summary>Runs an action on the UI thread and waits for it.</summary>
        public void Run(Action action)
        {
            Program.formCalibrator.Invoke(action);
        }

        /// <summary>Runs a function on the UI thread and returns its result.</summary>
        public T Run<T>(Func<T> func)
        {
            return (T)Program.formCalibrator.Invoke(func);
        }

        /// <summary>Starts an action on the UI thread without waiting (e.g. one that opens a modal dialog).</summary>
        public void Post(Action action)
        {
            Program.formCalibrator.BeginInvoke(action);
        }

        /// <summary>Lets the UI thread handle its messages (device readings, timers, ...) for ms milliseconds.</summary>
        public void Pump(int ms)
        {
            Thread.Sleep(ms);
        }

        /// <summary>Waits up to ms milliseconds until the condition, checked on the UI thread, holds.</summary>
        public bool WaitFor(Func<bool> condition, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Form form = Program.formCalibrator;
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
            Welvirix.DLL.AmcExit();
            Post(Application.ExitThread);
            m_UiThread.Join(5000);
        }

        private static string ThisDirectory([CallerFilePath] string sPath = "")
        {
            return Path.GetDirectoryName(sPath);
        }
    }
}
