/*
 * Handles requests and status notifications for a calibrator form by routing each one to the
 * display window at a given area or window index. Most handlers follow the same chain: look up the
 * DisplayWindow in FunctionWindowArray, get its FunctionView, and only act if both are non-null.
 * Setting changes go in a fixed order: update the FunctionData object, write that field to file,
 * update the view, and, where needed, pass the value on through a DLL call. FunctionRequestSetting
 * reads values back through DLL getters and dispatches them to setters. Changes that alter the set
 * of views end by calling CreateViews with the current window count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NorleVel;
using NorleVel.Controls;
using NorleVel.FunctionViews;
using NorleVel.Main;
using NorleVel.Utilities;
using Welvirix.MenuDelegates;
using Welvirix.UI;
using Welvirix.UI.Forms;
using Resco.Controls.OutlookControls;
using Resco.Controls.OutlookControls.Drawers;
using Resco.UIElements;
using System.Windows.Forms;
using Resco.Drawing;
using Keys = System.Windows.Forms.Keys;

namespace Welvirix.UI.Forms
{
	public partial class GFormCalibrator : GFormMessages
	{
		/// <summary>
		/// Does nothing when the area has no function data or the state is unchanged.
		/// GetFunctionData returns null for an empty window, which this method handles. The new
		/// state is passed to DLL as 1 or 0.
		/// </summary>
		public void SetOvershootState(int iArea, bool bNewState)
		{
			SourceFunctionData sourceFunctionData = (SourceFunctionData)this.GetFunctionData(iArea);
			bool bOvershootState = bNewState;
			if (sourceFunctionData != null)
			{
				if (bOvershootState != sourceFunctionData.GetOvershootState())
				{
					sourceFunctionData.SetOvershootState(bOvershootState);
					sourceFunctionData.OvershootState_WriteToFile();
					DLL.AmcSetOvershootSuppression(iArea, bOvershootState ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// Applies only to source-direction windows whose view reports CanRunAutomationProcess, and
		/// only when the process type actually changes. The selection is cleared with
		/// SelectWindow(-1) before the views are rebuilt by CreateViews at the end.
		/// </summary>
		public void SetSourceProcessType(int WinIndex, E_SOURCE_PROCESS_TYPE eSourceProcessType)
		{
			if (this.FunctionWindowArray[WinIndex] != null && this.FunctionWindowArray[WinIndex].Direction == E_IO_TYPE.IO_SOURCE)
			{
				FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
				if (functionView != null && functionView.CanRunAutomationProcess())
				{
					SourceFunctionData sourceFunctionData = (SourceFunctionData)functionView.GetFunctionData();
					if (sourceFunctionData != null)
					{
						if (eSourceProcessType != sourceFunctionData.GetActiveProcess())
						{
							this.SelectWindow(-1);
							sourceFunctionData.SetActiveProcess(eSourceProcessType);
							sourceFunctionData.ActiveProcess_WriteToFile();
							functionView.SetOutputProcess(eSourceProcessType);
							DLL.AmcSetActiveProcess(WinIndex, (int)eSourceProcessType);
							// Leaving ramp with utility code 3 set resets the utility to 0, writes
							// it to file, and sets the view's utility to None. The rebuilt views
							// therefore never combine a non-ramp process with that utility.
							if (eSourceProcessType != E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP && sourceFunctionData.GetUtility() == 3)
							{
								sourceFunctionData.SetUtility(0);
								sourceFunctionData.Utility_WriteToFile();
								functionView.SetUtility(E_UTILITY_TYPE.None);
							}
							this.CreateViews(this.GetNumWindows());
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets and saves the caption only when it differs from the stored one, so repeating the
		/// same caption writes nothing to file.
		/// </summary>
		public void SetCaption(int WinIndex, string NewCaption)
		{
			if (this.FunctionWindowArray[WinIndex] != null)
			{
				FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
				if (functionView != null)
				{
					FunctionData functionData = functionView.GetFunctionData();
					if (functionData != null && NewCaption != functionData.GetCaption())
					{
						functionData.SetCaption(NewCaption);
						functionData.Caption_WriteToFile();
						functionView.SetCaption(NewCaption);
					}
				}
			}
		}

		/// <summary>
		/// Works like SetCaption but also calls Serialise(true) after writing the units field,
		/// before the view shows the new units.
		/// </summary>
		public void SetUnits(int WinIndex, int iUnits)
		{
			if (this.FunctionWindowArray[WinIndex] != null)
			{
				FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
				if (functionView != null)
				{
					FunctionData functionData = functionView.GetFunctionData();
					if (functionData != null && iUnits != functionData.GetUnits())
					{
						functionData.SetUnits(iUnits);
						functionData.Units_WriteToFile();
						functionData.Serialise(true);
						functionView.SetUnits(iUnits);
					}
				}
			}
		}

		/// <summary>
		/// Returns false and leaves eIoType as IO_MEASURE when the window is empty or its Type is
		/// not above FUNCTION_NULL. The out value is only meaningful when the result is true.
		/// </summary>
		public bool GetFunctionDirection(int WinIndex, out E_IO_TYPE eIoType)
		{
			bool result = false;
			eIoType = E_IO_TYPE.IO_MEASURE;
			if (this.FunctionWindowArray[WinIndex] != null)
			{
				if (this.FunctionWindowArray[WinIndex].Type > E_FUNCTION_TYPE.FUNCTION_NULL)
				{
					eIoType = this.FunctionWindowArray[WinIndex].Direction;
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null for an empty window, a window whose Type is not above FUNCTION_NULL, or a
		/// window with no view. Callers such as SetOvershootState rely on that null.
		/// </summary>
		public FunctionData GetFunctionData(int WinIndex)
		{
			FunctionData result = null;
			if (this.FunctionWindowArray[WinIndex] != null)
			{
				if (this.FunctionWindowArray[WinIndex].Type > E_FUNCTION_TYPE.FUNCTION_NULL)
				{
					FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
					if (functionView != null)
					{
						result = functionView.GetFunctionData();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The enum value is used directly as the array index. The method returns 0.0 when no
		/// active function view exists, so a zero reading cannot be told apart from "no function".
		/// </summary>
		public double GetReading(E_FUNCTION_AREA eArea, E_DISPLAY_WINDOW_FIELD eWhichReading)
		{
			double result = 0.0;
			if (this.FunctionWindowArray[(int)eArea] != null)
			{
				if (this.FunctionWindowArray[(int)eArea].Type > E_FUNCTION_TYPE.FUNCTION_NULL)
				{
					FunctionView functionView = this.FunctionWindowArray[(int)eArea].GetFunctionView();
					if (functionView != null)
					{
						result = functionView.GetValue(eWhichReading);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the text "0" when no active function view exists. Otherwise it returns the
		/// channel window's main reading string.
		/// </summary>
		public string GetReadingString(E_FUNCTION_AREA eArea)
		{
			string result = "0";
			if (this.FunctionWindowArray[(int)eArea] != null)
			{
				if (this.FunctionWindowArray[(int)eArea].Type > E_FUNCTION_TYPE.FUNCTION_NULL)
				{
					FunctionView functionView = this.FunctionWindowArray[(int)eArea].GetFunctionView();
					if (functionView != null)
					{
						ChannelWindow channelWindow = functionView.GetChannelWindow();
						result = channelWindow.GetMainReadingString();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Passes false as the second argument to NegotiateWindowSizes.
		/// </summary>
		public void RedrawWindows(int iNumWindows)
		{
			this.NegotiateWindowSizes(iNumWindows, false);
		}

		/// <summary>
		/// iParam1 == 1 enters remote mode from local and navigates to the calibrator. iParam1 == 0
		/// leaves remote mode. Any other value, or a request for the current mode, keeps the mode
		/// as it is. iParam2 is passed on to SetRemoteMode.
		/// </summary>
		public override void RemoteModeStatusChange(int iParam1, int iParam2)
		{
			bool remoteMode = Program.Instrument.GetRemoteMode();
			if (!remoteMode && iParam1 == 1)
			{
				remoteMode = true;
				Program.navigationShowCalibrator();
			}
			else
			{
				if (remoteMode && iParam1 == 0)
				{
					remoteMode = false;
				}
			}
			Program.Instrument.SetRemoteMode(remoteMode, iParam2);
			// The user is locked out while in remote mode: both LockoutUser arguments are true
			// when local and false when remote.
			this.LockoutUser(!remoteMode, !remoteMode);
		}

		/// <summary>
		/// iParam1 is the window index and iParam2 the units code. The request goes through
		/// SetUnits, so it is persisted only if the value changes.
		/// </summary>
		public override void RequestUnits(int iParam1, int iParam2)
		{
			this.SetUnits(iParam1, iParam2);
		}

		/// <summary>
		/// The second parameter is ignored, as it is in the two handlers below.
		/// </summary>
		public override void SerialNumberChangeRequest(int iNewSerialNumber, int iRedundantParamter)
		{
			MD.SetSerialNumber(iNewSerialNumber);
		}

		public override void BrandIdChangeRequest(int iBrandId, int iRedundantParamter)
		{
			MD.SetBrandId(iBrandId);
		}

		public override void AssemblyIdChangeRequest(int iAssemblyId, int iRedundantParamter)
		{
			MD.SetAssemblyId(iAssemblyId);
		}

		/// <summary>
		/// Unlike most handlers in this file, this one and AutoUnitsChange check that the array
		/// exists and that iArea is below NUM_FUNC_AREAS before indexing.
		/// </summary>
		public override void FunctionModeChanged(int iArea, int iMode)
		{
			if (this.FunctionWindowArray != null && iArea < (int)E_FUNCTION_AREA.NUM_FUNC_AREAS)
			{
				if (this.FunctionWindowArray[iArea] != null)
				{
					FunctionView functionView = this.FunctionWindowArray[iArea].GetFunctionView();
					if (functionView != null)
					{
						functionView.SetFunctionMode(iMode);
					}
				}
			}
		}

		/// <summary>
		/// Updates only the view's units. Nothing is written to FunctionData or to file, unlike
		/// SetUnits.
		/// </summary>
		public override void AutoUnitsChange(int iArea, int iUnits)
		{
			if (this.FunctionWindowArray != null && iArea < (int)E_FUNCTION_AREA.NUM_FUNC_AREAS)
			{
				if (this.FunctionWindowArray[iArea] != null)
				{
					FunctionView functionView = this.FunctionWindowArray[iArea].GetFunctionView();
					if (functionView != null)
					{
						functionView.SetUnits(iUnits);
					}
				}
			}
		}

		/// <summary>
		/// Queues the message on a static holding queue under its static lock instead of handling
		/// it here. Application.DoEvents runs while the lock is still held.
		/// </summary>
		public override void AmcQueueMessage(int iMessageId, int iParam1, int iParam2)
		{
			GFormCalibrator.AmcMessage item = new GFormCalibrator.AmcMessage(iMessageId, iParam1, iParam2);
			object oQueueLock;
			Monitor.Enter(oQueueLock = GFormCalibrator.AmcMessageHoldingQueueLock);
			try
			{
				GFormCalibrator.AmcMessageHoldingQueue.Enqueue(item);
				Application.DoEvents();
			}
			finally
			{
				Monitor.Exit(oQueueLock);
			}
		}

		/// <summary>
		/// The integer is cast straight to E_SOURCE_PROCESS_TYPE. The change-only and source-only
		/// checks happen in SetSourceProcessType.
		/// </summary>
		public override void RequestAutomationType(int iWinIndex, int iSourceProcessType)
		{
			this.SetSourceProcessType(iWinIndex, (E_SOURCE_PROCESS_TYPE)iSourceProcessType);
		}

		/// <summary>
		/// The request type chooses which value set is read back through a DLL getter and pushed to
		/// the matching setter for iFunctionArea. The locals are shared defaults for the getters'
		/// ref arguments. The 256-capacity StringBuilder receives text for the caption and
		/// test-message cases.
		/// </summary>
		public override void FunctionRequestSetting(int iFunctionArea, int iRequestSettingType)
		{
			double dLow = 0.0;
			double dHigh = 0.0;
			double dSize = 0.0;
			long lDwell = 0L;
			long lTravel = 0L;
			bool bAutoRepeat = false;
			int iAutoRepeat = 0;
			int iFunction = 0;
			int iMessageType = 0;
			int iDay = 0;
			int iMonth = 0;
			int iYear = 0;
			bool createFinally = false;
			StringBuilder stringBuilder = new StringBuilder(256);
			switch ((E_REQUEST_SETTING_TYPE)iRequestSettingType)
			{
			case E_REQUEST_SETTING_TYPE.SetNudgeDataRequest:
			{
				double dNudgeValue = 0.0;
				DLL.AmcGetNudgeData(iFunctionArea, ref dNudgeValue, 1);
				this.SetNudgeValue(iFunctionArea, dNudgeValue);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetSpanValues:
			{
				DLL.AmcGetSpanCheckData(iFunctionArea, ref dLow, ref dHigh, ref lDwell, 1);
				this.SetSpanCheckData(iFunctionArea, dLow, dHigh, lDwell);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetPercentStep:
			{
				DLL.AmcGetPCStepData(iFunctionArea, ref dLow, ref dHigh, ref lDwell, ref dSize, ref iAutoRepeat, 1);
				// Each getter reports auto-repeat as an int, and any non-zero value becomes true.
				bAutoRepeat = iAutoRepeat != 0;
				this.SetPCStepData(iFunctionArea, dLow, dHigh, lDwell, dSize, bAutoRepeat);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetDefinedStep:
			{
				DLL.AmcGetDefStepData(iFunctionArea, ref dLow, ref dHigh, ref lDwell, ref dSize, ref iAutoRepeat, 1);
				bAutoRepeat = iAutoRepeat != 0;
				this.SetDefStepData(iFunctionArea, dLow, dHigh, lDwell, dSize, bAutoRepeat);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetRamp:
			{
				DLL.AmcGetRampData(iFunctionArea, ref dLow, ref dHigh, ref lTravel, ref lDwell, ref iAutoRepeat, 1);
				bAutoRepeat = iAutoRepeat != 0;
				this.SetRampData(iFunctionArea, dLow, dHigh, lTravel, lDwell, bAutoRepeat);
				break;
			}
			// Codes 1 to 4 map to MaxMin, SwitchTest, LeakTest and ReliefValve. Any other code,
			// including 0, maps to None.
			case E_REQUEST_SETTING_TYPE.SetUtility:
			{
				E_UTILITY_TYPE eUtilityType = E_UTILITY_TYPE.None;
				DLL.AmcGetUtility(iFunctionArea, ref iFunction);
				if (iFunction == 1)
				{
					eUtilityType = E_UTILITY_TYPE.MaxMin;
				}
				else
				{
					if (iFunction == 2)
					{
						eUtilityType = E_UTILITY_TYPE.SwitchTest;
					}
					else
					{
						if (iFunction == 3)
						{
							eUtilityType = E_UTILITY_TYPE.LeakTest;
						}
						else
						{
							if (iFunction == 4)
							{
								eUtilityType = E_UTILITY_TYPE.ReliefValve;
							}
							else
							{
								eUtilityType = E_UTILITY_TYPE.None;
							}
						}
					}
				}
				this.SetUtility(iFunctionArea, eUtilityType);
				// Only the utility case sets this flag, so only a utility change rebuilds the
				// views after the switch.
				createFinally = true;
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetTestMessage:
			{
				// Timers are reset before the message is read.
				Program.Instrument.ResetTimers();
				DLL.AmcGetTestMessage(ref iMessageType, stringBuilder);
				// All double quotes are removed from the message text.
				string messageText = stringBuilder.ToString().Replace("\"", "");
				string displayText;
				bool flagAsianLanguage = Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_CHINESE || Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_JAPANESE || Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_KOREAN;
				if (flagAsianLanguage)
				{
					displayText = Regex.Replace(messageText, "\\\\u(?<Value>[a-zA-Z0-9]{4})", (Match m) => ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
				}
				else
				{
					displayText = messageText.ToUpper();
				}
				// The static TestMessageBox reference is replaced with the new box.
				// ClearTestMessage closes whichever box this reference holds.
				GFormCalibrator.TestMessageBox = new GMessageBox(DInstrument.Translate("ID_INFORMATION"), displayText, iMessageType);
				GFormCalibrator.TestMessageBox.Show();
				GFormCalibrator.TestMessageBox.BringToFront();
				break;
			}
			case E_REQUEST_SETTING_TYPE.ClearTestMessage:
			{
				// Skips a box that was never shown or is already disposed, then clears the
				// reference so a second clear does nothing.
				if (GFormCalibrator.TestMessageBox != null && !GFormCalibrator.TestMessageBox.IsDisposed)
				{
					GFormCalibrator.TestMessageBox.Close();
					GFormCalibrator.TestMessageBox = null;
				}
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetCaption:
			{
				DLL.AmcGetCaption(iFunctionArea, stringBuilder);
				this.SetCaption(iFunctionArea, stringBuilder.ToString());
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetUnitCaption:
			{
				DLL.AmcGetCaption(iFunctionArea, stringBuilder);
				if (Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_CHINESE || Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_JAPANESE || Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_KOREAN)
				{
					string functionLabelPassed = Regex.Replace(stringBuilder.ToString(), "\\\\u(?<Value>[a-zA-Z0-9]{4})", (Match m) => ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
					this.SetFunctionLabel(iFunctionArea, functionLabelPassed);
				}
				else
				{
					this.SetFunctionLabel(iFunctionArea, stringBuilder.ToString());
				}
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetCalDueDate:
			{
				// Day, month and year come back as ints and are narrowed to ushort fields in
				// SYSTEMTIME. Other fields keep their default zero.
				General.SYSTEMTIME stCalDueDate = default(General.SYSTEMTIME);
				DLL.AmcGetCalDueData(ref iDay, ref iMonth, ref iYear);
				stCalDueDate.wDay = (ushort)iDay;
				stCalDueDate.wMonth = (ushort)iMonth;
				stCalDueDate.wYear = (ushort)iYear;
				Program.Instrument.SetNextCalDate(ref stCalDueDate);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetLastCalDate:
			{
				General.SYSTEMTIME stLastCalDate = default(General.SYSTEMTIME);
				DLL.AmcGetLastCalData(ref iDay, ref iMonth, ref iYear);
				stLastCalDate.wDay = (ushort)iDay;
				stLastCalDate.wMonth = (ushort)iMonth;
				stLastCalDate.wYear = (ushort)iYear;
				Program.Instrument.SetLastCalDate(ref stLastCalDate);
				break;
			}
			case E_REQUEST_SETTING_TYPE.BackupCalData:
			{
				// Does nothing if the calibration file is missing. Otherwise the backup copy is
				// overwritten, because the overwrite flag is true.
				if (File.Exists("\\NANDFlash\\AMC\\CFiles\\AmcData.Cal"))
				{
					File.Copy("\\NANDFlash\\AMC\\CFiles\\AmcData.Cal", "\\NANDFlash\\AMC\\CFiles\\AmcDataBackup.Cal", true);
				}
				break;
			}
			case E_REQUEST_SETTING_TYPE.ClearUserSettings:
			{
				// The user function file is cleared first, then WelvirixInitialise(true) runs and
				// reinitialises from the cleared state.
				Program.Instrument.UserFunction.ClearFile();
				this.WelvirixInitialise(true);
				break;
			}
			case E_REQUEST_SETTING_TYPE.RestoreFactorySettings:
			{
				// The path is built as storage device + "\" + setup files path + "\Default". The
				// two user-settings cases below use "\Backup" on the same base, one to save and
				// one to load.
				string sSetupFilesPath = Program.Instrument.GetStorageDevice() + "\\" + Program.Instrument.GetSetupFilesDataPath();
				string sPath = sSetupFilesPath + "\\Default";
				DInstrument.FileSetupFunc.LoadSettingsFile(sPath);
				break;
			}
			case E_REQUEST_SETTING_TYPE.BackupUserSettings:
			{
				string sSetupFilesPath = Program.Instrument.GetStorageDevice() + "\\" + Program.Instrument.GetSetupFilesDataPath();
				string destFolder = sSetupFilesPath + "\\Backup";
				DInstrument.FileSetupFunc.CopyCurrentSettings(destFolder);
				break;
			}
			case E_REQUEST_SETTING_TYPE.RestoreUserSettings:
			{
				string sSetupFilesPath = Program.Instrument.GetStorageDevice() + "\\" + Program.Instrument.GetSetupFilesDataPath();
				string sPath = sSetupFilesPath + "\\Backup";
				DInstrument.FileSetupFunc.LoadSettingsFile(sPath);
				break;
			}
			case E_REQUEST_SETTING_TYPE.EraseTag:
			{
				// For this request type, iFunctionArea is passed as the erase bitmask, not as an
				// area index.
				this.EraseDocumentingFiles(iFunctionArea);
				break;
			}
			}
			if (createFinally)
			{
				this.CreateViews(this.GetNumWindows());
			}
		}

		/// <summary>
		/// The first line of the file named by AmcGetDuciString gives the base name. That file is
		/// then deleted, and the mask bits choose which files under the documenting path are
		/// removed: bit 1 for the first test-procedure extension, bit 2 for .asfound, bit 4 for
		/// .asleft. For example, a mask of 5 removes the test-procedure and .asleft files.
		/// </summary>
		public void EraseDocumentingFiles(int iEraseMask)
		{
			// Storage device and doc data path are joined with no separator added.
			string sDocDataPath = Program.Instrument.GetStorageDevice() + Program.Instrument.GetDocDataPath();
			string duciString = AmcGetDuciString();
			string sFileName;
			using (StreamReader streamReader = new StreamReader(duciString, Encoding.UTF8))
			{
				sFileName = streamReader.ReadLine();
			}
			File.Delete(duciString);
			List<string> lstFiles = new List<string>();
			if ((iEraseMask & 1) != 0)
			{
				lstFiles.Add(Path.Combine(sDocDataPath, sFileName + Welvirix.Doc.Documenting.m_FileExtTestProc[0]));
			}
			if ((iEraseMask & 2) != 0)
			{
				lstFiles.Add(Path.Combine(sDocDataPath, sFileName + ".asfound"));
			}
			if ((iEraseMask & 4) != 0)
			{
				lstFiles.Add(Path.Combine(sDocDataPath, sFileName + ".asleft"));
			}
			// Files that do not exist are skipped, and any exception while deleting the listed
			// files is swallowed. The read and delete of the name file above are not covered by
			// this try.
			try
			{
				foreach (string path in lstFiles)
				{
					if (File.Exists(path))
					{
						File.Delete(path);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The sign of iParam2 encodes direction: zero or negative means measure, with type
		/// -iParam2; positive means source, with type iParam2. For example, -3 gives measure type 3
		/// and 5 gives source type 5.
		/// </summary>
		public override void RequestFunction(int iParam1, int iParam2)
		{
			int winIndex = iParam1;
			E_IO_TYPE io;
			E_FUNCTION_TYPE eFunctionType;
			if (iParam2 <= 0)
			{
				io = E_IO_TYPE.IO_MEASURE;
				eFunctionType = (E_FUNCTION_TYPE)(-iParam2);
			}
			else
			{
				io = E_IO_TYPE.IO_SOURCE;
				eFunctionType = (E_FUNCTION_TYPE)iParam2;
			}
			this.SetNewFunction(winIndex, eFunctionType, io);
		}

		/// <summary>
		/// Windows 2 and 4 share the combined P1/IDOS/TERPS function types. Before a measure
		/// function is placed in one of them, any function in the other that would overlap is
		/// cleared to FUNCTION_NULL. The else-if chain means at most one of these clearing checks
		/// runs per call.
		/// </summary>
		public bool SetNewFunction(int WinIndex, E_FUNCTION_TYPE FuncType, E_IO_TYPE Dir)
		{
			if (Dir == E_IO_TYPE.IO_MEASURE)
			{
				if (WinIndex == 2 && FuncType == E_FUNCTION_TYPE.FUNCTION_P1)
				{
					// Setting plain P1 in window 2 clears window 4 only if window 4 holds one of
					// the IDOSP1/TERPSP1 combinations.
					if (this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_TERPSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1)
					{
						this.SetFunction(4, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
					}
				}
				else
				{
					// Setting plain IDOS or TERPS in window 4 clears window 2 only if window 2
					// holds a P1IDOS/P1TERPS combination.
					if (WinIndex == 4 && (FuncType == E_FUNCTION_TYPE.FUNCTION_IDOS || FuncType == E_FUNCTION_TYPE.FUNCTION_TERPS))
					{
						if (this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1TERPS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS)
						{
							this.SetFunction(2, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
						}
					}
					else
					{
						// A combined type in window 4 also conflicts with plain P1 in window 2, so
						// P1 is included in this check.
						if (WinIndex == 4 && (FuncType == E_FUNCTION_TYPE.FUNCTION_IDOSP1 || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 || FuncType == E_FUNCTION_TYPE.FUNCTION_TERPSP1 || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1))
						{
							if (this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1 || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1TERPS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS)
							{
								this.SetFunction(2, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
							}
						}
						else
						{
							// A combined type in window 2 also conflicts with plain IDOS in window
							// 4. Plain TERPS is not in this list.
							if (WinIndex == 2 && (FuncType == E_FUNCTION_TYPE.FUNCTION_P1IDOS || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS || FuncType == E_FUNCTION_TYPE.FUNCTION_P1TERPS || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS))
							{
								if (this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_IDOS || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_TERPSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1)
								{
									this.SetFunction(4, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
								}
							}
						}
					}
				}
			}
			// Choosing any function for window 1, in either direction, always clears window 0
			// first.
			if (WinIndex == 1)
			{
				this.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
			}
			return this.SetFunction(WinIndex, FuncType, Dir, true);
		}

		/// <summary>
		/// Refreshes the full scale. It then applies the decimal places from the notification and
		/// updates the range using the best resolution reported by DLL.AmcGetChannelBestResolution,
		/// which starts at 0 before the call.
		/// </summary>
		public override void RangeStatusChange(int iArea, int iNumDecimalPlaces)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetFullScale();
				}
			}
			ChannelWindow channnelWindow = this.GetChannnelWindow(iArea);
			if (channnelWindow != null)
			{
				channnelWindow.SetDecimalPlaces(iNumDecimalPlaces);
				int iBestDecimalPlaces = 0;
				DLL.AmcGetChannelBestResolution(iArea, ref iBestDecimalPlaces);
				channnelWindow.UpdateRange(iBestDecimalPlaces);
			}
		}

		/// <summary>
		/// Only ZERO_SUCCESSFUL and ZERO_FAILED fill in the texts and icon. Any other code still
		/// opens a dialog, with empty caption and message and no icon.
		/// </summary>
		public override void FunctionSensorStatus(int iErrorCode, int iParam2)
		{
			string captionMessageText = string.Empty;
			string sMessageText = string.Empty;
			GMessageBoxIcon icon = GMessageBoxIcon.None;
			E_SENSOR_STATUS eSensorStatus = (E_SENSOR_STATUS)iErrorCode;
			if (eSensorStatus == E_SENSOR_STATUS.ZERO_SUCCESSFUL)
			{
				captionMessageText = "ID_ZERO";
				sMessageText = "ID_SUCCESSFUL";
				icon = GMessageBoxIcon.Information;
			}
			else
			{
				if (eSensorStatus == E_SENSOR_STATUS.ZERO_FAILED)
				{
					captionMessageText = "ID_SENSOR_ERROR";
					sMessageText = "ID_ZERO_FAILED";
					icon = GMessageBoxIcon.Error;
				}
			}
			GMessageBox.ShowDialog(captionMessageText, sMessageText, GMessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// Codes other than the three listed still show an OK dialog, with empty texts and no icon.
		/// </summary>
		public override void FunctionSensorResetStatus(int iErrorCode, int iParam2)
		{
			string captionMessageText = string.Empty;
			string sMessageText = string.Empty;
			GMessageBoxIcon icon = GMessageBoxIcon.None;
			switch ((E_SENSOR_RESET_STATUS)iErrorCode)
			{
			case E_SENSOR_RESET_STATUS.RESET_ZERO_SUCCESSFUL:
			{
				captionMessageText = "Reset Zero";
				sMessageText = "ID_SUCCESSFUL";
				icon = GMessageBoxIcon.Information;
				break;
			}
			case E_SENSOR_RESET_STATUS.RESET_ZERO_FAILED:
			{
				captionMessageText = "ID_SENSOR_ERROR";
				sMessageText = "Reset Zero Failed";
				icon = GMessageBoxIcon.Error;
				break;
			}
			case E_SENSOR_RESET_STATUS.RESET_ZER0_NOT_IMPLEMENTED:
			{
				captionMessageText = "Reset Zero";
				sMessageText = "Reset Zero Not Implemented";
				icon = GMessageBoxIcon.Information;
				break;
			}
			}
			GMessageBox.ShowDialog(captionMessageText, sMessageText, GMessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// Only status 1 sets the view's cal status to 1, and every other value sets 0. Status 2
		/// also marks the instrument out of calibration.
		/// </summary>
		public override void FunctionCalStatus(int iArea, int iCalStatus)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetCalStatus((iCalStatus != 1) ? 0 : 1);
					if (iCalStatus == 2)
					{
						this.ShowOutOfCalMessage();
					}
				}
			}
		}

		public override void SetFunctionMode(int iArea, int iFuncMode)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetMode(iFuncMode);
				}
			}
		}

		public override void RemoteUserAction(int iArea, int iAction)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.ExecuteUserAction(iAction);
				}
			}
		}

		/// <summary>
		/// The view is updated only when AmcGetParameter returns 0. Otherwise the parameter is left
		/// unchanged.
		/// </summary>
		public override void SetFunctionParameterRequest(int iArea, int iParameterIndex)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					double functionParameter = 0.0;
					if (DLL.AmcGetParameter(iArea, iParameterIndex, ref functionParameter, 1) == 0)
					{
						functionView.SetFunctionParameter(iParameterIndex, functionParameter);
					}
				}
			}
		}

		/// <summary>
		/// In this handler and the five like it, only iOnOff == 1 turns the process on; any other
		/// value turns it off.
		/// </summary>
		public override void SetFunctionProcessTareRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetProcessTare(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessAlarmRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetProcessAlarm(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessFilterRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetProcessFilter(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessFlowRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetProcessFlow(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessScalingRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetProcessScaling(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessOffsetRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetProcessOffset(iOnOff == 1);
				}
			}
		}

		/// <summary>
		/// Sets the global out-of-calibration flag, then refreshes the dashboard background and the
		/// program background so they show the new state.
		/// </summary>
		public void ShowOutOfCalMessage()
		{
			Program.startState.isOutOfCalibration = true;
			Program.dashboard.refreshBackground();
			Program.SetBackground();
		}

		public override void FullScaleChange(int iArea, int iParam2)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					functionView.SetFullScale();
				}
			}
		}

		/// <summary>
		/// Only DFCurrent, DFVoltage and CH1Source are handled, each with its own translated title
		/// and the shared restart message. Other fault ids do nothing.
		/// </summary>
		public override void FaultCondition(int iArea, int iFaultId)
		{
			E_FAULT_TYPE eFaultType = (E_FAULT_TYPE)iFaultId;
			string mbMessage = DInstrument.Translate("ID_FAULT_OCCURRED_WHICH_REQUIRES_RESTART") + ". " + DInstrument.Translate("ID_PRESS_IGNORE_TO_RESTART_LATER");
			switch (eFaultType)
			{
			case E_FAULT_TYPE.DFCurrent:
				this.AcknowledgeFault(iArea, DInstrument.Translate("ID_CURRENT_ERROR"), mbMessage);
				break;
			case E_FAULT_TYPE.DFVoltage:
				this.AcknowledgeFault(iArea, DInstrument.Translate("ID_VOLTAGE_ERROR"), mbMessage);
				break;
			case E_FAULT_TYPE.CH1Source:
				this.AcknowledgeFault(iArea, DInstrument.Translate("ID_CH1_SOURCE_ERROR"), mbMessage);
				break;
			}
		}

		/// <summary>
		/// Retry restarts the function at the area. Any other dialog result, including Ignore,
		/// tells DLL to ignore the fault.
		/// </summary>
		public void AcknowledgeFault(int iArea, string mbTitle, string mbMessage)
		{
			DialogResult dialogResult = GMessageBox.ShowDialog(mbTitle, mbMessage, GMessageBoxButtons.RetryIgnore, GMessageBoxIcon.Hand);
			if (dialogResult == DialogResult.Retry)
			{
				DLL.AmcRestartFunction(iArea);
			}
			else
			{
				DLL.AmcIgnoreFault(iArea);
			}
		}

		/// <summary>
		/// Returns null if the window, its view, or the view's channel window is missing.
		/// </summary>
		private ChannelWindow GetChannnelWindow(int iArea)
		{
			ChannelWindow result = null;
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					result = functionView.GetChannelWindow();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns "0" when no channel window exists. Otherwise it returns the format string for
		/// the channel's current decimal places.
		/// </summary>
		public string GetMainReadingFormatString(int iArea)
		{
			string result = "0";
			ChannelWindow channelWindow = null;
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			if (displayWindow != null)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				if (functionView != null)
				{
					channelWindow = functionView.GetChannelWindow();
					if (channelWindow != null)
					{
						result = ChannelWindow.DecimalPlacesToFormatString(channelWindow.DecimalPlaces);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Any non-zero iParam2 counts as in tolerance. A missing channel window is ignored.
		/// </summary>
		public override void InToleranceStatusChange(int iParam1, int iParam2)
		{
			ChannelWindow channnelWindow = this.GetChannnelWindow(iParam1);
			if (channnelWindow != null)
			{
				channnelWindow.InToleranceStatus(iParam2 != 0);
			}
		}
	}
}
