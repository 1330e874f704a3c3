/*
 * Measurement data for volts: it passes the window id to the base class, keeps the given
 * description as the default caption, and sets the function type and units to volts.
 */
using NorleVel.FunctionViews;
using Resco.UIElements;
using Welvirix;
using Welvirix.Controls;
using Welvirix.Utilities;
using Welvirix.Instrument;
using Welvirix.UI.Forms;

namespace NorleVel.Setup
{
    class MeasureVoltsFunctionData : MeasureFunctionData
	{
		public MeasureVoltsFunctionData(int WinId, string DefaultDescription) : base(WinId)
		{
            DefaultCaption = DefaultDescription;
            SetFunctionType(E_FUNCTION_TYPE.FUNCTION_VOLTS);
            m_eUnitsType = E_UNITS_TYPE.UT_VOLTS;
        }
	}
}
