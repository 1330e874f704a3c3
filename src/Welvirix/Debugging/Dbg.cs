/*
 * Sends a message to the kernel debug output through NKDbgPrintfW, but only when output equals 1;
 * any other value suppresses it.
 */
using System.Runtime.InteropServices;

namespace Welvirix.Debugging
{
    static public class Dbg
    {
        [DllImport("coredll", EntryPoint = "NKDbgPrintfW")]
        private static extern void NKDbgPrintfW(string str);

        static public void RETAILMSG(int output, string message)
        {
            if (output == 1)
            {
                Dbg.NKDbgPrintfW(message);
            }
        }

    }
}
