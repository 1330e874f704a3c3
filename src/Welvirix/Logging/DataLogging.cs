/*
 * Records live instrument readings to a per-session comma-separated log file and plays such files
 * back into the calibrator's channel windows. StartLogging checks the session, storage and
 * channels, then BeginLogging writes the header. After that, each timer tick or key press appends
 * one data row. For playback, ReadFileHeader validates a file and loads the channel definitions.
 * StartPlayback then loads the saved settings, and RunPlayback opens the file at its first data
 * row once the function change completes. A shared timer, a channel table indexed by display
 * window and a stack of file line positions for stepping backwards carry the state between these
 * calls.
 */
namespace Welvirix.Logging
{
    using NorleVel;
    using Welvirix.UI;
    using Welvirix.UI.Forms;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Logging and playback share one instance, so m_bPlayback decides whether a timer tick or key
    /// press records a new row or shows the next stored one.
    /// </summary>
    public class DataLogging
    {
        /// <summary>
        /// Written to the VERSION header line of new files; files read back keep their own version
        /// in m_FileVersion, which is passed to each channel's LoadFileString.
        /// </summary>
        private const int m_WrittenLogFileVer = 3;
        public static string m_DataPath;
        public static string m_StorageDevice;
        public static bool m_bNameSuggested;
        private GFormCalibrator m_ParentView;
        private int m_MaxWindows;
        private string m_FullFilename;
        private bool m_bPlayback;
        private bool m_bPlaybackDirBack;
        private int m_NumDataPoints;
        private bool m_bFileValid;
        private DateTime m_StartTime;
        private int m_FileVersion;
        private int m_PlaybackPosn;
        /// <summary>
        /// One slot per display window, indexed by window position; only slots with m_bInUse set
        /// take part in header, data rows and display.
        /// </summary>
        private Welvirix.Logging.LogData[] m_Channels;
        private string m_FileDelimiter;
        /// <summary>
        /// Holds the line positions of readings already shown in playback, so stepping back pops
        /// the previous row and the stack depth gives the current row number.
        /// </summary>
        private Stack<int> m_FilePosnStack;
        private NorleVel.Utilities.TextFileRandomAccess m_PlaybackFile;
        internal LogSnapshot m_LastSnapshot;
        public LogStatusBar m_LogStatusBar;
        public static string m_SessionFullname = string.Empty;
        public static string m_Session = string.Empty;
        /// <summary>
        /// Logging or playback interval in seconds; SetupPeriodicMode multiplies it by 1000 for the
        /// timer, so 5 gives a 5000 ms interval.
        /// </summary>
        public static int m_Period = 5;
        /// <summary>
        /// Format for the START line of the header; ProcessHeaderLine reads it back with
        /// DateTime.Parse.
        /// </summary>
        public static string m_DateTimeFmt = "d MMM yyyy, HH:mm:ss";
        public static E_DATALOG_TRIGGER m_Trigger = E_DATALOG_TRIGGER.PERIODIC;
        public static E_DATALOG_TRIGGER m_PlayBackMode = E_DATALOG_TRIGGER.KEYPRESS;
        public static E_STORAGE_AREA m_DefaultStorageArea = E_STORAGE_AREA.SD_CARD;
        public static E_STORAGE_AREA m_StorageArea = E_STORAGE_AREA.SD_CARD;
        public static bool m_AutoUsbTransfer = false;
        /// <summary>
        /// Translated trigger names, ordered keypress first and periodic second.
        /// </summary>
        public static string[] m_TriggerTypeStrArray = new string[] { DInstrument.Translate("ID_LOG_KEYPRESS"), DInstrument.Translate("ID_LOG_PERIODIC") };

        /// <summary>
        /// Creates one unused LogData per window (maxViews slots) and hooks the parent's LogTimer,
        /// which then drives both periodic logging and periodic playback through PeriodicLog.
        /// </summary>
        public DataLogging(GFormCalibrator parentView, int maxViews)
        {
            this.m_LogStatusBar = new LogStatusBar();
            this.m_FileDelimiter = ",";
            this.m_FilePosnStack = new Stack<int>();
            this.m_PlaybackFile = new NorleVel.Utilities.TextFileRandomAccess();
            this.m_LastSnapshot = new LogSnapshot();
            this.m_MaxWindows = maxViews;
            this.m_ParentView = parentView;
            this.m_Channels = new LogData[maxViews];
            for (int i = 0; i < this.m_Channels.Length; i++)
            {
                this.m_Channels[i] = new LogData();
                this.m_Channels[i].m_bInUse = false;
            }
            // Subscribed once here; later code only enables, disables or re-times the timer.
            this.m_ParentView.LogTimer.Tick += new EventHandler(this.PeriodicLog);
        }

        /// <summary>
        /// Validates the session name, storage space and configured channels before entering a
        /// logging operating mode, and shows a single error box naming the first check that failed.
        /// It does not write the file; BeginLogging does that.
        /// </summary>
        public void StartLogging()
        {
            bool bStarted = false;
            string sError = string.Empty;
            if (m_Session == string.Empty)
            {
                sError = "ID_FILE_NOT_SPECIFIED";
            }
            else
            {
                // m_StorageDevice must be set before the space check and before WriteFileHeader
                // builds the target directory from it.
                this.SetupStorageDevice();
                if (!NorleVel.Utilities.AmcFileTools.CheckAdequateStorageSpace(m_StorageDevice))
                {
                    sError = "ID_INSUFFICIENT_SPACE";
                }
                else if (this.ReadCurrentChannelData() <= 0)
                {
                    sError = "ID_FUNCTIONS_NOT_SET";
                }
                else
                {
                    NorleVel.Program.navigationShowCalibrator();
                    bStarted = true;
                    // Analysis mode is mapped to the error-log variants and any other mode to
                    // plain data logging, so ExitLogging can later tell which kind of session
                    // ended.
                    bool bAnalysisMode = DInstrument.OperatingMode == E_OPERATION_MODE.ANALYSIS;
                    if (m_Trigger == E_DATALOG_TRIGGER.PERIODIC)
                    {
                        DInstrument.OperatingMode = bAnalysisMode ? E_OPERATION_MODE.ERROR_LOG_PERIODIC : E_OPERATION_MODE.DATALOGGING_PERIODIC;
                    }
                    else
                    {
                        DInstrument.OperatingMode = bAnalysisMode ? E_OPERATION_MODE.ERROR_LOG_KEYPRESS : E_OPERATION_MODE.DATALOGGING_KEYPRESS;
                    }
                    NorleVel.Program.formCalibrator.AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.DataLogging, false);
                    NorleVel.Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.DATALOGGING, 0, true);
                }
            }
            if (!bStarted)
            {
                GMessageBox.ShowDialog("ID_DATA_LOGGING", sError, GMessageBoxButtons.OK, GMessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Locks function changes and power-down, writes the file header and, for periodic trigger,
        /// starts the timer. It expects m_StorageDevice, m_Session and the channel table to be set
        /// already, as StartLogging does. Returns false if the header could not be written, in
        /// which case no timer is started.
        /// </summary>
        public bool BeginLogging()
        {
            bool bOk = true;
            NorleVel.Program.formCalibrator.AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.DataLogging, false);
            NorleVel.Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.DATALOGGING, 0, true);
            this.m_bPlayback = false;
            // The snapshot is reset before the header is written, so its column titles and
            // snapshot numbering start afresh for the new file.
            this.m_LastSnapshot.Clear();
            if (this.WriteFileHeader())
            {
                this.m_ParentView.DisableFunctionSettings();
                if (m_Trigger == E_DATALOG_TRIGGER.PERIODIC)
                {
                    this.SetupPeriodicMode();
                }
            }
            else
            {
                bOk = false;
            }
            return bOk;
        }

        /// <summary>
        /// Maps the selected storage area to its root; any other area value leaves m_StorageDevice
        /// unchanged.
        /// </summary>
        private void SetupStorageDevice()
        {
            switch (m_StorageArea)
            {
                case E_STORAGE_AREA.FIXED:
                    m_StorageDevice = NorleVel.Utilities.AmcFileTools.InternalFlashDataRoot;
                    return;

                case E_STORAGE_AREA.SD_CARD:
                    m_StorageDevice = NorleVel.Utilities.AmcFileTools.SdCardRoot;
                    return;

                case E_STORAGE_AREA.USB_STICK:
                    m_StorageDevice = NorleVel.Utilities.AmcFileTools.UsbStickRoot;
                    return;
            }
        }

        /// <summary>
        /// Starts the shared timer and calls PeriodicLog directly, so the first row is recorded or
        /// shown at once instead of after a full period.
        /// </summary>
        public void SetupPeriodicMode()
        {
            this.m_ParentView.LogTimer.Interval = m_Period * 1000;
            this.m_ParentView.LogTimer.Enabled = true;
            this.PeriodicLog(null, null);
        }

        /// <summary>
        /// StopLogging, AbortLogging and StopPlayback differ only in dialog texts; each ends the
        /// current logging or playback only when the user answers Yes, and returns whether it did.
        /// </summary>
        internal bool StopLogging()
        {
            bool bStopped = false;
            if (GMessageBox.ShowDialog("ID_DATA_LOGGING", "ID_LOG_CONFIRM_STOP", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.ReplyConfirmExit();
                bStopped = true;
            }
            return bStopped;
        }

        internal bool AbortLogging()
        {
            bool bStopped = false;
            if (GMessageBox.ShowDialog("ID_FILE_ERROR", "ID_LOG_CONFIRM_STOP", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.ReplyConfirmExit();
                bStopped = true;
            }
            return bStopped;
        }

        internal bool StopPlayback()
        {
            bool bStopped = false;
            if (GMessageBox.ShowDialog("ID_PLAYBACK_CONFIRM_STOP", "ID_PLAYBACK_CONFIRM_STOP", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.ReplyConfirmExit();
                bStopped = true;
            }
            return bStopped;
        }

        private void ReplyConfirmExit()
        {
            if (this.m_bPlayback)
            {
                this.ExitPlayback();
            }
            else
            {
                this.ExitLogging();
            }
        }

        /// <summary>
        /// If an SD card root is present, copies the finished log to the external logging path with
        /// a .csv extension. It then also copies to USB when automatic USB transfer is enabled.
        /// </summary>
        private void AutoTransferLoggingData()
        {
            if (NorleVel.Utilities.AmcFileTools.IsDirMassStorageAndPresent(NorleVel.Utilities.AmcFileTools.SdCardRoot))
            {
                NorleVel.Utilities.AmcFileTools.CopyFile(this.m_FullFilename, GFormCalibrator.ExternalLoggingDataPath() + Path.ChangeExtension(Path.GetFileName(this.m_FullFilename), ".csv"));
            }
            if (m_AutoUsbTransfer)
            {
                this.LogAutoUsbTransfer();
            }
        }

        /// <summary>
        /// Loops until the file is copied to the USB root or the user answers anything but Retry to
        /// the prompt, so a missing stick blocks here until resolved or cancelled.
        /// </summary>
        private void LogAutoUsbTransfer()
        {
            bool bDone = false;
            do
            {
                if (NorleVel.Utilities.AmcFileTools.IsDirMassStorageAndPresent(NorleVel.Utilities.AmcFileTools.UsbStickRoot))
                {
                    string destNameWithPath = NorleVel.Utilities.AmcFileTools.UsbStickRoot + Path.ChangeExtension(Path.GetFileName(this.m_FullFilename), ".csv");
                    NorleVel.Utilities.AmcFileTools.CopyFile(this.m_FullFilename, destNameWithPath);
                    bDone = true;
                }
                else if (GMessageBox.ShowDialog("ID_ERROR", "ID_ENSURE_USB_FITTED", GMessageBoxButtons.RetryCancel, GMessageBoxIcon.Error) != DialogResult.Retry)
                {
                    bDone = true;
                }
            }
            while (!bDone);
        }

        /// <summary>
        /// Shared end step for both logging and playback. It stops the timer, clears the session
        /// and releases the function-change and power-down locks. Only data-logging modes trigger
        /// the automatic copy. Error-log modes end in ERROR_STOPPED, and every other mode, playback
        /// included, ends in NORMAL.
        /// </summary>
        public void ExitLogging()
        {
            this.m_PlaybackFile.Close();
            this.m_ParentView.EnableChannelButtons();
            m_Session = string.Empty;
            this.m_ParentView.LogTimer.Enabled = false;
            // The mode is captured before it is overwritten below, since both the transfer
            // decision and the final mode depend on it.
            bool bErrorLog = (DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_PERIODIC) || (DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_KEYPRESS);
            if ((DInstrument.OperatingMode == E_OPERATION_MODE.DATALOGGING_PERIODIC) || (DInstrument.OperatingMode == E_OPERATION_MODE.DATALOGGING_KEYPRESS))
            {
                this.AutoTransferLoggingData();
            }
            DInstrument.OperatingMode = bErrorLog ? E_OPERATION_MODE.ERROR_STOPPED : E_OPERATION_MODE.NORMAL;
            NorleVel.Program.Instrument.SuppressPowerDown(E_POWER_SUPPRESS_TYPE.DATALOGGING, 0, false);
            NorleVel.Program.formCalibrator.AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.DataLogging, true);
        }

        /// <summary>
        /// Returns true for an empty name, so callers treat it as taken. Otherwise it checks for a
        /// session folder under the data path of the selected storage area. It creates that data
        /// path if it is missing, even though it is only a query.
        /// </summary>
        public static bool CheckSessionExists(string session)
        {
            if (session == string.Empty)
            {
                return true;
            }
            string path = "";
            switch (m_StorageArea)
            {
                case E_STORAGE_AREA.FIXED:
                    path = NorleVel.Utilities.AmcFileTools.InternalFlashDataRoot + m_DataPath;
                    break;

                case E_STORAGE_AREA.SD_CARD:
                    path = NorleVel.Utilities.AmcFileTools.SdCardRoot + m_DataPath;
                    break;

                case E_STORAGE_AREA.USB_STICK:
                    path = NorleVel.Utilities.AmcFileTools.UsbStickRoot + m_DataPath;
                    break;

                default:
                    path = NorleVel.Utilities.AmcFileTools.InternalFlashDataRoot + m_DataPath;
                    break;
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Directory.Exists(path + @"\" + session);
        }

        /// <summary>
        /// Creates the session folder, copies the settings xml files into it and writes the header.
        /// A CHANNEL line looks like "CHANNEL 007,desc,In,units,fullscale", with ",Sensor n"
        /// appended when a serial number is known. Any exception deletes the log file and the whole
        /// session folder, and the method returns false.
        /// </summary>
        private bool WriteFileHeader()
        {
            bool bOk = true;
            string path = string.Empty;
            try
            {
                string targetDir = m_StorageDevice + m_DataPath;
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
                path = targetDir + @"\" + m_Session;
                Directory.CreateDirectory(path);
                // Copying these xml files into the session folder is what lets StartPlayback later
                // find UserSettings.xml and restore the instrument settings from that folder.
                string[] files = Directory.GetFiles(@"\NANDFlash\AMC\CFiles\", "*.xml");
                foreach (string sourceFileName in files)
                {
                    File.Copy(sourceFileName, Path.Combine(path, Path.GetFileName(sourceFileName)));
                }
                this.m_FullFilename = Path.Combine(path, "DPI612.DataLog");
                using (StreamWriter writer = new StreamWriter(this.m_FullFilename, false, Encoding.UTF8))
                {
                    string sLine;
                    StringBuilder sbColumnTitles = new StringBuilder();
                    string sDelimiter = m_FileDelimiter;
                    writer.WriteLine("FILENAME" + m_FileDelimiter + m_Session);
                    // The COLUMNS line records the snapshot column count and the per-channel
                    // column count.
                    writer.WriteLine("COLUMNS" + m_FileDelimiter + LogSnapshot.NumFileCols.ToString() + m_FileDelimiter + LogChannelRdg.NumFileCols.ToString());
                    writer.WriteLine("START" + m_FileDelimiter + DateTime.Now.ToString(m_DateTimeFmt));
                    writer.WriteLine("VERSION" + m_FileDelimiter + m_WrittenLogFileVer.ToString());
                    sbColumnTitles.Append(this.m_LastSnapshot.GetFileColumnTitles());
                    foreach (LogData data in this.m_Channels)
                    {
                        if (data.m_bInUse)
                        {
                            // The window id is padded to three digits, so window 7 is written as
                            // "CHANNEL 007"; ProcessHeaderLine later parses that number back as
                            // the channel slot.
                            sLine = "CHANNEL " + data.m_WindowId.ToString("000") + sDelimiter + data.m_Description + sDelimiter + data.m_DirStr + sDelimiter + data.m_UnitStr + sDelimiter + data.m_PosFs.ToString();
                            if (data.m_SerialNumber > 0L)
                            {
                                sLine = sLine + sDelimiter + "Sensor " + data.m_SerialNumber.ToString();
                            }
                            writer.WriteLine(sLine);
                            // Column titles are built in the same order as the CHANNEL lines and
                            // as LogReadings writes values, so titles line up with data fields.
                            sbColumnTitles.Append(data.m_LastRdg.GetFileColumnTitles());
                        }
                    }
                    // The DATA line marks the end of the header; ReadFileHeader and
                    // InitialisePlaybackFile both scan for it, and the titles line follows it
                    // directly.
                    writer.WriteLine("DATA" + sDelimiter + "START");
                    writer.WriteLine(sbColumnTitles);
                    return bOk;
                }
            }
            catch
            {
                // The file is deleted only when it lies in the folder just created, so a file name
                // left over from an earlier session is not removed.
                if ((path != string.Empty) && (Path.GetDirectoryName(this.m_FullFilename) == path) && File.Exists(this.m_FullFilename))
                {
                    File.Delete(this.m_FullFilename);
                }
                if ((path != string.Empty) && Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                bOk = false;
            }
            return bOk;
        }

        /// <summary>
        /// Rebuilds the channel table from the current display windows, position by position, and
        /// returns how many channels are in use. Windows beyond the table size are ignored. For
        /// windows [function, empty, function] slots 0 and 2 are in use with m_ChannelNum 0 and 1,
        /// and the result is 2.
        /// </summary>
        public int ReadCurrentChannelData()
        {
            DisplayWindow[] currentFunctionWindowArray = this.m_ParentView.GetCurrentFunctionWindowArray();
            int iChannel = -1;
            int iNumChannels = 0;
            foreach (DisplayWindow window in currentFunctionWindowArray)
            {
                iChannel++;
                if (iChannel >= this.m_Channels.GetLength(0))
                {
                    break;
                }
                LogData data = this.m_Channels[iChannel];
                // Every visited slot is cleared and marked unused first, so a slot whose window is
                // now empty does not keep stale settings.
                data.Clear();
                data.m_bInUse = false;
                if (window != null)
                {
                    if (window.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                    {
                        NorleVel.FunctionViews.FunctionView functionView = window.GetFunctionView();
                        if (functionView != null)
                        {
                            data.m_bInUse = true;
                            // m_ChannelNum counts only in-use channels, so it stays consecutive
                            // even when windows in between are empty.
                            data.m_ChannelNum = iNumChannels++;
                            data.m_WindowId = functionView.GetWindowId();
                            data.m_eFunctionType = window.Type;
                            data.m_eIoType = window.Direction;
                            data.m_SerialNumber = 0L;
                            NorleVel.FunctionData functionData = functionView.GetFunctionData();
                            if (functionData != null)
                            {
                                data.m_UnitStr = functionData.GetUnitsString();
                                data.m_CaptionText = functionData.GetCaption();
                                data.m_eUtilityType = (E_UTILITY_TYPE)functionData.GetUtility();
                                NorleVel.MeasureFunctionData measureData = functionData as NorleVel.MeasureFunctionData;
                                if (measureData != null)
                                {
                                    data.m_SerialNumber = measureData.GetSensorSerialNo();
                                }
                            }
                            else
                            {
                                data.m_UnitStr = string.Empty;
                                data.m_CaptionText = string.Empty;
                            }
                            data.m_Description = functionView.GetDescription();
                            data.m_DirStr = (data.m_eIoType == E_IO_TYPE.IO_MEASURE) ? "In" : "Out";
                            // Full-scale limits come from the native channel table for this
                            // function type and direction and fill both m_NegFs and m_PosFs.
                            DLL.AmcGetChannelFullScale((int)data.m_eFunctionType, (int)data.m_eIoType, 0, ref data.m_NegFs, ref data.m_PosFs);
                            data.m_DecimalPlaces = functionView.GetChannelWindowDecimalPlaces();
                        }
                    }
                }
                this.m_Channels[iChannel] = data;
            }
            return iNumChannels;
        }

        /// <summary>
        /// Requires a header already read by ReadFileHeader with at least one data row, and a
        /// UserSettings.xml in the session folder. It subscribes RunPlayback to the function-change
        /// event before loading those settings, so the data file is opened only after the
        /// instrument has switched functions.
        /// </summary>
        internal E_DATA_LOG_ERROR StartPlayback()
        {
            if (!this.m_bFileValid)
            {
                return E_DATA_LOG_ERROR.InvalidFile;
            }
            if (this.m_NumDataPoints < 1)
            {
                return E_DATA_LOG_ERROR.NoDataPoints;
            }
            if (!File.Exists(Path.Combine(m_SessionFullname, "UserSettings.xml")))
            {
                return E_DATA_LOG_ERROR.InvalidFile;
            }
            this.m_bPlayback = true;
            this.m_bPlaybackDirBack = false;
            this.m_PlaybackPosn = 0;
            this.m_FilePosnStack.Clear();
            // Removing before adding keeps a single subscription even if playback is started more
            // than once.
            this.m_ParentView.FuncChangedEvEvent -= new GFormCalibrator.FunctionChangeCompleteEvent(this.RunPlayback);
            this.m_ParentView.FuncChangedEvEvent += new GFormCalibrator.FunctionChangeCompleteEvent(this.RunPlayback);
            if (NorleVel.Program.Instrument.UpdateSettingsFromPath(m_SessionFullname))
            {
                this.m_LogStatusBar.FilenameCaption.Text = DInstrument.Translate("ID_FILE") + ": " + m_Session;
                this.m_LogStatusBar.Show();
                return E_DATA_LOG_ERROR.None;
            }
            this.m_ParentView.FuncChangedEvEvent -= new GFormCalibrator.FunctionChangeCompleteEvent(this.RunPlayback);
            this.ExitPlayback();
            return E_DATA_LOG_ERROR.None;
        }

        /// <summary>
        /// Clears playback state, hides the status bar and runs ExitLogging for the shared cleanup.
        /// It then reloads the settings from the instrument's default settings folder, so the
        /// display returns from the played-back configuration.
        /// </summary>
        public void ExitPlayback()
        {
            this.m_bPlayback = false;
            this.m_bFileValid = false;
            this.m_ParentView.RestorePauseButtonType();
            this.m_LogStatusBar.Hide();
            this.ExitLogging();
            NorleVel.Program.Instrument.UpdateSettingsFromPath(@"\NANDFlash\AMC\CFiles\");
            this.m_ParentView.ClearHold();
            NorleVel.Program.formCalibrator.AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.DataLogging, true);
        }

        /// <summary>
        /// Runs once per playback start after the saved functions are in place. It unsubscribes
        /// itself, rebuilds the channel table from the restored windows and positions the file at
        /// the first data row. It then shows that row with default display values and sets the
        /// playback mode.
        /// </summary>
        public void RunPlayback()
        {
            NorleVel.Program.formCalibrator.AllowFunctionChange(GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.DataLogging, false);
            this.m_ParentView.FuncChangedEvEvent -= new GFormCalibrator.FunctionChangeCompleteEvent(this.RunPlayback);
            this.m_ParentView.MaxMinOnly();
            this.ReadCurrentChannelData();
            this.InitialisePlaybackFile();
            this.LoadLastReading(true);
            this.m_ParentView.StartHold();
            NorleVel.Program.navigationShowCalibrator();
            if (m_PlayBackMode == E_DATALOG_TRIGGER.PERIODIC)
            {
                this.SetupPeriodicMode();
                DInstrument.OperatingMode = E_OPERATION_MODE.PLAYBACK_PERIODIC;
            }
            else
            {
                DInstrument.OperatingMode = E_OPERATION_MODE.PLAYBACK_KEYPRESS;
            }
        }

        /// <summary>
        /// Fills display fields that data rows do not overwrite. The range string is full scale
        /// formatted to the reading's decimal places, and units and caption come from the channel.
        /// Alarm is cleared and in-tolerance is set, so the first played-back row starts from a
        /// neutral state.
        /// </summary>
        private void SetDefaultValues()
        {
            for (int i = 0; i < this.m_Channels.Length; i++)
            {
                if (this.m_Channels[i].m_bInUse)
                {
                    string format = NorleVel.Utilities.StringFormatter.CreateFormatString(this.m_Channels[i].m_LastRdg.m_DecimalPlaces);
                    this.m_Channels[i].m_LastRdg.m_RangeStr = this.m_Channels[i].m_FullScale.ToString(format);
                    this.m_Channels[i].m_LastRdg.m_UnitStr = this.m_Channels[i].m_UnitStr;
                    this.m_Channels[i].m_LastRdg.m_CaptionStr = this.m_Channels[i].m_CaptionText;
                    this.m_Channels[i].m_LastRdg.m_bAlarmCondition = false;
                    this.m_Channels[i].m_LastRdg.m_bInTolerance = true;
                }
            }
        }

        /// <summary>
        /// Skips header lines up to and including the DATA line, then reads one more line, the
        /// column titles, so the next read returns the first data row. If DATA is never found the
        /// file is left at its end.
        /// </summary>
        private void InitialisePlaybackFile()
        {
            string line = string.Empty;
            this.m_PlaybackFile.Open(this.m_FullFilename);
            while (!this.m_PlaybackFile.EOF() && this.m_PlaybackFile.ReadNextLine(ref line))
            {
                if (!line.StartsWith("DATA"))
                {
                    continue;
                }
                this.m_PlaybackFile.ReadNextLine(ref line);
                return;
            }
        }

        /// <summary>
        /// Marks the file valid only when a DATA line is reached; the header is parsed only while a
        /// session name is set. Each line is cut at "//" and split at the first delimiter into key
        /// and value for ProcessHeaderLine.
        /// </summary>
        public void ReadFileHeader(string filename)
        {
            int index;
            string sLine = string.Empty;
            this.m_bFileValid = false;
            if (m_Session != string.Empty)
            {
                this.m_FileVersion = 0;
                this.m_FullFilename = filename;
                using (StreamReader reader = new StreamReader(filename))
                {
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        if (sLine.StartsWith("DATA"))
                        {
                            // Starting at -1 excludes the column-titles line; with titles plus two
                            // readings after DATA the count is 2.
                            this.m_NumDataPoints = -1;
                            while ((sLine = reader.ReadLine()) != null)
                            {
                                this.m_NumDataPoints++;
                            }
                            this.m_bFileValid = true;
                            break;
                        }
                        index = sLine.IndexOf("//");
                        if (index >= 0)
                        {
                            sLine = sLine.Substring(0, index);
                        }
                        index = sLine.IndexOf(this.m_FileDelimiter);
                        if ((index >= 0) && (this.ProcessHeaderLine(sLine.Substring(0, index), sLine.Substring(index + 1)) < 0))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty when no valid header has been read; otherwise the parsed START time in the
        /// calibrator's date format.
        /// </summary>
        internal string GetStartTime()
        {
            if (this.m_bFileValid)
            {
                return this.m_StartTime.ToString(GFormCalibrator.GetDateTimeFormatString(false));
            }
            return string.Empty;
        }

        internal string GetNumPointsStr()
        {
            if (this.m_bFileValid)
            {
                return this.m_NumDataPoints.ToString();
            }
            return string.Empty;
        }

        internal string GetFileVersion()
        {
            return this.m_FileVersion.ToString();
        }

        /// <summary>
        /// Applies one header line. "CHANNEL n" fills slot n and marks it in use: field 0 is the
        /// graph description, field 2 the units and graph title, field 3 the full scale, and a
        /// sixth field, when present, the serial number. VERSION sets m_FileVersion, START sets
        /// m_StartTime, and other keys are ignored. The result here is 0 for every key.
        /// </summary>
        private int ProcessHeaderLine(string key, string value)
        {
            int iResult = 0;
            if (key.StartsWith("CHANNEL"))
            {
                string[] aKeyParts = key.Split(new char[] { ' ' });
                if (aKeyParts.Length >= 2)
                {
                    int iChannel = NorleVel.Utilities.StringParser.ToInt(aKeyParts[1]);
                    // Channel numbers outside the table are skipped rather than indexed.
                    if ((iChannel >= 0) && (iChannel < this.m_Channels.Length))
                    {
                        string[] aValues = value.Split(new char[] { ',' });
                        this.m_Channels[iChannel].m_UnitStr = aValues[2];
                        this.m_Channels[iChannel].m_FullScale = NorleVel.Utilities.StringParser.ToDouble(aValues[3]);
                        this.m_Channels[iChannel].m_bInUse = true;
                        this.m_Channels[iChannel].m_GraphTitle = aValues[2];
                        this.m_Channels[iChannel].m_GraphDesc = aValues[0];
                        if (aValues.Length >= 6)
                        {
                            this.m_Channels[iChannel].m_SerialNumber = NorleVel.Utilities.StringParser.ToInt(aValues[5]);
                        }
                    }
                }
                return iResult;
            }
            if (key == null)
            {
                return iResult;
            }
            if (!(key == "FILENAME"))
            {
                if (key == "VERSION")
                {
                    this.m_FileVersion = NorleVel.Utilities.StringParser.ToInt(value);
                    return iResult;
                }
                if (key != "START")
                {
                    return iResult;
                }
            }
            else
            {
                return iResult;
            }
            this.m_StartTime = DateTime.Parse(value);
            return iResult;
        }

        /// <summary>
        /// Moves one row forward or back and displays it. Going forward pushes the previous row's
        /// line position (unless it is still 0) before recording the current one. Going back pops a
        /// position and seeks to it. The counter reads stack depth plus one: first row "1 of N",
        /// next "2 of N", and stepping back pops the first position to show "1 of N" again.
        /// </summary>
        private void LoadLastReading(bool bSetDefaults)
        {
            bool bLineAvailable = false;
            // Forward steps stop at end of file and backward steps stop when the stack is empty;
            // in both cases nothing is redrawn.
            if (!this.m_bPlaybackDirBack)
            {
                if (!this.m_PlaybackFile.EOF())
                {
                    if (this.m_PlaybackPosn != 0)
                    {
                        this.m_FilePosnStack.Push(this.m_PlaybackPosn);
                    }
                    this.m_PlaybackPosn = this.m_PlaybackFile.GetCurrentLine();
                    bLineAvailable = true;
                }
            }
            else if (this.m_FilePosnStack.Count > 0)
            {
                this.m_PlaybackPosn = this.m_FilePosnStack.Pop();
                this.m_PlaybackFile.MoveToLine(this.m_PlaybackPosn);
                bLineAvailable = true;
            }
            if (bLineAvailable)
            {
                string line = string.Empty;
                if (this.m_PlaybackFile.ReadNextLine(ref line))
                {
                    if (bSetDefaults)
                    {
                        // Defaults are set before the row is parsed, so values present in the row
                        // take priority over them.
                        this.SetDefaultValues();
                    }
                    this.ProcessDataLine(line);
                }
                this.DisplayPlaybackRdg();
                this.m_LogStatusBar.DataPointsCaption.Text = string.Format("{0:D} of {1:D}", this.m_FilePosnStack.Count + 1, this.m_NumDataPoints);
            }
        }

        /// <summary>
        /// Copies each in-use channel's stored reading into its display window, stopping at the end
        /// of the channel table. In-tolerance status is shown only when there is no alarm
        /// condition.
        /// </summary>
        private void DisplayPlaybackRdg()
        {
            DisplayWindow[] currentFunctionWindowArray = this.m_ParentView.GetCurrentFunctionWindowArray();
            int iChannel = -1;
            foreach (DisplayWindow window in currentFunctionWindowArray)
            {
                iChannel++;
                if (iChannel >= this.m_Channels.Length)
                {
                    return;
                }
                if (this.m_Channels[iChannel].m_bInUse)
                {
                    LogChannelRdg lastRdg = this.m_Channels[iChannel].m_LastRdg;
                    if (window != null)
                    {
                        if (window.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                        {
                            NorleVel.FunctionViews.FunctionView functionView = window.GetFunctionView();
                            if (functionView != null)
                            {
                                NorleVel.Controls.ChannelWindow channelWindow = functionView.GetChannelWindow();
                                channelWindow.DecimalPlaces = lastRdg.m_DecimalPlaces;
                                channelWindow.SetMainReadingString(lastRdg.m_MainRdgStr);
                                channelWindow.SetSecondaryText(lastRdg.m_SecRdgStr);
                                channelWindow.Alarm = lastRdg.m_AlarmState;
                                channelWindow.SetValueLabelStrings(ref lastRdg.m_ValueLabels);
                                channelWindow.SetSwitchState(lastRdg.m_SwitchState);
                                channelWindow.Units = lastRdg.m_UnitStr;
                                channelWindow.Fullscale = lastRdg.m_RangeStr;
                                channelWindow.SetSensorTypeAuxText(lastRdg.m_SensorTypetext);
                                channelWindow.Caption = lastRdg.m_CaptionStr;
                                channelWindow.SetAlarmCondition(lastRdg.m_bAlarmCondition);
                                if (!lastRdg.m_bAlarmCondition)
                                {
                                    channelWindow.InToleranceStatus(lastRdg.m_bInTolerance);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rows with 255 or more fields are ignored. The snapshot reads its fields first, then each
        /// in-use channel reads from index 3 onward. Each LoadFileString returns how many fields it
        /// consumed, so the next channel starts where the previous one ended.
        /// </summary>
        private void ProcessDataLine(string line)
        {
            string[] aFields = line.Split(new char[] { ',' });
            if (aFields.Length < 0xff)
            {
                this.m_LastSnapshot.LoadFileString(aFields);
                int startIndex = 3;
                foreach (LogData data in this.m_Channels)
                {
                    if (data.m_bInUse)
                    {
                        startIndex += data.m_LastRdg.LoadFileString(aFields, startIndex, this.m_FileVersion);
                    }
                }
            }
        }

        /// <summary>
        /// Timer handler for both logging and playback; does nothing while the calibrator is
        /// paused, so periodic rows are skipped during a pause.
        /// </summary>
        private void PeriodicLog(object sender, EventArgs e)
        {
            if (!this.m_ParentView.ChkPaused())
            {
                if (this.m_bPlayback)
                {
                    this.PlaybackData();
                }
                else
                {
                    this.LogReadings();
                }
            }
        }

        /// <summary>
        /// Manual trigger for keypress mode; unlike the timer path it does not check the pause
        /// state.
        /// </summary>
        internal void KeyPressed()
        {
            if (this.m_bPlayback)
            {
                this.PlaybackData();
            }
            else
            {
                this.LogReadings();
            }
        }

        /// <summary>
        /// A read or parse error during a playback step is reported in a message box instead of
        /// ending playback.
        /// </summary>
        private void PlaybackData()
        {
            try
            {
                this.LoadLastReading(false);
            }
            catch
            {
                GMessageBox.ShowDialog("ID_DATA_LOGGING", "ID_FILE_ERROR", GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Captures each in-use channel's current window state and appends one row: snapshot
        /// fields, then each in-use channel's fields, in table order. If the append fails logging
        /// stops. Otherwise the snapshot id advances, and every 100th row (id reaching 100, 200 and
        /// so on) rechecks free space and stops logging when it is short.
        /// </summary>
        private void LogReadings()
        {
            LogChannelRdg lastRdg;
            DisplayWindow[] currentFunctionWindowArray = this.m_ParentView.GetCurrentFunctionWindowArray();
            // The time is stamped from the snapshot id before the readings are gathered, so all
            // channels in a row share one timestamp.
            this.m_LastSnapshot.m_Time = LogSnapshot.SetMsTime(this.m_LastSnapshot.m_SnapShotId);
            int iChannel = -1;
            foreach (DisplayWindow window in currentFunctionWindowArray)
            {
                iChannel++;
                if (iChannel >= this.m_Channels.Length)
                {
                    break;
                }
                if (this.m_Channels[iChannel].m_bInUse)
                {
                    lastRdg = this.m_Channels[iChannel].m_LastRdg;
                    if (window != null)
                    {
                        if (window.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                        {
                            NorleVel.FunctionViews.FunctionView functionView = window.GetFunctionView();
                            if (functionView == null)
                            {
                                continue;
                            }
                            NorleVel.Controls.ChannelWindow channelWindow = functionView.GetChannelWindow();
                            lastRdg.m_MainRdg = channelWindow.GetMainReading();
                            lastRdg.m_MainRdgStr = channelWindow.GetMainReadingString();
                            lastRdg.m_DecimalPlaces = channelWindow.DecimalPlaces;
                            lastRdg.m_SecRdgStr = channelWindow.GetSecondaryText();
                            lastRdg.m_AlarmState = channelWindow.Alarm;
                            channelWindow.GetValueLabelStrings(ref lastRdg.m_ValueLabels);
                            lastRdg.m_InRange = channelWindow.GetInRangeState();
                            lastRdg.m_SensorTypetext = channelWindow.GetSensorTypeAuxText();
                            lastRdg.m_SwitchState = channelWindow.GetSwitchState();
                            lastRdg.m_RangeStr = channelWindow.Fullscale;
                            lastRdg.m_UnitStr = channelWindow.GetUnitsText();
                            lastRdg.m_CaptionStr = channelWindow.Caption;
                            lastRdg.m_bAlarmCondition = channelWindow.GetAlarmCondition();
                            lastRdg.m_bInTolerance = channelWindow.GetInToleranceStatus();
                            // Stored back into the table, so the values written below and any
                            // later playback defaults see this reading.
                            this.m_Channels[iChannel].m_LastRdg = lastRdg;
                        }
                    }
                }
            }
            try
            {
                using (StreamWriter writer = File.AppendText(this.m_FullFilename))
                {
                    writer.Write(this.m_LastSnapshot.GetFileString());
                    foreach (LogData data in this.m_Channels)
                    {
                        if (data.m_bInUse)
                        {
                            writer.Write(data.m_LastRdg.GetFileString());
                        }
                    }
                    writer.WriteLine();
                }
            }
            catch (Exception)
            {
                this.ExitLogging();
                // The parent is told a reading is available even on the failure path, after
                // logging has stopped.
                this.m_ParentView.SetDataLogRdgAvailable();
                return;
            }
            this.m_LastSnapshot.m_SnapShotId++;
            if ((this.m_LastSnapshot.m_SnapShotId % 100) == 0)
            {
                if (!NorleVel.Utilities.AmcFileTools.CheckAdequateStorageSpace(m_StorageDevice))
                {
                    this.ExitLogging();
                }
            }
            this.m_ParentView.SetDataLogRdgAvailable();
        }

        /// <summary>
        /// Builds the data folder under the current storage device, with a separator between device
        /// and data path.
        /// </summary>
        internal static void CreateStorageDir()
        {
            string targetDir = m_StorageDevice + Path.DirectorySeparatorChar.ToString() + m_DataPath;
            NorleVel.Utilities.AmcFileTools.CreateStorageDir(targetDir);
        }

        /// <summary>
        /// Treats each subfolder of the logging path in the given area as one session and passes
        /// them all to the erase routine. It shows the no-files message when none exist, and
        /// creates the logging path first if missing.
        /// </summary>
        public void EraseDirs(string area)
        {
            List<string> files = new List<string>();
            string sourceDir = area + NorleVel.Program.Instrument.GetLoggingDataPath();
            if (!Directory.Exists(sourceDir))
            {
                Directory.CreateDirectory(sourceDir);
            }
            string[] directories = Directory.GetDirectories(sourceDir);
            if (directories.Length <= 0)
            {
                NorleVel.Utilities.AmcFileTools.ShowMbNoFiles();
            }
            else
            {
                foreach (string sDir in directories)
                {
                    files.Add(sDir);
                }
                NorleVel.Utilities.AmcFileTools.EraseDirectories(directories.Length, files);
            }
        }

        /// <summary>
        /// Collects every .DataLog file in the area and, for each, the settings file with the same
        /// base name. The list is twice as long as the count passed on: with 2 logs the list holds
        /// 4 names and the count is 2.
        /// </summary>
        public void EraseFiles(string area)
        {
            string[] inFilenamesList;
            List<string> files = new List<string>();
            string[] fileExtensions = new string[] { ".DataLog" };
            string sourceDir = NorleVel.Program.Instrument.GetLoggingDataPath();
            int filesInArea = NorleVel.Utilities.AmcFileTools.GetFilesInArea(area, sourceDir, fileExtensions, out inFilenamesList);
            if (filesInArea <= 0)
            {
                NorleVel.Utilities.AmcFileTools.ShowMbNoFiles();
            }
            else
            {
                files.AddRange(inFilenamesList);
                for (int i = 0; i < inFilenamesList.Length; i++)
                {
                    inFilenamesList[i] = Path.ChangeExtension(inFilenamesList[i], NorleVel.Utilities.FileSetup.m_SettingsFileExt);
                }
                files.AddRange(inFilenamesList);
                NorleVel.Utilities.AmcFileTools.EraseFiles(filesInArea, files);
            }
        }

        /// <summary>
        /// Resets validity and frees every channel slot without touching the file or timer, so a
        /// new header can be read into a clean table.
        /// </summary>
        internal void Clear()
        {
            this.m_bFileValid = false;
            for (int i = 0; i < this.m_Channels.Length; i++)
            {
                this.m_Channels[i].m_bInUse = false;
            }
        }

        internal string GetDataLogFile()
        {
            return this.m_FullFilename;
        }

        public bool Playback
        {
            get
            {
                return this.m_bPlayback;
            }
        }

        /// <summary>
        /// Set to true to make the next playback step go back through the position stack instead of
        /// reading forward.
        /// </summary>
        public bool PlayBackDirBack
        {
            get
            {
                return this.m_bPlaybackDirBack;
            }
            set
            {
                this.m_bPlaybackDirBack = value;
            }
        }
    }
}
