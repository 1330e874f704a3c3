/*
 * Parses one DUCI text line into a two-letter command, a channel number and the data after '='.
 * Per-command readers then split that data on commas into typed values. The constructor does all
 * the shared splitting and stores the pieces in the internal fields. Each reader except
 * GetTrParams checks m_Cmd against its own command and returns defaults or a negative code when it
 * does not match. Several commands accept two layouts, chosen purely by how many comma-separated
 * fields the data has. GetTnEntry is the one reader that changes state, trimming m_CmdData after
 * reading it.
 */
using System;
using NorleVel.Utilities;

namespace Welvirix.Doc
{
    //***************************************************************
    /// <summary>
    /// Description of DuciProcCmd.
    /// </summary>
    //***************************************************************
    internal class DuciProcCmd
    {
        /// <summary>
        /// Every command name is exactly this many characters, and the channel number, if any,
        /// starts right after it.
        /// </summary>
        private const int CMD_LENGTH = 2;

        #region TA command parameters
        /// <summary>
        /// The TA, TS and TT constants are exact field counts that pick a layout, and a count
        /// matching neither layout gives -2. The TP and TR counts are minimums, so any extra fields
        /// are ignored.
        /// </summary>
        private const int NUM_TA_PARAMS_OLD = 9;
        private const int NUM_TA_PARAMS_NEW = 10;
        #endregion

        #region TP command parameters
        private const int NUM_TP_PARAMS = 3;
        #endregion

        #region TR command parameters
        private const int NUM_TR_PARAMS = 2;
        #endregion

        #region TS command parameters
        private const int NUM_TS_PARAMS_FCINTF = 9;
        private const int NUM_TS_PARAMS_OLD = 7;
        #endregion

        #region TT command parameters
        private const int NUM_TT_PARAMS_OLD = 7;
        private const int NUM_TT_PARAMS_NEW = 9;
        #endregion

        //***************************************************************
        // Public constructors
        //***************************************************************
        public DuciProcCmd(string duciLine)
        {
            #region Translate ' to "
            // Single quotes become double quotes before anything else, so the stored line and
            // every parsed field carry only double quotes.
            if (duciLine.IndexOf("'") >= 0)
            {
                duciLine = duciLine.Replace("'", "\"");
            }
            #endregion

            m_DuciLine = duciLine;

            // A line shorter than two characters gives an empty command and leaves channel 0 and a
            // null m_CmdData.
            m_Cmd = GetCmdString(duciLine);
            if (m_Cmd.Length < CMD_LENGTH)
            {
                return;
            }

            int iEqual = duciLine.IndexOf('=');
            if (iEqual < 0)
            {
                // Without '=', any text after the command is taken as the channel: "TT3" yields
                // channel 3, while a bare "TT" keeps 0. m_CmdData stays null on this path.
                if (duciLine.Length > 2)
                {
                    string sChan = duciLine.Substring(CMD_LENGTH, (duciLine.Length - CMD_LENGTH));
                    m_ChanNum = StringParser.ToInt(sChan);
                }
                return;
            }

            // "TA=..." carries no channel and means 0, while "TA12=..." gives 12. Convert.ToInt32
            // throws FormatException out of the constructor if the text between the command and
            // '=' is not numeric.
            if (iEqual == CMD_LENGTH)
            {
                m_ChanNum = 0;
            }
            else
            {
                m_ChanNum = Convert.ToInt32(duciLine.Substring(CMD_LENGTH, (iEqual - CMD_LENGTH)));
            }
            // Everything after the first '=' is the data, including any later '=' characters. For
            // "TP1=5.0,0.1,1" the data is "5.0,0.1,1".
            m_CmdData = duciLine.Substring(iEqual + 1);
        }

        //***************************************************************
        // Public methods
        //***************************************************************

        // Retrieve the command field from the DUCI string 
        public static string GetCmdString(string line)
        {
            // Upper-casing makes command matching case-insensitive: "ta1=..." gives "TA".
            if (line.Length < CMD_LENGTH)
            {
                return string.Empty;
            }

            return line.Substring(0, CMD_LENGTH).ToUpper();
        }

        //
        // TN command methods
        //
        public string GetTnPrompt()
        {
            if (m_Cmd != "TN")
            {
                return string.Empty;
            }

            // The prompt ends at the first ':'. If there is no colon, or the colon is at index 0,
            // the whole data is returned as the prompt. For example, "ID_WARNING:Hot" gives
            // "ID_WARNING".
            int commaIndex = m_CmdData.IndexOf(':');
            if (commaIndex > 0)
            {
                return m_CmdData.Substring(0, commaIndex);
            }

            return m_CmdData;
        }

        public string GetTnEntry()
        {
            if (m_Cmd != "TN")
            {
                return string.Empty;
            }

            int commaIndex = m_CmdData.IndexOf(':');
            string sPrompt = (commaIndex > 0) ? m_CmdData.Substring(0, commaIndex) : m_CmdData;

            // An entry exists only when at least one prompt character comes before the colon and
            // at least one character follows it. "SERIAL:" therefore returns empty.
            if ((commaIndex > 0) && (m_CmdData.Length - 1 > commaIndex))
            {
                string retval = m_CmdData.Substring(commaIndex + 1, m_CmdData.Length - 1 - commaIndex);
                // For prompts other than these four, the entry is cut from m_CmdData once it has
                // been read. "SERIAL:123" leaves "SERIAL:", so a second call returns empty. The
                // four listed prompts keep their text and return it on every call.
                if ((sPrompt != "ID_LOCATION") &&
                    (sPrompt != "ID_PRE_NOTES") &&
                    (sPrompt != "ID_POST_NOTES") &&
                    (sPrompt != "ID_WARNING"))
                {
                    m_CmdData = m_CmdData.Substring(0, commaIndex + 1);
                }

                return retval;
            }

            return string.Empty;
        }

        //
        // TA command methods
        //
        internal int GetTaParams(out double inpLow, out double inpHi, out string inpUnits,
            out double refLo, out double refHi, out string refUnits, out E_DOC_CALC_TYPE calcType,
            out E_DOC_LIN_TYPE linType, out double tol, out double tolAdjust)
        {
            // Returns -1 for another command, -2 for a field count other than 9 or 10, and 0
            // otherwise.
            int iReturn = -1;
            inpLow = inpHi = refLo = refHi = tol = tolAdjust = 0.0;
            calcType = E_DOC_CALC_TYPE.PERCENT_SPAN;
            linType = E_DOC_LIN_TYPE.LINEAR;
            inpUnits = refUnits = string.Empty;

            if (m_Cmd != "TA")
            {
                return iReturn;
            }

            string[] aParams = m_CmdData.Split(',');
            int j = 0;
            try
            {
                // Both layouts share the first nine fields in the same order. The ten-field layout
                // only appends tolAdjust, which stays 0 for nine-field lines. calcType and linType
                // are cast straight from integers with no range check.
                if (aParams.Length == NUM_TA_PARAMS_OLD)
                {
                    inpLow = StringParser.ToDouble(aParams[j++]);
                    inpHi = StringParser.ToDouble(aParams[j++]);
                    inpUnits = aParams[j++];
                    refLo = StringParser.ToDouble(aParams[j++]);
                    refHi = StringParser.ToDouble(aParams[j++]);
                    refUnits = aParams[j++];
                    calcType = (E_DOC_CALC_TYPE)(StringParser.ToInt(aParams[j++]));
                    linType = (E_DOC_LIN_TYPE)(StringParser.ToInt(aParams[j++]));
                    tol = StringParser.ToDouble(aParams[j++]);
                }
                else if (aParams.Length == NUM_TA_PARAMS_NEW)
                {
                    inpLow = StringParser.ToDouble(aParams[j++]);
                    inpHi = StringParser.ToDouble(aParams[j++]);
                    inpUnits = aParams[j++];
                    refLo = StringParser.ToDouble(aParams[j++]);
                    refHi = StringParser.ToDouble(aParams[j++]);
                    refUnits = aParams[j++];
                    calcType = (E_DOC_CALC_TYPE)(StringParser.ToInt(aParams[j++]));
                    linType = (E_DOC_LIN_TYPE)(StringParser.ToInt(aParams[j++]));
                    tol = StringParser.ToDouble(aParams[j++]);
                    tolAdjust = StringParser.ToDouble(aParams[j++]);
                }
                else
                {
                    return -2;
                }
            }
            catch (Exception)
            {
            }
            // A parse exception is caught above and execution still reaches this point. In that
            // case 0 is returned, with the outputs parsed before the failure and defaults for the
            // rest.
            iReturn = 0;
            return iReturn;
        }

        /// <summary>
        /// TM data is returned whole, commas included.
        /// </summary>
        internal string GetTmMsg()
        {
            if (m_Cmd != "TM")
            {
                return string.Empty;
            }

            return m_CmdData;
        }

        //
        // TP Command methods
        //
        internal void GetTpParams(out double setPt, out double tol, out bool bLog)
        {
            // The outputs default to 0, 0 and false, and keep those values for another command or
            // for fewer than three fields. Fields beyond the third are ignored.
            setPt = tol = 0.0;
            bLog = false;
            if (m_Cmd != "TP")
            {
                return;
            }

            string[] aParams = m_CmdData.Split(',');
            if (aParams.Length < NUM_TP_PARAMS)
            {
                return;
            }

            int j = 0;
            setPt = StringParser.ToDouble(aParams[j++]);
            tol = StringParser.ToDouble(aParams[j++]);
            bLog = StringParser.ToBool(aParams[j++]);
        }

        /// <summary>
        /// This reader does not check m_Cmd, so it parses whatever data the line holds. It returns
        /// -2 for fewer than two fields, -3 if reading or parsing a field throws, and 0 otherwise.
        /// </summary>
        internal int GetTrParams(out double dStart, out double dStop, out string units)
        {
            dStart = dStop = 0.0;
            units = string.Empty;
            string[] aParams = m_CmdData.Split(',');
            if (aParams.Length < NUM_TR_PARAMS)
            {
                return -2;
            }
            int j = 0;
            try
            {
                j = 0;
                dStart = StringParser.ToDouble(aParams[j++]);
                dStop = StringParser.ToDouble(aParams[j++]);
                units = aParams[j++];
            }
            catch (Exception)
            {
                return -3;
            }
            return 0;
        }

        internal int GetTsParams(out double dTripSetPoint, out double dTripTolerance, out double dResetSetPoint,
            out double dHysteresis, out double dHysteresisTol, out bool bTestReset,
            out DocSwitchData.E_FORM eForm, out DocSwitchData.E_CONTACT_TYPE eContactType,
            out DocSwitchData.E_TRIP_DIRECTION eTripDirection, out double dWetContactVoltage)
        {
            // Returns -1 for another command, 1 for the nine-field layout, 2 for the seven-field
            // layout, -2 for any other count, and -3 if a field fails to parse. The two positive
            // codes tell the caller which outputs were actually filled.
            int iReturn = -1;
            dTripSetPoint = dResetSetPoint = dTripTolerance = dHysteresis = dHysteresisTol = dWetContactVoltage = 0.0;
            bTestReset = true;
            eForm = DocSwitchData.E_FORM.NormallyOpen;
            eContactType = DocSwitchData.E_CONTACT_TYPE.Dry;
            eTripDirection = DocSwitchData.E_TRIP_DIRECTION.Rising;

            if (m_Cmd == "TS")
            {
                string[] aParams = m_CmdData.Split(',');

                try
                {
                    int j = 0;
                    // The nine-field layout reads trip point, trip tolerance, hysteresis,
                    // hysteresis tolerance and the test-reset flag. It then reads form, contact
                    // type and direction as 0/1 flags, and finally the wet-contact voltage.
                    // dResetSetPoint stays 0 in this layout.
                    if (aParams.Length == NUM_TS_PARAMS_FCINTF)
                    {
                        dTripSetPoint = StringParser.ToDouble(aParams[j++]);
                        dTripTolerance = StringParser.ToDouble(aParams[j++]);
                        dHysteresis = StringParser.ToDouble(aParams[j++]);
                        dHysteresisTol = StringParser.ToDouble(aParams[j++]);
                        bTestReset = StringParser.ToBool(aParams[j++]);
                        eForm = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_FORM.NormallyOpen : DocSwitchData.E_FORM.NormallyClosed;
                        eContactType = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_CONTACT_TYPE.Dry : DocSwitchData.E_CONTACT_TYPE.Wet;
                        eTripDirection = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_TRIP_DIRECTION.Rising : DocSwitchData.E_TRIP_DIRECTION.Falling;
                        dWetContactVoltage = StringParser.ToDouble(aParams[j++]);
                        iReturn = 1;
                    }
                    else if (aParams.Length == NUM_TS_PARAMS_OLD)
                    {
                        dTripSetPoint = StringParser.ToDouble(aParams[j++]);
                        dResetSetPoint = StringParser.ToDouble(aParams[j++]);
                        dTripTolerance = StringParser.ToDouble(aParams[j++]);
                        eForm = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_FORM.NormallyOpen : DocSwitchData.E_FORM.NormallyClosed;
                        eTripDirection = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_TRIP_DIRECTION.Falling : DocSwitchData.E_TRIP_DIRECTION.Rising;
                        eContactType = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_CONTACT_TYPE.Dry : DocSwitchData.E_CONTACT_TYPE.Wet;
                        dHysteresisTol = StringParser.ToDouble(aParams[j++]);
                        iReturn = 2;
                    }
                    else
                    {
                        iReturn = -2;
                    }
                }
                catch (Exception)
                {
                    iReturn = -3;
                }
            }
            return iReturn;
        }

        internal int GetTtParams(out double dTripSetPoint, out double dTripTolerance, out double dResetSetPoint,
            out double dResetTolerance, out int iRepeatCount, out DocSwitchData.E_FORM eForm,
            out DocSwitchData.E_TRIP_DIRECTION eTripDirection,
            out double dTripTolAdjust, out double dResetTolAdjust)
        {
            // Returns -1 for another command, -2 for a count other than 7 or 9, -3 if a field
            // fails to parse, and 0 on success. iRepeatCount defaults to 1 rather than 0.
            int iReturn = -1;
            dTripSetPoint = dTripTolerance = dResetSetPoint = dResetTolerance = dTripTolAdjust = dResetTolAdjust = 0.0;
            iRepeatCount = 1;
            eForm = DocSwitchData.E_FORM.NormallyOpen;
            eTripDirection = DocSwitchData.E_TRIP_DIRECTION.Rising;
            if (m_Cmd != "TT")
            {
                return iReturn;
            }

            string[] aParams = m_CmdData.Split(',');
            try
            {
                int j = 0;
                if (aParams.Length == NUM_TT_PARAMS_OLD)
                {
                    dTripSetPoint = StringParser.ToDouble(aParams[j++]);
                    dTripTolerance = StringParser.ToDouble(aParams[j++]);
                    dResetSetPoint = StringParser.ToDouble(aParams[j++]);
                    dResetTolerance = StringParser.ToDouble(aParams[j++]);
                    iRepeatCount = StringParser.ToInt(aParams[j++]);
                    eForm = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_FORM.NormallyOpen : DocSwitchData.E_FORM.NormallyClosed;
                    eTripDirection = StringParser.ToInt(aParams[j]) == 0 ? DocSwitchData.E_TRIP_DIRECTION.Rising : DocSwitchData.E_TRIP_DIRECTION.Falling;
                }
                else if (aParams.Length == NUM_TT_PARAMS_NEW)
                {
                    dTripSetPoint = StringParser.ToDouble(aParams[j++]);
                    dTripTolerance = StringParser.ToDouble(aParams[j++]);
                    dResetSetPoint = StringParser.ToDouble(aParams[j++]);
                    dResetTolerance = StringParser.ToDouble(aParams[j++]);
                    iRepeatCount = StringParser.ToInt(aParams[j++]);
                    eForm = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_FORM.NormallyOpen : DocSwitchData.E_FORM.NormallyClosed;
                    eTripDirection = StringParser.ToInt(aParams[j++]) == 0 ? DocSwitchData.E_TRIP_DIRECTION.Rising : DocSwitchData.E_TRIP_DIRECTION.Falling;
                    dTripTolAdjust = StringParser.ToDouble(aParams[j++]);
                    dResetTolAdjust = StringParser.ToDouble(aParams[j]);
                }
                else
                {
                    return -2;
                }
                iReturn = 0;
            }
            catch (Exception)
            {
                iReturn = -3;
            }

            return iReturn;
        }

        internal decimal GetTwParam()
        {
            if (m_Cmd != "TW")
            {
                return 0;
            }
            // The whole data string is parsed as one decimal, so "TW=30" gives 30. Any other
            // command gives 0.
            decimal dMaxTime = StringParser.ToDecimal(m_CmdData);
            return dMaxTime;
        }


        //***************************************************************
        // Attributes
        //***************************************************************
        internal string m_Cmd;
        /// <summary>
        /// Holds 0 when the line names no channel.
        /// </summary>
        internal int m_ChanNum;
        /// <summary>
        /// Holds the text after '='. It is null when the line had no '=' or was shorter than two
        /// characters.
        /// </summary>
        internal string m_CmdData;
        /// <summary>
        /// Holds the line after quote translation, not the raw input.
        /// </summary>
        internal string m_DuciLine;
        internal string m_Response;

    } // End of DuciProcCmd

}
