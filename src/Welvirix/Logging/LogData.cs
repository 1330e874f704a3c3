/*
 * Describes one logged channel (LogData) and its latest reading (LogChannelRdg), and converts a
 * reading to and from one comma-separated text record. GetFileString and GetFileColumnTitles
 * produce seventeen fields in the same order, each followed by a comma. LoadFileString reads the
 * fields back by position and skips those that older record versions lacked. NumFileCols on
 * LogData counts columns from the title string, so it follows the titles rather than the constant.
 */
using System;
using System.Text;

namespace Welvirix.Logging
{
    //***************************************************************
    /// <summary>
    /// Description of LogData.
    /// </summary>
    //***************************************************************
    //***************************************************************
    // Class: LogData
    //***************************************************************
    public class LogData
    {
        internal E_FUNCTION_TYPE m_eFunctionType;
        internal E_IO_TYPE m_eIoType;
        internal string m_UnitStr;
        internal string m_CaptionText;
        internal E_UTILITY_TYPE m_eUtilityType;
        internal string m_Description;
        internal int m_WindowId, m_ChannelNum;
        internal int m_DecimalPlaces;
        internal double m_PosFs, m_NegFs;
        internal string m_DirStr;
        internal bool m_bInUse;
        internal double m_FullScale;
        internal string m_GraphTitle, m_GraphDesc;
        internal long m_SerialNumber;
        /// <summary>
        /// Created together with the object so NumFileCols can read it without a null check.
        /// </summary>
        internal LogChannelRdg m_LastRdg = new LogChannelRdg();

        public LogData()
        {
        }

        public int NumFileCols
        {
            get
            {
                string fileCols = m_LastRdg.GetFileColumnTitles();
                string[] cols = fileCols.Split(',');

                // The title string ends with a comma, so Split yields one empty trailing element.
                // Subtracting it gives 17 for the 17 titles, matching LogChannelRdg.NumFileCols.
                return cols.Length - 1;
            }
        }

        //***************************************************************
        // Functions
        //***************************************************************
        internal void Clear()
        {
        }
    };

    //***************************************************************
    // Class: LogChannelRdg
    //***************************************************************
    public class LogChannelRdg
    {
        /// <summary>
        /// Must equal the number of fields written by GetFileString and titled by
        /// GetFileColumnTitles.
        /// </summary>
        public const int NumFileCols = 17;
        internal double m_MainRdg;
        internal string m_MainRdgStr;
        internal string m_SecRdgStr;
        internal int m_DecimalPlaces;
        internal int m_State;
        internal int m_InRange;
        internal bool m_AlarmState;
        internal string m_SensorTypetext;
        internal bool m_SwitchState;
        internal string[] m_ValueLabels = new string[4];
        internal string m_RangeStr;
        internal string m_UnitStr;
        internal string m_CaptionStr;
        internal bool m_bInTolerance;
        internal bool m_bAlarmCondition;

        internal string GetFileString()
        {
            StringBuilder sb = new StringBuilder();

            // The number is formatted to m_DecimalPlaces places through StringFormatter. m_State
            // is not written to the record.
            string sDecFormat = NorleVel.Utilities.StringFormatter.CreateFormatString(m_DecimalPlaces);
            sb.Append(m_MainRdg.ToString(sDecFormat));
            sb.Append(',');
            sb.Append(m_MainRdgStr);
            sb.Append(',');
            sb.Append(m_SecRdgStr);
            sb.Append(',');
            sb.Append(m_DecimalPlaces.ToString());
            sb.Append(',');
            sb.Append(m_InRange.ToString());
            sb.Append(',');
            sb.Append(m_AlarmState.ToString());
            sb.Append(',');
            sb.Append(m_SensorTypetext);
            sb.Append(',');
            sb.Append(m_SwitchState.ToString());
            sb.Append(',');
            // The four labels fill the ninth to twelfth columns, in array order.
            foreach (string s in m_ValueLabels)
            {
                sb.Append(s);
                sb.Append(',');
            }
            sb.Append(m_RangeStr);
            sb.Append(',');
            sb.Append(m_UnitStr);
            sb.Append(',');
            sb.Append(m_CaptionStr);
            sb.Append(',');
            sb.Append(m_bAlarmCondition.ToString());
            sb.Append(',');
            sb.Append(m_bInTolerance.ToString());
            sb.Append(',');

            return sb.ToString();
        }

        public int LoadFileString(string[] split, int start, int version)
        {
            // Returns the number of fields consumed, so the caller can step to the next record in
            // the same array. Returns -1 if the array runs out or a field fails to parse.
            int j = start;
            try
            {
                m_MainRdg = NorleVel.Utilities.StringParser.ToDouble(split[j]);
                // Version 0 records have no separate numeric column. Because j is not advanced,
                // the first field is parsed as the number and also stored as its string. Fields
                // consumed are 11 for version 0, 14 for version 1, and 17 for version 2 or later.
                if (version > 0)
                {
                    j++;
                }
                m_MainRdgStr = split[j++];
                m_SecRdgStr = split[j++];
                m_DecimalPlaces = NorleVel.Utilities.StringParser.ToInt(split[j++]);
                m_InRange = NorleVel.Utilities.StringParser.ToInt(split[j++]);
                m_AlarmState = NorleVel.Utilities.StringParser.ToBool(split[j++]);
                m_SensorTypetext = split[j++];
                m_SwitchState = NorleVel.Utilities.StringParser.ToBool(split[j++]);
                for (int i = 0; i < (int)m_ValueLabels.Length; i++)
                {
                    m_ValueLabels[i] = split[j++];
                }
                // Range and units exist from version 1 on, and caption plus the two flags from
                // version 2 on. Older records leave those members unchanged.
                if (version > 0)
                {
                    m_RangeStr = split[j++];
                    m_UnitStr = split[j++];
                }
                if (version > 1)
                {
                    m_CaptionStr = split[j++];
                    m_bAlarmCondition = NorleVel.Utilities.StringParser.ToBool(split[j++]);
                    m_bInTolerance = NorleVel.Utilities.StringParser.ToBool(split[j++]);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return j - start;
        }

        internal string GetFileColumnTitles()
        {
            string retStr = "Main Reading" + ",";
            retStr += "Main Reading(String)" + ",";
            retStr += "Secondary Reading" + ",";
            retStr += "Decimal Places" + ",";
            retStr += "In Range" + ",";
            retStr += "Alarm" + ",";
            retStr += "sensor text" + ",";
            retStr += "switch state" + ",";
            retStr += "Label 1" + ",";
            retStr += "Label 2" + ",";
            retStr += "Label 3" + ",";
            retStr += "Label 4" + ",";
            retStr += "Range" + ",";
            retStr += "Units" + ",";
            retStr += "Caption" + ",";
            retStr += "Alarm Condition" + ",";
            retStr += "In Tolerance" + ",";

            return retStr;
        }

    }; // End of LogChannelRdg	
}
