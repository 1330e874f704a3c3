/*
 * Source function data preset to FUNCTION_MA with current units and the given default caption.
 */
namespace NorleVel.Setup
{
    internal class SourceMAFunctionData : SourceFunctionData
    {
        public SourceMAFunctionData(int WinId, string DefaultDescription)
            : base (WinId)
        {
            DefaultCaption = DefaultDescription;
            SetFunctionType(E_FUNCTION_TYPE.FUNCTION_MA);
            m_eUnitsType = E_UNITS_TYPE.UT_CURRENT;
        }
    }
}
