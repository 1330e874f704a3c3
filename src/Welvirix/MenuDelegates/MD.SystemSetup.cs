/*
 * Menu callbacks for the system setup screens. They edit and check five text entries, page through
 * and set the area of use, and pick the USB client port mode. They also read loop power and
 * channel voltage choices, report versions and the serial number, and turn battery data into
 * display strings or a text report. They also read and clear start-up warnings. Most of this state
 * lives in shared static fields: m_TextEntryEntries, nextArea and RegionStringArray, plus the
 * battery structures on NorleVel.Program. Those battery structures must be filled by
 * SetStandardBatteryStatus and SetExtendedBatteryStatus before the matching getters can show
 * current values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Welvirix.UI.Forms;
using NorleVel;
using System.Drawing;
using Image = System.Drawing.Image;
using ToolHelp;

namespace Welvirix.MenuDelegates
{
    public static partial class MD
    {

        /// <summary>
        /// Lets the user edit the text entry at the given index and stores the new text only when
        /// SetTextField returns true and the value passes the range check for that index. Indices 0
        /// and 1 take any text; indices 2 to 4 must parse as numbers within fixed bands. An index
        /// at or past the list count returns at once without change.
        /// </summary>
        private static void EditTextEntry(int index)
        {
            if (index >= m_TextEntryEntries.Count)
            {
                return;
            }

            // Any exception inside the switch is swallowed, so the entry keeps its old text. This
            // covers text that float.Parse cannot read.
            try
            {

                // The current entry is both the starting text and the ref target, so after the
                // call input holds the edited text. It is written back only on success.
                string input = m_TextEntryEntries[index];
                float result = 0.0f;

                switch (index)
                {
                    case 0:
                    case 1:
                        // Indices 0 and 1 pass 32 to SetTextField where the numeric entries pass
                        // 10. The text is stored without any further check.
                        if (GFormCalibrator.SetTextField(input, ref input, 32, false))
                        {
                            m_TextEntryEntries[index] = input;
                        }
                        break;
                    case 2:
                        if (GFormCalibrator.SetTextField(input, ref input, 10, false))
                        {
                            // float.Parse uses the current culture. Text such as "abc" throws a
                            // FormatException, the catch below swallows it, and the stored entry
                            // is left unchanged.
                            result = float.Parse(input);

                            //check that the value is within the range allowed by the instrument
                            string units = m_TextEntryUnits[0];
                            // The accepted band depends on the unit text in the first units slot.
                            // The Celsius band -100 to 100 and the Fahrenheit band -148 to 212 are
                            // the same span, because -100 * 9/5 + 32 = -148 and 100 * 9/5 + 32 =
                            // 212.
                            if(units == "\xB0" + "C")
                            {
                                // Both bounds are inclusive. Entering 100 with the Celsius unit is
                                // stored, while 100.1 is dropped and the old value stays.
                                if (result >= -100.0 && result <= 100.0)
                                {
                                    m_TextEntryEntries[index] = input;
                                }
                            }
                            else if (units == "\xB0" + "F")
                            {
                                if (result >= -148.0 && result <= 212.0)
                                {
                                    m_TextEntryEntries[index] = input;
                                }
                            }
                            else
                            {
                                //this should not happen, but we will check the range in a common unit - degrees F
                                if (result >= -148.0 && result <= 212.0)
                                {
                                    m_TextEntryEntries[index] = input;
                                }
                            }

                        }

                        break;
                    case 3:
                        if (GFormCalibrator.SetTextField(input, ref input, 10, false))
                        {
                            result = float.Parse(input);

                            // Three separate inclusive bands are accepted, and a value outside all
                            // of them is dropped without notice. For example, 1013 and 30 are
                            // stored, but 20 (between 18 and 23) and 500 are rejected.
                            if ((result >= 800.0 && result <= 1200.0) || (result >= 23.0 && result <= 36.0) || (result >= 11.0 && result <= 18.0))
                            {
                                m_TextEntryEntries[index] = input;
                            }
                        }
                        break;
                    case 4:
                        if (GFormCalibrator.SetTextField(input, ref input, 10, false))
                        {
                            result = float.Parse(input);

                            // Only an upper bound is checked. 100 is stored and 100.5 is rejected,
                            // while a negative value such as -5 passes.
                            if (result <= 100.0)
                            {
                                m_TextEntryEntries[index] = input;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the stored text for the index, or an empty string when the index is at or past
        /// the end of the list.
        /// </summary>
        public static string GettextEntry(int index)
        {
            if (index >= m_TextEntryEntries.Count)
            {
                return string.Empty;
            }
            return m_TextEntryEntries[index];
        }

        /// <summary>
        /// Each Ch1 to Ch5 set and get pair below fixes the index, 0 to 4, so the menu can bind to
        /// a parameterless callback.
        /// </summary>
        public static void TextEntryCh1SetDel()
        {
            EditTextEntry(0);
        }

        public static string TextEntryCh1GetDel()
        {
            return GettextEntry(0);
        }

        public static void TextEntryCh2SetDel()
        {
            EditTextEntry(1);
        }

        public static string TextEntryCh2GetDel()
        {
            return GettextEntry(1);
        }
        
        public static void TextEntryCh3SetDel()
        {
            EditTextEntry(2);
        }

        public static string TextEntryCh3GetDel()
        {
            return GettextEntry(2);
        }

        public static void TextEntryCh4SetDel()
        {
            EditTextEntry(3);
        }

        public static string TextEntryCh4GetDel()
        {
            return GettextEntry(3);
        }
        public static void TextEntryCh5SetDel()
        {
            EditTextEntry(4);
        }

        public static string TextEntryCh5GetDel()
        {
            return GettextEntry(4);
        }

        /// <summary>
        /// Page size for the area-of-use list. GetAreaOfUseArray returns at most this many names
        /// per call.
        /// </summary>
        public static int NumberAreasPerPage
        {
            get { return numberAreasPerPage; }
        }

        /// <summary>
        /// Position in the area list where the next page starts. GetAreaOfUseArray advances it, and
        /// chooseAreaOfUse resets it to 0.
        /// </summary>
        public static int NextArea
        {
            get { return nextArea; }
            set { nextArea = value; }
        }

        /// <summary>
        /// The area enum value read from the instrument is cast to int and used as an index into
        /// RegionStringArray. That array therefore has to follow the enum's order.
        /// </summary>
        public static string GetAreaOfUse()
        {
            E_AREA_OF_USE area = NorleVel.Program.Instrument.GetAreaOfUse();
            return RegionStringArray[(int)area];
        }

        /// <summary>
        /// Builds the five translated area names and returns the next page of them, starting at
        /// nextArea, and moves nextArea past what it returned.
        /// </summary>
        public static string[] GetAreaOfUseArray()
        {
            int index = 0;
            List<string> entryText = new List<string>();
            List<string> Buffer = new List<string>();
  
            entryText.Add(DInstrument.Translate("ID_EUROPE"));
            entryText.Add(DInstrument.Translate("ID_NORTH_AMERICA"));
            entryText.Add(DInstrument.Translate("ID_JAPAN"));
            entryText.Add(DInstrument.Translate("ID_ASIA"));
            entryText.Add(DInstrument.Translate("ID_OTHER"));

            // NextArea and nextArea read the same field. With a page size of 3, the first call
            // returns entries 0 to 2 and leaves nextArea at 3. The second returns entries 3 and 4
            // and leaves it at 5, and any later call returns an empty array until the position is
            // reset.
            while (NextArea < entryText.Count && index < numberAreasPerPage)
            {
                Buffer.Add(entryText[nextArea]);
                index++;
                nextArea++;
            }

            return Buffer.ToArray();
        }

        /// <summary>
        /// Starts the area picker from the first page. Resetting nextArea must come before
        /// GetAreaOfUseArray, or a picker reopened after paging would start partway through the
        /// list. The current area is passed as the preselected value and SetAreaOfUse as the
        /// selection callback.
        /// </summary>
        public static void chooseAreaOfUse()
        {
            nextArea = 0;

            string currentLanguage = GetAreaOfUse();
            string[] Buffer = GetAreaOfUseArray();

            NorleVel.Program.navigationGetTop().setupButtonsForAreas();
            NorleVel.Program.navigationGetTop().getVal("", currentLanguage, Buffer, SetAreaOfUse);
        }

        /// <summary>
        /// Shows the following page without resetting nextArea, so it relies on chooseAreaOfUse or
        /// an earlier page having set the position. The title and the trailing true flag differ
        /// from the first-page call.
        /// </summary>
        public static void showNextAreas()
        {
            string currentLanguage = GetAreaOfUse();
            string[] Buffer = GetAreaOfUseArray();

            NorleVel.Program.navigationGetTop().getVal("ID_LANGUAGE", currentLanguage, Buffer, SetAreaOfUse, true);
        }

        /// <summary>
        /// Maps the chosen display string back to an area by its position in RegionStringArray and
        /// casts that position to the area enum. Because the match is exact text, the translated
        /// names offered by GetAreaOfUseArray must equal the strings in RegionStringArray.
        /// </summary>
        public static void SetAreaOfUse(string SelectedString)
        {
            int currentSetting = (int)NorleVel.Program.Instrument.GetAreaOfUse();
            int index = -1;
            for (int i = 0; i < RegionStringArray.Length; i++)
            {
                if (RegionStringArray[i] == SelectedString)
                {
                    index = i;
                    break;
                }
            }

            // Choosing the area already set skips the save and the reload, and only returns to the
            // first page.
            if (index != currentSetting)
            {
                // The new area is set in memory and then written to file before the dependent
                // settings are updated, so UpdateAreaOfUseSettings sees the new value. The menus
                // are reloaded after that, and the views are refreshed last so they pick up the
                // reloaded menu text.
                NorleVel.Program.Instrument.SetAreaOfUse((E_AREA_OF_USE)index);
                NorleVel.Program.Instrument.AreaOfUse_WriteToFile();
                //need to update powersettings and settings when area of use changes
                UpdateAreaOfUseSettings();

                //reload of menu required to make area of use change
                Menus.Reload();

                // refresh display. Must use the call below to properly change to new Language
                NorleVel.Program.formCalibrator.refreshLanguageOnViews();
            }
            // Runs whether or not the area changed, so the picker always closes back to the first
            // page.
            NorleVel.Program.navigationGetTop().showFirstPage();
        }

        public static void SetAreaOfUse()
        {
        }
 
        /// <summary>
        /// Returns the display names for the USB client modes. The position of each name is the
        /// mode number used by GetUsbClientUsage and SetUsbClientUsage. The third name is offered
        /// only while AppProcess.ExplorerRunning() is true, so mode 2 has a name only in that case.
        /// </summary>
        public static string[] GetUSBClientUsageStringArray()
        {
            if (AppProcess.ExplorerRunning())
            {
                string[] array = new string[]
                {
                    DInstrument.Translate("ID_STORAGE_DEVICE"),
                    DInstrument.Translate("ID_SERIAL_COMMS"),
                    DInstrument.Translate("ID_ACTIVESYNC")
                };
                return array;
            }

            string[] array2 = new string[]
            {
                DInstrument.Translate("ID_STORAGE_DEVICE"),
                DInstrument.Translate("ID_SERIAL_COMMS")
            };
            return array2;
        }

        /// <summary>
        /// Turns the stored port mode into its display name. A mode outside the array, such as 2
        /// when only two names are offered, throws IndexOutOfRangeException and comes back as an
        /// empty string.
        /// </summary>
        public static string GetUsbClientUsage()
        {
            int value = NorleVel.Program.Instrument.GetUSBClientPortMode();

            try
            {
                string[] ssa = GetUSBClientUsageStringArray();
                return ssa[value];
            }
            catch (Exception)
            {
                return ("");
            }
        }


        /// <summary>
        /// Opens a picker listing the USB modes with the current one preselected. The chosen text
        /// goes to SetUsbClientUsage.
        /// </summary>
        public static void chooseUsbClientUsage()
        {
            string currentModel = GetUsbClientUsage();

            NorleVel.Program.navigationGetTop().getVal("", currentModel, GetUSBClientUsageStringArray(), SetUsbClientUsage);
        }


        /// <summary>
        /// Stores the position of the chosen name as the new port mode, and only when it differs
        /// from the current name. A string that matches no entry leaves the mode unchanged. The
        /// first page is shown either way.
        /// </summary>
        public static void SetUsbClientUsage(string SelectedString)
        {
            string currentModel = GetUsbClientUsage();

            if (currentModel != SelectedString)		//change only if different
            {
                string[] ssa = GetUSBClientUsageStringArray();
                for (int i = 0; i < ssa.Length; i++)
                {
                    if (SelectedString == ssa[i])
                    {
                        NorleVel.Program.Instrument.SetUSBClientPortMode(i);
                        break;
                    }
                }
            }
            NorleVel.Program.navigationGetTop().showFirstPage();
        }



        /// <summary>
        /// Thin pass-through to the instrument's user function for the internal loop power setting.
        /// </summary>
        public static bool GetInternalLoopPowerState()
        {
            return NorleVel.Program.Instrument.UserFunction.GetInternalLoopPowerSetting();
        }

        public static void SetInternalLoopPowerState(bool bNewState)
        {
            NorleVel.Program.Instrument.UserFunction.SetInternalLoopPowerState(bNewState);
        }

        /// <summary>
        /// The loop selection value is cast to int and used as an index into the array from
        /// GetCH2VoltsSelectionArray. The string is returned as stored, without the language lookup
        /// done for channel 1, and an out-of-range selection throws here.
        /// </summary>
        public static string GetLoopPowerSelectionString()
        {
            string[] sa = NorleVel.FunctionData.GetCH2VoltsSelectionArray();
            return sa[(int)NorleVel.Program.Instrument.UserFunction.GetLoopSelection()];
        }
	
        /// <summary>
        /// The stored channel 1 selection indexes the channel 1 array, and the entry found is
        /// passed through GetLanguageString before it is returned.
        /// </summary>
        public static string GetCH1VoltsSelectionString()
        {
            int iCH1VSelection = NorleVel.Program.Instrument.UserFunction.GetCH1VoltsSourceSelection();
            string[] sa = NorleVel.FunctionData.GetCH1VoltsSelectionArray();
            return DInstrument.GetLanguageString(sa[iCH1VSelection]);
        }

        public static void SetCH1VSourceSelection(int iValue)
        {
            NorleVel.Program.Instrument.UserFunction.SetCh1VoltsSourceSelection(iValue);
        }


        /// <summary>
        /// The three build getters below only forward to the version helpers, so each menu item can
        /// bind to its own name.
        /// </summary>
        public static string GetSoftwareBuild()
        {
            return GetApplicationVersioNo();
        }

        public static string GetOsBuild()
        {
            return GetPlatformVersionNo();
        }

        public static string GetBooterBuild()
        {
            return GetBooterVersionNo();
        }

        public static string GetInstrumentSerialNo()
        {
            return NorleVel.Program.Instrument.GetSerialNumber().ToString();
        }

        /// <summary>
        /// Shows an OK-only information dialog. InstallWithOS passes string IDs for both the
        /// caption and the message.
        /// </summary>
        private static void ShowMessageBox(string caption, string message)
        {
            GMessageBox.ShowDialog(caption, message, GMessageBoxButtons.OK, GMessageBoxIcon.Information);
        }

        public static void InstallWithOS()
        {
            ShowMessageBox("ID_BOOT_LOADER", "ID_UPGRADE_WITH_OS");
        }

        /// <summary>
        /// Opens the numeric keypad with the current serial number and writes a new one only on OK
        /// and when the value differs. Convert.ToUInt32 throws OverflowException if the stored
        /// serial is negative, and nothing here catches it.
        /// </summary>
        public static void SetInstrumentSerialNo()
        {
            int iOldSerial = NorleVel.Program.Instrument.GetSerialNumber();

            if (NorleVel.Program.NumericKeypadNew.ShowForUInt(DInstrument.Translate("ID_SERIAL_NUMBER"), Convert.ToUInt32(iOldSerial)) == DialogResult.OK)
            {
                // The keypad result is read as UInt32 and cast to int for storage.
                int iNewSerial = (int)NorleVel.Program.NumericKeypadNew.GetResultUInt32();

                if (iNewSerial != iOldSerial)
                {
                    // update the serial number
                    NorleVel.Program.Instrument.SetSerialNumber(iNewSerial);
                }
            }
        }


        /// <summary>
        /// Reads the battery state directly through the native call instead of using the cached
        /// Program.batteryStatus. Only the percentage is used, and it is returned with a space
        /// before the percent sign.
        /// </summary>
        public static string GetBatteryLevel()
        {
            int iPercent=0, iSource=255;
            bool bChargingState=false;
            int uptTime=0;

            DLL.AmcGetBatteryState(ref iPercent, ref bChargingState, ref iSource, ref uptTime);

            return (iPercent).ToString() + " %";
        }

        /// <summary>
        /// Fills the shared Program.batteryStatus in place through a ref argument. The standard
        /// battery getters below read only that cached structure, so they show whatever the last
        /// call here left.
        /// </summary>
        public static void SetStandardBatteryStatus()
        {
            DLL.AmcGetStandardBatteryStatus(ref NorleVel.Program.batteryStatus);
        }

        /// <summary>
        /// Fills both Program.powerIOStatus and Program.batteryStatusExtended in place. The IO
        /// signal getter and every extended battery getter read these cached values.
        /// </summary>
        public static void SetExtendedBatteryStatus()
        {
            DLL.AmcGetExtendedBatteryStatus(ref NorleVel.Program.powerIOStatus, ref NorleVel.Program.batteryStatusExtended);
        }

        public static string GetBatteryVoltage()
        {
            // The stored voltage is in millivolts and is divided by 1000 to give volts. For
            // example, 3712 becomes "3.712V", with the decimal separator taken from the current
            // culture.
            return (((double)NorleVel.Program.batteryStatus.BatteryVoltage) / 1000.0).ToString() + "V";
        }

        public static string GetBatteryChemistry()
        {
            E_BATTERY_FLAG batFlag = (E_BATTERY_FLAG)NorleVel.Program.batteryStatus.BatteryFlag;
            string s = "";

            // An unknown flag or a set no-battery bit reports no battery before the chemistry is
            // looked at. Any chemistry other than alkaline or lithium-ion reports the error text.
            if ((batFlag == E_BATTERY_FLAG.BATTERY_UNKNOWN) || ((batFlag & E_BATTERY_FLAG.BATTERY_NO_BATTERY) == E_BATTERY_FLAG.BATTERY_NO_BATTERY))
            {
                s = DInstrument.GetLanguageString("ID_NO_BATTERY");
            }
            else
            {
                switch ((E_BATTERY_CHEMISTRY)NorleVel.Program.batteryStatus.BatteryChemistry)
                {
                    case E_BATTERY_CHEMISTRY.BATTERY_CHEM_ALKALINE:
                        s = DInstrument.GetLanguageString("ID_ALKALINE");
                        break;
                    case E_BATTERY_CHEMISTRY.BATTERY_CHEM_LION:
                        s = DInstrument.GetLanguageString("ID_LITHIUM_ION");
                        break;
                    default:
                        s = DInstrument.GetLanguageString("ID_ERROR");
                        break;
                }
            }
            return s;
        }

        /// <summary>
        /// Joins the translated names of the set status bits with slashes, always in the order
        /// charging, high, low, critical. Charging and high both set give the charging text, a
        /// slash, then the high text. A known flag with none of these bits gives an empty string.
        /// </summary>
        public static string GetBatteryFlag()
        {
            E_BATTERY_FLAG batFlag = (E_BATTERY_FLAG)NorleVel.Program.batteryStatus.BatteryFlag;
            string s = "";

            if ((batFlag == E_BATTERY_FLAG.BATTERY_UNKNOWN) || ((batFlag & E_BATTERY_FLAG.BATTERY_NO_BATTERY) > 0))
            {
                s = DInstrument.GetLanguageString("ID_NO_BATTERY");
            }
            else
            {
                if ((batFlag & E_BATTERY_FLAG.BATTERY_CHARGING) > 0)
                {
                    s = DInstrument.GetLanguageString("ID_CHARGING");
                }
                if ((batFlag & E_BATTERY_FLAG.BATTERY_HIGH) > 0)
                {
                    if (s != "")
                    {
                        s += "/";
                    }
                    s += DInstrument.GetLanguageString("ID_HIGH");
                }
                if ((batFlag & E_BATTERY_FLAG.BATTERY_LOW) > 0)
                {
                    if (s != "")
                    {
                        s += "/";
                    }
                    s += DInstrument.GetLanguageString("ID_LOW");
                }
                if ((batFlag & E_BATTERY_FLAG.BATTERY_CRITICAL) > 0)
                {
                    if (s != "")
                    {
                        s += "/";
                    }
                    s += DInstrument.GetLanguageString("ID_CRITICAL");
                }
            }
            return s;
        }

        public static string GetBatteryLifePercent()
        {
            // A value of 255 is treated as no battery. Any other value is shown as a number with a
            // percent sign.
            if (NorleVel.Program.batteryStatus.BatteryLifePercent == 255)
            {
                return DInstrument.GetLanguageString("ID_NO_BATTERY");
            }
            else
            {
                return (NorleVel.Program.batteryStatus.BatteryLifePercent).ToString() + "%";
            }
        }

        /// <summary>
        /// Lists the valid power inputs from the cached powerIOStatus bits as DC, BATT and USB,
        /// joined by slashes in that order. No bits set gives an empty string.
        /// </summary>
        public static string GetIOSignalStatus()
        {
            E_POWER_IO_STATUS ioStatus = (E_POWER_IO_STATUS) NorleVel.Program.powerIOStatus;
            string s = "";

            if ((ioStatus & E_POWER_IO_STATUS.IS_DC_VALID) > 0)
            {
                s += "DC";
            }

            if ((ioStatus & E_POWER_IO_STATUS.IS_BATT_VALID) > 0)
            {
                if (s.Length > 0)
                {
                    s += "/";
                }
                s += "BATT";
            }

            if ((ioStatus & E_POWER_IO_STATUS.IS_USB_VALID) > 0)
            {
                if (s.Length > 0)
                {
                    s += "/";
                }
                s += "USB";
            }

            return s;
        }

        public static string GetBatteryControlStatus()
        {
            // Formats as four uppercase hex digits with leading zeros, so 0x1A is shown as
            // "0x001A". The other hex getters below use the same format.
            return "0x" + NorleVel.Program.batteryStatusExtended.wControlStatus.ToString("X4");
        }

        public static string GetBatteryDeviceType()
        {
            return "0x" + NorleVel.Program.batteryStatusExtended.wDeviceType.ToString("X4");
        }

        public static string GetBatteryFWVersion()
        {
            return "0x" + NorleVel.Program.batteryStatusExtended.wFWVersion.ToString("X4");
        }

        public static string GetBatteryHWVersion()
        {
            return "0x" + NorleVel.Program.batteryStatusExtended.wHWVersion.ToString("X4");
        }

        /// <summary>
        /// Each getter from here down formats one cached extended field and adds a unit label. The
        /// raw number is not scaled, so the label describes the units the field already holds.
        /// </summary>
        public static string GetBatteryAtRate()
        {
            return NorleVel.Program.batteryStatusExtended.iAtRate.ToString() + "mA";
        }

        public static string GetBatteryUnfilteredSOC()
        {
            return NorleVel.Program.batteryStatusExtended.wUnfilteredSOC.ToString() + "%";
        }

        public static string GetBatteryTemperature()
        {
            // The value is shown in tenths of a kelvin as stored. For example, 2981 reads "2981 x
            // 0.1K", which is 298.1 K.
            return NorleVel.Program.batteryStatusExtended.wTemperature.ToString() + " x 0.1K";
        }

        public static string GetBatteryVoltageEx()
        {
            return NorleVel.Program.batteryStatusExtended.wVoltage.ToString() + "mV";
        }

        public static string GetBatteryFlags()
        {
            return "0x" + NorleVel.Program.batteryStatusExtended.wFlags.ToString("X4");
        }

        public static string GetBatteryNomAvailableCapacity()
        {
            return NorleVel.Program.batteryStatusExtended.wNomAvailableCapacity.ToString() + "mAh";
        }

        public static string GetBatteryFullAvailableCapacity()
        {
            return NorleVel.Program.batteryStatusExtended.wFullAvailableCapacity.ToString() + "mAh";
        }

        public static string GetBatteryRemainingCapacity()
        {
            return NorleVel.Program.batteryStatusExtended.wRemainingCapacity.ToString() + "mAh";
        }

        public static string GetBatteryFullChargeCapacity()
        {
            return NorleVel.Program.batteryStatusExtended.wFullChargeCapacity.ToString() + "mAh";
        }

        public static string GetBatteryAverageCurrent()
        {
            return NorleVel.Program.batteryStatusExtended.iAverageCurrent.ToString() + "mA";
        }

        public static string GetBatteryTimeToEmpty()
        {
            return NorleVel.Program.batteryStatusExtended.wTimeToEmpty.ToString() + " mins";
        }

        public static string GetBatteryFilteredFCC()
        {
            return NorleVel.Program.batteryStatusExtended.wFilteredFCC.ToString() + "mAh";
        }

        public static string GetBatteryStandbyCurrent()
        {
            return NorleVel.Program.batteryStatusExtended.iStandbyCurrent.ToString() + "mA";
        }

        public static string GetBatteryUnfilteredFCC()
        {
            return NorleVel.Program.batteryStatusExtended.wUnfilteredFCC.ToString() + "mAh";
        }

        public static string GetBatteryMaxLoadCurrent()
        {
            return NorleVel.Program.batteryStatusExtended.iMaxLoadCurrent.ToString() + "mA";
        }

        public static string GetBatteryUnfilteredRM()
        {
            return NorleVel.Program.batteryStatusExtended.wUnfilteredRM.ToString() + "mAh";
        }

        public static string GetBatteryFilteredRM()
        {
            return NorleVel.Program.batteryStatusExtended.wFilteredRM.ToString() + "mAh";
        }

        public static string GetBatteryAveragePower()
        {
            return NorleVel.Program.batteryStatusExtended.iAveragePower.ToString() + "mW";
        }

        public static string GetBatteryInternalTemperature()
        {
            return NorleVel.Program.batteryStatusExtended.wInternalTemperature.ToString() + " x 0.1K";
        }

        public static string GetBatteryCycleCount()
        {
            return NorleVel.Program.batteryStatusExtended.wCycleCount.ToString();
        }

        public static string GetBatteryStateOfCharge()
        {
            return NorleVel.Program.batteryStatusExtended.wStateOfCharge.ToString() + "%";
        }

        public static string GetBatteryStateOfHealth()
        {
            return NorleVel.Program.batteryStatusExtended.wStateOfHealth.ToString() + "%";
        }

        public static string GetBatteryPassedCharge()
        {
            return NorleVel.Program.batteryStatusExtended.iPassedCharge.ToString() + "mAh";
        }

        public static string GetBatteryDOD0()
        {
            return "0x" + NorleVel.Program.batteryStatusExtended.wDOD0.ToString("X4");
        }

        public static string GetBatterySelfDischargeCurrent()
        {
            return NorleVel.Program.batteryStatusExtended.iSelfDischargeCurrent.ToString() + "mA";
        }


        /// <summary>
        /// Writes a plain-text battery report to the fixed path \Hard Disk\BatteryStatus.txt,
        /// replacing any earlier file. Any failure while opening or writing shows an error dialog
        /// instead of throwing.
        /// </summary>
        public static void SaveRechargeableToUSB()
        {
            // read standard battery data again in case anything changed
            SetStandardBatteryStatus();

            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter("\\Hard Disk\\BatteryStatus.txt"))
                {
                    file.WriteLine("Battery test written from Application");
                    file.WriteLine();
                    file.WriteLine();
                    file.WriteLine("-----Get IO signal status-----------------------------------------------------");
                    // A set bit in powerIOStatus is written as active and a clear bit as inactive,
                    // using the low/high wording in the labels.
                    file.WriteLine("DC In Valid:    " + (((NorleVel.Program.powerIOStatus & (int)E_POWER_IO_STATUS.IS_DC_VALID) > 0) ? "Active(low)" : "Inactive(High)"));
                    file.WriteLine("Batt In Valid:  " + (((NorleVel.Program.powerIOStatus & (int)E_POWER_IO_STATUS.IS_BATT_VALID) > 0) ? "Active(low)" : "Inactive(High)"));
                    file.WriteLine("USB In Valid:   " + (((NorleVel.Program.powerIOStatus & (int)E_POWER_IO_STATUS.IS_USB_VALID) > 0) ? "Active(low)" : "Inactive(High)"));
                    file.WriteLine();
                    file.WriteLine();
                    file.WriteLine("-----Read standard battery status---------------------------------------------");
                    file.WriteLine("Standard Battery Status:");
                    file.WriteLine("ACLineStatus         " + NorleVel.Program.batteryStatus.GetACLineStatus());
                    file.WriteLine("BatteryChemistry     " + NorleVel.Program.batteryStatus.GetBatteryChemistry());

                    string s;

                    // An unknown flag string is written alone. Otherwise each flag helper that
                    // returns a non-empty string gets its own BatteryFlag line, so several such
                    // lines may appear.
                    if ((s = NorleVel.Program.batteryStatus.GetBatteryFlagUnknown()) != "")
                    {
                        file.WriteLine("BatteryFlag          " + s);
                    }
                    else
                    {
                        if ((s = NorleVel.Program.batteryStatus.GetBatteryFlagHigh()) != "")
                        {
                            file.WriteLine("BatteryFlag          " + s);
                        }
                        if ((s = NorleVel.Program.batteryStatus.GetBatteryFlagLow()) != "")
                        {
                            file.WriteLine("BatteryFlag          " + s);
                        }
                        if ((s = NorleVel.Program.batteryStatus.GetBatteryFlagCritical()) != "")
                        {
                            file.WriteLine("BatteryFlag          " + s);
                        }
                        if ((s = NorleVel.Program.batteryStatus.GetBatteryFlagCharging()) != "")
                        {
                            file.WriteLine("BatteryFlag          " + s);
                        }
                        if ((s = NorleVel.Program.batteryStatus.GetBatteryFlagNoBattery()) != "")
                        {
                            file.WriteLine("BatteryFlag          " + s);
                        }
                    }
                    // Standard fields whose helper returns an empty string are left out of the
                    // report rather than written with no value.
                    if ((s = NorleVel.Program.batteryStatus.GetBatteryLifePercent()) != "")
                    {
                        file.WriteLine("BatteryLifePercent   " + s);
                    }
                    if ((s = NorleVel.Program.batteryStatus.GetBatteryLifeTime()) != "")
                    {
                        file.WriteLine("BatteryLifeTime      " + s);
                    }
                    if ((s = NorleVel.Program.batteryStatus.GetBatteryVoltage()) != "")
                    {
                        file.WriteLine("BatteryVoltage       " + s);
                    }
                    if ((s = NorleVel.Program.batteryStatus.GetBatteryCurrent()) != "")
                    {
                        file.WriteLine("BatteryCurrent       " + s);
                    }
                    if ((s = NorleVel.Program.batteryStatus.GetBatteryTemperature()) != "")
                    {
                        file.WriteLine("BatteryTemperature   " + s);
                    }
                    file.WriteLine();
                    file.WriteLine();
                    file.WriteLine("-----Read extended battery status---------------------------------------------");
                    file.WriteLine("Extended Battery Status:");
                    // The extended section reuses the same getters as the menu, so each report
                    // line matches what the screen shows for that field.
                    file.WriteLine("ControlStatus         " + GetBatteryControlStatus());
                    file.WriteLine("DeviceType            " + GetBatteryDeviceType());
                    file.WriteLine("FWVersion             " + GetBatteryFWVersion());
                    file.WriteLine("HWVersion             " + GetBatteryHWVersion());
                    file.WriteLine("AtRate                " + GetBatteryAtRate());
                    file.WriteLine("UnfilteredSOC         " + GetBatteryUnfilteredSOC());
                    file.WriteLine("Temperature           " + GetBatteryTemperature());
                    file.WriteLine("Voltage               " + GetBatteryVoltageEx());
                    file.WriteLine("Flags                 " + GetBatteryFlags());
                    file.WriteLine("NomAvailableCapacity  " + GetBatteryNomAvailableCapacity());
                    file.WriteLine("FullAvailableCapacity " + GetBatteryFullAvailableCapacity());
                    file.WriteLine("RemainingCapacity     " + GetBatteryRemainingCapacity());
                    file.WriteLine("FullChargeCapacity    " + GetBatteryFullChargeCapacity());
                    file.WriteLine("AverageCurrent        " + GetBatteryAverageCurrent());
                    file.WriteLine("TimeToEmpty           " + GetBatteryTimeToEmpty());
                    file.WriteLine("FilteredFCC           " + GetBatteryFilteredFCC());
                    file.WriteLine("StandbyCurrent        " + GetBatteryStandbyCurrent());
                    file.WriteLine("UnfilteredFCC         " + GetBatteryUnfilteredFCC());
                    file.WriteLine("MaxLoadCurrent        " + GetBatteryMaxLoadCurrent());
                    file.WriteLine("UnfilteredRM          " + GetBatteryUnfilteredRM());
                    file.WriteLine("FilteredRM            " + GetBatteryFilteredRM());
                    file.WriteLine("AveragePower          " + GetBatteryAveragePower());
                    file.WriteLine("InternalTemperature   " + GetBatteryInternalTemperature());
                    file.WriteLine("CycleCount            " + GetBatteryCycleCount());
                    file.WriteLine("StateOfCharge         " + GetBatteryStateOfCharge());
                    file.WriteLine("StateOfHealth         " + GetBatteryStateOfHealth());
                    file.WriteLine("PassedCharge          " + GetBatteryPassedCharge());
                    file.WriteLine("DOD0                  " + GetBatteryDOD0());
                    file.WriteLine("SelfDischargeCurrent  " + GetBatterySelfDischargeCurrent());

                    file.WriteLine();
                    file.WriteLine();
                    file.WriteLine("Extended Battery Status Flags:");
                    // Each extended flag is written as 1 or 0 from the cached wFlags word, in a
                    // fixed order.
                    file.WriteLine("DSG                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.DSG));
                    file.WriteLine("SOCF                  " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.SOCF));
                    file.WriteLine("SOC1                  " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.SOC1));
                    file.WriteLine("HW0                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.HW0));
                    file.WriteLine("HW1                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.HW1));
                    file.WriteLine("TDD                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.TDD));
                    file.WriteLine("ISD                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.ISD));
                    file.WriteLine("OCVTAKEN              " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.OCVTAKEN));
                    file.WriteLine("CHG                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.CHG));
                    file.WriteLine("FC                    " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.FC));
                    file.WriteLine("RSVD                  " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.RSVD));
                    file.WriteLine("CHG_INH               " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.CHG_INH));
                    file.WriteLine("BATLOW                " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.BATLOW));
                    file.WriteLine("BATHI                 " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.BATHI));
                    file.WriteLine("OTD                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.OTD));
                    file.WriteLine("OTC                   " + GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.OTC));

                }
            }
            catch
            {
                GMessageBox.ShowDialog("Battery Log File", "Unable to write to USB", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns "1" when any bit of the given mask is set in the cached extended flags word, and
        /// "0" otherwise. A mask with more than one bit counts as set if any of its bits is set.
        /// </summary>
        public static string GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS flag)
        {
            if ((NorleVel.Program.batteryStatusExtended.wFlags & (int)flag) > 0)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Each wrapper below fixes one flag so a menu item can read it without an argument.
        /// </summary>
        public static string GetBatteryDSG()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.DSG);
        }

        public static string GetBatterySOCF()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.SOCF);
        }

        public static string GetBatterySOC1()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.SOC1);
        }

        public static string GetBatteryHW0()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.HW0);
        }

        public static string GetBatteryHW1()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.HW1);
        }

        public static string GetBatteryTDD()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.TDD);
        }

        public static string GetBatteryISD()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.ISD);
        }

        public static string GetBatteryOCVTAKEN()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.OCVTAKEN);
        }

        public static string GetBatteryCHG()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.CHG);
        }

        public static string GetBatteryFC()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.FC);
        }

        public static string GetBatteryRSVD()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.RSVD);
        }

        public static string GetBatteryCHG_INH()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.CHG_INH);
        }

        public static string GetBatteryBATLOW()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.BATLOW);
        }

        public static string GetBatteryBATHI()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.BATHI);
        }

        public static string GetBatteryOTD()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.OTD);
        }

        public static string GetBatteryOTC()
        {
            return GetExtendedBatteryFlag(E_EXTENDED_BATTERY_FLAGS.OTC);
        }

        /// <summary>
        /// Start-up warning state is kept in Program.startState. The clear methods reset a flag and
        /// then call SetBackground, so the display is updated after the flag changes.
        /// </summary>
        public static bool isCalibrationOverdue()
        {
            return NorleVel.Program.startState.isCalibrationOverdue;
        }

        public static void clearCalibrationOverdue()
        {
            NorleVel.Program.startState.isCalibrationOverdue = false;
            NorleVel.Program.SetBackground();
        }
        /// <summary>
        /// Returns WARNING while calibration is flagged overdue, so the menu button shows the
        /// warning state, and NORMAL otherwise.
        /// </summary>
        public static E_MENU_BUTTON_STATE getCalibrationOverdueButtonStatus()
        {
            if (NorleVel.Program.startState.isCalibrationOverdue)
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
            else
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
        }

        /// <summary>
        /// Returns the overdue date text exactly as stored in the start state.
        /// </summary>
        public static string getCalibrationOverdueDate()
        {
            string output = NorleVel.Program.startState.calibrationOverdueDate;
            return output;
        }

        /// <summary>
        /// The flag is cleared before SetBackground runs, so the background is redrawn without the
        /// clock warning.
        /// </summary>
        public static void clearClockNotSet()
        {
            NorleVel.Program.startState.isClockNotSet = false;
            NorleVel.Program.SetBackground();
        }

        public static bool isClockNotSet()
        {
            return NorleVel.Program.startState.isClockNotSet;
        }
        /// <summary>
        /// Returns WARNING while the clock-not-set flag is on, and NORMAL once clearClockNotSet has
        /// cleared it.
        /// </summary>
        public static E_MENU_BUTTON_STATE getIsClockNotSetButtonStatus()
        {
            if (isClockNotSet())
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
            else
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
        }
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public static string getAckClockNotSet()
        {
            string output = "";
            return output;
        }

        /// <summary>
        /// Clears the out-of-calibration flag, then calls SetBackground in the same order as the
        /// other clear methods.
        /// </summary>
        public static void clearOutOfCalibration()
        {
            NorleVel.Program.startState.isOutOfCalibration = false;
            NorleVel.Program.SetBackground();
        }

        public static bool isOutOfCalibration()
        {
            return NorleVel.Program.startState.isOutOfCalibration;
        }

    

    }
}
