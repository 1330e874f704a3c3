/*
 * Measure-direction channel views share this base for setup, leak testing and settings upload.
 * InitialiseChannelWindow copies the stored function data onto the channel window: it serialises
 * once, then applies tare, filter, flow and alarm flags, full scale, decimal places and units. It
 * then wires the touch buttons for the chosen utility. A leak test runs through
 * Program.formCalibrator, which is asked to start or stop it by window id. SetLeakTestState and
 * RefreshLeakTestData keep readings in base units in the shared LeakTestData and convert them back
 * to the current user units for display. Uploading sends each process feature's data and on/off
 * state to the DLL for this window before the base upload runs.
 */
using Welvirix;
using Resco.Controls.CommonControls;
using Resco.UIElements;
using System.Drawing;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using Resco.Controls.OutlookControls;
using Resco.Controls.CommonDialogs;
using Welvirix.UI.Controls;
using Welvirix.TouchScreenDisplayData;

namespace NorleVel.FunctionViews
{
    /// <summary>
    /// Leak tests use the Button1 slot as a stop/go button, and ProcessActive tracks whether a test
    /// is running.
    /// </summary>
    public class MeasureFunctionView : FunctionView
    {
        #region FIELDS

        protected E_MENU_ID ePRVMenuId;
        /// <summary>
        /// One leak test record per view; it is overwritten by each new test, and its values are
        /// held in base units.
        /// </summary>
        protected DLeakTestData LeakTestData = new DLeakTestData();

        #endregion

        #region CONSTRUCTOR---------------------------------------------

        public MeasureFunctionView(System.Windows.Forms.Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            // Measure direction; passed with MyFunction to every DLL full-scale and resolution
            // query below.
            MyType = E_IO_TYPE.IO_MEASURE;
            m_bFlowAllowed = true;

            // Leak and switch tests start disabled at this level while max/min, relief valve and
            // flow are allowed; subclasses may change the flags.
            m_bLeakTestAllowed = false;
            m_bSwitchTestAllowed = false;
            m_bMaxMinAllowed = true;
            m_bZeroAllowed = false;
            m_bReliefTestAllowed = true;
        }
        #endregion CONSTRUCTOR
        #region PROPERTIES----------------------------------------------

        #endregion


        #region METHODS-------------------------------------------------
        //--------------------------------------------------
        //--CLASS LEAKTESTDATA
        //--------------------------------------------------
        protected class DLeakTestData
        {
            /// <summary>
            /// Start and end readings in base units, written by SetLeakTestState when a test enters
            /// Waiting, Timing or Done.
            /// </summary>
            public double StartValue;
            public double EndValue;
            public double DiffValue;
            public double RateValue;
            public double TestTime;

            public DLeakTestData()
            {
                StartValue = 0;
                EndValue = 0;
                DiffValue = 0;
                RateValue = 0;
                // Divisor for the rate in CalcResults; the constructor is the only place in this
                // class that sets it.
                TestTime = 0.25 ;
            }

            /// <summary>
            /// Example with the default TestTime of 0.25: start 100, end 98 gives DiffValue -2 and
            /// RateValue 60 * -2 / 0.25 = -480.
            /// </summary>
            public void CalcResults()
            {
                DiffValue = EndValue - StartValue;
                // Guards the division: a zero or negative TestTime leaves RateValue at its
                // previous value.
                if (TestTime > 0)
                {
                    RateValue = 60 * DiffValue / TestTime;
                }
            }
        }


        #region PUBLIC METHODS-----------------------------------------------

        public override void InitialiseView()
        {
            // The channel window is set up from the function data before the base view
            // initialises.
            InitialiseChannelWindow(true);
            base.InitialiseView();
        }

        /// <summary>
        /// When bUseFunctionData is false, tare, filter, flow and alarm are shown off and plain
        /// units are used even if scaling is stored.
        /// </summary>
        public void InitialiseChannelWindow(bool bUseFunctionData)
        {

            if (MyFunctionData != null)
            {
                // Serialise(true) runs only on the first initialisation with data present; later
                // calls reuse the values already loaded.
                if (!bInitialised)
                {
                    MyFunctionData.Serialise(true);
                    bInitialised = true;
                }

                // Requires the data to be a NorleVel.MeasureFunctionData; any other type makes
                // this cast throw InvalidCastException.
                NorleVel.MeasureFunctionData amcFunctionData = (NorleVel.MeasureFunctionData)MyFunctionData;



                MyChannelWindow.Utility = (E_UTILITY_TYPE)MyFunctionData.GetUtility();

                if (bUseFunctionData)
                {
                    MyChannelWindow.Tare = amcFunctionData.GetTareState();
                    MyChannelWindow.Filter = amcFunctionData.GetFilterState();
                    MyChannelWindow.Flow = amcFunctionData.GetFlowState();
                    MyChannelWindow.Alarm = amcFunctionData.GetAlarmState();
                }
                else
                {
                    MyChannelWindow.Tare = false;
                    MyChannelWindow.Filter = false;
                    MyChannelWindow.Flow = false;
                    MyChannelWindow.Alarm = false;
                }


                // Stores both full-scale limits in the view's fields; only the positive limit sets
                // the window range below.
                DLL.AmcGetChannelFullScale((int)MyFunction, (int)MyType, 0, ref m_dNegativeFS, ref m_dPositiveFS);
                int intRes = (int)0;
                DLL.AmcGetChannelResolution((int)MyFunction, (int)MyType, ref intRes);
                MyChannelWindow.DecimalPlaces = intRes;
                // A scaling label replaces the units only when data is in use and scaling is on;
                // otherwise the function data's units string is shown.
                if (bUseFunctionData && amcFunctionData.GetScalingState())
                {
                    MyChannelWindow.ScalingUnits = amcFunctionData.GetScalingLabel();
                }
                else
                {
                    MyChannelWindow.Units = MyFunctionData.GetUnitsString();
                }
                MyChannelWindow.SetRange(m_dPositiveFS);
            }
            // These steps run even when MyFunctionData is null, so the window's existing Utility
            // then drives the button setup.
            MyChannelWindow.Direction = E_IO_TYPE.IO_MEASURE;
            MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)WindowId;
            MyChannelWindow.SecondaryReadingEnabled = false;
            MyChannelWindow.ClearLabels();
            SetUpButtons(MyChannelWindow.Utility);
            MyChannelWindow.InToleranceStatus(true);
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// The base sets its buttons first; then Button1, Button2 and Button3 are cleared and
        /// Settings opens FunctionSettings, so only the utility case below gives Button1 a new
        /// action.
        /// </summary>
        protected override void SetUpButtons(E_UTILITY_TYPE eUtility)
        {
            base.SetUpButtons(eUtility);
            MyChannelWindow.Button1.TouchFunction = null;
            MyChannelWindow.SettingsButton.TouchFunction = new GUIButtonDelegate(FunctionSettings);
            MyChannelWindow.Button3.TouchFunction = null;
            MyChannelWindow.Button2.TouchFunction = null;
            switch (eUtility)
            {
                case E_UTILITY_TYPE.LeakTest:
                    // Button1 becomes the stop/go button. ProcessActive is cleared first, so the
                    // StopLeakTest call below does not reach the calibrator form and only the idle
                    // display is set.
                    StopGoButton = MyChannelWindow.Button1;
                    ProcessActive = false;
                    StopGoButton.BackgroundImage = WindowIcons.GetButtonGreen();
                    StopGoButton.Image = ButtonIcons.GetGo();
                    StopGoButton.TouchFunction = new GUIButtonDelegate(StartLeakTest);
                    StopLeakTest();
                    MyChannelWindow.SetLeakTestStateIdle();
                    break;
                case E_UTILITY_TYPE.MaxMin:
                    MyChannelWindow.Button1.TouchFunction = new GUIButtonDelegate(ResetMaxMin);
                    ResetMaxMin();
                    break;
                case E_UTILITY_TYPE.ReliefValve:
                    MyChannelWindow.Button1.TouchFunction = new GUIButtonDelegate(ResetRVMaxMin);
                    ResetRVMaxMin();
                    UpdateTaskIcon();
                    break;
                case E_UTILITY_TYPE.SwitchTest:
                    MyChannelWindow.Button1.TouchFunction = new GUIButtonDelegate(ResetSwitchTest);
                    ResetSwitchTest();
                    break;
            }
        }
        /// <summary>
        /// Only a relief valve utility gets a task icon, chosen by whether the stored test type is
        /// Rising or otherwise falling.
        /// </summary>
        public override void UpdateTaskIcon()
        {
            if (MyChannelWindow != null)
            {
                if (MyFunctionData != null)
                {
                    NorleVel.MeasureFunctionData Data = (NorleVel.MeasureFunctionData)MyFunctionData;
                    if (Data.GetUtility() == (short)E_UTILITY_TYPE.ReliefValve)
                    {
                        Image rvTaskIcon;
                        if ((int)Data.GetReliefValveTestType() == (int)E_RELIEF_VALVE_TYPE.Rising)
                        {
                            rvTaskIcon = ListIcons.GetRisingReliefValveIcon();
                        }
                        else
                        {
                            rvTaskIcon = ListIcons.GetFallingReliefValveIcon();
                        }
                        MyChannelWindow.SetTaskIcon(E_UTILITY_TYPE.ReliefValve, ref rvTaskIcon);
                    }
                }
            }
        }
        public override void FunctionSettings()
        {
            // While a process such as a leak test is active, the base settings handling is used
            // instead of the measure menus.
            if (ProcessActive)
            {
                base.FunctionSettings();
            }
            else
            {
                double a = 0.0;
                double b = 0.0;
                int iBestResolution = 0;

                NorleVel.MeasureFunctionData amcFunctionData = (NorleVel.MeasureFunctionData)MyFunctionData;

                // With scaling on, the base-unit full scale is converted into the user's units.
                // Without scaling, the channel full scale is already in display units.
                if (amcFunctionData.GetScalingState())
                {
                    double c = 0.0;
                    double d = 0.0;
                    DLL.AmcGetChannelBaseFullScale((int)MyFunction, (int)MyType, 0, ref c, ref d);
                    DLL.BaseToUserUnits((int)amcFunctionData.GetUnitsType(), amcFunctionData.GetUnits(), c, ref a);
                    DLL.BaseToUserUnits((int)amcFunctionData.GetUnitsType(), amcFunctionData.GetUnits(), d, ref b);
                }
                else
                {
                    DLL.AmcGetChannelFullScale((int)MyFunction, (int)MyType, 0, ref a, ref b);
                }

                // The best resolution and the range a..b are passed with the function data into
                // the menu context before the menus are built.
                DLL.AmcGetChannelBestRealResolution(amcFunctionData.GetWindowId(), 0, ref iBestResolution);

                Menus.SetContext((E_FUNCTION_AREA)WindowId, MyFunction, MyType, ref MyFunctionData, iBestResolution, a, b);

                E_MENU_ID eMenuID;
                // Four menu choices: relief valve or standard measure menu, each in an editable
                // form or a locked form when units may not change.
                if (m_bCanChangeUnits)
                {
                    eMenuID = amcFunctionData.GetUtility() == (short)E_UTILITY_TYPE.ReliefValve ? E_MENU_ID.MEASURE_SIGNAL_RV : E_MENU_ID.FUNCTI_MEASURE_0;
                }
                else
                {
                    eMenuID = amcFunctionData.GetUtility() == (short)E_UTILITY_TYPE.ReliefValve ? E_MENU_ID.MEASURE_SIGNAL_RV_LOCK : E_MENU_ID.FUNCTI_MEASURE_0_LOCK;
                }

                // The menus are created before the chosen menu is pushed onto the navigation
                // stack.
                Menus.CreateMeasureChannelMenus();
                Program.navigationAddToTop(eMenuID);
            }
        }


        /// <summary>
        /// Drives the leak test display and stop/go button through the Waiting, Timing, Idle and
        /// Done states. It converts the displayed reading to base units for storage.
        /// </summary>
        public void SetLeakTestState(E_LEAK_STATE eLeakTestState)
        {
            double dMainReading = 0;
            double dBaseMainReading = 0;
            int iUnitsType = (int)E_UNITS_TYPE.UT_PRESSURE;
            int iUnits = 0;

            switch (eLeakTestState)
            {
                case E_LEAK_STATE.Waiting:
                    StopGoButton.BackgroundImage = WindowIcons.GetButtonRed();
                    StopGoButton.Image = ButtonIcons.GetStop();
                    StopGoButton.TouchFunction = new GUIButtonDelegate(StopLeakTest);
                    dMainReading = MyChannelWindow.GetMainReading();
                    // Without function data no conversion is made, so the stored value equals the
                    // displayed reading.
                    dBaseMainReading = dMainReading;
                    if (MyFunctionData != null)
                    {
                        iUnitsType = (int)MyFunctionData.GetUnitsType();
                        iUnits = MyFunctionData.GetUnits();
                        DLL.UserToBaseUnits(iUnitsType, iUnits, dMainReading, ref dBaseMainReading);
                    }

                    // Stored in base units so RefreshLeakTestData can show it again after the
                    // user's units change.
                    LeakTestData.StartValue = dBaseMainReading;

                    MyChannelWindow.SetLeakTestStartValue(dMainReading);
                    ProcessActive = true;
                    MyChannelWindow.SetLeakTestStateWaiting();
                    break;
                // Entering Timing captures the start reading again, so the start value is the
                // reading at the moment timing begins.
                case E_LEAK_STATE.Timing:
                    StopGoButton.BackgroundImage = WindowIcons.GetButtonRed();
                    StopGoButton.Image = ButtonIcons.GetStop();
                    StopGoButton.TouchFunction = new GUIButtonDelegate(StopLeakTest);
                    dMainReading = MyChannelWindow.GetMainReading();
                    dBaseMainReading = dMainReading;
                    if (MyFunctionData != null)
                    {
                        iUnitsType = (int)MyFunctionData.GetUnitsType();
                        iUnits = MyFunctionData.GetUnits();
                        DLL.UserToBaseUnits(iUnitsType, iUnits, dMainReading, ref dBaseMainReading);
                    }

                    LeakTestData.StartValue = dBaseMainReading;
                    MyChannelWindow.SetLeakTestStartValue(dMainReading);
                    ProcessActive = true;
                    MyChannelWindow.SetLeakTestStateTiming();
                    break;
                // Idle only restores the green Go button and clears ProcessActive; stored leak
                // test values are kept.
                case E_LEAK_STATE.Idle:
                    StopGoButton.BackgroundImage = WindowIcons.GetButtonGreen();
                    StopGoButton.Image = ButtonIcons.GetGo();
                    MyChannelWindow.SetLeakTestStateIdle();
                    StopGoButton.TouchFunction = new GUIButtonDelegate(StartLeakTest);
                    ProcessActive = false;
                    break;
                // Captures the end reading and computes change and rate in base units, then
                // converts each back to the current user units for display.
                case E_LEAK_STATE.Done:
                    dMainReading = MyChannelWindow.GetMainReading();
                    dBaseMainReading = dMainReading;
                    if (MyFunctionData != null)
                    {
                        iUnitsType = (int)MyFunctionData.GetUnitsType();
                        iUnits = MyFunctionData.GetUnits();
                        DLL.UserToBaseUnits(iUnitsType, iUnits, dMainReading, ref dBaseMainReading);
                    }
                    LeakTestData.EndValue = dBaseMainReading;
                    MyChannelWindow.SetLeakTestEndValue(dMainReading);
                    LeakTestData.CalcResults();
                    // dMainReading is reused as the output of each conversion; with no function
                    // data, the pressure units type and units 0 are used.
                    DLL.BaseToUserUnits(iUnitsType, iUnits, LeakTestData.DiffValue, ref dMainReading);
                    MyChannelWindow.SetLeakTestChangeValue(dMainReading);
                    DLL.BaseToUserUnits(iUnitsType, iUnits, LeakTestData.RateValue, ref dMainReading);
                    MyChannelWindow.SetLeakTestRateValue(dMainReading);
                    StopGoButton.BackgroundImage = WindowIcons.GetButtonGreen();
                    StopGoButton.Image = ButtonIcons.GetGo();
                    MyChannelWindow.SetLeakTestStateDone();
                    StopGoButton.TouchFunction = new GUIButtonDelegate(StartLeakTest);
                    ProcessActive = false;
                    break;
            }
        }


        /// <summary>
        /// Redisplays the stored base-unit leak values in the current units: the start value in
        /// Timing or Done, and also end, change and rate in Done.
        /// </summary>
        public override void RefreshLeakTestData()
        {
            double dMainReading = 0;
            double dBaseMainReading = 0;
            int iUnitsType = (int)E_UNITS_TYPE.UT_PRESSURE;
            int iUnits = 0;
            if (Program.formCalibrator.eLeakState == E_LEAK_STATE.Done ||
                Program.formCalibrator.eLeakState == E_LEAK_STATE.Timing)
            {
                dBaseMainReading = LeakTestData.StartValue;
                dMainReading = dBaseMainReading;
                if (MyFunctionData != null)
                {
                    iUnitsType = (int)MyFunctionData.GetUnitsType();
                    iUnits = MyFunctionData.GetUnits();
                    DLL.BaseToUserUnits(iUnitsType, iUnits, dBaseMainReading, ref dMainReading);
                }
                MyChannelWindow.SetLeakTestStartValue(dMainReading);
                if (Program.formCalibrator.eLeakState == E_LEAK_STATE.Done)
                {
                    dBaseMainReading = LeakTestData.EndValue;
                    dMainReading = dBaseMainReading;
                    if (MyFunctionData != null)
                    {
                        iUnitsType = (int)MyFunctionData.GetUnitsType();
                        iUnits = MyFunctionData.GetUnits();
                        DLL.BaseToUserUnits(iUnitsType, iUnits, dBaseMainReading, ref dMainReading);
                    }
                    MyChannelWindow.SetLeakTestEndValue(dMainReading);
                    // Recomputes change and rate from the stored start and end values, so the
                    // shown results follow any later change to those values.
                    LeakTestData.CalcResults();
                    DLL.BaseToUserUnits(iUnitsType, iUnits, LeakTestData.DiffValue, ref dMainReading);
                    MyChannelWindow.SetLeakTestChangeValue(dMainReading);
                    DLL.BaseToUserUnits(iUnitsType, iUnits, LeakTestData.RateValue, ref dMainReading);
                    MyChannelWindow.SetLeakTestRateValue(dMainReading);
                }
            }
        }


        /// <summary>
        /// Shows the countdown as hours, minutes and seconds, each padded to two digits and joined
        /// by colons, e.g. 0, 5 and 7 become "00:05:07".
        /// </summary>
        public void TimeRemaining(long CountDownTimerSecs)
        {
            if (MyChannelWindow != null)
            {
                NorleVel.Main.General.SYSTEMTIME s = NorleVel.Main.General.ConvertULToTime((ulong)CountDownTimerSecs);

                string TimeRemainingString = s.wHour.ToString("00") + ":" + s.wMinute.ToString("00") + ":" + s.wSecond.ToString("00");

                MyChannelWindow.SetLeakTestTimeRemaining(TimeRemainingString);
            }
        }


        /// <summary>
        /// Asks the calibrator form to start only when no process is active; StopLeakTest below is
        /// the reverse and acts only while one is active.
        /// </summary>
        public virtual void StartLeakTest()
        {
            if (!ProcessActive)
            {
                Program.formCalibrator.StartLeakTest(WindowId);
            }
        }


        public void StopLeakTest()
        {
            if (ProcessActive)
            {
                Program.formCalibrator.StopLeakTest(WindowId);
            }
        }


        /// <summary>
        /// Returns true only when the window, container and function data all exist; only the
        /// display changes, and nothing is persisted here.
        /// </summary>
        public override bool SetFilter(bool bState)
        {
            bool rVal = false;
            if (MyChannelWindow != null && MyContainer != null)
            {
                if (MyFunctionData != null)
                {
                    MyChannelWindow.SetFilter(bState);
                    rVal = true;
                }
            }
            return rVal;
        }
        public override bool SetTare(bool bState)
        {
            bool rVal = false;
            if (MyChannelWindow != null && MyContainer != null)
            {
                if (MyFunctionData != null)
                {
                    MyChannelWindow.SetTare(bState);
                    rVal = true;
                }
            }
            return rVal;
        }
        public override bool SetFlow(bool bState)
        {
            bool rVal = false;
            if (MyChannelWindow != null && MyContainer != null)
            {
                if (MyFunctionData != null)
                {
                    NorleVel.MeasureFunctionData amcFunctionData = (NorleVel.MeasureFunctionData)MyFunctionData;
                    // The flow state is written to file only when it differs from the stored
                    // state, so repeated calls do not rewrite it.
                    if (bState != amcFunctionData.GetFlowState())
                    {
                        amcFunctionData.SetFlowState(bState);
                        amcFunctionData.Flow_WriteToFile();
                    }
                    MyChannelWindow.SetFlow(bState);
                    rVal = true;
                }
            }
            return rVal;
        }
        public override bool SetAlarm(bool bState)
        {
            bool rVal = false;
            if (MyChannelWindow != null && MyContainer != null)
            {
                if (MyFunctionData != null)
                {
                    MyChannelWindow.SetAlarm(bState);
                    rVal = true;
                }
            }
            return rVal;
        }


        /// <summary>
        /// Maps the average, maximum and minimum channel indexes to their display fields; any other
        /// index is resolved by the base class.
        /// </summary>
        public override E_DISPLAY_WINDOW_FIELD ChannelIndexToField(int iChannelIndex)
        {
            E_DISPLAY_WINDOW_FIELD field = E_DISPLAY_WINDOW_FIELD.DWF_MAIN;

            switch (iChannelIndex)
            {
                case (int)DViewData.E_MEASURE_CHANNEL_VIEW_CHANNELS.CHANNEL_AVERAGE:
                    field = E_DISPLAY_WINDOW_FIELD.DWF_AVERAGE;
                    break;
                case (int)DViewData.E_MEASURE_CHANNEL_VIEW_CHANNELS.CHANNEL_MAX:
                    field = E_DISPLAY_WINDOW_FIELD.DWF_MAXIMUM;
                    break;
                case (int)DViewData.E_MEASURE_CHANNEL_VIEW_CHANNELS.CHANNEL_MIN:
                    field = E_DISPLAY_WINDOW_FIELD.DWF_MINIMUM;
                    break;
                default:
                    field = base.ChannelIndexToField(iChannelIndex);
                    break;
            }
            return field;
        }



        public override void UploadUnitsDependantFunctionSettings()
        {
            // The DLL resends this window's process values before the base unit-dependent upload
            // runs.
            DLL.AmcResendProcessValues(WindowId);
            base.UploadUnitsDependantFunctionSettings();
        }

        /// <summary>
        /// For each feature (tare, scaling, filter, alarm, flow), sends its data and then switches
        /// it on, or only switches it off. Nothing is sent when there is no function data.
        /// </summary>
        public virtual void UploadProcessFunctionSettings()
        {
            if (MyFunctionData != null)
            {
                NorleVel.MeasureFunctionData amcFunctionData = (NorleVel.MeasureFunctionData)MyFunctionData;
                if (amcFunctionData.GetTareState())
                {
                    DLL.AmcSetTareData(WindowId, (double)amcFunctionData.GetTareValue());
                    DLL.AmcSetTareOn(WindowId, (int)1);
                }
                else
                {
                    DLL.AmcSetTareOn(WindowId, (int)0);
                }
                if (amcFunctionData.GetScalingState())
                {
                    DLL.AmcSetScalingData(WindowId,
                                                  (double)amcFunctionData.GetScalingX1(),
                                                  (double)amcFunctionData.GetScalingY1(),
                                                  (double)amcFunctionData.GetScalingX2(),
                                                  (double)amcFunctionData.GetScalingY2());
                    DLL.AmcSetScalingOn(WindowId, (int)1);
                }
                else
                {
                    DLL.AmcSetScalingOn(WindowId, (int)0);
                }
                if (amcFunctionData.GetFilterState())
                {
                    DLL.AmcSetFilterData(WindowId, amcFunctionData.GetFilterBand(), (int)amcFunctionData.GetFilterTimeConstant());
                    DLL.AmcSetFilterOn(WindowId, (int)1);
                }
                else
                {
                    DLL.AmcSetFilterOn(WindowId, (int)0);
                }
                if (amcFunctionData.GetAlarmState())
                {
                    double dAlarmLo = amcFunctionData.GetAlarmLo();
                    double dAlarmHi = amcFunctionData.GetAlarmHi();
                    // With scaling on, the stored alarm limits pass through the scaling
                    // calculation before upload, so they match the scaled readings.
                    if (amcFunctionData.GetScalingState())
                    {
                        dAlarmLo = amcFunctionData.ScalingCalculate(dAlarmLo);
                        dAlarmHi = amcFunctionData.ScalingCalculate(dAlarmHi);
                    }
                    DLL.AmcSetAlarmData(WindowId, dAlarmLo, dAlarmHi);
                    DLL.AmcSetAlarmOn(WindowId, (int)1);
                }
                else
                {
                    DLL.AmcSetAlarmOn(WindowId, (int)0);
                }
                if (amcFunctionData.GetFlowState())
                {
                    DLL.AmcSetFlowOn(WindowId, (int)1);
                }
                else
                {
                    DLL.AmcSetFlowOn(WindowId, (int)0);
                }
            }
        }
        public override void UploadFunctionSettings()
        {
            // Loads the function data on demand so the process upload has data to send.
            if (MyFunctionData == null)
            {
                LoadFunctionData();
            }

            UploadProcessFunctionSettings();
            base.UploadFunctionSettings();
        }

        public override void ResumeInstantOn()
        {
            // Resuming instant-on re-uploads the full function settings, including every process
            // feature.
            UploadFunctionSettings();
        }


        /// <summary>
        /// The process setters forward the new state with this view's window id to the calibrator
        /// form, which handles the change.
        /// </summary>
        public override void SetProcessTare(bool bProcessState)
        {
            Program.formCalibrator.SetTareState(WindowId, bProcessState);
        }

        public override void SetProcessAlarm(bool bProcessState)
        {
            Program.formCalibrator.SetAlarmState(WindowId, bProcessState);
        }

        public override void SetProcessFilter(bool bProcessState)
        {
            Program.formCalibrator.SetFilterState(WindowId, bProcessState);
        }

        public override void SetProcessFlow(bool bProcessState)
        {
            Program.formCalibrator.SetFlowState(WindowId, bProcessState);
        }

        public override void SetProcessScaling(bool bProcessState)
        {
            Program.formCalibrator.SetScalingState(WindowId, bProcessState);
        }
        #endregion
        #endregion
    }
}
