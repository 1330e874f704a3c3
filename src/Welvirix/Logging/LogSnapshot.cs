/*
 * One data log entry, made of an id and a time, written as a comma-separated line and parsed back.
 * SetMsTime gives millisecond times by taking the wall clock once for id 0 and then adding the
 * elapsed Environment.TickCount milliseconds, so id 0 must come first.
 */
using System;

namespace Welvirix.Logging
{
    class LogSnapshot
    {
        /// <summary>
        /// Columns this entry uses in a log line: ID, Date and Time.
        /// </summary>
        public const int NumFileCols = 3;

        internal int m_SnapShotId;
        internal DateTime m_Time;

        private static int m_StartTicks;
        private static DateTime m_StartTime;

        static int startupTicks = Environment.TickCount;

        internal void Clear()
        {
            // Only the id is reset; m_Time keeps its value.
            this.m_SnapShotId = 0;
        }

        public static DateTime SetMsTime(int id)
        {
            DateTime now;
            if (id == 0)
            {
                m_StartTicks = LogSnapshot.GetTicks();
                m_StartTime = DateTime.Now;
                now = m_StartTime;
            }
            else
            {
                int currTicks = LogSnapshot.GetTicks();
                long tiksDiff = (long)currTicks - m_StartTicks;
                // TickCount wraps from int.MaxValue to int.MinValue, and adding 2^32 restores the
                // elapsed count. For example, a start of 2147483000 and a current value of
                // -2147483000 give -4294966000 + 4294967296 = 1296 ms.
                if (currTicks < m_StartTicks)
                {
                    tiksDiff += 1L + uint.MaxValue;
                }
                now = m_StartTime.AddMilliseconds(tiksDiff);
            }
            return now;
        }

        private static int GetTicks()
        {
            int now = Environment.TickCount;
            return now;
        }

        internal string GetFileString()
        {
            string data = string.Empty;
            string date_str = string.Empty;
            string time_str = string.Empty;
            Welvirix.UI.Forms.GFormCalibrator.GetFormattedDateAndTime(this.m_Time, ref date_str, ref time_str);

            data = this.m_SnapShotId.ToString() + ','
                 + m_Time.ToString(DataLogging.m_DateTimeFmt) + ',';

            return data;
        }

        internal string GetFileColumnTitles()
        {
            string titles = "ID,Date,Time,";
            return titles;
        }

        internal void LoadFileString(string[] split)
        {
            int col = 0;
            this.m_SnapShotId = NorleVel.Utilities.StringParser.ToInt(split[col++]);
            // The time text fills two columns, matching the Date and Time titles, so both are
            // joined with a comma before parsing.
            string dateTime = split[col++] + ',' + split[col++];
            this.m_Time = DateTime.Parse(dateTime);
        }

    }
}
