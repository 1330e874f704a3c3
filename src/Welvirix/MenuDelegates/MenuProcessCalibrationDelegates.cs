/*
 * Menu callbacks for calibration housekeeping and for editing the source-process settings of the
 * active function. The date handlers open a keypad, then store a confirmed date both in the
 * Instrument object and through the DLL; setting the next date then offers a backup of the
 * calibration data file and a prompt to set the last date. The source-process handlers come in
 * pairs: a getter formats the stored value of Menus.CurrentContext.FunctionSettings for display,
 * and a setter opens a keypad and passes a changed value to formCalibrator for the current
 * function area. Most setters cast FunctionSettings to SourceFunctionData without a null check, so
 * it must already hold one.
 */
using NorleVel.Main;
using Welvirix.UI.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Welvirix.MenuDelegates
{
    public static partial class MD
    {
        /// <summary>
        /// Displays a selection list with the calibration ranges in the current unit
        /// </summary>
        private static bool SelectCalibrationRange()
        {
            // Stays false when the DLL reports zero ranges (or fewer), so the caller sees false
            // and CalContext.CalRange keeps whatever value it had before.
            bool bRC = false;

            // The count depends on the area, type and direction already stored in CalContext, so
            // those must be set before this menu is opened.
            int nRanges = DLL.AmcGetNumCalRanges((int)CalContext.FunctionArea, (int)CalContext.FunctionType, (int)CalContext.FunctionDirection);

            // Only with two or more ranges does the user have to choose; a single range is picked
            // without showing any dialog.
            if (nRanges > 1)
            {
                List<string> Strings = new List<string>();
                // Units and format are stored in CalContext because the list labels below use
                // them; format "0" shows whole numbers only, so a maximum of 19.6 is listed as
                // "20" followed by the units string.
                CalContext.UnitsStr = CalContext.FuncData.GetUnitsString();
                CalContext.FormatStr = "0";
                double MinRange = 0;
                double MaxRange = 0;
                // add ranges to the list
                for (int i = 0; i < nRanges; i++)
                {
                    // Only the upper limit is used for the label. Items are added in range order,
                    // so a position in the list equals the range index passed to the DLL.
                    DLL.AmcGetCalRange((int)CalContext.FunctionArea, (int)CalContext.FunctionType, (int)CalContext.FunctionDirection, i, ref MinRange, ref MaxRange);
                    Strings.Add(MaxRange.ToString(CalContext.FormatStr) + " " + CalContext.UnitsStr);
                }
                
                string[] asStrings = Strings.ToArray();
                // -1 is passed as the initial selection. Because list position equals range index,
                // the index read back at the next step can be used directly as CalRange.
                DialogResult result = NorleVel.Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_SELECT_RANGE"), asStrings, -1);
                if (result == DialogResult.OK)
                {
                    // Units and format are written again after the dialog, so later calibration
                    // screens see the same values that were used for the labels.
                    CalContext.UnitsStr = CalContext.FuncData.GetUnitsString();
                    CalContext.FormatStr = "0";
                    CalContext.CalRange = NorleVel.Program.formSelectionList.getSelectedIndex();
                    bRC = true;
                }
            }
            else if (nRanges == 1)
            {
                // Index 0 is the only valid range here, so it is chosen without asking.
                CalContext.CalRange = 0;
                bRC = true;
            }

            return bRC;
        }

        /// <summary>
        /// Displays a numeric keypad to set the PIN number for calibration adjustment
        /// </summary>
        public static void SetNewCalPIN()
        {
            // The keypad is opened in its first new-PIN state; this method stores nothing itself
            // and returns straight after the call.
            NorleVel.Program.PINKeypad.ShowForPIN(DInstrument.Translate("ID_NEW_PIN"), E_PIN.NEW_CAL_PIN_FIRST);
        }


        /// <summary>
        /// Shows a dialog for the user to enter the next calibration date.
        /// </summary>
        public static void SetNextCalDate()
        {
            // The keypad is prefilled with the stored next calibration date.
            General.SYSTEMTIME nextCalDate = new General.SYSTEMTIME();
            NorleVel.Program.Instrument.GetNextCalDate(ref nextCalDate);

            // The DateTime constructor throws ArgumentOutOfRangeException if the stored fields do
            // not form a valid date, for example when day, month or year is zero.
            DateTime dt = new DateTime(nextCalDate.wYear, nextCalDate.wMonth, nextCalDate.wDay);
            DialogResult res = NorleVel.Program.DateKeypad.ShowForDate(DInstrument.Translate("ID_DATE"), dt);
            if (res == DialogResult.OK)
            {
                General.SYSTEMTIME newCalDate = new General.SYSTEMTIME();
                // Only day, month and year are filled in; the other fields of newCalDate keep the
                // values they were given when it was created.
                NorleVel.Program.DateKeypad.GetResultDate(ref newCalDate.wDay, ref newCalDate.wMonth, ref newCalDate.wYear);
                // The date is written to the Instrument object and then to the DLL so both hold
                // the same due date.
                NorleVel.Program.Instrument.SetNextCalDate(ref newCalDate);
                DLL.AmcSetCalDueData(newCalDate.wDay, newCalDate.wMonth, newCalDate.wYear);
            }

            // This runs whether or not the date was confirmed, so a cancelled entry still leads to
            // the backup prompt and then to the last-date question.
            BackupCalDataFile();

            QuerySetLastDate();
        }

        public static void QuerySetLastDate()
        {
            // Answering Yes opens the last-date keypad prefilled with today's date instead of the
            // stored last date.
            if (GMessageBox.ShowDialog("ID_SET_LAST_CAL_DATE", "ID_SET_TODAY_AS_LAST_CAL_DATE", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                SetLastCalDate(DateSetting.Now);
            }
        }

        /// <summary>
        /// Gets the next calibration date as formatted string.
        /// </summary>
        public static string GetNextCalDate()
        {
            E_AREA_OF_USE tm = NorleVel.Program.Instrument.GetAreaOfUse();
            // The area of use selects the date format: true is passed only for North America.
            return NorleVel.Program.Instrument.GetNextCalDateString(tm == E_AREA_OF_USE.AREA_NORTH_AMERICA);
        }

        /// <summary>
        /// Sets the state of the cal due date notification.
        /// </summary>
        public static void SetCalDateNotificationState(bool bNewState)
        {
            // The state is set and written to file only when it actually changes, so selecting the
            // current state again causes no file write.
            if (bNewState != NorleVel.Program.Instrument.GetCalDueNotificationState())
            {
                NorleVel.Program.Instrument.SetCalDueNotificationState(bNewState);
                // Called after the set so that the file receives the new state.
                NorleVel.Program.Instrument.CalDueNotificationState_WriteToFile();
            }
        }

        /// <summary>
        /// Gets the state of the cal due date notification.
        /// </summary>
        public static bool GetCalDateNotificationState()
        {
            return NorleVel.Program.Instrument.GetCalDueNotificationState();
        }

        /// <summary>
        /// Shows a dialog for the user to enter the last calibration date.
        /// </summary>
        public static void SetLastCalDate()
        {
            // Plain menu entry: the keypad starts at the last stored calibration date.
            SetLastCalDate( DateSetting.Previous);
        }

        public static void SetLastCalDate( DateSetting StartDate )
        {
            General.SYSTEMTIME date = new General.SYSTEMTIME();

            // Now reads the current date and time from the DLL; any other setting uses the last
            // calibration date stored in the Instrument object.
            if (StartDate == DateSetting.Now)
                DLL.GetTimeAndDate(ref date);
            else
                NorleVel.Program.Instrument.GetLastCalDate(ref date);

            // As with the next date, an invalid stored date, such as all-zero fields, makes this
            // constructor throw.
            DateTime dt = new DateTime(date.wYear, date.wMonth, date.wDay);
            DialogResult res = NorleVel.Program.DateKeypad.ShowForDate(DInstrument.Translate("ID_DATE"), dt);
            if (res == DialogResult.OK)
            {
                General.SYSTEMTIME newDate = new General.SYSTEMTIME();
                NorleVel.Program.DateKeypad.GetResultDate(ref newDate.wDay, ref newDate.wMonth, ref newDate.wYear);
                // Stored in the Instrument object first and then sent to the DLL, in the same
                // order as for the next calibration date.
                NorleVel.Program.Instrument.SetLastCalDate(ref newDate);
                DLL.AmcSetLastCalData(newDate.wDay, newDate.wMonth, newDate.wYear);
            }
        }


        /// <summary>
        /// Returns the last calibration date as formatted string.
        /// </summary>
        public static string GetLastCalDate()
        {
            // The same North America check as for the next date picks the date format.
            E_AREA_OF_USE tm = NorleVel.Program.Instrument.GetAreaOfUse();
            return NorleVel.Program.Instrument.GetLastCalDateString(tm == E_AREA_OF_USE.AREA_NORTH_AMERICA);
        }

        /// <summary>
        /// Creates a backup file of the actual calibration setting data
        /// </summary>
        public static void BackupCalDataFile()
        {
            // Nothing is copied unless the user answers Yes and the data file exists; a missing
            // file gives no message. The overwrite flag replaces any earlier backup.
            if (GMessageBox.ShowDialog("ID_BACKUP_CAL_DATA", "ID_DO_YOU_WANT_CREATE_CAL_BACKUP", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (System.IO.File.Exists(@"\NANDFlash\AMC\CFiles\AmcData.Cal"))
                    System.IO.File.Copy(@"\NANDFlash\AMC\CFiles\AmcData.Cal", @"\NANDFlash\AMC\CFiles\AmcDataBackup.Cal", true);
            }
        }
        /// <summary>
        /// Offers to copy the backup file back over the live calibration data file after showing
        /// when the backup was written.
        /// </summary>
        public static void RestoreLastGoodCal()
        {
            if (System.IO.File.Exists(@"\NANDFlash\AMC\CFiles\AmcDataBackup.Cal"))
            {
                // The backup's last write time is shown to the user as its age; the date part is
                // formatted below and the time part is appended with ToShortTimeString.
                System.DateTime dt = System.IO.File.GetLastWriteTime(@"\NANDFlash\AMC\CFiles\AmcDataBackup.Cal");

                // Picks the same regional date format as the next and last calibration date
                // strings.
                bool isAmerica = (NorleVel.Program.Instrument.GetAreaOfUse() == E_AREA_OF_USE.AREA_NORTH_AMERICA);
                General.SYSTEMTIME sysTime = new General.SYSTEMTIME();

                // Only day, month and year are copied into sysTime, since FormatDateString is
                // given just the date part.
                sysTime.wDay = (ushort)dt.Day;
                sysTime.wMonth = (ushort)dt.Month;
                sysTime.wYear = (ushort)dt.Year;
                string strDT = null;
                General.FormatDateString(ref sysTime, ref strDT, isAmerica);

                // The text is built from three translated parts with the backup date and time in
                // the middle, so the user can see which backup would be restored.
                DialogResult result = GMessageBox.ShowDialog(DInstrument.Translate("ID_RESTORE_CAL_DATA"), DInstrument.Translate("ID_BACKUP_FILE") + " " + strDT + " " + dt.ToShortTimeString() + ". " + DInstrument.Translate("ID_ARE_YOU_SURE_YOU_WANT_RESTORE_LAST_CAL"),
                    GMessageBoxButtons.YesNo, GMessageBoxIcon.Question, false);
                if (result == DialogResult.Yes)
                {
                    // The overwrite flag replaces the live calibration file with the backup copy.
                    System.IO.File.Copy(@"\NANDFlash\AMC\CFiles\AmcDataBackup.Cal", @"\NANDFlash\AMC\CFiles\AmcData.Cal", true);
                    // Shown with no buttons after the copy; the message ID refers to switching the
                    // instrument off.
                    GMessageBox.ShowDialog("ID_RESTORE_CAL_DATA", "ID_INSTRUMENT_MUST_BE_SWITCHED_OFF_", GMessageBoxButtons.None, GMessageBoxIcon.Information);
                }
            }
            else
            {
                // Shown when there is no backup file, so there is nothing to restore.
                GMessageBox.ShowDialog("ID_RESTORE_CAL_DATA", "ID_FILE_NOT_FOUND", GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
            }
        }

        public static string[] GetSourceProcessArray()
        {
            // The order here is the mapping to E_SOURCE_PROCESS_TYPE: array index i stands for
            // enum value i + 1, so a reorder must be matched in the enum and in GetSourceProcess
            // and SourceProcessStringToEnum.
            string[] asaProcessStrings = new string[]{
                DInstrument.Translate("ID_NUDGE"),
                DInstrument.Translate("ID_SPAN_CHECK"),
                DInstrument.Translate("ID_PERCENT_STEP"),
                DInstrument.Translate("ID_DEFINED_STEP"),
                DInstrument.Translate("ID_RAMP")} ;

            return asaProcessStrings;
        }

        public static void ChooseSourceProcess()
        {
            string sProcess = GetSourceProcess();
            string[] asaProcessStrings = GetSourceProcessArray();
            // Shows the list of process names with the current one selected and passes the chosen
            // string to SetSourceProcess as a callback.
            NorleVel.Program.navigationGetTop().getVal("", sProcess, asaProcessStrings, SetSourceProcess);
        }

        public static string GetProcessString(int process)
        {
            // Any index outside 0..4 falls back to 0, so an unknown process is shown as the first
            // entry rather than throwing IndexOutOfRangeException.
            if (process < 0 || process > 4)
                process = 0;

            return GetSourceProcessArray()[process];
        }

        public static string GetSourceProcess()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            // Subtracting 1 turns the enum value into an array index: a stored value of 3 gives
            // index 2, the percent-step name; a value of 0 gives -1, which is then shown as the
            // first name.
            return GetProcessString((int)sfd.GetActiveProcess() - 1);
        }

        public static E_SOURCE_PROCESS_TYPE SourceProcessStringToEnum(string SelectedString)
        {
            string[] asProcessSTrings = GetSourceProcessArray();
            // If no name matches, the result stays the nudge process.
            E_SOURCE_PROCESS_TYPE SelectedProcess = E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE;

            for (int i = 0; i < asProcessSTrings.Length; i++)
            {
                // Matching is an exact string comparison against freshly translated names, so it
                // relies on the list shown to the user having been built with the same
                // translations.
                if (asProcessSTrings[i] == SelectedString)
                {
                    // Index plus one gives the enum value, e.g. index 4 (ramp) gives 5.
                    SelectedProcess = (E_SOURCE_PROCESS_TYPE)(i + 1);
                    break;
                }
            }

            return SelectedProcess;
        }

        public static void SetSourceProcess(string SelectedString)
        {
            // With no function settings the update is skipped, but the menu change below still
            // takes place.
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

                E_SOURCE_PROCESS_TYPE NewProcess = SourceProcessStringToEnum(SelectedString);
                // formCalibrator is called only for a real change, so choosing the current process
                // again does nothing.
                if (NewProcess != sfd.GetActiveProcess())
                {
                    NorleVel.Program.formCalibrator.SetSourceProcessType((int)Menus.CurrentContext.FunctionArea, NewProcess);
                }
            }
            
            // go back to the previous menu
            NorleVel.Program.navigationGetTop().showFirstPage();

            // After returning to the first page, the top navigation entry is removed and replaced
            // by the automation-process menu.
            E_MENU_ID MenuID = E_MENU_ID.AUTOMATION_PROCESS;
            NorleVel.Program.navigationRemoveFromTop(true);
            NorleVel.Program.navigationAddToTop(MenuID);
        }

        public static void SetSpanCheckDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            // The time keypad accepts 1 second up to 86400 seconds (24 hours).
            uint maxCheckTime =  60*60*24; // 24 hours
            uint minCheckTime =  1; // 1 seconds
            // The stored dwell is taken as a count of seconds and split into hours, minutes and
            // seconds for the keypad.
            UInt32 checkTime = (uint)sfd.GetSpanCheckDwell();

            General.SYSTEMTIME spanTime = General.ConvertULToTime(checkTime);
            DialogResult res = NorleVel.Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_DWELL_TIME"), spanTime.wHour, spanTime.wMinute, spanTime.wSecond, maxCheckTime, minCheckTime);
            if (res == DialogResult.OK)
            {
                //get the result
                ushort Hour = 0, Min = 0, Sec = 0;
                NorleVel.Program.TimeKeypad.GetResultTime(ref Hour, ref Min, ref Sec);
                // Converts the keypad result back to seconds: 1 h 2 min 3 s gives (1 * 60 + 2) *
                // 60 + 3 = 3723.
                int TotalSeconds = (Hour * 60 + Min) * 60 + Sec;
                // Sent on only when it differs from the stored dwell, so leaving the value
                // unchanged makes no call.
                if (TotalSeconds != (int)checkTime)
                {
                    NorleVel.Program.formCalibrator.SetSpanCheckDwell((int)Menus.CurrentContext.FunctionArea, TotalSeconds);
                }
            }
        }

        public static string GetSpanCheckDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            General.SYSTEMTIME spanTime = General.ConvertULToTime((ulong)sfd.GetSpanCheckDwell());

            // Each field is padded to two digits, so hours, minutes and seconds of 1, 2 and 3 show
            // as "01:02:03".
            return spanTime.wHour.ToString("00") + ":" + spanTime.wMinute.ToString("00") + ":" + spanTime.wSecond.ToString("00");
        }

        public static void SetSpanCheckHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            // GetUserEntry returns true only for a confirmed entry that differs from the stored
            // high value after conversion back to base units.
            if (GetUserEntry(DInstrument.Translate("ID_HIGH_VALUE"), sfd.GetSpanCheckHi(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetSpanCheckHi((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetSpanCheckHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            // Displayed in scaled units with the scaling label when scaling is on, otherwise in
            // base units.
            return CheckForScaling(ref sfd, sfd.GetSpanCheckHi());
        }

        public static void SetSpanCheckLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            if (GetUserEntry(DInstrument.Translate("ID_LOW_VALUE"), sfd.GetSpanCheckLo(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetSpanCheckLo((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        /// <summary>
        /// Shared entry helper for absolute values such as span, step and ramp limits. The keypad
        /// shows the scaled value when scaling is on and the result is converted back with
        /// ScalingReverse; true means OK was pressed and the base value changed.
        /// </summary>
        private static bool GetUserEntry(string caption, double dOldValue, ref double dNewValue)
        {
            bool bRC = false;
            // The limits are the positive and negative full scale of the current context and are
            // passed to the keypad as they are, without scaling.
            double HighLimit = Menus.CurrentContext.PositiveFS;
            double LowLimit = Menus.CurrentContext.NegativeFS;
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            double BaseValue = dOldValue;

            // convert values if scaling is active
            if (sfd.GetScalingState())
            {
                // Converts the base value into the scaled value that the user sees.
                BaseValue = sfd.ScalingCalculate(dOldValue);
            }

            DialogResult dlgResult = NorleVel.Program.NumericKeypadNew.ShowForDoubleWithLimit(caption, BaseValue, HighLimit, LowLimit);
            if (dlgResult == DialogResult.OK)
            {
                // dNewValue is written whenever OK is pressed, even if the method then returns
                // false because nothing changed.
                dNewValue = NorleVel.Program.NumericKeypadNew.GetResultDouble();

                // convert value back to base unit if scaling was active
                if (sfd.GetScalingState())
                {
                    // Reverses the scaling so the caller always receives a value in base units.
                    dNewValue = sfd.ScalingReverse(dNewValue);
                }

                // An exact double comparison: any difference, however small, counts as a change.
                if (dNewValue != dOldValue)
                {
                    bRC = true;
                }
            }

            return bRC;
        }

        public static string GetSpanCheckLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd, sfd.GetSpanCheckLo());
        }

        /// <summary>
        /// Formats an absolute value for display. A null sfd gives an empty string; the ref
        /// parameter is never reassigned here.
        /// </summary>
        public static string CheckForScaling(ref NorleVel.SourceFunctionData sfd, double dValue)
        {
            string retVal = "";
            if (sfd != null)
            {
                string ActualUnits = sfd.GetUnitsString();
                // With scaling on, both the number and its unit change: the value goes through
                // ScalingCalculate and the label replaces the units string.
                if (sfd.GetScalingState())
                {
                    dValue = sfd.ScalingCalculate(dValue);
                    ActualUnits = sfd.GetScalingLabel();
                }

                // Uses the number format of the current context, then a space and the unit, as in
                // "12.50 psi".
                retVal = dValue.ToString(Menus.CurrentContext.NumberFormat);
                retVal += " " + ActualUnits;
            }
            return retVal;
        }

        public static void SetDefStepRepeat(bool bNewState)
        {
            // With no function settings nothing is changed; otherwise formCalibrator is called
            // only when the state differs.
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

                if (bNewState != sfd.GetDefStepAutoRepeat())
                    NorleVel.Program.formCalibrator.SetDefStepAutoRepeat((int)Menus.CurrentContext.FunctionArea, bNewState);
            }
        }

        public static bool GetDefStepRepeat()
        {
            // Returns false when there are no function settings, so the menu shows the option as
            // off.
            bool bRC = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
                bRC = sfd.GetDefStepAutoRepeat();
            }
            return bRC;
        }

        public static void SetDefStepDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            // Same 1 s to 24 h keypad limits as the span check dwell.
            uint maxCheckTime = 60 * 60 * 24; // 24 hours
            uint minCheckTime = 1; // 1 seconds
            UInt32 checkTime = (uint)sfd.GetDefStepDwell();

            General.SYSTEMTIME defTime = General.ConvertULToTime(checkTime);
            DialogResult res = NorleVel.Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_DWELL_TIME"), defTime.wHour, defTime.wMinute, defTime.wSecond, maxCheckTime, minCheckTime);
            if (res == DialogResult.OK)
            {
                //get the result
                ushort Hour = 0, Min = 0, Sec = 0;
                NorleVel.Program.TimeKeypad.GetResultTime(ref Hour, ref Min, ref Sec);
                // Same hours-minutes-seconds to total seconds conversion, e.g. 0:01:30 gives 90.
                int TotalSeconds = (Hour * 60 + Min) * 60 + Sec;
                if (TotalSeconds != (int)checkTime)
                {
                    NorleVel.Program.formCalibrator.SetDefStepDwell((int)Menus.CurrentContext.FunctionArea, TotalSeconds);
                }
            }
        }

        public static string GetDefStepDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            General.SYSTEMTIME defTime = General.ConvertULToTime((ulong)sfd.GetDefStepDwell());

            // Two-digit padding of each field, as for the other dwell and travel times.
            return defTime.wHour.ToString("00") + ":" + defTime.wMinute.ToString("00") + ":" + defTime.wSecond.ToString("00");

        }

        public static void SetDefStepSize()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            double OutNewValue = 0;

            // Step sizes go through SetStepSize rather than GetUserEntry, so they use the delta
            // scaling conversion and a lower limit of zero.
            if (SetStepSize(DInstrument.Translate("ID_STEP_SIZE"), sfd.GetDefStepSize(), ref OutNewValue))
                NorleVel.Program.formCalibrator.SetDefStepSize((int)Menus.CurrentContext.FunctionArea, OutNewValue);
        }

        /// <summary>
        /// Entry helper for step sizes. Like GetUserEntry it returns true only for a confirmed,
        /// changed value, but it uses zero as the lower limit and converts back with
        /// ScalingReverseDelta.
        /// </summary>
        public static bool SetStepSize(string caption, double dOldValue, ref double dNewValue)
        {
            bool bRC = false;
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double HighLimit = Menus.CurrentContext.PositiveFS;
            // A step size cannot be entered as a negative value on the keypad.
            double LowLimit = 0;
            double BaseValue = dOldValue;

            // convert values if scaling is active
            if (sfd.GetScalingState())
            {
                // The upper limit is reduced by the scaled value of zero: with a full scale of 100
                // and ScalingCalculate(0) returning 5, the keypad allows up to 95.
                HighLimit -= sfd.ScalingCalculate(LowLimit);
                // The displayed start value uses ScalingCalculate here, while the result below is
                // converted back with ScalingReverseDelta.
                BaseValue = sfd.ScalingCalculate(BaseValue);
            }

            DialogResult dlgResult = NorleVel.Program.NumericKeypadNew.ShowForDoubleWithLimit(caption, BaseValue, HighLimit, LowLimit);
            if (dlgResult == DialogResult.OK)
            {
                dNewValue = NorleVel.Program.NumericKeypadNew.GetResultDouble();

                // convert value back to base unit if scaling was active
                if (sfd.GetScalingState())
                {
                    // Converts the entered size back to base units with the delta form of the
                    // scaling.
                    dNewValue = sfd.ScalingReverseDelta(dNewValue);
                }
                if (dNewValue != dOldValue)
                {
                    bRC = true;
                }
            }

            return bRC;
        }

        public static string GetDefStepSize()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            // Shown through GetStepSize, which uses the delta form of the scaling.
            return GetStepSize(sfd.GetDefStepSize());
        }

        public static void SetDefStepHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            if (GetUserEntry(DInstrument.Translate("ID_HIGH_VALUE"), sfd.GetDefStepHi(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetDefStepHi((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetDefStepHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd, sfd.GetDefStepHi());
        }

        public static void SetDefStepLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            if (GetUserEntry(DInstrument.Translate("ID_LOW_VALUE"), sfd.GetDefStepLo(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetDefStepLo((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetDefStepLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd, sfd.GetDefStepLo());
        }


        /// <summary>
        /// Same pattern as the defined-step repeat flag, for the percent-step process.
        /// </summary>
        public static void SetPCStepRepeat(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

                if (bNewState != sfd.GetPCStepAutoRepeat())
                    NorleVel.Program.formCalibrator.SetPCStepAutoRepeat((int)Menus.CurrentContext.FunctionArea, bNewState);
            }
        }

        /// <summary>
        /// Returns false when there are no function settings.
        /// </summary>
        public static bool GetPCStepRepeat()
        {
            bool bRC = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
                bRC = sfd.GetPCStepAutoRepeat();
            }
            return bRC;
        }

        public static void SetPCStepDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            // Same 1 s to 24 h keypad limits as the other dwell times.
            uint maxCheckTime = 60 * 60 * 24; // 24 hours
            uint minCheckTime = 1; // 1 seconds
            UInt32 checkTime = (uint)sfd.GetPCStepDwell();

            General.SYSTEMTIME defTime = General.ConvertULToTime(checkTime);
            DialogResult res = NorleVel.Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_DWELL_TIME"), defTime.wHour, defTime.wMinute, defTime.wSecond, maxCheckTime, minCheckTime);
            if (res == DialogResult.OK)
            {
                //get the result
                ushort Hour = 0, Min = 0, Sec = 0;
                NorleVel.Program.TimeKeypad.GetResultTime(ref Hour, ref Min, ref Sec);
                // Hours, minutes and seconds are converted to total seconds before comparing with
                // the stored value.
                int TotalSeconds = (Hour * 60 + Min) * 60 + Sec;
                if (TotalSeconds != (int)checkTime)
                {
                    NorleVel.Program.formCalibrator.SetPCStepDwell((int)Menus.CurrentContext.FunctionArea, TotalSeconds);
                }
            }
        }

        public static string GetPCStepDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            General.SYSTEMTIME defTime = General.ConvertULToTime((ulong)sfd.GetPCStepDwell());

            return defTime.wHour.ToString("00") + ":" + defTime.wMinute.ToString("00") + ":" + defTime.wSecond.ToString("00");

        }

        public static void SetPCStepSize()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            // The percent step size is entered as 0 to 100 and is neither scaled nor converted.
            double HighLimit = 100;
            double LowLimit = 0;
            DialogResult dlgResult = NorleVel.Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_STEP_SIZE"), sfd.GetPCStepSize(), HighLimit, LowLimit);
            if (dlgResult == DialogResult.OK)
            {
                double OutNewValue = NorleVel.Program.NumericKeypadNew.GetResultDouble();
                // Compared with the stored size so that an unchanged value causes no call.
                if (OutNewValue != sfd.GetPCStepSize())
                {
                    NorleVel.Program.formCalibrator.SetPCStepSize((int)Menus.CurrentContext.FunctionArea, OutNewValue);
                }
            }
        }

        public static string GetPCStepSize()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            // Shown with the context number format and a percent sign, never with the scaling
            // label.
            return sfd.GetPCStepSize().ToString(Menus.CurrentContext.NumberFormat) + " %";
        }

        public static void SetPCStepHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            // High and low limits of the percent step are absolute values and go through
            // GetUserEntry.
            if (GetUserEntry(DInstrument.Translate("ID_HIGH_VALUE"), sfd.GetPCStepHi(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetPCStepHi((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetPCStepHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd,sfd.GetPCStepHi());
        }

        public static void SetPCStepLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            if (GetUserEntry(DInstrument.Translate("ID_LOW_VALUE"), sfd.GetPCStepLo(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetPCStepLo((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetPCStepLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd,sfd.GetPCStepLo());
        }

        public static void SetNudgeStepSize()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            double OutNewValue = 0;
            // The nudge value is a step size too, so it shares SetStepSize's zero lower limit and
            // delta conversion.
            if (SetStepSize(DInstrument.Translate("ID_NUDGE_VALUE"), sfd.GetNudgeValue(), ref OutNewValue))
                NorleVel.Program.formCalibrator.SetNudgeValue((int)Menus.CurrentContext.FunctionArea, OutNewValue);
        }

        public static string GetNudgeStepSize()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return GetStepSize(sfd.GetNudgeValue());
        }

        /// <summary>
        /// Formats a step size for display: null settings give an empty string; with scaling on the
        /// value goes through ScalingCalculateDelta and the scaling label is shown.
        /// </summary>
        public static string GetStepSize(double dBaseValue)
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            string sRC = "";
            if (sfd != null)
            {
                string ActualUnits = sfd.GetUnitsString();
                double ActualValue = dBaseValue;
                if (sfd.GetScalingState())
                {
                    // Uses the delta conversion, which SetStepSize reverses with
                    // ScalingReverseDelta when a new size is entered.
                    ActualValue = sfd.ScalingCalculateDelta(ActualValue);
                    ActualUnits = sfd.GetScalingLabel();
                }
                // Same number format and "value unit" layout as CheckForScaling.
                sRC = ActualValue.ToString(Menus.CurrentContext.NumberFormat);
                sRC += " " + ActualUnits;
            }
            return sRC;
        }

        public static void SetRampLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            // Ramp limits are absolute values and share GetUserEntry's full-scale limits and
            // scaling.
            if (GetUserEntry(DInstrument.Translate("ID_LOW_VALUE"), sfd.GetRampLo(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetRampLo((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetRampLow()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd, sfd.GetRampLo());
        }

        public static void SetRampHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            double OutNewValue = 0;
            if (GetUserEntry(DInstrument.Translate("ID_HIGH_VALUE"), sfd.GetRampHi(), ref OutNewValue))
            {
                NorleVel.Program.formCalibrator.SetRampHi((int)Menus.CurrentContext.FunctionArea, OutNewValue);
            }
        }

        public static string GetRampHigh()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            return CheckForScaling(ref sfd, sfd.GetRampHi());
        }

        public static void SetRampTravel()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            // The ramp travel time has the same 1 s to 24 h limits as the dwell times.
            uint maxCheckTime = 60 * 60 * 24; // 24 hours
            uint minCheckTime = 1; // 1 seconds
            UInt32 checkTime = (uint)sfd.GetRampTravel();

            General.SYSTEMTIME travelTime = General.ConvertULToTime(checkTime);
            DialogResult res = NorleVel.Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_TRAVEL_TIME"), travelTime.wHour, travelTime.wMinute, travelTime.wSecond, maxCheckTime, minCheckTime);
            if (res == DialogResult.OK)
            {
                //get the result
                ushort Hour = 0, Min = 0, Sec = 0;
                NorleVel.Program.TimeKeypad.GetResultTime(ref Hour, ref Min, ref Sec);
                // Converted to total seconds: 0:10:00 gives 600, which is sent only if it differs
                // from the stored travel time.
                int TotalSeconds = (Hour * 60 + Min) * 60 + Sec;
                if (TotalSeconds != (int)checkTime)
                {
                    NorleVel.Program.formCalibrator.SetRampTravel((int)Menus.CurrentContext.FunctionArea, TotalSeconds);
                }
            }
        }

        public static string GetRampTravel()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            General.SYSTEMTIME travelTime = General.ConvertULToTime((ulong)sfd.GetRampTravel());

            // Formatted as two-digit hours, minutes and seconds, like the dwell times.
            return travelTime.wHour.ToString("00") + ":" + travelTime.wMinute.ToString("00") + ":" + travelTime.wSecond.ToString("00");
        }

        public static void SetRampDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

            uint maxCheckTime = 60 * 60 * 24; // 24 hours
            uint minCheckTime = 1; // 1 seconds
            // The ramp dwell is edited in the same way as the travel time, but under the dwell
            // caption.
            UInt32 checkTime = (uint)sfd.GetRampDwell();

            General.SYSTEMTIME dwellTime = General.ConvertULToTime(checkTime);
            DialogResult res = NorleVel.Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_DWELL_TIME"), dwellTime.wHour, dwellTime.wMinute, dwellTime.wSecond, maxCheckTime, minCheckTime);
            if (res == DialogResult.OK)
            {
                //get the result
                ushort Hour = 0, Min = 0, Sec = 0;
                NorleVel.Program.TimeKeypad.GetResultTime(ref Hour, ref Min, ref Sec);
                int TotalSeconds = (Hour * 60 + Min) * 60 + Sec;
                if (TotalSeconds != (int)checkTime)
                {
                    NorleVel.Program.formCalibrator.SetRampDwell((int)Menus.CurrentContext.FunctionArea, TotalSeconds);
                }
            }
        }

        public static string GetRampDwell()
        {
            NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
            General.SYSTEMTIME dwellTime = General.ConvertULToTime((ulong)sfd.GetRampDwell());

            return dwellTime.wHour.ToString("00") + ":" + dwellTime.wMinute.ToString("00") + ":" + dwellTime.wSecond.ToString("00");
        }

        /// <summary>
        /// Same null guard and change check as the other repeat flags.
        /// </summary>
        public static void SetRampRepeat(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;

                if (bNewState != sfd.GetRampAutoRepeat())
                    NorleVel.Program.formCalibrator.SetRampAutoRepeat((int)Menus.CurrentContext.FunctionArea, bNewState);
            }
        }

        /// <summary>
        /// Returns false when there are no function settings.
        /// </summary>
        public static bool GetRampRepeat()
        {
            bool bRC = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.SourceFunctionData sfd = (NorleVel.SourceFunctionData)Menus.CurrentContext.FunctionSettings;
                bRC = sfd.GetRampAutoRepeat();
            }
            return bRC;
        }

        public static void SetTareState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                // Tare belongs to a measuring function, so FunctionSettings is cast to
                // MeasureFunctionData here instead of SourceFunctionData.
                NorleVel.MeasureFunctionData mfd = (NorleVel.MeasureFunctionData)Menus.CurrentContext.FunctionSettings;

                if (bNewState != mfd.GetTareState())
                    NorleVel.Program.formCalibrator.SetTareState((int)Menus.CurrentContext.FunctionArea, bNewState);
            }
        }

        public static bool GetTareState()
        {
            // Returns false when there are no function settings; otherwise the measuring
            // function's tare state.
            bool bRC = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                NorleVel.MeasureFunctionData mfd = (NorleVel.MeasureFunctionData)Menus.CurrentContext.FunctionSettings;
                bRC = mfd.GetTareState();
            }
            return bRC;
        }
    }
}
