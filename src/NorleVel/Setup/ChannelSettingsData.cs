/*
 * Holds one channel's setup: which area and function it is, whether it measures or sources, its
 * units step and units type, its caption, utility type and description. Plain getters and setters
 * expose each value without checks, Copy takes every value from another instance, and Clear resets
 * everything except the area and function type, which stay as the channel's identity. A new
 * instance starts with an invalid area and function and cleared values.
 */
namespace NorleVel.Setup
{
    public class ChannelSettingsData
    {
        #region Class variables

        /// <summary>
        /// The area's integer value also indexes the calibrator task form's channel settings
        /// windows, where a valid area falls in 0 to 5.
        /// </summary>
        E_FUNCTION_AREA m_eFunctionArea;

        /// <summary>
        /// Starts as FUNCTION_INVALID and, like the area, survives Clear.
        /// </summary>
        E_FUNCTION_TYPE m_eFunctionType;

        /// <summary>
        /// Selects between the measure and source side; Clear puts it back to IO_MEASURE.
        /// </summary>
        E_IO_TYPE m_eIoType;
        
        /// <summary>
        /// Zero after Clear; SetUnits stores any int without a range check.
        /// </summary>
        int m_iUnits;
        
        /// <summary>
        /// UT_UNKNOWN after Clear until a units type is set.
        /// </summary>
        E_UNITS_TYPE m_eUnitsType;

        /// <summary>
        /// Empty after Clear rather than null, though SetCaptionText can store null.
        /// </summary>
        string m_CaptionText;

        /// <summary>
        /// Clear sets this to None.
        /// </summary>
        E_UTILITY_TYPE m_eUtilityType;

        string m_Description;

        #endregion

        //======================================================================

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ChannelSettingsData()
        {
            // Area and function type are set only here, by their setters or by Copy, because Clear
            // leaves them alone.
            m_eFunctionArea = E_FUNCTION_AREA.INVALID_FUNC_AREA;
            m_eFunctionType = E_FUNCTION_TYPE.FUNCTION_INVALID;
            // Clear supplies the remaining defaults, so the constructor and a later reset agree.
            Clear();
        }

        #endregion

        //======================================================================

        #region Copy

        public void Copy(ref ChannelSettingsData ChanSettings)
        {
            // Reads the private fields of ChanSettings directly, which works because both are the
            // same class; a null argument throws NullReferenceException. The ref is not
            // reassigned, so the caller's reference is unchanged, and the strings end up shared,
            // which is harmless since strings are immutable.
            m_eFunctionArea = ChanSettings.m_eFunctionArea;
            m_eFunctionType = ChanSettings.m_eFunctionType;
            m_eIoType = ChanSettings.m_eIoType;
            m_iUnits = ChanSettings.m_iUnits;
            m_eUnitsType = ChanSettings.m_eUnitsType;
            m_CaptionText = ChanSettings.m_CaptionText;
            m_eUtilityType = ChanSettings.m_eUtilityType;
            m_Description = ChanSettings.m_Description;
        }

        #endregion

        //======================================================================

        #region Clear

        public void Clear()
        {
            // Resets the working values to measure mode, zero units, unknown units type, no
            // utility and empty texts; area and function type are kept, so a cleared channel still
            // knows which slot and function it belongs to.
            m_eIoType = E_IO_TYPE.IO_MEASURE;
            m_iUnits = 0;
            m_eUnitsType = E_UNITS_TYPE.UT_UNKNOWN;
            m_CaptionText = "";
            m_eUtilityType = E_UTILITY_TYPE.None;
            m_Description = "";
        }

        #endregion

        #region Accessor Methods

        //////////////////////////////////////////////////////////////////////
        // Gets the function area of the source
        //////////////////////////////////////////////////////////////////////
        public E_FUNCTION_AREA GetFunctionArea()
        {
            // Each getter returns the stored value as set, with no defaulting; before any setter
            // runs, the area reads INVALID_FUNC_AREA.
            return m_eFunctionArea;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Gets the function type of the source
        //////////////////////////////////////////////////////////////////////
        public E_FUNCTION_TYPE GetFunctionType()
        {
            return m_eFunctionType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Gets the source's IO type
        //////////////////////////////////////////////////////////////////////
        public E_IO_TYPE GetIoType()
        {
            return m_eIoType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Gets Units (step size)
        //////////////////////////////////////////////////////////////////////
        public int GetUnits()
        {
            return m_iUnits;
        }

        //======================================================================

        public E_UNITS_TYPE GetUnitsType()
        {
            return m_eUnitsType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Gets the function caption text
        //////////////////////////////////////////////////////////////////////
        public string GetCaptionText()
        {
            return m_CaptionText;
        }

        //======================================================================

        public string GetDescription()
        {
            return m_Description;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Gets the utility type
        //////////////////////////////////////////////////////////////////////
        public E_UTILITY_TYPE GetUtilityType()
        {
            return m_eUtilityType;
        }

        //======================================================================
        #endregion Accessor Methods

        #region Mutator Methods
        //////////////////////////////////////////////////////////////////////
        // Sets the function area of the source
        //////////////////////////////////////////////////////////////////////
        public void SetFunctionArea(E_FUNCTION_AREA eFunctionArea)
        {
            // No validation: any enum value, including INVALID_FUNC_AREA, is accepted.
            m_eFunctionArea = eFunctionArea;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Sets the function type of the source
        //////////////////////////////////////////////////////////////////////
        public void SetFunctionType(E_FUNCTION_TYPE eFunctionType)
        {
            // Any function type may be stored, including FUNCTION_INVALID.
            m_eFunctionType = eFunctionType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Sets the source's IO type
        //////////////////////////////////////////////////////////////////////
        public void SetIoType(E_IO_TYPE eIoType)
        {
            m_eIoType = eIoType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Sets Units (step size)
        //////////////////////////////////////////////////////////////////////
        public void SetUnits(int iUnits)
        {
            m_iUnits = iUnits;
        }

        //======================================================================

        public void SetUnitsType(E_UNITS_TYPE eUnitsType)
        {
            m_eUnitsType = eUnitsType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Sets the function caption text
        //////////////////////////////////////////////////////////////////////
        public void SetCaptionText(string CaptionText)
        {
            // Stored as given; null is not replaced with an empty string.
            m_CaptionText = CaptionText;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Sets the utility type
        //////////////////////////////////////////////////////////////////////
        public void SetUtilityType(E_UTILITY_TYPE eUtilityType)
        {
            m_eUtilityType = eUtilityType;
        }

        //======================================================================

        //////////////////////////////////////////////////////////////////////
        // Sets the description caption text
        //////////////////////////////////////////////////////////////////////
        public void SetDescription(string NewDescription)
        {
            // Stored as given; Clear resets it to an empty string.
            m_Description = NewDescription;
        }

        #endregion
    }
}
