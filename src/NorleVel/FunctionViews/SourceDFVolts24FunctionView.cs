/*
 * A source view tied to FUNCTION_V24 and window id 1. Refresh re-translates the description,
 * reloads the function data and then sets the caption from the new description.
 */
namespace NorleVel.FunctionViews
{
	class SourceDFVolts24FunctionView : SourceFunctionView
	{
		public SourceDFVolts24FunctionView(System.Windows.Forms.Form form, Resco.UIElements.UIPanel ParentContainer)
			: base(form, ParentContainer)
		{
			MyFunction = E_FUNCTION_TYPE.FUNCTION_V24;
			Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_SOURCE_DF_VOLTS_24");
			SetWindowId(1);
		}

		public override void Refresh()
		{
			Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_SOURCE_DF_VOLTS_24");
			GetFunctionData();
			SetCaption(Description);
		}

		public override void LoadFunctionData()
		{
			if (MyFunctionData == null)
			{
				// The data object is built only once, before the base load runs, so the base works
				// on a volts data object keyed by window id and description.
				MyFunctionData = new NorleVel.Setup.SourceVoltsFunctionData(GetWindowId(), Description);
			}
			base.LoadFunctionData();
		}

		
		public override void InitialiseView()
		{
			base.InitialiseView();
			MyChannelWindow.SecondaryReadingEnabled = false;
		}
	}

}
