using System;

using Resco.UIElements;
using System.Windows.Forms;
using Welvirix;
using Welvirix.UI;
using Welvirix.UI.Forms;
using NorleVel.Setup;
using NorleVel.Controls;
using Welvirix.UI.Controls;

namespace NorleVel.FunctionViews
{
    /// <summary>
    /// SourceMA24VFunctionView is the current source function view with the 24V loop supply.
    /// It derives from SourceMAFunctionView.
    /// </summary>
    /// 
    internal class SourceMA24VFunctionView : SourceMAFunctionView
    {

        /// <summary>
        /// The 24V view uses window id 0, set after the base constructor. Calibration is off
        /// because it has no channels.
        /// </summary>
        public SourceMA24VFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {

            // Set the Function Type for this instance
            this.MyFunction = E_FUNCTION_TYPE.FUNCTION_MA_24V;


            //  Set the function description for the various text screen elements
            this.Description = DInstrument.TranslateTrim("ID_DESC_SOURCE_MA_24V");

            // Dont allow calibration - no channels.
            this.m_bCanCalibrate = false;

            // Ensure that the secondary is index zero
            SetWindowId(0);
        }



        // Method to refresh the description, caption and touch label texts from the language file
        public override void Refresh()
        {
            this.Description = DInstrument.TranslateTrim("ID_DESC_SOURCE_MA_24V");
            SetCaption(this.Description);
        }


        // Method to initialise the view
        public override void InitialiseView()
        {
            base.InitialiseView();

            // Set after the base call, because the base initialisation disables the secondary
            // reading.
            MyChannelWindow.SetSecondaryText("24V");
            MyChannelWindow.SecondaryReadingEnabled = true; 
        }



        // Method to load the function data
        public override void LoadFunctionData()
        {
            // Call the base method to finish off.
            base.LoadFunctionData();
        }




        // Method to upload general function settings
        public override void UploadFunctionSettings()
        {

            // Do the base functions
            base.UploadFunctionSettings();


            // Now start the AMC - this is different from a standard AMC on
            // because it is a PSU and not a true output with a control range and
            // not switched on and off.
            DLL.AmcSetOutput(0, (int)E_AMC_INDEX.IDX_AMC_ON, 1d);


            // Set the loop supply to 24V
            DLL.AmcSetOutput(0, (int)E_AMC_INDEX.IDX_SETPOINT, 24.0);
        }


        /// <summary>
        /// Order: zero the output value, switch the AMC on, then set the 24V setpoint. Window 0
        /// matches SetWindowId(0) in the constructor.
        /// </summary>
        public override void ResumeInstantOn()
        {
            // On resume / transfer to instant, reset the output value
            DLL.AmcSetOutput(0, (int)E_AMC_INDEX.IDX_VALUE, 0.0);

            // And start the AMC - this is different from a standard AMC on
            // because it is a PSU and not a true output with a control range and
            // not switched on and off.
            DLL.AmcSetOutput(0, (int)E_AMC_INDEX.IDX_AMC_ON, 1d);


            // Set the loop supply to 24V
            DLL.AmcSetOutput(0, (int)E_AMC_INDEX.IDX_SETPOINT, 24.0);
        }
    }
}
