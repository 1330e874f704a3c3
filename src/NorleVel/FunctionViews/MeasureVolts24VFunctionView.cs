namespace NorleVel.FunctionViews
{
	using System.Windows.Forms;



	using Resco.UIElements;
	using Resco.AdvancedControls;
	using Resco.CompactChart;

	class MeasureVolts24VFunctionView:MeasureVoltsFunctionView
	{
		/// <summary>
		/// Fixed 24V measure view; calibration is turned off for it.
		/// </summary>
		public MeasureVolts24VFunctionView(Form form,UIPanel ParentContainer):base(form,ParentContainer)
		{
			this.MyFunction = E_FUNCTION_TYPE.FUNCTION_VOLTS_24V;
			this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_VOLTS_24V");
			this.m_bCanCalibrate = false;
		}

		public override void Refresh() // Refresh is for when we want to specify a new description without reflecting that into the Task class.
		{
			this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_VOLTS_24V");
			this.SetCaption(this.Description);
		}

		public override void InitialiseView()
		{
			// Generic attach code
			base.InitialiseView();

			// Set after the base init so the secondary line shows the fixed 24V label.
			this.MyChannelWindow.SetSecondaryText("24V");
			this.MyChannelWindow.SecondaryReadingEnabled = true;
		}

		public override void LoadFunctionData()
		{
			// Load module information.
			base.LoadFunctionData();
		}

		public override void UploadFunctionSettings()
		{
			base.UploadFunctionSettings();
			// Set after the base upload so the 24.0 output follows any settings the upload sent.
			Welvirix.DLL.AmcSetOutput(0, 2, 24.0);
		}

		public override void ResumeInstantOn()
		{
			// Only re-applies the 24.0 output; the base resume is not called.
			Welvirix.DLL.AmcSetOutput(0, 2, 24.0);
		}
	}
}
