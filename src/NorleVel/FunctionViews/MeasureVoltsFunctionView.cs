/*
 * Volts measurement view built like the millivolt view: the translated description is set in the
 * constructor and again on Refresh, which also updates the caption, and LoadFunctionData supplies
 * a MeasureVoltsFunctionData before the base loader runs.
 */
using System.Windows.Forms;
using Resco.UI.WinCE;
using Resco.UIElements;
using Welvirix;
using NorleVel.Setup;
using NorleVel.Utilities;

namespace NorleVel.FunctionViews
{
    class MeasureVoltsFunctionView : MeasureFunctionView
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureVoltsFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_VOLTS;
            Description = DInstrument.TranslateTrim("ID_DESC_MEAS_VOLTS");
        }
        #endregion Constructor

        #region Public
            public override void Refresh()
            {
                Description = DInstrument.TranslateTrim("ID_DESC_MEAS_VOLTS");
                SetCaption(Description);
            }

            public override void LoadFunctionData() 
            {
                // This is created only on the first load; the base loader then works on whichever
                // data object is already present.
                if (MyFunctionData == null)
                {
                    MyFunctionData = new MeasureVoltsFunctionData(GetWindowId(), Description);
                }
                base.LoadFunctionData();
            }
            
        #endregion
    }
}
