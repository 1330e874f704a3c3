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
		public void SetOvershootState(int iArea, bool bNewState)
		{
			SourceFunctionData sourceFunctionData = (SourceFunctionData)this.GetFunctionData(iArea);
			bool flag = bNewState;
			bool flag2 = sourceFunctionData != null;
			if (flag2)
			{
				bool flag3 = flag != sourceFunctionData.GetOvershootState();
				if (flag3)
				{
					sourceFunctionData.SetOvershootState(flag);
					sourceFunctionData.OvershootState_WriteToFile();
					DLL.AmcSetOvershootSuppression(iArea, flag ? 1 : 0);
				}
			}
		}

		public void SetSourceProcessType(int WinIndex, E_SOURCE_PROCESS_TYPE eSourceProcessType)
		{
			bool flag = this.FunctionWindowArray[WinIndex] != null && this.FunctionWindowArray[WinIndex].Direction == E_IO_TYPE.IO_SOURCE;
			if (flag)
			{
				FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
				bool flag2 = functionView != null && functionView.CanRunAutomationProcess();
				if (flag2)
				{
					SourceFunctionData sourceFunctionData = (SourceFunctionData)functionView.GetFunctionData();
					bool flag3 = sourceFunctionData == null;
					if (!flag3)
					{
						bool flag4 = eSourceProcessType != sourceFunctionData.GetActiveProcess();
						if (flag4)
						{
							this.SelectWindow(-1);
							sourceFunctionData.SetActiveProcess(eSourceProcessType);
							sourceFunctionData.ActiveProcess_WriteToFile();
							functionView.SetOutputProcess(eSourceProcessType);
							DLL.AmcSetActiveProcess(WinIndex, (int)eSourceProcessType);
							bool flag5 = eSourceProcessType != E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP && sourceFunctionData.GetUtility() == 3;
							if (flag5)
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

		public void SetCaption(int WinIndex, string NewCaption)
		{
			bool flag = this.FunctionWindowArray[WinIndex] != null;
			if (flag)
			{
				FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					FunctionData functionData = functionView.GetFunctionData();
					bool flag3 = functionData != null && NewCaption != functionData.GetCaption();
					if (flag3)
					{
						functionData.SetCaption(NewCaption);
						functionData.Caption_WriteToFile();
						functionView.SetCaption(NewCaption);
					}
				}
			}
		}

		public void SetUnits(int WinIndex, int iUnits)
		{
			bool flag = this.FunctionWindowArray[WinIndex] != null;
			if (flag)
			{
				FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					FunctionData functionData = functionView.GetFunctionData();
					bool flag3 = functionData != null && iUnits != functionData.GetUnits();
					if (flag3)
					{
						functionData.SetUnits(iUnits);
						functionData.Units_WriteToFile();
						functionData.Serialise(true);
						functionView.SetUnits(iUnits);
					}
				}
			}
		}

		public bool GetFunctionDirection(int WinIndex, out E_IO_TYPE eIoType)
		{
			bool result = false;
			eIoType = E_IO_TYPE.IO_MEASURE;
			bool flag = this.FunctionWindowArray[WinIndex] != null;
			if (flag)
			{
				bool flag2 = this.FunctionWindowArray[WinIndex].Type > E_FUNCTION_TYPE.FUNCTION_NULL;
				if (flag2)
				{
					eIoType = this.FunctionWindowArray[WinIndex].Direction;
					result = true;
				}
			}
			return result;
		}

		public FunctionData GetFunctionData(int WinIndex)
		{
			FunctionData result = null;
			bool flag = this.FunctionWindowArray[WinIndex] != null;
			if (flag)
			{
				bool flag2 = this.FunctionWindowArray[WinIndex].Type > E_FUNCTION_TYPE.FUNCTION_NULL;
				if (flag2)
				{
					FunctionView functionView = this.FunctionWindowArray[WinIndex].GetFunctionView();
					bool flag3 = functionView != null;
					if (flag3)
					{
						result = functionView.GetFunctionData();
					}
				}
			}
			return result;
		}

		public double GetReading(E_FUNCTION_AREA eArea, E_DISPLAY_WINDOW_FIELD eWhichReading)
		{
			double result = 0.0;
			bool flag = this.FunctionWindowArray[(int)eArea] != null;
			if (flag)
			{
				bool flag2 = this.FunctionWindowArray[(int)eArea].Type > E_FUNCTION_TYPE.FUNCTION_NULL;
				if (flag2)
				{
					FunctionView functionView = this.FunctionWindowArray[(int)eArea].GetFunctionView();
					bool flag3 = functionView != null;
					if (flag3)
					{
						result = functionView.GetValue(eWhichReading);
					}
				}
			}
			return result;
		}

		public string GetReadingString(E_FUNCTION_AREA eArea)
		{
			string result = "0";
			bool flag = this.FunctionWindowArray[(int)eArea] != null;
			if (flag)
			{
				bool flag2 = this.FunctionWindowArray[(int)eArea].Type > E_FUNCTION_TYPE.FUNCTION_NULL;
				if (flag2)
				{
					FunctionView functionView = this.FunctionWindowArray[(int)eArea].GetFunctionView();
					bool flag3 = functionView != null;
					if (flag3)
					{
						ChannelWindow channelWindow = functionView.GetChannelWindow();
						result = channelWindow.GetMainReadingString();
					}
				}
			}
			return result;
		}

		public void RedrawWindows(int iNumWindows)
		{
			this.NegotiateWindowSizes(iNumWindows, false);
		}

		public override void RemoteModeStatusChange(int iParam1, int iParam2)
		{
			bool remoteMode = Program.Instrument.GetRemoteMode();
			bool flag = !remoteMode && iParam1 == 1;
			if (flag)
			{
				remoteMode = true;
				Program.navigationShowCalibrator();
			}
			else
			{
				bool flag2 = remoteMode && iParam1 == 0;
				if (flag2)
				{
					remoteMode = false;
				}
			}
			Program.Instrument.SetRemoteMode(remoteMode, iParam2);
			this.LockoutUser(!remoteMode, !remoteMode);
		}

		public override void RequestUnits(int iParam1, int iParam2)
		{
			this.SetUnits(iParam1, iParam2);
		}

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

		public override void FunctionModeChanged(int iArea, int iMode)
		{
			bool flag = this.FunctionWindowArray != null && iArea < 7;
			if (flag)
			{
				bool flag2 = this.FunctionWindowArray[iArea] != null;
				if (flag2)
				{
					FunctionView functionView = this.FunctionWindowArray[iArea].GetFunctionView();
					bool flag3 = functionView != null;
					if (flag3)
					{
						functionView.SetFunctionMode(iMode);
					}
				}
			}
		}

		public override void AutoUnitsChange(int iArea, int iUnits)
		{
			bool flag = this.FunctionWindowArray != null && iArea < 7;
			if (flag)
			{
				bool flag2 = this.FunctionWindowArray[iArea] != null;
				if (flag2)
				{
					FunctionView functionView = this.FunctionWindowArray[iArea].GetFunctionView();
					bool flag3 = functionView != null;
					if (flag3)
					{
						functionView.SetUnits(iUnits);
					}
				}
			}
		}

		public override void AmcQueueMessage(int iMessageId, int iParam1, int iParam2)
		{
			GFormCalibrator.AmcMessage item = new GFormCalibrator.AmcMessage(iMessageId, iParam1, iParam2);
			object obj;
			Monitor.Enter(obj = GFormCalibrator.AmcMessageHoldingQueueLock);
			try
			{
				GFormCalibrator.AmcMessageHoldingQueue.Enqueue(item);
				Application.DoEvents();
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		public override void RequestAutomationType(int iWinIndex, int iSourceProcessType)
		{
			this.SetSourceProcessType(iWinIndex, (E_SOURCE_PROCESS_TYPE)iSourceProcessType);
		}

		public override void FunctionRequestSetting(int iFunctionArea, int iRequestSettingType)
		{
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			long num4 = 0L;
			long num5 = 0L;
			bool flag = false;
			int num6 = 0;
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
				double num7 = 0.0;
				DLL.AmcGetNudgeData(iFunctionArea, ref num7, 1);
				this.SetNudgeValue(iFunctionArea, num7);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetSpanValues:
			{
				DLL.AmcGetSpanCheckData(iFunctionArea, ref num, ref num2, ref num4, 1);
				this.SetSpanCheckData(iFunctionArea, num, num2, num4);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetPercentStep:
			{
				DLL.AmcGetPCStepData(iFunctionArea, ref num, ref num2, ref num4, ref num3, ref num6, 1);
				int num8;
				bool flag2 = num6 != 0;
				if (flag2)
				{
					num8 = 1;
				}
				else
				{
					num8 = 0;
				}
				flag = (num8 != 0);
				this.SetPCStepData(iFunctionArea, num, num2, num4, num3, flag);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetDefinedStep:
			{
				DLL.AmcGetDefStepData(iFunctionArea, ref num, ref num2, ref num4, ref num3, ref num6, 1);
				int num8;
				bool flag3 = num6 != 0;
				if (flag3)
				{
					num8 = 1;
				}
				else
				{
					num8 = 0;
				}
				flag = (num8 != 0);
				this.SetDefStepData(iFunctionArea, num, num2, num4, num3, flag);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetRamp:
			{
				DLL.AmcGetRampData(iFunctionArea, ref num, ref num2, ref num5, ref num4, ref num6, 1);
				int num8;
				bool flag4 = num6 != 0;
				if (flag4)
				{
					num8 = 1;
				}
				else
				{
					num8 = 0;
				}
				flag = (num8 != 0);
				this.SetRampData(iFunctionArea, num, num2, num5, num4, flag);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetUtility:
			{
				E_UTILITY_TYPE eUtilityType = E_UTILITY_TYPE.None;
				DLL.AmcGetUtility(iFunctionArea, ref iFunction);
				bool flag5 = iFunction == 1;
				if (flag5)
				{
					eUtilityType = E_UTILITY_TYPE.MaxMin;
				}
				else
				{
					bool flag6 = iFunction == 2;
					if (flag6)
					{
						eUtilityType = E_UTILITY_TYPE.SwitchTest;
					}
					else
					{
						bool flag7 = iFunction == 3;
						if (flag7)
						{
							eUtilityType = E_UTILITY_TYPE.LeakTest;
						}
						else
						{
							bool flag8 = iFunction == 4;
							if (flag8)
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
				createFinally = true;
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetTestMessage:
			{
				Program.Instrument.ResetTimers();
				DLL.AmcGetTestMessage(ref iMessageType, stringBuilder);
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
				GFormCalibrator.TestMessageBox = new GMessageBox(DInstrument.Translate("ID_INFORMATION"), displayText, iMessageType);
				GFormCalibrator.TestMessageBox.Show();
				GFormCalibrator.TestMessageBox.BringToFront();
				break;
			}
			case E_REQUEST_SETTING_TYPE.ClearTestMessage:
			{
				bool flag9 = GFormCalibrator.TestMessageBox != null && !GFormCalibrator.TestMessageBox.IsDisposed;
				if (flag9)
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
				bool flag10 = Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_CHINESE || Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_JAPANESE || Program.Instrument.GetLanguage() == E_LANGUAGE.LANGUAGE_KOREAN;
				if (flag10)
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
				General.SYSTEMTIME sYSTEMTIME = default(General.SYSTEMTIME);
				DLL.AmcGetCalDueData(ref iDay, ref iMonth, ref iYear);
				sYSTEMTIME.wDay = (ushort)iDay;
				sYSTEMTIME.wMonth = (ushort)iMonth;
				sYSTEMTIME.wYear = (ushort)iYear;
				Program.Instrument.SetNextCalDate(ref sYSTEMTIME);
				break;
			}
			case E_REQUEST_SETTING_TYPE.SetLastCalDate:
			{
				General.SYSTEMTIME sYSTEMTIME = default(General.SYSTEMTIME);
				DLL.AmcGetLastCalData(ref iDay, ref iMonth, ref iYear);
				sYSTEMTIME.wDay = (ushort)iDay;
				sYSTEMTIME.wMonth = (ushort)iMonth;
				sYSTEMTIME.wYear = (ushort)iYear;
				Program.Instrument.SetLastCalDate(ref sYSTEMTIME);
				break;
			}
			case E_REQUEST_SETTING_TYPE.BackupCalData:
			{
				bool flag11 = File.Exists("\\NANDFlash\\AMC\\CFiles\\AmcData.Cal");
				if (flag11)
				{
					File.Copy("\\NANDFlash\\AMC\\CFiles\\AmcData.Cal", "\\NANDFlash\\AMC\\CFiles\\AmcDataBackup.Cal", true);
				}
				break;
			}
			case E_REQUEST_SETTING_TYPE.ClearUserSettings:
			{
				Program.Instrument.UserFunction.ClearFile();
				this.WelvirixInitialise(true);
				break;
			}
			case E_REQUEST_SETTING_TYPE.RestoreFactorySettings:
			{
				string str = Program.Instrument.GetStorageDevice() + "\\" + Program.Instrument.GetSetupFilesDataPath();
				string sPath = str + "\\Default";
				DInstrument.FileSetupFunc.LoadSettingsFile(sPath);
				break;
			}
			case E_REQUEST_SETTING_TYPE.BackupUserSettings:
			{
				string str = Program.Instrument.GetStorageDevice() + "\\" + Program.Instrument.GetSetupFilesDataPath();
				string destFolder = str + "\\Backup";
				DInstrument.FileSetupFunc.CopyCurrentSettings(destFolder);
				break;
			}
			case E_REQUEST_SETTING_TYPE.RestoreUserSettings:
			{
				string str = Program.Instrument.GetStorageDevice() + "\\" + Program.Instrument.GetSetupFilesDataPath();
				string sPath = str + "\\Backup";
				DInstrument.FileSetupFunc.LoadSettingsFile(sPath);
				break;
			}
			case E_REQUEST_SETTING_TYPE.EraseTag:
			{
				this.EraseDocumentingFiles(iFunctionArea);
				break;
			}
			}
			bool flag12 = createFinally;
			if (flag12)
			{
				this.CreateViews(this.GetNumWindows());
			}
		}

		public void EraseDocumentingFiles(int iEraseMask)
		{
			string text = Program.Instrument.GetStorageDevice() + Program.Instrument.GetDocDataPath();
			string duciString = AmcGetDuciString();
			string text2;
			using (StreamReader streamReader = new StreamReader(duciString, Encoding.UTF8))
			{
				text2 = streamReader.ReadLine();
			}
			File.Delete(duciString);
			List<string> list = new List<string>();
			bool flag = (iEraseMask & 1) != 0;
			if (flag)
			{
				list.Add(Path.Combine(text, text2 + Welvirix.Doc.Documenting.m_FileExtTestProc[0]));
			}
			bool flag2 = (iEraseMask & 2) != 0;
			if (flag2)
			{
				list.Add(Path.Combine(text, text2 + ".asfound"));
			}
			bool flag3 = (iEraseMask & 4) != 0;
			if (flag3)
			{
				list.Add(Path.Combine(text, text2 + ".asleft"));
			}
			try
			{
				foreach (string path in list)
				{
					bool flag4 = File.Exists(path);
					if (flag4)
					{
						File.Delete(path);
					}
				}
			}
			catch
			{
			}
		}

		public override void RequestFunction(int iParam1, int iParam2)
		{
			int winIndex = iParam1;
			E_IO_TYPE io;
			E_FUNCTION_TYPE e_FUNCTION_TYPE;
			if (iParam2 <= 0)
			{
				io = E_IO_TYPE.IO_MEASURE;
				e_FUNCTION_TYPE = (E_FUNCTION_TYPE)(-iParam2);
			}
			else
			{
				io = E_IO_TYPE.IO_SOURCE;
				e_FUNCTION_TYPE = (E_FUNCTION_TYPE)iParam2;
			}
			this.SetNewFunction(winIndex, e_FUNCTION_TYPE, io);
		}

		public bool SetNewFunction(int WinIndex, E_FUNCTION_TYPE FuncType, E_IO_TYPE Dir)
		{
			bool flag = Dir == E_IO_TYPE.IO_MEASURE;
			if (flag)
			{
				bool flag2 = WinIndex == 2 && FuncType == E_FUNCTION_TYPE.FUNCTION_P1;
				if (flag2)
				{
					bool flag3 = this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_TERPSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1;
					if (flag3)
					{
						this.SetFunction(4, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
					}
				}
				else
				{
					bool flag4 = WinIndex == 4 && (FuncType == E_FUNCTION_TYPE.FUNCTION_IDOS || FuncType == E_FUNCTION_TYPE.FUNCTION_TERPS);
					if (flag4)
					{
						bool flag5 = this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1TERPS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS;
						if (flag5)
						{
							this.SetFunction(2, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
						}
					}
					else
					{
						bool flag6 = WinIndex == 4 && (FuncType == E_FUNCTION_TYPE.FUNCTION_IDOSP1 || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 || FuncType == E_FUNCTION_TYPE.FUNCTION_TERPSP1 || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1);
						if (flag6)
						{
							bool flag7 = this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1 || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_P1TERPS || this.FunctionWindowArray[2].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS;
							if (flag7)
							{
								this.SetFunction(2, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
							}
						}
						else
						{
							bool flag8 = WinIndex == 2 && (FuncType == E_FUNCTION_TYPE.FUNCTION_P1IDOS || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS || FuncType == E_FUNCTION_TYPE.FUNCTION_P1TERPS || FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS);
							if (flag8)
							{
								bool flag9 = this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_IDOS || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_TERPSP1 || this.FunctionWindowArray[4].Type == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1;
								if (flag9)
								{
									this.SetFunction(4, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
								}
							}
						}
					}
				}
			}
			bool flag10 = WinIndex == 1;
			if (flag10)
			{
				this.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_NULL, E_IO_TYPE.IO_MEASURE, true);
			}
			return this.SetFunction(WinIndex, FuncType, Dir, true);
		}

		public override void RangeStatusChange(int iArea, int iNumDecimalPlaces)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetFullScale();
				}
			}
			ChannelWindow channnelWindow = this.GetChannnelWindow(iArea);
			bool flag3 = channnelWindow != null;
			if (flag3)
			{
				channnelWindow.SetDecimalPlaces(iNumDecimalPlaces);
				int num = 0;
				DLL.AmcGetChannelBestResolution(iArea, ref num);
				channnelWindow.UpdateRange(num);
			}
		}

		public override void FunctionSensorStatus(int iErrorCode, int iParam2)
		{
			string captionMessageText = string.Empty;
			string text = string.Empty;
			GMessageBoxIcon icon = GMessageBoxIcon.None;
			E_SENSOR_STATUS e_SENSOR_STATUS = (E_SENSOR_STATUS)iErrorCode;
			bool flag = e_SENSOR_STATUS == E_SENSOR_STATUS.ZERO_SUCCESSFUL;
			if (flag)
			{
				captionMessageText = "ID_ZERO";
				text = "ID_SUCCESSFUL";
				icon = GMessageBoxIcon.Information;
			}
			else
			{
				bool flag2 = e_SENSOR_STATUS == E_SENSOR_STATUS.ZERO_FAILED;
				if (flag2)
				{
					captionMessageText = "ID_SENSOR_ERROR";
					text = "ID_ZERO_FAILED";
					icon = GMessageBoxIcon.Error;
				}
			}
			GMessageBox.ShowDialog(captionMessageText, text, GMessageBoxButtons.OK, icon);
		}

		public override void FunctionSensorResetStatus(int iErrorCode, int iParam2)
		{
			string captionMessageText = string.Empty;
			string text = string.Empty;
			GMessageBoxIcon icon = GMessageBoxIcon.None;
			E_SENSOR_RESET_STATUS e_SENSOR_RESET_STATUS = (E_SENSOR_RESET_STATUS)iErrorCode;
			switch (e_SENSOR_RESET_STATUS)
			{
			case E_SENSOR_RESET_STATUS.RESET_ZERO_SUCCESSFUL:
			{
				captionMessageText = "Reset Zero";
				text = "ID_SUCCESSFUL";
				icon = GMessageBoxIcon.Information;
				break;
			}
			case E_SENSOR_RESET_STATUS.RESET_ZERO_FAILED:
			{
				captionMessageText = "ID_SENSOR_ERROR";
				text = "Reset Zero Failed";
				icon = GMessageBoxIcon.Error;
				break;
			}
			case E_SENSOR_RESET_STATUS.RESET_ZER0_NOT_IMPLEMENTED:
			{
				captionMessageText = "Reset Zero";
				text = "Reset Zero Not Implemented";
				icon = GMessageBoxIcon.Information;
				break;
			}
			}
			GMessageBox.ShowDialog(captionMessageText, text, GMessageBoxButtons.OK, icon);
		}

		public override void FunctionCalStatus(int iArea, int iCalStatus)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetCalStatus((iCalStatus != 1) ? 0 : 1);
					bool flag3 = iCalStatus == 2;
					if (flag3)
					{
						this.ShowOutOfCalMessage();
					}
				}
			}
		}

		public override void SetFunctionMode(int iArea, int iFuncMode)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetMode(iFuncMode);
				}
			}
		}

		public override void RemoteUserAction(int iArea, int iAction)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.ExecuteUserAction(iAction);
				}
			}
		}

		public override void SetFunctionParameterRequest(int iArea, int iParameterIndex)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					double functionParameter = 0.0;
					bool flag3 = DLL.AmcGetParameter(iArea, iParameterIndex, ref functionParameter, 1) == 0;
					if (flag3)
					{
						functionView.SetFunctionParameter(iParameterIndex, functionParameter);
					}
				}
			}
		}

		public override void SetFunctionProcessTareRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetProcessTare(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessAlarmRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetProcessAlarm(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessFilterRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetProcessFilter(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessFlowRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetProcessFlow(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessScalingRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetProcessScaling(iOnOff == 1);
				}
			}
		}

		public override void SetFunctionProcessOffsetRequest(int iArea, int iOnOff)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetProcessOffset(iOnOff == 1);
				}
			}
		}

		public void ShowOutOfCalMessage()
		{
			Program.startState.isOutOfCalibration = true;
			Program.dashboard.refreshBackground();
			Program.SetBackground();
		}

		public override void FullScaleChange(int iArea, int iParam2)
		{
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					functionView.SetFullScale();
				}
			}
		}

		public override void FaultCondition(int iArea, int iFaultId)
		{
			E_FAULT_TYPE e_FAULT_TYPE = (E_FAULT_TYPE)iFaultId;
			string mbMessage = DInstrument.Translate("ID_FAULT_OCCURRED_WHICH_REQUIRES_RESTART") + ". " + DInstrument.Translate("ID_PRESS_IGNORE_TO_RESTART_LATER");
			switch (e_FAULT_TYPE)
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

		public void AcknowledgeFault(int iArea, string mbTitle, string mbMessage)
		{
			DialogResult dialogResult = GMessageBox.ShowDialog(mbTitle, mbMessage, GMessageBoxButtons.RetryIgnore, GMessageBoxIcon.Hand);
			bool flag = dialogResult == DialogResult.Retry;
			if (flag)
			{
				DLL.AmcRestartFunction(iArea);
			}
			else
			{
				DLL.AmcIgnoreFault(iArea);
			}
		}

		private ChannelWindow GetChannnelWindow(int iArea)
		{
			ChannelWindow result = null;
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					result = functionView.GetChannelWindow();
				}
			}
			return result;
		}

		public string GetMainReadingFormatString(int iArea)
		{
			string result = "0";
			ChannelWindow channelWindow = null;
			DisplayWindow displayWindow = this.FunctionWindowArray[iArea];
			bool flag = displayWindow != null;
			if (flag)
			{
				FunctionView functionView = displayWindow.GetFunctionView();
				bool flag2 = functionView != null;
				if (flag2)
				{
					channelWindow = functionView.GetChannelWindow();
					bool flag3 = channelWindow != null;
					if (flag3)
					{
						result = ChannelWindow.DecimalPlacesToFormatString(channelWindow.DecimalPlaces);
					}
				}
			}
			return result;
		}

		public override void InToleranceStatusChange(int iParam1, int iParam2)
		{
			ChannelWindow channnelWindow = this.GetChannnelWindow(iParam1);
			bool flag = channnelWindow != null;
			if (flag)
			{
				channnelWindow.InToleranceStatus(iParam2 != 0);
			}
		}
	}
}
