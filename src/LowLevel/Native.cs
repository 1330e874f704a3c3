using System;
using System.Runtime.InteropServices;

namespace LowLevel
{
    /// <summary>
    /// Window functions of the operating system (coredll).
    /// </summary>
    public static class Native
    {
        /// <summary>
        /// Puts the window's thread into the foreground and activates the window.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Brings the window to the top of the Z order.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool BringWindowToTop(IntPtr hWnd);
    }
}
