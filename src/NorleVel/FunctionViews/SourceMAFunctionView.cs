using System;


using Resco.UIElements;
using System.Windows.Forms;
using Welvirix;
using Welvirix.UI;
using Welvirix.UI.Forms;
using Welvirix.UI.Controls;
using NorleVel.Setup;

namespace NorleVel.FunctionViews
{
    /// <summary>
    /// SourceMAFunctionView is the source function view for a current output.
    /// It derives from SourceFunctionView, which provides the source output behaviour.
    /// </summary>
    /// 
    internal class SourceMAFunctionView : SourceFunctionView
    {

        /// <summary>
        /// The function type and description are set after the base constructor, which sets the
        /// channel type to source.
        /// </summary>
        public SourceMAFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {

            // Set the Function Type for this instance
            this.MyFunction = E_FUNCTION_TYPE.FUNCTION_MA;


            //  Set the function description for the various text screen elements
            this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_SOURCE_CURRENT");

        }


        
        // Method to refresh the description, caption and touch label texts from the language file
        public override void Refresh()
        {
            this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_SOURCE_CURRENT");
            SetCaption(this.Description);
        }


        // Method to load the function data
        public override void LoadFunctionData()
        {
            // Instantiate the function data for this instance
            if (this.MyFunctionData == null)
            {
                // Created only when missing, so data already loaded is kept. It exists before the
                // base load runs.
                this.MyFunctionData = new SourceMAFunctionData(GetWindowId(), Description);
            }

            // Call the base method to finish off.
            base.LoadFunctionData();
        }
    }
}
