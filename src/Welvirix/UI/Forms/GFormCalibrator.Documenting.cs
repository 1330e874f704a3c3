/*
 * Connects the calibrator form to a native layer reached through DLL calls. It raises form events,
 * converts ramp, step, nudge and span settings to base units before sending them, sets up the
 * documenting window, and answers DUCI memory commands. A memory command enters at
 * DuciMemoryCmdHandler, which dispatches on the command type. Each handler resolves a storage
 * folder and extension list with GetFileStorageParams, reads its request with AmcGetDuciString,
 * and replies through TransmitResponse, TransmitFile or TransmitFileConcatenated. The ramp setters
 * share one sequence: store the value only if it changed, write it to file, then resend the ramp
 * through UpdateRampData. The rest are helpers for channel buttons, date formats, keypad entry and
 * external storage paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using NorleVel;
using NorleVel.FunctionViews;
using NorleVel.Utilities;
using NorleVel.Controls;
using Welvirix.UI.Controllers;
using Welvirix.Doc;
using System.Data;
using Welvirix.MenuDelegates;
using Microsoft.Win32;

namespace Welvirix.UI.Forms
{
    public partial class GFormCalibrator : GFormMessages
    {
        #region DOC CONST/DELEGATES

        /// <summary>
        /// Delegate types for the events below. ViewUpdateEvent carries a reading together with the
        /// area, channel index and channel state it belongs to, and the other four take no
        /// arguments.
        /// </summary>
        public delegate void ViewUpdateEvent(double dReading, int iArea, int iChannelIndex, E_CHANNEL_STATE eChannelState);
        public delegate void AutomationDoneEvent();
        public delegate void FunctionChangeCompleteEvent();
        public delegate void VoidFunctionDelegate();
        public delegate void DuciSetupCompleteEvent();
        #endregion

        #region DELEGATE CLASS MEMBERS

        #region DOC EVENTS
        /// <summary>
        /// The add and remove accessors of every event here are marked Synchronized, so subscribing
        /// and unsubscribing lock the form instance and concurrent changes to a handler list do not
        /// overwrite each other.
        /// </summary>
        public event ViewUpdateEvent ViewUpdateEv
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ad += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ad -= value; }
        }

        public event AutomationDoneEvent AutomationDoneEv
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ae += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ae -= value; }
        }

        public event FunctionChangeCompleteEvent FuncChangedEvEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { af += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { af -= value; }
        }

        public event VoidFunctionDelegate OnCreateViews
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ag += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ag -= value; }
        }

        public event DuciSetupCompleteEvent DuciSetupCompleteEv
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ah += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ah -= value; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Does nothing when the area has no source function data or the new value equals the
        /// stored one; otherwise it stores the value, persists it and resends the ramp. The direct
        /// cast throws if the area holds function data of another type, so the area must be a
        /// source function.
        /// </summary>
        public void SetRampHi(int iArea, double dNewValue)
        {
            SourceFunctionData source = ((SourceFunctionData)GetFunctionData(iArea));

            if (source != null)
            {
                if (dNewValue != source.GetRampHi())
                {
                    source.SetRampHi(dNewValue);
                    source.RampHi_WriteToFile();
                    UpdateRampData(iArea);
                }
            }
        }

        /// <summary>
        /// Follows the same store, persist and resend sequence as SetRampHi, and then also sets the
        /// repeat mode on the area's channel window. Each null check along the view and window
        /// chain stops that last step quietly.
        /// </summary>
        public void SetRampAutoRepeat(int iArea, Boolean bNewState)
        {
            SourceFunctionData source = ((SourceFunctionData)GetFunctionData(iArea));

            if (source != null)
            {
                if (bNewState != source.GetRampAutoRepeat())
                {
                    source.SetRampAutoRepeat(bNewState);
                    source.RampAutoRepeat_WriteToFile();
                    UpdateRampData(iArea);

                    SourceFunctionView view = (SourceFunctionView)(FunctionWindowArray[iArea].GetFunctionView());
                    if (view != null)
                    {
                        ChannelWindow a_window = view.GetChannelWindow();
                        if (a_window != null)
                        {
                            a_window.SetRepeatMode(bNewState);
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Same sequence as SetRampHi for the ramp travel value; an unchanged value writes nothing
        /// and sends nothing.
        /// </summary>
        public void SetRampTravel(int iArea, int iNewValue)
        {
            SourceFunctionData source = ((SourceFunctionData)GetFunctionData(iArea));

            if (source != null)
            {
                if (iNewValue != source.GetRampTravel())
                {
                    source.SetRampTravel(iNewValue);
                    source.RampTravel_WriteToFile();
                    UpdateRampData(iArea);
                }
            }
        }

        /// <summary>
        /// Same sequence as SetRampHi for the dwell value; an unchanged value writes nothing and
        /// sends nothing.
        /// </summary>
        public void SetRampDwell(int iArea, int iNewValue)
        {
            SourceFunctionData source = ((SourceFunctionData)GetFunctionData(iArea));

            if (source != null)
            {
                if (iNewValue != source.GetRampDwell())
                {
                    source.SetRampDwell(iNewValue);
                    source.RampDwell_WriteToFile();
                    UpdateRampData(iArea);
                }
            }
        }


        /// <summary>
        /// Source is not null-checked here, so callers must already have confirmed the area has
        /// source data, as all four ramp setters do. Ramp parameters go to the native layer only
        /// while the active process is the ramp, but the output is reset to the ramp low value in
        /// every case.
        /// </summary>
        private void UpdateRampData(int iArea)
        {
            SourceFunctionData source = ((SourceFunctionData)GetFunctionData(iArea));

            if (source.GetActiveProcess() == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP)
            {
                AmcSetRampData(
                    source,
                    iArea,
                    source.GetRampLo(),
                    source.GetRampHi(),
                    source.GetRampTravel(),
                    source.GetRampDwell(),
                    (source.GetRampAutoRepeat()) ? 1 : 0);
            }

            // Runs whether or not the ramp branch ran, so a ramp edit made in another process
            // still moves the output to the ramp low value.
            DLL.AmcSetOutput(iArea, 0, source.GetRampLo());
        }


        /// <summary>
        /// Converts the nudge value from the function's user units to base units before sending it.
        /// base_units is seeded with the user value, so that value is what gets sent unless
        /// UserToBaseUnits writes a new one.
        /// </summary>
        public static void AmcSetNudgeData(FunctionData fd, int iArea, double dNudgeValue)
        {
            double base_units = dNudgeValue;
            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dNudgeValue, ref base_units);
            DLL.AmcSetNudgeData(iArea, base_units, 0);
        }

        /// <summary>
        /// Only the low and high values are converted to base units; travel, dwell and the 0/1
        /// auto-repeat flag pass through unchanged.
        /// </summary>
        public static void AmcSetRampData(FunctionData fd, int iArea, double dLowValue, double dHighValue, int lTravel, int lDwell, int iAutoRepeat)
        {
            double base_low = dLowValue;
            double base_high = dHighValue;

            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dLowValue, ref base_low);
            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dHighValue, ref base_high);

            DLL.AmcSetRampData(iArea, base_low, base_high, lTravel, lDwell, iAutoRepeat, 0);
        }

        /// <summary>
        /// Converts low and high to base units but passes dSize unchanged, whereas
        /// AmcSetDefStepData converts its size as well.
        /// </summary>
        public static void AmcSetPCStepData(FunctionData fd, int iArea, double dLowValue, double dHighValue, int lDwell, double dSize, int iAutoRepeat)
        {
            double base_low = dLowValue;
            double base_high = dHighValue;

            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dLowValue, ref base_low);
            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dHighValue, ref base_high);

            DLL.AmcSetPCStepData(iArea, base_low, base_high, lDwell, dSize, iAutoRepeat, 0);
        }
        /// <summary>
        /// Converts low, high and the step size to base units, each with its ref variable seeded
        /// from the user value first.
        /// </summary>
        public static void AmcSetDefStepData(FunctionData fd, int iArea, double dLowValue, double dHighValue, int lDwell, double dSize, int iAutoRepeat)
        {
            double base_low = dLowValue;
            double base_high = dHighValue;
            double base_size = dSize;

            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dLowValue, ref base_low);
            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dHighValue, ref base_high);
            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dSize, ref base_size);

            DLL.AmcSetDefStepData(iArea, base_low, base_high, lDwell, base_size, iAutoRepeat, 0);
        }
        /// <summary>
        /// Converts the low and high span values to base units; dwell is passed as given.
        /// </summary>
        public static void AmcSetSpanCheckData(FunctionData fd, int iArea, double dLowValue, double dHighValue, int lDwell)
        {
            double base_low = dLowValue;
            double base_high = dHighValue;

            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dLowValue, ref base_low);
            DLL.UserToBaseUnits((int)(fd.GetUnitsType()), (int)(fd.GetUnits()), dHighValue, ref base_high);

            DLL.AmcSetSpanCheckData(iArea, base_low, base_high, lDwell, 0);
        }



        #region DOCUMENTING METHODS

        /// <summary>
        /// The generic measure view at the FUNCTION_DOC index must be a DocumentingFunctionView or
        /// the cast throws. Storing it in DocFunction.m_DocWindow is what ShowDocWindow later
        /// reads, so this has to run first.
        /// </summary>
        private void SetupDocumenting()
        {
            DInstrument.DocFunction.m_DocWindow = (DocumentingFunctionView)GenericMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_DOC];
        }

        /// <summary>
        /// Returns false without touching the window when the function type is invalid. Otherwise
        /// it applies function, utility, caption and units in that order and returns true.
        /// </summary>
        public bool SetFunctionWindow(int WinIndex, E_FUNCTION_TYPE FuncType, E_IO_TYPE Dir,
            E_UTILITY_TYPE Utility, string NewCaption, int iUnits)
        {
            if (FuncType == E_FUNCTION_TYPE.FUNCTION_INVALID) return false;

            SetFunction( WinIndex, FuncType, Dir, true);
            SetUtility( WinIndex, Utility);
            SetCaption( WinIndex, NewCaption);
            SetUnits( WinIndex, iUnits);

            return true;
        }

        /// <summary>
        /// Slot FUNCTION_7 holds the documenting window: showing sets its type to FUNCTION_DOC and
        /// hiding sets it to FUNCTION_NULL. All views are then rebuilt so the change appears, and
        /// the return value is 0 in both cases.
        /// </summary>
        public int CreateDocWindow(bool bShow)
        {
            if (bShow)
            {
                FunctionWindowArray[(int)E_FUNCTION_ID.FUNCTION_7].Type = E_FUNCTION_TYPE.FUNCTION_DOC;
            }
            else
            {
                FunctionWindowArray[(int)E_FUNCTION_ID.FUNCTION_7].Type = E_FUNCTION_TYPE.FUNCTION_NULL;
            }

            CreateViews(GetNumWindows());

            return (0);
        }

        /// <summary>
        /// Copies the description and units of the reference and analysis channels into the
        /// documenting channel window, along with their directions and indexes. The reference and
        /// analysis channels must both have views with channel windows, because only the
        /// documenting channel window is tested for null.
        /// </summary>
        public void SetupForProportionalTest(int RefCh, E_IO_TYPE RefDir, int AnalCh, E_IO_TYPE AnalDir)
        {
            string inputFuncDesc, outputFuncDesc, inputUnits, outputUnits;

            FunctionView refView = FunctionWindowArray[RefCh].GetFunctionView();
            FunctionView analView = FunctionWindowArray[AnalCh].GetFunctionView();
            FunctionView docView = FunctionWindowArray[(int)E_FUNCTION_ID.FUNCTION_7].GetFunctionView();

            inputFuncDesc = refView.GetDescription();
            inputUnits = refView.GetChannelWindow().Units;

            outputFuncDesc = analView.GetDescription();
            outputUnits = analView.GetChannelWindow().Units;

            DocChannelWindow docWindow = (DocChannelWindow)docView.GetChannelWindow();

            if (docWindow != null)
            {
                docWindow.InputFunction = inputFuncDesc;
                docWindow.OutputFunction = outputFuncDesc;
                docWindow.InputUnits = inputUnits;
                docWindow.OutputUnits = outputUnits;
                docWindow.SetReference(RefDir, RefCh);
                docWindow.SetAnalysisWinId(AnalDir, AnalCh);

            }
        }

        /// <summary>
        /// Returns an empty string when the channel has no function view; otherwise it returns the
        /// units of that view's channel window.
        /// </summary>
        public string GetChannelUnits(int ch)
        {
            string units = "";
            FunctionView CtaView = FunctionWindowArray[ch].GetFunctionView();
            if (CtaView != null)
            {
                units = CtaView.GetChannelWindow().Units;
            }
            return units;
        }

        /// <summary>
        /// Depends on SetupDocumenting having stored the documenting view, since its window id is
        /// read from there before all windows are redrawn.
        /// </summary>
        public void ShowDocWindow()
        {
            SelectWindow(DInstrument.DocFunction.m_DocWindow.GetWindowId());
            RedrawWindows(GetNumWindows());
        }

        /// <summary>
        /// Selects -1 instead of a window id, then redraws all windows; ShowDocWindow passes the
        /// documenting window's id here instead.
        /// </summary>
        public void ShowWindows()
        {
            SelectWindow(-1);
            RedrawWindows(GetNumWindows());
        }

        #endregion

        #region DUCI METHODS

        /// <summary>
        /// Return the current list of function window pointers.
        /// </summary>
        /// <returns>The pointer list.</returns>
        public DisplayWindow[] GetCurrentFunctionWindowArray()
        {
            // Returns the form's own array rather than a copy, so any change a caller makes to an
            // element changes the form's window slots.
            return FunctionWindowArray;
        }

        /// <summary>
        /// Casts the raw DUCI integers to the area and command enums. The three listing commands
        /// share one handler that branches on the type again, both upload commands share FileUpload
        /// with a concatenation flag, and an unrecognised command is ignored without a reply.
        /// </summary>
        public override void DuciMemoryCmdHandler(int iArea, int iCmdType)
        {
            E_MEMORY_CMD_TYPES eType = (E_MEMORY_CMD_TYPES)iCmdType;
            E_FILE_AREA eArea = (E_FILE_AREA)iArea;
            switch (eType)
            {
                case E_MEMORY_CMD_TYPES.DIR_LISTING:
                case E_MEMORY_CMD_TYPES.DIR_LISTING_FILE:
                case E_MEMORY_CMD_TYPES.DIR_LISTING_COUNT:
                    SendDirectoryListing(eArea, eType);
                    break;

                case E_MEMORY_CMD_TYPES.FILE_DOWNLOAD:
                    FileDownload(eArea);
                    break;

                case E_MEMORY_CMD_TYPES.FILE_UPLOAD:
                    FileUpload(eArea, false);
                    break;

                case E_MEMORY_CMD_TYPES.FILE_UPLOAD_CONCATENATED:
                    FileUpload(eArea, true);
                    break;

                case E_MEMORY_CMD_TYPES.FILE_ERASE:
                    EraseFile(eArea);
                    break;

                case E_MEMORY_CMD_TYPES.MEMORY_STATUS:
                    SendMemoryStatus(eArea);
                    break;

                case E_MEMORY_CMD_TYPES.MEMORY_WIPE:
                    EraseAllFiles(eArea);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Erase the specified file.
        /// </summary>
        /// <param name="iArea"></param>
        private void EraseFile(E_FILE_AREA iArea)
        {
            string filename, dataPath;
            string[] extList;

            // Determine the path and filename.
            string amcpath = Program.Instrument.GetStorageDevice() + Program.Instrument.GetDocDataPath();
            // The DUCI string is used as the path of a request file, which is opened directly
            // below.
            string DuciRequestedFile = AmcGetDuciString();
            filename = amcpath + DuciRequestedFile;
            filename.ToUpper();

            // The name of the file to erase is held on the first line of the DUCI file.
            using (StreamReader sr = new StreamReader(DuciRequestedFile, Encoding.UTF8))
            {
                // ReadLine returns null for an empty request file, which the null check after the
                // delete turns into an early return.
                filename = sr.ReadLine();  // path is on first line
            }

            // Delete the cached file.
            File.Delete(DuciRequestedFile);

            if (filename == null)
                return;

            // A leading '=' is stripped from the name, so "=A.TXT" is matched as "A.TXT".
            if (filename.StartsWith("="))
            {
                filename = filename.Substring(1);
            }

            // An area other than data logging or Intecal gives -1 and ends the command without
            // deleting anything.
            int ErrorCode = GetFileStorageParams(iArea, out extList, out dataPath);
            if (ErrorCode < 0) return;

            // Find and delete every file that matches the name.
            {
                string[] matchingFiles, matchingFilesFull;

                AmcFileTools.GetFiles(dataPath, extList, out matchingFiles, out matchingFilesFull, false);

                // Entries whose full name differs from the requested name, ignoring case, are set
                // to empty strings instead of being removed. This keeps the two arrays parallel,
                // and the delete loop skips the blanks.
                if (matchingFilesFull.Length > 0)
                {
                    for (int i = 0; i < matchingFiles.Length; i++)
                    {
                        matchingFilesFull[i] = matchingFilesFull[i].ToUpper();
                        if (!(String.Equals(filename, matchingFilesFull[i], StringComparison.OrdinalIgnoreCase)))
                        {
                            matchingFilesFull[i] = string.Empty;
                            matchingFiles[i] = string.Empty;
                        }
                    }

                    // A delete that throws is swallowed, so one locked or missing file does not
                    // stop the remaining deletions and no error reaches the DUCI side.
                    foreach (string mfile in matchingFiles)
                    {
                        if (mfile != string.Empty)
                        {
                            try
                            {
                                File.Delete(mfile);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Erase all files in the specified directory.
        /// </summary>
        /// <param name="iArea"></param>
        private void EraseAllFiles(E_FILE_AREA iArea)
        {
            // Only the Intecal area can be wiped; a wipe for any other area returns without
            // deleting anything.
            if (iArea != E_FILE_AREA.INTECAL)
            {
                return;
            }

            string dataPath;
            string[] extList;
            int ErrorCode = GetFileStorageParams(iArea, out extList, out dataPath);
            if (ErrorCode < 0) return;

            // Find and delete every file in the area.
            {
                string[] matchingFiles, matchingFilesFull;

                // Every file the lookup returns for the area's extension list is deleted, and
                // failures are swallowed one by one as in EraseFile.
                AmcFileTools.GetFiles(dataPath, extList, out matchingFiles, out matchingFilesFull, true);

                if (matchingFilesFull.Length > 0)
                {
                    foreach (string mfile in matchingFiles)
                    {
                        if (mfile != string.Empty)
                        {
                            try
                            {
                                File.Delete(mfile);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Transfer a downloaded file into the specified target area.
        /// </summary>
        /// <param name="iArea"></param>
        private void FileDownload(E_FILE_AREA iArea)
        {
            // The DUCI string is the path of the received file. Any area GetFileStorageParams
            // rejects ends the command before any path is built.
            string copyFrom = AmcGetDuciString();
            string newAbsPath, tempabspath;
            string[] extList;
            string dataPath;
            int ret;

            ret = GetFileStorageParams(iArea, out extList, out dataPath);
            if (ret < 0) return;

            string storageDevice = Program.Instrument.GetStorageDevice();
            // Handle ITP files
            tempabspath = storageDevice + @"\" + dataPath + @"\" + Path.GetFileName("temp.txt");
            newAbsPath = storageDevice + @"\" + dataPath + @"\" + Path.GetFileName(copyFrom);

            try
            {
                // The test looks for "ITP" anywhere in the uppercased source path, not only in the
                // extension. Those files take the second branch and everything else takes the
                // first.
                string stemp = copyFrom.ToUpper();
                if (!stemp.Contains("ITP"))
                {
                    // Non-ITP path: the source is copied to temp.txt in the target folder, and
                    // every line except the first, which holds a path, is appended to a file named
                    // after the source. Appending means an existing file of that name grows
                    // instead of being replaced.
                    File.Copy(copyFrom, tempabspath, true);
                    using (StreamReader reader = new StreamReader(tempabspath))
                    {
                        string line;
                        using (StreamWriter writer = File.AppendText(newAbsPath))
                        {
                            // Skip path in file contents.
                            line = reader.ReadLine();

                            while ((line = reader.ReadLine()) != null)
                            {
                                writer.WriteLine(line);
                            }
                        }

                    }
                    File.Delete(tempabspath);
                }
                else
                {
                    // ITP path: the first line of the received file supplies the target file name.
                    // The whole file, including that first line, then overwrites the target, and
                    // the received file is deleted.
                    using (StreamReader reader = new StreamReader(copyFrom))
                    {
                        string line;
                        line = reader.ReadLine();
                        newAbsPath = storageDevice + @"\" + dataPath + @"\" + Path.GetFileName(line);
                    }
                    File.Copy(copyFrom, newAbsPath, true);
                    File.Delete(copyFrom);
                }
            }
            catch (Exception)
            {
                // On any exception both the temp file and the target are deleted. That removes the
                // target even if it existed before this call.
                if (File.Exists(tempabspath))
                    File.Delete(tempabspath);

                if (File.Exists(newAbsPath))
                    File.Delete(newAbsPath);
            }
        }


        /// <summary>
        /// Return the file at the beginning of the list.
        /// </summary>
        /// <param name="iArea"></param>
        private void FileUpload(E_FILE_AREA iArea, Boolean bConcatenated)
        {
            string dataPath;
            string filename, lookup;
            string[] extList;

            // The DUCI string is the path of a request file whose first line names the file to
            // send back.
            lookup = AmcGetDuciString();

	        int ErrorCode = GetFileStorageParams(iArea, out extList, out dataPath);
            if (ErrorCode < 0) return;


            string storageDevice = Program.Instrument.GetStorageDevice();

            lookup.ToUpper();

            filename = "";
            using (StreamReader sr = new StreamReader(lookup))
            {
                filename = sr.ReadLine();
            }

            // The request file is deleted before the name is checked, so a missing or empty name
            // still consumes it.
            File.Delete(lookup);

            if (string.IsNullOrEmpty(filename))
                return;

            // A leading '=' is stripped from the requested name, as in EraseFile.
            if (filename.StartsWith("="))
            {
                filename = filename.Substring(1);
            }

            ErrorCode = GetFileStorageParams(iArea, out extList, out dataPath);
            if (ErrorCode < 0) return;


            // Find and transmit the file.
            try
            {
                // Only the bare file name is searched for in the area's folder, and only the first
                // match is sent. Every line is terminated with CR and the transmission ends with
                // CRLF.
                string[] lookfor = new string[] { Path.GetFileName(filename) };
                string[] moreFiles = new string[] { };
                int NumFiles = AmcFileTools.FindFiles(dataPath, lookfor, out moreFiles);

                if ((NumFiles > 0) && (moreFiles.Length > 0))
                {

                    if (bConcatenated)
                    {
                        TransmitFileConcatenated(moreFiles[0], "\r", "\r\n");
                    }
                    else
                    {
                        TransmitFile(moreFiles[0], "\r", "\r\n");
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Transmit a list of files present in the specified area.
        /// </summary>
        /// <param name="iArea"></param>
        /// <param name="eType"></param>
        private void SendDirectoryListing(E_FILE_AREA iArea, E_MEMORY_CMD_TYPES eType)
        {
            string[] matchingFiles;
            string[] matchingFilesFull;
            string[] extList;
            string dataPath;

            // An area GetFileStorageParams rejects returns without sending any response, not even
            // an empty listing.
            int ErrorCode = GetFileStorageParams(iArea, out extList, out dataPath);
            if (ErrorCode < 0) return;
        
            AmcFileTools.GetFiles(dataPath, extList, out matchingFiles, out matchingFilesFull, false);

            // The count reply uses the numeric value of the area, because the "D" format prints an
            // enum as its integer. An area with value 1 and three matching files gives
            // "!MN1=3\r\n".
            if (eType == E_MEMORY_CMD_TYPES.DIR_LISTING_COUNT)
            {
                // Send a count of the number of intecal files.
                string response = string.Format("!MN{0:D}={1:D}\r\n", iArea, matchingFiles.Length);
                TransmitResponse(response);

                return;
            }
            // Check to see if we're looking for a specific file.
            else if (eType == E_MEMORY_CMD_TYPES.DIR_LISTING_FILE)
            {
                // For a single-file request the extra DUCI string is compared with each name
                // without its extension, ignoring case. Non-matching entries are blanked so the
                // loops below skip them.
                string RequestFile = AmcGetDuciString();

                for (int i = 0; i < matchingFiles.Length; i++)
                {
                    int result = String.Compare(Path.GetFileNameWithoutExtension(matchingFiles[i]), RequestFile, true);
                    if (result != 0)
                    {
                        matchingFilesFull[i] = string.Empty;
                        matchingFiles[i] = string.Empty;
                    }
                }
            }

            // Go ahead and get the file directory information for each file.
            {
                string line;
                DateTime dtmLastWrite;
                long lFileSize;

                // Each remaining full name is replaced by a tab-separated line of name, last-write
                // date, last-write time and size in bytes. Date and time use the current culture's
                // short formats.
                for (int i = 0; i < matchingFiles.Length; i++)
                {
                    if (matchingFiles[i] == string.Empty)
                        continue;

                    FileInfo fileInfo = new FileInfo(matchingFiles[i]);
                    dtmLastWrite = fileInfo.LastWriteTime;
                    lFileSize = fileInfo.Length;
                    line = matchingFilesFull[i] +
                             "\t" + dtmLastWrite.ToShortDateString() +
                             "\t" + dtmLastWrite.ToShortTimeString() +
                             "\t" + lFileSize.ToString() + " bytes";

                    matchingFilesFull[i] = line;
                }
            }

            // Create the returned list.
            string Rsp = string.Format("!ML{0:D}=", iArea);
            foreach (string file in matchingFilesFull)
            {
                if (file == string.Empty)
                    continue;

                Rsp += file;
                Rsp += (char)13;
            }
            Rsp += "\r\n";

            TransmitResponse(Rsp);
        }

        private void SendMemoryStatus(E_FILE_AREA iArea)
        {
            // Replies with "!MS", the area's numeric value, '=' and the free-space text for the
            // storage device, ending with CRLF.
            string msg = string.Format("!MS{0:D}={1:S}\r\n", iArea,
                AmcFileTools.GetStorageSpaceStr(Program.Instrument.GetStorageDevice()));
            TransmitResponse(msg);
        }


        /// <summary>
        /// Returns 0 when the area is supported and -1 otherwise, and always assigns both out
        /// values. Callers test for a negative result before using the path or the extension list.
        /// </summary>
        static private int GetFileStorageParams(E_FILE_AREA iArea, out string[] extList, out string dataPath)
        {
            int returnflag = 0;

            if (iArea == E_FILE_AREA.DATALOGGING)
            {
                dataPath = Program.Instrument.GetLoggingDataPath();
                // Data logging uses the logging folder with the single entry "LogFile" as its
                // extension list.
                extList = new string[] { "LogFile" };
            }
            else if (iArea == E_FILE_AREA.INTECAL)
            {
                dataPath = Program.Instrument.GetDocDataPath();
                // The Intecal list is sized to hold both extension arrays. Procedure extensions
                // are placed first and result extensions after them, so 2 procedure and 3 result
                // extensions fill indexes 0–1 and 2–4.
                extList = new string[Documenting.m_FileExtTestResults.Length + Documenting.m_FileExtTestProc.Length];
                int i = 0;
                foreach (string ext1 in Documenting.m_FileExtTestProc)
                {
                    extList[i++] = ext1;
                }

                foreach (string ext1 in Documenting.m_FileExtTestResults)
                {
                    extList[i++] = ext1;
                }
            }
            else
            {
                // An unsupported area gets an empty path and an empty list along with the -1
                // result.
                dataPath = String.Empty;
                extList = new string[0];
                returnflag = -1;
            }
            return returnflag;
        }

        #endregion

        #region UTILITY METHODS

        public static void TransmitFile(string filename, string eol, string eof)
        {
            // Prevent the unit from sending any other responses until this has
            // completed. This resolves intermixing of RS232 messages and forms
            // the basis of many other robustness issues.

            DLL.AmcLockTransmission();
            try
            {
            byte[] bytes;
            // StreamReader.ReadLine strips CR, LF or CRLF, so each line is re-terminated with eol
            // whatever its original ending was. Every line becomes a separate native transmit
            // call.
            using (StreamReader sr = new StreamReader(filename, Encoding.UTF8, false))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    bytes = Encoding.UTF8.GetBytes(data + eol);
                    DLL.TransmitResponse(bytes);
                }

                // The end marker is sent only when eof is not empty, and it is sent without a
                // trailing eol.
                if (eof != string.Empty)
                {
                    bytes = Encoding.UTF8.GetBytes(eof);
                    DLL.TransmitResponse(bytes);
                }
            }

            }
            finally
            {
                // Unlocking in finally releases the transmission lock even when the file cannot be
                // opened or a send throws.
                DLL.AmcUnlockTransmission();
            }
        }

        public static void TransmitFileConcatenated(string filename, string eol, string eof)
        {
            // Prevent the unit from sending any other responses until this has
            // completed. This resolves intermixing of RS232 messages and forms
            // the basis of many other robustness issues.
            DLL.AmcLockTransmission();
            try
            {
            // Lines are gathered into a buffer that is sent once its length passes 2048
            // characters, so a chunk can run past the limit by up to one line. A 2000-character
            // buffer plus a 100-character line and "\r" is sent as one 2101-character chunk.
            int max_transmit_len = 2048;
            string strTransmit = "";
            using (StreamReader sr = new StreamReader(filename, Encoding.UTF8, false))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    // The limit counts characters, not bytes; once UTF-8 encoded, a chunk with
                    // non-ASCII text is longer in bytes than its character count.
                    strTransmit = strTransmit + data + eol;
                    if (strTransmit.Length > max_transmit_len)
                    {
                        TransmitResponse(strTransmit);
                        strTransmit = "";
                    }
                }
                // Whatever remains after the last line is flushed before the end marker, so a file
                // shorter than the limit goes out as one chunk.
                if (strTransmit.Length > 0)
                    TransmitResponse(strTransmit);

                if (eof != string.Empty)
                    TransmitResponse(eof);

            }//end of using
            }
            finally
            {
                DLL.AmcUnlockTransmission();
            }
        }


        public static void TransmitResponse(string TxStr)
        {
            // Encodes the text as UTF-8 and sends it in one call. No transmission lock is taken
            // here; within TransmitFileConcatenated the caller already holds it.
            String DuciResponse = TxStr;

            byte[] bytes = Encoding.UTF8.GetBytes(DuciResponse);
            DLL.TransmitResponse(bytes);
        }

        /// <summary>
        /// Converts a special buffer into a pointer to a string and returns
        /// the Ascii character string
        /// </summary>
        /// <returns>The DUCI string, or an empty string if none could be read</returns>
        public static string AmcGetDuciString()
        {
            string s = string.Empty;


            // The buffer length is reset to 256 before every call. A return of 0 is treated as
            // success and yields the buffer text; any other return yields an empty string.
            DLL.CharString.Length = 256;
            int length = DLL.AmcGetDuciString(DLL.CharString);

            if (length == 0)
            {
               s =  DLL.CharString.ToString();                
            }
            return s;
        }

        /// <summary>
        /// Sets the flag to start beep notification (rest in mainform)
        /// </summary>
        public void SetDataLogRdgAvailable()
        {
            // Only marks a reading as taken on the status bar controller singleton.
            StatusBarController.getInstance().setReadingTaken();
        }

        public static void GetFormattedDateAndTime(DateTime dt, ref string sDate, ref string sTime)
        {

            // Get the area-of-use in order to setup the locale-specific date
            // entry format.
            E_AREA_OF_USE AreaOfUse = Program.Instrument.GetAreaOfUse();

            // North American area-of-use selects month-first dates; every other area selects
            // day-first dates.
            bool IsNorthAmerica = (AreaOfUse == E_AREA_OF_USE.AREA_NORTH_AMERICA);

            string due = Program.Instrument.GetNextCalDateString(IsNorthAmerica);

            // Set the locale-specific date (dd MM YY)
            if (IsNorthAmerica)
            {
                // "d2" only sets a minimum width, so day and month are zero-padded to two digits
                // while the year is printed with all its digits. Day 5 of month 3 gives "03/05/" +
                // year here and "05/03/" + year in the other branch.
                sDate = string.Format("{0:d2}/{1:d2}/{2:d2}", dt.Month, dt.Day, dt.Year);
            }
            else
            {
                sDate = string.Format("{0:d2}/{1:d2}/{2:d2}", dt.Day, dt.Month, dt.Year);
            }

            // The time uses the current culture's short time pattern rather than an area-of-use
            // choice.
            sTime = dt.ToShortTimeString();
        }

        public bool ChkPaused()
        {
            // Reports the instrument's HoldOn flag.
            return DInstrument.HoldOn;
        }

        #endregion

        /// <summary>
        /// Clear all the function slots.
        /// </summary>
        public void ClearAllFunctions()
        {
            // Covers FUNCTION_1 through FUNCTION_7 inclusive, which includes the documenting slot,
            // and sets each to the null function with measure direction.
            for (int i = (int)E_FUNCTION_ID.FUNCTION_1; i <= (int)E_FUNCTION_ID.FUNCTION_7; i++)
            {
                E_IO_TYPE Direction = E_IO_TYPE.IO_MEASURE;
                SetFunction(i, E_FUNCTION_TYPE.FUNCTION_NULL, Direction,false, false);
            }
        }

        internal void RunAllFunctions()
        {
            // The loop stops before FUNCTION_7, the slot CreateDocWindow uses for the documenting
            // window. Empty slots are skipped, and each other slot is run with its stored type and
            // direction.
            for (int i = (int)E_FUNCTION_ID.FUNCTION_1; i < (int)E_FUNCTION_ID.FUNCTION_7; i++)
            {
                if (FunctionWindowArray[i] != null)
                {
                    DLL.AmcRunFunction(i, (int)FunctionWindowArray[i].Type, (int)FunctionWindowArray[i].Direction);
                }
            }
        }


        /// <summary>
        /// Reload the settings file from disk.  As a side-effect, all session variables will
        /// be reset.
        /// </summary>
        public void ReloadSettingsFile()
        {
            // Settings are cleared before the settings file is reloaded, which resets session
            // values as the summary says.
            Program.Instrument.ClearSettings();
            Program.Instrument.Setting.ReloadSettingsFile();
        }
        public void ReloadSettingsFile(string filename)
        {
            // This overload also clears settings first, but then reloads the user function from
            // the given file instead of the settings file.
            Program.Instrument.ClearSettings();
            Program.Instrument.UserFunction.Reload(filename);
        }

        private void PauseButton_Held(object sender, EventArgs e)
        {
        }

        internal void RestorePauseButtonType()
        {
        }

        /// <summary>
        /// Organize strings into format to pass into DUCI dll
        /// </summary>
        private void InitDllStrings()
        {
            // The brand response string and the application version are each converted to
            // null-terminated ASCII before being handed to the native layer.
            String sResponse = DInstrument.GetCheckedBrandString("ID_RI_RESPONSE");
            byte[] bResponse = StringToAsciiByteArray(sResponse);
            DLL.AmcSetDuciRiResponse(bResponse);

            bResponse = StringToAsciiByteArray(Welvirix.MenuDelegates.MD.GetApplicationVersioNo());
            DLL.AmcSetApplicationVersion(bResponse);
        }

        /// <summary>
        /// Convert a string to a null terminated byte array
        /// </summary>
        /// <param name="str">string to convert</param>
        /// <returns>Null terminated ascii byte array</returns>
        private byte[] StringToAsciiByteArray(string str)
        {
            // The copy is one byte longer than the encoded text, and the new array starts zeroed,
            // so its last byte is the terminator; "AB" becomes 65, 66, 0. ASCIIEncoding replaces
            // non-ASCII characters with '?'.
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] arrByte = encoding.GetBytes(str);
            byte[] arrByte2 = new byte[arrByte.Length + 1];
            arrByte.CopyTo(arrByte2, 0);
            return arrByte2;
        }

        /// <summary>
        /// If the service password has not been entered then disable
        /// AutoConfig, Function, Bardown and Units buttons.
        /// </summary>
        internal void DisableFunctionSettings()
        {
            DisplayWindow[] Windows = GetCurrentFunctionWindowArray();
            foreach (DisplayWindow Window in Windows)
            {
                // Skips empty slots, null functions and the documenting window. The observed check
                // below relies on OBSERVED1..OBSERVED4 being consecutive in the enum.
                if ((Window != null) && (Window.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                     && (Window.Type != E_FUNCTION_TYPE.FUNCTION_DOC))
                {
                    if ((Window.Type >= E_FUNCTION_TYPE.FUNCTION_OBSERVED1) && (Window.Type <= E_FUNCTION_TYPE.FUNCTION_OBSERVED4))
                        continue;

                    FunctionView fView = Window.GetFunctionView();
                    if (fView != null)
                    {
                        // Only the function button group is disabled here, unlike MaxMinOnly,
                        // which leaves just the max/min buttons usable.
                        fView.GetChannelWindow().DisableButtons(ChannelWindow.E_CW_BUTTON_STATE.FUNC_BTN);
                    }
                }
            }
        }

        /// <summary>
        /// Allow only the max/min buttons on each channel window.
        /// </summary>
        internal void MaxMinOnly()
        {
            DisplayWindow[] Windows = GetCurrentFunctionWindowArray();
            foreach (DisplayWindow Window in Windows)
            {
                // IsButtonDisableAllowed excludes the same kinds of window as
                // DisableFunctionSettings: null, documenting and observed.
                if ((Window != null) && IsButtonDisableAllowed(Window.Type))
                {
                    FunctionView fView = Window.GetFunctionView();
                    if (fView != null)
                    {
                        fView.GetChannelWindow().DisableButtons(ChannelWindow.E_CW_BUTTON_STATE.ALLOW_MAX_MIN_ONLY);
                    }
                }
            }
        }


        /// <summary>
        /// Enable the buttons on each channel window.
        /// </summary>
        internal void EnableChannelButtons()
        {
            DisplayWindow[] Windows = GetCurrentFunctionWindowArray();
            foreach (DisplayWindow Window in Windows)
            {
                // Uses the same filter as MaxMinOnly, so any window whose buttons that method
                // could restrict is re-enabled here.
                if ((Window != null) && IsButtonDisableAllowed(Window.Type))
                {
                    FunctionView fView = Window.GetFunctionView();
                    if (fView != null)
                    {
                        fView.GetChannelWindow().EnableButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Some Functions such as Relay Test cannot stop the test if the stop button is disabled.
        /// </summary>
        /// <param name="type">Window Function Type.</param>
        /// <returns>True if buttons disabling allowed.</returns>
        private Boolean IsButtonDisableAllowed(E_FUNCTION_TYPE type)
        {
            bool ret = true;

            // Only the null, documenting and four observed types return false. ACPROBE and DFMV
            // are listed but share the default branch, so they return true like every unlisted
            // type.
            switch (type)
            {
                case E_FUNCTION_TYPE.FUNCTION_NULL:
                case E_FUNCTION_TYPE.FUNCTION_DOC:
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED1:
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED2:
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED3:
                case E_FUNCTION_TYPE.FUNCTION_OBSERVED4:
                    ret = false;
                    break;

                case E_FUNCTION_TYPE.FUNCTION_ACPROBE:
                case E_FUNCTION_TYPE.FUNCTION_DFMV:
                default:
                    ret = true;
                    break;
            }

            return ret;
        }


        public override void DuciProcedureComplete(int iArea, int iParam2)
        {
            // Raises DuciSetupCompleteEv; the null check skips the call when no handler has been
            // added.
            if (ah != null)
            {
                ah();
            }
        }

        public static void ShowMbInvalidWindows(int min, int max)
        {
            // The localized message puts the minimum and maximum window counts on separate lines
            // under the main text and shows them in a modal dialog with a single OK button.
            string msg = DInstrument.Translate("ID_DOC_INCORRECT_NUM_WINDOWS");
            msg += "\r\n" + DInstrument.Translate("ID_MINIMUM") + ": " + min.ToString();
            msg += "\r\n" + DInstrument.Translate("ID_MAXIMUM") + ": " + max.ToString();
            GMessageBox.ShowDialog(DInstrument.Translate("ID_DOC_CANNOT_START"), msg, GMessageBoxButtons.OK, GMessageBoxIcon.Hand, false);
        }

        public override void RunDocProcedure(int iRestarting, int iParam2)
        {
            // Get the test name
            String mRootKey = REG_ROOT;
            String mValueKey = REG_START_TEST;

            string value = string.Empty;

            // The registry key name and key values we want to read into
            RegistryKey mCurrentUser = Registry.CurrentUser;

            // Try to read the registry value
            try
            {
                // If the key is absent, OpenSubKey returns null and GetValue throws inside the
                // try, leaving value empty. A missing value under an existing key gives the
                // default 0, which becomes "0".
                using (RegistryKey key = mCurrentUser.OpenSubKey(mRootKey))
                {
                    value = Convert.ToString(key.GetValue(mValueKey, 0));
                }
            }
            catch (Exception) { }

            // A negative load result leaves the form and menus untouched. Otherwise the form is
            // shown, the procedure is marked remote, the menus are rebuilt and the summary menu is
            // pushed onto navigation.
            if (DInstrument.DocFunction.LoadIntecalFile(value) >= 0)
            {
                Show();
                DInstrument.DocFunction.RemoteProcedure = true;
                DInstrument.DocFunction.SetupTNMenu();
                DInstrument.DocFunction.SetupProcMenu();
                MD.SetUpMenuForFieldCalProc();
                Program.navigationAddToTop(E_MENU_ID.DOC_SUMMARY);
            }
        }

        internal void HideAll()
        {
            Hide();
        }

        /// <summary>
        /// Refresh the observed ports.  The observed channels depend on the outputs of
        /// the calibrator.  If an output of the calibrator changes, the observed port must
        /// be updated.
        /// </summary>
        internal void RefreshAllObserved()
        {
            DisplayWindow[] windows = GetCurrentFunctionWindowArray();
            E_FUNCTION_TYPE type;

            // Unlike the button helpers, this loop reads dw.Type without a null test, so every
            // slot in the array must hold a window when it is called.
            foreach (DisplayWindow dw in windows)
            {
                type = dw.Type;
                // Only the four observed types are refreshed. Each one with a view re-sends its
                // own main reading as the output for its window id.
                if ((type >= E_FUNCTION_TYPE.FUNCTION_OBSERVED1) && (type <= E_FUNCTION_TYPE.FUNCTION_OBSERVED4))
                {
                    if (dw.CurrView != null)
                    {
                        // Observe the output of the specified channel.
                        DLL.AmcSetOutput(dw.CurrView.GetWindowId(), 0, dw.CurrView.GetMainReading());
                    }
                }
            }
        }

        /// <summary>
        /// Refresh the indicator outputs.
        /// </summary>
        internal void RefreshAllOutputs()
        {
            DisplayWindow[] windows = GetCurrentFunctionWindowArray();

            foreach (DisplayWindow dw in windows)
            {
                // Covers source-direction windows plus every type whose enum value lies from
                // OBSERVED1 to SOLENOIDWEAR, so this range depends on enum order. Slots must be
                // non-null here as well.
                if (dw.Direction == E_IO_TYPE.IO_SOURCE || ((dw.Type >= E_FUNCTION_TYPE.FUNCTION_OBSERVED1) && (dw.Type <= E_FUNCTION_TYPE.FUNCTION_SOLENOIDWEAR)))
                {
                    if (dw.CurrView != null)
                    {
                        DLL.AmcSetOutput(dw.CurrView.GetWindowId(), 0, dw.CurrView.GetMainReading());
                    }
                }
            }
        }

        #region EXTERNAL SD CODE

        internal static string ExternalLoggingDataPath()
        {
            // Builds the path from the SD card root, the external directory and the logging
            // folder, with a trailing backslash so a file name can be appended directly.
            return (AmcFileTools.SdCardRoot + AmcFileTools.ExternalDirectory + Program.Instrument.GetLoggingDataPath() + @"\");
        }
        internal static string ExternalSettingsDataPath()
        {
            // Same layout as the logging path, using the setup files folder.
            return (AmcFileTools.SdCardRoot + AmcFileTools.ExternalDirectory + Program.Instrument.GetSetupFilesDataPath() + @"\");
        }
        internal static string ExternalBackupDataPath()
        {
            // Uses a fixed backup folder name instead of a configured data path.
            return (AmcFileTools.SdCardRoot + AmcFileTools.ExternalDirectory + @"\AMC Backup\");
        }
        #endregion
        public override void RemoteSetPointRequest(int iArea, int iFixedPtSetPoint)
        {
            // The setpoint arrives as a fixed-point integer with three implied decimals: 12345
            // becomes 12.345 and -500 becomes -0.5.
            double DuciSetpoint = (double)iFixedPtSetPoint / 1000.0;
            DLL.AmcSetOutput(iArea, 0, DuciSetpoint);
        }

        /// <summary>
        /// Creates a format string based on area-of-use setting
        /// </summary>
        public static string GetDateTimeFormatString(bool bShowSeconds)
        {
            string szString;

            E_AREA_OF_USE AreaOfUse = Program.Instrument.GetAreaOfUse();

            // Both patterns use a 24-hour clock and two-digit years; North America puts the month
            // first.
            if (AreaOfUse == E_AREA_OF_USE.AREA_NORTH_AMERICA)
                szString = "MM/dd/yy HH:mm";
            else
                szString = "dd/MM/yy HH:mm";

            // With seconds, the day-first pattern becomes "dd/MM/yy HH:mm:ss".
            if (bShowSeconds == true)
                szString += ":ss";

            return szString;
        }


        /// <summary>
        /// Convert Alphanumeric numeric to keypad to a string.  The new keypad
        /// code will return the designated error messages.  Old code treats
        /// all errors as cancels. New code should be aware of the errors and handle
        /// them appropriately.
        /// 
        /// The 2010 keypad will thow an exception when ShowForUInt() is given 
        /// a non-numeric string, even when the string is 0. 
        /// </summary>
        /// <param name="title"></param>
        /// <param name="str"></param>
        /// <param name="numChars"></param>
        /// <param name="multiline"></param>
        /// <returns></returns>
        public static bool SetTextField(String title, ref string str, int numChars, bool multiline)
        {
            try
            {
                // Returns true and replaces str only when the keypad closes with OK. Cancel, or
                // any exception from the keypad, returns false and leaves str unchanged.
                if (Program.QwertyKeypad.ShowForQwerty(title, str, numChars, multiline) == DialogResult.OK)
                {
                    str = Program.QwertyKeypad.GetResultString();
                    return true;
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Convert numeric keypad to a string
        /// </summary>
        /// <param name="title"></param>
        /// <param name="str"></param>
        /// <param name="numChars"></param>
        /// <returns></returns>
        public static bool SetNumericField(String title, ref string str, int numChars)
        {
            try
            {
                // str must parse as an unsigned integer: a non-numeric or negative string throws,
                // the exception is caught, and str is left unchanged. A null string converts to 0,
                // and on OK str is replaced with the entered number as text.
                if (Program.NumericKeypadNew.ShowForUInt(title, Convert.ToUInt32(str)) == DialogResult.OK)
                {
                    str = Program.NumericKeypadNew.GetResultUInt32().ToString();
                }
            }
            catch (Exception) { }

            return true;
        }

        #region Logging Code
        /// <summary>
        /// Reads the playback flag from the instrument's logging function on every access.
        /// </summary>
        public bool PlayBack { get { return DInstrument.LogFunction.Playback; } }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on explicit disposal, then lets the
            // base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
