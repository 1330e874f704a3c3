/*
 * A measure view that pins its function type to FUNCTION_P1 and its description to an empty
 * string, and whose data load only sets MyFunctionData to null.
 */
using System.Windows.Forms;
using Resco.Controls.CommonControls;
using Resco.Controls.OutlookControls;
using Resco.UIElements;


namespace NorleVel.FunctionViews
{
    internal class MeasureExternalFunctionView : MeasureFunctionView
    {
        public MeasureExternalFunctionView(Form form, UIPanel ParentContainer) 
            : base(form, ParentContainer)
        {
            this.MyFunction = E_FUNCTION_TYPE.FUNCTION_P1;
            this.Description = "";
        }

        public override void LoadFunctionData()
        {
            this.MyFunctionData = null;
        }
    }
}
