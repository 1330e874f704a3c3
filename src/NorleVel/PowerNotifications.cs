/*
 * Listens for device power-state changes on a background thread and raises StatusChanged with each
 * notification's flags and power-state name. The constructor creates a named message queue,
 * registers it for power notifications and prepares the worker thread; Start runs that thread and
 * Stop ends it. The worker waits on the queue in one-second slices, reads each message, decodes it
 * and passes it to subscribers, so handlers run on the worker thread rather than the UI thread.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace NorleVel
{
    public class PowerNotifications
    {
        #region Win32

        // Power states
        public enum POWER_STATE: uint
        {
            ON = 0x00010000,
            OFF = 0x00020000,
            BOOT = 0x00040000,
            CRIT = 0x00080000,
            IDLE = 0x00100000,
            SUSPEND = 0x00200000,
            RESET = 0x00800000,
            USERIDLE = 0x01000000,
            BACKLIGHTON = 0x02000000,
            PASSWORD = 0x10000000
        }

        // MessageQueue characteristics
        public struct MsgQOptions
        {
            /// <summary>
            /// dwSize must hold the marshalled size of the whole struct, which the constructor
            /// fills in from Marshal.SizeOf.
            /// </summary>
            public uint dwSize;
            public uint dwFlags;
            public uint dwMaxMessages;
            public uint cbMaxMessage;
            /// <summary>
            /// A C# bool marshals as a 4-byte Win32 BOOL by default, matching the native field.
            /// </summary>
            public bool bReadAccess;
        }


        #region P/Invokes

        /// <summary>
        /// Registers for power state notifications
        /// </summary>
        /// <param name="hMsgQ">Message queue for notifications</param>
        /// <param name="Flags">The power notifications we are interested in</param>
        /// <returns>Handle to a notification or NULL</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr RequestPowerNotifications(IntPtr hMsgQ, uint Flags);

        /// <summary>
        /// Block till either notification arrives or time elapses
        /// </summary>
        /// <param name="hHandle"></param>
        /// <param name="wait"></param>
        /// <returns>Returns timeout if time elapsed</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern UInt32 WaitForSingleObject(IntPtr hHandle, int wait);

        /// <summary>
        /// Creates a message queue for notifications
        /// </summary>
        /// <param name="name"></param>
        /// <param name="options"></param>
        /// <returns>Message queue handle</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr CreateMsgQueue(string name,
          ref MsgQOptions options);

        /// <summary>
        /// Wraps the Win32 ReadMsgQueue
        /// </summary>
        /// <param name="hMsgQ"></param>
        /// <param name="lpBuffer"></param>
        /// <param name="cbBufSize"></param>
        /// <param name="lpNumRead"></param>
        /// <param name="dwTimeout"></param>
        /// <param name="pdwFlags"></param>
        /// <returns></returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool ReadMsgQueue(IntPtr hMsgQ,
          System.Byte[] lpBuffer,
          UInt32 cbBufSize,
          ref UInt32 lpNumRead,
          int dwTimeout,
          ref UInt32 pdwFlags);

        #endregion

        #endregion

        #region Event handling
        public class PowerStatusEventArgs : EventArgs
        {
            private uint m_Flags;
            private string m_Name;

            public PowerStatusEventArgs(uint flags, string name)
            {
                m_Flags = flags;
                m_Name = name;
            }

            public uint Flags {
                get { return m_Flags; }
                set { m_Flags = value; }
            }

            public string Name {
                get { return m_Name; }
                set { m_Name = value; }
            }
        }

        public event EventHandler<PowerStatusEventArgs> StatusChanged;
        IntPtr _intPtr = IntPtr.Zero;
        #endregion

        #region Methods

        /// <summary>
        /// Only constructor
        /// </summary>
        public PowerNotifications()
        {
            // Create MsgQueue
            MsgQOptions mqo = new MsgQOptions();
            mqo.dwFlags = 0;
            // Up to 20 queued messages of at most 10000 bytes each; DoWork's MAX_BUFFER uses the
            // same 10000, so any message fits its buffer.
            mqo.dwMaxMessages = 20;
            mqo.cbMaxMessage = 10000;
            mqo.bReadAccess = true;
            mqo.dwSize = (uint)Marshal.SizeOf(mqo);

            // Start collecting notifications
            _intPtr = CreateMsgQueue(@"Power Queue", ref mqo);
            if (_intPtr != IntPtr.Zero)
            {
                RequestPowerNotifications(_intPtr, 1);
                _thread = new System.Threading.Thread(DoWork);
            }

            // Program.Instrument.PowerUpdate is subscribed here, so it receives every
            // notification, on the worker thread.
            StatusChanged += new EventHandler<PowerStatusEventArgs>(Program.Instrument.PowerUpdate);
        }

        public void Start()
        {
            _thread.Start();
        }

        public void Stop()
        {
            // _done lets the loop exit at its next check; the abort then stops a thread still
            // inside a wait, and DoWork catches the ThreadAbortException.
            _done = true;
            _thread.Abort();
        }

        #endregion

        #region Notification Thread

        Thread _thread;
        bool _done;

        // Background thread
        private void DoWork()
        {
            const int MAX_BUFFER = 10000;
           
            byte[] buffer = new byte[MAX_BUFFER];
            uint nRead = 0;
            uint flags = 0;

            try
            {

                while (!_done)
                {
                    // Wait 1 second for any notifications
                    if (0 == WaitForSingleObject(_intPtr, 1000))
                    {
                        // A timeout of -1 waits without limit, but the queue has just been
                        // signalled, so a message is ready; nRead receives the number of bytes
                        // read.
                        if (ReadMsgQueue(this._intPtr, buffer, (uint)buffer.Length, ref nRead, -1, ref flags))
                        {
                            ConvertByteArray(buffer, 0);
                            // The message begins with three 32-bit fields: a value at byte 0, the
                            // flags at byte 4 and the name's byte length at byte 8.
                            flags = ConvertByteArray(buffer, 4);
                            string name = ExtractPowerMsg(buffer, nRead);
                            OnStatusChanged(new PowerStatusEventArgs(flags, name));
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        private string ExtractPowerMsg(byte[] buf, uint nRead)
        {
            ConvertByteArray(buf, 0);
            ConvertByteArray(buf, 4);
            int length = (int)ConvertByteArray(buf, 8);

            // The name follows at byte 12 as UTF-16 text; length counts bytes, so a length of 10
            // yields a 5-character name.
            string newName = Encoding.Unicode.GetString(buf, 12, length);

            return newName;
        }

        private uint ConvertByteArray(byte[] array, int offset)
        {
            // Reads four bytes at offset in the machine's byte order; offset + 4 must not exceed
            // the array length.
            return BitConverter.ToUInt32(array, offset);
        }

        #endregion

        protected virtual void OnStatusChanged(PowerStatusEventArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(this, e);
        }

    }
}
