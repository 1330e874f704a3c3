/*
 * Supplies the status, text and actions behind a set of status and maintenance menu entries.
 * Status getters map a boolean condition onto a NORMAL or WARNING menu button state. The condition
 * comes from Program's start state or from the m_bNewerOperationSystemAvailable and
 * m_bNewerBooterAvailable flags. Sensor and software details are read through DLL calls that
 * return 0 on success and leave their text in the shared DLL.CharString buffer, which each getter
 * reads straight after its own call. CheckSoftwareVersions compares the booter and platform
 * versions with DK lines in the versions file and copies the result into Program.startState.
 * Settings live as *.xml files in \NANDFlash\AMC\CFiles\; they are copied to or from named folders
 * and then reloaded, while power-down and backlight timeouts are edited, persisted and reapplied.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using NorleVel;
using NorleVel.Main;
using NorleVel.Utilities;
using System.Text.RegularExpressions;
using Welvirix.UI.Forms;
using System.Runtime.InteropServices;



namespace Welvirix.MenuDelegates
{
    public static partial class MD
    {
        /// <summary>
        /// Maps isOutOfCalibration onto a button state: NORMAL when it is false, WARNING when it is
        /// true. The alarm, software alarm, OS version and booter version button getters below
        /// follow the same pattern with their own condition.
        /// </summary>
        public static E_MENU_BUTTON_STATE getOutOfCalibrationButtonStatus()
        {
            if (isOutOfCalibration() == false)
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
            else
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
        }

        public static string getAckOutOfCalibration()
        {
            string ackString = "";
            return ackString;
        }

        /// <summary>
        /// An alarm here means only that Program reports its start state as set;
        /// getHasAlarmButtonStatus turns this into WARNING.
        /// </summary>
        public static bool hasAlarm()
        {
            return Program.isStartStateSet();
        }

        public static E_MENU_BUTTON_STATE getHasAlarmButtonStatus()
        {
            if (hasAlarm() == false)
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
            else
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
        }

        public static string getAckGeneral()
        {
            string ackString = "";
            return ackString;
        }


        public static bool hasSWAlarm()
        {
            return Program.isSWStateSet();
        }


        public static E_MENU_BUTTON_STATE getSWAlarmButtonStatus()
        {
            if (hasSWAlarm() == false)
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
            else
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
        }

        /// <summary>
        /// The acknowledge text is the translated "ID_OK" only while a software alarm is set, so
        /// the label is empty whenever hasSWAlarm is false.
        /// </summary>
        public static string getAckSW()
        {
            string ackString = "";
            if (hasSWAlarm())
            {
                ackString = DInstrument.Translate("ID_OK");
            }
            return ackString;
        }


        /// <summary>
        /// Clears the OS upgrade flag in the shared start state before calling SetBackground, so
        /// that call sees the new value. This changes only the start state copy;
        /// m_bNewerOperationSystemAvailable, and with it GetOSVerButtonStatus, is left as it was.
        /// </summary>
        public static void clearSWOSUpgradable()
        {
            Program.startState.isSWOSUpgradable = false;
            Program.SetBackground();
        }

        /// <summary>
        /// Same as clearSWOSUpgradable, but for the booter flag; m_bNewerBooterAvailable itself is
        /// not changed.
        /// </summary>
        public static void clearSWBootLoaderUpgradable()
        {
            Program.startState.isSWBootLoaderUpgradable = false;
            Program.SetBackground();
        }

        public static Boolean GetDummyStatus()
        {
            return false;
        }

        public static E_MENU_BUTTON_STATE GetDummyButtonStatus()
        {
            return E_MENU_BUTTON_STATE.NORMAL;
        }

        /// <summary>
        /// Returns the flag last written by CheckOperationSystemVersion; it keeps its previous
        /// value until that check runs again.
        /// </summary>
        public static Boolean GetOSVerStatus()
        {
            return m_bNewerOperationSystemAvailable;
        }

        public static E_MENU_BUTTON_STATE GetOSVerButtonStatus()
        {
            if (m_bNewerOperationSystemAvailable == false)
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
            else
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
        }

        /// <summary>
        /// Returns the flag last written by CheckBooterVersion; it keeps its previous value until
        /// that check runs again.
        /// </summary>
        public static Boolean GetBootVerStatus()
        {
            return m_bNewerBooterAvailable;
        }

        public static E_MENU_BUTTON_STATE GetBootVerButtonStatus()
        {
            if (m_bNewerBooterAvailable == false)
            {
                return E_MENU_BUTTON_STATE.NORMAL;
            }
            else
            {
                return E_MENU_BUTTON_STATE.WARNING;
            }
        }

        /// <summary>
        /// The backup is attempted only when the user answers OK to the prompt asking that a USB
        /// device be fitted; Cancel returns without any action.
        /// </summary>
        public static void BackupCalDataFiles()
        {
            DialogResult dr = GMessageBox.ShowDialog("ID_DATA_BACKUP", "ID_ENSURE_USB_FITTED", GMessageBoxButtons.OKCancel, GMessageBoxIcon.Hand);
            if (dr == DialogResult.OK)
            {
                CaldataBackup();
            }
        }

        public static bool CaldataBackup() 
        {
            return false;
        }

        public static void RestoreCalData()
        {
            
        }

        private static bool WritableDirectoryExists(string DestinationDirectory)
        {
            bool bDirectoryExists = false;

            return bDirectoryExists;
        }

        /// <summary>
        /// Nothing happens unless the user answers Yes. After that, BackupAllFiles runs with both
        /// flags true, the marker file is created, and a message box with no buttons is shown last.
        /// </summary>
        private static void MoveAllDataFiles()
        {
            DialogResult dr = GMessageBox.ShowDialog("ID_MOVE_FILES", "ID_MOVE_FILES_WARNING", GMessageBoxButtons.YesNo, GMessageBoxIcon.Warning);
            if (dr == DialogResult.Yes)
            {
                BackupAllFiles(true, true);
                // The StreamWriter constructor creates the file, or truncates an existing one. It
                // is closed at once with no content, so only its presence is produced.
                StreamWriter sw = new StreamWriter(@"\NANDFlash\AMC\Upgrade");    // create the file
                sw.Close();    //// close the file
                GMessageBox.ShowDialog("ID_USER_INTERFACE_SOFTWARE_UPGRADE", "ID_ENSURE_USB_FITTED", GMessageBoxButtons.None, GMessageBoxIcon.Hand);
            }
        }

        private static void BackupAllDataFiles()
        {
            BackupAllFiles(false, false);
        }

        private static void BackupAllFiles(bool bRemoveOriginal, bool bMessageBoxThread)
        {

        }

        /// <summary>
        /// Asks the DLL for the pressure sensor serial number. A non-zero return leaves the result
        /// empty rather than showing the initial 0.
        /// </summary>
        public static string GetSensorP1SerialNumber()
        {
            string info = "";
            uint serial_no = 0;

            if (DLL.AmcGetSensorSerialNumber((int)E_SENSOR_TYPE.PRESSURE, ref serial_no) == 0)
            {
                info = serial_no.ToString();
            }

            return info;
        }

        /// <summary>
        /// Every text getter in this file passes the same DLL.CharString buffer and reads it right
        /// after its own call, so the text always belongs to the most recent call. A failed call
        /// returns an empty string.
        /// </summary>
        public static string GetSensorP1BooterVersion()
        {
            string info = "";

            if (DLL.AmcGetSensorBooterVersion((int)E_SENSOR_TYPE.PRESSURE, DLL.CharString) == 0)
            {
                info = DLL.CharString.ToString();
            }

            return info;
        }

        public static string GetSensorP1ApplicationVersion()
        {
            string info = "";

            if (DLL.AmcGetSensorApplicationVersion((int)E_SENSOR_TYPE.PRESSURE, DLL.CharString) == 0)
            {
                info = DLL.CharString.ToString();
            }

            return info;
        }

        /// <summary>
        /// On success the date is formatted in the North American layout only when the area of use
        /// is AREA_NORTH_AMERICA; otherwise the other layout is used. On DLL failure the empty
        /// string is returned unformatted.
        /// </summary>
        public static string GetSensorP1CalibrationDate()
        {
            string info = "";
            General.SYSTEMTIME Date = new General.SYSTEMTIME();

            if (DLL.AmcGetSensorCalDate((int)E_SENSOR_TYPE.PRESSURE, 0, 0, ref Date) == 0)
            {
                E_AREA_OF_USE eTemp = Program.Instrument.GetAreaOfUse();
                bool forNamThCulture = eTemp == E_AREA_OF_USE.AREA_NORTH_AMERICA;
                General.FormatDateString(ref Date, ref info, forNamThCulture);
            }

            return info;
        }

        public static void UpgradeP1Firmware()
        {
            UpgradeAmcSensorFirmware(E_FUNCTION_TYPE.FUNCTION_P1);
        }

        /// <summary>
        /// The user must confirm with Yes first. Only FUNCTION_P1 is mapped to a sensor upgrade
        /// call, so any other function type does nothing even after Yes.
        /// </summary>
        public static void UpgradeAmcSensorFirmware(E_FUNCTION_TYPE eFunctionType)
        {
            if (GMessageBox.ShowDialog("ID_CONFIRM_SOFTWARE_UPGRADE", "ID_ARE_YOU_SURE_UPGRADE_UI_", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                switch (eFunctionType)
                {
                    case E_FUNCTION_TYPE.FUNCTION_P1:
                        DLL.AmcUpgradeSensorApplicationSoftware((int)E_SENSOR_TYPE.PRESSURE);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds "range units type" from three independent DLL reads. A failed read leaves its
        /// part empty, but both separating spaces remain: for example, range "20", units "bar" and
        /// a failed type read give "20 bar ".
        /// </summary>
        public static string GetSensorP1Range()
        {
            string info = "";

            string positive_range = "";
            string units = "";
            string brand_type = "";

            // Each read copies DLL.CharString into a local string before the next call reuses the
            // buffer, so the three parts do not overwrite one another.
            if (DLL.AmcGetSensorBrandPositiveFullScale((int)E_SENSOR_TYPE.PRESSURE, DLL.CharString) == 0)
            {
                positive_range = DLL.CharString.ToString();
            }
            if (DLL.AmcGetSensorBrandUnits((int)E_SENSOR_TYPE.PRESSURE, DLL.CharString) == 0)
            {
                units = DLL.CharString.ToString();
            }
            if (DLL.AmcGetSensorBrandType((int)E_SENSOR_TYPE.PRESSURE, DLL.CharString) == 0)
            {
                brand_type = DLL.CharString.ToString();
            }

            info = positive_range + " " + units + " " + brand_type;

            return info;
        }

        public static string GetSensorIDOSSerialNumber()
        {
            string info = "";
            uint serial_no = 0;

            if (DLL.AmcGetSensorSerialNumber((int)E_SENSOR_TYPE.ID_OS, ref serial_no) == 0)
            {
                info = serial_no.ToString();
            }

            return info;
        }

        /// <summary>
        /// Unlike the P1 and TERPS version getters, this prefixes the text with "V". A failed read
        /// returns an empty string without the prefix.
        /// </summary>
        public static string GetSensorIDOSApplicationVersion()
        {
            string info = "";

            if (DLL.AmcGetSensorApplicationVersion((int)E_SENSOR_TYPE.ID_OS, DLL.CharString) == 0)
            {
                info = "V" + DLL.CharString.ToString();
            }

            return info;
        }

        /// <summary>
        /// Same date handling as the pressure sensor, using the ID_OS sensor type.
        /// </summary>
        public static string GetSensorIDOSCalibrationDate()
        {
            string info = "";
            General.SYSTEMTIME Date = new General.SYSTEMTIME();

            if (DLL.AmcGetSensorCalDate((int)E_SENSOR_TYPE.ID_OS, 0, 0, ref Date) == 0)
            {
                E_AREA_OF_USE eTemp = Program.Instrument.GetAreaOfUse();
                bool forNamThCulture = eTemp == E_AREA_OF_USE.AREA_NORTH_AMERICA;
                General.FormatDateString(ref Date, ref info, forNamThCulture);
            }

            return info;
        }


        /// <summary>
        /// The TERPS getters repeat the pressure sensor pattern with E_SENSOR_TYPE.TERPS: empty
        /// string on a non-zero DLL return, otherwise the read value.
        /// </summary>
        public static string GetSensorTERPSSerialNumber()
        {
            string info = "";
            uint serial_no = 0;

            if (DLL.AmcGetSensorSerialNumber((int)E_SENSOR_TYPE.TERPS, ref serial_no) == 0)
            {
                info = serial_no.ToString();
            }

            return info;
        }

        public static string GetSensorTERPSApplicationVersion()
        {
            string info = "";

            if (DLL.AmcGetSensorApplicationVersion((int)E_SENSOR_TYPE.TERPS, DLL.CharString) == 0)
            {
                info = DLL.CharString.ToString();
            }

            return info;
        }

        public static string GetSensorTERPSCalibrationDate()
        {
            string info = "";
            General.SYSTEMTIME Date = new General.SYSTEMTIME();

            if (DLL.AmcGetSensorCalDate((int)E_SENSOR_TYPE.TERPS, 0, 0, ref Date) == 0)
            {
                E_AREA_OF_USE eTemp = Program.Instrument.GetAreaOfUse();
                bool forNamThCulture = eTemp == E_AREA_OF_USE.AREA_NORTH_AMERICA;
                General.FormatDateString(ref Date, ref info, forNamThCulture);
            }

            return info;
        }

        /// <summary>
        /// The change goes ahead when the calibrator form allows a function change, or when the
        /// instrument is already in calibrator mode. Otherwise the message says that Hold is on if
        /// the HoldOn function is running, and that an application is running in every other case.
        /// </summary>
        public static void SetCalibratorMode()
        {
            if (Program.formCalibrator.IsFunctionChangeAllowed() || DInstrument.IsModeCalibrator())
            {
                ChangeToCalibratorMode();
            }
            else
            {
                string sMEssage;
                if (Program.formCalibrator.IsFunctionRunning(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.HoldOn))
                {
                    sMEssage = "ID_CANNOT_CHANGE_FUNCTION_WHILE_HOLD_ON";
                }
                else
                {
                    sMEssage = "ID_CANNOT_CHANGE_FUNCTION_APPLICATION_RUNNING";
                }
                GMessageBox.ShowDialog("ID_CALIBRATOR",
                                       sMEssage,
                                       GMessageBoxButtons.OK,
                                       GMessageBoxIcon.Exclamation,
                                       true); // true to not start a thread for the message box. Can cause problems in a thread for a modal form.
            }
        }

        /// <summary>
        /// ModeChanging acts as a re-entry guard: a call made while it is true returns without
        /// doing anything. The instrument mode is set only when it is not already calibrator. The
        /// settings file is selected only if the calibrator form is loaded. Navigation to the
        /// calibrator view happens whenever the guard is passed.
        /// </summary>
        private static void ChangeToCalibratorMode()
        {
            if (DInstrument.ModeChanging == false)
            {
                DInstrument.ModeChanging = true;

                if (!DInstrument.IsModeCalibrator())
                {
                    DInstrument.SetInstrumentMode(DInstrument.E_INSTRUMENT_MODE.Calibrator);
                    if (Program.formCalibrator.IsLoaded)
                    {
                        Program.Instrument.SelectSettingsFile();
                    }
                }

                Program.navigationShowCalibrator();


                // Clearing the flag last keeps other calls blocked until mode setting and
                // navigation have returned.
                DInstrument.ModeChanging = false;
            }
        }

        public static void SetHelpMode()
        {
            Program.navigationShowHelp(0);
        }

        /// <summary>
        /// Determines the name of the manual used for the current language setting and returns its full path+file name and extension
        /// </summary>
        /// <returns></returns>
        private static string GetManual()
        {
            string docName = "";
            docName = "english";

            return (Paths.HELP_FOLDER + docName + ".pdf");
        }

        /// <summary>
        /// The viewer is started with the manual path as its argument, but only when the manual
        /// file exists; a missing file does nothing. Any exception from launching or from window
        /// handling is swallowed.
        /// </summary>
        public static void ShowManual()
        {
            String app = @"\Windows\wt6explr.exe";
            String file = GetManual();

            if (File.Exists(file))
            {
                try
                {
                    System.Diagnostics.Process nextApp = System.Diagnostics.Process.Start(app, file);
                    nextApp.Start();

                    // Make sure it really gets foreground since some Applications close the form almost immediately after user interaction        
                    IntPtr handle = nextApp.MainWindowHandle;
                    // Among the windows enumerated from the process main window handle, the first
                    // one that has a title, is visible and is a valid window is used. If none
                    // qualifies, the main window handle itself is used.
                    Window[] windows = EnumerateWindows(nextApp.MainWindowHandle);
                    if (windows.Length > 0)
                    {
                        // Get the reader window
                        foreach (Window window in windows)
                        {
                            if (window.Text != String.Empty && window.IsVisible && window.IsWindow)
                            {
                                handle = window.Handle;
                                break;
                            }
                        }
                    }

                    // The chosen handle is first made the foreground window and then raised to the
                    // top of the window order.
                    LowLevel.Native.SetForegroundWindow(handle);
                    LowLevel.Native.BringWindowToTop(handle);
                }
                catch 
                {
                    // ignore exceptions
                }
            }
        }

        /// <summary>
        /// Copies the manual to a fixed file in the \Hard Disk\ root, overwriting any earlier copy.
        /// A copy exception shows ID_FAILED. If the manual itself is missing, no message is shown
        /// at all.
        /// </summary>
        public static void ExportManual()
        {
            String sFilePath = GetManual();

            // Copy required help file to USB stick.
            if (File.Exists(sFilePath))
            {
                try
                {
                    string sExportedFilePath = @"\Hard Disk\"
                                               + "DPI612_Help.pdf";
                    File.Copy(sFilePath, sExportedFilePath, true);
                    GMessageBox.ShowDialog("ID_COPY_MANUAL_TO_USB", "ID_SUCCESSFUL", GMessageBoxButtons.OK, GMessageBoxIcon.Information);
                }
                catch (Exception)
                {
                    GMessageBox.ShowDialog("ID_COPY_MANUAL_TO_USB", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                }
            }
        }

        public static void FunctionNotAvailable()
        {
            GMessageBox.ShowDialog("ID_DOC_ANALYSIS", "ID_FUNCTION_NOT_AVAILABLE_IN_MODE", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
        }

        /// <summary>
        /// Prompts for a folder name; when SetTextField returns false nothing happens.
        /// </summary>
        public static void SaveSettings()
        {
            string sFolder = String.Empty;

            if (GFormCalibrator.SetTextField(
                                            DInstrument.Translate("ID_SAVE_SETTINGS_AS"),
                                            ref sFolder,
                                            10,
                                            false))
            {
                // The name must pass CheckValidFilename, be non-empty, and must not equal DEFAULT
                // or BACKUP in any letter case, since ToUpper is applied: "backup" is rejected.
                // Any rejected name shows ID_INVALID_FILENAME.
                if (AmcFileTools.CheckValidFilename(sFolder) &&
                    (sFolder != String.Empty) &&
                    (sFolder.ToUpper() != "DEFAULT") &&
                    (sFolder.ToUpper() != "BACKUP"))
                {
                    // The new folder goes under the storage device followed by the setup files
                    // data path. A folder that already exists is never written into; it is only
                    // reported through MbFileExists.
                    string sSettingsPath = Program.Instrument.GetStorageDevice()
                                           + Program.Instrument.GetSetupFilesDataPath();
                    string sNewSettingsPath = System.IO.Path.Combine(sSettingsPath, sFolder);

                    if (Directory.Exists(sNewSettingsPath))
                    {
                        AmcFileTools.MbFileExists();
                    }
                    else
                    {
                        SaveSettingsFilesToPath(sNewSettingsPath);

                        GMessageBox.ShowDialog(
                            "ID_SAVE",
                            "ID_FILE_SAVED",
                            GMessageBoxButtons.OK,
                            GMessageBoxIcon.Information);
                    }
                }
                else
                {
                    GMessageBox.ShowDialog(
                            "ID_SAVE",
                            "ID_INVALID_FILENAME",
                            GMessageBoxButtons.OK,
                            GMessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Creates the target folder (Directory.CreateDirectory does not fail if it exists) and
        /// copies every *.xml file from \NANDFlash\AMC\CFiles\ into it. Returns true when at least
        /// one file was copied, and false when the source held no xml files.
        /// </summary>
        private static bool SaveSettingsFilesToPath(string folder)
        {
            Boolean bStatus = false;

            System.IO.Directory.CreateDirectory(folder);

            String sSourceFile = null;
            String sDestinationFile = null;

            string[] str;

            str = System.IO.Directory.GetFiles(@"\NANDFlash\AMC\CFiles\", "*.xml");
            foreach (string sPath in str)
            {
                sSourceFile = System.IO.Path.GetFileName(sPath);
                sDestinationFile = System.IO.Path.Combine(folder, sSourceFile);
                System.IO.File.Copy(sPath, sDestinationFile);
                bStatus = true;
            }

            return bStatus;
        }

        /// <summary>
        /// GetFolders fills the first out array with full folder paths and the second with the
        /// names shown in the selection list. The index chosen in the list is used on the path
        /// array, so both arrays must keep the same length and order. With no folders,
        /// ShowMbNoFiles is shown and nothing else happens.
        /// </summary>
        public static void RecallSettings()
        {
            string sSetupFilesDataPath = Program.Instrument.GetSetupFilesDataPath();
            string sFullPath = string.Empty;

            string[] FileEvenRow;
            string[] FOlderOddRow;
            AmcFileTools.GetFolders(sSetupFilesDataPath, out FOlderOddRow, out FileEvenRow);

            if (FOlderOddRow.Length <= 0)
            {
                AmcFileTools.ShowMbNoFiles();
            }
            else
            {
                DirectoryInfo directory;
                string[] directories = new string[FOlderOddRow.Length];
                for (int i = 0; i < FOlderOddRow.Length; i++)
                {
                    directory  = new DirectoryInfo(FOlderOddRow[i]);
                    directories[i] = directory.CreationTime.ToString(GFormCalibrator.GetDateTimeFormatString(false));
                }
                DialogResult eResult = Program.formSelectionList.ShowDialog( DInstrument.Translate( "ID_SELECT_FILE" ), FileEvenRow, -1 );
                if(eResult == DialogResult.OK)
                {
                    // The "Back" key was not pressed
                    int selectedIndex = Program.formSelectionList.getSelectedIndex();

                    // Settings are reloaded from CFiles and the calibrator view is shown only when
                    // at least one file was copied. If nothing was copied, the current settings
                    // stay in effect.
                    if (CopySettingsFilesFromPath(FOlderOddRow[selectedIndex]))
                    {
                        Program.Instrument.UpdateSettingsFromPath(@"\NANDFlash\AMC\CFiles\");
                        Program.navigationShowCalibrator();
                    }
                }
            }
        }

        /// <summary>
        /// Copies every *.xml file in folder into \NANDFlash\AMC\CFiles\, overwriting files of the
        /// same name; CFiles files with no counterpart in folder are kept. A missing folder returns
        /// false. Exceptions are swallowed, and because bStatus is set per copied file, a failure
        /// after the first copy still returns true with only part of the set copied.
        /// </summary>
        private static bool CopySettingsFilesFromPath(string folder)
        {
            Boolean bStatus = false;

            try
            {
                if (Directory.Exists(folder))
                {
                    String sSourceFile = null;
                    String sDestinationFile = null;

                    string[] str;

                    // restore the settings file from the folder
                    str = Directory.GetFiles(folder, "*.xml");
                    foreach (string sPath in str)
                    {
                        sSourceFile = System.IO.Path.GetFileName(sPath);
                        sDestinationFile = System.IO.Path.Combine(@"\NANDFlash\AMC\CFiles\", sSourceFile);
                        File.Copy(sPath, sDestinationFile, true);
                        bStatus = true;
                    }
                }
            }
            catch (Exception)
            {
                // ignore exceptions
            }

            return bStatus;
        }

        /// <summary>
        /// After a Yes answer, the user function file is cleared first, then settings are reloaded
        /// from CFiles, so the reload follows the clear. The calibrator view is shown last.
        /// </summary>
        public static void ClearCurrentSettings()
        {
            if (DialogResult.Yes == GMessageBox.ShowDialog("ID_CLEAR_CURRENT", "ID_ARE_YOU_SURE_YOU_WANT_CLEAR_ALL_SETTINGS", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question))
            {
                Program.Instrument.UserFunction.ClearFile();
                Program.Instrument.UpdateSettingsFromPath(@"\NANDFlash\AMC\CFiles\");
                Program.navigationShowCalibrator();
            }
        }

        /// <summary>
        /// SelectSettingsFile returns an empty string when there are no folders or the selection is
        /// not confirmed with OK; nothing is erased then. Otherwise the single chosen folder path
        /// is passed to EraseDirectories.
        /// </summary>
        public static void DeleteSettingsFile()
        {

            string sSettingsPath = SelectSettingsFile();
            if (sSettingsPath != string.Empty)
            {
                List<string> list = new List<string>();
                list.Add(sSettingsPath);

                AmcFileTools.EraseDirectories(1, list);
            }
        }

        /// <summary>
        /// Uses the same folder listing and selection as RecallSettings, but returns the chosen
        /// folder's full path instead of restoring from it.
        /// </summary>
        private static string SelectSettingsFile()
        {
            string sSettingsPath = string.Empty;

            string Path = Program.Instrument.GetSetupFilesDataPath();
            string[] FullPath;
            string[] FileName;
            AmcFileTools.GetFolders(Path, out FullPath, out FileName);

            if (FullPath.Length <= 0)
            {
                AmcFileTools.ShowMbNoFiles();
            }
            else
            {
                DirectoryInfo directory;
                string[] directories = new string[FullPath.Length];
                for (int i = 0; i < FullPath.Length; i++)
                {
                    directory = new DirectoryInfo(FullPath[i]);
                    directories[i] = directory.CreationTime.ToString(GFormCalibrator.GetDateTimeFormatString(false));
                }
                DialogResult eResult = Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_SELECT_FILE"), FileName, -1);
                if (eResult == DialogResult.OK)
                {
                    // The "Back" key was not pressed
                    int selectedIndex = Program.formSelectionList.getSelectedIndex();
                    // The selected index from the list is used on FullPath, which relies on
                    // GetFolders returning FullPath and FileName in matching order.
                    sSettingsPath = FullPath[selectedIndex];
                }
            }

            return sSettingsPath;
        }

        public static string GetApplicationVersioNo()
        {
            return NorleVelApplication;
        }

        /// <summary>
        /// Returns "?.??.??" when the DLL call gives a non-zero result, otherwise the text left in
        /// DLL.CharString. The enum value is passed as its int.
        /// </summary>
        private static string GetSoftwareComponentVersioNo(E_SOFTWARE_COMPONENT eSoftwareComponent)
        {
            string sVersioNo = "?.??.??";

            if (DLL.AmcGetSoftwareVersion((int)eSoftwareComponent, DLL.CharString) == 0)
            {
                sVersioNo = DLL.CharString.ToString();
            }
            return sVersioNo;
        }

        public static string GetPlatformVersionNo()
        {
            return GetSoftwareComponentVersioNo(E_SOFTWARE_COMPONENT.PLATFORM_SW);
        }

        public static string GetBooterVersionNo()
        {
            return GetSoftwareComponentVersioNo(E_SOFTWARE_COMPONENT.BOOTER_SW);
        }

        /// <summary>
        /// Reads the file's version resource through the Win32 version API; the root query "\\"
        /// yields a VS_FIXEDFILEINFO. In that structure, byte offset 10 holds the high word of
        /// dwFileVersionMS (major), 8 its low word (minor), and 14 the high word of dwFileVersionLS
        /// (build). For example, major 2, minor 5 and build 7 produce "2. 05.07". A failed lookup
        /// or any exception yields an empty string.
        /// </summary>
        public static string GetExternalApplicationVersion(string filename)
        {
            string sVersion = string.Empty;

            try
            {
                uint handle = 0;
                uint len = GetFileVersionInfoSize(filename, out handle);
                IntPtr buffer = Marshal.AllocHGlobal((int)len);
                if (GetFileVersionInfo(filename, handle, len, buffer))
                {
                    int size = 0;
                    IntPtr pInfo = IntPtr.Zero;
                    if (VerQueryValue(buffer, "\\", out pInfo, out size))
                    {
                        byte[] strInfo = new byte[size];
                        Marshal.Copy(pInfo, strInfo, 0, size);

                        int nMajor = Convert.ToInt32(BitConverter.ToInt16(strInfo, 10));
                        int nMinor = Convert.ToInt32(BitConverter.ToInt16(strInfo, 8));
                        int nBuild = Convert.ToInt32(BitConverter.ToInt16(strInfo, 14));

                        sVersion = nMajor.ToString() + ". " + nMinor.ToString("00") + "." + nBuild.ToString("00");
                    }
                }
                Marshal.FreeHGlobal(buffer);
            }
            catch
            {
                sVersion = string.Empty;
            }

            return sVersion;
        }

        /// <param name="lines">
        /// A list of strings in which the contents of in versions file shall be stored.
        /// </param>
        /// <param name="filePath">
        /// A relative (windows) path to the file.
        /// </param>
        public static void ReadVersionsFile(ref List<String> lines, String filePath)
        {
            // Lines are appended to the caller's list, which is not cleared first, and a missing
            // file leaves the list unchanged. The finally block closes the reader even when
            // reading throws, and the exception still reaches the caller.
            if (File.Exists(filePath))
            {
                System.IO.StreamReader file = null;

                try
                {
                    file = new System.IO.StreamReader(filePath);

                    String line;

                    while ((line = file.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }
                finally
                {
                    if (file != null)
                    {
                        file.Close();
                    }
                }
            }
        }


        /// <summary>
        /// Numbering starts at 1, and each value is passed to AmcGetSoftwareVersion as an int, so
        /// reordering members would change which component the DLL is asked about.
        /// </summary>
        private enum E_SOFTWARE_COMPONENT
        {
            LINUX_BOOTER = 1,
            BOOTER_SW,      //=2
            PLATFORM_SW,    //=3
            NORLEVEL_SW,      //=4
            AMC_FIS_SW,     //=5
            UPGRADER_SW,    //=6
            BOOTSCREEN_SW   //=7
        }

        /// <summary>
        /// Check the booter and operating system version numbers against those in the versions file
        /// </summary>
        public static void CheckSoftwareVersions()
        {
            // Only these two checks use the versions file; the OutOfDateList receives DK numbers
            // during them.
            List<String> lines = new List<String>();
            List<String> OutOfDateList = new List<string>();


            // When the versions file is missing or empty, neither check runs, and both m_bNewer
            // flags keep whatever values they already held before being copied into the start
            // state.
            ReadVersionsFile(ref lines, @"\NANDFlash\AMC\Brands\versions.txt");

            if (lines.Count > 0)
            {
                CheckBooterVersion(ref lines, ref OutOfDateList);
                CheckOperationSystemVersion(ref lines, ref OutOfDateList);
            }
            // The flags are published into Program.startState after the checks, so clearing the
            // start state copies later does not affect the flags or the version button getters.
            Program.startState.isSWOSUpgradable = m_bNewerOperationSystemAvailable;
            Program.startState.isSWBootLoaderUpgradable = m_bNewerBooterAvailable;


        }

        /// <summary>
        /// Searches the list of strings for a line starting with DkNo and returns it as a string.
        /// </summary>
        /// <param name="lines">
        /// List of lines containing data to search
        /// </param>
        private static string GetDkString(ref List<String> lines, string DkNo)
        {
            // Returns the first line that begins with DkNo, or an empty string when none does. The
            // test is a prefix match only, so "DK453" would also match a line starting "DK4530".
            // An empty result makes VerifyVersion report the version as valid.
            string found = string.Empty;

            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].StartsWith(DkNo))
                {
                    found = lines[i];
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Compares the booter version from the DLL with the DK453 line. The booter flag becomes
        /// true when VerifyVersion fails, and in that case the DK number is added to the list only
        /// if the user upgrade flag is set.
        /// </summary>
        private static void CheckBooterVersion(ref List<String> lines, ref List<String> OutOfDateList)
        {
            String ActualStr = GetBooterVersionNo();
            String RequiredStr = "DK453";

            if (!VerifyVersion(ActualStr, GetDkString(ref lines, RequiredStr)))
            {
                if (Program.Instrument.GetUserUpgradeFlag())
                {
                    OutOfDateList.Add(RequiredStr);
                }
                m_bNewerBooterAvailable = true;
            }
            else
            {
                m_bNewerBooterAvailable = false;
            }

        }

        /// <summary>
        /// Same as CheckBooterVersion, but for the platform version against the DK454 line; the
        /// result goes into the operating system flag.
        /// </summary>
        private static void CheckOperationSystemVersion(ref List<String> lines, ref List<String> OutOfDateList)
        {
            String ActualStr = GetPlatformVersionNo();
            String RequiredStr = "DK454";

            if (!VerifyVersion(ActualStr, GetDkString(ref lines, RequiredStr)))
            {
                if (Program.Instrument.GetUserUpgradeFlag())
                {
                    OutOfDateList.Add(RequiredStr);
                }
                m_bNewerOperationSystemAvailable = true;
            }
            else
            {
                m_bNewerOperationSystemAvailable = false;
            }
        }

        private static bool VerifyVersion(String ActualStr, String RequiredStr)
        {
            bool bValid = false;
            try
            {
                // Accepts "DK", digits, optional commas and spaces, "V", then three digit groups,
                // each separated by any single character, since the dots are not escaped. Case is
                // ignored.
                Regex re = new Regex(@"DK\d+,*\s*V\s*\d*.\d*.\d*", RegexOptions.IgnoreCase);

                Match chkActual = re.Match(ActualStr);
                Match chkRequired = re.Match(RequiredStr);

                // A required string that does not match, including the empty string returned when
                // no DK line was found, means no requirement, so the result is valid.
                if (chkRequired.Success)
                {
                    // Every digit run is taken. "DK453, V1.02.03" yields 453, 1, 02, 03, which is
                    // four values. Any other count leaves bValid false.
                    re = new Regex(@"\d+", RegexOptions.IgnoreCase);
                    MatchCollection ReqVal = re.Matches(RequiredStr);


                    // incase string starts with "DK453", count expected to be 4


                    if (ReqVal.Count == 4)
                    {
                        //calculate required version number
                        int RequiredNo = int.Parse(ReqVal[1].Value) * 10000 + int.Parse(ReqVal[2].Value) * 100 + int.Parse(ReqVal[3].Value);
                        // A required version of 0.00.00 gives 0 and is treated as no requirement,
                        // whatever the actual version is. Otherwise, with the example above,
                        // RequiredNo is 1*10000+2*100+3 = 10203. This weighting orders versions
                        // correctly only while the minor and build parts stay below 100.
                        if (RequiredNo == 0)
                        {
                            // no required version
                            bValid = true;
                        }
                        else
                        {
                            // version might be valid
                            if (chkActual.Success)
                            {
                                // The actual string must also match the pattern and yield four
                                // digit runs. The "?.??.??" returned after a failed DLL read
                                // matches neither, so bValid stays false and the component is
                                // reported as out of date.
                                MatchCollection ActVal = re.Matches(ActualStr);
                                if (ActVal.Count == 4)
                                {
                                    //calculate actual version number

                                    // incase string starts with "DK453"   


                                    int ActualNo = int.Parse(ActVal[1].Value) * 10000 + int.Parse(ActVal[2].Value) * 100 + int.Parse(ActVal[3].Value);

                                    // The DK numbers must be equal before versions are compared.
                                    // For example, actual "DK453 V1.03.00" gives 10300, which is
                                    // at least 10203 and so valid, while a DK454 actual string is
                                    // invalid against a DK453 requirement whatever its version.
                                    if (int.Parse(ActVal[0].Value) == int.Parse(ReqVal[0].Value))
                                    {
                                        // comparing booter vs booter or os vs os

                                        // check version number
                                        bValid = (ActualNo >= RequiredNo);
                                    }
                                    else
                                    {
                                        // different components - not valid
                                        bValid = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // no required version
                    bValid = true;
                }
            }
            catch
            {
                //ignore exception
            }

            return bValid;
        }

        public static bool GetAutoPowerDownStatus()
        {
            return Program.Instrument.GetAutoPowerdownState();
        }

        /// <summary>
        /// Acts only on a real change: it stores the state, writes it to file, then reapplies the
        /// registry value and timer through UpdateAutoPowerDownSettings.
        /// </summary>
        public static void SetAutoPowerDownStatus(bool bState)
        {
            bool bCurState = Program.Instrument.GetAutoPowerdownState();
            if (bState != bCurState)
            {
                Program.Instrument.SetAutoPowerdownState(bState);
                Program.Instrument.AutoPowerdownState_WriteToFile();
                UpdateAutoPowerDownSettings();
            }
        }

        /// <summary>
        /// The keypad limits the entry to between 120 and 3600 seconds.
        /// </summary>
        public static void SetAutoPowerDownTimeout()
        {
            // One hour (ie number of seconds in one hour)
            const uint MAX_AUTO_POWER_OFF_TIME = 60 * 60;    // max one hour
            const uint MIN_AUTO_POWER_OFF_TIME = 2 * 60;       // min two minutes

            int currentTimeout = Program.Instrument.GetAutoPowerdownTimeout();
            General.SYSTEMTIME currentTime = General.ConvertULToTime((ulong)currentTimeout);

            if (DialogResult.OK == Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_SHUTDOWN_TIME"), currentTime.wHour, currentTime.wMinute, currentTime.wSecond, MAX_AUTO_POWER_OFF_TIME, MIN_AUTO_POWER_OFF_TIME))
            {
                ushort hours = 0;
                ushort minutes = 0;
                ushort seconds = 0;
                Program.TimeKeypad.GetResultTime(ref hours, ref minutes, ref seconds);
                // For example, 0 h 5 min 30 s gives (0*60+5)*60+30 = 330. An unchanged total
                // causes no write.
                int totalseconds = (hours * 60 + (int)minutes) * 60 + (int)seconds;
                if (totalseconds != currentTimeout)
                {
                    SetAutoPowerDownTimeout(totalseconds);
                }
            }
        }

        /// <summary>
        /// Writes to the instrument, the file and the registry/timer only when NewValue differs
        /// from the stored timeout, so repeated calls with the same value do nothing.
        /// </summary>
        public static void SetAutoPowerDownTimeout(int NewValue)
        {
            if (NewValue != Program.Instrument.GetAutoPowerdownTimeout())
            {
                Program.Instrument.SetAutoPowerdownTimeout(NewValue);
                Program.Instrument.AutoPowerdownTimeout_WriteToFile();
                UpdateAutoPowerDownSettings();
            }
        }

        public static void UpdateAutoPowerDownSettings()
        {
            // The registry is updated on every call with the current state and timeout, even when
            // the calibrator form does not exist yet.
            Program.Instrument.AutoPowerdown_WriteToRegistry(Program.Instrument.GetAutoPowerdownState(), Program.Instrument.GetAutoPowerdownTimeout());
            
            if (null != Program.formCalibrator)
            {
                // Activate the form calibrator timer, so the instrument will shut down after the given timeout
                if (Program.Instrument.GetAutoPowerdownState())
                {
                    // When the feature is enabled, the timer is armed with the stored timeout in
                    // seconds; when it is disabled, the timer is switched off instead.
                    Program.Instrument.SetPowerdownTimer(Program.Instrument.GetAutoPowerdownTimeout());
                }
                else
                {
                    Program.Instrument.DisablePowerdownTimer();
                }
            }
        }

        /// <summary>
        /// Formats the converted stored timeout as two-digit hour, minute and second fields joined
        /// by colons.
        /// </summary>
        public static string GetAutoPowerDownTimeout()
        {
            int totalseconds = Program.Instrument.GetAutoPowerdownTimeout();
            General.SYSTEMTIME currentTime = General.ConvertULToTime((ulong)totalseconds);
            return currentTime.wHour.ToString("00") + ":" + currentTime.wMinute.ToString("00") + ":" + currentTime.wSecond.ToString("00");
        }

        /// <summary>
        /// The keypad accepts from 0 up to 99*3600 = 356400 seconds.
        /// </summary>
        public static void SetBacklightTimeout()
        {
            // 99 hours (ie number of seconds in 99 hours)

            const uint MAX_BACKLIGHT_TIMEOUT = 99 * 3600;
            const uint MIN_BACKLIGHT_TIMEOUT = 0;

            int currentTimeout = Program.Instrument.GetBacklightTimeout();
            General.SYSTEMTIME currentTime = General.ConvertULToTime((ulong)currentTimeout);

            if (DialogResult.OK == Program.TimeKeypad.ShowWithLimits(DInstrument.Translate("ID_TIMEOUT"), currentTime.wHour, currentTime.wMinute, currentTime.wSecond, MAX_BACKLIGHT_TIMEOUT, MIN_BACKLIGHT_TIMEOUT))
            {
                ushort hours = 0;
                ushort minutes = 0;
                ushort seconds = 0;
                Program.TimeKeypad.GetResultTime(ref hours, ref minutes, ref seconds);
                int totalseconds = (hours * 60 + (int)minutes) * 60 + (int)seconds;

                // Values from 1 to 4 seconds are raised to 5, so an entry of 3 s is stored as 5;
                // an entry of 0 is kept as 0.
                if (totalseconds > 0 && totalseconds < 5)
                    totalseconds = 5;
                
                if (totalseconds != currentTimeout)
                {
                    SetBacklightTimeout(totalseconds);
                }
            }
        }

        public static string GetBacklightTimeout()
        {
            int totalseconds = Program.Instrument.GetBacklightTimeout();
            General.SYSTEMTIME currentTime = General.ConvertULToTime((ulong)totalseconds);
            return currentTime.wHour.ToString("00") + ":" + currentTime.wMinute.ToString("00") + ":" + currentTime.wSecond.ToString("00");
        }

        public static int GetBacklightIntensity ()
        {
            return Program.Instrument.GetBacklightIntensity();
        }

        /// <summary>
        /// Only a changed value is stored, written to file and applied. Applying it also resends
        /// the current intensity through UpdateBacklightSettings.
        /// </summary>
        public static void SetBacklightTimeout(int NewValue)
        {
            if (NewValue != Program.Instrument.GetBacklightTimeout())
            {
                Program.Instrument.SetBacklightTimeout(NewValue);
                Program.Instrument.BacklightTimeout_WriteToFile();
                UpdateBacklightSettings();
            }
        }

        public static void UpdateBacklightSettings()
        {
            int intensity = Program.Instrument.GetBacklightIntensity();

            // The stored intensity is converted by GetIntensityPercent before being passed to the
            // DLL.
            DLL.AmcSetBacklight(GetIntensityPercent(intensity));

            //// Activate the backlight timer, so the backlight will turn off after the given timeout
            Program.Instrument.SetBacklightTimer(Program.Instrument.GetBacklightTimeout());
        }

        /// <summary>
        /// The date format depends on whether the area of use is North America. Only the date part
        /// of the three strings GetNowString fills is returned.
        /// </summary>
        public static string GetClockDate()
        {
            E_AREA_OF_USE eTemp = Program.Instrument.GetAreaOfUse();

            String sDate = null;
            String sTime = null;
            String sDateTime = null;
            General.GetNowString(ref sDate,
                                 ref sTime,
                                 ref sDateTime,
                                 eTemp == E_AREA_OF_USE.AREA_NORTH_AMERICA);
            return sDate;
        }

        /// <summary>
        /// Pre-fills the text field with today's date in the area's format. DoDateCheck runs only
        /// when SetTextField returns true, and it receives the edited text.
        /// </summary>
        public static void SetClockDate()
        {
            String sFieldDescription = DInstrument.Translate("ID_DATE");

            E_AREA_OF_USE eTemp = Program.Instrument.GetAreaOfUse();

            String sDate = null;
            String sTime = null;
            String sDateTime = null;

            General.GetNowString(ref sDate,
                                 ref sTime,
                                 ref sDateTime,
                                 eTemp == E_AREA_OF_USE.AREA_NORTH_AMERICA);

            if (GFormCalibrator.SetTextField(sFieldDescription, ref sDate, 8, false))
            {
                DoDateCheck(sDate);
            }
        }
    }
}
