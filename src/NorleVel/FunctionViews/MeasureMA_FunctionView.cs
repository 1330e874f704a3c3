/*
 * Milliamp measure views set their function type and a translated description, then create the
 * milliamp function data on demand before the base class loads it. The 24V variant builds on the
 * plain milliamp view. It also allows calibration, shows a "24V" secondary label, and follows
 * every settings upload or instant-on resume with two AmcSetOutput calls on output 0.
 */
using Welvirix;
using System.Windows.Forms;
using NorleVel.FunctionViews;
using Resco.UIElements;
using Welvirix.TouchScreenDisplayData;

namespace NorleVel.FunctionViews
{
    //---------------------
    // MEASURE MILLIAMP CHANNEL FUNCTION VIEW -----------------
    //---------------------
    class MeasureMAFunctionView : MeasureFunctionView
    {
        public MeasureMAFunctionView(System.Windows.Forms.Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            // Set after the base constructor, which only sets MyType, so the DLL full-scale and
            // resolution queries later use this function.
            MyFunction = E_FUNCTION_TYPE.FUNCTION_MA;
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_CURRENT");
        }

        public override void Refresh()
        {
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_CURRENT");
            SetCaption(Description);
        }
        public override void LoadFunctionData()
        {
            // Data is created only once; later calls reuse the existing instance and only re-run
            // the base loading.
            if (MyFunctionData == null)
            {
                MyFunctionData = new NorleVel.Setup.MeasureMAFunctionData(GetWindowId(), Description);
            }
            base.LoadFunctionData();
        }
    }

    //---------------------
    // MEASURE MA 24V CHANNEL FUNCTION VIEW -----------------
    //---------------------
    class MeasureMA24VFunctionView : MeasureMAFunctionView
    {
        public MeasureMA24VFunctionView(System.Windows.Forms.Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            // Runs after the milliamp constructor, so these values replace the FUNCTION_MA type
            // and description it set.
            MyFunction = E_FUNCTION_TYPE.FUNCTION_MA_24V;
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_CURRENT_24V");
            m_bCanCalibrate = true;
        }
        public override void Refresh()
        {
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_CURRENT_24V");
            SetCaption(Description);
        }
        public override void InitialiseView()
        {
            // Must come first: the base chain calls InitialiseChannelWindow, which turns
            // SecondaryReadingEnabled off, so enabling it before this call would be undone.
            base.InitialiseView();
            MyChannelWindow.SetSecondaryText("24V");
            MyChannelWindow.SecondaryReadingEnabled = true;
        }
        public override void LoadFunctionData()
        {
            base.LoadFunctionData();
        }
        public override void UploadFunctionSettings()
        {
            // The output settings follow the base upload, so they come after the process settings
            // the measure base sends.
            base.UploadFunctionSettings();
            DLL.AmcSetOutput(0, (int)E_IO_TYPE.IO_MEASURE, 1);
            DLL.AmcSetOutput(0, (int)E_IO_TYPE.IO_SOURCE, 24);
        }
        public override void ResumeInstantOn()
        {
            // Unlike the measure base, whose ResumeInstantOn re-uploads all function settings,
            // this resends only the two output settings.
            DLL.AmcSetOutput(0, (int)E_IO_TYPE.IO_MEASURE, 1);
            DLL.AmcSetOutput(0, (int)E_IO_TYPE.IO_SOURCE, 24);
        }
    }
}
