/*
 * Supplies the actions and display strings that the menu system calls for the documenting screens:
 * listing procedure files, choosing a channel, starting a test, and showing procedure details and
 * As Found / As Left results. Action methods either push a fixed menu ID with
 * Program.navigationAddToTop or build a MenuStruct into Menus.MenuList. Getter methods read state
 * from DInstrument.DocFunction and return translated text or string arrays laid out as label/value
 * slots for the views. GetResultsArray loads a procedure file into DocFunction before calling the
 * As Found / As Left getters, so those getters report on whichever file was loaded last. The
 * remarks methods share sRemarks and the sCommentsLines array, and the user-detail getters share
 * the m_TextEntryTitles, m_TextEntryEntries and m_TextEntryUnits lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using NorleVel;

using System.Runtime.InteropServices; // added for GetFileVersionInfo 
using Welvirix.UI.Forms;
using Welvirix.Doc;
using NorleVel.Utilities;

namespace Welvirix.MenuDelegates
{
	public  static partial class MD
	{
		public const int numberUnitsPerPage = 4;
		/// <summary>
		/// Holds which result set, As Found or As Left, was last asked for; the two results-table
		/// methods set it before passing it to DisplayResults.
		/// </summary>
		static E_DOC_RESULT_STATE m_DocResultContext;
		public static CalContextStruct CalContext;
		static GFormCalView MyCalView;
		static int iAlarmCycle = 0;
		static int iFilterCycle = 0;
		static int iScalingCycle = 0;
		// added for GetFileVersionInfo
		[DllImport("coredll")]
		extern static bool GetFileVersionInfo(string filename, uint handle, uint len, IntPtr buffer);
		[DllImport("coredll")]
		extern static uint GetFileVersionInfoSize(string filename, out uint handle);
		[DllImport("coredll")]
		extern static bool VerQueryValue(IntPtr buffer, string subblock, out IntPtr blockbuffer, out int len);
		/// <summary>
		/// Windows CE touch-screen calibration entry point in coredll.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern void TouchCalibrate(); 

	
		/// <summary>
		/// Reuses the quit path by passing the translated Yes text, so the equality test in
		/// ReplyConfirmQuitApp always passes and the application shuts down with no prompt.
		/// </summary>
		public static void SetDiagnosticsMode()
		{
			ReplyConfirmQuitApp(DInstrument.Translate("ID_BUTTON_YES"));
		}

		/// <summary>
		/// Restores the Explorer shell and taskbar and hides all navigation, but leaves this
		/// process running, unlike ReplyConfirmQuitApp.
		/// </summary>
		public static void SetMinimiseApp()
		{
			System.Diagnostics.Process.Start(@"Windows\Explorer.exe", "");
			NorleVel.Main.RotateDisplay.ShowTaskBar(true);
			Program.navigationHideAll();
		}


		public static void ReplyConfirmQuitApp(string reply)
		{
			// The reply is compared with the translated Yes text, so the test works in any UI
			// language; any other reply does nothing.
			if(reply == DInstrument.Translate("ID_BUTTON_YES"))
			{
				// The shell and taskbar are restored first so the device can still be used once
				// the process ends. AmcExit and CloseBanner run before Kill, because Kill ends the
				// process at once. Exceptions are swallowed, so if an earlier step throws, the
				// later steps, including Kill, are skipped and the app stays open.
				try
				{
					System.Diagnostics.Process.Start(@"Windows\Explorer.exe", "");
					NorleVel.Main.RotateDisplay.ShowTaskBar(true);
					DLL.AmcExit();
					Program.CloseBanner();
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Each of the three copy methods copies one fixed folder from \NANDFlash\AMC to the
		/// same-named folder under \Hard Disk\DPI612.
		/// </summary>
		public static void CopyDataFolder()
		{
			Program.CopyFolderContents(@"\NANDFlash\AMC\Data\", @"\Hard Disk\DPI612\Data");
		}

		public static void CopyTasksFolder()
		{
			Program.CopyFolderContents(@"\NANDFlash\AMC\Tasks\", @"\Hard Disk\DPI612\Tasks");
		}

		public static void CopyCFilesFolder()
		{
			Program.CopyFolderContents(@"\NANDFlash\AMC\CFiles\", @"\Hard Disk\DPI612\CFiles");
		}

		public static void TransferCalData()
		{
			DLL.AmcTranslateCalData();
		}

		public static void ResetPressureZero()
		{
			DLL.AmcResetZero(2);
		}

		public static void RunAnalysis()
		{
			int ChannelIndex;
			ChannelIndex = DInstrument.DocFunction.ReadCurrentChannelData();
			// On a rejected start, the pending next menu is cancelled so navigation stays put, and
			// a message box is shown instead of the channel list.
			if (!DInstrument.DocFunction.CheckOkToStart(ChannelIndex))
			{
				Program.navigationCancelNextMenu(true);
				GFormCalibrator.ShowMbInvalidWindows(2, 4);
				return;				
			}
			else
				SetupAnalysisStartMenu();
		}

		private static void SetupAnalysisStartMenu()
		{
			// Builds six options in fixed slots, with channels at 0, 2 and 4 and blank separators
			// at 1, 3 and 5. Slot i matches m_ChanData[i], so the loop below assumes m_ChanData
			// has at most six entries.
			MenuStruct MyMenu = GetMenu(E_MENU_ID.DOC_CHAN_SETUP);
			ListOption[] ChannelSelectList = null;
			MyMenu.ListOptions[0] = ChannelSelectList;
			List<ListOption> ChannelSelect = new List<ListOption>();
			
			ChannelSelect.Add(new ListOption(ListIcons.GetChannelE1Light, "ID_CHANNEL_1", Ch1SetDel, null, Ch1GetDel, E_MENU_ID.DOC_CHANNEL, 0));
			ChannelSelect.Add(new ListOption(String.Empty, null, null, null, E_MENU_ID.DOC_CHANNEL));                                        
			ChannelSelect.Add(new ListOption(ListIcons.GetChannelP1Light, "ID_CHANNEL_3", Ch3SetDel, null, Ch3GetDel, E_MENU_ID.DOC_CHANNEL, 0));
			ChannelSelect.Add(new ListOption(String.Empty, null, null, null, E_MENU_ID.DOC_CHANNEL));
			ChannelSelect.Add(new ListOption(ListIcons.GetChannelExtSensor, "ID_CHANNEL_5", Ch5SetDel, null, Ch5GetDel, E_MENU_ID.DOC_CHANNEL, 0));
			ChannelSelect.Add(new ListOption(String.Empty, null, null, null, E_MENU_ID.DOC_CHANNEL));

			List<int> RemoveNull = new List<int>();

			if (MyMenu != null)
			{
				DocChanData temp;
				for (int i = 0; i < DInstrument.DocFunction.m_ChanData.Length; i++)
				{
					temp = DInstrument.DocFunction.m_ChanData[i];
					// Channels in use get their caption from the channel data. FUNCTION_NULL slots
					// are collected for removal, separators included.
					if (temp.m_eFunctionType != E_FUNCTION_TYPE.FUNCTION_NULL)
					{
						ChannelSelect[i].Caption = temp.m_CaptionText;                            
					}
					else
					{
						RemoveNull.Add(i);                        
					}
				}
				if (RemoveNull.Count > 0)
				{
					// Removal runs from the highest index down so the remaining indexes stay
					// valid. With RemoveNull = [1, 3], removing 3 and then 1 drops the right
					// items; removing 1 first would shift the old item 3 into index 2.
					for (int i = RemoveNull.Count - 1; i >= 0; i--)
					{
						ChannelSelect.RemoveAt(RemoveNull[i]); 
					}
				}
				MyMenu.ListOptions[0] = ChannelSelect.ToArray();             	
			}
		}

		public static void ApplyLoopPowerSettings()
		{
			DInstrument.DocFunction.ApplyLoopPowerSettings();
		}

		/// <summary>
        /// Create a list of the documentation files
        /// </summary>
        public static void ShowProcListMenu()
        {
            string[] FilesFullPath;
            string[] FilesShortPath;         
        
            int numberFiles;            
            // Counts files in the data path that match m_FileExtTestProc and records the count in
            // NumProcFiles. When none are found, a message is shown and no menu is built.
            numberFiles = AmcFileTools.GetFiles(DInstrument.DocFunction.m_DataPath, m_FileExtTestProc, out FilesFullPath, out FilesShortPath,true);
            NumProcFiles = numberFiles;           
            if (FilesShortPath.Length <= 0)
            {
                AmcFileTools.ShowMbNoFiles();
                return;
            }

            
			ShortFile[] sortShortFile = new ShortFile[numberFiles];
			
			// Copy from array to a list so it can be sorted
			for (int i = 0; i < numberFiles; i++)
			{
				sortShortFile[i].shortFilename = FilesShortPath[i];
			}
			// Now sort the list in ascending or descending order
			if (!Program.Instrument.UserFunction.GetDocSortOrderSelection())
			{
				Array.Sort(sortShortFile, delegate(ShortFile x, ShortFile y) { return string.Compare(x.shortFilename, y.shortFilename); });
			}
			else
			{
				Array.Sort(sortShortFile, delegate(ShortFile x, ShortFile y) { return string.Compare(y.shortFilename, x.shortFilename); });
			}
			// GetMenu returns the first menu with a matching ID, so an earlier DOC_PROC_SUMMARY
			// left in MenuList would be found ahead of the one added below.
			RemoveDuplicateMenuItem(E_MENU_ID.DOC_PROC_SUMMARY);

			List<ListOption[]> BackList = new List<ListOption[]>();
            List<ListOption> mylist = new List<ListOption>();
			ListOption Option = null;
			foreach (ShortFile file in sortShortFile)
			{
				// Each row shows a file name and calls LoadProcOverview when selected. It fills
				// its result columns through GetResultsArray, which loads that file.
				Option = new ListOptionDocResults(file.shortFilename, LoadProcOverview, null, null, GetResultsArray, E_MENU_ID.NO_MENU_NEXT);
                mylist.Add(Option);
			}
			// All rows go into one option array, which becomes the only entry of the jagged
			// options array.
			BackList.Add(mylist.ToArray());

			ListOption[][] Options = BackList.ToArray();

			MenuStruct nonSelectMenu = new MenuStruct(E_MENU_ID.DOC_PROC_SUMMARY, "ID_DOCUMENTING",
				null, E_PIN.NULL, E_MENU_BUTTONS.LastNextSort,
				null, Options);

			Menus.MenuList.Add(nonSelectMenu);
			Program.navigationAddToTop(E_MENU_ID.DOC_PROC_SUMMARY);
		}

		/// <summary>
		/// Returns the menu on top of the navigation stack, or NO_MENU_NEXT when the stack is
		/// empty.
		/// </summary>
		internal static E_MENU_ID CurrentMenu()
		{
			if (Menus.MenuStack.Count > 0)
				return Menus.MenuStack.Peek().MenuId;
			else
				return E_MENU_ID.NO_MENU_NEXT;
		}

		/// <summary>
		/// Linear search that returns the first menu with the given ID, or null when there is none.
		/// </summary>
		public static MenuStruct GetMenu(E_MENU_ID eMenuId)
		{
			foreach (MenuStruct temp in Menus.MenuList)
			{
				if (temp.MenuId == eMenuId)
					return temp;
			}
			return null;
		}

		public static void StartAnalysis()
		{
			// Switches to the calibrator view only when StartAnalysisMode reports success.
			if (DInstrument.DocFunction.StartAnalysisMode())
			Program.navigationShowCalibrator();
		}

		public static string GetStartStatus()
		{
			return String.Empty;
		}

		public static void ShowAsFoundResultsTable()
		{
			m_DocResultContext = E_DOC_RESULT_STATE.AS_FOUND;
			DInstrument.DocFunction.DisplayResults(m_DocResultContext);    
		}

		public static void ShowAsLeftResultsTable()
		{
			m_DocResultContext = E_DOC_RESULT_STATE.AS_LEFT;
			DInstrument.DocFunction.DisplayResults(m_DocResultContext);    
		}

		public static void StartTestProc()
		{
			// When the TN entries check fails, a user-details flag that was set is cleared and the
			// check message is shown; otherwise the error message is shown. Either way the
			// overview page is pushed and the test does not start.
			if (!DInstrument.DocFunction.CheckTNEntries()) 
			{
				if (DInstrument.DocFunction.m_bHaveUserDetails)
				{
					DInstrument.DocFunction.m_bHaveUserDetails = false;
					ShowMbTnCmdCheck();
				}
				else
				{
					ShowMbTnCmdError();
				}
				// Need to simulate next key for going back to top overview page.
				Program.navigationAddToTop(E_MENU_ID.DOC_PROC_OVERVIEW2);
				return;
			}

			if (DInstrument.DocFunction.IsProcPressure())
			{
				// Bit 0 of the available-base mask must be set for a pressure procedure. For
				// example, a mask of 6 (binary 110) has bit 0 clear, so the message is shown and
				// the test is not started.
				int iAvailableBase = Program.formCalibrator.GetBaseAvailable();
				if ((iAvailableBase & 1) == 0)
				{
					ShowMbNeedsPressureSensor();
					return;
				}
			}
			
			// The calibrator view is shown before DocFunction.StartTestProc runs.
			Program.navigationShowCalibrator();
			DInstrument.DocFunction.StartTestProc();
		}

		/// <summary>
		/// The page methods below each push one fixed menu ID onto the navigation stack.
		/// </summary>
		public static void showPreCalibrationPage()
		{
			E_MENU_ID eMenu = E_MENU_ID.DOC_PROC_OVERVIEW2;
			Program.navigationAddToTop(eMenu);
		}

		public static void showPostCalibrationPage()
		{
			E_MENU_ID eMenu = E_MENU_ID.DOC_PROC_OVERVIEW5;
			Program.navigationAddToTop(eMenu);
		}

		

		public static void showAssetPage()
		{
			// Go to the menu ID E_MENU_ID.DOC_PROC_OVERVIEW
			E_MENU_ID eMenu;
			eMenu = E_MENU_ID.DOC_PROC_OVERVIEW;
			Program.navigationAddToTop(eMenu);
		}

		public static void showSummaryPage()
		{
			E_MENU_ID eMenu;
			eMenu = E_MENU_ID.DOC_SUMMARY;
			Program.navigationAddToTop(eMenu);
		}

		public static void showSummaryPageShort()
		{
			E_MENU_ID eMenu;
			eMenu = E_MENU_ID.DOC_SUMMARY_SHORT;
			Program.navigationAddToTop(eMenu);
		}

		public static void ShowAsLeftResults()
		{
			E_MENU_ID eMenu;
			eMenu = E_MENU_ID.DOC_ASLEFT_RESULTS;
			Program.navigationAddToTop(eMenu);
		}

		public static void ShowAsFoundResults()
		{
			E_MENU_ID eMenu;
			eMenu = E_MENU_ID.DOC_ASFOUND_RESULTS;
			Program.navigationAddToTop(eMenu);
		}

		/// <summary>
		/// Rebuilds the whole procedure list, which reads the sort selection again.
		/// </summary>
		public static void ApplySortOrder()
		{
			ShowProcListMenu();
		}

		public static void SaveResults()
		{
			DInstrument.DocFunction.SaveResults();
		}

		public static void ExitDoc()
		{
			// Leaves the documenting view only when the user answers Yes.
			if (GMessageBox.ShowDialog("ID_DOCUMENTING", "ID_EXIT_PROCEDURE", GMessageBoxButtons.YesNo,GMessageBoxIcon.Question) == DialogResult.Yes)
			{
				DInstrument.DocFunction.ExitDocView();
				Program.navigationShowCalibrator();
			}
		}

		public static string GetExitDocString()
		{
			string sReturn = string.Empty;
			// Returns the return-to-field-cal text only for a remote procedure; otherwise it
			// returns an empty string.
			if(DInstrument.DocFunction.RemoteProcedure)
			{
				sReturn = DInstrument.Translate("ID_DOC_RETURN_TO_FIELDCAL");
			}
			return sReturn;
		}

		public static string GetAsFound()
		{
			if (DInstrument.DocFunction.IsAsFoundDataPresent())
				return DInstrument.Translate("ID_DOC_ASFOUND_PRESENT");
			else
				return DInstrument.Translate("ID_DOC_ASFOUND_NOT_PRESENT");
		}

		public static string GetAsLeft()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
				return DInstrument.Translate("ID_DOC_ASLEFT_PRESENT");
			else
				return DInstrument.Translate("ID_DOC_ASLEFT_NOT_PRESENT");
		}

		/// <summary>
		/// The result and cal getters return an empty string when the matching data set is absent.
		/// The WithNotPresent variants return the untranslated ID key instead.
		/// </summary>
		public static string GetAsFoundResult()
		{
			if (DInstrument.DocFunction.IsAsFoundDataPresent())
				return DInstrument.DocFunction.GetAsFoundResultStr();
			else
				return String.Empty;
		}

		public static string GetAsFoundDocResult()
		{
			if (DInstrument.DocFunction.IsAsFoundDataPresent())
				return DInstrument.DocFunction.GetAsFoundDocResultStr();
			else
				return String.Empty;
		}

		public static string GetAsLeftDocResult()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
				return DInstrument.DocFunction.GetAsLeftDocResultStr();
			else
				return String.Empty;
		}

		public static string GetAsFoundResultWithNotPresent()
		{
			if (DInstrument.DocFunction.IsAsFoundDataPresent())
				return DInstrument.DocFunction.GetAsFoundResultStr();
			else
				return "ID_DOC_ASFOUND_NOT_PRESENT";
		}

		/// <summary>
		/// Navigates to the As Left results only when As Left data exists; otherwise nothing
		/// happens.
		/// </summary>
		public static void SetAsLeftResultsMenu()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
			{
				E_MENU_ID eMenu;
				eMenu = E_MENU_ID.DOC_ASLEFT_RESULTS;
				Program.navigationAddToTop(eMenu);
			}
		}

		public static string GetAsFoundCal()
		{
			if (DInstrument.DocFunction.IsAsFoundDataPresent())
				return DInstrument.DocFunction.GetAsFoundCalStr();
			else
				return String.Empty;
		}

		public static string GetAsLeftResultWithNotPresent()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
				return DInstrument.DocFunction.GetAsLeftResultStr();
			else
				return "ID_DOC_ASLEFT_NOT_PRESENT";
		}

		public static string GetAsLeftResult()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
				return DInstrument.DocFunction.GetAsLeftResultStr();
			else
				return String.Empty;
		}

		public static string GetAsLeftResultStr()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
				return DInstrument.DocFunction.GetAsLeftResultStr();
			else
				return String.Empty;
		}

		public static string GetAsLeftCal()
		{
			if (DInstrument.DocFunction.IsAsLeftDataPresent())
				return DInstrument.DocFunction.GetAsLeftCalStr();
			else
				return String.Empty;
		}

		/// <summary>
		/// Picks one of four translated messages from the combination of As Found and As Left data
		/// present.
		/// </summary>
		public static string GetDocResult()
		{
			if (DInstrument.DocFunction.IsAsFoundDataPresent())
			{
				if (DInstrument.DocFunction.IsAsLeftDataPresent())
					return DInstrument.Translate("ID_DOC_ASFOUND_AND_ASLEFT_PRESENT");
				else
					return DInstrument.Translate("ID_DOC_ASFOUND_PRESENT");
			}
			else
			{
				if (DInstrument.DocFunction.IsAsLeftDataPresent())
					return DInstrument.Translate("ID_DOC_ASLEFT_PRESENT");
				else
					return DInstrument.Translate("ID_DOC_NOT_PRESENT");
			}
		}

		public static string[] GetResultsArray(string sShortFilename)
		{
			string[] FilesShortPath;
			string[] SearchPatterns = new string[1];
			string[] result = new string[4];
			// Searches the DocData folder for the short name joined to the first entry of
			// m_FileExtTestProc.
			SearchPatterns[0] = sShortFilename + m_FileExtTestProc[0];
			int numberOfFiles = AmcFileTools.FindFiles("DocData", SearchPatterns, out FilesShortPath);
			if (FilesShortPath[0] != null)
			{
				// Loading the file replaces the procedure currently held in DocFunction; the four
				// getters below then read from it. If no file is found, all four result slots stay
				// null.
				DInstrument.DocFunction.LoadIntecalFile(FilesShortPath[0]);
				string sAsFoundCal = MD.GetAsFoundCal();	// get AF cal string
				string sAsFoundResult = MD.GetAsFoundResult();	// get AF result string
				string sAsLeftCal = MD.GetAsLeftCal();	// get AL cal string
				string sAsLeftResult = MD.GetAsLeftResult();	// get AL result string

				// split the cal string to only get the cal pkg version number
				string[] temp1 = sAsFoundCal.Split(' ');
				string[] temp2 = sAsLeftCal.Split(' ');

				result[0] = temp1[0];
				result[1] = sAsFoundResult;
				result[2] = temp2[0];
				result[3] = sAsLeftResult;
			}

			return result;
		}

		/// <summary>
		/// The result does not depend on the function names: the switch changes nothing, so the
		/// array is always "Current_24V" followed by null.
		/// </summary>
		public static string[] GetImageArray()
		{
			string[] array = new string[2];
			string temp;
			temp = sProcFunctionNames[0];
			temp = sProcFunctionNames[1];
			switch (temp)
			{
				case "ID_DESC_MEAS_PRESSURE_1":
					break;
				case "ID_DESC_MEAS_DIFF_PRESSURE_1":
					break;
				case "ID_DESC_MEAS_DIFF_PRESSURE_2":
					break;
				case "ID_DESC_MEAS_MA_24V":
					break;
				case "ID_DESC_MEAS_MA_28V":
					break;
				case "ID_DESC_MEAS_CURRENT":
					break;
				case "ID_DESC_MEAS_VOLTS":
					break;
				case "ID_DESC_MEAS_MV":
					break;
			}            
			temp = "Current_24V";
			array[0] = temp;
			return array;
		}

		public static string[] GetSwitchProcDetails()
		{
			// The 14 slots hold label/value pairs, with label keys at even indexes and values at
			// odd ones. Custom fills all seven pairs. Legacy drops repeat cycles and pads with
			// empty strings. FCINTF with reset shows hysteresis in place of de-actuate, and
			// without reset it keeps five pairs. Any other test type leaves every slot null.
			string[] SwitchProcDetails = new string[14];
			string sRepeatCycles;
			string sDirection = "ID_RISING";
			string sInitialState;

			switch (DInstrument.DocFunction.GetSwTestType())
			{
				case DocSwitchData.E_TEST_TYPE.Custom:
					sRepeatCycles = GetSwRepeatCycles();
					sDirection = DInstrument.DocFunction.TripDirection;
					sInitialState = GetSwIntiialState();
					SwitchProcDetails[0] = "ID_START";
					SwitchProcDetails[1] = GetSwLow();
					SwitchProcDetails[2] = "ID_END";
					SwitchProcDetails[3] = GetSwHigh();
					SwitchProcDetails[4] = "ID_DOC_ACTUATE";
					SwitchProcDetails[5] = GetSwActuate();
					SwitchProcDetails[6] = "ID_DOC_DEACTUATE";
					SwitchProcDetails[7] = GetSwDeActuate();
					SwitchProcDetails[8] = "ID_DOC_REPEAT_TEST";
					SwitchProcDetails[9] = sRepeatCycles;
					SwitchProcDetails[10] = "ID_TRIP";
					SwitchProcDetails[11] = sDirection;
					SwitchProcDetails[12] = "ID_INITIAL_STATE";
					SwitchProcDetails[13] = sInitialState;
					break;
				case DocSwitchData.E_TEST_TYPE.Legacy:
					sDirection = DInstrument.DocFunction.TripDirection;
					sInitialState = GetSwIntiialState();
					SwitchProcDetails[0] = "ID_START";
					SwitchProcDetails[1] = GetSwLow();
					SwitchProcDetails[2] = "ID_END";
					SwitchProcDetails[3] = GetSwHigh();
					SwitchProcDetails[4] = "ID_DOC_ACTUATE";
					SwitchProcDetails[5] = GetSwActuate();
					SwitchProcDetails[6] = "ID_DOC_DEACTUATE";
					SwitchProcDetails[7] = GetSwDeActuate();
					SwitchProcDetails[8] = "ID_TRIP";
					SwitchProcDetails[9] = sDirection;
					SwitchProcDetails[10] = "ID_INITIAL_STATE";
					SwitchProcDetails[11] = sInitialState;			
					SwitchProcDetails[12] = "";
					SwitchProcDetails[13] = "";
					break;
				case DocSwitchData.E_TEST_TYPE.FCINTF:
				if (DInstrument.DocFunction.GetSwTestReset())
				{
					sInitialState = GetSwIntiialState();
					sDirection = DInstrument.DocFunction.TripDirection;
					SwitchProcDetails[0] = "ID_START";
					SwitchProcDetails[1] = GetSwLow();
					SwitchProcDetails[2] = "ID_END";
					SwitchProcDetails[3] = GetSwHigh();
					SwitchProcDetails[4] = "ID_DOC_ACTUATE";
					SwitchProcDetails[5] = GetSwActuate();
					SwitchProcDetails[6] = "ID_DOC_HYSTERESIS";
					SwitchProcDetails[7] = GetSwHysteresis();
					SwitchProcDetails[8] = "ID_TRIP";
					SwitchProcDetails[9] = sDirection;
					SwitchProcDetails[10] = "ID_INITIAL_STATE";
					SwitchProcDetails[11] = sInitialState;			
					SwitchProcDetails[12] = "";
					SwitchProcDetails[13] = "";
				}
				else
				{
					sInitialState = GetSwIntiialState();
					sDirection = DInstrument.DocFunction.TripDirection;
					SwitchProcDetails[0] = "ID_START";
					SwitchProcDetails[1] = GetSwLow();
					SwitchProcDetails[2] = "ID_END";
					SwitchProcDetails[3] = GetSwHigh();
					SwitchProcDetails[4] = "ID_DOC_ACTUATE";
					SwitchProcDetails[5] = GetSwActuate();
					SwitchProcDetails[6] = "ID_TRIP";
					SwitchProcDetails[7] = sDirection;
					SwitchProcDetails[8] = "ID_INITIAL_STATE";
					SwitchProcDetails[9] = sInitialState;			
					SwitchProcDetails[10] = "";
					SwitchProcDetails[11] = "";
					SwitchProcDetails[12] = "";
					SwitchProcDetails[13] = "";
				}
				break;
			}
			return SwitchProcDetails;
		}

		public static string[] GetSwitchTolerance()
		{
			// For Custom, the six slots are two triplets of label, tolerance and adjust tolerance.
			// The other types fill one or two label/value pairs and pad the rest with empty
			// strings. An unlisted type leaves all slots null.
			string[] SwitchProcTolerance = new string[6];
			switch(DInstrument.DocFunction.GetSwTestType())
			{
				case DocSwitchData.E_TEST_TYPE.Custom:
					SwitchProcTolerance[0] = "ID_DOC_ACTUATE_TOL";
					SwitchProcTolerance[1] = GetSwActuateTol();
					SwitchProcTolerance[2] = GetSwActuateTolAdjust();
					SwitchProcTolerance[3] = "ID_DOC_DEACTUATE_TOL";
					SwitchProcTolerance[4] = GetSwDeActuateTol();
					SwitchProcTolerance[5] = GetSwDeActuateTolAdjust();
					break;
				case DocSwitchData.E_TEST_TYPE.Legacy:
					SwitchProcTolerance[0] = "ID_DOC_CHAN_TOLERANCE";
					SwitchProcTolerance[1] = GetSwActuateTol();
					SwitchProcTolerance[2] = "";
					SwitchProcTolerance[3] = "";
					SwitchProcTolerance[4] = "";
					SwitchProcTolerance[5] = "";
					break;
				case DocSwitchData.E_TEST_TYPE.FCINTF:
					if (DInstrument.DocFunction.GetSwTestReset())
					{
						SwitchProcTolerance[0] = "ID_DOC_ACTUATE_TOL";
						SwitchProcTolerance[1] = GetSwActuateTol();
						SwitchProcTolerance[2] = "ID_DOC_HYST_TOL";
						SwitchProcTolerance[3] = GetSwHysteresisTol();
						SwitchProcTolerance[4] = "";
						SwitchProcTolerance[5] = "";
					}
					else
					{
						SwitchProcTolerance[0] = "ID_DOC_ACTUATE_TOL";
						SwitchProcTolerance[1] = GetSwActuateTol();
						SwitchProcTolerance[2] = "";
						SwitchProcTolerance[3] = "";
						SwitchProcTolerance[4] = "";
						SwitchProcTolerance[5] = "";
					}
					break;
			}
			return SwitchProcTolerance;
		}

		public static string[] GetProcInputDetails()
		{
			string[] ProcInputDetails = new string[3];

			ProcInputDetails[0] = "ID_DOC_CHAN_TYPE_INPUT";
			ProcInputDetails[1] = sProcFunctionNames[0];
			// The range pairs the low value without units with the high value, so the units appear
			// once, after the high end.
			ProcInputDetails[2] = GetProcInputLowWithoutUnits()+" - "+GetProcInputHigh();

			return ProcInputDetails;
		}

		public static string[] GetProcOutputDetails()
		{
			string[] ProcInputDetails = new string[3];

			ProcInputDetails[0] = "ID_OUTPUT";
			ProcInputDetails[1] = sProcFunctionNames[1];
			ProcInputDetails[2] = GetProcRefLowWithoutUnits()+" - "+GetProcRefHigh();

			return ProcInputDetails;
		}

		public static string[] GetProcPreNotes()
		{
			string[] ProcPreNotes = new string[20];
			string sPreNoteStr = DInstrument.DocFunction.GetPreNotesStr();

			// When there are no notes, the 20-slot array holds only "ID_NONE" in slot 1. Otherwise
			// GetTextLinesFromString fills slots from 1 up. In both cases slot 0 is then set to
			// the heading.
			if(sPreNoteStr == string.Empty)
			{
				ProcPreNotes[1] = "ID_NONE";
			}
			else
			{
				ProcPreNotes = GetTextLinesFromString(sPreNoteStr, ' ');
			}

			ProcPreNotes[0] = "ID_PRE_CAL_NOTES";
			return ProcPreNotes;
		}

		public static string[] GetProcPostNotes()
		{
			string[] ProcPostNotes = new string[20];
			string sPostNote = DInstrument.DocFunction.GetPostNotesStr();

			if(sPostNote == string.Empty)
			{
				ProcPostNotes[1] = "ID_NONE";
			}
			else
			{
				ProcPostNotes = GetTextLinesFromString(sPostNote, ' ');
			}

			ProcPostNotes[0] = "ID_POST_CAL_NOTES";
			return ProcPostNotes;
		}

		public static string[] GetWarningText()
		{
			string[] WarningText = new string[20];
			string sWarningText = DInstrument.DocFunction.GetWarningStr();

			if(sWarningText == string.Empty)
			{
				WarningText[1] = "ID_NONE";
			}
			else
			{
				WarningText = GetTextLinesFromString(sWarningText, ' ');
			}

			WarningText[0] = "ID_WARNINGS";
			return WarningText;
		}

		public static string[] FunctionsUsed()
		{
			return new string[] { "ID_FUNCTIONS_USED", DInstrument.DocFunction.GetInputFunction(), DInstrument.DocFunction.GetOutputFunction()};
		}

		// to return the split of each line if it exceeds the max no of characters per line.
		static string[] GetTextLinesFromString(string sLine, char deliminter2)
		{
			// Line width is 25 for Korean and Japanese, 40 for English and 18 for every other
			// language. Slot 0 is left for the caller's heading, and at most 18 lines, slots 1 to
			// 18, are filled; any further text is dropped.
			int charCount = 18, posBreak, char_last;
			E_LANGUAGE language;
			char deliminter1 = '^';
			string[] Line = new string[20];
			string temp;
			int posHyphen;

			char_last = sLine.Length;
			int i = 0, j = 0, k = 1;
			posHyphen = -1;
			temp = "";
			
			// These languages has half widths.
			language = Program.Instrument.GetLanguage();
			if (language == E_LANGUAGE.LANGUAGE_KOREAN ||
				language == E_LANGUAGE.LANGUAGE_JAPANESE)
			{
				charCount = 25;
			}
			else if (language == E_LANGUAGE.LANGUAGE_ENGLISH)
			{
				charCount = 40;
			}
			while (k < 19 && i <= char_last)
			{
				temp = sLine.Substring(i, char_last - i);
				posHyphen = temp.IndexOf('^');
				// A '^' before the width limit ends the line there, and the '^' itself is skipped.
				// A '^' at the very start produces an empty line.
				if ((posHyphen < charCount) && (posHyphen >= 0))
				{
					if (posHyphen == 0)
					{
						j = 0;
					}
					else
					{
						j = posHyphen;
					}
				}
				else if (char_last - i <= charCount)
				{
					j = char_last - i;
				}
				else
				{
					// Scans back from the width limit for '^' or the caller's delimiter and breaks
					// there, skipping that character. If none is found, the line is cut hard at
					// the width and no character is skipped.
					for (int m = i + charCount; m >= i; m--)
					{
						if (sLine[m] == deliminter1 || sLine[m] == deliminter2)
						{
							j = m - i;
							break;
						}
					}
					if (j == 0)
					{
						j = charCount;
					}
				}
				Line[k] = sLine.Substring(i, j);
				if (j == charCount)
				{
					i += j;
				}
				else
				{
					i += (j + 1);
				}
				j = 0;
				k++;
			}
			return Line;

		}

		public static void SetProcRemarks()
		{
			// Runs only when the text entry is confirmed; a cancelled edit leaves the stored
			// remarks and display lines unchanged.
			if(GFormCalibrator.SetTextField(DInstrument.Translate("ID_REMARKS"), ref sRemarks, 170, true))
			{
				int posBreak, posSpace, nLines;
				char deliminter2 = ' ';
				posBreak = 0;
				posSpace = 0;
				nLines = 0;
				// Newlines become '^' paragraph marks. The marked string is stored, and the
				// paragraphs are split into at most six display lines of up to 28 characters each.
				string sRemarksLine = sRemarks.Replace('\n', '^');
				string[] templines = sRemarksLine.Split('^');			// to store temporary(nlines+\n+nlines) comments from user
				for (int i = 0; i < templines.Length; i++)
				{
					if (nLines >= 6)
						break;

					int len = templines[i].Length;

					if (len <= 28)
					{
						sCommentsLines[nLines] = templines[i];
						nLines++;
						continue;
					}

					// A longer paragraph is wrapped at the last space within 28 characters. The
					// space stays at the start of the next piece, because posSpace advances by
					// exactly posBreak; with no space, the cut is made at 28.
					while(posSpace<len && nLines<6)
					{
						if (len - posSpace <= 28)
						{
							posBreak = len - posSpace;
						}
						else
						{
							char[] sComments = templines[i].ToCharArray();
							for (int j = posSpace + 28; j >= posSpace; j--)
							{
								if (sComments[j] == deliminter2)
								{
									posBreak = j - posSpace;
									break;
								}
							}
							if (posBreak == 0)
							{
								posBreak = 28;
							}
						}
						sCommentsLines[nLines] = templines[i].Substring(posSpace, posBreak);			// to store sCommentLines[6]
						posSpace += posBreak;
						posBreak = 0;
						nLines++;
					}
					posSpace = 0;
				}
				// Slots past the last written line are not reset here; ClearComments empties them.
				DInstrument.DocFunction.StoreCalRemarks(sRemarksLine);
			}

		}

		public static string[] GetProcRemarks()
		{
			// Returns the shared array itself, so later edits to the remarks show through to the
			// caller.
			return sCommentsLines;
		}

		public static void SetCommentsPrompt()
		{
			// The prompt sits in slot 0 until the next confirmed SetProcRemarks overwrites that
			// slot.
			sCommentsLines[0] = DInstrument.Translate("ID_ENTER_REMARKS");
		}

		public static int GetNoOfTPS()
		{
			return GetProcNumPoints();
		}

		public static void ClearComments()
		{
			// Empties every display line and the raw remarks, so the next text entry starts blank.
			for(int i=0; i<sCommentsLines.Length; i++)
			{
				sCommentsLines[i] = "";
				sRemarks = "";
			}
		}

		public static string[] GetProcLocation()
		{
			string[] ProcLocation = new string[20];
			string sLocationStr = DInstrument.DocFunction.GetLocationStr();

			if(sLocationStr == string.Empty)
			{
				ProcLocation[1] = "ID_NONE";
			}
			else
			{
				ProcLocation = GetTextLinesFromString(sLocationStr, '>');
			}

			ProcLocation[0] = "ID_LOCATION";
			return ProcLocation;
		}

		public static string[] GetProcPointsAndTolerance()
		{
			string[] ProcTolerance = new string[6];
			string sAdjustTol;
			ProcTolerance[0] = "ID_DOC_PROC_NUM_POINTS";
			// Slot 2 is a blank spacer. Slot 5 is filled only when the adjust tolerance is not
			// "0"; otherwise it stays null.
			ProcTolerance[1] = GetProcNumPointsString() + " " + GetProcLinearity();
			ProcTolerance[2] = "";
			ProcTolerance[3] = "ID_DOC_CHAN_TOLERANCE";
			ProcTolerance[4] = DInstrument.DocFunction.GetProcTolerance() + DInstrument.Translate("ID_DOC_CALC_SPAN");
			sAdjustTol = DInstrument.DocFunction.GetProcAdjustTolerance();
			if (sAdjustTol != "0")
			{
				ProcTolerance[5] = DInstrument.DocFunction.GetProcAdjustTolerance() + "% " + DInstrument.Translate("ID_DOC_RESULT_ADJUST");
			}

			return ProcTolerance;
		}

		public static string[] GetProcUserDetails()
		{
			string[] ProcUserDetails = new string[6];

			// Shows up to two title/entry pairs. It reads m_TextEntryEntries at the same indexes
			// as the titles, so the entries list must be at least as long. With no titles, all six
			// slots are null.
			if(m_TextEntryTitles.Count > 0)
			{
				ProcUserDetails[0] = m_TextEntryTitles[0];
				ProcUserDetails[1] = m_TextEntryEntries[0];
				ProcUserDetails[2] = "";
				if(m_TextEntryTitles.Count > 1)
				{
					ProcUserDetails[3] = m_TextEntryTitles[1];
					ProcUserDetails[4] = m_TextEntryEntries[1];
				}
				ProcUserDetails[5] = "";
			}

			return ProcUserDetails;
		}

		public static string[] GetProcTempPress()
		{
			string[] sProcTempPress = { "", "", "", "", "", "" };

			// Temperature uses text-entry index 2 and pressure index 3. Units come from
			// m_TextEntryUnits slots 0 and 1, falling back to °C and mBar; the titles are
			// translated.
			if (m_TextEntryTitles.Count > 2)
			{
				// Ambient temperature
				sProcTempPress[0] = DInstrument.Translate(m_TextEntryTitles[2]);
			}

			if (m_TextEntryEntries.Count > 2)
			{
				if (m_TextEntryUnits.Count > 0)
				{
					sProcTempPress[1] = m_TextEntryEntries[2] + " " + m_TextEntryUnits[0];
				}
				else
				{
					sProcTempPress[1] = m_TextEntryEntries[2] + " °C";
				}
			}

			if(m_TextEntryTitles.Count > 3)
			{
				// Ambient press..
				sProcTempPress[3] = DInstrument.Translate(m_TextEntryTitles[3]);
			}

			if (m_TextEntryEntries.Count > 3)
			{
				if (m_TextEntryUnits.Count > 1)
				{
					sProcTempPress[4] = m_TextEntryEntries[3] + " " + m_TextEntryUnits[1];
				}
				else
				{
					sProcTempPress[4] = m_TextEntryEntries[3] + " mBar";
				}
			}
			
			return sProcTempPress;
		}

		public static string[] GetProcHumidity()
		{
			string[] sProcHumidity = { "", "", "", "" };

			// Humidity uses text-entry index 4, with a percent sign appended to the value; the
			// other slots stay empty strings.
			if(m_TextEntryTitles.Count > 4)
			{
				// Humidity
				sProcHumidity[0] = DInstrument.Translate(m_TextEntryTitles[4]);
			}

			if (m_TextEntryEntries.Count > 4)
			{
				sProcHumidity[1] = m_TextEntryEntries[4] + "%";
			}			

			return sProcHumidity;
		}
	}
}
