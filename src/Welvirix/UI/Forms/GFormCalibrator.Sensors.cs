/*
 * Handles sensor connect and disconnect events and source-parameter edits for the calibrator form.
 * On a connect, the sensor's serial number is read first. Connects and disconnects then update the
 * instrument's availability, the form's own connection flags and the status bar, destroy a
 * matching function view and rebuild all views, and finally adjust page scrolling and the channel
 * task list. StoreSensorConnect and StoreSensorDisConnect only record state in m_CurrentState, and
 * ProcessStoredSensorMessages later replays each difference from m_PreHoldState through the full
 * handlers. Firmware upgrade progress is shown by a progress form driven through three phases. The
 * defined-step, PC-step, span-check, ramp and nudge setters compare a new value with the area's
 * function data, store and persist it when it differs, and then push it to the hardware.
 */
namespace Welvirix.UI.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using NorleVel;
    using NorleVel.Controls;
    using NorleVel.FunctionViews;
    using NorleVel.Utilities;
    using Welvirix.Controls;
    using Welvirix.UI.Controllers;

    public partial class GFormCalibrator : GFormMessages
    {
        private ViewUpdateEvent viewUpdateEvent;
        private AutomationDoneEvent automationDoneEvent;
        private FunctionChangeCompleteEvent functionChangeCompleteEvent;
        private VoidFunctionDelegate voidFunctionDelegate;
        private DuciSetupCompleteEvent duciSetupCompleteEvent;
        /// <summary>
        /// Form-side cache of the IDOS connection, written only when SetIdosAvailable runs with
        /// bUpdateDisplay true; GetIdosConnected and GetSensorConnected read this field rather than
        /// the instrument's availability flag, so the two can differ after a call with
        /// bUpdateDisplay false.
        /// </summary>
        private bool m_bIdosConnected;
        /// <summary>
        /// Form-side cache of the TERPS connection, kept the same way as the IDOS cache: written
        /// only by SetTerpsAvailable with bUpdateDisplay true and read by GetTerpsConnected and
        /// GetSensorConnected.
        /// </summary>
        private bool m_bTerpsConnected;
        /// <summary>
        /// Snapshot that ProcessStoredSensorMessages compares against m_CurrentState; only sensors
        /// whose flag differs between the two snapshots are replayed through the connect or
        /// disconnect handlers.
        /// </summary>
        public SensorStates m_PreHoldState;
        /// <summary>
        /// Updated by StoreSensorConnect and StoreSensorDisConnect without running the full
        /// handlers; it keeps only the latest state per sensor, so a connect followed by a
        /// disconnect of the same sensor leaves just false.
        /// </summary>
        public SensorStates m_CurrentState;
        // specific connection status variables
        private bool m_bSensorP1Connected;
        /// <summary>
        /// Filled by DLL.AmcGetSensorSerialNumber in SensorConnectedFunction before availability
        /// changes; GetConnectedSensorSerialNumber returns it for every function type whose name
        /// starts with P1 or SUM_P1.
        /// </summary>
        private uint m_uiP1SerialNumber;
        /// <summary>
        /// Receives the serial number on both IDOS and TERPS connects, so after a TERPS connect it
        /// holds the TERPS serial; GetConnectedSensorSerialNumber returns it for IDOS and TERPS
        /// function types alike.
        /// </summary>
        private uint m_uiIDOSSerialNumber;
        private IContainer components;
        private System.Windows.Forms.Timer TestTimer;
        private System.Windows.Forms.Timer MessageTimer;
        public E_LEAK_STATE eLeakState;
        private int WaitTimeSecs;
        private long CountDownTimerSecs;
        private const string REG_ROOT = @"Software\Torverio\AMC";
        private const string REG_START_TEST = "StartTest";
        private const string REG_TEST_COMPLETE = "TestDone";
        /// <summary>
        /// Index passed to SetWindowLong and GetWindowLong to select a window's procedure, as
        /// defined by the Windows API.
        /// </summary>
        private const int GWL_WNDPROC = -4;
        private const int MAX_BATTERY_LOG_ENTRIES = 50;
        private const double UPPER_BATTERY = 9600.0;
        private const double LOWER_BATTERY = 4800.0;
        private const double BATTERY_OFF_LOWER_FACTOR = 0.9;
        private const double BATTERY_OFF_UPPER_FACTOR = 1.1;
        private DisplayWindow LeakTestDisplayWindow;
        private MeasureFunctionView LeakTestFunctionView;
        /// <summary>
        /// Indexed by function area. The sensor handlers read slot 2 for P1 and slot 4 for IDOS and
        /// TERPS, and the step setters index it with iArea, so once non-null it needs at least five
        /// entries for the slot-4 lookups.
        /// </summary>
        private DisplayWindow[] FunctionWindowArray;
        /// <summary>
        /// Static, so these view arrays are shared by every instance of the form rather than held
        /// per form.
        /// </summary>
        public static FunctionView[] MainFunctionMeasureViewArray;
        public static FunctionView[] MainFunctionSourceViewArray;
        public static FunctionView[] DualFunctionMeasureViewArray;
        public static FunctionView[] DualFunctionSourceViewArray;
        public static FunctionView[] ExternalMeasureViewArray;
        public static FunctionView[] ExternalSourceViewArray;
        public static FunctionView[] GenericMeasureViewArray;
        public static FunctionView[] NullFunctionViewArray;
        protected Resco.UIElements.UIPanel ChannelWindowPanel;
        /// <summary>
        /// CreateTaskList is called on this panel at the end of every sensor connect and disconnect
        /// handler, so the task list reflects the updated sensor state.
        /// </summary>
        protected GUIMenu ChannelSelectPanel;
        /// <summary>
        /// Holds a window procedure pointer for CallWindowProc to forward messages to; starts as
        /// IntPtr.Zero.
        /// </summary>
        private static IntPtr lpPrevWndFunc = IntPtr.Zero;
        /// <summary>
        /// Created once and kept in a static field so the delegate stays reachable for as long as
        /// native code may call it through the pointer handed to SetWindowLong.
        /// </summary>
        private static WndProcDelegate MainViewWndProc = new WndProcDelegate(GFormCalibrator.MainWndProc);
        private bool isInitialised;
        private bool bAllowScrolling;
        private ulong PreventFunctionChangeMask;
        private Thread m_MessageThread;
        private int m_iFunctionsChanging;
        private int NumWindows;
        private bool m_bRestarting;

        /// <summary>
        /// Imports from coredll.dll, the core system library on Windows CE, covering default
        /// message handling, forwarding to a saved procedure, window subclassing and window lookup.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = false)]
        private static extern IntPtr DefWindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        [DllImport("coredll.dll", SetLastError = false)]
        private static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// This overload marshals a managed delegate to a native function pointer, so it installs a
        /// managed window procedure.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, WndProcDelegate newProc);
        /// <summary>
        /// This overload takes a raw pointer, such as a procedure value previously read with
        /// GetWindowLong.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr newProc);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);
        /// <summary>
        /// Bound explicitly to the wide-character export FindWindowW, since coredll exposes the
        /// Unicode entry point under that name.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public void SetIdosAvailable(bool bConnected, bool bUpdateDisplay)
        {
            // Compares against the instrument's current flag, so availability is pushed and the
            // banner shown only on a real change; a connect shows the banner, while a disconnect
            // updates availability with no banner here.
            if (NorleVel.Program.Instrument.GetIdosAvailable() != bConnected)
            {
                if (bConnected)
                {
                    ShowSensorConnectedMessage("ID_IDOS_SENSOR", "ID_CONNECTED");
                }
                NorleVel.Program.Instrument.SetIdosAvailable(bConnected);
            }
            // Display work runs on every call with bUpdateDisplay true, even when availability did
            // not change, so repeating the same value still refreshes the cache, the status bar
            // and the views.
            if (bUpdateDisplay)
            {
                this.m_bIdosConnected = bConnected;
                StatusBarController.getInstance().updateStatusDisplay();
                if (this.FunctionWindowArray != null)
                {
                    // Slot 4 holds the IDOS or TERPS window; its view is destroyed only if the
                    // window currently has type FUNCTION_IDOS, so CreateViews below builds it
                    // fresh for the new state. A window of any other type keeps its view.
                    DisplayWindow displayWindow = this.FunctionWindowArray[4];
                    if (displayWindow != null)
                    {
                        if (displayWindow.Type == E_FUNCTION_TYPE.FUNCTION_IDOS)
                        {
                            FunctionView functionView = displayWindow.GetFunctionView();
                            if (functionView != null)
                            {
                                functionView.Destroy();
                            }
                        }
                    }
                }
                // Rebuilds views for the current window count after the cached flag and status bar
                // are updated, and runs whether or not a view was destroyed above.
                this.CreateViews(this.GetNumWindows());
            }
        }

        public void SetTerpsAvailable(bool bConnected, bool bUpdateDisplay)
        {
            // Same sequence as SetIdosAvailable, applied to TERPS: the banner appears for connects
            // only, and slot 4 is destroyed only when its window has type FUNCTION_TERPS.
            if (NorleVel.Program.Instrument.GetTerpsAvailable() != bConnected)
            {
                // show screen message.
                if (bConnected)
                {
                    ShowSensorConnectedMessage("TERPS", "ID_CONNECTED");
                }
                NorleVel.Program.Instrument.SetTerpsAvailable(bConnected);
            }
            if (bUpdateDisplay)
            {
                this.m_bTerpsConnected = bConnected;
                StatusBarController.getInstance().updateStatusDisplay();
                if (this.FunctionWindowArray != null)
                {
                    DisplayWindow displayWindow = this.FunctionWindowArray[4];
                    if (displayWindow != null)
                    {
                        if (displayWindow.Type == E_FUNCTION_TYPE.FUNCTION_TERPS)
                        {
                            FunctionView functionView = displayWindow.GetFunctionView();
                            if (functionView != null)
                            {
                                functionView.Destroy();
                            }
                        }
                    }
                }
                this.CreateViews(this.GetNumWindows());
            }
        }

        /// <summary>
        /// Updates iDOS availability
        /// </summary>
        /// <param name="bConnected">true if iDOS is available</param>
        public void SetIdosAvailable(bool bConnected)
        {
            // Always passes bUpdateDisplay true, so the cached flag, status bar and views are
            // refreshed on every call.
            SetIdosAvailable(bConnected, true);
        }

        /// <summary>
        /// fetch IDOS connected status
        /// </summary>
        /// <returns>true if IDOS connected</returns>
        public bool GetIdosConnected()
        {
            return this.m_bIdosConnected;
        }
        /// <summary>
        /// Updates Terps Sensor availability
        /// </summary>
        /// <param name="bConnected">true if Terps is available</param>
        public void SetTerpsAvailable(bool bConnected)
        {
            // Always passes bUpdateDisplay true, so the TERPS cache, status bar and views are
            // refreshed on every call.
            SetTerpsAvailable(bConnected, true);
        }

        /// <summary>
        /// fetch Terpsj connected status
        /// </summary>
        /// <returns>true if Terps connected</returns>
        public bool GetTerpsConnected()
        {
            return this.m_bTerpsConnected;
        }

        /// <summary>
        /// Updates Base Sensor Available status
        /// </summary>
        /// <param name="eSensorId">Sensor ID to set status</param>
        /// <param name="bConnected">
        /// true if sensor connected.
        /// false if sensor disconnected.
        /// </param>
        /// <param name="bUpdateDisplay">
        /// true if updating the display.
        /// false if not updating the display.
        /// </param>
        public void SetBaseAvailable(E_SENSOR_ID eSensorId, bool bConnected, bool bUpdateDisplay)
        {
            // P1 is the only sensor handled. With these defaults, any other sensor ID skips the
            // instrument update and the banner, but with bUpdateDisplay true it still refreshes
            // the status bar and window slot 2 if that window shows FUNCTION_P1.
            int DisplayWindowNum = 2;
            E_FUNCTION_TYPE NewFunctionType = E_FUNCTION_TYPE.FUNCTION_P1;
 
            // Read before SetP1Available so it holds the previous availability, which decides
            // whether a banner is shown. Example: p1Flag false and bConnected true gives the
            // connected banner; p1Flag true and bConnected true shows nothing; p1Flag true and
            // bConnected false gives the disconnected banner.
            bool p1Flag = NorleVel.Program.Instrument.GetP1Available();
            if (eSensorId == E_SENSOR_ID.SENSOR_ID_P1)
            {
                DisplayWindowNum = 2;
                NewFunctionType = E_FUNCTION_TYPE.FUNCTION_P1;
                NorleVel.Program.Instrument.SetP1Available(bConnected);
            }
            if (bUpdateDisplay)
            {
                // notify when connected or disconnected
                if (eSensorId == E_SENSOR_ID.SENSOR_ID_P1)
                {
                    // Unlike the IDOS and TERPS setters, both connect and disconnect are
                    // announced. The comparison is against the instrument's earlier flag, not the
                    // old value of this cached field.
                    this.m_bSensorP1Connected = bConnected;
                    if (p1Flag != this.m_bSensorP1Connected)
                    {
                        if (this.m_bSensorP1Connected)
                        {
                            ShowSensorConnectedMessage("ID_PRESSURE_CONNECTION_P1", "ID_CONNECTED");
                        }
                        else
                        {
                            ShowSensorConnectedMessage("ID_PRESSURE_CONNECTION_P1", "ID_DISCONNECTED");
                        }
                    }
                }
                // Update the Status bar with new sensor status, then
                // redraw the display.
                StatusBarController.getInstance().updateStatusDisplay();
                // Refresh the Functionality Module if needed for update
                if (this.FunctionWindowArray != null)
                {
                    DisplayWindow displayWindow = this.FunctionWindowArray[DisplayWindowNum];
                    if (displayWindow != null)
                    {
                        if (displayWindow.Type == NewFunctionType)
                        {
                            FunctionView functionView = displayWindow.GetFunctionView();
                            if (functionView != null)
                            {
                                functionView.Destroy();
                            }
                        }
                    }
                }
                // Runs for every call with bUpdateDisplay true, whether or not the slot-2 view was
                // destroyed.
                this.CreateViews(this.GetNumWindows());
            }
        }

        /// <summary>
        /// Updates Base Sensor Available status.
        /// Defaults to updating to display.
        /// </summary>
        /// <param name="eSensorId">Sensor ID to set status</param>
        /// <param name="bConnected">
        /// true if sensor connected.
        /// false if sensor disconnected.
        /// </param>
        public void SetBaseAvailable(E_SENSOR_ID eSensorId, bool bConnected)
        {
            SetBaseAvailable(eSensorId, bConnected, true);
        }

        /// <summary>
        /// Notifies if a connected and available
        /// Base Sensor is attached.
        /// </summary>
        /// <returns></returns>
        public int GetBaseAvailable()
        {
            // Bit mask of connected base sensors. Only bit 0, for P1, is ever set, so the result
            // is 1 when the form's P1 cache says connected and 0 otherwise.
            int iAvailable = 0;
            if (GetSensorConnected(E_FUNCTION_TYPE.FUNCTION_P1))
            {
                iAvailable |= 0x1;
            }
            return iAvailable;
        }

        public uint GetConnectedSensorSerialNumber(E_FUNCTION_TYPE eFunctionType)
        {
            // Any unlisted function type returns 0. Combined types report the serial of the sensor
            // named first: FUNCTION_P1IDOS gives the P1 field, FUNCTION_IDOSP1 gives the IDOS
            // field, and FUNCTION_SUM_TERPSP1 gives the IDOS field as well.
            uint nSerial = 0;

            switch (eFunctionType)
            {
                case E_FUNCTION_TYPE.FUNCTION_P1:
                case E_FUNCTION_TYPE.FUNCTION_P1IDOS:
                case E_FUNCTION_TYPE.FUNCTION_P1TERPS:
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS:
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS:
                    {
                        nSerial = m_uiP1SerialNumber;
                    }
                    break;
                case E_FUNCTION_TYPE.FUNCTION_IDOS:
                case E_FUNCTION_TYPE.FUNCTION_IDOSP1:
                case E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1:
                case E_FUNCTION_TYPE.FUNCTION_TERPS:
                case E_FUNCTION_TYPE.FUNCTION_TERPSP1:
                case E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1:
                    {
                        nSerial = m_uiIDOSSerialNumber;
                    }
                    break;
            }

            return nSerial;
        }

        /// <summary>
        /// Returns the Sensor Connected Status
        /// </summary>
        /// <returns></returns>
        public bool GetSensorConnected(E_FUNCTION_TYPE eFunctionType)
        {
            // Reads the form's cached flags, not the instrument. Combined types need both sensors:
            // FUNCTION_SUM_P1TERPS with P1 connected and TERPS not gives false. FUNCTION_IDOS,
            // FUNCTION_TERPS and any other unlisted type fall through and return false.
            bool bConnected = false;
            switch (eFunctionType)
            {
                case E_FUNCTION_TYPE.FUNCTION_P1:
                    {
                        bConnected = this.m_bSensorP1Connected;
                    }
                    break;
                case E_FUNCTION_TYPE.FUNCTION_P1IDOS:
                case E_FUNCTION_TYPE.FUNCTION_IDOSP1:
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS:
                case E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1:
                    {
                        bConnected = this.m_bSensorP1Connected && this.m_bIdosConnected;
                    }
                    break;
                case E_FUNCTION_TYPE.FUNCTION_P1TERPS:
                case E_FUNCTION_TYPE.FUNCTION_TERPSP1:
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS:
                case E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1:
                    {
                        bConnected = this.m_bSensorP1Connected && this.m_bTerpsConnected;
                    }
                    break;
            }
            return bConnected;
        }

        public bool GetSensorAvailable(E_FUNCTION_TYPE eFunctionType)
        {
            // Only FUNCTION_P1 is answered, and from the instrument's availability rather than the
            // form cache; every other type returns false.
            bool bAvailable = false;
            switch (eFunctionType)
            {
                case E_FUNCTION_TYPE.FUNCTION_P1:
                    {
                        bAvailable = NorleVel.Program.Instrument.GetP1Available();
                    }
                    break;
            }
            return bAvailable;
        }

        /// <summary>
        /// This function is called when a sensor disconnects
        /// </summary>
        /// <param name="iParam1"></param>
        /// <param name="iParam2">
        /// which sensor id
        /// </param>
        public override void SensorDisconnectedFunction(int iParam1, int iParam2)
        {
            // these states already checked by the calling function
            switch ((E_SENSOR_ID)iParam2)
            {
                // The leak test abort uses the same slot number as the window the availability
                // setter refreshes: 4 for IDOS and TERPS, 2 for P1. Availability is updated first,
                // so views are rebuilt before the abort runs.
                case E_SENSOR_ID.SENSOR_ID_IDOS:
                    {
                        this.SetIdosAvailable(false);
                        this.AbortLeakTest(4);
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_TERPS:
                    {
                        this.SetTerpsAvailable(false);
                        this.AbortLeakTest(4);
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_P1:
                    {
                        // The cast from iParam2 yields the P1 ID, which is the only ID
                        // SetBaseAvailable acts on.
                        this.SetBaseAvailable((E_SENSOR_ID)iParam2, false);
                        this.AbortLeakTest(2);
                    }
                    break;
            }

            // Runs for every sensor ID, including values matching no case: main page scrolling is
            // turned off and the channel task list rebuilt.
            AllowMainPageScroll(false);
            ChannelSelectPanel.CreateTaskList();
        }


        /// <summary>
        /// This function is called when a sensor connects
        /// </summary>
        /// <param name="iParam1"></param>
        /// <param name="iParam2">
        /// which sensor id
        /// </param>
        public override void SensorConnectedFunction(int iParam1, int iParam2)
        {
            switch ((E_SENSOR_ID)iParam2)
            {
                case E_SENSOR_ID.SENSOR_ID_IDOS:
                    {
                        // The serial is read into the field before availability changes, so views
                        // built by the setter can already see the new serial.
                        DLL.AmcGetSensorSerialNumber(17, ref m_uiIDOSSerialNumber);
                        this.SetIdosAvailable(true);
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_TERPS:
                    {
                        // The TERPS serial is written into the same field as the IDOS serial.
                        DLL.AmcGetSensorSerialNumber(34, ref m_uiIDOSSerialNumber);
                        this.SetTerpsAvailable(true);
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_P1:
                    {
                        DLL.AmcGetSensorSerialNumber(15, ref m_uiP1SerialNumber);
                        this.SetBaseAvailable((E_SENSOR_ID)iParam2, true);
                    }
                    break;
            }

            // Scrolling is turned on after any connect, the opposite of the disconnect handler,
            // and the task list is rebuilt for every sensor ID.
            AllowMainPageScroll(true);
            ChannelSelectPanel.CreateTaskList();
        }

        private void ShowSensorConnectedMessage(string Title, string WhatHappened)
        {
            // Both keys are translated separately and joined with " : ", giving banner text of the
            // form sensor name, colon, state, shown in the system highlight colour.
            string sMessage = DInstrument.Translate(Title) + " : " + DInstrument.Translate(WhatHappened);
            NorleVel.Program.ShowBanner(true, sMessage, true, SystemColors.Highlight, 1000);
        }

        private NorleVel.Utilities.ProgressForm UpgradeForm;
        /// <summary>
        /// Pass iparam and display the current Upgrade Status
        /// @see enum FirmwareState
        /// </summary>
        /// <param name="iPhase"></param>
        /// <param name="iResult"></param>
        public override void UpdateSensorUpgradeStatus(int iPhase, int iResult)
        {
            switch (iPhase)
            {
                case 1:// Show Progress Screen
                    {
                        // A new form is created on every phase 1. Phases 2 and 3 depend on phase 1
                        // having run first, since UpgradeForm is assigned only here and set back
                        // to null in phase 3.
                        UpgradeForm = new NorleVel.Utilities.ProgressForm();
                        UpgradeForm.Text = DInstrument.Translate("ID_UPGRADING_FIRMWARE");
                        UpgradeForm.Caption.Text = DInstrument.Translate("ID_PLEASE_WAIT");
                        UpgradeForm.PercentDone.Text = "0%";
                        UpgradeForm.BringToFront();
                        UpgradeForm.Show();
                    }
                    break;
                case 2: //Refresh Progress Bar
                    {
                        // Here iResult is a percentage. For example, 42 gives the text "42%" and a
                        // bar value of 42.
                        UpgradeForm.PercentDone.Text = iResult.ToString() + "%";
                        UpgradeForm.ProgressBarStatus.Value = iResult;
                    }
                    break;
                case 3://Upgrade completed here show results to user. 
                    {
                        UpgradeForm.Close();
                        UpgradeForm = null;
                        string message = DInstrument.Translate("ID_SUCCESSFUL");
                        GMessageBoxIcon icon = GMessageBoxIcon.Information;
                        // Any result other than SUCCESS gives a failed first line plus, for known
                        // codes, a reason on the next line; an unlisted failure code keeps only
                        // the first line. Both checksum codes share one reason, and every failure
                        // switches the icon to Warning. Phases other than 1, 2 and 3 do nothing.
                        if (iResult != (int)FirmwareState.SUCCESS)
                        {
                            message = DInstrument.Translate("ID_FAILED") + ".\r\n";
                            switch (iResult)
                            {
                                case (int)FirmwareState.ERR_FILE_NOT_FOUND:
                                    { message += DInstrument.Translate("ID_UPGRADE_FILE_NOT_FOUND"); }
                                    break;
                                case (int)FirmwareState.ERR_WRITE_FAILED:
                                    { message += DInstrument.Translate("ID_UNABLE_TO_WRITE_TO_SENSOR"); }
                                    break;
                                case (int)FirmwareState.ERR_SENSOR_TIMEOUT:
                                    { message += DInstrument.Translate("ID_SENSOR_NOT_RESPONDING"); }
                                    break;
                                case (int)FirmwareState.ERR_CHECKSUM:
                                case (int)FirmwareState.ERR_INDIVIDUAL_CHECKSUM:
                                    { message += DInstrument.Translate("ID_DATA_REJECTED_BY_SENSOR"); }
                                    break;
                                case (int)FirmwareState.ERR_RECORD_SIZE:
                                    { message += DInstrument.Translate("ID_INVALID_DATA_RECORD"); }
                                    break;
                                case (int)FirmwareState.ERR_INVALID_RECORD_STRUCTURE:
                                    { message += DInstrument.Translate("ID_UPGRADE_FILE_READ_ERROR"); }
                                    break;
                            }
                            icon = GMessageBoxIcon.Warning;
                        }

                        GMessageBox.ShowDialog(DInstrument.Translate("ID_UPGRADE"),
                            message, GMessageBoxButtons.OK, icon, false);
                    }
                    break;
            }
        }


        /// <summary>
        /// store a sensor connection in the current sensor state
        /// </summary>
        public override void StoreSensorConnect(int iParam1, int iParam2)
        {
            // Only records the new state; none of the availability, view, scrolling or leak-test
            // work of SensorConnectedFunction runs until ProcessStoredSensorMessages replays it.
            // Sensor IDs matching no case change nothing.
            switch ((E_SENSOR_ID)iParam2)
            {
                case E_SENSOR_ID.SENSOR_ID_IDOS:
                    {
                        this.m_CurrentState.IdosConnected = true;
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_TERPS:
                    {
                        this.m_CurrentState.TerpsConnected = true;
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_P1:
                    {
                        this.m_CurrentState.P1Connected = true;
                    }
                    break;
            }
        }

        public override void StoreSensorDisConnect(int iParam1, int iParam2)
        {
            // Counterpart of StoreSensorConnect. A later connect for the same sensor overwrites
            // this flag, so only the last event per sensor survives.
            switch ((E_SENSOR_ID)iParam2)
            {
                case E_SENSOR_ID.SENSOR_ID_IDOS:
                    {
                        this.m_CurrentState.IdosConnected = false;
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_TERPS:
                    {
                        this.m_CurrentState.TerpsConnected = false;
                    }
                    break;
                case E_SENSOR_ID.SENSOR_ID_P1:
                    {
                        this.m_CurrentState.P1Connected = false;
                    }
                    break;
            }
        }
 
        public void ProcessStoredSensorMessages()
        {
            // Replays stored changes by comparing each sensor's flag in the two snapshots, in the
            // order IDOS, TERPS, P1. Example: P1 connected before, then disconnected and
            // reconnected, leaves equal flags and no call; P1 connected before and disconnected at
            // the end gives one SensorDisconnectedFunction for P1.
            if (m_CurrentState.IdosConnected != m_PreHoldState.IdosConnected)
            {
                if (m_CurrentState.IdosConnected)
                {
                    // Passes 0 as the first argument; the handlers switch only on the second, the
                    // sensor ID.
                    SensorConnectedFunction(0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
                }
                else
                {
                    SensorDisconnectedFunction(0, (int)E_SENSOR_ID.SENSOR_ID_IDOS);
                }
            }

            if (m_CurrentState.TerpsConnected != m_PreHoldState.TerpsConnected)
            {
                if (m_CurrentState.TerpsConnected)
                {
                    SensorConnectedFunction(0, (int)E_SENSOR_ID.SENSOR_ID_TERPS);
                }
                else
                {
                    SensorDisconnectedFunction(0, (int)E_SENSOR_ID.SENSOR_ID_TERPS);
                }
            }

            if (m_CurrentState.P1Connected != m_PreHoldState.P1Connected)
            {
                if (m_CurrentState.P1Connected)
                {
                    SensorConnectedFunction(0, (int)E_SENSOR_ID.SENSOR_ID_P1);
                }
                else
                {
                    SensorDisconnectedFunction(0, (int)E_SENSOR_ID.SENSOR_ID_P1);
                }
            }
        }
        /// <summary>
        /// Method to set the Define Step Repeat mode
        /// </summary>
        /// <param name="iArea"></param>
        /// <param name="bNewState"></param>
        /// 
        public void SetDefStepAutoRepeat(int iArea, bool bNewState)
        {
            // Every source setter follows one pattern: cast the area's function data, do nothing
            // if it is null, and act only when the new value differs, so repeating the current
            // value writes no file and sends nothing to the hardware. The cast throws if the area
            // holds a non-source data object.
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));

            if (pFunctionData != null)
            {
                if (bNewState != pFunctionData.GetDefStepAutoRepeat())
                {
                    // The order is memory, then file, then hardware. UpdateDefStepData reads the
                    // values back from the function data, so the setter has to run before it.
                    pFunctionData.SetDefStepAutoRepeat(bNewState);
                    pFunctionData.DefStepAutoRepeat_WriteToFile();
                    UpdateDefStepData(iArea);
                    // Only the auto-repeat setters update the channel window's repeat mode; the
                    // size, high, low and dwell setters leave the channel window untouched.
                    SourceFunctionView pFunctionView = (SourceFunctionView)FunctionWindowArray[iArea].GetFunctionView();
                    if (pFunctionView != null)
                    {
                        ChannelWindow pChannelWindow = pFunctionView.GetChannelWindow();
                        if (pChannelWindow != null)
                        {
                            pChannelWindow.SetRepeatMode(bNewState);
                        }
                    }
                }
            }
        }

        public void SetDefStepSize(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                // Exact double comparison, so any change, however small, triggers a file write and
                // a hardware update.
                if (dNewValue != pFunctionData.GetDefStepSize())
                {
                    pFunctionData.SetDefStepSize(dNewValue);
                    pFunctionData.DefStepSize_WriteToFile();
                    UpdateDefStepData(iArea);
                }
            }
        }

        public void SetDefStepHi(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetDefStepHi())
                {
                    pFunctionData.SetDefStepHi(dNewValue);
                    pFunctionData.DefStepHi_WriteToFile();
                    UpdateDefStepData(iArea);
                }
            }
        }
        public void SetDefStepLo(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetDefStepLo())
                {
                    pFunctionData.SetDefStepLo(dNewValue);
                    pFunctionData.DefStepLo_WriteToFile();
                    UpdateDefStepData(iArea);
                }
            }
        }

        public void SetDefStepDwell(int iArea, int iNewState)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (iNewState != pFunctionData.GetDefStepDwell())
                {
                    pFunctionData.SetDefStepDwell(iNewState);
                    pFunctionData.DefStepDwell_WriteToFile();
                    UpdateDefStepData(iArea);
                }
            }
        }

        /// <summary>
        /// Re-reads the function data without a null check, relying on its callers having found it
        /// non-null. The full defined-step parameters go to the hardware only while defined step is
        /// the active process, but the output is set to the defined-step low value in every case.
        /// Example: changing lo to 2.0 while span check is active still sets this area's output to
        /// 2.0.
        /// </summary>
        private void UpdateDefStepData(int iArea)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP)
            {
                AmcSetDefStepData(pFunctionData, iArea, pFunctionData.GetDefStepLo(), pFunctionData.GetDefStepHi(),
                                    pFunctionData.GetDefStepDwell(), pFunctionData.GetDefStepSize(),
                                    pFunctionData.GetDefStepAutoRepeat() ? 1 : 0);
            }
            DLL.AmcSetOutput(iArea, 0, pFunctionData.GetDefStepLo());
        }

        #region Span Check methods
        public void SetSpanCheckHi(int iArea, double dNewValue)
        {
            // Span check setters use the same compare, store, write and update order as the
            // defined-step setters, for the low and high limits and the dwell.
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetSpanCheckHi())
                {
                    pFunctionData.SetSpanCheckHi(dNewValue);
                    pFunctionData.SpanCheckHi_WriteToFile();
                    UpdateSpanCheckData(iArea);
                }
            }
        }

        public void SetSpanCheckLo(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetSpanCheckLo())
                {
                    pFunctionData.SetSpanCheckLo(dNewValue);
                    pFunctionData.SpanCheckLo_WriteToFile();
                    UpdateSpanCheckData(iArea);
                }
            }
        }

        public void SetSpanCheckDwell(int iArea, int iNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (iNewValue != pFunctionData.GetSpanCheckDwell())
                {
                    pFunctionData.SetSpanCheckDwell(iNewValue);
                    pFunctionData.SpanCheckDwell_WriteToFile();
                    UpdateSpanCheckData(iArea);
                }
            }
        }

        /// <summary>
        /// Span check sends no step size or repeat flag; the output is reset to the span check low
        /// value whether or not span check is the active process.
        /// </summary>
        private void UpdateSpanCheckData(int iArea)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK)
            {
                AmcSetSpanCheckData(pFunctionData,
                                        iArea,
                                        pFunctionData.GetSpanCheckLo(),
                                        pFunctionData.GetSpanCheckHi(),
                                        pFunctionData.GetSpanCheckDwell());
            }
            DLL.AmcSetOutput(iArea, 0, pFunctionData.GetSpanCheckLo());
        }
        #endregion

        /// <summary>
        /// Method to set the PC Step Repeat mode
        /// </summary>
        /// <param name="iArea"></param>
        /// <param name="bNewState"></param>
        /// 
        public void SetPCStepAutoRepeat(int iArea, bool bNewState)
        {
            // PC step setters mirror the defined-step setters on the PC step fields, including the
            // channel window repeat update for auto repeat.
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));

            if (pFunctionData != null)
            {
                if (bNewState != pFunctionData.GetPCStepAutoRepeat())
                {
                    pFunctionData.SetPCStepAutoRepeat(bNewState);
                    pFunctionData.PCStepAutoRepeat_WriteToFile();
                    UpdatePCStepData(iArea);
                    SourceFunctionView pFunctionView = (SourceFunctionView)FunctionWindowArray[iArea].GetFunctionView();
                    if (pFunctionView != null)
                    {
                        ChannelWindow pChannelWindow = pFunctionView.GetChannelWindow();
                        if (pChannelWindow != null)
                        {
                            pChannelWindow.SetRepeatMode(bNewState);
                        }
                    }
                }
            }
        }

        public void SetPCStepSize(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetPCStepSize())
                {
                    pFunctionData.SetPCStepSize(dNewValue);
                    pFunctionData.PCStepSize_WriteToFile();
                    UpdatePCStepData(iArea);
                }
            }
        }

        public void SetPCStepHi(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetPCStepHi())
                {
                    pFunctionData.SetPCStepHi(dNewValue);
                    pFunctionData.PCStepHi_WriteToFile();
                    UpdatePCStepData(iArea);
                }
            }
        }
        public void SetPCStepLo(int iArea, double dNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetPCStepLo())
                {
                    pFunctionData.SetPCStepLo(dNewValue);
                    pFunctionData.PCStepLo_WriteToFile();
                    UpdatePCStepData(iArea);
                }
            }
        }

        public void SetPCStepDwell(int iArea, int iNewValue)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (iNewValue != pFunctionData.GetPCStepDwell())
                {
                    pFunctionData.SetPCStepDwell(iNewValue);
                    pFunctionData.PCStepDwell_WriteToFile();
                    UpdatePCStepData(iArea);
                }
            }
        }

        /// <summary>
        /// Mirror of UpdateDefStepData for PC step: the full parameters, with auto repeat sent as 1
        /// or 0, go out only when PC step is active, and the output is always set to the PC step
        /// low value.
        /// </summary>
        private void UpdatePCStepData(int iArea)
        {
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP)
            {
                AmcSetPCStepData(pFunctionData, iArea, pFunctionData.GetPCStepLo(), pFunctionData.GetPCStepHi(),
                                    pFunctionData.GetPCStepDwell(), pFunctionData.GetPCStepSize(),
                                    pFunctionData.GetPCStepAutoRepeat() ? 1 : 0);
            }
            DLL.AmcSetOutput(iArea, 0, pFunctionData.GetPCStepLo());
        }
        public void SetNudgeValue(int iArea, double dNewValue)
        {
            // Unlike the other setters, there is no update helper and no output reset: the value
            // reaches the hardware only when nudge is the active process; otherwise it is just
            // stored and written to file.
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetNudgeValue())
                {
                    pFunctionData.SetNudgeValue(dNewValue);
                    pFunctionData.NudgeValue_WriteToFile();
                    if (pFunctionData.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE)
                    {
                        AmcSetNudgeData(pFunctionData, iArea, dNewValue);
                    }
                }
            }
        }

        public void SetSpanCheckData(int iArea,
                                            double dLowValue,
                                            double dHighValue,
                                            long lDwell)
        {
            // Batch version of the span check setters. Each field is compared and written on its
            // own, and the flag defers UpdateSpanCheckData to a single call after all writes.
            // Example: only dHighValue differs, giving one file write and one update; all equal
            // gives none.
            bool bSpanCheckDataChanged = false;
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dLowValue != pFunctionData.GetSpanCheckLo())
                {
                    pFunctionData.SetSpanCheckLo(dLowValue);
                    pFunctionData.SpanCheckLo_WriteToFile();
                    bSpanCheckDataChanged = true;
                }
                if (dHighValue != pFunctionData.GetSpanCheckHi())
                {
                    pFunctionData.SetSpanCheckHi(dHighValue);
                    pFunctionData.SpanCheckHi_WriteToFile();
                    bSpanCheckDataChanged = true;
                }
                if (lDwell != pFunctionData.GetSpanCheckDwell())
                {
                    // lDwell is compared as a long above but narrowed to int for storage.
                    pFunctionData.SetSpanCheckDwell((int)lDwell);
                    pFunctionData.SpanCheckDwell_WriteToFile();
                    bSpanCheckDataChanged = true;
                }
                if (bSpanCheckDataChanged == true)
                {
                    UpdateSpanCheckData(iArea);
                }
            }
        }


        public void SetPCStepData(int iArea,
                                            double dLowValue,
                                            double dHighValue,
                                            long lDwell,
                                            double dStep,
                                            bool bAutoRepeat)
        {
            // Batch PC step update using the same pattern over five fields. Example: new high and
            // step values differ and the rest match, giving two file writes and one
            // UpdatePCStepData call.
            bool bPostControlStepDataChanged = false;
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dLowValue != pFunctionData.GetPCStepLo())
                {
                    pFunctionData.SetPCStepLo(dLowValue);
                    pFunctionData.PCStepLo_WriteToFile();
                    bPostControlStepDataChanged = true;
                }
                if (dHighValue != pFunctionData.GetPCStepHi())
                {
                    pFunctionData.SetPCStepHi(dHighValue);
                    pFunctionData.PCStepHi_WriteToFile();
                    bPostControlStepDataChanged = true;
                }
                if (lDwell != pFunctionData.GetPCStepDwell())
                {
                    pFunctionData.SetPCStepDwell((int)lDwell);
                    pFunctionData.PCStepDwell_WriteToFile();
                    bPostControlStepDataChanged = true;
                }
                if (dStep != pFunctionData.GetPCStepSize())
                {
                    pFunctionData.SetPCStepSize(dStep);
                    pFunctionData.PCStepSize_WriteToFile();
                    bPostControlStepDataChanged = true;
                }
                if (bAutoRepeat != pFunctionData.GetPCStepAutoRepeat())
                {
                    pFunctionData.SetPCStepAutoRepeat(bAutoRepeat);
                    pFunctionData.PCStepAutoRepeat_WriteToFile();
                    bPostControlStepDataChanged = true;
                }
                if (bPostControlStepDataChanged == true)
                {
                    UpdatePCStepData(iArea);
                }
            }
        }

        public void SetDefStepData(int iArea,
                                            double dLowValue,
                                            double dHighValue,
                                            long lDwell,
                                            double dStep,
                                            bool bAutoRepeat)
        {
            // Batch defined-step update; same pattern as SetPCStepData but on the defined-step
            // fields, ending in a single UpdateDefStepData call.
            bool bDefinedStepDataChanged = false;
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dLowValue != pFunctionData.GetDefStepLo())
                {
                    pFunctionData.SetDefStepLo(dLowValue);
                    pFunctionData.DefStepLo_WriteToFile();
                    bDefinedStepDataChanged = true;
                }
                if (dHighValue != pFunctionData.GetDefStepHi())
                {
                    pFunctionData.SetDefStepHi(dHighValue);
                    pFunctionData.DefStepHi_WriteToFile();
                    bDefinedStepDataChanged = true;
                }
                if (lDwell != pFunctionData.GetDefStepDwell())
                {
                    pFunctionData.SetDefStepDwell((int)lDwell);
                    pFunctionData.DefStepDwell_WriteToFile();
                    bDefinedStepDataChanged = true;
                }
                if (dStep != pFunctionData.GetDefStepSize())
                {
                    pFunctionData.SetDefStepSize(dStep);
                    pFunctionData.DefStepSize_WriteToFile();
                    bDefinedStepDataChanged = true;
                }
                if (bAutoRepeat != pFunctionData.GetDefStepAutoRepeat())
                {
                    pFunctionData.SetDefStepAutoRepeat(bAutoRepeat);
                    pFunctionData.DefStepAutoRepeat_WriteToFile();
                    bDefinedStepDataChanged = true;
                }
                if (bDefinedStepDataChanged == true)
                {
                    UpdateDefStepData(iArea);
                }
            }
        }
        #region
        public void SetRampData(int iArea,
                                        double dStartValue,
                                        double dEndValue,
                                        double dTravel,
                                        long lDwell,
                                        bool bAutoRepeat)
        {
            // Batch ramp update: start and end map to the ramp low and high fields, and
            // UpdateRampData runs once if any of the five fields changed.
            bool bRampDataChanged = false;
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dStartValue != pFunctionData.GetRampLo())
                {
                    pFunctionData.SetRampLo(dStartValue);
                    pFunctionData.RampLo_WriteToFile();
                    bRampDataChanged = true;
                }
                if (dEndValue != pFunctionData.GetRampHi())
                {
                    pFunctionData.SetRampHi(dEndValue);
                    pFunctionData.RampHi_WriteToFile();
                    bRampDataChanged = true;
                }
                if (lDwell != pFunctionData.GetRampDwell())
                {
                    pFunctionData.SetRampDwell((int)lDwell);
                    pFunctionData.RampDwell_WriteToFile();
                    bRampDataChanged = true;
                }
                if (dTravel != pFunctionData.GetRampTravel())
                {
                    // Travel is stored through an int cast, which drops the fraction toward zero
                    // (12.7 becomes 12), while the comparison above uses the double value.
                    pFunctionData.SetRampTravel((int)dTravel);
                    pFunctionData.RampTravel_WriteToFile();
                    bRampDataChanged = true;
                }
                if (bAutoRepeat != pFunctionData.GetRampAutoRepeat())
                {
                    pFunctionData.SetRampAutoRepeat(bAutoRepeat);
                    pFunctionData.RampAutoRepeat_WriteToFile();
                    bRampDataChanged = true;
                }
                if (bRampDataChanged == true)
                {
                    UpdateRampData(iArea);
                }
            }
        }

        public void SetRampLo(int iArea, double dNewValue)
        {
            // Single-field ramp setter with the same compare, store, write and update order as the
            // batch method.
            SourceFunctionData pFunctionData = (SourceFunctionData)(GetFunctionData(iArea));
            if (pFunctionData != null)
            {
                if (dNewValue != pFunctionData.GetRampLo())
                {
                    pFunctionData.SetRampLo(dNewValue);
                    pFunctionData.RampLo_WriteToFile();
                    UpdateRampData(iArea);
                }
            }
        }
        #endregion
    }
}
