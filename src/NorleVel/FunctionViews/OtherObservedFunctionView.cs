using System;
using System.Windows.Forms;
using System.Diagnostics;
using Resco.UIElements;
using Resco.Drawing;
using NorleVel.Controls;
using NorleVel.Setup;
using Welvirix.UI;
using Welvirix.UI.Interfaces;
using Welvirix.UI.Forms;
using Welvirix.UI.Controls;
using Welvirix;

namespace NorleVel.FunctionViews
{
    /// <summary>
    /// Derives from SourceFunctionView and shows direction IO_SOURCE. The value is typed in by the
    /// user and sent as the channel output; there is no calibration, automation or switch test.
    /// </summary>
    class MeasureObservedFunctionView : SourceFunctionView
    {
        public MeasureObservedFunctionView(System.Windows.Forms.Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            // Default to first editable variable
            this.ConfigureObservedFunctionView(E_FUNCTION_TYPE.FUNCTION_OBSERVED1);
        }

        public MeasureObservedFunctionView(E_FUNCTION_TYPE eFunctionType, System.Windows.Forms.Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
           this.ConfigureObservedFunctionView(eFunctionType);
        }
    
        public override void Refresh()
        {
            this.Description = DInstrument.TranslateTrim("ID_DESC_MEAS_OBSERVED");
            this.SetCaption(Description);
        }
    
        private void ConfigureObservedFunctionView(E_FUNCTION_TYPE eFunctionType)
        {
            this.MyFunction = eFunctionType;
            this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_OBSERVED");
            this.m_bCanChangeUnits = true;
            this.m_bCanCalibrate = false;                   // observed variables have no calibration data
            this.m_bSwitchTestAllowed = false;              // Also since they have no calibration data they cannot be an input to the GPPC

            this.bCanRunAutomationProcess = false;          // Process automation has not been updated to handle Observed variables.

            // OBSERVED1 to OBSERVED4 map to window ids 0 to 3; any other type falls back to 0.
            switch (eFunctionType)
            {
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED2:
                    this.SetWindowId(1);

                    break;
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED3:
                    this.SetWindowId(2);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED4:
                    this.SetWindowId(3);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED1:
                default:
                    this.SetWindowId(0);
                    break;
            }

        }

        public override void LoadFunctionData()
        {
            if (this.MyFunctionData == null)
            {
                this.MyFunctionData = new MeasureObservedFunctionData(GetWindowId(), Description);
            }
            base.LoadFunctionData();
        }

        public override void FunctionSettings()
        {
            // The settings menu gets a fixed context: resolution 0 and range 0 to 100.
            Welvirix.Menus.SetContext((E_FUNCTION_AREA)this.WindowId, this.MyFunction, this.MyType, ref this.MyFunctionData, 0, 0.0, 100.0);
            Program.navigationAddToTop(E_MENU_ID.OBSERVED_SETTINGS);
        }

        public override void UploadFunctionSettings()
        {
            // No calibration settings required for an observed variale
        }

        public override void UpdateButtonStates()
        {
            // No buttons to update for an observed variable
        }

        public override void InitialiseView()
        {
            // initialse the Function Data
            if (this.MyFunctionData != null)
            {
                // Serialise(true) runs only once per view.
                if (!bInitialised)
                {
                    this.MyFunctionData.Serialise(true);
                    bInitialised = true;
                }

                this.MyChannelWindow.SetSourceProcess(E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL);// No source process for an observed variable

                MeasureObservedFunctionData measObsFuncData = (MeasureObservedFunctionData)MyFunctionData;
                MyChannelWindow.Caption = this.MyFunctionData.GetCaption();
                MyChannelWindow.Units = measObsFuncData.GetLabel(); ;
                MyChannelWindow.DecimalPlaces = measObsFuncData.GetNumDecimalPlaces();
            }

            // initialse the Channel Window
            this.MyChannelWindow.Direction = E_IO_TYPE.IO_SOURCE;
            this.MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)this.WindowId;
            this.MyChannelWindow.SecondaryReadingEnabled = false;
            this.MyChannelWindow.Fullscale = string.Empty;  // 'Full Scale' has no appliction to an observed variable

            // The only button that has a use is 'edit'. The others should be disabled;

            // Install function that enables user to edit the observed variable
            MyChannelWindow.MainReadingTouchFunction = new ChannelWindow.MainReadingTouchFunctionDelegate(ObservedValueEdit);

            // On touch, go to edit the setting parameters
            MyChannelWindow.SettingsButton.TouchFunction = new GUIButtonDelegate(FunctionSettings);

            // Disable un-used buttons
            MyChannelWindow.Button1.TouchFunction = null;
            MyChannelWindow.Button3.TouchFunction = null;
            MyChannelWindow.Button2.TouchFunction = null;

            // This view has no stop/go button, so code using StopGoButton must allow for null.
            this.StopGoButton = null;
        }

        private void ObservedValueEdit()
        {
            MeasureObservedFunctionData measObsFuncData = (MeasureObservedFunctionData)MyFunctionData;
            int resolution = measObsFuncData.GetNumDecimalPlaces();

            // Check for double to string bugging errors with excessive values
            int maxPlaces = 7;        
            // The limit keeps the value within 7 digits in total. Example: 2 decimal places give
            // 10^5 = 100000, minus 1/100000, so ±99999.99999.
            int noPlacesLeft = maxPlaces - resolution;
            double valueRange = Math.Pow(10, noPlacesLeft);

            valueRange -=  1 / valueRange;
            double currentValue = 0.0;
            try
            {
                // An unreadable reading starts the keypad at 0.
                currentValue = Convert.ToDouble(MyChannelWindow.GetMainReadingString());
            }
            catch
            {
                currentValue = 0.0;
            }
            Welvirix.Menus.SetContext((E_FUNCTION_AREA)this.WindowId, this.MyFunction, this.MyType, ref this.MyFunctionData, resolution, -valueRange, valueRange);
              

            // The upper limit is passed before the lower limit.
            DialogResult dlgButton = Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_ENTER_VALUE"), currentValue, valueRange, -valueRange);
            if (dlgButton == DialogResult.OK)
            {
                string strValue = Program.NumericKeypadNew.GetResultString();

                // Many enable resolution increase can be performed to match value
                try
                {
                    // Only a '.' separator is recognised. Resolution can only grow to match the
                    // entered digits, up to 6 places; longer fractions leave the stored resolution
                    // unchanged.
                    string[] SplitStringArray = strValue.Split('.');
                    if (SplitStringArray.Length == 2)
                    {
                        if (SplitStringArray[1].Length > measObsFuncData.GetNumDecimalPlaces())
                        {
                            // Update Function view data to reflect new number of decimal places
                            resolution = SplitStringArray[1].Length;
                            
                            // Doesnt allow more than 6 digits for resolution
                            if (SplitStringArray[1].Length <= 6)
                            {
                                Program.formCalibrator.SetFunctionResolution(WindowId, resolution);             
                            }       
                        }
                    }
                }
                catch { }

                // The entered value is sent as output on channel 0, whether or not the resolution
                // changed.
                DLL.AmcSetOutput(this.WindowId, 0, Program.NumericKeypadNew.GetResultDouble());
            }              
        }

        public override void ResumeInstantOn()
        {
            double value = 0.0f;
            E_CHANNEL_STATE chanStatus;
            // On resume, the reading and status are read back from the channel instead of
            // re-sending settings.
            chanStatus = (E_CHANNEL_STATE)DLL.AmcGetReading(this.WindowId, 0, ref value);
            this.UpdateValue(value, 0, chanStatus);
        }
    }
}
