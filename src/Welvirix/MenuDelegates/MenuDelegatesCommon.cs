/*
 * Menu callbacks for the instrument's settings screens. They set the system date and time from
 * edited strings, choose the display language, theme and backlight intensity, and switch
 * notification, hold and debounce options. Others calibrate the touch screen and select, play back
 * and erase data-log files. Each choose method reads the current value as a translated string,
 * builds the translated choices and passes both to the top navigation view's getVal with a
 * matching Set delegate. That Set method maps the chosen string back to a value, applies it only
 * when it differs from the current one, and then refreshes the GUI. Data-log methods share
 * DataLogging's storage-area and session fields, so the area is assigned before its path is
 * resolved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Welvirix.Logging;
using Microsoft.Win32;

using Welvirix.UI.Forms;
using NorleVel;
using NorleVel.Utilities;
using NorleVel.Main;

namespace Welvirix.MenuDelegates
{
    public static partial class MD
    {
        /// <summary>
        /// Checks a date string and, when it is valid, writes its day, month and year into the
        /// system clock. GetResultDate splits the string, and the switch below checks the day
        /// against the length of the month. For example, "02/30/25" in North America gives month 2,
        /// day 30 and year 25; since 25 % 4 != 0 February allows only 28 days, so the date is
        /// rejected.
        /// </summary>
        static private void DoDateCheck(string sDate)
        {
            ushort dateDD = 0;
            ushort dateMM = 0;
            ushort dateYY = 0;
            // The string carries a two-digit year that is offset from this base: "25" becomes
            // 2025, so 00 to 99 cover 2000 to 2099.
            ushort baseYear = 2000;
            bool validDate = true;

            try
            {
                // GetResultDate fills the three values by reference and throws if the string is
                // too short, which the catch below turns into an invalid date.
                GetResultDate(sDate, ref dateDD, ref dateMM, ref dateYY);

                E_MONTH eDateMonth = (E_MONTH)dateMM;
                switch (eDateMonth)
                {
                    case E_MONTH.JANUARY:
                    case E_MONTH.MARCH:
                    case E_MONTH.MAY:
                    case E_MONTH.JULY:
                    case E_MONTH.AUGUST:
                    case E_MONTH.OCTOBER:
                    case E_MONTH.DECEMBER:
                        if (dateDD < 1 || dateDD > 31)
                            validDate = false;
                        break;
                    case E_MONTH.FEBRUARY:
                        // Within 2000 to 2099 every year divisible by 4 is a leap year, so this
                        // plain test fits the range: 24 allows February 29, while 25 stops at 28.
                        if ((dateYY % 4 != 0))
                        {
                            if (dateDD < 1 || dateDD > 28)
                                validDate = false;
                        }
                        else
                        {
                            if (dateDD < 1 || dateDD > 29)
                                validDate = false;
                        }
                        break;
                    case E_MONTH.APRIL:
                    case E_MONTH.JUNE:
                    case E_MONTH.SEPTEMBER:
                    case E_MONTH.NOVEMBER:
                        if (dateDD < 1 || dateDD > 30)
                            validDate = false;
                        break;
                    // Any month value that matches no listed case is rejected, including whatever
                    // a malformed month field parses to.
                    default:
                        validDate = false;
                        break;
                }
            }
            catch (Exception)
            {
                // Substring throws ArgumentOutOfRangeException on strings shorter than 8
                // characters. That and any exception from the number conversion are reported to
                // the user as an invalid date and do not reach the menu.
                validDate = false;
            }
            if (validDate == false)
            {
                // Whichever button is pressed, the method ends here and the clock is not changed.
                DialogResult result = GMessageBox.ShowDialog("ID_INVALID_DATE", "ID_PLEASE_REENTER_DATE_OR_CANCEL", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    return;
                }
            }
            else
            {
                NorleVel.Main.General.SYSTEMTIME st = new NorleVel.Main.General.SYSTEMTIME();
                // The current system time is read first so that hour, minute, second and the other
                // fields are kept; only the date fields below are replaced.
                DLL.GetTimeAndDate(ref st);
                st.wDay = dateDD;
                st.wMonth = dateMM;
                st.wYear = (ushort)(dateYY + baseYear);
                NorleVel.Main.General.SetNow(ref st);
            }
        }

        /// <summary>
        /// Splits a date string with fixed positions: characters 0-1 and 3-4 hold day and month,
        /// and characters 6-7 hold the two-digit year. The characters at 2 and 5 are not checked,
        /// so any separator is accepted. A null string or one shorter than 8 characters makes
        /// Substring throw, and the caller has to catch it.
        /// </summary>
        public static void GetResultDate(string sDate, ref ushort uiDD, ref ushort uiMM, ref ushort uiYY)
        {
            string s;

            E_AREA_OF_USE eAOU = NorleVel.Program.Instrument.GetAreaOfUse();
            // The area of use sets the field order. North America reads month first ("12/31/25"
            // gives month 12, day 31); every other area reads day first ("31/12/25").
            if (eAOU == E_AREA_OF_USE.AREA_NORTH_AMERICA)
            {
                s = sDate.Substring(3, 2);
                uiDD = General.ToUInt16(s);
                s = sDate.Substring(0, 2);
                uiMM = General.ToUInt16(s);
            }
            else
            {
                s = sDate.Substring(0, 2);
                uiDD = General.ToUInt16(s);
                s = sDate.Substring(3, 2);
                uiMM = General.ToUInt16(s);
            }

            // The year field is at the same position for every area of use and is returned as two
            // digits, without the century.
            s = sDate.Substring(6, 2);
            uiYY = General.ToUInt16(s);
        }

        /// <summary>
        /// Returns only the time part of the current date-and-time strings. The false flag is the
        /// one SetClockTime sets only for North America.
        /// </summary>
        static public string GetClockTime()
        {
            string sDate = null, sTime = null, sDateTime = null;
            General.GetNowString(ref sDate, ref sTime, ref sDateTime, false);

            return sTime;
        }

        /// <summary>
        /// Opens a text editor on the current time and, if the editor returns true, validates and
        /// applies the edited string through DoTimeCheck. An invalid entry makes DoTimeCheck call
        /// this method again, so the editor keeps reopening until a valid time is entered or the
        /// editor returns false.
        /// </summary>
        static public void SetClockTime()
        {
            E_AREA_OF_USE eAOU = NorleVel.Program.Instrument.GetAreaOfUse();
            bool bIncludeSeconds = false;

            string sDateLabel = DInstrument.Translate("ID_TIME");

            string sDate = null;
            string sTime = null;
            string sDateTime = null;
            // The format flag is true only for the North American area of use, so the string
            // offered for editing follows that area's convention.
            General.GetNowString(ref sDate, ref sTime, ref sDateTime, eAOU == E_AREA_OF_USE.AREA_NORTH_AMERICA);
            if (GFormCalibrator.SetTextField(sDateLabel, ref sTime, 8, bIncludeSeconds))
            {
                DoTimeCheck(sTime, true);
            }
        }

        /// <summary>
        /// Checks a time string and, when setTime is true, writes it into the system clock. It
        /// returns true only for a valid time: hours 0-23, and minutes and seconds 0-59. With
        /// setTime false it only validates, though an invalid time still shows the message.
        /// </summary>
        static private bool DoTimeCheck(string sTime, bool setTime)
        {
            ushort timeHH = 0;
            ushort timeMM = 0;
            ushort timeSS = 0;
            bool validTime = true;

            try
            {
                // GetResultTime returns true on error, not success, so a true result marks the
                // time invalid below. The range checks also catch values it leaves set on its
                // failure path.
                bool result = GetResultTime(sTime, ref timeHH, ref timeMM, ref timeSS);
                if (timeHH > 23)
                    validTime = false;
                if (timeMM > 59)
                    validTime = false;
                if (timeSS > 59)
                    validTime = false;
                if (result)
                    validTime = false;
            }
            catch (Exception)
            {
                validTime = false;
            }
            if (validTime == false)
            {
                // Both branches below do the same thing: when setTime is set, the editor reopens
                // through SetClockTime for another try.
                DialogResult result = GMessageBox.ShowDialog("ID_INVALID_TIME", "ID_PLEASE_REENTER_TIME_OR_CANCEL", GMessageBoxButtons.OK, GMessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    if (setTime) SetClockTime();
                }
                else
                {
                    if (setTime) SetClockTime();
                }
            }
            else
            {
                if (setTime)
                {
                    NorleVel.Main.General.SYSTEMTIME st = new NorleVel.Main.General.SYSTEMTIME();
                    // As with the date, the current system time is read first so that the date
                    // fields are kept and only hour, minute and second change.
                    DLL.GetTimeAndDate(ref st);
                    st.wHour = timeHH;
                    st.wMinute = timeMM;
                    st.wSecond = timeSS;
                    NorleVel.Main.General.SetNow(ref st);
                }
            }

            return validTime;
        }

        /// <summary>
        /// Splits "HH:MM:SS" by fixed positions 0-1, 3-4 and 6-7 and returns true on error. For
        /// example, "13:45:07" gives 13, 45 and 7 and returns false. "24:00:00" parses but fails
        /// the range test and returns true. A string shorter than 8 characters sets all three
        /// outputs to zero and returns true. Separator characters are not checked.
        /// </summary>
        public static bool GetResultTime(string sTime, ref ushort uiHH, ref ushort uiMM, ref ushort uiSS)
        {
            bool error = true;

            if (sTime.Length >= 8)
            {
                string s;
                s = sTime.Substring(0, 2);
                uiHH = General.ToUInt16(s);
                s = sTime.Substring(3, 2);
                uiMM = General.ToUInt16(s);
                s = sTime.Substring(6, 2);
                uiSS = General.ToUInt16(s);

                if ((uiHH < 24) && (uiHH >= 0) &&
                    (uiMM < 60) && (uiMM >= 0) &&
                    (uiSS < 60) && (uiSS >= 0) )
                {
                    error = false;
                }
            }
            else
            {
                uiHH = 0;
                uiMM = 0;
                uiSS = 0;
            }

            return error;
        }

        /// <summary>
        /// Page size for the language picker: GetLanguageArray returns at most this many names per
        /// call.
        /// </summary>
        public static int NumberLangPerPage { get { return numerLangPerPage; } }
        /// <summary>
        /// Paging cursor into the sorted language list. GetLanguageArray advances it,
        /// chooseLanguage resets it to 0 and showNextLanguages continues from it.
        /// </summary>
        public static int NextLanguage { get { return nextLanguage; } set { nextLanguage = value; } }

        /// <summary>
        /// Builds one page of translated language names. It lists the files in the languages
        /// directory, sorts the file names, maps each known file name to its translated display
        /// name and skips any unknown file. It then copies up to numerLangPerPage names starting at
        /// nextLanguage. For example, with 14 languages and a page size of 6: the first call
        /// returns entries 0-5 and leaves the cursor at 6, the next returns 6-11, then 12-13, and
        /// any later call returns an empty array.
        /// </summary>
        static public string[] GetLanguageArray()
        {
            int numLangAdded = 0;
            // GetFiles throws DirectoryNotFoundException if this directory does not exist; nothing
            // here catches it.
            DirectoryInfo di = new DirectoryInfo("\\NANDFlash\\AMC\\Languages\\");
            FileInfo[] files = di.GetFiles();
            List<string> sLangFiles = new List<string>();
            sLangFiles.Clear();
            foreach (FileInfo file in files)
            {
                sLangFiles.Add(file.Name);
            }
            // The page order follows the sorted file names, not the translated display names, so a
            // language's place in the list does not change when the display language changes.
            sLangFiles.Sort();

            Program.Instrument.GetLanguage();

            List<string> langStrings = new List<string>();

            // Find out which strings are currently displayed.
            List<string> currentStrings = new List<string>();

            foreach (string str in sLangFiles)
            {
                if (str == "LanguageEnglish.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_ENGLISH"));
                }
                else if (str == "LanguageFrench.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_FRENCH"));
                }
                else if (str == "LanguageGerman.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_GERMAN"));
                }
                else if (str == "LanguageItalian.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_ITALIAN"));
                }
                else if (str == "LanguageSpanish.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_SPANISH"));
                }
                else if (str == "LanguagePortuguese.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_PORTUGUESE"));
                }
                else if (str == "LanguageRussian.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_RUSSIAN"));
                }
                else if (str == "LanguageDutch.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_DUTCH"));
                }
                else if (str == "LanguagePolish.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_POLISH"));
                }
                else if (str == "LanguageChinese.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_CHINESE"));
                }
                else if (str == "LanguageJapanese.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_JAPANESE"));
                }
                else if (str == "LanguageKorean.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_KOREAN"));
                }
                else if (str == "LanguageCzech.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_CZECH"));
                }
                else if (str == "LanguageTurkish.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_TURKISH"));
                }
                else if (str == "LanguageUser1.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_USER_1"));
                }
                else if (str == "LanguageUser2.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_USER_2"));
                }
                else if (str == "LanguageUser3.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_USER_3"));
                }
                else if (str == "LanguageUser4.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_USER_4"));
                }
                else if (str == "LanguageUser5.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_USER_5"));
                }
                else if (str == "LanguageUser6.lng")
                {
                    langStrings.Add(DInstrument.Translate("ID_LANGUAGE_USER_6"));
                }
            }

            // Get strings to all language files starting at nextLanguage
            while (((nextLanguage < langStrings.Count) && (numLangAdded < numerLangPerPage)))
            {
                // Each call moves the shared cursor forward, so a later call picks up where this
                // one stopped.
                currentStrings.Add(langStrings[nextLanguage]);

                numLangAdded++;
                nextLanguage++;
            }

            return currentStrings.ToArray();
        }
        /// <summary>
        /// Maps the instrument's current language to its name in the language now loaded. An enum
        /// value with no case below gives an empty string, which LanguageStringToEnum then reads as
        /// English.
        /// </summary>
        static public string GetLanguage()
        {
            E_LANGUAGE eLang = Program.Instrument.GetLanguage();
            string currentLang = "";

            switch (eLang)
            {
                case E_LANGUAGE.LANGUAGE_ENGLISH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_ENGLISH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_FRENCH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_FRENCH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_GERMAN:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_GERMAN");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_ITALIAN:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_ITALIAN");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_PORTUGUESE:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_PORTUGUESE");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_SPANISH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_SPANISH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_CHINESE:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_CHINESE");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_JAPANESE:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_JAPANESE");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_RUSSIAN:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_RUSSIAN");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_DUTCH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_DUTCH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_POLISH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_POLISH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_KOREAN:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_KOREAN");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_CZECH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_CZECH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_TURKISH:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_TURKISH");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_USER_1:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_USER_1");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_USER_2:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_USER_2");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_USER_3:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_USER_3");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_USER_4:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_USER_4");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_USER_5:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_USER_5");
                    }
                    break;
                case E_LANGUAGE.LANGUAGE_USER_6:
                    {
                        currentLang = DInstrument.Translate("ID_LANGUAGE_USER_6");
                    }
                    break;
            }
            return currentLang;
        }

        /// <summary>
        /// Reverse of GetLanguage: it compares the string against the translated name of each
        /// language and returns the first match. English is the fallback, so the English name, an
        /// empty string and any unmatched text all give LANGUAGE_ENGLISH. The comparison uses the
        /// translations currently loaded, so it is only meaningful before a language switch reloads
        /// them.
        /// </summary>
        static private E_LANGUAGE LanguageStringToEnum(string sLanguage)
        {
            E_LANGUAGE eLang = E_LANGUAGE.LANGUAGE_ENGLISH;
            if (sLanguage == DInstrument.Translate("ID_LANGUAGE_FRENCH"))
            {
                eLang = E_LANGUAGE.LANGUAGE_FRENCH;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_GERMAN"))
            {
                eLang = E_LANGUAGE.LANGUAGE_GERMAN;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_ITALIAN"))
            {
                eLang = E_LANGUAGE.LANGUAGE_ITALIAN;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_SPANISH"))
            {
                eLang = E_LANGUAGE.LANGUAGE_SPANISH;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_PORTUGUESE"))
            {
                eLang = E_LANGUAGE.LANGUAGE_PORTUGUESE;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_RUSSIAN"))
            {
                eLang = E_LANGUAGE.LANGUAGE_RUSSIAN;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_DUTCH"))
            {
                eLang = E_LANGUAGE.LANGUAGE_DUTCH;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_POLISH"))
            {
                eLang = E_LANGUAGE.LANGUAGE_POLISH;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_CHINESE"))
            {
                eLang = E_LANGUAGE.LANGUAGE_CHINESE;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_JAPANESE"))
            {
                eLang = E_LANGUAGE.LANGUAGE_JAPANESE;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_KOREAN"))
            {
                eLang = E_LANGUAGE.LANGUAGE_KOREAN;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_CZECH"))
            {
                eLang = E_LANGUAGE.LANGUAGE_CZECH;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_TURKISH"))
            {
                eLang = E_LANGUAGE.LANGUAGE_TURKISH;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_USER_1"))
            {
                eLang = E_LANGUAGE.LANGUAGE_USER_1;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_USER_2"))
            {
                eLang = E_LANGUAGE.LANGUAGE_USER_2;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_USER_3"))
            {
                eLang = E_LANGUAGE.LANGUAGE_USER_3;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_USER_4"))
            {
                eLang = E_LANGUAGE.LANGUAGE_USER_4;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_USER_5"))
            {
                eLang = E_LANGUAGE.LANGUAGE_USER_5;
            }
            else if (sLanguage == DInstrument.Translate("ID_LANGUAGE_USER_6"))
            {
                eLang = E_LANGUAGE.LANGUAGE_USER_6;
            }
            return eLang;
        }

        /// <summary>
        /// Callback for the language picker. Both names are converted to enum values before
        /// anything changes, so both conversions use the same translation table. Only a different
        /// language is applied and the GUI refreshed. The picker is closed with GoBack in every
        /// case, including when the same language is chosen again.
        /// </summary>
        static public void SetLanguage(string SelectedString)
        {
            E_LANGUAGE currlang = LanguageStringToEnum(GetLanguage());
            E_LANGUAGE newLang = LanguageStringToEnum(SelectedString);
            if (currlang != newLang)
            {
                //Update the language
                Program.Instrument.SetLanguage(newLang);
                //Update the language displayed at the GUI
                DInstrument.LanguageLoad();
                // Reload the menus so that the operator interface will update things that are language dependent
                Menus.Reload();
                // Once the new translations are loaded and the menus rebuilt, the help background,
                // navigation stack and calibrator views are refreshed so that every screen shows
                // the new language.
                Program.formHelp.refreshBackground();

                Program.navigationResetLanguage();
                Program.formCalibrator.refreshLanguageOnViews();
            }
            // Runs whether or not the language changed, so choosing the current language simply
            // closes the picker.
            Program.navigationGetTop().GoBack(null, null);
        }

        /// <summary>
        /// Opens the language picker on the first page. Setting the cursor to 0 before
        /// GetLanguageArray makes the page start at the first language, whatever an earlier session
        /// left behind.
        /// </summary>
        static public void chooseLanguage()
        {
            nextLanguage = 0;   // Restart at the beginning
            string currLang = GetLanguage();
            string[] langArray = GetLanguageArray();

            // Disable the up and down buttons because this MD pages
            // through the languages itself:
            Program.navigationGetTop().setupButtonsForLanguage();

            Program.navigationGetTop().getVal("ID_LANGUAGE", currLang, langArray,
                                new SetStringDelegate(SetLanguage), true);
        }

        /// <summary>
        /// Shows the next page of languages. The cursor is not reset here, so the page starts where
        /// the last GetLanguageArray call stopped; once the list is used up the array passed to
        /// getVal is empty.
        /// </summary>
        static public void showNextLanguages()
        {
            string currLang = GetLanguage();
            string[] langArray = GetLanguageArray();

            Program.navigationGetTop().getVal("ID_LANGUAGE", currLang, langArray,
                                new SetStringDelegate(SetLanguage), true);
        }


        /// <summary>
        /// Opens the theme picker with the current theme preselected and the two translated
        /// choices, with SetTheme as the callback.
        /// </summary>
        static public void chooseTheme()
        {
            string currTheme = GetTheme();
            string[] themeArray = GetThemeArray();

            // Disable the up and down buttons because this MD
            // only implements 2 possible Themes:
            Program.navigationGetTop().setupButtonsForTheme();

            Program.navigationGetTop().getVal("ID_THEME", currTheme, themeArray, new SetStringDelegate(SetTheme));
        }

        /// <summary>
        /// Callback for the theme picker. A different theme is saved on the instrument, written as
        /// the current appearance in the user registry and applied to the program. The background
        /// and menus are then rebuilt and the views refreshed; the picker is closed with GoBack in
        /// every case.
        /// </summary>
        static public void SetTheme(string SelectedString)
        {
            E_THEME newTheme = ThemeStringToEnum(SelectedString);
            E_THEME currTheme = ThemeStringToEnum(GetTheme());
            if (newTheme != currTheme)
            {
                //Update the theme
                Program.Instrument.WriteInstrumentTheme(newTheme);
                //Update the theme displayed at the GUI
                if (newTheme == E_THEME.Dark)
                    Program.Instrument.WriteToRegistry(Registry.CurrentUser, "ControlPanel\\Appearance", "Current", "GE Dark");
                else
                    Program.Instrument.WriteToRegistry(Registry.CurrentUser, "ControlPanel\\Appearance", "Current", "GE Light");
                Program.setTheme(newTheme);
                Program.SetBackground();
                // Reload the menus so that the operator interface will update things that are theme dependent
                Menus.Reload();
                Program.formCalibrator.refreshLanguageOnViews();
            }
            Program.navigationGetTop().GoBack(null, null);
        }
        /// <summary>
        /// The order of this array is the order of the picker entries: Dark first, then Light.
        /// </summary>
        static public string[] GetThemeArray()
        {
            string[] themeArray = { DInstrument.Translate("ID_DARK"),    // "DARK"
                                    DInstrument.Translate("ID_LIGHT") }; // "LIGHT"
            return themeArray;
        }
        /// <summary>
        /// Any stored theme other than Light is shown as Dark.
        /// </summary>
        static public string GetTheme()
        {
            E_THEME eTheme = Program.Instrument.ReadInstrumentTheme();
            string currTheme = DInstrument.Translate("ID_DARK"); // "DARK"
            if (eTheme == E_THEME.Light)
                currTheme = DInstrument.Translate("ID_LIGHT");   // "LIGHT"
            return currTheme;
        }
        /// <summary>
        /// Only the exact translated Light name maps to Light; every other string, including an
        /// empty one, gives Dark.
        /// </summary>
        static private E_THEME ThemeStringToEnum(string sTheme)
        {
            E_THEME eTheme = E_THEME.Dark;
            if (sTheme == DInstrument.Translate("ID_LIGHT"))// "LIGHT"
                eTheme = E_THEME.Light;
            return eTheme;
        }

        /// <summary>
        /// Returns the intensity names in index order; an entry's position is the intensity value
        /// stored on the instrument.
        /// </summary>
        static public string[] GetIntenThemeArray()
        {
            return IntensityArray;
        }
        /// <summary>
        /// Returns the index of the entry that matches the chosen string, or 2 when none matches.
        /// This fallback, and the ones below, need the intensity arrays to hold at least 3 entries.
        /// </summary>
        static private int IntensityThemeStringToEnum(string sTheme)
        {
            int eIntensity = 2;
            for (int i = 0; i < IntensityArray.Length; i++)
            {
                if (sTheme == IntensityArray[i])
                {
                    eIntensity = i;
                    break;
                }
            }
            return eIntensity;
        }
        /// <summary>
        /// A stored intensity outside the array is shown as entry 2 rather than causing an index
        /// error.
        /// </summary>
        static public string GetIntenTheme()
        {
            int iIntensity = Program.Instrument.GetBacklightIntensity();
            if ((iIntensity < 0) || (iIntensity >= IntensityArray.Length))
            {
                iIntensity = 2;
            }
            return IntensityArray[iIntensity];
        }

        /// <summary>
        /// Converts an intensity index to its percentage with the same fallback: for example, -1 or
        /// any index past the end of IntensityPercentArray returns the percentage at index 2.
        /// </summary>
        static public int GetIntensityPercent(int iIntensity)
        {
            int ind = iIntensity;
            if ((iIntensity < 0) || (iIntensity >= IntensityPercentArray.Length))
            {
                ind = 2;
            }
            return IntensityPercentArray[ind];
        }
        static public void chooseIntenTheme()
        {
            string currTheme = GetIntenTheme();
            string[] themeArray = GetIntenThemeArray();
            Program.navigationGetTop().getVal("ID_INTENSITY", currTheme, themeArray, new SetStringDelegate(SetIntenTheme));
        }
        /// <summary>
        /// Callback for the intensity picker. The index found from the name array is also checked
        /// against the percentage array's bounds, so both arrays must be the same length for every
        /// name to be selectable.
        /// </summary>
        static public void SetIntenTheme(string SelectedString)
        {
            int newIntensity = IntensityThemeStringToEnum(SelectedString);
            int currIntensity = Program.Instrument.GetBacklightIntensity();
            if ((newIntensity != currIntensity) && (newIntensity >= 0) && (newIntensity < IntensityPercentArray.Length))
            {
                // The new value is saved to its file before UpdateBacklightSettings applies it to
                // the backlight.
                Program.Instrument.SetBacklightIntensity(newIntensity);
                Program.Instrument.BacklightIntensity_WriteToFile();

                UpdateBacklightSettings();
            }
        }
        /// <summary>
        /// This array and the one from SetNotificationOptions are parallel: index 0 is the
        /// factory-upgrade flag and index 1 the user-upgrade flag. Adding or reordering an entry in
        /// one array without the other would pair a getter with the wrong setter.
        /// </summary>
        static public StateDelegate[] GetNotificationOptions()
        {
            List<StateDelegate> notificationOptions = new List<StateDelegate>();
            notificationOptions.Add(GetFactoryUpgradableNotification);
            notificationOptions.Add(GetUserUpgradableNotification);
            return notificationOptions.ToArray();
        }
        static public SetBoolDelegate[] SetNotificationOptions()
        {
            List<SetBoolDelegate> setNotificationOptions = new List<SetBoolDelegate>();
            setNotificationOptions.Add(SetFactoryUpgradableNotification);
            setNotificationOptions.Add(SetUserUpgradableNotification);
            return setNotificationOptions.ToArray();
        }
        static public bool GetFactoryUpgradableNotification()
        {
            return Program.Instrument.GetFactoryUpgradeFlag();
        }
        /// <summary>
        /// The flag is changed and written to its file only when the new state differs, so setting
        /// the same value again leaves the stored file as it is.
        /// </summary>
        static public void SetFactoryUpgradableNotification(bool bNewState)
        {
            bool bCurrState = (Program.Instrument.GetFactoryUpgradeFlag());
            if (bNewState != bCurrState)
            {
                Program.Instrument.SetFactoryUpgradeFlag(bNewState);
                Program.Instrument.FactoryUpgradeFlag_WriteToFile();
            }
        }
        static public bool GetUserUpgradableNotification()
        {
            return Program.Instrument.GetUserUpgradeFlag();
        }
        /// <summary>
        /// Same write-on-change rule as the factory flag, but for the user-upgrade flag and its own
        /// file.
        /// </summary>
        static public void SetUserUpgradableNotification(bool bNewState)
        {
            bool bCurrState = (Program.Instrument.GetUserUpgradeFlag());
            if (bNewState != bCurrState)
            {
                Program.Instrument.SetUserUpgradeFlag(bNewState);
                Program.Instrument.UserUpgradeFlag_WriteToFile();
            }
        }
        /// <summary>
        /// Asks for confirmation and then runs touch calibration. On success
        /// Program.Instrument.FlushLocalMachine is called before the completion message. Any
        /// exception from either call is caught and shown as an error message instead.
        /// </summary>
        static public void CalTouchScreen()
        {
            if (DialogResult.Yes == GMessageBox.ShowDialog("ID_TOUCH_SCREEN", "ID_ARE_YOU_SURE_YOU_WANT_CALIBRATE", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question))
            {
                try
                {
                    TouchCalibrate();
                    Program.Instrument.FlushLocalMachine();
                    GMessageBox.ShowDialog("ID_TOUCH_SCREEN", "ID_TOUCH_CALIBRATION_COMPLETE", GMessageBoxButtons.OK, GMessageBoxIcon.Information);
                }
                catch
                {
                    GMessageBox.ShowDialog("ID_TOUCH_SCREEN", "ID_UNABLE_TO_RUN_CALIBRATION_APP", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                }
            }
        }

        static public bool GetHoldButtonEnabledState()
        {
            return DInstrument.HoldEnabled;
        }
        /// <summary>
        /// Writes straight to DInstrument.HoldEnabled, with no comparison and no file write of its
        /// own.
        /// </summary>
        static public void SetHoldButtonEnabledState(bool bNewState)
        {
            DInstrument.HoldEnabled = bNewState;
        }
        static public bool GetDebounceState()
        {
            return Program.Instrument.GetDebounceState();
        }
        /// <summary>
        /// Write-on-change, as with the notification flags: the debounce state's file is written
        /// only when the state actually changes.
        /// </summary>
        static public void SetDebounceState(bool bState)
        {
            bool bCurrState = Program.Instrument.GetDebounceState();
            if (bState != bCurrState)
            {
                Program.Instrument.SetDebounceState(bState);
                Program.Instrument.DebounceState_WriteToFile();
            }
        }
        /// <summary>
        /// Opens the numeric keypad on the current debounce time with limits 500 and 0. The result
        /// is read only when the keypad returns OK, and it is stored and written to file only when
        /// it differs from the current value.
        /// </summary>
        static public void SetDebounceValue()
        {
            int iCurrVal = Program.Instrument.GetDebounceTime();
            if (DialogResult.OK == Program.NumericKeypadNew.ShowForUIntWithLimits(DInstrument.Translate("ID_SENSITIVITY"), (uint)iCurrVal, 500, 0))
            {
                int iNewVal = Program.NumericKeypadNew.GetResultInt32();
                if (iNewVal != iCurrVal)
                {
                    Program.Instrument.SetDebounceTime(iNewVal);
                    Program.Instrument.DebounceTime_WriteToFile();
                }
            }
        }
        /// <summary>
        /// Formats the stored time with a unit, for example 50 becomes "50 ms".
        /// </summary>
        static public string GetDebounceValue()
        {
            return Program.Instrument.GetDebounceTime().ToString() + " ms";
        }
        /// <summary>
        /// Resets the data-log session: clears the session name and the flag marking a suggested
        /// name, clears the log function, then works out the storage area again.
        /// </summary>
        static public void ClearLogFilename()
        {
            DataLogging.m_Session = string.Empty;
            DataLogging.m_bNameSuggested = false;
            DInstrument.LogFunction.Clear();
            SetupStorageArea();
        }

        /// <summary>
        /// If the default area's folder does not exist, the default itself is changed to FIXED and
        /// stays changed. For example, with a USB stick set as the default but not inserted, both
        /// the default and the current area become the fixed area. An area that GetPath does not
        /// know gives an empty path, which also fails the check.
        /// </summary>
        static public void SetupStorageArea()
        {
            // Fall back to the fixed area if the default storage area cannot be accessed.
            if (!Directory.Exists(GetPath(DataLogging.m_DefaultStorageArea)))
            {
                DataLogging.m_DefaultStorageArea = E_STORAGE_AREA.FIXED;
            }

            DataLogging.m_StorageArea = DataLogging.m_DefaultStorageArea;
        }

        static public void StartDataLogging()
        {
            DInstrument.LogFunction.StartLogging();
        }

        /// <summary>
        /// Calls the same StartLogging as StartDataLogging.
        /// </summary>
        static public void StartLogAnalysis()
        {
            DInstrument.LogFunction.StartLogging();
        }
        /// <summary>
        /// Maps a storage area to its root folder. Any value not listed gives an empty string,
        /// which callers such as SetupStorageArea treat as a folder that does not exist.
        /// </summary>
        static public string GetPath(E_STORAGE_AREA area)
        {
            switch (area)
            {
                case E_STORAGE_AREA.FIXED:
                    return AmcFileTools.InternalFlashDataRoot;
                case E_STORAGE_AREA.SD_CARD:
                    return AmcFileTools.SdCardRoot;
                case E_STORAGE_AREA.USB_STICK:
                    return AmcFileTools.UsbStickRoot;
            }
            return "";
        }

        /// <summary>
        /// Shows a message for a failed data-log operation. NoDataPoints reads as the translated
        /// point-count label followed by " = 0"; every other error code shows the generic
        /// file-error text.
        /// </summary>
        static private void BadDataLogging(E_DATA_LOG_ERROR eDataLogError)
        {
            string sMsg = string.Empty;

            if (eDataLogError == E_DATA_LOG_ERROR.NoDataPoints)
            {
                sMsg = DInstrument.Translate("ID_LOG_NUM_POINTS") + " = 0";
            }
            else
            {
                sMsg = DInstrument.Translate("ID_FILE_ERROR");
            }

            GMessageBox.ShowDialog(DInstrument.Translate("ID_LOG_FILE"), sMsg, GMessageBoxButtons.OK, GMessageBoxIcon.Hand, false);
        }

        /// <summary>
        /// Set up a start data logging playback.
        /// </summary>
        static public void StartPlayback()
        {
            // A result other than None means playback did not start, and the user is told why.
            E_DATA_LOG_ERROR eDataLogError = DInstrument.LogFunction.StartPlayback();
            if (eDataLogError != E_DATA_LOG_ERROR.None)
            {
                BadDataLogging(eDataLogError);
            }
        }

        /// <summary>
        /// Picks a playback file from the default area. The result of SetPlaybackFilename is not
        /// checked here; the top navigation entry is removed either way.
        /// </summary>
        static public void SetPlaybackFilenameInternal()
        {
            DataLogging.m_StorageArea = DataLogging.m_DefaultStorageArea;
            SetPlaybackFilename(GetPath(DataLogging.m_StorageArea));
            Program.navigationRemoveFromTop(false);
        }
        /// <summary>
        /// Picks a playback file from the USB stick, but only if its root folder exists; otherwise
        /// nothing happens and the navigation stays as it is. If no valid file is chosen, the
        /// storage area goes back to the default so that later operations do not point at the
        /// stick.
        /// </summary>
        static public void SetPlaybackFilenameUSB()
        {
            if (Directory.Exists(AmcFileTools.UsbStickRoot))
            {
                DataLogging.m_StorageArea = E_STORAGE_AREA.USB_STICK;
                if (!SetPlaybackFilename(GetPath(DataLogging.m_StorageArea)))
                {
                    DataLogging.m_StorageArea = DataLogging.m_DefaultStorageArea;
                }
                Program.navigationRemoveFromTop(false);
            }
        }
        /// <summary>
        /// Lets the user choose a log file in the given folder and returns whether it exists.
        /// File.Exists returns false for a null, empty or missing path, so a cancelled selection
        /// leaves the loaded log as it was.
        /// </summary>
        static public bool SetPlaybackFilename(string area)
        {
            string m_StartFromFile = SelectDataLogFile(area);
            bool bGoodFile = File.Exists(m_StartFromFile);

            if (bGoodFile)
            {
                // If the new filename is read in correctly, then clear out
                // everything else. This is because it allow the user to
                // press cancel and the master start file would be gone.

                DInstrument.LogFunction.Clear();
            	DInstrument.LogFunction.ReadFileHeader(m_StartFromFile);
            }

            return bGoodFile;
        }
        static public string GetPlaybackStart()
        {
            return DInstrument.LogFunction.GetStartTime();
        }
        static public string GetPlaybackPoints()
        {
            return DInstrument.LogFunction.GetNumPointsStr();
        }
        /// <summary>
        /// Returns an empty string while no session name is set; the file version is only read from
        /// the log function once there is a session.
        /// </summary>
        static public string GetLogFileVersion()
        {
            string sVersion = string.Empty;

            if (!string.IsNullOrEmpty(DataLogging.m_Session))
            {
                sVersion = DInstrument.LogFunction.GetFileVersion();
            }
            return sVersion;
        }

        /// <summary>
        /// Erases a chosen log from the default area and then removes the top navigation entry.
        /// </summary>
        static public void EraseSingleLogFilesInternal()
        {
            DataLogging.m_StorageArea = DataLogging.m_DefaultStorageArea;
            EraseSingleLogFiles(GetPath(DataLogging.m_StorageArea));
            Program.navigationRemoveFromTop(false);
        }
        /// <summary>
        /// Same as the internal version, but only when the USB root exists. Unlike
        /// SetPlaybackFilenameUSB it leaves the storage area set to USB_STICK afterwards.
        /// </summary>
        static public void EraseSingleLogFilesUSB()
        {
            if (Directory.Exists(AmcFileTools.UsbStickRoot))
            {
                DataLogging.m_StorageArea = E_STORAGE_AREA.USB_STICK;
                EraseSingleLogFiles(GetPath(DataLogging.m_StorageArea));
                Program.navigationRemoveFromTop(false);
            }
        }
        /// <summary>
        /// Deletes the whole folder that holds the chosen log file, not just the file, so all the
        /// files of that session go with it. An empty selection deletes nothing.
        /// </summary>
        static public void EraseSingleLogFiles(string area)
        {
            string file = SelectDataLogFile(area);
            if (file != string.Empty)
            {
                string directory = Path.GetDirectoryName(file);
                List<string> deleteDirs = new List<string>();
                deleteDirs.Add(directory);
                AmcFileTools.EraseDirectories(1, deleteDirs);
            }
        }

        /// <summary>
        /// Erases the log folders under the default storage area's root.
        /// </summary>
        static public void EraseInternal()
        {
            DInstrument.LogFunction.EraseDirs(GetPath(DataLogging.m_DefaultStorageArea));
        }

        /// <summary>
        /// Reports whether the SD card root folder exists, as translated text for display.
        /// </summary>
        static public string GetSdCardPresent()
        {
            if (Directory.Exists(AmcFileTools.SdCardRoot))
            {
                return DInstrument.Translate("ID_PRESENT");
            }

            return DInstrument.Translate("ID_NOT_PRESENT");
        }

        /// <summary>
        /// Copies one file, asking first if the destination exists. The source and destination are
        /// stored in CopySourceFilename and CopyDestinationFilename before any prompt.
        /// ReplyConfirmCopy is then called with no arguments, either straight away or after the
        /// user confirms the overwrite. Answering No leaves both files as they are.
        /// </summary>
        static private void SafeCopy(string srcFile, string destFile)
        {
            CopySourceFilename = srcFile;
            CopyDestinationFilename = destFile;

            if (File.Exists(destFile))
            {
                string str = DInstrument.Translate("ID_FILE_ALREADY_EXISTS");
                str += "\n";
                str += DInstrument.Translate("ID_OVERWRITE");

                if (DialogResult.Yes == GMessageBox.ShowDialog("ID_TRANSFER", str, GMessageBoxButtons.YesNo, GMessageBoxIcon.Question))
                {
                    ReplyConfirmCopy();
                }
            }
            else
            {
                ReplyConfirmCopy();
            }
        }
    }
}
