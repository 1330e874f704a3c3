namespace NorleVel.Setup
{
    /// <summary>
    /// Settings of the measure current (mA) function.
    /// </summary>
    internal class MeasureMAFunctionData : MeasureFunctionData
    {
        /// <summary>
        /// Creates the settings of window WinId.
        /// </summary>
        public MeasureMAFunctionData(int WinId, string DefaultDescription)
            : base(WinId)
        {
            DefaultCaption = DefaultDescription;
            SetFunctionType(E_FUNCTION_TYPE.FUNCTION_MA);
            m_eUnitsType = E_UNITS_TYPE.UT_CURRENT;
        }
    }
}
