/*
 * Measures millivolts like its base view and also drives a fixed output. After the base upload of
 * function settings, it calls Welvirix.DLL.AmcSetOutput(0, 2, 24). Resuming instant-on repeats
 * that call on its own. InitialiseView turns on the secondary reading labelled "24V", and
 * calibration is switched off.
 */
using NorleVel.Setup;
using NorleVel.Utilities;
using Welvirix;

using System.Windows.Forms;
using Resco.UI.WinCE;
using Resco.UIElements;

namespace NorleVel.FunctionViews
{
    class MeasureMV24VFunctionView : MeasureMVFunctionView
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureMV24VFunctionView(Form form, UIPanel ParentContainer) :
            base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_MV_24V;
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_MV_24V");
            // This is set after the base constructor has run, so this value is the one that stands
            // for this view.
            m_bCanCalibrate = false;
            
        }
        #endregion Constructor

        #region Public
        public override void Refresh()
        {
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_MV_24V");
            SetCaption(Description);
        }
        public override void InitialiseView()
        {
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
            base.UploadFunctionSettings();
            Welvirix.DLL.AmcSetOutput(0, 2, 24);
        }

        public override void ResumeInstantOn()
        {
            // Only the output call is made here, without the base upload, so resuming restores the
            // output without resending the other function settings.
            Welvirix.DLL.AmcSetOutput(0, 2, 24);
        }

        #endregion
    }
}
