/*
 * Source view for DF volts that fixes its window id at 1, builds a SourceVoltsFunctionData on the
 * first load and turns the secondary reading off once the base view is set up.
 */
using NorleVel.Setup;
using NorleVel.Utilities;
using Welvirix;
using Resco.UIElements;

using System.Windows.Forms;


namespace NorleVel.FunctionViews
{
    class SourceDFVoltsFunctionView : SourceFunctionView
    {
       #region Constructor

        public SourceDFVoltsFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_V;
            Description = DInstrument.TranslateTrim("ID_DESC_SOURCE_DF_VOLTS_10");
            // The id is set in the constructor because LoadFunctionData passes GetWindowId() to
            // the data object it creates.
            SetWindowId(1);
        }
       #endregion Constructor

       #region Public

        public override void Refresh()
        {
            Description = DInstrument.TranslateTrim("ID_DESC_SOURCE_DF_VOLTS_10");
            // Unlike the measure views, Refresh also calls GetFunctionData before updating the
            // caption.
            GetFunctionData();
            SetCaption(Description);
        }

        public override void LoadFunctionData()
        {
            if (MyFunctionData == null)
            {
                MyFunctionData = new SourceVoltsFunctionData(GetWindowId(), Description);
            }
            base.LoadFunctionData();
        }

        public override void InitialiseView()
        {
            base.InitialiseView();
            MyChannelWindow.SecondaryReadingEnabled = false;
        }
      #endregion Public

    }
}
