using System;
using System.Windows.Forms;
using System.Drawing;

using Resco.UIElements;

using Welvirix;
using Welvirix.UI;
using Welvirix.UI.Forms;
using Welvirix.UI.Controls;
using Welvirix.Controls;
using NorleVel.Setup;
using Resco.MessageBox;


namespace NorleVel.FunctionViews
{
    /// <summary>
    /// SourceFunctionView implements the behaviour for viewing a source item and related user interaction
    /// for controlling the source output. It derives from FunctionView, which is the abstract base class
    /// for all different types of function (eg measure inst function view or source inst functionview) 
    /// and provides functions to paint the view, enable and disable the buttons and handle the 
    /// function views specific button presses etc. 
    /// </summary>
    /// 
    internal class SourceFunctionView : FunctionView
    {
        // Constructor
        public SourceFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            // Set the Channel Type for this instance
            this.MyType = E_IO_TYPE.IO_SOURCE;
			// None of the measure utilities apply to a source view, so every one of these flags
			// starts false.
			m_bFlowAllowed = false;
			m_bLeakTestAllowed = false;
			m_bSwitchTestAllowed = false;
            m_bMaxMinAllowed = false;
			m_bZeroAllowed = false;
			m_bReliefTestAllowed = false;

            // Enable Source Automation - no input channel required
            this.bCanRunAutomationProcess = true;
        }


        // Method to initialise the view
        public override void InitialiseView()
        {
            // If MyFunctionData is null, this stays null and eProcess stays SOURCE_PROC_NULL. The
            // repeat switch below then matches no case and never dereferences it.
            SourceFunctionData MySourceFunctionData = null;

            E_SOURCE_PROCESS_TYPE eProcess = E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL;

            // If the Function Data is not null get some info out and update
            if (MyFunctionData != null)
            {
                // If this is the first time the item has been initialised
                // Determine if a settings file already exists for this item, 
                // otherwise create a new settings file
                if (bInitialised == false)
                {
                    // Guarded by bInitialised, so the settings file is serialised only on the
                    // first initialisation of this view and not on every re-initialise.
                    MyFunctionData.Serialise(true);
                    bInitialised = true;
                }

                // Update the Channel Window with the utility
                MyChannelWindow.Utility = (E_UTILITY_TYPE)MyFunctionData.GetUtility();


                // Set the units displayed on he channel window
                if (MyFunctionData.GetScalingState() == false)
                {
                    // A view sets either the plain units or the scaling label, never both,
                    // depending on the scaling state.
                    MyChannelWindow.Units = MyFunctionData.GetUnitsString();
                }
                else
                {
                    MyChannelWindow.ScalingUnits = MyFunctionData.GetScalingLabel();
                }

                // Get the process
                MySourceFunctionData = (SourceFunctionData)MyFunctionData;


                // Get the Active process
                eProcess = MySourceFunctionData.GetActiveProcess();

                // Set the process indictaor
                MyChannelWindow.SetSourceProcess(eProcess);
            }


            // Set the Source direction
            MyChannelWindow.Direction = E_IO_TYPE.IO_SOURCE;

            // Set the Function Area Icon - cast the windowid
            MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)WindowId;

            // Disable the secondary reading by default
            MyChannelWindow.SecondaryReadingEnabled = false;

            // Setup the buttons/controls
            SetUpButtons(eProcess);


            // Setup the repeat checkbox
            bool bRepeat = false;

            // SOURCE_PROC_NULL and SOURCE_PROC_NUDGE match no case and leave repeat off. Spancheck
            // always shows repeat on, whatever is stored.
            switch (eProcess)
            {
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:
                    bRepeat = MySourceFunctionData.GetDefStepAutoRepeat();
                    break;

                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                    bRepeat = MySourceFunctionData.GetPCStepAutoRepeat();
                    break;

                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                    bRepeat = true;
                    break;

                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:
                    bRepeat = MySourceFunctionData.GetRampAutoRepeat();
                    break;


            }

            MyChannelWindow.SetRepeatMode(bRepeat);

            // Ultimate use of data should be using the data objects 
            // here we are just using generic methods. DANGER!!
            GetChannelFullScale((int)this.MyFunction, (int)this.MyType, 0, ref this.m_dNegativeFS, ref this.m_dPositiveFS);


            // Initialise the decimal places
            int nBuff = 0;
            // Resolution and full scale are read after SetUpButtons, so the range and decimal
            // places below reflect the current function and channel type.
            DLL.AmcGetChannelResolution((int)this.MyFunction, (int)this.MyType, ref nBuff);
            MyChannelWindow.DecimalPlaces = nBuff;

            // Set the visible range to be FS
            MyChannelWindow.SetRange(this.m_dPositiveFS);

            // Set the alram indicator OFF by default
            MyChannelWindow.SetAlarm(false);

            // Set the Process Active variable to false
            this.ProcessActive = false;

            // The base initialisation runs last, after all the source-specific channel window
            // state above is set.
            base.InitialiseView();
        }



        // Button State handler
        public override void UpdateButtonStates()
        {
            // StopGoButton is null in nudge mode and may be null before buttons are set up, so
            // there is nothing to redraw then.
            if (StopGoButton != null)
            {
                if (ProcessActive == true)
                {
                    // Update the State
                    SetStopGoButton(E_STOP_GO.Stop);
                }
                else
                {
                    // Update the State
                    SetStopGoButton(E_STOP_GO.Go);
                }
            }
        }




        // Setup a sub-set of buttons
        // This method is called whenever the function settings change or the process is changed 
        private void SetUpButtons(E_SOURCE_PROCESS_TYPE eSourceProcessType)
        {
            // The main reading touch is cleared here so that only nudge mode re-enables tapping
            // the reading to edit the setpoint.
            base.SetUpButtons(E_UTILITY_TYPE.None);
            MyChannelWindow.MainReadingTouchFunction = null; 


            // Reset the buttons
            ResetButtons();


            // Any other process, including SOURCE_PROC_NULL, leaves the three buttons blank after
            // ResetButtons.
            switch (eSourceProcessType)
            {
                // Nudge
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE:
                    MyChannelWindow.Button1.TouchFunction = SetpointNudgeDown;
                    MyChannelWindow.Button1.HoldMode = GUIButton.E_BTN_HOLD_MODE.Repeat;
                    // Holding a nudge button repeats the nudge, for both the button and its hit
                    // area.
                    MyChannelWindow.HitButton1.HoldMode = GUIButton.E_BTN_HOLD_MODE.Repeat;

                    MyChannelWindow.Button2.TouchFunction = SetpointNudgeUp;
                    MyChannelWindow.Button2.HoldMode =  GUIButton.E_BTN_HOLD_MODE.Repeat;
                    MyChannelWindow.HitButton2.HoldMode = GUIButton.E_BTN_HOLD_MODE.Repeat;

                    MyChannelWindow.SettingsButton.TouchFunction = FunctionSettings;

                    MyChannelWindow.MainReadingTouchFunction = SetpointEdit;



                    // Nudge has no stop/go button. With it null, UpdateButtonStates,
                    // RunActiveProcess and StopActiveProcess skip the button redraw.
                    this.StopGoButton = null;
                    break;

                // Spancheck
                // PC Step
                // Defined Step
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:

                    MyChannelWindow.Button1.TouchFunction = SetpointNudgeDown;
                    MyChannelWindow.Button1.HoldMode = GUIButton.E_BTN_HOLD_MODE.Repeat;

                    MyChannelWindow.Button2.TouchFunction = SetpointNudgeUp;
                    MyChannelWindow.Button2.HoldMode = GUIButton.E_BTN_HOLD_MODE.Repeat;
                                                         
                    MyChannelWindow.SettingsButton.TouchFunction = FunctionSettings;
                    // The step and spancheck processes put stop/go on Button3, beside the nudge
                    // buttons.
                    SetupStopGoButton(MyChannelWindow.Button3);

                    break;

                // Ramp
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:

                    // Ramp puts stop/go on Button1, so Button2 and Button3 are set explicitly
                    // below.
                    SetupStopGoButton(MyChannelWindow.Button1);


                    MyChannelWindow.SettingsButton.TouchFunction = FunctionSettings;

                    // Allocate reset switch test function to Button 2
                    // If the Utility is switch test, otherwise leave blank
                    if (MyChannelWindow.Utility == E_UTILITY_TYPE.SwitchTest)
                    {
                        // Button2 resets the switch test only when the switch test utility is
                        // active; otherwise it stays blank.
                        MyChannelWindow.Button2.TouchFunction = ResetSwitchTest;
                    }
                    else
                    {
                        MyChannelWindow.Button2.TouchFunction = null;
                    }


                    // Always a blank button
                    MyChannelWindow.Button3.TouchFunction = null;

                    break;




            }
        }


        // Setup a Stop go button
		private void SetupStopGoButton(ChannelWindowButton MyChannelWindowStopGoButton)
        {
            // Assigned first, because SetStopGoButton draws onto StopGoButton.
            this.StopGoButton = MyChannelWindowStopGoButton;

            // Set the button function and render the button
            if (this.ProcessActive == true)
            {
				// Update the State
				SetStopGoButton(E_STOP_GO.Stop);

				// Link the Event
				StopGoButton.TouchFunction = StopActiveProcess;
			}
			else
			{
				// Update the State
				SetStopGoButton(E_STOP_GO.Go);

				// Link the Event
				StopGoButton.TouchFunction = RunActiveProcess;
			}
        }



        // Method to update the value of the channel window
        public override void UpdateValue(double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState)
        {
            base.UpdateValue(dReading, iChannelIndex, eChannelState);
        }

		/// <summary>
		/// This empty hook runs just before each setpoint or run command is sent to the DLL.
		/// Derived views can override it.
		/// </summary>
		protected virtual void CheckParameters()
		{
		}


        // Set up the functions for the controls
        #region Button Methods

        // Function to nudge the setpoint up
        private void SetpointNudgeUp()
        {
            // Nudges are ignored while a process is running.
            if (this.ProcessActive == false)
            {
				CheckParameters();
                // CheckParameters runs before every nudge.
                DLL.AmcSetpointNudgeUp(this.WindowId);
            }
        }


        // Function to nudge the setpoint down
        private void SetpointNudgeDown()
        {
            if (this.ProcessActive == false)
            {
				CheckParameters();
                DLL.AmcSetpointNudgeDown(this.WindowId);
            }
            
        }


        // Set a new setpoint - called form the nudge selection in the menu (NOT from the user clicking
        // on the main reading
        protected virtual void SetpointEdit()
        {

            // The && short-circuits, so the keypad is not shown while HoldOn is set. The entry is
            // limited to the positive and negative full scale read in InitialiseView.
            if ((DInstrument.HoldOn == false) &&
				(Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_ENTER_SETPOINT"),
						MyChannelWindow.GetMainReadingString(), m_dPositiveFS, m_dNegativeFS) == DialogResult.OK))
			{
				CheckParameters();
	            DLL.AmcSetOutput(this.WindowId, (int)E_AMC_INDEX.IDX_VALUE, Program.NumericKeypadNew.GetResultDouble());
			}
        }


        // Over ride the base function settings for process logic -
        // Wil be in Ramp mode when we come here, we want to change to definedstep, but have the run button
        // then initiate a ramp.
        public override void FunctionSettings()
        {
            // While a process runs, the base settings are used. Otherwise full scale and
            // resolution are re-read into locals, leaving the view's fields untouched, and the
            // menus are rebuilt.
            if (ProcessActive)
            {
                base.FunctionSettings();
            }
            else
            {
                double dNegativeFS = 0d;
                double dPositiveFS = 0d;

                // Ultimate use of data should be using the data objects 
                // here we are just using generic methods. DANGER!!
                GetChannelFullScale((int)this.MyFunction, (int)this.MyType, 0, ref dNegativeFS, ref dPositiveFS);


                // Initialise the decimal places
                int nResolution = 0;
                DLL.AmcGetChannelResolution((int)this.MyFunction, (int)this.MyType, ref nResolution);

                Menus.SetContext((E_FUNCTION_AREA)this.WindowId, this.MyFunction, this.MyType, ref this.MyFunctionData, nResolution, dNegativeFS, dPositiveFS);
                // Both measure and source channel menus are built before the source settings menu
                // is pushed.
                Menus.CreateMeasureChannelMenus();

                Menus.CreateSourceChannelMenus();
                Program.navigationAddToTop(E_MENU_ID.SOURCE_FUNCTION_SETTINGS);
            }
        }

        #endregion


        #region GUI State Management methods


        // Method to run the active process
        private void RunActiveProcess()
        {
            // Stays false for SOURCE_PROC_NULL or any unlisted process, which leads to the
            // invalid-parameter message.
            bool bValidSettings = false;
            SourceFunctionData MySourceFunctionData;

            // If a switch test - call the reset
            if (MyChannelWindow.Utility == E_UTILITY_TYPE.SwitchTest)
            {
                // The switch test is reset before the settings are validated and uploaded, even if
                // they turn out invalid.
                ResetSwitchTest();
            }


            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;


            // Based upon the active process - get the settings
            switch (MySourceFunctionData.GetActiveProcess())
            {
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE:
                    bValidSettings = UploadNudgeData();
                    break;

                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:
                    bValidSettings = UploadDefStepData();
                    break;

                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                    bValidSettings = UploadPCStepData();
                    break;

                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                    bValidSettings = UploadSpanCheckData();
                    break;

                
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:
                    bValidSettings = UploadRampData();
                    break;

            }



            // Order on success: mark the process active, suppress power-down for this window, run
            // CheckParameters, then start the process. StopActiveProcess reverses the suppression.
            if(bValidSettings)
            {
				// Set the flag indicating the process is active
				this.ProcessActive = true;

                // Power-down suppression is keyed by window id and released with false in
                // StopActiveProcess.
                Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.AUTOMATION, GetWindowId(), true);

				// Upload and run the process
				CheckParameters();
				DLL.AmcRunActiveProcess(this.WindowId);

				// Link the Event
				if (StopGoButton != null)
				{
					StopGoButton.TouchFunction = StopActiveProcess;
					SetStopGoButton(E_STOP_GO.Stop);
				}
            }
            else
            {
                // On invalid settings nothing is run, and ProcessActive and the button are left
                // unchanged.
                GMessageBox.ShowDialog("ID_SOURCE_AUTOMATION",
                                               "ID_ONE_OR_MORE_AUTOMATION_PARAMETER_INVALID",
                                               GMessageBoxButtons.OK,
                                               GMessageBoxIcon.Stop);
            }
        }




        // Method to reset all the control buttons
        // Creates a blank GUI
        private void ResetButtons()
        {
            // Throw all the buttons away
            MyChannelWindow.Button1.Reset();
            MyChannelWindow.Button2.Reset();
            MyChannelWindow.Button3.Reset();

            

        }



        // Method to change the visual state of the StopGo button
        private void SetStopGoButton(E_STOP_GO emode)
        {
            // Any mode other than Go draws Stop. StopGoButton must be non-null here.
            if (emode == E_STOP_GO.Go)
            {
                StopGoButton.BackgroundImage = WindowIcons.GetButtonGreen();
                StopGoButton.PressedBackground.Image = WindowIcons.GetButtonBlue();
                StopGoButton.Image = ButtonIcons.GetGo();
            }
            else
            {
                StopGoButton.BackgroundImage = WindowIcons.GetButtonRed();
                StopGoButton.PressedBackground.Image = WindowIcons.GetButtonBlue();
                StopGoButton.Image = ButtonIcons.GetStop();
            }
        }


        // Function to stop the active process
        public virtual void StopActiveProcess()
        {

            // Clear the flag indicating the process is active
            this.ProcessActive = false;

            // Released unconditionally, even when no process was running, for example when called
            // from ResumeInstantOn.
            Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.AUTOMATION, GetWindowId(), false);
  
            // Stop any active process
            DLL.AmcStopActiveProcess(this.WindowId);

			if (StopGoButton != null)
			{
				// Update the State
				SetStopGoButton(E_STOP_GO.Go);

				// Link the Event
				StopGoButton.TouchFunction = RunActiveProcess;
			}
        }

        #endregion

        // Method to decipher the action and do something useful.

        public override void ExecuteUserAction(int iAction)
        {
            // 0 stops and 1 runs. Any other value also stops.
            switch (iAction)
            {
                case 0:
                    StopActiveProcess();
                    break;
                case 1:
                    RunActiveProcess();
                    break;
                default:
                    StopActiveProcess();
                    break;
            }
        }

        #region Generic CalSetup Form Data Methods

        // Methods to upload the generic data to the powerstation

        private bool UploadNudgeData()
        {
            // Each upload sends data only when its values lie within the channel full scale, and
            // returns whether they were sent.
            bool bSettingsValid = false;

            double dMainPointA;
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            dMainPointA = MySourceFunctionData.GetNudgeValue();
               
                

            // Check the setpoint values are within FS
            double dMin = 0;
            double dMax = 0;
            GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref dMin, ref dMax);

            // Both bounds are inclusive. With a full scale of -10 to 20, 20 is accepted and 20.01
            // is rejected.
            if (dMainPointA <= dMax && dMainPointA >= dMin)
            {
                GFormCalibrator.AmcSetNudgeData(MyFunctionData, this.WindowId, MySourceFunctionData.GetNudgeValue());
                bSettingsValid = true;
            }

            return bSettingsValid;

        }


        // Method to upload the defined step data to the powerstation
        private bool UploadDefStepData()
        {
            bool bSettingsValid = false;

            double dMainPointA, dMainPointB;
            double dSize;
            int iDwell;
            bool bRepeat;
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            dMainPointA = MySourceFunctionData.GetDefStepLo();
            dMainPointB = MySourceFunctionData.GetDefStepHi();
            iDwell      = MySourceFunctionData.GetDefStepDwell();
            dSize       = MySourceFunctionData.GetDefStepSize();
            bRepeat     = MySourceFunctionData.GetDefStepAutoRepeat();


            // Check the setpoint values are within FS
            double dMin = 0;
            double dMax = 0;
            GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref dMin, ref dMax);

            // Lo must be strictly below Hi, so equal values are rejected. The step size is
            // range-checked against full scale like a setpoint.
            if (dMainPointA < dMainPointB && dMainPointA <= dMax && dMainPointB <= dMax && dSize <= dMax &&
                dMainPointA >= dMin && dMainPointB >= dMin && dSize >= dMin)
            {
                GFormCalibrator.AmcSetDefStepData(MySourceFunctionData, this.WindowId, dMainPointA, dMainPointB, iDwell, dSize, bRepeat ? 1 : 0);
                bSettingsValid = true;
            }

            return bSettingsValid;

        }




        // Method to upload the PC step data to the powerstation
        private bool UploadPCStepData()
        {
            bool bSettingsValid = false;

            double dMainPointA, dMainPointB;
            double dSize;
            int iDwell;
            bool bRepeat;
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            dMainPointA = MySourceFunctionData.GetPCStepLo();
            dMainPointB = MySourceFunctionData.GetPCStepHi();
            iDwell = MySourceFunctionData.GetPCStepDwell();
            dSize = MySourceFunctionData.GetPCStepSize();
            bRepeat = MySourceFunctionData.GetPCStepAutoRepeat();


            // Check the setpoint values are within FS
            double dStepVal = dSize * 0.01 * ((double)dMainPointB - (double)dMainPointA);
            double dMin = 0;
            double dMax = 0;
            GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref dMin, ref dMax);

            if (dMainPointA < dMainPointB && dMainPointA <= dMax && dMainPointB <= dMax && dStepVal <= dMax &&
                dMainPointA >= dMin && dMainPointB >= dMin && dStepVal >= dMin)
            {
                GFormCalibrator.AmcSetPCStepData(MySourceFunctionData, this.WindowId, dMainPointA, dMainPointB, iDwell, dSize, bRepeat ? 1 : 0);
                bSettingsValid = true;
            }

            return bSettingsValid;

        }



        // Method to upload the spancheck data to the powerstation
        private bool UploadSpanCheckData()
        {
            bool bSettingsValid = false;

            double dMainPointA, dMainPointB;
            int iDwell;
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            dMainPointA = MySourceFunctionData.GetSpanCheckLo();
            dMainPointB = MySourceFunctionData.GetSpanCheckHi();
            iDwell = MySourceFunctionData.GetSpanCheckDwell();


            // Check the setpoint values are within FS
            double dMin = 0;
            double dMax = 0;
            GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref dMin, ref dMax);

            // Same rule as the steps: Lo strictly below Hi and both within full scale. Dwell is
            // not range-checked.
            if (dMainPointA < dMainPointB && dMainPointA <= dMax && dMainPointB <= dMax &&
                dMainPointA >= dMin && dMainPointB >= dMin)
            {
                GFormCalibrator.AmcSetSpanCheckData(MySourceFunctionData, this.WindowId, dMainPointA, dMainPointB, iDwell);
                bSettingsValid = true;
            }

            return bSettingsValid;

        }

        // Method to upload the ramp data to the powerstation
        private bool UploadRampData()
        {
            bool bSettingsValid = false;

            double dMainPointA, dMainPointB;
            int iDwell, iRampSpeed;
            bool bRepeat;
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            dMainPointA = MySourceFunctionData.GetRampLo();
            dMainPointB = MySourceFunctionData.GetRampHi();
            
            iDwell      = MySourceFunctionData.GetRampDwell();
            iRampSpeed  = MySourceFunctionData.GetRampTravel();
            bRepeat     = MySourceFunctionData.GetRampAutoRepeat();


            // Check the setpoint values are within FS
            double dMin = 0;
            double dMax = 0;
            GetChannelFullScale((int)MyFunction, (int)MyType, 0, ref dMin, ref dMax);

            // Unlike the other processes, the ramp does not require Lo below Hi. Ramp speed and
            // dwell are not range-checked.
            if (dMainPointA <= dMax && dMainPointB <= dMax &&
                dMainPointA >= dMin && dMainPointB >= dMin)
            {
                GFormCalibrator.AmcSetRampData(MySourceFunctionData, this.WindowId, dMainPointA, dMainPointB, iRampSpeed, iDwell, bRepeat ? 1 : 0);
                bSettingsValid = true;
            }

            return bSettingsValid;
        }

        #endregion



        // Method to upload general function settings
        public override void UploadUnitsDependantFunctionSettings()
        {
            // Get the process data - Kept as units dependant because UIDs for process is refreshed.

            UploadNudgeData();
            // All five processes are uploaded whatever the active one is. Results are ignored, so
            // an out-of-range process is silently not sent.
            UploadDefStepData();
            UploadPCStepData();
            UploadSpanCheckData();
            UploadRampData();


            base.UploadUnitsDependantFunctionSettings();

        }


        // Method to upload general function settings
        public override void UploadFunctionSettings()
        {
            SourceFunctionData MySourceFunctionData;

            // Ensure the data is loaded
            if (this.MyFunctionData == null)
            {
                // This ensures the data exists before the cast below.
                LoadFunctionData();
            }

            MySourceFunctionData = (SourceFunctionData)MyFunctionData;



            // If scaling is on - upload the scaling data
            if (MySourceFunctionData.GetScalingState() == true)
            {
                // Scaling points are sent before scaling is switched on.
                DLL.AmcSetScalingData(this.WindowId,
                        MySourceFunctionData.GetScalingX1(),
                        MySourceFunctionData.GetScalingY1(),
                        MySourceFunctionData.GetScalingX2(),
                        MySourceFunctionData.GetScalingY2());

                DLL.AmcSetScalingOn(this.WindowId, 1);
            }
            else
            {
                DLL.AmcSetScalingOn(this.WindowId, 0);
            }

            DLL.AmcSetUnits(this.WindowId, MySourceFunctionData.GetUnits());

            // The active process is set before its process data is uploaded by
            // UploadUnitsDependantFunctionSettings.
            DLL.AmcSetActiveProcess(this.WindowId, (int)MySourceFunctionData.GetActiveProcess());


            // Update the units dependant settings
            // This will also upload the scaling if required because certain processes are setup and 
            // hence dont need to be done seperately.
            UploadUnitsDependantFunctionSettings();


            // Do the general
            base.UploadFunctionSettings();

            
            // Overshoot Suppression
            DLL.AmcSetOvershootSuppression(this.WindowId, MySourceFunctionData.GetOvershootState() == true ? 1 : 0);
        }


        // Method to Set the current output process
        public override void SetOutputProcess(E_SOURCE_PROCESS_TYPE eProcess)
        {
            // Set the channel window process
            this.MyChannelWindow.SetSourceProcess(eProcess);
        }

        // Method to GET the current output process
        public override E_SOURCE_PROCESS_TYPE GetOutputProcess()
        {
            SourceFunctionData MySourceFunctionData;

            // Cast into source type
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;


            return MySourceFunctionData.GetActiveProcess();
        }


        // Method to set the function data to utilities
        public override bool SetUtility(E_UTILITY_TYPE eUtilityType)
        {
            SourceFunctionData MySourceFunctionData;
            bool bRetVal = false;


            // Only a switch test has any influence, if it is then make sure the ramp process is used

            if (eUtilityType == E_UTILITY_TYPE.SwitchTest)
            {

                // If this is a switch test -switch to a ramp process
                MySourceFunctionData = (SourceFunctionData)MyFunctionData;
                // A switch test needs the ramp process. It is written to file only when the
                // process actually changes.
                if (MySourceFunctionData.GetActiveProcess() != E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP)
                {
                    MySourceFunctionData.SetActiveProcess(E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP);
                    MySourceFunctionData.ActiveProcess_WriteToFile();
                }

                // Any utility other than a switch test is passed to the base as None.
                bRetVal = base.SetUtility(eUtilityType);
            }
            else
            {
                // If not utility then a none type
                bRetVal = base.SetUtility(E_UTILITY_TYPE.None);
            }

            return bRetVal;
        }

        // Override for instant on to ensure process is stopped and the value is updated
        public override void ResumeInstantOn()
        {
            // The process is stopped first, so the reading taken next reflects the stopped output.
            StopActiveProcess();
            double dVal = 0.0;
            // The reading call's return value is taken as the channel state.
            E_CHANNEL_STATE eState = (E_CHANNEL_STATE)DLL.AmcGetReading(this.WindowId, (int)E_AMC_INDEX.IDX_VALUE, ref dVal);
            UpdateValue(dVal, (int)E_AMC_INDEX.IDX_VALUE, eState);
        }


        // Finally the 'public' control methods
        #region ramping



        public void StartRamp()
        {
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            // Based upon the active process - get the settings
            if (MySourceFunctionData.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP &&
                    StopGoButton.Image == ButtonIcons.GetGo())
            {
                // Runs only when ramp is the active process and the stop/go button shows the Go
                // image. StopGoButton must be set, which ramp mode does via Button1.
                RunActiveProcess();
            }
        }


        public void StopRamp()
        {
            SourceFunctionData MySourceFunctionData;

            // Get the function data out as source data
            MySourceFunctionData = (SourceFunctionData)MyFunctionData;

            // Based upon the active process - get the settings
            if (MySourceFunctionData.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP)
            {
                // Ignored unless ramp is the active process.
                StopActiveProcess();
            } 
        }
        #endregion
    }
}
