/*
 * Base view that ties one channel window on a shared panel to its function data and to the
 * instrument DLL, addressed by a window index. Create adds the window to the container and
 * prepares the function data. It then pushes the utility switches (max/min, switch test, relief
 * valve) to the DLL and sets the caption; Destroy takes the window down again. Readings arrive
 * through UpdateValue, which routes each one to a display field and grades it against the
 * full-scale limits cached by SetScaling or SetFullScale. ProcessActive links this view's busy
 * state to the calibrator form's function-change lock, and most other virtual members are defaults
 * that derived views replace.
 */
using System.Windows.Forms;
using Resco.UIElements;
using System.Drawing;

using Welvirix;
using Welvirix.UI.Controls;
using Welvirix.UI.Forms;
using Welvirix.Utilities;
using NorleVel.Controls;

namespace NorleVel.FunctionViews
{
    public class FunctionView
    {
        #region MEMBERS

        protected Form ParentForm = null;
        /// <summary>
        /// Panel that hosts the channel window; while it is null, Create adds nothing and returns
        /// false.
        /// </summary>
        protected UIPanel MyContainer = null;
        protected E_IO_TYPE MyType;
        protected E_FUNCTION_TYPE MyFunction;
        protected E_PRESSURE_SENSOR_TYPE MySensorType;
        protected Welvirix.Controls.ChannelWindowButton StopGoButton = null;
        protected bool bProcessActive = false;
        protected bool bInitialised = false;
        /// <summary>
        /// Full-scale limits read from the DLL by SetScaling and SetFullScale, and used as bounds
        /// by DetermineChannelState. Until one of those runs, both are 0.0, so any positive reading
        /// grades as over range and any negative one as under range.
        /// </summary>
        protected double m_dNegativeFS = 0.0;
        protected double m_dPositiveFS = 0.0;
        protected bool bCanRunAutomationProcess = false;
        protected double m_dNegativeObs = 0.0;
        protected double m_dPositiveObs = 0.0;
        protected bool observedOutput = false;
        /// <summary>
        /// Settings that back this view. Nothing in this class assigns it, and Create returns true
        /// only once it is set.
        /// </summary>
        protected FunctionData MyFunctionData = null;
        /// <summary>
        /// Capability flags returned by the Query methods and combined by IsUtilityAvailable; all
        /// start false here.
        /// </summary>
        protected bool	m_bFlowAllowed = false;
        protected bool m_bLeakTestAllowed = false;
        protected bool m_bSwitchTestAllowed = false;
        protected bool m_bMaxMinAllowed = false;
        protected bool m_bZeroAllowed = false;
        protected bool m_bReliefTestAllowed = false;
        protected bool m_bCanChangeUnits = false;
        protected ChannelWindow MyChannelWindow = null;
        /// <summary>
        /// Channel index passed to the per-window DLL calls and used to pick this view's entry in
        /// busyFlags; the constructor sets it to 0.
        /// </summary>
        protected int WindowId = 0;

        protected string Description = "";

        /// <summary>
        /// Unlike the capability flags above, calibration is allowed by default.
        /// </summary>
        protected bool m_bCanCalibrate = true;

        public E_FUNCTION_TYPE GetFunctionType() { return MyFunction; }
        public E_IO_TYPE GetFunctionDirection() { return MyType; }

        public bool ProcessActive
        {
            get { return bProcessActive; }
            // Storing the flag also tells the calibrator form whether this window blocks function
            // changes: setting true passes false to AllowFunctionChange. Ids outside 0 to 5 skip
            // the notification and only record the flag.
            set
            {
                bProcessActive = value;
                if (WindowId >= 0 && WindowId < busyFlags.Length)
                {
                    Program.formCalibrator.AllowFunctionChange(busyFlags[WindowId], !bProcessActive);
                }
            }
        }

        /// <summary>
        /// One busy flag per window index: WindowId 0 maps to Window1Busy, and 5 maps to
        /// Window6Busy.
        /// </summary>
        private GFormCalibrator.E_PREVENT_FUNCTION_CHANGE[] busyFlags = new GFormCalibrator.E_PREVENT_FUNCTION_CHANGE[] { 
            GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Window1Busy,
            GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Window2Busy,
            GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Window3Busy,
            GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Window4Busy,
            GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Window5Busy,
            GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Window6Busy 
        };

        protected enum E_STOP_GO { Stop =  0, Go = 1 }


        #endregion

        #region CONSTRUCTOR_DESTRUCTOR

        /// <summary>
        /// Starts at window index 0 and marked not initialised, so the first Create applies the
        /// default function settings.
        /// </summary>
        public FunctionView(Form form, UIPanel ParentContainer)
        {
			SetWindowId(0);

            if (MyContainer == null)
			{
				MyContainer = ParentContainer;
			}
			ParentForm = form;
			bInitialised = false;
		}

        /// <summary>
        /// Adds the channel window only if none exists, so a second call reuses it. It then loads
        /// the function data, and the settings upload and caption setup run only when function data
        /// is present, which is also the only case that returns true.
        /// </summary>
        public virtual bool Create()
        {
            bool bReturnValue = false;
            if (MyContainer != null)
            {
                if (MyChannelWindow == null)
                {
                    MyChannelWindow = new ChannelWindow();
                    MyContainer.Children.Add(MyChannelWindow);
                }

			    LoadFunctionData();

                if (MyFunctionData != null)
                {
                    UploadFunctionSettings();
                    InitialiseView();
                    bReturnValue = true;
                }
            }
 
            return bReturnValue;
		}

        /// <summary>
        /// Shuts the window down before removing and disposing it, then clears the reference so a
        /// later Create builds a fresh one. bInitialised is reset even when there was no window, so
        /// the next load reapplies the defaults.
        /// </summary>
        public virtual bool Destroy()
        {
			bool bReturnValue = false;
			if ((MyChannelWindow != null) && (MyContainer != null))
			{
				MyChannelWindow.Shutdown();
				MyContainer.Children.Remove(MyChannelWindow);
				MyChannelWindow.Dispose();
				MyChannelWindow = null;
				bReturnValue = true;
			}

			bInitialised = false;
            return bReturnValue;
        }
        #endregion

        #region DLL_WRAPPERS

        /// <summary>
        /// Applies defaults and calls Serialise(true) only on the first load after construction or
        /// Destroy; bInitialised stops this from repeating on every Create.
        /// </summary>
        public virtual void LoadFunctionData()
        {
            if (MyFunctionData != null)
            {
                if (!bInitialised)
                {
                    MyFunctionData.SetDefaultValues();
                    MyFunctionData.Serialise(true);
                    bInitialised = true;
                }
            }
        }

        public virtual void UploadFunctionSettings()
        {
            DLLUpdateUtility();
            
        }

		/// <summary>
		/// Turns the function data's utility into three DLL switches for this window. For example,
		/// ReliefValve with a Rising test gives MaxMin 1, mode 1 and switch test 0, and any other
		/// relief type gives mode 2. Utilities not listed, such as LeakTest, send all zeros.
		/// </summary>
		private void DLLUpdateUtility()
		{
			if (MyChannelWindow != null)
			{
			    int MaxMin = 0;
                int SwitchTest = 0;
				int MaxMinMode = 0;

				if (MyFunctionData.GetUtility() == (int)E_UTILITY_TYPE.MaxMin)
				{
					MaxMin = 1;
				}
				else if (MyFunctionData.GetUtility() == (int)E_UTILITY_TYPE.SwitchTest)
				{
                    SwitchTest = 1;
				}
				else if (MyFunctionData.GetUtility() == (int)E_UTILITY_TYPE.ReliefValve)
				{
					MaxMin = 1;
					// Relief-valve data is cast to MeasureFunctionData here, so data of any other
					// type throws InvalidCastException.
					MaxMinMode = ((MeasureFunctionData)MyFunctionData).GetReliefValveTestType() == E_RELIEF_VALVE_TYPE.Rising ? 1 : 2;
				}

                // All three values are sent on every call, so the switches of a previously chosen
                // utility are cleared.
                Welvirix.DLL.AmcSetMaxMin(WindowId, MaxMin);
				Welvirix.DLL.AmcSetMaxMinMode(WindowId, MaxMinMode);
                Welvirix.DLL.AmcSetSwitchTest(WindowId, SwitchTest);
			}
		}


        public virtual void RefreshLeakTestData()
        {
        }

        /// <summary>
        /// Re-reads values whose display depends on the units: leak-test data through the
        /// overridable RefreshLeakTestData and switch-test points through SwitchTestRefresh. Other
        /// utilities need nothing here.
        /// </summary>
        public virtual void UploadUnitsDependantFunctionSettings()
        {
            if (MyChannelWindow != null)
            {
                if (MyFunctionData.GetUtility() == (int)E_UTILITY_TYPE.LeakTest)
                {
                    RefreshLeakTestData();
                }
                else if (MyFunctionData.GetUtility() == (int)E_UTILITY_TYPE.SwitchTest)
                {
                    SwitchTestRefresh();
                }
            }
        }
        #endregion

        public virtual void InitialiseView()
        {
            if (MyChannelWindow != null)
            {
                MyChannelWindow.Caption = MyFunctionData.GetCaption();
            }
        }

		/// <summary>
		/// Routes one reading to the field that ChannelIndexToField maps its channel to. Average,
		/// max, min and switch-test values are graded here with DetermineChannelState, while the
		/// main reading uses the state the caller supplies. Fields without a case are ignored.
		/// </summary>
		public virtual void UpdateValue(double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState)
		{
            if (MyChannelWindow != null)
			{
                switch ((E_DISPLAY_WINDOW_FIELD)ChannelIndexToField(iChannelIndex))
				{
					case E_DISPLAY_WINDOW_FIELD.DWF_MAIN:			MyChannelWindow.SetMainReading(dReading, eChannelState);				break;
					case E_DISPLAY_WINDOW_FIELD.DWF_SECONDARY:		MyChannelWindow.SetSecondaryReading(dReading);							break;
					case E_DISPLAY_WINDOW_FIELD.DWF_AVERAGE:		MyChannelWindow.SetAverageValue(dReading, DetermineChannelState(dReading));		break;
					case E_DISPLAY_WINDOW_FIELD.DWF_MAXIMUM:		MyChannelWindow.SetMaxValue(dReading, DetermineChannelState(dReading));		break;
					case E_DISPLAY_WINDOW_FIELD.DWF_MINIMUM:		MyChannelWindow.SetMinValue(dReading, DetermineChannelState(dReading));		break;
					case E_DISPLAY_WINDOW_FIELD.DWF_LEAKSTART:		MyChannelWindow.SetLeakTestStartValue(dReading);						break;
					case E_DISPLAY_WINDOW_FIELD.DWF_LEAKCHANGE:		MyChannelWindow.SetLeakTestChangeValue(dReading);						break;
					case E_DISPLAY_WINDOW_FIELD.DWF_LEAKRATE:		MyChannelWindow.SetLeakTestRateValue(dReading);							break;
                    case E_DISPLAY_WINDOW_FIELD.DWF_LEAKEND:		MyChannelWindow.SetLeakTestEndValue(dReading);							break;
					case E_DISPLAY_WINDOW_FIELD.DWF_SWITCHOPEN:		MyChannelWindow.SetSwitchTestOpenedAtValue(dReading, DetermineChannelState(dReading));	break;
					case E_DISPLAY_WINDOW_FIELD.DWF_SWITCHCLOSED:	MyChannelWindow.SetSwitchTestClosedAtValue(dReading, DetermineChannelState(dReading));	break;
					case E_DISPLAY_WINDOW_FIELD.DWF_SWITCHHYSTERESIS: MyChannelWindow.SetSwitchTestHysteresisValue(dReading, DetermineChannelState(dReading));	break;
					case E_DISPLAY_WINDOW_FIELD.DWF_RANGE:			MyChannelWindow.SetRange(dReading);										break;
				}
			}
		}

        public virtual void UpdateStatus(int param)
        {

        }

        /// <summary>
        /// By default every channel index maps to the main reading, so in the base view every
        /// update lands on the main field.
        /// </summary>
        public virtual E_DISPLAY_WINDOW_FIELD ChannelIndexToField(int iChannelIndex)
        {
            return E_DISPLAY_WINDOW_FIELD.DWF_MAIN;
        }

		public virtual void ResumeInstantOn()
		{
		}

		public virtual void Refresh()
		{
		}

        /// <summary>
        /// Reports 0 when there is no window or no container.
        /// </summary>
        public virtual int GetHeight()
        {
            if ((MyChannelWindow != null) && (MyContainer != null))
            {
                return MyChannelWindow.Height;
            }
            else
            {
                return 0;
            }
        }

		/// <summary>
		/// Ignores its argument and re-sends whatever utility the function data currently holds, so
		/// the data must be updated before this call.
		/// </summary>
		public virtual bool SetUtility(E_UTILITY_TYPE eUtilityType)
		{
			DLLUpdateUtility();
			return true;
		}

		public virtual string GetUnitsString()
		{
			string sUnitsStr = string.Empty;
			if ((MyChannelWindow != null) && (MyContainer != null) && (MyFunctionData != null))
			{
				sUnitsStr = MyFunctionData.GetUnitsString();
			}
			return sUnitsStr;
		}

        /// <summary>
        /// Falls back to None unless the window, the container and the data all exist.
        /// </summary>
        public virtual E_UTILITY_TYPE GetUtility()
        {
            E_UTILITY_TYPE bReturnValue = E_UTILITY_TYPE.None;
            if (MyChannelWindow != null && MyContainer != null && MyFunctionData != null)
            {
                bReturnValue = (E_UTILITY_TYPE)MyFunctionData.GetUtility();
            }

            return bReturnValue;
        }

        public virtual bool SetFilter(bool bState)
        {
            return false;
        }

        public virtual bool SetTare(bool bState)
        {
            return false;
        }

        public virtual bool SetOffset(bool bState)
        {
            return false;
        }

        public virtual bool SetFlow(bool bState)
        {
            return false;
        }

        /// <summary>
        /// Asks the DLL for the minimum and maximum of the given function, direction and channel,
        /// and passes back the DLL's integer result unchanged.
        /// </summary>
        public virtual int GetChannelFullScale(int iFunctionType, int iIoType, int iChannel, ref double dMinimum, ref double dMaximum)
        {
            return Welvirix.DLL.AmcGetChannelFullScale(iFunctionType, iIoType, iChannel, ref dMinimum, ref dMaximum);
        }

        /// <summary>
        /// Refreshes the cached full-scale limits for channel 0 and the display resolution before
        /// choosing the label: true shows the scaling label, false the units string. The range
        /// shown is the positive full scale only.
        /// </summary>
        public virtual bool SetScaling(bool bState)
        {
			bool bReturnValue = false;
            //currently called by setting the required units to scaled and by setting the window scaling eg. of inches to mmHg
            //get the current fs values 
			if ((MyChannelWindow != null) && (MyContainer != null) && (MyFunctionData != null))
            {
                GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref m_dNegativeFS, ref m_dPositiveFS);
				int iDecPlaces=0;
                Welvirix.DLL.AmcGetChannelResolution((int)MyFunction, (int)MyType, ref iDecPlaces);
				MyChannelWindow.DecimalPlaces = iDecPlaces;

				if (bState)
                {
                    MyChannelWindow.ScalingUnits = MyFunctionData.GetScalingLabel();
                }
                else
                {
                    MyChannelWindow.Units = MyFunctionData.GetUnitsString();
                }

                MyChannelWindow.SetRange(m_dPositiveFS);
                bReturnValue = true;
            }

            return bReturnValue;
        }

        /// <summary>
        /// Changes only the label on screen; the function data is not updated here.
        /// </summary>
        public virtual bool SetScalingLabel(string NewLabel)
        {
			bool bReturnValue = false;
            //currently called when changing the channel window scaling label 
			if ((MyChannelWindow != null) && (MyContainer != null) && (MyFunctionData != null))
            {
                MyChannelWindow.ScalingUnits = NewLabel;
                bReturnValue = true;
            }

            return bReturnValue;
        }

        public virtual bool SetAlarm(bool bState) 
        {
            return false; 
        }

        public virtual void SetCalStatus(int iStatus)
        {
            if (MyChannelWindow != null)
            {
                MyChannelWindow.SetCalStatus(iStatus);
            }
        }

        /// <summary>
        /// Reads a switch status word in which bit 0 gives the contact state and bit 4 allows a
        /// reading to be fetched. For example, 0x11 during a test shows the switch closed and loads
        /// the Open-state reading into the opened-at field, and 0x10 loads the Closed-state reading
        /// into the closed-at field. 0x01 only updates the shown state.
        /// </summary>
        public virtual void SwitchTestUpdate(int iSwitchState)
        {
			ChannelWindow channelWindow = GetChannelWindow();
			if (channelWindow != null)
			{
				bool bSwitchClosed = ((iSwitchState & 0x01) != 0);
				channelWindow.SetSwitchState(bSwitchClosed);
				if (channelWindow.SwitchTestInProgress() && (iSwitchState & 0x10) != 0)
				{
					// The window id serves as the sensor id for the DLL.
					int uiSensorID = GetWindowId();
					double dReading = 0.0;
					if (bSwitchClosed)
					{
						Welvirix.DLL.AmcGetSwitchTestReading(uiSensorID, (int)E_SWITCH_TEST_STATE.Open, ref dReading);
						channelWindow.SetSwitchTestOpenedAtValue(dReading, DetermineChannelState(dReading));
					}
					else
					{
						Welvirix.DLL.AmcGetSwitchTestReading(uiSensorID, (int)E_SWITCH_TEST_STATE.Closed, ref dReading);
						channelWindow.SetSwitchTestClosedAtValue(dReading, DetermineChannelState(dReading));
					}
				}
			}
		}

        /// <summary>
        /// Re-reads both stored switch points from the DLL and regrades them against the cached
        /// limits, then refreshes hysteresis; UploadUnitsDependantFunctionSettings calls this after
        /// a units change.
        /// </summary>
        public virtual void SwitchTestRefresh()
		{
			ChannelWindow channelWindow = GetChannelWindow();
			if (channelWindow != null)
			{
				int uiSensorID = GetWindowId();
				double dReading = 0.0;

                Welvirix.DLL.AmcGetSwitchTestReading(uiSensorID, (int)E_SWITCH_TEST_STATE.Open, ref dReading);
				channelWindow.RefreshSwitchTestOpenedAtValue(dReading, DetermineChannelState(dReading));

                Welvirix.DLL.AmcGetSwitchTestReading(uiSensorID, (int)E_SWITCH_TEST_STATE.Closed, ref dReading);
				channelWindow.RefreshSwitchTestClosedAtValue(dReading, DetermineChannelState(dReading));

                channelWindow.RefreshHysteresisValue();
			}
		}

		#region NOT_USED

		public virtual void SetMode(int iMode)
		{
			return;
		}

		public virtual int GetMode()
		{
			return 0;
		}

		public virtual void ExecuteUserAction(int iAction)
		{
			return;
		}

		public virtual void SetFunctionParameter(int iParameterIndex, double dParameterValue)
		{
			return;
		}

        /// <summary>
        /// Does the same limit and resolution refresh as SetScaling but leaves the labels alone;
        /// returns false if the data or the window is missing.
        /// </summary>
        public virtual bool SetFullScale()
        {
            //called when user is changing unit strings
            //updates scaling to correct the full scale range between F and C for deg
            
            if (MyFunctionData != null && MyChannelWindow != null)
            {

                GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref m_dNegativeFS, ref m_dPositiveFS);

				int iDecPlaces = 0;
				Welvirix.DLL.AmcGetChannelResolution((int)MyFunction, (int)MyType, ref iDecPlaces);
				MyChannelWindow.DecimalPlaces = iDecPlaces;

				MyChannelWindow.SetRange(m_dPositiveFS);
                return true;
            }

            return false;
        }

		public virtual void SetFunctionMode(int iMode)
		{
			return;
		}

        /// <summary>
        /// The DLL receives the new units before the full scale and resolution are read back. The
        /// units label is replaced only when scaling is off, since a scaled window shows the
        /// scaling label instead. The return value is SetFullScale's result.
        /// </summary>
        public virtual bool SetUnits(int iUnits)
        {
            if (MyFunctionData != null && MyChannelWindow != null)
            {
				Welvirix.DLL.AmcSetUnits(WindowId, iUnits);

                if (!MyFunctionData.GetScalingState())
                {
                    MyChannelWindow.Units = MyFunctionData.GetUnitsString();
                }

				bool bReturnValue = SetFullScale();
				UploadUnitsDependantFunctionSettings();
				return bReturnValue;
            }

            return false;
        }

		/// <summary>
		/// Returns 0 when there is no function data.
		/// </summary>
		public virtual int GetUnits()
		{
			int iReturnValue = 0;
			if (MyFunctionData != null)
			{
				iReturnValue = MyFunctionData.GetUnits();
			}

			return iReturnValue;
		}

        public virtual bool SetCaption(string NewCaption)
        {
			return SetCaption(NewCaption, false);
        }

		/// <summary>
		/// With bReSize, the window fits the text itself and the function data keeps its old
		/// caption. Without it, the caption is shown and also saved to the data. Returns true even
		/// when there is no window.
		/// </summary>
		public virtual bool SetCaption(string NewCaption, bool bReSize)
		{
			if (MyChannelWindow != null)
			{
                if (bReSize)
                {
                    MyChannelWindow.FitCaption(NewCaption);
                }
                else
                {
                    MyChannelWindow.Caption = NewCaption;

                    if (MyFunctionData != null)
                    {
                        MyFunctionData.SetCaption(NewCaption);
                    }
                }
			}

			return true;
		}

        public virtual string GetCaption()
        {
            string CurrentCaption = "";

            if (MyFunctionData != null)
            {
                CurrentCaption = MyFunctionData.GetCaption();
            }

            return CurrentCaption;
        }

		public virtual void SetOutputProcess(E_SOURCE_PROCESS_TYPE eProcess)
		{
		}

		public virtual E_SOURCE_PROCESS_TYPE GetOutputProcess()
		{
			return E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL;
		}

		public virtual void UpdateButtonStates()
		{
		}

		/// <summary>
		/// Clears the DLL's max/min for this window first and then the displayed values, so the two
		/// start again from the same state.
		/// </summary>
		protected virtual void ResetMaxMin()
		{
			// Reset via the DLL
			Welvirix.DLL.AmcResetMaxMin(WindowId);
            MyChannelWindow.ResetMaxMin();
		}
		/// <summary>
		/// Uses the same DLL reset as ResetMaxMin but the window's relief-valve reset for the
		/// display.
		/// </summary>
		protected virtual void ResetRVMaxMin()
		{
			// Reset via the DLL
			Welvirix.DLL.AmcResetMaxMin(WindowId);
			MyChannelWindow.ResetRVMaxMin();
		}
		#endregion

		protected virtual void ResetSwitchTest()
		{
			MyChannelWindow.ResetSwitchTest();
		}


        /// <summary>
        /// The base version only blocks: while a process runs, a message box refuses the settings
        /// request, and otherwise it does nothing.
        /// </summary>
        public virtual void FunctionSettings()
        {
            if (ProcessActive)
            {
                GMessageBox.ShowDialog("ID_SETTINGS", "ID_PROCESS_ACTIVE", GMessageBoxButtons.OK, GMessageBoxIcon.Hand);
                return;
            }
        }

        public bool CanCalibrate()
        {
            return m_bCanCalibrate;
        }

        public bool CanRunAutomationProcess()
        {
            return bCanRunAutomationProcess;
        }

        public bool QueryFlowAllowed()
        {
            return m_bFlowAllowed;
        }

        public bool QueryLeakTestAllowed()
        {
            return m_bLeakTestAllowed;
        }

        public bool QueryCanChangeUnits()
        {
            return m_bCanChangeUnits;
        }

        public bool QuerySwitchTestAllowed()
        {
            return m_bSwitchTestAllowed;
        }

        public bool QueryPositiveReliefTestAllowed()
        {
            return m_bReliefTestAllowed;
        }

        public bool QueryMaxMinAllowed()
        {
            return m_bMaxMinAllowed;
        }

        public bool QueryZeroAllowed()
        {
            return m_bZeroAllowed;
        }

        /// <summary>
        /// Only the main and secondary fields can be read; any other field, or a missing window,
        /// gives 0.0.
        /// </summary>
        public virtual double GetValue(E_DISPLAY_WINDOW_FIELD eChannelIndex)
        {
            double dValue = 0.0;

            if (MyChannelWindow != null)
            {
                switch (eChannelIndex)
                {
                    case E_DISPLAY_WINDOW_FIELD.DWF_MAIN:
                        dValue = MyChannelWindow.GetMainReading();
                        break;
                    case E_DISPLAY_WINDOW_FIELD.DWF_SECONDARY:
                        dValue = MyChannelWindow.GetSecondaryReading();
                        break;
                }
            }

            return dValue;
        }

        public ChannelWindow GetChannelWindow()
        {
            return MyChannelWindow;
        }

		public int GetWindowId()
		{
			return WindowId;
		}

		/// <summary>
		/// Does not re-notify the calibrator; the new id applies to later ProcessActive writes and
		/// DLL calls.
		/// </summary>
		public void SetWindowId(int Id)
		{
			WindowId = Id;
		}

        public string GetDescription()
        {
            return Description;
        }

        /// <summary>
        /// Resets the hold mode of all five buttons to Normal whatever the utility; eUtility is not
        /// read here.
        /// </summary>
        protected virtual void SetUpButtons(E_UTILITY_TYPE eUtility)
        {
            if (MyChannelWindow != null)
            {
                MyChannelWindow.Button1.HoldMode = GUIButton.E_BTN_HOLD_MODE.Normal;
                MyChannelWindow.Button2.HoldMode = GUIButton.E_BTN_HOLD_MODE.Normal;
                MyChannelWindow.Button3.HoldMode = GUIButton.E_BTN_HOLD_MODE.Normal;
                MyChannelWindow.HitButton1.HoldMode = GUIButton.E_BTN_HOLD_MODE.Normal;
                MyChannelWindow.HitButton2.HoldMode = GUIButton.E_BTN_HOLD_MODE.Normal;
            }
        }

        /// <summary>
        /// Both bounds are exclusive. With limits -1 and 10, a reading of 10.0 is in range, 10.01
        /// is over range and -1.5 is under range.
        /// </summary>
        public E_CHANNEL_STATE DetermineChannelState(double dReading)
        {
            E_CHANNEL_STATE eReturnValue = E_CHANNEL_STATE.CHANNEL_INRANGE;

            if (dReading > m_dPositiveFS)
            {
                eReturnValue = E_CHANNEL_STATE.CHANNEL_OVERRANGE;
            }
            else if (dReading < m_dNegativeFS)
            {
                eReturnValue = E_CHANNEL_STATE.CHANNEL_UNDERRANGE;
            }
            
            return eReturnValue;
        }

        public FunctionData GetFunctionData()
        {
            return MyFunctionData;
        }

        internal double GetMainReading()
        {
            if (MyChannelWindow != null)
            {
                return MyChannelWindow.GetMainReading();
            }
            return 0.0;
        }

        public void GetChannelWindowIcon(ref System.Drawing.Image darkImage, ref System.Drawing.Image lightImage)
        {
            if (MyChannelWindow != null)
            {
                MyChannelWindow.GetFunctionAreaIcon(MyChannelWindow.FunctionArea, ref darkImage, ref lightImage);
            }
        }

        /// <summary>
        /// Falls back to 3 decimal places when no window exists.
        /// </summary>
        public int GetChannelWindowDecimalPlaces()
        {
            if (MyChannelWindow != null)
            {
                return (MyChannelWindow.DecimalPlaces);
            }
            return 3;
        }

        /// <summary>
        /// True if any of the four utility flags is set; the zero, flow and units flags do not
        /// count.
        /// </summary>
        public virtual bool IsUtilityAvailable()
        {
            return (m_bLeakTestAllowed || m_bSwitchTestAllowed || m_bMaxMinAllowed || m_bReliefTestAllowed);
        }

        // Processes which need to be turned off while the instrument is in hold.
        public virtual void SetHoldState(bool bHoldState)
        {
        }

        // These should never be used but including just in case
        public virtual void SetProcessTare(bool bProcessState)
        {
        }

        public virtual void SetProcessAlarm(bool bProcessState)
        {
        }

        public virtual void SetProcessFilter(bool bProcessState)
        {
        }

        public virtual void SetProcessFlow(bool bProcessState)
        {
        }
        public virtual void SetProcessScaling(bool bProcessState)
        {
        }
        public virtual void SetProcessOffset(bool bProcessState)
        {
        }

        public virtual void UpdateTaskIcon()
        {
        }

        public virtual void UpdateMenuContext()
        {
        }

        #region overridden in digital_window
        public virtual void SetConnected(bool bState)
        {
        }
        public virtual void SetConnected(int iState)
        {
        }
        #endregion
    }
}
