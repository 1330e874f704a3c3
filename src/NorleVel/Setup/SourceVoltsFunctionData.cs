/*
 * Builds the volts variant of the source function data for one window, setting its caption,
 * function type and volts units.
 */
namespace NorleVel.Setup
{
    class SourceVoltsFunctionData : SourceFunctionData
    {
        public SourceVoltsFunctionData(int WinId, string DefaultDescription)
            : base(WinId)
        {
            DefaultCaption = DefaultDescription;
            // Binds the shared source settings table at this display window and the volts function
            // type.
            SetFunctionType(E_FUNCTION_TYPE.FUNCTION_VOLTS);
            m_eUnitsType = E_UNITS_TYPE.UT_VOLTS;
        }
    }
}  
