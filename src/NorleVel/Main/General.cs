using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace NorleVel.Main
{
    /// <summary>
    /// Date, time and number helpers shared by the application.
    /// Dates are written day/month/year, or month/day/year when bUSFormat is set.
    /// </summary>
    public static class General
    {
        /// <summary>
        /// The Win32 SYSTEMTIME; the device DLL reads and fills it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        #region Numbers

        /// <summary>
        /// The value as an int; 0 for null or DBNull. Throws on text that is not a number.
        /// </summary>
        public static int ToInt32(object oValue)
        {
            if ((oValue == null) || (oValue is DBNull))
            {
                return 0;
            }
            return Convert.ToInt32(oValue, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The text as an unsigned short. Throws on text that is not a number.
        /// </summary>
        public static ushort ToUInt16(string sValue)
        {
            return Convert.ToUInt16(sValue.Trim(), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value as a double; 0 when it is missing or not a number.
        /// </summary>
        public static double ToDouble(object oValue)
        {
            return ToDouble(oValue, 0.0);
        }

        /// <summary>
        /// The value as a double; dDefault when it is missing or not a number.
        /// </summary>
        public static double ToDouble(object oValue, double dDefault)
        {
            if ((oValue == null) || (oValue is DBNull))
            {
                return dDefault;
            }
            if (oValue is string)
            {
                double dValue;
                if (double.TryParse((string)oValue, NumberStyles.Float, CultureInfo.CurrentCulture, out dValue))
                {
                    return dValue;
                }
                return dDefault;
            }
            try
            {
                return Convert.ToDouble(oValue, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return dDefault;
            }
        }

        #endregion

        #region Dates and times

        /// <summary>
        /// Sets the instrument clock.
        /// </summary>
        public static void SetNow(ref SYSTEMTIME stNow)
        {
            Welvirix.DLL.SetTimeAndDate(ref stNow);
        }

        /// <summary>
        /// The instrument clock as date "dd/MM/yy" (US "MM/dd/yy"), time "HH:mm:ss" and both.
        /// </summary>
        public static void GetNowString(ref string sDate, ref string sTime, ref string sDateTime, bool bUSFormat)
        {
            SYSTEMTIME stNow = new SYSTEMTIME();
            Welvirix.DLL.GetTimeAndDate(ref stNow);
            stNow.wYear = (ushort)(stNow.wYear % 100);

            FormatDateString(ref stNow, ref sTime, ref sDate, bUSFormat);
            sDateTime = sDate + " " + sTime;
        }

        /// <summary>
        /// The date as "dd/MM/yy..." (US "MM/dd/yy..."); the year is written as it is held.
        /// </summary>
        public static void FormatDateString(ref SYSTEMTIME stDate, ref string sDate, bool bUSFormat)
        {
            string sDay = stDate.wDay.ToString("00");
            string sMonth = stDate.wMonth.ToString("00");
            string sYear = stDate.wYear.ToString("00");

            if (bUSFormat)
            {
                sDate = sMonth + "/" + sDay + "/" + sYear;
            }
            else
            {
                sDate = sDay + "/" + sMonth + "/" + sYear;
            }
        }

        /// <summary>
        /// The time as "HH:mm:ss" and the date as FormatDateString writes it.
        /// </summary>
        public static void FormatDateString(ref SYSTEMTIME stDate, ref string sTime, ref string sDate, bool bUSFormat)
        {
            sTime = stDate.wHour.ToString("00") + ":" + stDate.wMinute.ToString("00") + ":" + stDate.wSecond.ToString("00");
            FormatDateString(ref stDate, ref sDate, bUSFormat);
        }

        /// <summary>
        /// Reads a date written by FormatDateString into wDay, wMonth and wYear (two-digit years are 20xx).
        /// The other fields are kept; a date that can't be read leaves stDate unchanged.
        /// </summary>
        public static void ConvertDateStrToSystemTime(string sDate, ref SYSTEMTIME stDate, bool bUSFormat)
        {
            if (sDate == null)
            {
                return;
            }

            string[] sParts = sDate.Trim().Split(new char[] { '/', '-', '.' });
            ushort uiFirst, uiSecond, uiYear;
            if ((sParts.Length != 3) ||
                !ushort.TryParse(sParts[0], out uiFirst) ||
                !ushort.TryParse(sParts[1], out uiSecond) ||
                !ushort.TryParse(sParts[2], out uiYear))
            {
                return;
            }

            if (uiYear < 100)
            {
                uiYear += 2000;
            }

            stDate.wDay = bUSFormat ? uiSecond : uiFirst;
            stDate.wMonth = bUSFormat ? uiFirst : uiSecond;
            stDate.wYear = uiYear;
        }

        /// <summary>
        /// The date and time held; DateTime.MinValue when they are not a valid date.
        /// </summary>
        public static DateTime ConvertToDateTime(SYSTEMTIME stDate)
        {
            try
            {
                return new DateTime(stDate.wYear, stDate.wMonth, stDate.wDay,
                    stDate.wHour, stDate.wMinute, stDate.wSecond, stDate.wMilliseconds);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// A duration in seconds split into wHour (all the hours), wMinute and wSecond; the date fields are 0.
        /// </summary>
        public static SYSTEMTIME ConvertULToTime(ulong ulSeconds)
        {
            SYSTEMTIME stTime = new SYSTEMTIME();
            ulong ulHours = ulSeconds / 3600;

            stTime.wHour = (ushort)Math.Min(ulHours, (ulong)ushort.MaxValue);
            stTime.wMinute = (ushort)((ulSeconds / 60) % 60);
            stTime.wSecond = (ushort)(ulSeconds % 60);
            return stTime;
        }

        #endregion
    }
}
