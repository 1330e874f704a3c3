/*
 * Specialises the measurement settings for two function types: each constructor sets the default
 * caption and the function type, and the UT_MV variant also fixes its units type. The documenting
 * variant adds nothing beyond the base defaults.
 */
using Welvirix;

namespace NorleVel.Setup
{
    internal class MeasureMVFunctionData : MeasureFunctionData
    {
        public MeasureMVFunctionData(int WinId, string DefaultDescription)
            : base(WinId)
        {
            this.DefaultCaption = DefaultDescription;
            this.SetFunctionType(E_FUNCTION_TYPE.FUNCTION_MV);
            m_eUnitsType = E_UNITS_TYPE.UT_MV;
        }
    }

    internal class DocumentingFunctionData : MeasureFunctionData
    {
        public DocumentingFunctionData(int WinId, string DefaultDescription)
            : base(WinId)
        {
            this.DefaultCaption = DefaultDescription;
            this.SetFunctionType(E_FUNCTION_TYPE.FUNCTION_DOC);
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
        }
    }
}
