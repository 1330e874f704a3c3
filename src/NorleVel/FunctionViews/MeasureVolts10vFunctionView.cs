/*
 * Configures the 10V variant of the volts measurement view. The constructor fixes the function
 * type and the translated description, and turns calibration off. Refresh translates the
 * description again and reapplies it as the caption. Uploading settings and resuming instant-on
 * both send an output command of 10.0 to the instrument library.
 */
using System.Windows.Forms;
using Resco.UIElements;
using Welvirix.UI.Forms;
using NorleVel;
using Welvirix;
using Welvirix.Utilities;
using NorleVel.Setup;

namespace NorleVel.FunctionViews
{	
	// This view is used to configure MEASURE_VOLTS 10V
	class MeasureVolts10VFunctionView : MeasureVoltsFunctionView
	{
        public MeasureVolts10VFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_VOLTS_10V;
            Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_VOLTS_10V");
            m_bCanCalibrate = false;
        }

        public override void Refresh()
        {
            Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_VOLTS_10V");
            SetCaption(Description);
        }

        public override void InitialiseView()
        {
            base.InitialiseView();

            this.MyChannelWindow.SetSecondaryText("10V");
            this.MyChannelWindow.SecondaryReadingEnabled = true;
        }

        public override void LoadFunctionData()
        {
            base.LoadFunctionData();

            
        }

        public override void UploadFunctionSettings()
        {
            base.UploadFunctionSettings();

            // This runs after the base upload, so the output command follows the settings the base
            // class has already sent.
            Welvirix.DLL.AmcSetOutput(0, 2, 10.0);
        }

        public override void ResumeInstantOn()
        {
            // Unlike UploadFunctionSettings, this does not call the base, so the output command is
            // the only thing sent.
            Welvirix.DLL.AmcSetOutput(0, 2, 10.0);
        }
    }
}
