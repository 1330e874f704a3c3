//
// These are the "Menu Delegates".
// These are code Delegates to run when MenuItems are selected within Menus.
// MenuItems are built and entered into Menus in Menus.cs.
// The MenuItem GetValDelegates declared in Menus.cs point to functions in this file.

using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleVel;
using Welvirix.UI.Forms;
using System.IO;

using LowLevel;
using Welvirix.Logging;
using NorleVel.Utilities;

namespace Welvirix.MenuDelegates
{
	public static partial class MD
	{
		/// <summary>
		/// Copy overwrites any existing destination file, and any exception is reported only
		/// through the copy error message.
		/// </summary>
		static void ReplyConfirmCopy()
		{
			try
			{
				System.IO.File.Copy(CopySourceFilename, CopyDestinationFilename, true);
					AmcFileTools.ShowFileCopyComplete();
			}
			catch (Exception ex)
			{
					AmcFileTools.ShowFileCopyError();
			}
			// Runs after both success and failure, so a later confirmation cannot copy with stale
			// paths.
			CopySourceFilename = string.Empty;
			CopyDestinationFilename = string.Empty;
		}

		/// <summary>
		/// Copies the currently-selected logging file to a known place on the USB stick,
		/// with a filename exactly matching the sub-directory for that logging file (so
		/// it will be identifiably aligned with the logging data) </summary>
		/// <remarks>Note: This operates only on the currently selected log</remarks>
		public static void TransferUsbStick()
		{

			if(Directory.Exists(NorleVel.Utilities.AmcFileTools.UsbStickRoot))
			{
				// An empty result (no files or cancelled) fails File.Exists below, so nothing is
				// copied.
				string sourcePath = SelectDataLogFile(GetPath(DataLogging.m_DefaultStorageArea));  // "\NANDFlash\AMC\DPI706\Logging\TestLogging02"
				if (File.Exists(sourcePath))
				{
					string sourceDirname = Path.GetDirectoryName(sourcePath);  // "\NANDFlash\AMC\DPI706\Logging\TestLogging02"
					string logFileBaseName = sourceDirname.Split(Path.DirectorySeparatorChar).Last();  // "TestLogging02"
					// The root and name are concatenated without a separator, so UsbStickRoot must
					// end with one. Example: "...\Logging\TestLogging02\DPI612.DataLog" gives
					// "TestLogging02.csv" at the stick root.
					string destinationFilename = NorleVel.Utilities.AmcFileTools.UsbStickRoot + logFileBaseName + ".csv";

					SafeCopy(sourcePath, destinationFilename);
				}
			}
		}


		/// <summary>
		/// The method returns the Present or Not Present color and text. It is used be the main Data Logging menus to display the correct information on the menu soft keys. </summary>
		public static string GetUsbStickPresent()
		{

			if(Directory.Exists(NorleVel.Utilities.AmcFileTools.UsbStickRoot))
			{
					return DInstrument.Translate("ID_PRESENT");
			}
			else
			{
					return DInstrument.Translate("ID_NOT_PRESENT");
			}
		}


		/// <summary>
		/// Asks user to select a logging file (logging file = a .csv file in a sub-directory named with the logging file name), and transmits it to the RS232 port</summary>
		public static void TransferRS232()
		{
			string selection = SelectDataLogFile(GetPath(DataLogging.m_DefaultStorageArea));

			// Empty when nothing was selected, so nothing is transmitted.
			if(File.Exists(selection))
			{
				GFormCalibrator.TransmitFile(selection, "\r", "\r\n");
			}
		}

		/// <summary>
		/// Returns the RS232 ready text shown on the menu soft keys. </summary>
		public static string GetRS232Ready()
		{
			return "";
		}


		/// <summary>
		/// Allows user to select a logging file (logging file = a .csv file in a sub-directory named with the logging file name). </summary>
		static string SelectDataLogFile()
		{
			return SelectDataLogFileEx(null);
		}

		static string SelectDataLogFile(string area)
		{
			return SelectDataLogFileEx(area);
		}

		/// <summary>
		/// Searches through the selected logging directory which contains all the logging sessions.
		/// Displays the array of logging session names in a selection list. </summary>
		static string SelectDataLogFileEx(string area)
		{
			string[] dataFilenames;
			string[] foldernames;
			string fileSelected = string.Empty;
			// GetFolders returns parallel arrays: full folder paths and display names, in the same
			// order. The selected list index is applied to dataFilenames, so both must have the
			// same length and order.
			string file = NorleVel.Program.Instrument.GetLoggingDataPath();
			NorleVel.Utilities.AmcFileTools.GetFolders( file, out dataFilenames, out foldernames, area);
			if (dataFilenames.Length <= 0)
			{
				NorleVel.Utilities.AmcFileTools.ShowMbNoFiles();
			}
			else
			{
				// The user can select between some or all of the files
				// Build an array of file info and feed that back to the user
				DirectoryInfo dirInfo;
				string[] fileInfo = new string[dataFilenames.Length];
				for (int i = 0; i < dataFilenames.Length; i++)
				{
					dirInfo = new DirectoryInfo(dataFilenames[i]);
					fileInfo[i] = dirInfo.CreationTime.ToString(GFormCalibrator.GetDateTimeFormatString(false));
				}
				DialogResult result = NorleVel.Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_SELECT_FILE"), foldernames, -1);
				if (result == DialogResult.OK)
				{
					int index = NorleVel.Program.formSelectionList.getSelectedIndex();
					fileSelected = dataFilenames[index];
					// Selecting a file also makes it the current session, even when the caller
					// only transfers it.
					DataLogging.m_SessionFullname = fileSelected;
					DataLogging.m_Session = Path.GetFileName(fileSelected);
					// The result is the data file inside the session folder, e.g.
					// "...\TestLogging02\DPI612.DataLog", not the folder itself.
					fileSelected = Path.Combine(fileSelected, "DPI612.DataLog");
				} // else do nothing - there's no selection selected.
			} // else there were some data files

			// Empty string when there are no sessions or the list is cancelled.
			return fileSelected;
		}


		/// <summary>
		/// Returns the available space of the default storage area. </summary>
		public static string GetInternalSpace()
		{
			return GetStorageSpace(GetPath(DataLogging.m_DefaultStorageArea));

		}


		/// <summary>
		/// Returns the available space of the SD card. </summary>
		public static string GetSdCardSpace()
		{
			return GetStorageSpace(AmcFileTools.SdCardRoot);

		}


		/// <summary>
		/// Returns the available space of the USB stick. </summary>
		public static string GetUsbStickSpace()
		{
			if(Directory.Exists(NorleVel.Utilities.AmcFileTools.UsbStickRoot))
				return GetStorageSpace(NorleVel.Utilities.AmcFileTools.UsbStickRoot);
			else
				return DInstrument.Translate("ID_NOT_PRESENT");
		}


		/// <summary>
		/// Queries windows to determine number of bytes available for writing.  Returns a string which is simply the count in megabytes with " available" after it
		/// or empty string when information could not be obtained. </summary>
		public static string GetStorageSpace(string root)
		{
			string space = AmcFileTools.GetStorageSpaceStr(root);
			if (space == string.Empty)
			{
				// Empty means the space could not be read; it is returned as is, so no "available"
				// suffix is shown.
				return space; // failed
			}
			else
			{
				// Success
				return space +" "+ DInstrument.Translate("ID_AVAILABLE");
			}
		}


		/// <summary>
		/// Present a numeric entry field with a suggested filename and the possibility to change it. </summary>
		public static void SetDataLogFilenameUSB()
		{
			// Nothing happens while no stick is mounted. The area is switched before the prompt so
			// the prompt applies to USB.
			if(Directory.Exists(NorleVel.Utilities.AmcFileTools.UsbStickRoot))
			{
				// Setup for USB and perform a filename prompt.
				DataLogging.m_StorageArea = E_STORAGE_AREA.USB_STICK;
				// Cancel, an invalid name or an existing session all return false, which restores
				// the default area.
				if (SetDataLogFilename() == false)
				{
					// On failed prompt, reset default area.
					DataLogging.m_StorageArea = DataLogging.m_DefaultStorageArea;
				}
				NorleVel.Program.navigationRemoveFromTop(false);
			}
		}


		/// <summary>
		/// Present a numeric entry field with a suggested filename and the possibility to change it. </summary>
		public static void SetDataLogFilenameInternal()
		{
			// Ensures default area, and then perform a filename prompt.
			DataLogging.m_StorageArea = DataLogging.m_DefaultStorageArea;
			// The result is ignored; the area is already the default either way.
			SetDataLogFilename();
			NorleVel.Program.navigationRemoveFromTop(false);
		}


		/// <summary>
		/// Present a numeric entry field with a suggested filename and the possibility to change it. </summary>
		public static bool SetDataLogFilename()
		{
			bool success = false;
			// The current session name, without extension, is offered as the suggestion.
			string sugg = Path.GetFileNameWithoutExtension(DataLogging.m_Session);
			if (GFormCalibrator.SetTextField(DInstrument.Translate("ID_LOG_FILE"), ref sugg, 10, false))
			{
				// Validate the new filename
				if (AmcFileTools.CheckValidFilename(sugg))
				{
					// An existing session name is refused with a message, and the current session
					// stays unchanged.
					if (DataLogging.CheckSessionExists(sugg))
					{
						NorleVel.Utilities.AmcFileTools.MbFileExists();
					}
					else
					{
						DataLogging.m_Session = sugg;
						success = true;
					}
				}
			}
			// True only when the name was entered, valid and new.
			return success;
		}


		/// <summary>
		/// Returns the suggested filename. </summary>
		public static string GetDataLogSuggestedFilename()
		{
			string sFilename = DataLogging.m_Session;
			return sFilename;
		}


		/// <summary>
		/// Updates the UI with the correct image for the logging area. </summary>
		public static Image GetFileStoreImage()
		{
			Image img;
			switch (DataLogging.m_StorageArea)
			{
				case E_STORAGE_AREA.SD_CARD:
					img = null;
					break;

				case E_STORAGE_AREA.USB_STICK:
					img = null;
					break;

				default:
					img = null;
					break;
			}
			return img;
		}


		/// <summary>
		/// Returns the text for the storage area type and does not include space details. </summary>
		public static string GetFileStoreText()
		{
			// Only the USB stick has a label; all other areas return an empty string.
			switch (DataLogging.m_StorageArea)
			{
				case E_STORAGE_AREA.USB_STICK:
					return "USB";
				default:
					return "";
			}
		}

		/// <summary>
		/// Returns the file name. </summary>
		public static string GetDataLogFilename()
		{
			return DataLogging.m_Session;
		}


		/// <summary>
		/// Returns the value of the trigger as a string. </summary>
		public static string GetDataLogTrigger()
		{
			// The enum value is used directly as an index, so E_DATALOG_TRIGGER order must match
			// m_TriggerTypeStrArray.
			return DataLogging.m_TriggerTypeStrArray[(int)(DataLogging.m_Trigger)];
		}


		/// <summary>
		/// Calls the String Pick List. This functionality is incorrectly used by the Numeric Pick List.  </summary>
		public static void ChooseDataLogTrigger()
		{
			string sTriggerType = GetDataLogTrigger();
			string[] StringsForSelectionList = GetDataLogTriggerArray();
			NorleVel.Program.navigationGetTop().getVal("", sTriggerType, StringsForSelectionList, SetDataLogTrigger);
		}


		/// <summary>
		/// Use this array to create a string selection list. </summary>
		public static string[] GetDataLogTriggerArray()
		{
			return DataLogging.m_TriggerTypeStrArray;
		}


		/// <summary>
		/// Called by the String Pick List to set the value. </summary>
		public static void SetDataLogTrigger(string SelectedString)
		{
			// Only the string at index 0 selects KEYPRESS; any other string, including an unknown
			// one, selects PERIODIC.
			if (SelectedString == DataLogging.m_TriggerTypeStrArray[0])
				DataLogging.m_Trigger = E_DATALOG_TRIGGER.KEYPRESS;
			else
				DataLogging.m_Trigger = E_DATALOG_TRIGGER.PERIODIC;
		}


		/// <summary>
		/// Present a text entry field with the current period and the possibility to change it. </summary>
		public static void SetDataLogPeriod()
		{
			int nOriPeriod = 0;
			nOriPeriod = DataLogging.m_Period;
			// m_Period is in seconds and is shown as hh:mm:ss.
			NorleVel.Main.General.SYSTEMTIME SysTimeStruct = NorleVel.Main.General.ConvertULToTime((System.UInt64)(nOriPeriod));
			string title = DInstrument.Translate("ID_PERIOD");
			string timeStr = null;
			ushort hour = 0;
			ushort minute = 0;
			ushort second = 0;
			timeStr = string.Format("{0:d2}:{1:d2}:{2:d2}", SysTimeStruct.wHour, SysTimeStruct.wMinute, SysTimeStruct.wSecond);
			if (GFormCalibrator.SetTextField(title, ref timeStr, 8, false))
			{
				if (DoTimeCheck(timeStr, false))
				{
					GetResultTime(timeStr, ref hour, ref minute, ref second);
					// Example: "01:30:15" gives (1*60+30)*60+15 = 5415 seconds.
					int nNewPeriod = ((hour * 60 + minute) * 60 + second);
					if (nNewPeriod != nOriPeriod)
						DataLogging.m_Period = nNewPeriod;
				}
				else
					SetDataLogPeriod();
			}
		}


		/// <summary>
		/// Returns a string of the current value.
		/// If the logging trigger is not periodic, we are not supposed to see the period on the menu. </summary>
		public static string GetDataLogPeriod()
		{
			int nPeriod;
			// Key-press logging has no period, so an empty string hides it on the menu.
			if (DataLogging.m_Trigger == E_DATALOG_TRIGGER.KEYPRESS)
				return string.Empty;
			else
				nPeriod = DataLogging.m_Period;
			{
				NorleVel.Main.General.SYSTEMTIME SysTimeStruct = NorleVel.Main.General.ConvertULToTime((System.UInt64)(nPeriod));
				return SysTimeStruct.wHour.ToString("00") + ":" + SysTimeStruct.wMinute.ToString("00") + ":" + SysTimeStruct.wSecond.ToString("00");
			}
		}


		/// <summary>
		/// Used to inform the dll to switch automatic transfter on or off when the firmwave comes back up </summary>
		public static void SetAutoTransferState(bool bNewState)
		{
			// Only a change is stored, and it is also passed to the instrument so both stay in
			// step.
			if (bNewState != DataLogging.m_AutoUsbTransfer)
			{
				DataLogging.m_AutoUsbTransfer = bNewState;
				NorleVel.Program.Instrument.SetAutoUsbTransfer(bNewState);
			}
		}


		/// <summary>
		/// Returns a bool indicating whether the logging data should be automatically transferred to a USB stick. </summary>
		public static bool GetAutoTransferState()
		{
			return DataLogging.m_AutoUsbTransfer;
		}


		/// <summary>
		/// Used to view the current log file. </summary>
		public static void ViewLogFile()
		{
			GMessageBox.ShowDialog("AmcGraph", DInstrument.Translate("ID_FILE_ERROR"), GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation, false);
		}





/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
///////  Setup  /////////
		// Used by GetShortUnitsArray to make a sliding window for list of available units.
		public static int NextUnit
		{
			// Start index of the next four-unit chunk returned by GetShortUnitsArray; ChooseUnits
			// resets it to 0.
			get { return nextUnit; }
			set { nextUnit = value; }
		}

		/// <summary>
		/// Returns the current Units for use in the Main Setup Menus. </summary>
		public static string GetUnitsString()
		{
			FunctionData FuncData = Menus.CurrentContext.FunctionSettings;
			return FuncData.GetUnitsString();
		}

		static int UnitsStringToInt(string sUnits)
		{
			string[] units = GetUnitsArray();
			int ret = 0;
			// An unknown string falls back to index 0, the first unit.
			for (int i = 0; i < units.Length; i++)
			{
				if (units[i] == sUnits)
				{
					ret = i;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Called by the String Pick List to set the value. </summary>
		public static void SetUnits(string SelectedString)
		{
			// No function settings means nothing to change; this check must stay before
			// GetUnitsString, which dereferences them.
			if (Menus.CurrentContext.FunctionSettings != null)
			{
				if (SelectedString != GetUnitsString())
				{
					// The index is taken from the full units array, so strings from any chunk map
					// correctly.
					NorleVel.Program.formCalibrator.SetUnits((int)Menus.CurrentContext.FunctionArea, UnitsStringToInt(SelectedString));
					NorleVel.FunctionViews.FunctionView fView = NorleVel.Program.formCalibrator.GetFunctionView(Menus.CurrentContext.FunctionArea);
					if (fView != null)
						fView.UpdateMenuContext();
				}
			}
		}

		/// <summary>
		/// Return an array to create a pick list of available Units for the chosen function. </summary>
		public static string[] GetUnitsArray()
		{
			// Use the test function event which will have Units for various types of functions.
			NorleVel.FunctionData testFuncData = Menus.CurrentContext.FunctionSettings;
			// Requires Menus.CurrentContext.FunctionSettings to be non-null.
			return FunctionData.GetUnitsStringArray(testFuncData.GetUnitsType());
		}

		/// <summary>
		/// Return an array with 4 of the remaining list left.  call repeatedly to cycle through full list.  See "NextUnit" variable. </summary>
		public static string[] GetShortUnitsArray()
		{
			List<string> retList = new List<string>();
			int count = 0;
			NorleVel.FunctionData testFuncData = Menus.CurrentContext.FunctionSettings;
			string[] ret = FunctionData.GetUnitsStringArray(testFuncData.GetUnitsType());   // full list.

			// Example: with 10 units, successive calls return 4, 4 and 2 units, then an empty
			// array until NextUnit is reset.
			while ((NextUnit < ret.Length) && (count < 4))
			{
				retList.Add(ret[NextUnit]);
				count++;
				NextUnit++;
			}

			return retList.ToArray();
		}

		/// <summary>
		/// Calls the String Pick List. This functionality is incorrectly used by the Numeric Pick List.  </summary>
		public static void ChooseUnits()
		{

			// Prepare the index that "GetShortUnitsArray" uses for list chunking.
			NorleVel.FunctionData testFuncData = Menus.CurrentContext.FunctionSettings;
			// Reset before the first chunk so the list starts at the first unit.
			NextUnit = 0;

			// Functions with only one unit option show no list.
			if (FunctionData.GetNumberOfUnitsOptions(testFuncData.GetUnitsType()) > 1)
			{
				string sFunctionUnits = GetUnitsString();
				string[] StringsForSelectionList = GetShortUnitsArray();

				NorleVel.Program.navigationGetTop().setupButtonsForUnits(sFunctionUnits);

				NorleVel.Program.navigationGetTop().getVal("", sFunctionUnits, StringsForSelectionList, SetUnits);
			}
		}

		/// <summary>
		/// Replaces the Pick List with another one containing the next available 4 Units. </summary>
		public static void showNextUnits()
		{
			string sFunctionUnits = GetUnitsString();
			// NextUnit is not reset here, so after the last chunk this shows an empty list.
			string[] StringsForSelectionList = GetShortUnitsArray();

			NorleVel.Program.navigationGetTop().getVal("", sFunctionUnits, StringsForSelectionList, SetUnits);
		}


		/// <summary>
		/// Handles allowing users to set the function label that will contain their own comments displayed during the UI update.
		/// Using the NorleVel.Setup.MeasureObservedFunctionData.GetLabel and SetLabel methods. </summary>
		public static void SetObservedFunctionLabel()
		{
			// The explicit cast throws unless the current settings are
			// MeasureObservedFunctionData.
			NorleVel.Setup.MeasureObservedFunctionData Settings = (NorleVel.Setup.MeasureObservedFunctionData)(Menus.CurrentContext.FunctionSettings);
			string sLabel = Settings.GetLabel();
			if (GFormCalibrator.SetTextField(DInstrument.Translate("ID_EDIT_LABEL"), ref sLabel, 10, false))
			{
				if (sLabel != Settings.GetLabel())
				{
					// The label is applied through formCalibrator, and only when it differs from
					// the current one.
					NorleVel.Program.formCalibrator.SetFunctionLabel((int)Menus.CurrentContext.FunctionArea, sLabel);
				}
			}
		}

		/// <summary>
		/// Returns a string of the label on the Function Menu.
		/// If the Function has been set to NorleVel.Setup.MeasureObservedFunctionData via NorleVel.FunctionData.GetFunctionPhysicalID </summary>
		public static string GetObservedFunctionLabel()
		{
			string sLabel = "";
			if (Menus.CurrentContext.FunctionSettings != null)
			{
				NorleVel.Setup.MeasureObservedFunctionData Settings = (NorleVel.Setup.MeasureObservedFunctionData)(Menus.CurrentContext.FunctionSettings);
				sLabel = Settings.GetLabel();
			}
			return sLabel;
		}

		/// <summary>
		/// Returns an array of string values for the resolution such as 1, 0.1, 0.001....etc. For use in creating a pick list.  </summary>
		public static string[] GetObservedDisplayResolutionArray()
		{
			// The position equals the number of decimal places: index 3 is "0.001", meaning 3
			// places. Keep this order.
			List<string> retListValues = new List<string>();

			retListValues.Add("1");
			retListValues.Add("0.1");
			retListValues.Add("0.01");
			retListValues.Add("0.001");
			retListValues.Add("0.0001");
			retListValues.Add("0.00001");
			retListValues.Add("0.000001");

			return retListValues.ToArray();
		}

		/// <summary>
		/// Returns the index in 'sDisplayResolution' into the list provided by 'GetObservedDisplayResolutionArray'. </summary>
		static int ObservedDisplayResolutionStringIndex(string sDisplayResolution)
		{
			// Convert the string to an int.
			string[] DisplayResolutionOptions = GetObservedDisplayResolutionArray();
			int ret = 0;
			for (int i = 0; i < DisplayResolutionOptions.Length; i++)
			{
				if (DisplayResolutionOptions[i] == sDisplayResolution)
				{
					ret = i;
					break;
				}
			}
			// An unknown string maps to 0 decimal places.
			return ret;
		}

		/// <summary>
		/// Set the number of decimal places shown on the Function Menu. Will convert a Text value such as "0.001" to an integer value (3) to pass to 'NorleVel.Program.formCalibrator.SetFunctionResolution'. </summary>
		public static void SetObservedFunctionResolution(string SelectedString)
		{
			int selectedResolution = ObservedDisplayResolutionStringIndex(SelectedString);
			NorleVel.Setup.MeasureObservedFunctionData Settings = (NorleVel.Setup.MeasureObservedFunctionData)(Menus.CurrentContext.FunctionSettings);
			int iNumDecPlaces = Settings.GetNumDecimalPlaces();
			if (selectedResolution != iNumDecPlaces)
				NorleVel.Program.formCalibrator.SetFunctionResolution((int)Menus.CurrentContext.FunctionArea, selectedResolution);
		}

		/// <summary>
		/// Handles allowing users to set the display resolution that will be displayed during the UI update.
		/// For the Temperature Simulation Functions which is set via NorleVel.Setup.MeasureObservedFunctionData.GetNumDecimalPlaces and SetNumDecimalPlaces. </summary>
		public static void ChooseObservedDisplayResolution()
		{
			// Get the current display resolution and convert it to a string. ie 3 decimal places = "0.001".
			string sCurrDisplayResolution = GetObservedFunctionResolution();

			// Get the list of possible values from this form itself.
			string[] DisplayResolutionOptions = GetObservedDisplayResolutionArray();

			// Launch the String Menu, passing the callbacks and the arrays of current strings.
			NorleVel.Program.navigationGetTop().getVal("", sCurrDisplayResolution, DisplayResolutionOptions, SetObservedFunctionResolution);
		}

		/// <summary>
		/// Returns the number of decimal places which can on show on the Function Menu unlike the Measure/Source/Calibration which use 'NorleVel.FunctionData.GetDisplayResolution' to get the display resolution. </summary>
		public static string GetObservedFunctionResolution()
		{
			NorleVel.Setup.MeasureObservedFunctionData Settings = (NorleVel.Setup.MeasureObservedFunctionData)(Menus.CurrentContext.FunctionSettings);
			int iNumDecPlaces = Settings.GetNumDecimalPlaces();
			string[] DisplayResolutionOptions = GetObservedDisplayResolutionArray();
			// A stored value outside 0 to 6 is shown as "1", which is 0 places. Only the display
			// changes; the stored value stays as it is.
			if (iNumDecPlaces < 0 || (iNumDecPlaces >= DisplayResolutionOptions.Length))
			{
				iNumDecPlaces = 0;
			}
			return DisplayResolutionOptions[iNumDecPlaces];
		}

		/// <summary>
		/// Calls the String Pick List. This functionality is incorrectly used by the Numeric Pick List.  </summary>
		public static void ChooseCH1Volts()
		{
			int sel = NorleVel.Program.Instrument.UserFunction.GetCH1VoltsSourceSelection();
			string[] arr = NorleVel.FunctionData.GetCH1VoltsSelectionArray();
			// The stored selection is used as an index, so it must be within the array from
			// GetCH1VoltsSelectionArray.
			string Function1VoltsSetting = arr[sel];
			NorleVel.Program.navigationGetTop().getVal("", Function1VoltsSetting, arr, SetCH1VoltsSelection);
		}

		/// <summary>
		/// Bind the Units of ...(ChooseCH1Volts)... to the setter. </summary>
		public static void SetCH1VoltsSelection(string s10VSettingString)
		{
			if (s10VSettingString != GetCH1VoltsSelectionString())
			{
				// Anything other than the Off or 10V string selects 2. The mapping is 0 Off, 1
				// 10V, 2 otherwise.
				int sel = 2;
				if (s10VSettingString == DInstrument.GetLanguageString("ID_OFF"))
				{
					sel = 0;
				}
				else if (s10VSettingString == DInstrument.GetLanguageString("10V"))
				{
					sel = 1;
				}
				SetCH1VSourceSelection(sel);
			}
		}

		/// <summary>
		/// Calls the String Pick List. This functionality is incorrectly used by the Numeric Pick List.  </summary>
		public static void ChooseCH2Volts()
		{
			string sSetting = GetLoopPowerSelectionString();
			string[] LoopPowers = NorleVel.FunctionData.GetCH2VoltsSelectionArray();
			NorleVel.Program.navigationGetTop().getVal("", sSetting, LoopPowers, SetCH2VoltsSelection);
		}

		/// <summary>
		/// Higher level function to ensure MenuStructure is up to date when Loop V is changed </summary>
		/// <remarks>List of CH2 Volts.Must be in the same order as the GetCH2VolsSelectionArray.</remarks>
		public static void SetCH2VoltsSelection(string sCH2VoltsSettingString)
		{
			if (sCH2VoltsSettingString != GetLoopPowerSelectionString())
			{
				E_CH2_VOLTS eLoopVolts = E_CH2_VOLTS.V0;
				string[] LoopPowers = NorleVel.FunctionData.GetCH2VoltsSelectionArray();
				// Only index 0 selects V0; any other entry selects V24, so the 0V entry must stay
				// first.
				if (sCH2VoltsSettingString == LoopPowers[0])
				{
					eLoopVolts = E_CH2_VOLTS.V0;
				}
				else
				{
					eLoopVolts = E_CH2_VOLTS.V24;
				}
				NorleVel.Program.Instrument.UserFunction.SetLoopSelection(eLoopVolts);
			}
		}

		/// <summary>
		/// Set the instance level Area of Use, which also ultimately sets the device's region of use. </summary>
		public static void SetAreaOfUse(E_AREA_OF_USE eRegion)
		{
			// Only a change is applied, in this order: set in memory, write to file, push to the
			// DLL.
			if (eRegion != NorleVel.Program.Instrument.GetAreaOfUse())
			{
				NorleVel.Program.Instrument.SetAreaOfUse(eRegion);
				NorleVel.Program.Instrument.AreaOfUse_WriteToFile();
				MD.UpdateAreaOfUseSettings();
			}
		}

		/// <summary>
		/// Refreshes the device area of use from the local variable in the C# code.  Networking is handled in the dll, and this will pass the REGION ID value to it.
		/// <para>Note: the area of use dictates what IDOS function becomes available in the UI.</para> </summary>
		public static void UpdateAreaOfUseSettings()
		{
			DLL.AmcSetAreaOfUse((int)NorleVel.Program.Instrument.GetAreaOfUse());
		}

		/// <summary>
		/// Set the instance level USB Client Port Mode. </summary>
		public static void SetUpUSBClientPortMode(int iMode)
		{
			// Modes outside 0 to 2 are ignored without any message.
			if (iMode >= 0 && iMode < 3)
			{
				// Write the values into the SetupData class.
				NorleVel.Program.Instrument.USBClientPortMode_WriteToFile();
				UpdateUSBClientPortMode();
			}
		}

		/// <summary>
		/// Refreshes the USB client port mode. </summary>
		public static void UpdateUSBClientPortMode()
		{
			DLL.AmcSetUSBMode(NorleVel.Program.Instrument.GetUSBClientPortMode(), 1, 0);
		}

		/// <summary>
		/// Is called early in the Intialise of Dashboard and every time the user exits System Setup menu. </summary>
		public static void CheckCalDue()
		{
			// This method only raises the overdue flag and refreshes the background; it does not
			// clear the flag.
			if (NorleVel.Program.Instrument.GetCalDueNotificationState())
			{
				if (NorleVel.Program.Instrument.QueryCalOverdue())
				{
					NorleVel.Program.startState.isCalibrationOverdue = true;
					NorleVel.Program.startState.calibrationOverdueDate = NorleVel.Program.Instrument.GetNextCalDateString();
					NorleVel.Program.dashboard.refreshBackground();
					NorleVel.Program.SetBackground();
				}
			}
		}

		/// <summary>
		/// Allow the user to edit their serial number and persist it correctly to INames and update the internationalisation functions. </summary>
		public static void SetSerialNumber(int iNewSerialNumber)
		{
			// Set, persist, then push to the DLL, so the DLL reads the new value.
			NorleVel.Program.Instrument.SetSerialNumber(iNewSerialNumber);
			NorleVel.Program.Instrument.SerialNumber_WriteToFile();
			MD.UpdateSerialNumber();
		}

		/// <summary>
		/// Sets the instrument brand from the brand id and writes it to file. </summary>
		/// <param name="iBrandId"> 8 selects the DPI612 brand, any other value the DPI611 brand. </param>
		public static void SetBrandId(int iBrandId)
		{
			switch (iBrandId)
			{
				case 8:
					NorleVel.Program.Instrument.SetBrand(E_BRAND.BRAND_DPI612);
					break;

				case 4:
				default:
					NorleVel.Program.Instrument.SetBrand(E_BRAND.BRAND_DPI611);
					break;
			}

			NorleVel.Program.Instrument.Brand_WriteToFile();
		}

		/// <summary>
		/// Refreshes the new serial nunmber. </summary>
		public static void UpdateSerialNumber()
		{
			DLL.AmcSetSerialNumber(NorleVel.Program.Instrument.GetSerialNumber());
		}

		/// <summary>
		/// Sets the assembly id, writes it to file and refreshes it. </summary>
		public static void SetAssemblyId(int iAssemblyId)
		{
			NorleVel.Program.Instrument.SetAssemblyId(iAssemblyId);
			NorleVel.Program.Instrument.AssemblyId_WriteToFile();
			MD.UpdateAssemblyId();
		}

		/// <summary>
		/// Refreshes the assembly number. </summary>
		public static void UpdateAssemblyId()
		{
			DLL.AmcSetAssemblyId(NorleVel.Program.Instrument.GetAssemblyId());
		}

		/// <summary>
		/// Refreshes. </summary>
		public static void UpdateCalDueDate()
		{
		NorleVel.Main.General.SYSTEMTIME LocalTime = new NorleVel.Main.General.SYSTEMTIME();
			NorleVel.Program.Instrument.GetNextCalDate(ref LocalTime);
			// The DLL takes day, month, year in that order.
			DLL.AmcSetCalDueData(LocalTime.wDay, LocalTime.wMonth, LocalTime.wYear);
		}

		/// <summary>
		/// Refreshes. </summary>
		public static void UpdateLastCalDate()
		{
		NorleVel.Main.General.SYSTEMTIME LocalTime = new NorleVel.Main.General.SYSTEMTIME();
			NorleVel.Program.Instrument.GetLastCalDate(ref LocalTime);
			DLL.AmcSetLastCalData(LocalTime.wDay, LocalTime.wMonth, LocalTime.wYear);
		}

		/// <summary>
		/// Checks to see if the battery is low and then shows a warning, otherwise asks the user to confirm the upgrade
		/// and writes the upgrade marker file. </summary>
		public static void UpgradeFirmware()
		{
			if (BatteryLow())
			{
				ShowBatteryLevelWarning();
			}
			else
			{
				ConfirmUpgradeFirmware();
			}
		}


		/// <summary>
		/// Returns a boolean indicating whether the battery is low while running without external power. </summary>
		static bool BatteryLow()
		{

			int BatteryLevel = 0;
			bool UsingBackupBattery = false;
			// Starts nonzero, so if the call leaves it unchanged the battery is not treated as
			// low.
			int extPowerExists = 255;
			int BatteryChr = 0;

			DLL.AmcGetBatteryState(ref BatteryLevel, ref UsingBackupBattery, ref extPowerExists, ref BatteryChr);

			// Blocks only on battery power below 40. Example: level 39 with external power still
			// allows the upgrade.
			return (extPowerExists == 0) && (BatteryLevel < 40);
		}

		static void ShowBatteryLevelWarning()
		{
			GMessageBox.ShowDialog(@"ID_UPGRADE", @"ID_BATTERY_LEVEL_TOO_LOW_FOR_UPGRADE", GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
		}

		private static void ConfirmUpgradeFirmware()
		{
			System.Windows.Forms.DialogResult result;
			result = GMessageBox.ShowDialog(@"ID_CONFIRM_SOFTWARE_UPGRADE", @"ID_ARE_YOU_SURE_UPGRADE_UI_", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				System.IO.StreamWriter myfile;
				// CreateText creates or truncates an empty marker file; only its presence is
				// written here.
				myfile = System.IO.File.CreateText("\\NANDFlash\\AMC\\AppUpgrade");
				myfile.Close();
				GMessageBox.ShowDialog(@"ID_USER_INTERFACE_SOFTWARE_UPGRADE", @"ID_FULLY_POWERDOWN_AND_UPGRATE_FROM_USB", GMessageBoxButtons.None, GMessageBoxIcon.Hand);
			}
		}

		public static void OSUpgradeFunction()
		{
			if (BatteryLow())
			{
				ShowBatteryLevelWarning();
			}
			else
			{
				ConfirmOSUpgrade();
			}
		}

		private static void ConfirmOSUpgrade()
		{
			System.Windows.Forms.DialogResult result;
			result = GMessageBox.ShowDialog(@"ID_CONFIRM_SOFTWARE_UPGRADE", @"ID_ARE_YOU_SURE__UPGRADE_OS_", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				System.IO.StreamWriter myfile;
				myfile = System.IO.File.CreateText("\\NANDFlash\\AMC\\OSUpgrade");
				myfile.Close();
				GMessageBox.ShowDialog(@"ID_OS_UPGRADE", @"ID_FULLY_POWERDOWN_AND_UPGRATE_FROM_USB", GMessageBoxButtons.None, GMessageBoxIcon.Hand);
			}
		}

		public static void UpgradeFPGAFirmware()
		{
			if (BatteryLow())
			{
				ShowBatteryLevelWarning();
			}
			else
			{
				ConfirmUpgradeFPGAFirmware();
			}
		}

		private static void ConfirmUpgradeFPGAFirmware()
		{
			// Two confirmations are needed. Declining either one leaves no FPGA marker file.
			System.Windows.Forms.DialogResult result = GMessageBox.ShowDialog(@"ID_CH1_FPGA", @"ID_ARE_YOU_SURE_UPGRADE_UI_", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question, true);

			if (result == System.Windows.Forms.DialogResult.Yes)
			{
				result = GMessageBox.ShowDialog("ID_CH1_FPGA", "ID_PLEASE_ENSURE_USB_", GMessageBoxButtons.OKCancel, GMessageBoxIcon.Hand, true);
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					System.IO.StreamWriter myfile = System.IO.File.CreateText("\\NANDFlash\\AMC\\FpgaUpgrade");
					myfile.Close();

					GMessageBox.ShowDialog("ID_CH1_FPGA", "ID_FULLY_POWERDOWN_AND_UPGRATE_FROM_USB", GMessageBoxButtons.None, GMessageBoxIcon.Hand);
				}
			}
		}


		/// <summary>
		/// Returns an array of Window(s) which are windows owned by the specified window.  i.e. this is the routine to call to get a list of the current dialogs. </summary>
		public static Window[] EnumerateWindows(IntPtr ParentWindow)
		{
			System.Collections.ArrayList retList = new System.Collections.ArrayList();
			IntPtr ChildWindow = IntPtr.Zero;
			Window res = null;
			IntPtr WinParent = IntPtr.Zero;
			StringBuilder buff = null;
			int length = 0;
			ChildWindow = Native.GetActiveWindow();
			// Starts at the first window in the active window's z-order level and walks every
			// sibling. It keeps only those whose GetParent result equals ParentWindow.
			ChildWindow = Native.GetWindow(ChildWindow, Native.GW_HWNDFIRST);
			while (ChildWindow != IntPtr.Zero)
			{
				WinParent = Native.GetParent(ChildWindow);
				if (WinParent == ParentWindow)
				{
					length = Native.GetWindowTextLength(ChildWindow);
					res = new Window();
					if (length > 0)
					{
						// One extra character for the terminating null written by GetWindowText.
						buff = new StringBuilder(length + 1);
						Native.GetWindowText(ChildWindow, buff, buff.Capacity);
						res.Text = buff.ToString();
					}
					else
					{
						res.Text = string.Empty;
					}
					res.Handle = ChildWindow;
					res.IsVisible = Native.IsWindowVisible(ChildWindow);
					res.IsWindow = Native.IsWindow(ChildWindow);
					retList.Add(res);
				}
				ChildWindow = Native.GetWindow(ChildWindow, Native.GW_HWNDNEXT);
			}
			return (Window[])retList.ToArray(typeof(Window));
		}


		/// <summary>
		/// Offers to back up the calibration data when no backup exists, then starts the calibration. </summary>
		public static void PerformCalibration()
		{
			// A backup is offered only when none exists, so an existing backup is never replaced
			// here. Calibration then starts whatever the answer.
			if (!System.IO.File.Exists("\\NANDFlash\\AMC\\CFiles\\AmcDataBackup.Cal"))
			{
				if (GMessageBox.ShowDialog(DInstrument.Translate("ID_BACKUP_CAL_DATA"), DInstrument.Translate("ID_NO_CAL_BACKUP_EXISTS") + " " + DInstrument.Translate("ID_DO_YOU_WANT_CREATE_CAL_BACKUP"), GMessageBoxButtons.YesNo, GMessageBoxIcon.Question, false) == DialogResult.Yes)
				{
					// With no calibration file there is nothing to back up, and no message is
					// shown.
					if (System.IO.File.Exists("\\NANDFlash\\AMC\\CFiles\\AmcData.Cal"))
					{
						System.IO.File.Copy("\\NANDFlash\\AMC\\CFiles\\AmcData.Cal", "\\NANDFlash\\AMC\\CFiles\\AmcDataBackup.Cal", true);
					}
				}
			}

			DoCalibration();
		} // End PerformCalibration

		static void DoCalibration()
		{
			if (SelectCalContext())
			{
				// The view is created once and reused for later calibrations.
				if (MyCalView == null)
				{
					MyCalView = new GFormCalView(NorleVel.Program.formCalibrator);
				}
				MyCalView.ShowDialog();
			}
		}

		static bool SelectCalContext()
		{
			bool bSuccess = false;

			if (SelectCalibrationArea())
			{
				if (SelectCalibrationFunction())
				{
					// Set before range selection, so it stays set even if the range is cancelled.
					CalContext.CalType = (int)eCalType.CAL_FUNCTION_RANGE;
					if (SelectCalibrationRange())
					{
						bSuccess = true;
					}
				}
			}
			return bSuccess;
		}

		static bool SelectCalibrationArea()
		{
			bool res = false;
			DialogResult result = NorleVel.Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_CHANNEL"), CalChannelStringArray, -1);
			if (result == DialogResult.OK)
			{
				// Cases follow the order of CalChannelStringArray. An index outside 0 to 4 returns
				// false.
				switch (NorleVel.Program.formSelectionList.getSelectedIndex())
				{
					case 0:
						// ELECTRICAL Measure.
						CalContext.FunctionArea = E_FUNCTION_AREA.ELEC_FUNC_AREA;
						CalContext.FunctionDirection = E_IO_TYPE.IO_MEASURE;
						res = true;
						break;
					case 1:
						// ELECTRICAL Source.
						CalContext.FunctionArea = E_FUNCTION_AREA.ELEC_FUNC_AREA;
						CalContext.FunctionDirection = E_IO_TYPE.IO_SOURCE;
						res = true;
						break;
					case 2:
						// P1: this is a source only function
						CalContext.FunctionArea = E_FUNCTION_AREA.DUAL_FUNC_AREA;
						CalContext.FunctionDirection = E_IO_TYPE.IO_SOURCE;
						res = true;
						break;
					case 3:
						// P1 Measure: includes both source/ measure - passive P1 is entirely measure
						CalContext.FunctionArea = E_FUNCTION_AREA.P1_FUNC_AREA;
						CalContext.FunctionDirection = E_IO_TYPE.IO_MEASURE;
						res = true;
						break;

					case 4:
						// IDOS Measure.
						CalContext.FunctionArea = E_FUNCTION_AREA.IDOS_FUNC_AREA;
						CalContext.FunctionDirection = E_IO_TYPE.IO_MEASURE;
						res = true;
						break;

					default:
						break;
				}
			}

			return res;
		}


		static bool SelectCalibrationFunction ()
		{
			bool res = false;

			// Uses the area chosen in SelectCalibrationArea, so that step must run first.
			string[] arr = GetAvailableCalFunctions(CalContext.FunctionDirection, true);
			DialogResult result = NorleVel.Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_SELECT_FUNCTION"), arr, -1);

			if (result == DialogResult.OK)
			{
				int index = NorleVel.Program.formSelectionList.getSelectedIndex();
				string desc = arr[index];

				// The function is found again by description, so if two slots share a description,
				// the first slot wins.
				return SetCalFunctionType(CalContext.FunctionDirection, desc);
			}
			return res;
		}

		// Returns an array of the descriptions of the funcitons avaliable for calibration - note these are translated already.
		static string[] GetAvailableCalFunctions(E_IO_TYPE eIoType, bool bInitialSetup)
		{
			List<string> validFunctions = new List<string>();

			// snap to specific CH Area
			E_FUNCTION_TYPE blockFunctionType = E_FUNCTION_TYPE.ALL_FUNCTIONS;
			NorleVel.FunctionViews.FunctionView[] fviewarr = NorleVel.Program.formCalibrator.GetFunctionViewArray(CalContext.FunctionArea, eIoType);
			E_FUNCTION_TYPE blockFunctionType2 = E_FUNCTION_TYPE.FUNCTION_NULL;

			// P1 and IDOS allow only their own function slot. The electrical area allows all slots
			// except FUNCTION_MA_24V.
			switch (CalContext.FunctionArea)
			{
				case E_FUNCTION_AREA.P1_FUNC_AREA:
					blockFunctionType = E_FUNCTION_TYPE.FUNCTION_P1;
					break;

				case E_FUNCTION_AREA.IDOS_FUNC_AREA:
					blockFunctionType = E_FUNCTION_TYPE.FUNCTION_IDOS;
					break;

				case E_FUNCTION_AREA.ELEC_FUNC_AREA:
					blockFunctionType2 = E_FUNCTION_TYPE.FUNCTION_MA_24V;	// 2nd version...
					break;

				default:
					break;
			}

			NorleVel.FunctionViews.FunctionView fview = null;
			// index it up
			for (int i = 0; i < 55; i++)
			{
				fview = fviewarr[i];
				// Valid function type and slot is not populated
				if (fview != null)
				{
					// this block is to manage CH Power Pass Thrus as valid, but not calibrated
					if (blockFunctionType == E_FUNCTION_TYPE.ALL_FUNCTIONS || (int)blockFunctionType == i)
					{
						if (blockFunctionType2 == E_FUNCTION_TYPE.FUNCTION_NULL || (int)blockFunctionType2 != i)
						{
							string desc = fview.GetDescription();
							// Slots with an empty description or no calibration support are left
							// out of the list.
							if (desc != "")
							{
								if (fview.CanCalibrate())
								{
									validFunctions.Add(desc);
								}
							}
						}
					}
				}
			}

			return validFunctions.ToArray();
		}
		/// <summary>
		/// The directions are E_IO_TYPE.MEASURE or E_IO_TYPE.SOURCE</summary>
		static bool SetCalFunctionType (E_IO_TYPE Dir, string Description)
		{
			bool res = false;

			// return a function view for the specified direction and based on the list index
			NorleVel.FunctionViews.FunctionView[] fviewarr = NorleVel.Program.formCalibrator.GetFunctionViewArray(CalContext.FunctionArea, Dir);
			NorleVel.FunctionViews.FunctionView fview = null;
			for (int i = 0; i < 55; i++)
			{
				fview = fviewarr[i];
				// Valid function type and slot is not populated
				if (fview != null && Description.Trim() == fview.GetDescription().Trim())
				{
					// Runs before GetFunctionData is read into the context.
					fview.LoadFunctionData();
					CalContext.FunctionType = (E_FUNCTION_TYPE)i;
					CalContext.Description = Description;
					CalContext.FuncData = fview.GetFunctionData();
					NorleVel.Controls.ChannelWindow chWindowCacheNotNull = fview.GetChannelWindow();
					// Without a channel window, UnitsStr keeps the value from the previous
					// selection.
					if (chWindowCacheNotNull != null)
						CalContext.UnitsStr = chWindowCacheNotNull.Units;
					res = true;
					break;
				}
			}

			return res;
		}




	}
}
