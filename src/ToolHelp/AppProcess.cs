using System;
using System.Runtime.InteropServices;

namespace ToolHelp
{
    /// <summary>
    /// Queries about the processes that run on the device.
    /// </summary>
    public static class AppProcess
    {
        [DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
        private static extern IntPtr FindWindowCE(string lpClassName, string lpWindowName);

        /// <summary>
        /// True when the Windows shell (explorer, owner of the task bar) runs.
        /// </summary>
        public static bool ExplorerRunning()
        {
            return FindWindowCE("HHTaskBar", null) != IntPtr.Zero;
        }
    }
}
