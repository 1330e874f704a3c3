/*
 * Millivolt measurement view: the constructor and Refresh set the translated description (Refresh
 * also sets the caption), and LoadFunctionData supplies a MeasureMVFunctionData for this window on
 * the first load before handing over to the base loader.
 */
using System.Windows.Forms;
using Resco.UI.WinCE;
using Resco.UIElements;
using Welvirix;
using NorleVel.Setup;
using NorleVel.Utilities;

namespace NorleVel.FunctionViews
{
    class MeasureMVFunctionView : MeasureFunctionView
    {
        

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureMVFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_MV;
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_MV");
        }
        #endregion Constructor

        #region Public
        public override void Refresh()
        {
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_MV");
            SetCaption(Description);
        }

        public override void LoadFunctionData() 
        {
            // The data object is created only once and later loads reuse it, so it receives the
            // description current at that first load.
            if (MyFunctionData == null)
            {
                MyFunctionData = new MeasureMVFunctionData(GetWindowId(), Description);
            }
            base.LoadFunctionData();
        }
        
        #endregion
    }
}
