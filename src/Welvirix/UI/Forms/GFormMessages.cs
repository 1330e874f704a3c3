/*
 * Gives forms built on GFormPages a shared set of system-registered window message IDs, a way to
 * broadcast those messages, and empty virtual hooks that subclasses override to react to them. The
 * nested MyMessageWindow class fills the static MESG_* fields by calling RegisterWindowMessage in
 * coredll.dll, and logs each failed registration to AppErr.txt. Until RegisterMessages has run,
 * every MESG_* field holds 0, so it has to be called before SendMessage or SendTestCompleteMessage
 * use an ID. Every send builds a Message addressed to HWND_BROADCAST and posts it with
 * MessageWindow.PostMessage, so delivery is queued rather than immediate.
 */
namespace Welvirix.UI.Forms
{
	using System;
	using System.Windows.Forms;
    using Microsoft.WindowsCE.Forms;

    using System.Runtime.InteropServices;
    /// <summary>
    /// Summary description for GFormMessages.
    /// </summary>
    public class GFormMessages : GFormPages
    {

        #region Windows constant values

        /// <summary>
        /// The standard Win32 broadcast handle value, used as the target window so a posted message
        /// reaches every top-level window rather than one form.
        /// </summary>
        public const int HWND_BROADCAST = 0xFFFF;
        #endregion

        #region constructor

        /// <summary>
        /// The GFormPages constructor runs first, so the page panel is already set up when the
        /// message window is attached here.
        /// </summary>
        public GFormMessages() : base()
        {
            // The message window is created but not registered; the static IDs stay 0 until
            // something calls MyMsgWin.RegisterMessages.
            MyMsgWin = new MyMessageWindow(this);

            // Hooks the form's Closed event to a handler whose body is empty, so closing the form
            // runs nothing extra from this class.
            this.Closed += new EventHandler(MessageForm_Closed);
        }

        /// <summary>
        /// Hides footer button 3 for every form derived from this class unless a subclass overrides
        /// this again.
        /// </summary>
        public override void setButton3()
        {
            gformPanelFooter.getButton3().Visible = false;
        }

        /// <summary>
        /// Same as setButton3 but for footer button 4; both rely on gformPanelFooter from the base
        /// form already existing.
        /// </summary>
        public override void setButton4()
        {
            gformPanelFooter.getButton4().Visible = false;
        }

        /// <summary>
        /// One instance per form, but RegisterMessages writes into the static MESG_* fields, so
        /// registering through any form sets the IDs for all forms in the process.
        /// </summary>
        public MyMessageWindow MyMsgWin;


        // message id's must be unique across the entire process, so call this function to register them all
        public class MyMessageWindow
        {
            /// <summary>
            /// SetLastError = true is what lets Marshal.GetLastWin32Error report the failure code
            /// after this call returns 0.
            /// </summary>
            [DllImport("coredll.dll", EntryPoint = "RegisterWindowMessage", SetLastError = true)]
            public static extern uint RegisterWindowMessage(string lpString);
            /// <summary>
            /// Wraps RegisterWindowMessage so that a failure is written to a log file instead of
            /// being silently lost; the return value is still passed back unchanged.
            /// </summary>
            private uint CheckedRegisterWindowMessage( string lpString )
            {
                // Registering the same string again returns the same ID, so each process that
                // registers a given name gets a matching number.
                uint msgId = RegisterWindowMessage( lpString );
			    // RegisterWindowMessage signals failure only by returning 0; any non-zero value is
			    // a usable message ID.
			    if (msgId == 0)
			    {
				    // Read straight after the P/Invoke call, before any other native call can
				    // overwrite the last-error value.
				    int lastError = Marshal.GetLastWin32Error();
				    // For example, a failed registration of WM_MESG_SETPOINT with error 8 produces
				    // the text "RegisterWindowsMessageFailed, msg = WM_MESG_SETPOINT,err = 8".
				    string errorString =string.Format(  "RegisterWindowsMessageFailed, msg = {0:s},err = {1:d}", lpString, lastError);
				    // Appends the failure to AppErr.txt through the shared file helper; no
				    // exception is raised, so registration carries on with the next name.
				    NorleVel.Utilities.AmcFileTools.WriteToFile("AppErr.txt",errorString);
			    }
                // On failure this returns 0, which leaves the matching MESG_* field at 0 and means
                // later sends post message number 0.
                return (msgId);
            }

            /// <summary>
            /// Keeps the form passed to the constructor; it is typed as GFormPages, so a
            /// GFormMessages instance is stored through its base type.
            /// </summary>
            private GFormPages ParentForm; // for call back handling
            /// <summary>
            /// Only stores the creating form; it performs no registration, which keeps construction
            /// free of native calls.
            /// </summary>
            public MyMessageWindow(GFormPages FormThatCreatedMe)
            {
                ParentForm = FormThatCreatedMe;
            }
            /// <summary>
            /// Assigns every static MESG_* field of the outer class, one native call each, in the
            /// order listed; a failure in one does not stop the rest.
            /// </summary>
            public void RegisterMessages()
            {
                // The ID is tied to the string, not to the field name, so a sender elsewhere
                // matches this field only if it registers the identical string.
                MESG_NEW_READING = CheckedRegisterWindowMessage("WM_MESG_NEW_READING");
                MESG_SENSOR_DISCONNECTED = CheckedRegisterWindowMessage("WM_MESG_SENSOR_DISCONNECTED");
                MESG_SENSOR_CONNECTED = CheckedRegisterWindowMessage("WM_MESG_SENSOR_CONNECTED");
                MESG_FUNCTION_VIEW_UPDATE = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_VIEW_UPDATE");
                MESG_VIEW_STATUS_UPDATE = CheckedRegisterWindowMessage("WM_MESG_VIEW_STATUS_UPDATE");
                MESG_FUNCTION_SETTING_CHANGED = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_SETTING_CHANGED");
                MESG_REMOTE_MODE = CheckedRegisterWindowMessage("WM_MESG_REMOTE_MODE");
                MESG_REQUEST_FUNCTION = CheckedRegisterWindowMessage("WM_MESG_REQUEST_FUNCTION");
                MESG_REQUEST_UNITS = CheckedRegisterWindowMessage("WM_MESG_REQUEST_UNITS");
                MESG_FUNCTION_SWITCH_TEST_UPDATE = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_SWITCH_TEST_UPDATE");
                MESG_FUNCTION_WIRE_MODE_UPDATE = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_WIRE_MODE_UPDATE");
                MESG_AMCFUNCTION_STATUS = CheckedRegisterWindowMessage("WM_MESG_AMCFUNCTION_STATUS");
                MESG_FUNCTION_PROCESS_UPDATE = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_PROCESS_UPDATE");
                MESG_REQUEST_TC_TYPE_CHANGE = CheckedRegisterWindowMessage("WM_MESG_REQUEST_TC_TYPE_CHANGE");
                MESG_REQUEST_RTD_TYPE_CHANGE = CheckedRegisterWindowMessage("WM_MESG_REQUEST_RTD_TYPE_CHANGE");
                MESG_TC_TYPE_CHANGE = CheckedRegisterWindowMessage("WM_MESG_TC_TYPE_CHANGE");
                MESG_RTD_TYPE_CHANGE = CheckedRegisterWindowMessage("WM_MESG_RTD_TYPE_CHANGE");
                MESG_SERIAL_NO_CHANGE_REQUEST = CheckedRegisterWindowMessage("WM_MESG_SERIAL_NO_CHANGE_REQUEST");
                MESG_BRAND_ID_CHANGE_REQUEST = CheckedRegisterWindowMessage("WM_MESG_BRAND_ID_CHANGE_REQUEST");
                // This string lacks the WM_MESG_ prefix used by most others; other processes must
                // use exactly "WM_LICENSE_FFB" to share the ID.
                MESG_LICENSE_FFB = CheckedRegisterWindowMessage("WM_LICENSE_FFB");
                MESG_ASSY_ID_CHANGE_REQUEST = CheckedRegisterWindowMessage("WM_MESG_ASSY_ID_CHANGE_REQUEST");
                MESG_CAL_SAMPLE_DONE = CheckedRegisterWindowMessage("WM_MESG_CAL_SAMPLE_DONE");
                MESG_IN_TOLERANCE_UPDATE = CheckedRegisterWindowMessage("WM_MESG_IN_TOLERANCE_UPDATE");
                MESG_FUNCTION_RANGE_UPDATE = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_RANGE_UPDATE");
                MESG_MEMORY_CMD = CheckedRegisterWindowMessage("WM_MESG_MEMORY_CMD");
                MESG_REQUEST_SETTING = CheckedRegisterWindowMessage("WM_MESG_REQUEST_SETTING");
                MESG_REQUEST_TOUCHSCREEN_TEST = CheckedRegisterWindowMessage("WM_MESG_REQUEST_TOUCHSCREEN_TEST");
                MESG_FAULT_CONDITION = CheckedRegisterWindowMessage("WM_MESG_FAULT_CONDITION");
                MESG_FULLSCALE_CHANGE = CheckedRegisterWindowMessage("WM_MESG_FULLSCALE_CHANGE");
                // Registered under "MESG_PROC_COMPLETE" with no WM_ prefix, so a matching sender
                // has to use that exact spelling.
                MESG_PROC_COMPLETE = CheckedRegisterWindowMessage("MESG_PROC_COMPLETE");
                MESG_SENSOR_STATUS = CheckedRegisterWindowMessage("WM_MESG_SENSOR_STATUS");
                MESG_SENSOR_RESET_STATUS = CheckedRegisterWindowMessage("WM_MESG_SENSOR_RESET_STATUS");
                MESG_SHOW_NORLEVEL_APP = CheckedRegisterWindowMessage("WM_MESG_SHOW_NORLEVEL_APP");
                MESG_CAL_STATUS = CheckedRegisterWindowMessage("WM_MESG_CAL_STATUS");
                MESG_REQUEST_FUNCTION_MODE = CheckedRegisterWindowMessage("WM_MESG_REQUEST_FUNCTION_MODE");
                MESG_MASS_STORAGE_MODE = CheckedRegisterWindowMessage("WM_MESG_MASS_STORAGE_MODE");
                MESG_SENSOR_FIRMWARE_UPGRADE = CheckedRegisterWindowMessage("WM_MESG_SENSOR_FIRMWARE_UPGRADE");
                MESG_AUTO_UNITS_CHANGE = CheckedRegisterWindowMessage("WM_MESG_AUTO_UNITS_CHANGE");
                MESG_POWERDOWN_SUPPRESSED = CheckedRegisterWindowMessage("WM_MESG_POWERDOWN_SUPPRESSED");
                MESG_INSTANT_ON_RESUME = CheckedRegisterWindowMessage("WM_MESG_INSTANT_ON_RESUME");
                MESG_START_DOC_PROC_MESSAGE = CheckedRegisterWindowMessage("WM_START_DOC_PROC_MESSAGE");
                MESG_DOC_PROC_COMPLETE_MESSAGE = CheckedRegisterWindowMessage("WM_DOC_PROC_COMPLETE_MESSAGE");
                MESG_AUTOMATION_TYPE = CheckedRegisterWindowMessage("WM_MESG_AUTOMATION_TYPE");
                // The field name mentions HART but the registered string is
                // WM_MESG_ENABLE_SHARED_READINGS, and that string is what decides the ID.
                MESG_ENABLE_SHARED_HART_READINGS = CheckedRegisterWindowMessage("WM_MESG_ENABLE_SHARED_READINGS");
                MESG_ENABLE_SHARED_FF_READINGS = CheckedRegisterWindowMessage("WM_MESG_ENABLE_SHARED_FF_READINGS");
                MESG_SETPOINT = CheckedRegisterWindowMessage("WM_MESG_SETPOINT");
                MESG_REQUEST_USER_ACTION = CheckedRegisterWindowMessage("WM_MESG_REQUEST_USER_ACTION");
                MESG_SET_PARAMETER = CheckedRegisterWindowMessage("WM_MESG_SET_PARAMETER");
                MESG_SET_PROCESS_TARE = CheckedRegisterWindowMessage("WM_MESG_SET_PROCESS_TARE");
                MESG_SET_PROCESS_ALARM = CheckedRegisterWindowMessage("WM_MESG_SET_PROCESS_ALARM");
                MESG_SET_PROCESS_FILTER = CheckedRegisterWindowMessage("WM_MESG_SET_PROCESS_FILTER");
                MESG_SET_PROCESS_FLOW = CheckedRegisterWindowMessage("WM_MESG_SET_PROCESS_FLOW");
                MESG_SET_PROCESS_SCALING = CheckedRegisterWindowMessage("WM_MESG_SET_PROCESS_SCALING");
                MESG_SET_PROCESS_OFFSET = CheckedRegisterWindowMessage("WM_MESG_SET_PROCESS_OFFSET");
                MESG_HOST_APP_HEART_BEAT = CheckedRegisterWindowMessage("WM_HOST_APP_HEART_BEAT");
                // Bound to the string WM_MESG_CANT_GET_HART_ON, so the field name and the
                // registered name differ; matching depends only on the string.
                MESG_CANT_GET_COMMUNICATOR_ON = CheckedRegisterWindowMessage("WM_MESG_CANT_GET_HART_ON");
                MESG_HART_RESISTOR = CheckedRegisterWindowMessage("WM_MESG_HART_RESISTOR");
                MESG_FUNCTION_MODE_CHANGED = CheckedRegisterWindowMessage("WM_MESG_FUNCTION_MODE_CHANGED");
                MESG_POWER_BUTTON_PRESSED = CheckedRegisterWindowMessage("WM_MESG_POWER_BUTTON_PRESSED");
                MESG_CANCEL_SHUTDOWN = CheckedRegisterWindowMessage("WM_MESG_CANCEL_SHUTDOWN");
                MESG_POWER_BUTTON_LONG_PRESS = CheckedRegisterWindowMessage("WM_MESG_POWER_BUTTON_LONG_PRESS");
                // Last registration in the list; each MESG_* field has exactly one assignment
                // here, so a new message needs both a field and a line in this method.
                MESG_BATTERY_CRITICAL = CheckedRegisterWindowMessage("WM_MESG_BATTERY_CRITICAL");

            }
        }

        #endregion

        #region windows messages
        // list of all messages we receive

        public static uint
            MESG_NEW_READING,
                MESG_SENSOR_DISCONNECTED,
                MESG_SENSOR_CONNECTED,
                MESG_FUNCTION_VIEW_UPDATE,
                MESG_VIEW_STATUS_UPDATE,
                MESG_FUNCTION_SETTING_CHANGED,
                MESG_REMOTE_MODE,
                MESG_REQUEST_FUNCTION,
                MESG_REQUEST_UNITS,
                MESG_FUNCTION_SWITCH_TEST_UPDATE,
                MESG_FUNCTION_WIRE_MODE_UPDATE,
                MESG_AMCFUNCTION_STATUS,
                MESG_FUNCTION_PROCESS_UPDATE,
                MESG_REQUEST_TC_TYPE_CHANGE,
                MESG_REQUEST_RTD_TYPE_CHANGE,
                MESG_TC_TYPE_CHANGE,
                MESG_RTD_TYPE_CHANGE,
                MESG_SERIAL_NO_CHANGE_REQUEST,
                MESG_BRAND_ID_CHANGE_REQUEST,
                MESG_LICENSE_FFB,
                MESG_ASSY_ID_CHANGE_REQUEST,
                MESG_CAL_SAMPLE_DONE,
                MESG_IN_TOLERANCE_UPDATE,
                MESG_FUNCTION_RANGE_UPDATE,
                MESG_MEMORY_CMD,
                MESG_FAULT_CONDITION,
                MESG_REQUEST_SETTING,
                MESG_REQUEST_TOUCHSCREEN_TEST,
                MESG_FULLSCALE_CHANGE,
                MESG_PROC_COMPLETE,
                MESG_SENSOR_STATUS,
                MESG_SENSOR_RESET_STATUS,
                MESG_SHOW_NORLEVEL_APP,
                MESG_CAL_STATUS,
                MESG_REQUEST_FUNCTION_MODE,
                MESG_MASS_STORAGE_MODE,
                MESG_SENSOR_FIRMWARE_UPGRADE,
                MESG_AUTO_UNITS_CHANGE,
                MESG_POWERDOWN_SUPPRESSED,
                MESG_INSTANT_ON_RESUME,
                MESG_START_DOC_PROC_MESSAGE,
                MESG_DOC_PROC_COMPLETE_MESSAGE,
                MESG_AUTOMATION_TYPE,
                MESG_REQUEST_USER_ACTION,
                MESG_SET_PARAMETER,
                MESG_ENABLE_SHARED_HART_READINGS,
                MESG_ENABLE_SHARED_FF_READINGS,
                MESG_SETPOINT,
                MESG_SET_PROCESS_TARE,
                MESG_SET_PROCESS_ALARM,
                MESG_SET_PROCESS_FILTER,
                MESG_SET_PROCESS_FLOW,
                MESG_SET_PROCESS_SCALING,
                MESG_SET_PROCESS_OFFSET,
                MESG_HOST_APP_HEART_BEAT,
                MESG_CANT_GET_COMMUNICATOR_ON,
                MESG_HART_RESISTOR,
                MESG_FUNCTION_MODE_CHANGED,
                MESG_POWER_BUTTON_PRESSED,
                MESG_CANCEL_SHUTDOWN,
                MESG_POWER_BUTTON_LONG_PRESS,
                MESG_BATTERY_CRITICAL;

        /// <summary>
        /// Posts the message to every top-level window, with Param1 as wParam and Param2 as lParam;
        /// each int becomes a pointer-sized value through IntPtr.
        /// </summary>
        protected void SendMessage(uint uiMsgId, int Param1, int Param2 )
        {
            // Registered IDs are at most 0xFFFF, so Convert.ToInt32 keeps the value, e.g. 0xC100
            // becomes 49408.
            System.Windows.Forms.Message Msg = System.Windows.Forms.Message.Create(new IntPtr(HWND_BROADCAST),
                                            Convert.ToInt32(uiMsgId),
                                            new IntPtr(Param1), // was msgData.data1
                                            new IntPtr(Param2) );   // msgData.data2

            // PostMessage queues the message and returns without waiting for any receiver, so the
            // sender cannot learn whether or when it was handled.
            MessageWindow.PostMessage(ref Msg);

        }

        /// <summary>
        /// send a message with just a single parameter to all listeners
        /// </summary>
        protected void SendMessage(uint uiMsgId, int Param1)
        {
            // For example, SendMessage(id, 5) posts wParam 5 and lParam 0.
            SendMessage(uiMsgId, Param1, 0);
        }
        protected void SendMessage(uint uiMsgId )
        {
            // Posts the message with both wParam and lParam set to 0.
            SendMessage(uiMsgId, 0, 0);
        }

        /// <summary>
        /// Empty here; subclasses override it to receive a message ID with its two parameters.
        /// </summary>
        public virtual void AmcQueueMessage(int iMessageId, int iParam1, int iParam2)
        { // all child classes need this
        }


        /// <summary>
        /// This and the hooks that follow are empty virtual methods, so the base form does nothing
        /// for any of them and a subclass only reacts to those it overrides.
        /// </summary>
        public virtual void NewReadingFunction(int iParam1, int iParam2)
        {
        }


        public virtual void SensorDisconnectedFunction(int iParam1, int iParam2)
        {
        }


        public virtual void SensorConnectedFunction(int iParam1, int iParam2)
        {
        }

        public virtual void ViewUpdateFunction(int iParam1, int iParam2)
        {
        }

        public virtual void ViewUpdateStatus(int iParam1, int iParam2)
        {
        }

        public virtual void FunctionSwitchTestUpdate(int iParam1, int iParam2)
        {
        }

        public virtual void FunctionRequestSetting(int iParam1, int iParam2)
        {
        }

        public virtual void FunctionProcessUpdate(int iParam1, int iParam2)
        {
        }

        public virtual void FunctionWireModeUpdate(int iParam1, int iParam2)
        {
        }

        public virtual void FunctionAmcDllStatus(int iParam1, int iParam2)
        {
        }

        public virtual void SettingChangedFunction(int iParam1, int iParam2)
        {
        }

        public virtual void RemoteModeStatusChange(int iParam1, int iParam2)
        {
        }

        public virtual void RequestFunction(int iParam1, int iParam2)
        {
        }

        public virtual void RequestUnits(int iParam1, int iParam2)
        {
        }

        public virtual void RequestTCType(int iParam1, int iParam2)
        {
        }

        public virtual void RequestRTDType(int iParam1, int iParam2)
        {
        }

        public virtual void TCTypeChange(int iParam1, int iParam2)
        {
        }
        /// <summary>
        /// The parameter names differ from the iParam1/iParam2 pattern, but the signature is the
        /// same two ints as the other hooks.
        /// </summary>
        public virtual void AutoUnitsChange(int iArea, int iUnits)
        {
        }
        public virtual void FunctionModeChanged(int iParam1, int iParam2)
        {
        }


        public virtual void RTDTypeChange(int iParam1, int iParam2)
        {
        }

        public virtual void BrandIdChangeRequest(int iParam1, int iParam2)
        {
        }

        public virtual void SerialNumberChangeRequest(int iParam1, int iParam2)
        {
        }

        // v2.40 added
        public virtual void AssemblyIdChangeRequest(int iParam1, int iParam2)
        {
        }

        /// <summary>
        /// Unlike the other hooks, this one takes no parameters, so any wParam and lParam values
        /// have no place to go.
        /// </summary>
        public virtual void CalSampleDone()
        {
        }

        public virtual void InToleranceStatusChange(int iParam1, int iParam2)
        {
        }

        public virtual void RangeStatusChange(int iArea, int iNumDecimalPlaces)
        {
        }

        public virtual void DuciMemoryCmdHandler(int iArea, int iNumDecimalPlaces)
        {
        }

        public virtual void FaultCondition(int iArea, int iFaultId)
        {
        }

        public virtual void FullScaleChange(int iArea, int iParam2)
        {
        }

        public virtual void DuciProcedureComplete(int iArea, int iParam2)
        {
        }

        public virtual void FunctionSensorStatus(int iErrorCode, int iParam2)
        {
        }

        public virtual void FunctionSensorResetStatus(int iErrorCode, int iParam2)
        {
        }

        public virtual void FunctionCalStatus(int iArea, int iCalStatus)
        {
        }

        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionMode(int iArea, int iFuncMode)
        {
        }

        public virtual void RemoteUserAction(int iArea, int iAction)
        {
        }

        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionParameterRequest(int iArea, int iParameterIndex)
        {
        }

        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionProcessTareRequest(int iArea, int iOnOff)
        {
        }

        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionProcessAlarmRequest(int iArea, int iOnOff)
        {
        }

        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionProcessFilterRequest(int iArea, int iOnOff)
        {
        }
        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionProcessFlowRequest(int iArea, int iOnOff)
        {
        }
        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionProcessScalingRequest(int iArea, int iOnOff)
        {
        }
        /// <summary>
        /// only used if we don't control the hardware
        /// </summary>
        public virtual void SetFunctionProcessOffsetRequest(int iArea, int iOnOff)
        {
        }


        /// <summary>
        /// The last group of hooks keeps the same two-int shape; a subclass overriding one of them
        /// gets those values as passed to it.
        /// </summary>
        public virtual void UpdateSensorUpgradeStatus(int iPhase, int iResult)
        {
        }

        public virtual void StoreSensorConnect(int iPhase, int iResult)
        {
        }

        public virtual void StoreSensorDisConnect(int iPhase, int iResult)
        {
        }

        public virtual void FunctionPowerDownSuppressed(int iArea, int iCalStatus)
        {
        }

        public virtual void InstantOnResume(int iRestarting, int iParam2)
        {
        }
        public virtual void HandlePowerButton(int iRechargeable, int imVolts)
        {
        }
        public virtual void HandlePowerButtonLongPress(int iRechargeable, int imVolts)
        {
        }
        public virtual void CancelPowerButton(int iParam1, int iParam2)
        {
        }

        public virtual void ReshowApp(int iparam1, int iParam2)
        {
        }
        public virtual void RunDocProcedure(int iRestarting, int iParam2)
        {
        }

        public virtual void EnableSharedHARTData(int iparam1, int iParam2)
        {
        }

        public virtual void EnableSharedFFData(int iparam1, int iParam2)
        {
        }
        public virtual void RemoteSetPointRequest(int iparam1, int iParam2)
        {
        }

        public virtual void RequestAutomationType(int iWinIndex, int iSourceProcessType)
        {
        }

        public virtual void HostApplicationHeartBeat(int iparam1, int iParam2)
        {
        }

        public virtual void CantGetHartOn(int iparam1, int iParam2)
        {
        }

        public virtual void BatteryCritical(int iparam1, int iparam2)
        {
        }
        #endregion

        #region events

        /// <summary>
        /// ok to close down
        /// </summary>

        private void MessageForm_Closed(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Static, so it can be called without a form instance, but it still reads the static ID
        /// and posts 0 if RegisterMessages has not yet run.
        /// </summary>
        public static void SendTestCompleteMessage()
        {
            // Reads the shared static field directly, so registration done through any form's
            // MyMsgWin applies here.
            uint msgId = GFormMessages.MESG_DOC_PROC_COMPLETE_MESSAGE;

            // Builds the same broadcast message as SendMessage with both parameters zero, as
            // SendMessage(id) would do from inside an instance.
            System.Windows.Forms.Message Msg = System.Windows.Forms.Message.Create( new IntPtr(GFormMessages.HWND_BROADCAST),
                                          Convert.ToInt32(msgId),
                                          IntPtr.Zero, // was msgData.data1
                                          IntPtr.Zero);   // msgData.data2
            // Posts asynchronously to all top-level windows and returns at once; no result comes
            // back to the caller.
            MessageWindow.PostMessage ( ref Msg );
        }




    }
}
