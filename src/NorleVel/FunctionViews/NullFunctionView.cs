/*
 * A measure view with no real function: it shows the translated null description as its caption,
 * turns calibration off, and reports Create as failed.
 */
namespace NorleVel.FunctionViews
{
	class NullFunctionView : MeasureFunctionView
	{
		public NullFunctionView(System.Windows.Forms.Form form, Resco.UIElements.UIPanel ParentContainer)
			: base(form,ParentContainer)
		{
			Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_NULL");
			m_bCanCalibrate = false;
		}

		public override void Refresh()
		{
			Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_NULL");
			SetCaption(Description);
		}
		public override bool Create()
		{
			return false;
		}
	}
}
