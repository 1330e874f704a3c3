/*
 * Runs the main calibrator form. It subclasses its own window so that native messages reach a
 * managed WndProc, which passes each one to HandleUserMessage. That method either handles the
 * message, queues it with AmcQueueMessage, or hands it back to the previous window procedure. The
 * form also drives a one-second leak-test countdown: StartLeakTest picks a waiting or timing phase
 * and enables TestTimer, DoLeakTest steps the shared countdown and state, and StopLeakTest or
 * AbortLeakTest reset them and release power-down suppression. Footer buttons 3 and 4 get
 * different images and click handlers as the main page changes, and a 64-bit mask of prevent flags
 * gates function changes and scrolling.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using NorleVel.FunctionViews;
using NorleVel;
using Resco.MessageBox;
using Resco.Controls.OutlookControls;
using Microsoft.Win32;
using System.Drawing;
using Resco.UIElements;
using Welvirix.Controls;
using UI;


namespace Welvirix.UI.Forms
{
    public partial class GFormCalibrator : GFormMessages
    {
        // Members
        public System.Windows.Forms.Timer LogTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Window index of the leak test in progress, where -1 means none. StopLeakTest,
        /// AbortLeakTest and DoLeakTest all compare against this value before acting.
        /// </summary>
        private int iLeakWindow = -1;
        /// <summary>
        /// Length of the timing phase in seconds, 20 by default. StartLeakTest reads it when there
        /// is no wait phase, and DoLeakTest reads it when the wait phase runs out.
        /// </summary>
        private int TestTimeSecs = 20;

        private MouseEventHandler[] DisplayWindowEventHandler = new MouseEventHandler[7];

        private string BatteryPrefix = "C";

        private int SelectedWindow = -1;

        /// <summary>
        /// This function initialises this form.
        /// </summary>
        private void InitializeComponent()
        {
            this.TestTimer = new System.Windows.Forms.Timer();
            this.MessageTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // TestTimer
            // 
            this.TestTimer.Interval = 1000;
            this.TestTimer.Tick += new System.EventHandler(this.TestTimer_Tick);

            // Tick event handler for message form
            this.MessageTimer.Enabled = true;
            this.MessageTimer.Tick += new System.EventHandler(MessageTimer_Tick); 

            // 
            // MainView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(272, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainView";
            this.Text = "MainView";
            this.Closed += new System.EventHandler(this.MainView_Closed);
            this.Click += new System.EventHandler(this.MainView_Click);
            
            // Disable scrolling.  Scrolling will be manually enabled when needed.
            MainPagePanel.EnableScroll = false;
            MainPagePanel.ShowPage(0);

            this.ResumeLayout(false);
        }

         /// <summary>
        /// Return the leak test duration.
        /// </summary>
        public long GetLeakTestTestTime()
        {
            // Widened to long. The value is whatever SetLeakTestTestTime last stored, or 20 if it
            // was never called.
            return this.TestTimeSecs;
        }

        /// <summary>
        /// Set the leak test duration.
        /// </summary>
        /// <param name="secs"></param>
        public void SetLeakTestTestTime(int secs)
        {
            // There is no range check, so zero or negative values change how StartLeakTest and
            // DoLeakTest behave. A countdown already running is not reset; the new value is read
            // when the wait phase ends or at the next start.
            this.TestTimeSecs = secs;
        }

        /// <summary>
        /// Return the leak teast waiting time
        /// </summary>
        public long GetLeakTestWaitTime()
        {
            // A value of zero or less makes StartLeakTest skip the waiting phase entirely.
            return this.WaitTimeSecs;
        }

        /// <summary>
        /// Set the leak test waiting time.
        /// </summary>
        /// <param name="secs"></param>
        public void SetLeakTestWaitTime(int secs)
        {
            // Takes effect only at the next StartLeakTest, because the waiting countdown is loaded
            // from this value once, at start.
            this.WaitTimeSecs = secs;
        }

        /// <summary>
        /// Start the leak test.
        /// </summary>
        public void StartLeakTest(int iWindowId)
        {
            // Stop ticks first so DoLeakTest cannot run against half-updated state while the
            // countdown and phase are being reset.
            this.TestTimer.Enabled = false;
            // Chooses the phase: a positive wait starts in Waiting with the wait count, otherwise
            // a positive test time starts straight in Timing. For example, wait 0 and test 20
            // gives Timing with 20 seconds.
            if (WaitTimeSecs > 0)
            {
                CountDownTimerSecs = WaitTimeSecs;
                eLeakState = E_LEAK_STATE.Waiting;
            }
            else if (TestTimeSecs > 0)
            {
                CountDownTimerSecs = TestTimeSecs;
                eLeakState = E_LEAK_STATE.Timing;
            }
            else
            {
                // With both times zero or negative nothing starts: the timer stays off, and the
                // previous window index and leak state are kept.
                return;
            }
            iLeakWindow = iWindowId;
            // The id indexes FunctionWindowArray directly, so an id outside it throws before
            // power-down suppression or the timer are touched.
            LeakTestDisplayWindow = FunctionWindowArray[iLeakWindow];
            if (LeakTestDisplayWindow != null)
            {
                // The explicit cast throws if the view is some other type. A null view leaves
                // LeakTestFunctionView null, and DoLeakTest then never advances the count.
                LeakTestFunctionView = (MeasureFunctionView)LeakTestDisplayWindow.GetFunctionView();
                if (LeakTestFunctionView != null)
                {
                    LeakTestFunctionView.SetLeakTestState(eLeakState);
                    LeakTestFunctionView.TimeRemaining(CountDownTimerSecs);
                }
            }
            // Power-down stays suppressed for this window during the test. Stop, Abort and the
            // Timing phase reaching zero each release it again.
            Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.LEAK_TEST, iWindowId, true);
            // InitializeComponent gave TestTimer a 1000 ms interval, so the countdown runs in
            // whole seconds.
            TestTimer.Enabled = true;
        }

        /// <summary>
        /// Stop the leak test.
        /// </summary>
        public void StopLeakTest(int iWindowId)
        {
            // Only the window that owns the test can stop it. A call with any other id does
            // nothing, and that window's power-down suppression is left in place.
            if (iLeakWindow == iWindowId)
            {
                Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.LEAK_TEST, iWindowId, false);
                eLeakState = E_LEAK_STATE.Idle;
                if (LeakTestFunctionView != null)
                {
                    // Unlike AbortLeakTest, this method tells the view about the Idle state so its
                    // display resets.
                    LeakTestFunctionView.SetLeakTestState(eLeakState);
                }
                LeakTestDisplayWindow = null;
                iLeakWindow = -1;
                // LeakTestFunctionView is left set; it is the iLeakWindow check in DoLeakTest that
                // keeps it from being used.
                TestTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Abort the leak test immediately regardless of what state it is in.
        /// </summary>
        public void AbortLeakTest(int iWindowId)
        {
            // Suppression is released for the given id even when that id is not the test window,
            // so aborting another window still clears that window's suppression.
            Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.LEAK_TEST, iWindowId, false);
            if (iLeakWindow == iWindowId)
            {
                // The view is not told about Idle here, and LeakTestFunctionView keeps its old
                // value.
                eLeakState = E_LEAK_STATE.Idle;
                LeakTestDisplayWindow = null;
                iLeakWindow = -1;
                TestTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Perform a leak test.  This is called by the Timer.Tick event handler at regular intervals.
        /// </summary>
        private void DoLeakTest()
        {
            // Both an owning window and a view are required. After Stop or Abort, iLeakWindow is
            // -1 and every call returns at once.
            if ((iLeakWindow != -1) && (LeakTestFunctionView != null))
            {
                switch (eLeakState)
                {
                    // Example with wait 3 and test 20: successive calls take the count to 2, then
                    // 1, then 0. Reaching 0 loads 20, switches to Timing and shows 20, all in that
                    // same call.
                    case E_LEAK_STATE.Waiting:
                        CountDownTimerSecs--;
                        if (CountDownTimerSecs <= 0)
                        {
                            // If the test time is zero or negative, Timing starts at that value
                            // and the next call takes it straight to Done.
                            CountDownTimerSecs = (long)TestTimeSecs;
                            eLeakState = E_LEAK_STATE.Timing;
                            LeakTestFunctionView.SetLeakTestState(eLeakState);
                        }
                        LeakTestFunctionView.TimeRemaining(CountDownTimerSecs);
                        break;
                    case E_LEAK_STATE.Timing:
                        // Continuing the example, the next calls show 19 down to 1. The call that
                        // reaches 0 ends the test without showing 0, so a wait of 3 plus timing of
                        // 20 takes 23 calls.
                        CountDownTimerSecs--;
                        if (CountDownTimerSecs <= 0)
                        {
                            // Done and Idle have no case, so later calls do nothing while
                            // TestTimer keeps running until Stop or Abort disables it.
                            eLeakState = E_LEAK_STATE.Done;
                            LeakTestFunctionView.SetLeakTestState(eLeakState);
                            // Suppression is released on completion, but iLeakWindow is kept, so a
                            // StopLeakTest for the same id still matches.
                            Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.LEAK_TEST, iLeakWindow, false);
                        }
                        else
                        {
                            LeakTestFunctionView.TimeRemaining(CountDownTimerSecs);
                        }
                        break;
                }
            }
        }

        private void getc_Click(object sender, System.EventArgs e)
        {
        }

        #region Windows Message Handling
        /// <summary>
        /// The constructor installs this as the window procedure, so every message sent to this
        /// form's native window arrives here first.
        /// </summary>
        private IntPtr WndProc(
                IntPtr hWnd,
                uint msg,
                IntPtr wParam,
                IntPtr lParam
                )
        {
            if (InvokeRequired)
            {
                // the engine posts from its own thread: handle the message on the UI thread, as CE's message loop does,
                // unless the form is gone
                if (IsHandleCreated)
                {
                    BeginInvoke(new WndProcDelegate(WndProc), hWnd, msg, wParam, lParam);
                }
                // BeginInvoke returns at once, so a caller on another thread always gets zero
                // back, never the handled result.
                return IntPtr.Zero;
            }
            IntPtr iRet = IntPtr.Zero;
            // Wraps the raw values in a Message so HandleUserMessage can compare the code and read
            // both arguments.
            Message winMsg = new Message();
            winMsg.Msg = (int)msg;
            winMsg.WParam = wParam;
            winMsg.LParam = lParam;
            if (!HandleUserMessage(ref winMsg))
            {
                // Only messages that HandleUserMessage does not claim reach this switch; claimed
                // messages return zero.
                switch (msg)
                {

                    case 6: //ignore window activate message, otherwise will be closed
                        break;

                    default:
                        // All other messages go to the procedure saved by GetWindowLong in the
                        // constructor, so the form's normal window behaviour keeps working.
                        iRet = CallWindowProc(lpPrevWndFunc, hWnd, msg, wParam, lParam);
                        break;
                }
            }
            return (iRet);
        }


        /// <summary>
        /// This function handle all user messages that is being received when the VER is opened.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private bool HandleUserMessage(ref Message msg)
        {
            // Starts as handled. Only the final else clears it, and the two early returns report
            // handled as well.
            bool bHandled = true;
            // Both message parameters are narrowed to int and passed to every handler in the same
            // order, first then second.
            int _iFirstArg = (int)msg.WParam;
            int _iSecondArg = (int)msg.LParam;
            // Showing the app is done here, before any filter: it shows the form, hides the task
            // bar and removes the splash if present. The same code is matched again further down
            // the chain, where it also calls ReshowApp unless the playback/hold filter returns
            // first.
            if (msg.Msg == Convert.ToInt32(MESG_SHOW_NORLEVEL_APP))
            {
                 Show();
                 NorleVel.Main.RotateDisplay.ShowTaskBar(false);
                 if (SplashScreenForm != null)
                 {
                     SplashScreenForm.RemoveSplash();
                 }
            }
            else if (msg.Msg == Convert.ToInt32(MESG_MASS_STORAGE_MODE))
            {
                // Mass-storage mode returns before the playback filter, so it is acted on in every
                // operating mode.
                RemoteModeStatusChange(_iFirstArg, _iSecondArg);
                return true;
            }

            // This is an exact type test, so a form derived from this class skips the
            // playback/hold filter.
            if (GetType() == typeof(GFormCalibrator))
            {
                bool bPlaybackMode = DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_KEYPRESS ||
                    DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_PERIODIC;

                // In playback or hold, sensor connect and disconnect are stored and every other
                // message is swallowed as handled. No readings or view updates get through.
                if (bPlaybackMode || DInstrument.HoldOn)
                {
                    if( msg.Msg == Convert.ToInt32(MESG_SENSOR_DISCONNECTED) )
                    {
                        StoreSensorDisConnect(_iFirstArg, _iSecondArg);
                    }
                    else if( msg.Msg == Convert.ToInt32(MESG_SENSOR_CONNECTED) )
                    {
                        StoreSensorConnect(_iFirstArg, _iSecondArg);
                    }

                    return (true);
                }
            }

            // From here each message either goes to its own handler or, for the request and
            // setting codes, is passed to AmcQueueMessage with the same code and arguments.
            if (msg.Msg == Convert.ToInt32(MESG_NEW_READING))
            {
                NewReadingFunction(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SENSOR_DISCONNECTED))
            {
                // Outside playback and hold, sensor connect and disconnect are queued here instead
                // of being stored as above.
                AmcQueueMessage(Convert.ToInt32(MESG_SENSOR_DISCONNECTED), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SENSOR_CONNECTED))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SENSOR_CONNECTED), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_VIEW_UPDATE))
            {
                ViewUpdateFunction(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_VIEW_STATUS_UPDATE))
            {
                ViewUpdateStatus(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_SETTING_CHANGED))
            {
                SettingChangedFunction(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REMOTE_MODE))
            {
                RemoteModeStatusChange(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_SETTING))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_REQUEST_SETTING), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_FUNCTION))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_REQUEST_FUNCTION), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_SWITCH_TEST_UPDATE))
            {
                FunctionSwitchTestUpdate(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_WIRE_MODE_UPDATE))
            {
                FunctionWireModeUpdate(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_AMCFUNCTION_STATUS))
            {
                FunctionAmcDllStatus(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_PROCESS_UPDATE))
            {
                FunctionProcessUpdate(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_UNITS))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_REQUEST_UNITS), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_TC_TYPE_CHANGE))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_REQUEST_TC_TYPE_CHANGE), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_RTD_TYPE_CHANGE))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_REQUEST_RTD_TYPE_CHANGE), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_TC_TYPE_CHANGE))
            {
                TCTypeChange(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_RTD_TYPE_CHANGE))
            {
                RTDTypeChange(_iFirstArg, _iSecondArg);
            }

            else if (msg.Msg == Convert.ToInt32(MESG_SERIAL_NO_CHANGE_REQUEST))
            {
                SerialNumberChangeRequest(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_BRAND_ID_CHANGE_REQUEST))
            {
                BrandIdChangeRequest(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_ASSY_ID_CHANGE_REQUEST))
            {
                AssemblyIdChangeRequest(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_CAL_SAMPLE_DONE))
            {
                CalSampleDone();
            }
            else if (msg.Msg == Convert.ToInt32(MESG_IN_TOLERANCE_UPDATE))
            {
                InToleranceStatusChange(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_RANGE_UPDATE))
            {
                RangeStatusChange(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_MEMORY_CMD))
            {
                DuciMemoryCmdHandler(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FAULT_CONDITION))
            {
                FaultCondition(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FULLSCALE_CHANGE))
            {
                FullScaleChange(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_PROC_COMPLETE))
            {
                DuciProcedureComplete(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SENSOR_STATUS))
            {
                FunctionSensorStatus(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SENSOR_RESET_STATUS))
            {
                FunctionSensorResetStatus(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SHOW_NORLEVEL_APP))
            {
                // Reached only for MESG_SHOW_NORLEVEL_APP, after the Show near the top of this
                // method has already run.
                ReshowApp(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_CAL_STATUS))
            {
                FunctionCalStatus(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_FUNCTION_MODE))
            {
                SetFunctionMode(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SENSOR_FIRMWARE_UPGRADE))
            {
                UpdateSensorUpgradeStatus(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_AUTO_UNITS_CHANGE))
            {
                AutoUnitsChange(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_FUNCTION_MODE_CHANGED))
            {
                FunctionModeChanged(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_POWERDOWN_SUPPRESSED))
            {
                FunctionPowerDownSuppressed(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_INSTANT_ON_RESUME))
            {
                InstantOnResume(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_POWER_BUTTON_PRESSED))
            {
                HandlePowerButton(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_POWER_BUTTON_LONG_PRESS))
            {
                HandlePowerButtonLongPress(_iFirstArg, _iSecondArg); 
            }
            else if (msg.Msg == Convert.ToInt32(MESG_CANCEL_SHUTDOWN))
            {
                CancelPowerButton(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_START_DOC_PROC_MESSAGE))
            {
                RunDocProcedure(_iFirstArg, _iSecondArg); 
            }

           
            else if (msg.Msg == Convert.ToInt32(MESG_AUTOMATION_TYPE))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_AUTOMATION_TYPE), _iFirstArg, _iSecondArg);
            }

            else if (msg.Msg == Convert.ToInt32(MESG_ENABLE_SHARED_HART_READINGS))
            {
                EnableSharedHARTData(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_ENABLE_SHARED_FF_READINGS))
            {
                EnableSharedFFData(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SETPOINT))
            {
                RemoteSetPointRequest(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_REQUEST_USER_ACTION))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_REQUEST_USER_ACTION), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PARAMETER))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PARAMETER), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PROCESS_TARE))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PROCESS_TARE), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PROCESS_ALARM))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PROCESS_ALARM), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PROCESS_FILTER))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PROCESS_FILTER), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PROCESS_FLOW))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PROCESS_FLOW), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PROCESS_SCALING))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PROCESS_SCALING), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_SET_PROCESS_OFFSET))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_SET_PROCESS_OFFSET), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_HOST_APP_HEART_BEAT))
            {
                HostApplicationHeartBeat(_iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_CANT_GET_COMMUNICATOR_ON))
            {
                AmcQueueMessage(Convert.ToInt32(MESG_CANT_GET_COMMUNICATOR_ON), _iFirstArg, _iSecondArg);
            }
            else if (msg.Msg == Convert.ToInt32(MESG_BATTERY_CRITICAL))
            {
                BatteryCritical(_iFirstArg, _iSecondArg);
            }
            else
            {
                // Unknown codes return false, which makes WndProc forward them to the previous
                // window procedure.
                bHandled = false;
            }
            return (bHandled);
        }
        #endregion

        /// <summary>
        /// Builds the two panels before adding them to the page panel. It then subclasses the
        /// window before InitializeComponent wires the timers, sets isInitialised, and only after
        /// that runs the Init calls and CreateStorageArea.
        /// </summary>
        public GFormCalibrator()
        {

            #region controlsInitialise
            ChannelWindowPanel = new Resco.UIElements.UIPanel();
            ChannelSelectPanel = new GUIMenu(this);
            ((Resco.UIElements.UIRectangle)(this.ChannelWindowPanel)).Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 0, 0, 0, 0, 272, 414);
            ((Resco.UIElements.UIRectangle)(this.ChannelSelectPanel)).Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 0, 0, 0, 0, 272, 414);
            ((Resco.UIElements.UIScrollView)(this.ChannelSelectPanel)).AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            ((Resco.UIElements.UIScrollView)(this.ChannelSelectPanel)).EnableScroll = false;
            this.ChannelSelectPanel.ItemSelect += new GUIMenu.MenuItemSelectEvent(ChannelSelectPanel_ItemSelect);

            // The thumb-size line below divides 272 by the child count, so it must come after
            // these adds; two children, for example, give 136.
            MainPagePanel.Children.Add(this.ChannelWindowPanel);
            MainPagePanel.Children.Add(this.ChannelSelectPanel);
            MainPagePanel.SelectedPageIndexChanged += new SelectedIndexChangedEventHandler(MainPagePanel_SelectedPageIndexChanged);

            // Scrolling starts off here and again in InitializeComponent. Later,
            // AllowMainPageScroll sets bAllowScrolling from the prevent-flag mask.
            MainPagePanel.EnableScroll = false;

            ((Resco.UIElements.UIScrollIndicator)(mainPageScrollIndicator)).MinimalThumbSize = 272 / MainPagePanel.Children.Count;

            // The scroll indicator starts disabled; AllowBlueBarScroll touches it again later.
            mainPageScrollIndicator.Enabled = false;

            
            // Subclass the parent window so that we can receive messages
            lpPrevWndFunc = GetWindowLong(this.Handle, -4);
            // The delegate is kept in a field because native code holds only a function pointer.
            // Without this reference the garbage collector could free the delegate while the
            // window still calls it.
            MainViewWndProc = new WndProcDelegate(this.WndProc);
            // Index -4 selects the window procedure. Reading this.Handle above also creates the
            // native window if it does not exist yet.
            SetWindowLong(this.Handle, -4, MainViewWndProc);

            // Runs after subclassing, so the timer and Closed/Click handlers are wired on the
            // subclassed window. It also shows page 0 with scrolling off.
            InitializeComponent();

            isInitialised = true;

            InitDocumenting();
            InitFileSetup();
            InitDataLogging();
            InitWifi();
            InitSharedData();


            CreateStorageArea();
        }
        #endregion
        
        private void MainPagePanel_SelectedPageIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {

            // The footer is rewired only in the operating mode enum's default value; in any other
            // mode the buttons stay as they are.
            if (DInstrument.OperatingMode != default(E_OPERATION_MODE))
            {
                return;
            }

            // Page 0: the page-1 handlers are detached and setButton3/setButton4 restore the
            // default footer.
            if (e.NewIndex == 0)
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method. Removing a handler that is not attached has no effect.
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.LeftPage_Touch);
                this.setButton4();
                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.SaveTaskEventhandler);
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.AddToFavourites);
                this.setButton3();
                this.gformPanelFooter.imgDivider3.Visible = true;
                return;
            }
            else if (e.NewIndex == 1)
            {
                // Page 1: button 4 becomes a back-to-page-0 control with the log-last image, and
                // button 3 a save control. Any index other than 0 or 1 changes nothing.
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.RightPage_Touch);
                this.gformPanelFooter.getButton4().Visible = true;
                this.gformPanelFooter.getButton4().UnscribeDefaultHandler();
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogLast();
                this.gformPanelFooter.getButton4().AddClickEventHandler(this.LeftPage_Touch);

                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.HoldButton_Touch);
                this.gformPanelFooter.getButton3().Visible = true;
                this.gformPanelFooter.getButton3().UnscribeDefaultHandler();
                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetFileSave();
                this.gformPanelFooter.getButton3().AddClickEventHandler(this.SaveTaskEventhandler);

                // With more than one task-stack entry, button 4 is switched again: Delete when the
                // top entry's file name is USER in any case, otherwise add-to-favourites. With one
                // entry or fewer it stays as the page control.
                if (ChannelSelectPanel.TaskStack.Count > 1)
                {
                    if (System.IO.Path.GetFileName(ChannelSelectPanel.TaskStack.Peek()).ToUpper() == "USER")
                    {
                        ShowTaskButton4(TaskButtton4Function.Delete);
                    }
                    else
                    {
                        ShowTaskButton4(TaskButtton4Function.AddToFavourites);
                    }
                }
                 

                this.gformPanelFooter.imgDivider3.Visible = true;

                return;
            }
        }


        private void ShowTaskButton3(TaskButtton3Function btnFunc)
        {
            // Uses a fixed 65 by 42 size. Each branch removes the handler the other branch adds,
            // so only one click action is bound.
            this.gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
            this.gformPanelFooter.imgDivider3.Visible = true;
            this.gformPanelFooter.getButton3().UnscribeDefaultHandler();
            if (btnFunc == TaskButtton3Function.Save )
            {
                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.clickShowPrevNextFiles);
                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetFileSave();
                this.gformPanelFooter.getButton3().AddClickEventHandler(this.SaveTaskEventhandler);
            }
            else
            {
                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.SaveTaskEventhandler);
                // On a single-page menu the next-files action is not bound.
                if (ChannelSelectPanel.IsSinglePage)
                {
                    this.gformPanelFooter.getButton3().Visible = false;
                }
                else
                {
                    this.gformPanelFooter.getButton3().Image = ButtonIcons.GetLogNext();
                    this.gformPanelFooter.getButton3().AddClickEventHandler(this.clickShowPrevNextFiles);
                }
            }
            this.gformPanelFooter.getButton3().Visible = true;
        }

        private void ShowTaskButton4(TaskButtton4Function btnFunc)
        {
            // The page-change handler is always detached first, so a task button 4 never also
            // pages back.
            this.gformPanelFooter.getButton4().Size = new System.Drawing.Size(65, 42);
            this.gformPanelFooter.imgDivider3.Visible = true;
            this.gformPanelFooter.getButton4().UnscribeDefaultHandler();
            this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.LeftPage_Touch);
            if (btnFunc == TaskButtton4Function.Delete)
            {
                // Delete and add-to-favourites exclude each other: each branch removes the other's
                // handler before adding its own.
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.AddToFavourites);
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetFileDelete();
                this.gformPanelFooter.getButton4().AddClickEventHandler(this.DeleteTaskEventhandler);
            }
            else
            {
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.DeleteTaskEventhandler);
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetAddUser();
                this.gformPanelFooter.getButton4().AddClickEventHandler(this.AddToFavourites);
            }
            this.gformPanelFooter.getButton4().Visible = true;
        }

        private void HideTaskButton4()
        {
            // Puts both buttons back in their page-1 roles: button 3 saves, and button 4 pages
            // back with the log-last image.
            this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.RightPage_Touch);
            this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.clickShowPrevNextFiles);
            this.gformPanelFooter.getButton3().AddClickEventHandler(this.SaveTaskEventhandler);
            this.gformPanelFooter.getButton3().Image = ButtonIcons.GetFileSave();

            this.gformPanelFooter.getButton4().UnscribeDefaultHandler();
            this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.DeleteTaskEventhandler);
            this.gformPanelFooter.getButton4().AddClickEventHandler(this.LeftPage_Touch);
            this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogLast();
        }


        private void SaveTaskEventhandler(object sender, UIMouseEventArgs e)
        {
            this.SaveCurrentAsTask();
        }

        private void AddToFavourites(object sender, UIMouseEventArgs e)
        {
           
            // Acts only past page 0 with more than one task-stack entry. Button 3 is reset to Save
            // either way.
            if ((MainPagePanel.SelectedPageIndex > 0) && (ChannelSelectPanel.TaskStack.Count >1))
            {
                ChannelSelectPanel.CopySelectedFiles();
            }

            ShowTaskButton3(TaskButtton3Function.Save);
            
        }

        private void DeleteTaskEventhandler(object sender, UIMouseEventArgs e)
        {
            // Uses the same guard as AddToFavourites; if it fails, the click does nothing.
            if ((MainPagePanel.SelectedPageIndex > 0) && (ChannelSelectPanel.TaskStack.Count > 1))
            {
                ChannelSelectPanel.DeleteSelectedFiles();
            }
           
        }
    
        /// <summary>
        /// Shows the first page of the main panel.
        /// </summary>
        public void SetPage()
        {
            MainPagePanel.ShowPage(0, 0);
        }


        /// <summary>
        /// Checks if host application is running and if enable/disable accordingly
        /// </summary>
        public void checkAppRunning()
        {
            // A host process counts as running only if its Process object exists and HasExited is
            // false. Either host running is enough.
            bool bHostApp625Running = false;
            if (DInstrument.SDC625AppProcess != null)
            {
                if (!DInstrument.SDC625AppProcess.HasExited)
                {
                    bHostApp625Running = true;
                }
            }
            bool bHostAppFFBRunning = false;
            if (DInstrument.FFBAppProcess != null)
            {
                if (!DInstrument.FFBAppProcess.HasExited)
                {
                    bHostAppFFBRunning = true;
                }
            }
            //This flag gets set when the host application is launched
            bool bHostAppRunning =  bHostApp625Running | bHostAppFFBRunning;

            // Applied to the form held in Program.formCalibrator, which need not be this instance.
            // A running host sets the AppRunning prevent flag; with no host running it is cleared.
            NorleVel.Program.formCalibrator.AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.AppRunning, !bHostAppRunning);
        }


        public void AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE eFlag, Boolean bState)
        {
            // true clears the flag's bits and false sets them. For example, clearing flag 0b100
            // from mask 0b101 leaves 0b001, which is still non-zero, so scrolling stays off.
            if (bState)
            {
                this.PreventFunctionChangeMask &= (~(UInt64)eFlag);
            }
            else
            {
                this.PreventFunctionChangeMask |= (UInt64)eFlag;
            }

            // An exception from either scroll call is caught and dropped, and the mask has already
            // been updated by then.
            try
            {
                // Scrolling follows the whole mask, not just this flag: it is allowed only when no
                // prevent flag is set at all.
                Boolean bAnyFlagSet = this.PreventFunctionChangeMask != 0;
                this.AllowBlueBarScroll(!bAnyFlagSet);
                this.AllowMainPageScroll(!bAnyFlagSet);
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// This function allows or disallow the scrolling of the blue bar.
        /// Since this can be invoked any thread, we need to use invoke to execute this in the main thread.
        /// </summary>
        /// <param name="bState"></param>
        private void AllowBlueBarScroll(Boolean bState)
        {
            // Invoke blocks the caller until the UI thread has run this method again, where
            // InvokeRequired is false.
            if (this.mainPageScrollIndicator.InvokeRequired)
            {
                this.mainPageScrollIndicator.Invoke(new AllowScrollDelegate(AllowBlueBarScroll), new object[] { bState });
                return;
            }
            this.mainPageScrollIndicator.SuspendLayout();
            this.mainPageScrollIndicator.Enabled = bState;
            this.mainPageScrollIndicator.Enabled = false;
            this.mainPageScrollIndicator.Invalidate();
            this.mainPageScrollIndicator.ResumeLayout();
        }

        /// <summary>
        /// This function allows or disallow the scrolling of the main page.
        /// Since this can be invoked any thread, we need to use invoke to execute this in the main thread.
        /// </summary>
        /// <param name="bState"></param>
        private void AllowMainPageScroll(Boolean bState)
        {
            // Marshalled the same way, so bAllowScrolling is only written on the UI thread.
            if (this.MainPagePanel.InvokeRequired)
            {
                this.MainPagePanel.Invoke(new AllowScrollDelegate(AllowMainPageScroll), new object[] { bState });
                return;
            }
            this.bAllowScrolling = bState;
        }

        /// <summary>
        /// Returns true if all flags are clear.
        /// </summary>
        /// <returns></returns>
        public Boolean IsFunctionChangeAllowed()
        {
            // Any set bit, from any flag, blocks function changes.
            return ((this.PreventFunctionChangeMask == 0));
        }

        /// <summary>
        /// Returns true if the specified bit is high.
        /// </summary>
        /// <param name="eFlag"></param>
        /// <returns></returns>
        public Boolean IsFunctionRunning(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE eFlag)
        {
            // Every bit of the flag must be set. For a flag value of 0 the test is always true.
            return ((this.PreventFunctionChangeMask & (UInt64)eFlag) == (UInt64)eFlag);
        }
    }
}
