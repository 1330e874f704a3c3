/*
 * Rotates the display through ChangeDisplaySettingsEx in coredll.dll, and hides or shows the
 * window whose class name is "HHTaskBar". SetPortraitMode and SetLandScapeMode pass an orientation
 * value to Rotate. Rotate fills only the size, field mask and orientation of a fresh DEVMODE,
 * applies it, and then sends a left-button-down message to the task bar window. ShowTaskBar turns
 * a bool into a show command for the same window. Both window steps swallow any exception.
 */
using System;
using System.Runtime.InteropServices;

namespace NorleVel.Main
{
    /// <summary>
    /// Screen orientation and task bar visibility for hide/show
    /// </summary>
    public class RotateDisplay
    {
        /// <summary>
        /// Required for showing and hiding Taskbar
        /// /// </summary>
        private const int SW_HIDE = 0;           // Hides the window and activates another window.
        private const int SW_SHOW = 5;           // Activates the window and displays it in its current size and position.

        private const int
        ENUM_CURRENT_SETTINGS = -1;

        /// <summary>
        /// These orientation values are bit values, not a sequence: DMDO_270 is 4, not 3. The shown
        /// methods pass only DMDO_DEFAULT and DMDO_90.
        /// </summary>
        private const int
            DMDO_DEFAULT = 0,
            DMDO_90 = 1,
            DMDO_180 = 2,
            DMDO_270 = 4;

        /// <summary>
        /// This is the standard Win32 left-button-down message. Rotate sends it to the task bar
        /// window after each orientation change.
        /// </summary>
        private const uint WM_LBUTTONDOWN = 0x0201;

        /// <summary>
        /// Rotate passes null as the device name, so the change is aimed at the default display. It
        /// passes 0 for the flags and zero handles for the window and the extra parameter.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int ChangeDisplaySettingsEx(
            string lpszDeviceName,
            ref DEVMODE lpDevMode,
            IntPtr hwnd,
            int dwflags,
            IntPtr lParam);

        /// <summary>
        /// Required for showing and hiding Taskbar
        /// /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
        private static extern IntPtr FindWindowCE(string lpClassName, string lpWindowName);

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg,
        IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Required for showing and hiding Taskbar
        /// /// </summary>
        [DllImport("coredll.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Builds a DEVMODE whose two 32-character string fields are filled with NUL characters and
        /// whose dmSize holds the marshalled size of the structure. Rotate does not use it and
        /// builds its own DEVMODE instead.
        /// </summary>
        public static DEVMODE CreateDevmode()
        {
            DEVMODE d = new DEVMODE();
            d.dmDeviceName = new String(new char[32]);
            d.dmFormName = new String(new char[32]);
            // The native call reads dmSize to learn how large the structure it received is, so
            // this field must match the marshalled layout of DEVMODE.
            d.dmSize = (short)Marshal.SizeOf(d);
            return d;
        }

        /// <summary>
        /// CHanges orientation to protrait
        /// </summary>
        public static void SetPortraitMode()
        {
            Rotate(DMDO_DEFAULT);
        }

        /// <summary>
        /// Changes orientation to landscape
        /// </summary>
        public static void SetLandScapeMode()
        {
            Rotate(DMDO_90);
        }

        /// <summary>
        /// Every other DEVMODE field is left at zero, which is why dmFields below has to mark the
        /// orientation as the only meaningful field.
        /// </summary>
        private static void Rotate(int rotation)
        {
            DEVMODE settings = new DEVMODE();

            settings.dmSize = (short)System.Runtime.InteropServices.Marshal.SizeOf(typeof(DEVMODE));
            // With only the DM_DISPLAYORIENTATION bit set, the zeroed resolution, colour and
            // frequency fields are not part of the requested change.
            settings.dmFields = 0x00800000; // DM_DISPLAYORIENTATION
            settings.dmDisplayOrientation = rotation;

            ChangeDisplaySettingsEx(null, ref settings, IntPtr.Zero, 0, IntPtr.Zero);

            try
            {
                // A null window name matches any title, so the window is found by its class name
                // alone. If no such window exists, the message is skipped.
                IntPtr taskbarHandle = FindWindowCE("HHTaskBar", null);
                if (taskbarHandle != IntPtr.Zero)
                {
                    // Tells Skin the orientation has changed
                    SendMessage(taskbarHandle, WM_LBUTTONDOWN, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch { }
        }

        /// <summary>
        /// A true bShow selects SW_SHOW (5) and false selects SW_HIDE (0). If the task bar window
        /// is not found, nothing happens, and any exception from the lookup or ShowWindow is
        /// discarded.
        /// </summary>
        public static void ShowTaskBar(bool bShow)
        {
            IntPtr taskbarHandle;

            int ShowStatus = SW_HIDE;

            if (bShow)
            {
                ShowStatus = SW_SHOW;
            }

            try
            {
                taskbarHandle = FindWindowCE("HHTaskBar", null);
                if (taskbarHandle != IntPtr.Zero)
                {
                    ShowWindow(taskbarHandle, ShowStatus);
                }
            }
            catch { }
        }

        /// <summary>
        /// The field order and types define the marshalled layout. The private printer fields keep
        /// the later fields at their native offsets, so none may be reordered or removed even
        /// though this class never sets them.
        /// </summary>
        public struct DEVMODE
        {
            /// <summary>
            /// ByValTStr with SizeConst 32 embeds a fixed 32-character buffer inline in the
            /// structure, and longer strings are cut to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            private short dmOrientation;
            private short dmPaperSize;
            private short dmPaperLength;
            private short dmPaperWidth;
            private short dmScale;
            private short dmCopies;
            private short dmDefaultSource;
            private short dmPrintQuality;
            private short dmColor;
            private short dmDuplex;
            private short dmYResolution;
            private short dmTTOption;
            private short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmDisplayOrientation;
        }
    }
}
