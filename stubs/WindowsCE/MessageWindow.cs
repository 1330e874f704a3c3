// Part of the stand-in for Microsoft.WindowsCE.Forms: posting window messages through coredll.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// Sends and posts window messages (System.Windows.Forms.Message) through coredll.
    /// </summary>
    public class MessageWindow
    {
        [DllImport("coredll.dll", EntryPoint = "PostMessage", SetLastError = true)]
        private static extern bool PostMessageNative(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Puts the message in the queue of the message's window and returns at once.
        /// </summary>
        public static void PostMessage(ref Message msg)
        {
            PostMessageNative(msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }
    }
}
