using System.Windows.Forms;
using Resco.UIElements;

namespace NorleVel.FunctionViews
{
    /// <summary>
    /// Measure mV with the 10 V supply on.
    /// </summary>
    class MeasureMV10VFunctionView : MeasureMVFunctionView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureMV10VFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_MV_10V;
            Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_MV_10V");
            m_bCanCalibrate = false;
        }

        /// <summary>
        /// Re-translates the caption.
        /// </summary>
        public override void Refresh()
        {
            Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_MV_10V");
            SetCaption(Description);
        }

        /// <summary>
        /// Shows the supply voltage as the secondary text.
        /// </summary>
        public override void InitialiseView()
        {
            base.InitialiseView();
            MyChannelWindow.SetSecondaryText("10V");
            MyChannelWindow.SecondaryReadingEnabled = true;
        }

        /// <summary>
        /// Uploads the settings and switches the 10 V supply on.
        /// </summary>
        public override void UploadFunctionSettings()
        {
            base.UploadFunctionSettings();
            Welvirix.DLL.AmcSetOutput(0, 2, 10.0);
        }

        /// <summary>
        /// Switches the 10 V supply back on.
        /// </summary>
        public override void ResumeInstantOn()
        {
            Welvirix.DLL.AmcSetOutput(0, 2, 10.0);
        }
    }
}
