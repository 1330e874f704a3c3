/*
 * Lets callers walk the top-level window list and read each window's title and visibility through
 * coredll.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Welvirix.MenuDelegates
{
    /// <summary>
    /// Window functions of the operating system (coredll) used to list the open windows.
    /// </summary>
    public static class Native
    {
        /// <summary>
        /// These are passed as uCmd to GetWindow. Start with the first window, then take the next
        /// one until the call returns IntPtr.Zero.
        /// </summary>
        public const uint GW_HWNDFIRST = 0;
        public const uint GW_HWNDNEXT = 2;

        [DllImport("coredll.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("coredll.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("coredll.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        /// <summary>
        /// nMaxCount counts the terminating null, so size the buffer to GetWindowTextLength plus
        /// one.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("coredll.dll")]
        public static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("coredll.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// A window can close during a walk, so check that its handle is still valid.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern bool IsWindow(IntPtr hWnd);
    }
}
