using System;
using System.Runtime.InteropServices;

namespace NorleVel
{
    /// <summary>
    /// Operating system (coredll) helpers.
    /// </summary>
    public static class CoreDLL
    {
        private const int IDC_WAIT = 32514;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr SetCursor(IntPtr hCursor);

        /// <summary>
        /// Shows the wait cursor, or removes it.
        /// </summary>
        public static void ShowWaitCursor(bool bShow)
        {
            SetCursor(bShow ? LoadCursor(IntPtr.Zero, IDC_WAIT) : IntPtr.Zero);
        }
    }
}
