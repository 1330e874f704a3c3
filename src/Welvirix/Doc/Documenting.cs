/*
 * Runs the instrument's documenting workflow: it loads a test procedure file into a DuciProcFile,
 * sets the display channels to match it, then steps a proportional test through its test points or
 * a switch test through ramp cycles, and records the results. Per-channel state lives in
 * m_ChanData, filled by ReadCurrentChannelData and then configured from the procedure's TA, TI,
 * TR, TS and TT init commands; m_RefChannel, m_AnalysisChannel and m_SwitchTestChannel all index
 * into that array. DocMode is the state that ReadingUpdated, LogNowDelegate, StartRampDel,
 * StartManualDel and RampComplete branch on and advance. The usual order is LoadIntecalFile,
 * StartTestProc (which may wait for a function-change event before RunDuciSetup), RunTestProc,
 * StartDocumenting, then the button and reading callbacks, and finally SaveResults or one of the
 * exit paths. The remaining members turn procedure settings and stored results into strings for
 * menus and result tables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NorleVel;
using NorleVel.FunctionViews;
using NorleVel.Main;
using UI.Graph;
using NorleVel.Utilities;

namespace Welvirix.Doc
{
    /// <summary>
    /// Holds one documenting session for a calibrator form. A single DuciProcFile and one
    /// DocChanData per window slot are reused across procedure loads and runs, so each start path
    /// rebuilds them instead of creating new ones.
    /// </summary>
    public class Documenting
    {
        /// <summary>
        /// One entry per window slot of the parent form, indexed by slot position rather than by
        /// visible-channel number; the constructor sizes it and nothing ever resizes it.
        /// </summary>
        public DocChanData[] m_ChanData;
        /// <summary>
        /// Slot of the channel under test. It stays -1 until a TA command is processed, so every
        /// use checks both bounds before indexing m_ChanData.
        /// </summary>
        int m_AnalysisChannel = -1;
        /// <summary>
        /// Slot of the reference channel. The constructor sets it to 0, SetRefChannel moves it, and
        /// it drops to -1 only when the current reference is unset.
        /// </summary>
        int m_RefChannel = -1;
        /// <summary>
        /// Dwell time in seconds taken from the procedure file. When it is above zero and the
        /// reference channel is a source, readings are captured by the dwell timer instead of
        /// tolerance prompts.
        /// </summary>
        decimal m_TestPointDwellTime = 0.0M;
        
        /// <summary>
        /// Slot that holds switch test data, set by the TS and TT commands in
        /// ProcessTestInitCommands and read by the ramp, icon and result code.
        /// </summary>
        int m_SwitchTestChannel;

        /// <summary>
        /// Unit strings filled as out values of GetTaParams and GetTrParams in
        /// ProcessTestInitCommands; a non-empty refUnits replaces the reference channel's unit
        /// string in SetRefChannel.
        /// </summary>
        string inpUnits;
        string refUnits;

        /// <summary>
        /// Prompt keys matched against the prompt of each TN command in SetupTNMenu and the Get*Str
        /// methods that read locations and notes.
        /// </summary>
        public const string m_User = "ID_USER_ID";
        public const string m_Serial = "ID_SERIAL_NUMBER";
        public const string m_AmbTemp = "ID_AMB_TEMP";
        public const string m_AmbPress = "ID_AMB_PRESS";
        public const string m_AmbHumidity = "ID_AMB_HUMID";
        public const string m_Location = "ID_LOCATION";
        /// <summary>
        /// Default ambient entries shown when a TN command for temperature, pressure or humidity
        /// has no entry of its own.
        /// </summary>
        public const string m_DefAmbientTemp = "20";
        public const string m_DefAmbientPress = "990";
        public const string m_DefAmbientHumidity = "40";
        public const string m_PreNotes = "ID_PRE_NOTES";
        public const string m_PostNotes = "ID_POST_NOTES";
        public const string m_Warning = "ID_WARNING";

        /// <summary>
        /// Resource ids indexed by the integer value of the matching enum, so their order must
        /// follow the enum order.
        /// </summary>
        public static string[] m_CalcTypeStrArray = { "ID_DOC_CALC_SPAN", "ID_DOC_CALC_RDG" };
        public static string[] m_LinTypeStrArray = { "ID_DOC_LIN_LINEAR", "ID_DOC_LIN_ROOT" };
        public static string[] m_ChanTypeStrArray = { "ID_DOC_CHAN_TYPE_REF", "ID_DOC_CHAN_TYPE_INPUT" };

        /// <summary>
        /// Resource ids indexed by a sensor type code. GetSensorReadings indexes it with the code
        /// read from the sensor, and RunDuciSetup with the integer value of E_PRESSURE_SENSOR_TYPE,
        /// so the position of each entry matters.
        /// </summary>
        public static string[] SensorTypeArray = { "ID_SENSOR_TYPE_NONE", "ID_SENSOR_TYPE_ABS", "ID_SENSOR_TYPE_GAUGE", "ID_SENSOR_TYPE_DIFF", "ID_SENSOR_TYPE_SG", "ID_SENSOR_TYPE_UNKNOWN","ID_SENSOR_TYPE_TERPS_ABS", "ID_SENSOR_TYPE_TERPS_SG", "ID_SENSOR_TYPE_UNKNOWN" };

        /// <summary>
        /// The loaded procedure: its commands, test points, results, remarks and As Found or As
        /// Left state. Load replaces its content; the object itself lives as long as this class.
        /// </summary>
        DuciProcFile m_TestProc = new DuciProcFile(4);
        /// <summary>
        /// Bounds on visible channels checked by CheckOkToStart.
        /// </summary>
        public const int MIN_DOC_CHANNELS = 2;
        public const int MAX_DOC_CHANNELS = 4;

        /// <summary>
        /// Test point being applied. The start value has set point 0 so ReadingUpdated can call
        /// CheckRef before any point is chosen.
        /// </summary>
        DuciProcTestPoint m_CurrTestPt = new DuciProcTestPoint(0, 0, false);
        E_DOC_MODE_TYPE m_DocMode;
        public E_DOC_MODE_TYPE DocMode
        {
            set { m_DocMode = value; }
            get { return m_DocMode; }
        }
        /// <summary>
        /// Index into m_TestProc.m_TestPoints, reset to 0 at start and advanced only by
        /// TakeReadings.
        /// </summary>
        int m_CurrTestPointIndex;

        /// <summary>
        /// Latest reference reading, updated from in-range reference readings and used as the base
        /// for input error calculations.
        /// </summary>
        double m_RefValue;
        Welvirix.UI.Forms.GFormCalibrator m_ParentView;
        public NorleVel.FunctionViews.DocumentingFunctionView m_DocWindow;
        public string m_DataPath;
        public string m_StorageDevice;
        /// <summary>
        /// Number format for set point captions, replaced in StartDocumenting by the reference
        /// channel's decimal places.
        /// </summary>
        string m_CaptionFmtStr = "0.000";
        /// <summary>
        /// 24-hour time and long date formats used when stamping the calibration time.
        /// </summary>
        public static string m_TimeFmt = "HH:mm:ss";
        public static string m_DateFmt = "d MMMM yyyy";
        
        /// <summary>
        /// File filter passed to AmcFileTools.GetFiles when listing procedure files.
        /// </summary>
        public static string[] m_FileExtTestProc = { ".ITP" };
        public static string[] m_FileExtTestResults = { "AsFound", "AsLeft" };

        /// <summary>
        /// Set while an automatic switch ramp runs; DocMinimise refuses to shrink the window while
        /// it is set.
        /// </summary>
        bool m_bRampInProgress;

        /// <summary>
        /// TA commands collected by SetTaList; SetProcRangeDetails and GetRangeStr index into it.
        /// </summary>
        List<DuciProcCmd> m_TaList = new List<DuciProcCmd>();

        /// <summary>
        /// Set by SetupTNMenu when a temperature, pressure or humidity TN command carries a preset
        /// entry; CheckTNEntries reads it.
        /// </summary>
        bool bHaveUserDetails = false;
        public bool m_bHaveUserDetails
        {
            set { bHaveUserDetails = value; }
            get { return bHaveUserDetails; }
        }

        /// <summary>
        /// Path of the last procedure loaded, kept so ReLoadIntecalFile can load it again after a
        /// run.
        /// </summary>
        string m_currentFile = null;

        /// <summary>
        /// Display strings for one TA command, filled by SetProcRangeDetails; the WithoutLimits
        /// variants hold the bare number without units.
        /// </summary>
        string m_InpLow;
        string m_InpLowWithoutLimits;
        string m_InpHigh;
        string m_OutpLow;
        string m_OutpLowWithoutLimits;
        string m_OutpHigh;

        /// <summary>
        /// Display strings and settings of the switch procedure, filled by SetupForSwitchTest from
        /// the TR, TS and TT commands.
        /// </summary>
        string m_ErrStr;
        string m_LinTypeStr;
        string m_inpUnits;
        string m_refUnits;
        string m_Tol;
        string m_TolAdjust;
        string m_SwLow;
        string m_SwHigh;
        string m_ActuateStr;
        string m_DeActuateStr;
        string m_DeadbandStr;
        string m_ActuateTolStr;
        string m_DeActuateTolStr;
        string m_ActuateTolAdjustStr;
        string m_DeActuateTolAdjustStr;
        string m_DeadbandTolStr;
        string m_TripDirection;
        string m_SwUnits;
        string m_SwInitStateStr;
        E_SWITCH_INITIAL_STATE m_InitState;
        int m_iRepeatCount;
        bool m_bTestReset;
        DocSwitchData.E_TEST_TYPE m_eTestType;

        /// <summary>
        /// Last TR, TS and TT commands found by SetupForSwitchTest; null when the procedure has
        /// none.
        /// </summary>
        DuciProcCmd m_TrCmd;
        DuciProcCmd m_TsCmd;
        DuciProcCmd m_TtCmd;

        /// <summary>
        /// Backing field of RemoteProcedure; when set, ExitDocView does extra menu clean-up and
        /// sends a test complete message.
        /// </summary>
        bool bRemoteProcedure = false;

        /// <summary>
        /// Builds one empty DocChanData per window slot and makes slot 0 the reference channel, so
        /// m_RefChannel is valid before any channel data has been read.
        /// </summary>
        public Documenting(Welvirix.UI.Forms.GFormCalibrator parentView, int numVisibleFuncs)
        {
            m_ParentView = parentView;
            m_ChanData = new DocChanData[numVisibleFuncs];

            for (int i = 0; i < m_ChanData.Length; i++)
            {
                m_ChanData[i] = new DocChanData();
                if (i == 0)
                {
                    m_ChanData[i].m_bRefChan = true;
                    m_RefChannel = i;
                }
            }
        }

        /// <summary>
        /// Lets the user pick a procedure file and loads it. Returns -1 when the selection is
        /// empty, which SelectTestProcFile returns when there are no files or the dialog is not
        /// confirmed.
        /// </summary>
        public int LoadIntecalFile()
        {
            string s = SelectTestProcFile();
            if (s.Length > 0)
                return LoadIntecalFile(s);
            return -1;
        }

        /// <summary>
        /// Loads a procedure file and sets the starting mode from its type. Returns -1 without
        /// changing any state when the file does not exist, otherwise 0.
        /// </summary>
        public int LoadIntecalFile(string filename)
        {
            if(!System.IO.File.Exists(filename))
            {
                return -1;
            }

            // Remembered before loading so ReLoadIntecalFile can repeat the load later.
            m_currentFile = filename;

            m_TestProc.Load(filename);

            int numTests;
            int numTestedChannels;
            // GetDwellTime also reports test and channel counts through its out values; only the
            // dwell time is kept here.
            m_TestPointDwellTime = m_TestProc.GetDwellTime(out numTests,out numTestedChannels);

            // The mode chosen here decides which start path and which exit branch are used later.
            if (m_TestProc.IsSwitchTest)
            {
                DocMode = E_DOC_MODE_TYPE.STARTING_SWITCH_PROC;
            }
            else
            {
                DocMode = E_DOC_MODE_TYPE.STARTING_PROC;
            }

            return 0;
        }

        /// <summary>
        /// Reloads the last procedure file after a run and rebuilds the TN and procedure menus from
        /// it. Menus are left alone when the reload fails, for example when the file has gone.
        /// </summary>
        public void ReLoadIntecalFile()
        {
            if (LoadIntecalFile(m_currentFile) >= 0)
            {
                DInstrument.DocFunction.SetupTNMenu();
                DInstrument.DocFunction.SetupProcMenu();
            }
        }

        /// <summary>
        /// Lists each non-null window as a point with X = function type and Y = IO type. Y stays 0
        /// for a null function. Null windows are skipped, so the array only holds one point per
        /// non-null window.
        /// </summary>
        public Point[] ReadCurrentfunctions()
        {
            List<Point> pts = new List<Point>();

            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();

            foreach (DisplayWindow w in wins)
            {
                if (w != null)
                {
                    int fnType = (int)w.Type;
                    int ioType = 0;
                    if (w.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                    {
                        ioType = (int)w.Direction;
                    }
                    pts.Add(new Point(fnType, ioType));
                }
            }

            return pts.ToArray();
        }

        /// <summary>
        /// For custom sensor functions, sets the display resolution from the sensor full scale: the
        /// integer digit count is (int)(log10(fs) + 1) and the resolution is 7 minus that count.
        /// For fs = 1000 the count is 4 and the resolution 3; for fs = 20 the count is 2 and the
        /// resolution 5.
        /// </summary>
        public void SetCustomProcSettings(int ch, double fs)
        {
            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();
            // A channel number past the window array is ignored.
            if (ch < wins.Length)
            {
                DisplayWindow w = wins[ch];
                if (w.Type >= E_FUNCTION_TYPE.FUNCTION_CUSTOM1 && w.Type <= E_FUNCTION_TYPE.FUNCTION_CUSTOM4)
                {
                    // Select resolution according to custom sensor fullscale 
                    int fs_range = (int)(Math.Log10(fs) + 1);
                    m_ParentView.SetFunctionResolution(ch, 7 - fs_range);
                }
            }
        }

        /// <summary>
        /// Rebuilds every m_ChanData entry from the current windows, picks the reference channel
        /// and then configures scaling for every slot. Returns how many channels are in use, which
        /// the caller can pass to CheckOkToStart.
        /// </summary>
        public int ReadCurrentChannelData()
        {
            List<Image> icons = new List<Image>();

            Image bmpBg = null;
            Image bmpMask = null;

            DocChanData dc;

            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();
            int cc = -1;
            int numVisibleChannels = 0;
            FunctionView fv;
            foreach (DisplayWindow dw in wins)
            {
                // cc is the slot index; numVisibleChannels separately numbers only the in-use
                // channels, so m_ChannelNum can differ from the slot index.
                cc++;
                // Windows beyond the number of slots are ignored.
                if (cc >= m_ChanData.GetLength(0))
                {
                    break;
                }
                dc = m_ChanData[cc];

                // Every slot is cleared first, so a window that has become null or empty since the
                // last read is marked unused.
                dc.Clear();
                dc.m_bInUse = false;
                if ((dw != null) && (dw.Type != E_FUNCTION_TYPE.FUNCTION_NULL))
                {
                    fv = dw.GetFunctionView();
                    if (fv != null)
                    {
                        dc.m_FuncView = fv;
                        dc.m_bInUse = true;
                        dc.m_ChannelNum = numVisibleChannels++;
                        dc.m_WindowId = fv.GetWindowId();
                        dc.m_eFunctionType = dw.Type;
                        dc.m_eIoType = dw.Direction;
                        dc.m_UnitStr = fv.GetUnitsString();
                        dc.m_CaptionText = fv.GetCaption();
                        dc.m_eUtilityType = fv.GetUtility();
                        dc.m_Description=fv.GetDescription();
                        // Fills m_NegFs and m_PosFs with the channel's full scale, which later
                        // bounds the scaling editors in GetScalingValues.
                        DLL.AmcGetChannelFullScale((int)dc.m_eFunctionType, (int)dc.m_eIoType, 0, ref dc.m_NegFs, ref dc.m_PosFs);
                        fv.GetChannelWindowIcon(ref bmpMask, ref bmpBg);

                        dc.m_DecimalPlaces = fv.GetChannelWindowDecimalPlaces();

                        // Only in-use channels add an icon, so the icon list follows the order of
                        // in-use channels.
                        icons.Add(bmpBg);
                    }
                }
                m_ChanData[cc] = dc;
            }
            // The reference must be chosen before the scaling loop, because each channel's input
            // range is taken from the reference channel's full scale.
            int initialRefCh=ChooseInitialRefChannel();
            SetRefChannel(initialRefCh, true);
                            
            m_DocWindow.SetChannelIcons(icons);
            
            double posFs=0, negFs=0, posInpFs=0, negInpFs=0;
            E_DOC_CALC_TYPE calcType;
            E_DOC_LIN_TYPE linType;
            double tol=0;

            // Runs over every slot, used or not. Saved analysis data for the function type and
            // window id overrides the full scale values; without it, mA channels default to 4 to
            // 20, other types keep their own full scale, and the error is 0.1 as a percentage of
            // span.
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                dc = m_ChanData[i];

                posInpFs = m_ChanData[m_RefChannel].m_PosFs;
                negInpFs = m_ChanData[m_RefChannel].m_NegFs;
                posFs = dc.m_PosFs;
                negFs = dc.m_NegFs;
                calcType = dc.m_CalcType;
                linType = dc.m_LinType;
                tol = dc.m_Tolerance;

                if (!NorleVel.Program.Instrument.UserFunction.GetAnalysisData(dc.m_eFunctionType.ToString(), dc.m_WindowId, ref posFs, ref negFs, ref posInpFs, ref negInpFs, ref calcType, ref linType, ref tol))
                {
                    GetDefaultData(dc.m_eFunctionType, ref posFs, ref negFs);
                    calcType = E_DOC_CALC_TYPE.PERCENT_SPAN;
                    linType = E_DOC_LIN_TYPE.LINEAR;
                    tol = 0.1;
                }

                dc.Configure(negFs, posFs, negInpFs, posInpFs, calcType, linType, tol);
            }

            return numVisibleChannels;
        }

        /// <summary>
        /// Gives mA and 24 V loop mA functions a range of 4 to 20; any other function keeps the
        /// values passed in.
        /// </summary>
        void GetDefaultData(E_FUNCTION_TYPE e_FUNCTION_TYPE, ref double posFs, ref double negFs)
        {
            if (e_FUNCTION_TYPE == E_FUNCTION_TYPE.FUNCTION_MA || e_FUNCTION_TYPE==E_FUNCTION_TYPE.FUNCTION_MA_24V)
            {
                negFs = 4;
                posFs = 20;
            }
        }

        /// <summary>
        /// Picks the first P1 or IDOS window as reference, else the first window that is neither
        /// null nor invalid, else slot 0. With windows [mA, P1, null] the P1 slot 1 is returned
        /// even though slot 0 is valid.
        /// </summary>
        int ChooseInitialRefChannel()
        {
            int idxP1 = -1;
            int idxNonP1 = -1;

            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();
            int cc = -1;
            foreach (DisplayWindow dw in wins)
            {
                cc++;
                if ((dw != null) && (dw.Type != E_FUNCTION_TYPE.FUNCTION_NULL) && (dw.Type != E_FUNCTION_TYPE.FUNCTION_INVALID))
                {
                    if (idxP1 < 0)
                    {
                        if ((dw.Type == E_FUNCTION_TYPE.FUNCTION_P1) || (dw.Type == E_FUNCTION_TYPE.FUNCTION_IDOS))
                        {
                            idxP1 = cc;
                        }
                    }
                    if (idxNonP1 < 0)
                    {
                        idxNonP1 = cc;
                    }
                }
            }

            if (idxP1 >= 0)
            {
                return idxP1;
            }

            if (idxNonP1 >= 0)
            {
                return idxNonP1;
            }

            return 0;
        }

        internal void ReturnToDocMenu()
        {
            ReturnToDocMenu(false);
        }

        /// <summary>
        /// Pushes the documentation summary menu onto the top of the navigation stack.
        /// </summary>
        internal void ReturnToDocMenu(bool bShowresult)
        {
            Program.navigationAddToTop(E_MENU_ID.DOC_SUMMARY);
        }

        /// <summary>
        /// Pushes the post-calibration overview menu onto the navigation stack after a run has
        /// finished.
        /// </summary>
        internal void GotoPostCalMenu(bool bShowresult)
        {
            Program.navigationAddToTop(E_MENU_ID.DOC_PROC_OVERVIEW5);
        }

        /// <summary>
        /// Tears the documenting view down and returns the instrument to normal operation. Any
        /// error logging that is active is ended first.
        /// </summary>
        internal void ExitDocView()
        {
            if (DInstrument.LogFunction != null)
            {
                if ((DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_PERIODIC)
                    || (DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_KEYPRESS))
                {
                    DInstrument.LogFunction.ExitLogging();
                }
            }

            m_ParentView.EnableChannelButtons();
            // Handlers are removed before the window is destroyed, so readings and ramp
            // completions stop reaching the documenting code.
            m_ParentView.AutomationDoneEv -= DInstrument.DocFunction.RampComplete;
            m_ParentView.ViewUpdateEv -= DInstrument.DocFunction.ReadingUpdated;
            m_DocWindow.Destroy();

            m_ParentView.CreateDocWindow(false);

            // Normal mode allows function changes again, as decided in SetOperatingMode.
            SetOperatingMode(E_OPERATION_MODE.NORMAL);

            Welvirix.MenuDelegates.MD.RestoreMenus();
            StopAutomation();

            // A procedure started remotely also gets its menus cleaned, the form hidden and a test
            // complete message sent.
            if (RemoteProcedure)
            {
                RemoteProcedure = false;
                Welvirix.MenuDelegates.MD.CleanUpMenuAfterFieldCalProc();

                m_ParentView.HideAll();
                Welvirix.UI.Forms.GFormMessages.SendTestCompleteMessage();
	
            }
            // Undoes the AmcSetOperatingMode(1) call made in StartDocumenting.
            DLL.AmcSetOperatingMode(0);
        }

        /// <summary>
        /// Clears the switch test, returns to the starting switch state and stops the ramp. Only
        /// the first in-use channel is looked at; the ramp is stopped only when that channel is a
        /// source.
        /// </summary>
        void QuitDocSwitchTest()
        {
            ResetSwitchProc();
            DocMode = E_DOC_MODE_TYPE.STARTING_SWITCH_PROC;
            m_DocWindow.ChangeProcButton(DocMode);
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                if (m_ChanData[i].m_bInUse)
                {
                    if (m_ChanData[i].m_eIoType != E_IO_TYPE.IO_SOURCE) break;
                    SourceFunctionView sv = (SourceFunctionView)m_ChanData[i].m_FuncView;
                    sv.StopRamp();
                    break;
                }
            }
        }

        /// <summary>
        /// Leaves the view and reloads the procedure file, so the next run starts from the file as
        /// stored.
        /// </summary>
        void QuitDocProc()
        {
            ExitDocView();
            ReLoadIntecalFile();
        }

        /// <summary>
        /// Leaves any running step and picks the exit that fits the mode: analysis fully exits and
        /// rebuilds menus and dashboard; switch tests are reset but stay loaded; proportional
        /// procedures exit and reload the file; every path except analysis ends at the summary
        /// menu.
        /// </summary>
        void DoProcExit()
        {
            m_ParentView.RemoveHold();
            DisableDwell();
            // The operating mode is reset here as well as in ExitDocView, because the switch test
            // branch does not call ExitDocView.
            DLL.AmcSetOperatingMode(0);
            switch (DocMode)
            {
                case E_DOC_MODE_TYPE.ANALYSIS:
                    ExitDocView();
                    Menus.Reload();
                    Program.RegenerateDashboard();
                    break;
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                    QuitDocSwitchTest();
                    ReturnToDocMenu();
                    break;
                case E_DOC_MODE_TYPE.STARTING_PROC:
                case E_DOC_MODE_TYPE.RUNNING_PROC:
                case E_DOC_MODE_TYPE.FINISHED_PROC:
                case E_DOC_MODE_TYPE.ADJUST_PROC:
                    QuitDocProc();
                    ReturnToDocMenu();
                    break;

                default:
                    ReturnToDocMenu();
                    break;
            }
        }

        /// <summary>
        /// Shrinks the documenting window and shows the function windows again. Does nothing while
        /// a switch ramp is running.
        /// </summary>
        internal void DocMinimise()
        {
            if (m_bRampInProgress)
            {
                return;
            }
            
            m_DocWindow.setExpanded(false);
            m_ParentView.ShowWindows();
        }

        /// <summary>
        /// Exit button handler. Analysis asks first; starting or adjusting states exit at once;
        /// running and finished states ask whether to discard data. Any other mode does nothing.
        /// </summary>
        internal void CheckExitDocView()
        {
            switch (m_DocMode)
            {
                case E_DOC_MODE_TYPE.ANALYSIS:
                    ConfirmExit();
                    break;
                case E_DOC_MODE_TYPE.STARTING_PROC:
                case E_DOC_MODE_TYPE.ADJUST_PROC:
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                    DoProcExit();
                    break;

                case E_DOC_MODE_TYPE.RUNNING_PROC:
                case E_DOC_MODE_TYPE.FINISHED_PROC:
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    ConfirmExitWithoutSave();
                    break;
            }
        }

        /// <summary>
        /// Home button handler: after confirmation the view is closed and the whole navigation
        /// stack is cleared.
        /// </summary>
        internal void CheckExitHomeDocView()
        {
            if (Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_DOCUMENTING",
                "ID_EXIT_PROCEDURE",
                Welvirix.UI.Forms.GMessageBoxButtons.YesNo,
                Welvirix.UI.Forms.GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                DInstrument.DocFunction.ExitDocView();
                Program.navigationRemoveAll();
            }
        }

        void ConfirmExit()
        {
            if (Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_DOCUMENTING",
                            "ID_DOC_CONFIRM_EXIT",
                            Welvirix.UI.Forms.GMessageBoxButtons.YesNo,
                            Welvirix.UI.Forms.GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                DoProcExit();
            }
        }

        void ConfirmExitWithoutSave()
        {
            if (Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_DOC_CONFIRM_EXIT",
                "ID_DOC_DISCARD_DATA",
                Welvirix.UI.Forms.GMessageBoxButtons.YesNo,
                Welvirix.UI.Forms.GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                DoProcExit();
            }
        }

        /// <summary>
        /// Reads the current reading of every channel into m_ChanData and rebuilds the list of
        /// calibration standard sensors from the measure channels that report a non-zero sensor
        /// serial number.
        /// </summary>
        void GetSensorReadings()
        {
            DocChanData dc;

            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();
            int cc = -1;
            General.SYSTEMTIME calDate = new General.SYSTEMTIME();
            // The list is cleared first so each call rebuilds it rather than adding to earlier
            // entries.
            m_TestProc.m_CalStdSensorList.Clear();

            foreach (DisplayWindow dw in wins)
            {
                cc++;
                // Returns, not breaks, when there are more windows than slots, so later windows
                // are not read.
                if (cc >= m_ChanData.GetLength(0))
                {
                    return;
                }
                dc = m_ChanData[cc];

                if ((dw != null) && (dw.Type != E_FUNCTION_TYPE.FUNCTION_NULL))
                {
                    FunctionView fv = dw.GetFunctionView();
                    if (fv != null)
                    {
                        dc.m_LastRdg = fv.GetMainReading();
                        if (dc.m_bRefChan)
                        {
                            m_RefValue = dc.m_LastRdg;
                        }
                        m_ChanData[cc] = dc;

                        if (dw.Direction == E_IO_TYPE.IO_MEASURE)
                        {
                            MeasureFunctionData dataCntrl = (MeasureFunctionData)fv.GetFunctionData();
                            if (dataCntrl != null)
                            {
                                long serialNo = dataCntrl.GetSensorSerialNo(); 
                                if (serialNo != 0)
                                {
                                    string sensor = "";
                                    string brandType = "";
                                    ushort type = 0;

                                    CalStdInfo calInfo = new CalStdInfo();
                                    calInfo.SerialNo = serialNo.ToString();
                                    // The calibration date is left at its default when the call
                                    // returns non-zero.
                                    if (DLL.AmcGetSensorCalDate((int)dw.Type, 0, 0, ref calDate) == 0)
                                    {
                                        calInfo.CalDate = General.ConvertToDateTime(calDate);
                                    }
                                    DLL.AmcGetSensorType((int)dw.Type, ref type);
                                    calInfo.iType = type;
                                    bool offsetState = dataCntrl.GetOffsetState();
                                    // With the offset on, code 1 is recorded as 4 and code 6 as 7,
                                    // which in SensorTypeArray moves from the ABS entry to the SG
                                    // entry and from TERPS_ABS to TERPS_SG.
                                    if (offsetState == true)
                                    {
                                        if (type == 1)
                                            type = 4;
                                        else if (type == 6)
                                            type = 7;
                                    }
                                    calInfo.ModuleType = SensorTypeArray[type];
                                    if (DLL.AmcGetSensorBrandPositiveFullScale((int)dw.Type, DLL.CharString) == 0)
                                    {
                                        sensor = DLL.CharString.ToString();
                                    }
                                    DLL.AmcGetSensorBrandUnits((int)dw.Type, DLL.CharString);
                                    if (DLL.AmcGetSensorBrandType((int)dw.Type, DLL.CharString) == 0)
                                    {
                                        brandType = DLL.CharString.ToString();
                                    }
                                    // Index of the channel's unit string in m_ValidPressUnits,
                                    // used as the target unit for conversion; it stays 1 when the
                                    // unit is not in the list.
                                    int tmPressureUnits = 1;
                                    string inc_inp_str = m_ChanData[cc].m_UnitStr;
                                    double sensor_cal_range=0;
                                    for (int jj = 0; jj < m_TestProc.m_ValidPressUnits.Length; jj++)
                                    {
                                        string valid_units = m_TestProc.m_ValidPressUnits[jj];
                                        if (valid_units == inc_inp_str)
                                        {
                                            tmPressureUnits = jj;
                                            break;
                                        }
                                    }
                                    double calValueInTurpUnits = 0;
                                    // A full scale string that does not parse leaves the range at
                                    // 0.
                                    try
                                    {
                                        sensor_cal_range = double.Parse(sensor);
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    // Codes other than 6 and 7 are scaled by 1000 before
                                    // conversion, so a parsed value of 7 becomes 7000 for codes 1
                                    // to 4.
                                    if ((type != 7) && (type != 6))
                                    {
                                        sensor_cal_range *= 1000.0;
                                        
                                    }
                                    // Converts from unit index 0 into the channel's unit index.
                                    DLL.BaseToUserUnits(0, tmPressureUnits, sensor_cal_range, ref calValueInTurpUnits);
                                    string sensor_cal_range_str = calValueInTurpUnits.ToString();

                                    // Stored as "converted range,units,brand type", while
                                    // mbarRange keeps the raw full scale string.
                                    calInfo.ModuleRange = sensor_cal_range_str + "," + inc_inp_str + "," + brandType;
                                    calInfo.mbarRange = sensor;

                                    m_TestProc.m_CalStdSensorList.Add(calInfo);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for switch tests. Otherwise at least one in-use reference channel and one
        /// in-use non-reference channel are needed.
        /// </summary>
        bool CheckReadyToStart(E_DOC_MODE_TYPE mode, int refCh)
        {
            bool found_ref = false;
            bool found_input = false;

            if (m_TestProc.IsSwitchTest)
            {
                return true;
            }
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                if (m_ChanData[i].m_bInUse)
                {
                    if (m_ChanData[i].m_bRefChan)
                    {
                        found_ref = true;
                    }
                    else
                    {
                        found_input = true;
                    }
                }
            }

            if ((!found_ref) || (!found_input))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enters documenting or analysis mode for the loaded setup. Shows an error and returns
        /// false when CheckReadyToStart fails; otherwise prepares menus, mode, sensor data and the
        /// window and hooks reading and ramp events.
        /// </summary>
        internal bool StartDocumenting(E_DOC_MODE_TYPE mode, int refCh)
        {
            bool isFound;
            if (!CheckReadyToStart(mode, refCh))
            {
                Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_CRITICAL_ERROR",
                            "ID_DOC_SETUP_ERROR",
                            Welvirix.UI.Forms.GMessageBoxButtons.OK,
                            Welvirix.UI.Forms.GMessageBoxIcon.Error);
                return false;
            }

            Welvirix.MenuDelegates.MD.ModifyMenusForDoc();
            Welvirix.MenuDelegates.MD.ClearComments();
            // Comments and remarks from an earlier run are cleared before the new run begins.
            m_TestProc.ClearRemarks();

            DocMode = mode;
            E_OPERATION_MODE newMode;
            if (mode == E_DOC_MODE_TYPE.ANALYSIS)
            {
                newMode = E_OPERATION_MODE.ANALYSIS;
            }
            else
            {
                newMode = E_OPERATION_MODE.DOCUMENTING;
            }
            SetOperatingMode(newMode);
            // Paired with AmcSetOperatingMode(0) on every exit path.
            DLL.AmcSetOperatingMode(1);

            /* Get sensor readings */
            GetSensorReadings();

            // Caption format follows the reference channel's decimal places, for example a set
            // point of 5 shown as 5.000 when the format is "0.000".
            m_CaptionFmtStr = GetRefFormatStr();
            // Wires the window's buttons to this object's menu, exit and minimise handlers.
            m_DocWindow.ReturnToMenuFunction = ReturnToDocMenu;
            m_DocWindow.ExitFunction = CheckExitDocView;
            m_DocWindow.DocMinimiseFunction = DocMinimise;

            m_ParentView.CreateDocWindow(true);
            m_DocWindow.SetMode(mode, m_ChanData[refCh].m_ChannelNum, false);
            // Analysis and reference data are sent to the window only when a TA command has chosen
            // an analysis channel; isFound is true only for the OBSERVED2 function.
            if (m_AnalysisChannel >= 0 && m_AnalysisChannel < m_ChanData.Length)
            {
                if (m_ChanData[m_AnalysisChannel].m_eFunctionType.Equals(E_FUNCTION_TYPE.FUNCTION_OBSERVED2))
                {
                    isFound = true;
                }
                else
                {
                    isFound = false;
                }
                m_DocWindow.SetAnalysisWinId(m_AnalysisChannel, m_ChanData[m_AnalysisChannel].m_eIoType, m_ChanData[m_AnalysisChannel].m_NegFs, m_ChanData[m_AnalysisChannel].m_PosFs, isFound);
                m_DocWindow.SetReference(m_ChanData[refCh].m_eIoType, refCh, m_ChanData[refCh].m_NegFs, m_ChanData[refCh].m_PosFs);
            }

            // Proportional procedures also tell the form which slots form the reference and test
            // pair.
            if ((mode == E_DOC_MODE_TYPE.STARTING_PROC) || (mode == E_DOC_MODE_TYPE.RUNNING_PROC))
            {
                if (m_AnalysisChannel >= 0 && m_AnalysisChannel < m_ChanData.Length)
                {
                    m_ParentView.SetupForProportionalTest(refCh, m_ChanData[refCh].m_eIoType,
                        m_AnalysisChannel, m_ChanData[m_AnalysisChannel].m_eIoType);
                }
            }

            DocChannelWindow dcw = ((DocChannelWindow)m_DocWindow.GetChannelWindow());
            string strCalcSpan = DInstrument.Translate("ID_DOC_CALC_SPAN");
            string strCalcRdg = DInstrument.Translate("ID_DOC_CALC_RDG");
            string strChanTypeRef = DInstrument.Translate("ID_DOC_CHAN_TYPE_REF");

            dcw.SetTranslations(strCalcSpan, strCalcRdg, strChanTypeRef);
            dcw.ResizeDelegate += OnChanWinResize;

            m_ParentView.CreateDocWindow(true);
            m_ParentView.ShowDocWindow();

            // Handlers are removed before being added, so a repeated start does not subscribe
            // twice.
            m_ParentView.ViewUpdateEv -= DInstrument.DocFunction.ReadingUpdated;
            m_ParentView.AutomationDoneEv -= DInstrument.DocFunction.RampComplete;
            m_ParentView.ViewUpdateEv += DInstrument.DocFunction.ReadingUpdated;
            m_ParentView.AutomationDoneEv += DInstrument.DocFunction.RampComplete;

            return true;
        }

        /// <summary>
        /// Stores the mode and blocks function changes while documenting, analysing or error
        /// logging; every other mode allows them again.
        /// </summary>
        void SetOperatingMode(E_OPERATION_MODE eOpMode)
        {
            DInstrument.OperatingMode = eOpMode;

            switch (eOpMode)
            {
                case E_OPERATION_MODE.DOCUMENTING:
                case E_OPERATION_MODE.ANALYSIS:
                case E_OPERATION_MODE.ERROR_LOG_KEYPRESS:
                case E_OPERATION_MODE.ERROR_LOG_PERIODIC:
                    NorleVel.Program.formCalibrator.AllowFunctionChange(Welvirix.UI.Forms.GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Documenting, false);
                    break;

                default:
                    NorleVel.Program.formCalibrator.AllowFunctionChange(Welvirix.UI.Forms.GFormCalibrator.E_PREVENT_FUNCTION_CHANGE.Documenting, true);
                    break;
            }
        }

        /// <summary>
        /// Resize handler of the channel window: lays out the icons for the new size, then sets
        /// them again for each in-use channel.
        /// </summary>
        void OnChanWinResize(bool bMaximising)
        {
            DocChannelWindow dc = (DocChannelWindow)m_DocWindow.GetChannelWindow();

            dc.ConfigureChannelIcons(bMaximising);

            foreach (DocChanData d in m_ChanData)
            {
                if (d.m_bInUse)
                {
                    dc.SetChannelIcons(d);
                }
            }
        }

        /// <summary>
        /// Builds one process icon per in-use channel in slot order: the calibration standard icon
        /// for the reference, otherwise a linear or root icon from its linearity type.
        /// </summary>
        void SetChannelTypeIcons()
        {
            List<Image> icons = new List<Image>();

            foreach (DocChanData d in m_ChanData)
            {
                if (d.m_bInUse)
                {
                    if (d.m_bRefChan)
                    {
                        icons.Add(ListIcons.GetDocCalStd());
                    }
                    else
                    {
                        if (d.m_LinType == E_DOC_LIN_TYPE.LINEAR)
                        {
                            icons.Add(ListIcons.GetDocLinear());
                        }
                        else
                        {
                            icons.Add(ListIcons.GetDocRoot());
                        }
                    }
                }
            }
            m_DocWindow.SetProcessIcons(icons);
        }

        /// <summary>
        /// True when the visible channel count is within MIN_DOC_CHANNELS and MAX_DOC_CHANNELS: 1
        /// fails, 2 to 4 pass, 5 fails.
        /// </summary>
        internal bool CheckOkToStart(int numChannelsVisible)
        {
            if ((numChannelsVisible < MIN_DOC_CHANNELS) || (numChannelsVisible > MAX_DOC_CHANNELS))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Binds each in-use input channel to the result record at its m_TaIndex and copies into
        /// that record the input and reference units, ranges, decimal places, tolerances and
        /// calculation types that CreateDataSeries uses later.
        /// </summary>
        void SetupChannelResultRef()
        {
            int cc = 0;
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                if ((m_ChanData[i].m_bInUse) && (!m_ChanData[i].m_bRefChan))
                {
                    // Ends the loop once the running index has reached the number of result
                    // records.
                    if (cc >= m_TestProc.m_Results.Count)
                    {
                        return;
                    }
                    cc = m_ChanData[i].m_TaIndex;
                    m_ChanData[i].m_rTestResults = m_TestProc.m_Results[cc];
                    m_TestProc.m_Results[cc].m_bInUse = true;
                    m_TestProc.m_Results[cc].m_ChannelNum = m_ChanData[i].m_WindowId;
                    m_TestProc.m_Results[cc].m_ChannelLine = m_ChanData[i].m_CmdLine;

                    m_TestProc.m_Results[cc].m_InputUnits = m_ChanData[i].m_UnitStr;
                    m_TestProc.m_Results[cc].m_InputPosFs = m_ChanData[i].ScalingInputHigh;
                    m_TestProc.m_Results[cc].m_InputNegFs = m_ChanData[i].ScalingInputLow;
                    m_TestProc.m_Results[cc].InpNumDp = m_ChanData[i].m_DecimalPlaces;

                    // Reading units and decimals come from the reference channel, while the
                    // reference range comes from the input channel's own scaling.
                    m_TestProc.m_Results[cc].m_ReadingUnits = m_ChanData[m_RefChannel].m_UnitStr;
                    m_TestProc.m_Results[cc].m_RefPosFs = m_ChanData[i].ScalingReferenceHigh;
                    m_TestProc.m_Results[cc].m_RefNegFs = m_ChanData[i].ScalingReferenceLow;
                    m_TestProc.m_Results[cc].RefNumDp = m_ChanData[m_RefChannel].m_DecimalPlaces;

                    // The error band is symmetric: a tolerance of 0.5 gives limits of +0.5 and
                    // -0.5.
                    m_TestProc.m_Results[cc].m_ErrPos = m_ChanData[i].m_Tolerance;
                    m_TestProc.m_Results[cc].m_AdjustTol = m_ChanData[i].m_ToleranceAdjust;
                    m_TestProc.m_Results[cc].m_ErrNeg = -m_ChanData[i].m_Tolerance;
                    m_TestProc.m_Results[cc].ErrNumDp = StringFormatter.CalcNumDp(m_ChanData[i].m_Tolerance) + 2;

                    m_TestProc.m_Results[cc].m_CalcType = m_ChanData[i].m_CalcType;
                    m_TestProc.m_Results[cc].m_LinType = m_ChanData[i].m_LinType;
                    cc++;
                }
            }
        }

        /// <summary>
        /// Starts analysis mode on the current reference channel, clears the log button handler so
        /// it has no action, and sets the analysis caption.
        /// </summary>
        internal bool StartAnalysisMode()
        {
            if(StartDocumenting(E_DOC_MODE_TYPE.ANALYSIS, m_RefChannel))
            {
                m_DocWindow.LogDel = null;
                m_DocWindow.SetCaption(DInstrument.Translate("ID_ANALYSIS"));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reading event for one channel area. Closed-loop channels take the secondary field and
        /// others the main field; any other field is ignored. In analysis and proportional run or
        /// adjust modes it updates readings, reference checks and errors; in switch modes it moves
        /// the switch test on.
        /// </summary>
        public void ReadingUpdated(double dReading, int iArea, int iChannelIndex, E_CHANNEL_STATE eChannelState)
        {
            // Areas outside the slot array or with a null function are ignored.
            if (!ChkChannelValid(iArea))
            {
                return;
            }
            DocChanData dc = m_ChanData[iArea];

            bool bUpdate = false;
            switch ((E_DISPLAY_WINDOW_FIELD)iChannelIndex)
            {
                case E_DISPLAY_WINDOW_FIELD.DWF_MAIN:
                    bUpdate = !dc.m_bClosedLoop;
                    break;
                case E_DISPLAY_WINDOW_FIELD.DWF_SECONDARY:
                    bUpdate = dc.m_bClosedLoop;
                    break;
            }

            if (!bUpdate)
            {
                return;
            }

            switch (DocMode)
            {
                case E_DOC_MODE_TYPE.ANALYSIS:
                case E_DOC_MODE_TYPE.RUNNING_PROC:
                case E_DOC_MODE_TYPE.ADJUST_PROC:
                    dc.m_LastRdg = dReading;
                    dc.SetChannelState(eChannelState);
                    // Out-of-range readings are recorded through OutOfRangeReading and never
                    // replace m_RefValue.
                    if (eChannelState == E_CHANNEL_STATE.CHANNEL_INRANGE)
                    {
                        if (dc.m_bRefChan)
                        {
                            // A new reference value rechecks the reference against the current set
                            // point and, for a measured reference, refreshes every output.
                            m_RefValue = dReading;
                            dc.CheckRef(m_RefValue, m_CurrTestPt.m_SetPoint);
                            if (dc.m_eIoType == E_IO_TYPE.IO_MEASURE)
                            {
                                m_ParentView.RefreshAllOutputs();
                            }
                            
                            // During a run the input under test is recalculated on each reference
                            // change, so its error follows the reference even when the input
                            // itself has not changed.
                            if (DocMode == E_DOC_MODE_TYPE.RUNNING_PROC && m_AnalysisChannel >= 0 && m_AnalysisChannel < m_ChanData.Length)
                            {
                                DocChanData secChan = m_ChanData[m_AnalysisChannel];
                                if (secChan != null)
                                {
                                    secChan.CalcErrors(m_RefValue);
                                    m_DocWindow.UpdateView(ref secChan, DocMode);
                                }
                            }

                        }
                        else
                        {
                            // Input channels compute errors only for the analysis channel, or for
                            // every input in analysis mode.
                            if (iArea == m_AnalysisChannel || DocMode == E_DOC_MODE_TYPE.ANALYSIS)
                            {
                                dc.CalcErrors(m_RefValue);
                            }
                        }
                    }
                    else
                    {
                        dc.OutOfRangeReading(dReading);
                    }
                    break;
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    // SwitchTests returning true ends the test: results are processed and the
                    // button changes to the finished state.
                    if (dc.SwitchTests())
                    {
                        DocMode = E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC;
                        ProcessResults(DocMode);
                        m_DocWindow.ChangeProcButton(DocMode);
                    }
                    else
                    {
                        DocChannelWindow cw = (DocChannelWindow)m_DocWindow.GetChannelWindow();
                        // In manual ramp mode, re-arming between repeat cycles is counted off
                        // reading updates through CheckManualRamp.
                        if (!cw.IsAutoRampMode())
                        {
                            DInstrument.DocFunction.CheckManualRamp();
                        }
                        dc.m_LastRdg = dReading;
                        if ((eChannelState == E_CHANNEL_STATE.CHANNEL_INRANGE) && (dc.m_bRefChan))
                        {
                            m_RefValue = dReading;
                        }
                    }
                    break;
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    break;

                default:
                    break;
            }
            // The window is refreshed in analysis mode and for the reference and test channels;
            // other channels update their data only.
            if ((DocMode == E_DOC_MODE_TYPE.ANALYSIS) || (iArea == m_RefChannel) || (iArea == m_AnalysisChannel))
            {
                m_DocWindow.UpdateView(ref dc, DocMode);
            }
        }

        /// <summary>
        /// Makes test point pt the current point. A TEST_POINT is applied; any other point type is
        /// passed to DisplayTestMessage with its message.
        /// </summary>
        void SetNextTestPoint(int pt,bool bSetCaption)
        {
            m_CurrTestPt = m_TestProc.m_TestPoints[pt];

            if (m_CurrTestPt.m_PointType == E_DOC_TEST_POINT_TYPE.TEST_POINT)
            {
                ApplyTestPoint(m_CurrTestPt.m_SetPoint, m_CurrTestPt.m_Tolerance, bSetCaption);
            }
            else
            {
                DisplayTestMessage(m_CurrTestPt.m_TestMessage);
            }
        }

        /// <summary>
        /// Applies a test point to the reference channel. Its tolerance becomes the reference
        /// tolerance, which is also saved, and a source reference is driven to the value at once.
        /// </summary>
        void ApplyTestPoint(double val, double tol, bool bSetCaption)
        {
            if (!ChkChannelValid(m_RefChannel))
            {
                return;
            }

            SetTolerance(m_RefChannel, tol);
            if (ChkChannelIsSource(m_RefChannel))
            {
                int wid = m_ChanData[m_RefChannel].m_WindowId;
                int iRes = DLL.AmcSetOutput(wid, 0, val);
                E_CHANNEL_STATE eChStat = (E_CHANNEL_STATE)iRes;

                // When the output is not in range, the reference check and view are refreshed now,
                // because no in-range reading will arrive to do it.
                if (eChStat != E_CHANNEL_STATE.CHANNEL_INRANGE)
                {
                    m_ChanData[m_RefChannel].CheckRef(m_RefValue, val);
                    m_DocWindow.UpdateView(ref m_ChanData[m_RefChannel], DocMode);
                }
            }

            string msg;
            // The caption says "applying" when a source reference with dwell sets the value
            // itself, and "go to" when the user must reach the value; the value uses
            // m_CaptionFmtStr.
            if (ChkChannelIsSource(m_RefChannel) && (m_TestPointDwellTime > 0.0M))
            {
                msg = DInstrument.Translate("ID_APPLYING")+" " + val.ToString(m_CaptionFmtStr);
            }
            else
            {
                msg = DInstrument.Translate("ID_GO_TO") + " " + val.ToString(m_CaptionFmtStr);
            }

            if (bSetCaption)
            {
                m_DocWindow.SetCaption(msg);
            }

            m_ParentView.RefreshAllObserved();
        }

        void DisplayTestMessage(string msg)
        {
        }

        /// <summary>
        /// Starts a procedure run after StartDocumenting succeeds. It stamps date, time, serial
        /// number, calibration dates, id and model strings, then sets up either the switch test or
        /// the first test point.
        /// </summary>
        void StartTestProcedure(E_DOC_MODE_TYPE type)
        {
            if (!StartDocumenting(type, m_RefChannel))
                return;

            string sDate = null, sTime = null;
            GetDateTime(ref sDate, ref sTime);
            m_TestProc.SetCalDateTime(sDate, sTime);
            m_TestProc.SetSerial(Program.Instrument.GetSerialNumber().ToString());
            General.SYSTEMTIME sys_time;
            sys_time = new General.SYSTEMTIME();
            General.SYSTEMTIME next_cal;
            next_cal = new General.SYSTEMTIME();
            Program.Instrument.GetLastCalDate(ref sys_time);
            Program.Instrument.GetNextCalDate(ref next_cal);
            m_TestProc.SetCalDate(General.ConvertToDateTime(sys_time));
            m_TestProc.SetDueDate(General.ConvertToDateTime(next_cal));
            m_TestProc.SetIdStr(Welvirix.MenuDelegates.MD.GetApplicationVersioNo());
            string channel_one_sensor_value = "";
            string range_string = "";
            E_FUNCTION_TYPE Pfn = E_FUNCTION_TYPE.FUNCTION_P1;

            DLL.AmcGetSensorBrandPositiveFullScale((int)Pfn, DLL.CharString);
            channel_one_sensor_value = DLL.CharString.ToString();
            // The model suffix comes from an exact string match on the P1 sensor's full scale; any
            // other value adds no suffix.
            if (channel_one_sensor_value == "1000")
            {
                range_string = "-05G";
            }
            else if (channel_one_sensor_value == "2000")
            {
                range_string = "-07G";
            }
            else if (channel_one_sensor_value == "7000")
            {
                range_string = "-10G";
            }
            else if (channel_one_sensor_value == "10000")
            {
                range_string = "-11G";
            }
            else if (channel_one_sensor_value == "20000")
            {
                range_string = "-13G";
            }
            else
            {
                range_string = "";
            }
            m_TestProc.SetModelStr(
                DInstrument.GetCheckedBrandString("ID_RI_RESPONSE") + range_string);
            bool isAutomatic = false;
            // Switch tests start from a cleared state. A source channel gets the automatic ramp as
            // its log handler, any other channel the manual one.
            if (m_TestProc.IsSwitchTest)
            {
                m_bRampInProgress = false;
                ResetSwitchProc();
                if (ChkChannelIsSource(m_SwitchTestChannel))
                {
                    m_DocWindow.LogDel = StartRampDel;
                    isAutomatic = true;
                }
                else
                {
                    m_DocWindow.LogDel = StartManualDel;
                }
                string caption = DInstrument.Translate("ID_RAMP") + GetRampStr(m_SwitchTestChannel);
                m_DocWindow.SetCaption(caption, true);
                m_DocWindow.SetMode(type, m_ChanData[m_SwitchTestChannel].m_ChannelNum, isAutomatic);
            }
            else if (m_TestProc.m_TestPoints.Count > 0)
            {
                m_DocWindow.LogDel = LogNowDelegate;
                // Results are cleared and rebound before the first point so stored points go to
                // fresh records.
                m_TestProc.ClearResults();
                SetupChannelResultRef();
                m_CurrTestPointIndex = 0;
                // With dwell, the first point is applied without a caption and the window shows
                // "ready to start"; the dwell begins on the first log press.
                if (ChkChannelIsSource(m_RefChannel) && (m_TestPointDwellTime > 0.0M))
                {
                    SetNextTestPoint(m_CurrTestPointIndex,false);
                    m_DocWindow.SetCaption(DInstrument.Translate("ID_READY_TO_START"));
                }
                else
                {
                    SetNextTestPoint(m_CurrTestPointIndex,true);
                }
                m_DocWindow.SetMode(type, m_ChanData[m_RefChannel].m_ChannelNum, isAutomatic);
            }
        }

        /// <summary>
        /// Matches window 0's function to the loop power settings before a procedure runs, then
        /// stores the reference and analysis slots in the procedure and shows the documenting
        /// window. Window 0 must exist.
        /// </summary>
        internal void ApplyLoopPowerSettings()
        {
            bool updated = false;

            /* Set Channel 1 to required settings */
            int ch1volts = Program.Instrument.UserFunction.GetCH1VoltsSourceSelection();
            bool fn_change = false;
            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();

            // The volts source selection picks plain, 10 V or 24 V variants of the volts and mV
            // measure functions.
            if (ch1volts == 2)    // 24 V
            {
                if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS_10V)
                {
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_VOLTS_24V, E_IO_TYPE.IO_MEASURE, false);
                    updated = true;
                }
                else if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MV || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MV_10V)
                {
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_MV_24V, E_IO_TYPE.IO_MEASURE, false);
                    updated = true;
                }
            }
            else if (ch1volts == 1)    // 10 V
            {
                if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS_24V)
                {
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_VOLTS_10V, E_IO_TYPE.IO_MEASURE, false);
                    fn_change = true;
                }
                else if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MV || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MV_24V)
                {
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_MV_10V, E_IO_TYPE.IO_MEASURE, false);
                    fn_change = true;
                }
            }
            else
            {
                if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MV_10V || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MV_24V)
                {
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_MV, E_IO_TYPE.IO_MEASURE, false);
                    fn_change = true;
                }
                else if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS_10V || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_VOLTS_24V)
                {
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_VOLTS, E_IO_TYPE.IO_MEASURE, false);
                    fn_change = true;
                }
            }
            /* Update channel 1 if required */
            if (fn_change || updated)
            {
                m_ParentView.SettingChangedFunction(0, 0);
                System.Threading.Thread.Sleep(5000);
                System.Windows.Forms.Application.DoEvents();
                // Only the 24 V switch sets an output of 10.0 on window 0, and only when an
                // electrical function view exists.
                if (updated)
                {
                    FunctionView fv = m_ParentView.GetFunctionView(E_FUNCTION_AREA.ELEC_FUNC_AREA);
                    if (fv != null)
                    {
                        double set = 10.0;
                        DLL.AmcSetOutput(0, (int)0, set);
                    }
                }
            }

            /* Set Channel 0 loop voltage if required */
            fn_change = false;
            updated = false;
            // The loop selection chooses between the plain and 24 V mA function, keeping window
            // 0's current direction.
            E_CH2_VOLTS source_ch = Program.Instrument.UserFunction.GetLoopSelection();
            if(source_ch == E_CH2_VOLTS.V0)
            {
                if (wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MA || wins[0].Type == E_FUNCTION_TYPE.FUNCTION_MA_24V)
                {
                    E_IO_TYPE old_io = wins[0].Direction;
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_MA, old_io, false);
                    fn_change = true;
                }
            }
            else if (source_ch == E_CH2_VOLTS.V24)
            {
                // With V24 selected, window 0 becomes 24 V mA whatever function it had.
                if (wins[0].Type != E_FUNCTION_TYPE.FUNCTION_MA_24V)
                {
                    E_IO_TYPE old_io = wins[0].Direction;
                    m_ParentView.SetFunction(0, E_FUNCTION_TYPE.FUNCTION_MA_24V, old_io, false);
                    updated = true;
                }
            }

            if (fn_change || updated)
            {
                m_ParentView.SettingChangedFunction(0, 0);
                System.Threading.Thread.Sleep(5000);
                System.Windows.Forms.Application.DoEvents();
            }

            m_TestProc.m_RefChannel = m_RefChannel;
            m_TestProc.m_AnalysisChannel = m_AnalysisChannel;

            Program.navigationRemoveFromTop(true);
            m_ParentView.ShowDocWindow();
        }

        /// <summary>
        /// Formats the current local time with m_DateFmt and m_TimeFmt.
        /// </summary>
        void GetDateTime(ref string sDate, ref string sTime)
        {
            System.DateTime dt = System.DateTime.Now;

            sDate = dt.ToString(m_DateFmt);
            sTime = dt.ToString(m_TimeFmt);
        }

        /// <summary>
        /// Log button handler for automatic switch tests. Starting: clear, test the initial switch
        /// state and start the ramp on the first in-use channel if it is a source. Finished: stop
        /// the ramp, enter adjust and go to the post-calibration menu. Adjust: back to the summary
        /// menu. Running: nothing.
        /// </summary>
        void StartRampDel()
        {
            switch (DocMode)
            {
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                    ResetSwitchProc();
                    TestInitialSwitchState();
                    SourceFunctionView sv = null;
                    m_bRampInProgress = true;
                    for (int i = 0; i < m_ChanData.Length; i++)
                    {
                        if (m_ChanData[i].m_bInUse)
                        {
                            if (m_ChanData[i].m_eIoType != E_IO_TYPE.IO_SOURCE) break;
                            sv = (SourceFunctionView)m_ChanData[i].m_FuncView;
                            sv.StartRamp();
                            break;
                        }
                    }

                    DocMode = E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC;
                    m_DocWindow.ChangeProcButton(DocMode);
                    break;
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    StopAutomation();
                    DocMode = E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC;

                    ProcessResults(DocMode);
                    m_DocWindow.ChangeProcButton(DocMode);
                    m_DocWindow.SetCaption(DInstrument.Translate("ID_ADJUST"));
                    GotoPostCalMenu(true);
                    break;
                case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                    ReturnToDocMenu();
                    break;
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    break;
            }
        }

        /// <summary>
        /// Stops the ramp on the first in-use channel that is not a custom function, when it is a
        /// source. Custom channels are passed over.
        /// </summary>
        void StopAutomation()
        {
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                if (m_ChanData[i].m_bInUse)
                {
                    if ((m_ChanData[i].m_eFunctionType < E_FUNCTION_TYPE.FUNCTION_CUSTOM1) || (m_ChanData[i].m_eFunctionType > E_FUNCTION_TYPE.FUNCTION_CUSTOM4))
                    {
                        if (m_ChanData[i].m_eIoType != E_IO_TYPE.IO_SOURCE) break;
                        SourceFunctionView sv = (SourceFunctionView)m_ChanData[i].m_FuncView;
                        sv.StopRamp();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Log button handler for manual switch tests; it follows StartRampDel but has no ramp to
        /// start or stop.
        /// </summary>
        void StartManualDel()
        {
            switch (DocMode)
            {
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                    ResetSwitchProc();
                    TestInitialSwitchState();
                    DocMode = E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC;
                    m_DocWindow.ChangeProcButton(DocMode);
                    break;
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    DocMode = E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC;

                    ProcessResults(DocMode);
                    m_DocWindow.ChangeProcButton(DocMode);
                    m_DocWindow.SetCaption(DInstrument.Translate("ID_ADJUST"));
                    GotoPostCalMenu(true);
                    break;
                case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                    ReturnToDocMenu();
                    break;
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    break;
            }
        }

        /// <summary>
        /// Log button handler for proportional procedures. While running it captures the current
        /// point, through dwell or after tolerance checks; when finished it enters adjust mode; in
        /// adjust mode it returns to the summary menu. Other modes do nothing.
        /// </summary>
        void LogNowDelegate()
        {
            bool bDwellCapture = false;
            switch (DocMode)
            {
                case E_DOC_MODE_TYPE.RUNNING_PROC:
                    bool bOk = true;

                    // Dwell capture applies only with a source reference and a dwell time above
                    // zero.
                    if (ChkChannelIsSource(m_RefChannel) && (m_TestPointDwellTime > 0.0M))
                    {
                        bDwellCapture = true;

                        // The first press at point 0 starts the dwell timer and applies the point
                        // without recording; a later press at point 0 restarts the timer and
                        // records at once.
                        if (m_CurrTestPointIndex == 0)
                        {
                            DocChannelWindow cw = (DocChannelWindow)m_DocWindow.GetChannelWindow();
                            if (!cw.IsDwellRunning())
                            {
                                // Seconds to milliseconds: a dwell of 2.5 gives 2500.
                                int dwellInMs = (int)(m_TestPointDwellTime * 1000);

                                cw.EnableDwell(dwellInMs, DwellReading);
                                bOk = false;

                                SetNextTestPoint(m_CurrTestPointIndex,true);
                            }
                            else
                            {
                                cw.ResetDwell();
                            }
                        }
                    }

                    if (bOk)
                    {
                        // Without dwell, a reference out of limits or an input out of tolerance
                        // asks before recording; a No answer leaves the point as it is so it can
                        // be tried again.
                        if (!bDwellCapture && !ChkRefInLimit())
                        {
                            if (Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_DOC_REF_OUT_OF_TOL",
                                "ID_DOC_ACCEPT_FAIL_RDG",
                                Welvirix.UI.Forms.GMessageBoxButtons.YesNo, Welvirix.UI.Forms.GMessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                TakeReadings();
                            }
                        }
                        else if (!bDwellCapture && !ChkInputsInTol())
                        {
                            if (Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_DOC_TEST_POINT_FAIL",
                                "ID_DOC_ACCEPT_RDG",
                                Welvirix.UI.Forms.GMessageBoxButtons.YesNo, Welvirix.UI.Forms.GMessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                TakeReadings();
                            }
                        }
                        else
                        {
                            TakeReadings();
                        }
                    }
                    break;
                case E_DOC_MODE_TYPE.FINISHED_PROC:
                    StopAutomation();
                    DocMode = E_DOC_MODE_TYPE.ADJUST_PROC;
                    m_DocWindow.ChangeProcButton(DocMode);
                    m_DocWindow.SetCaption(DInstrument.Translate("ID_ADJUST"));
                    m_DocWindow.EnableRefInd(false);

                    GotoPostCalMenu(true);
                    break;
                case E_DOC_MODE_TYPE.ADJUST_PROC:
                    ReturnToDocMenu();
                    break;
                case E_DOC_MODE_TYPE.ANALYSIS:
                case E_DOC_MODE_TYPE.STARTING_PROC:
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                    break;
            }
        }

        /// <summary>
        /// Records the current point when it is marked for logging, then moves to the next point,
        /// or finishes the run after the last one.
        /// </summary>
        void TakeReadings()
        {
            if (m_CurrTestPt.m_bLogPoint)
            {
                StoreResult(m_CurrTestPt.m_SetPoint);
            }

            m_CurrTestPointIndex++;
            if (m_CurrTestPointIndex >= m_TestProc.m_TestPoints.Count)
            {
                // Dwell is stopped on the last point so the timer does not call DwellReading after
                // the run has ended.
                if (m_TestPointDwellTime > 0.0M)
                {
                    DocChannelWindow cw = (DocChannelWindow)m_DocWindow.GetChannelWindow();
                    cw.DisableDwell();
                }
                DocMode = E_DOC_MODE_TYPE.FINISHED_PROC;
                m_DocWindow.ChangeProcButton(DocMode);
                ProcessResults(DocMode);
            }
            else
            {
                SetNextTestPoint(m_CurrTestPointIndex,true);
            }
        }

        /// <summary>
        /// Works out the overall result, from switch data or from the proportional results, and
        /// shows it as the caption. Any result other than PASS or ADJUST is shown as failed.
        /// </summary>
        void ProcessResults(E_DOC_MODE_TYPE type)
        {
            DisableDwell();
            if (m_TestProc.IsSwitchTest)
            {
                m_TestProc.SetSwitchTestResult(m_ChanData[m_SwitchTestChannel]);
            }
            else
            {
                m_TestProc.CheckProcResults();
            }
            string sResult = "ID_PASSED";

            if (m_TestProc.GetResult() == E_DOC_RESULT_TYPE.PASS)
            {
                sResult = "ID_PASSED";
            }
            else if (m_TestProc.GetResult() == E_DOC_RESULT_TYPE.ADJUST)
            {
                sResult = "ID_DOC_RESULT_ADJUST";
            }
            else
            {
                sResult = "ID_FAILED";
            }

            m_DocWindow.SetCaption(DInstrument.Translate(sResult));
        }

        /// <summary>
        /// Saves the run to the procedure's storage. Sensor readings are refreshed first, then the
        /// reference and analysis function types and directions are recorded.
        /// </summary>
        public void SaveResults()
        {
            /* Get Sensor Readings */
            GetSensorReadings();

            DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();
            if (m_RefChannel >= 0)
            {
                m_TestProc.RefFunction = (int)wins[m_RefChannel].Type;
                m_TestProc.RefDirection = (int)wins[m_RefChannel].Direction;
            }
            if (m_AnalysisChannel >= 0) 
            {
                m_TestProc.AnaFunction = (int)wins[m_AnalysisChannel].Type;
                m_TestProc.AnaDirection = (int)wins[m_AnalysisChannel].Direction;
            }

            m_TestProc.m_AnalysisChannel = m_AnalysisChannel;
            m_TestProc.m_RefChannel = m_RefChannel;
            m_TestProc.StoreResults();
            ReturnToDocMenu(true);
            // Set after storing, so a run after this save records its points as As Left through
            // StoreResult.
            m_TestProc.m_ResultState = E_DOC_RESULT_STATE.AS_LEFT;
        }

        void DisableDwell()
        {
            DocChannelWindow cw = (DocChannelWindow)m_DocWindow.GetChannelWindow();

            if(cw!=null)
            {
                cw.DisableDwell();
            }
        }

        /// <summary>
        /// Configures the windows the procedure needs and then runs RunDuciSetup. When the current
        /// functions differ from the procedure's, RunDuciSetup is deferred to the form's
        /// function-change event; otherwise it runs at once.
        /// </summary>
        internal void StartTestProc()
        {
            bool toReturn = false;
            if (!m_TestProc.m_bSetupDone)
            {
                // Pads the configured window list to 6 so it can be compared slot by slot with the
                // current windows.
                m_TestProc.AddNullViews(6);
                Point[] config_data = m_TestProc.GetSfFuncData(6);
                Point[] channels = ReadCurrentfunctions();
                int jj = 0;
                for (; jj < config_data.Length; jj++)
                {
                    // Only slots present in both lists are compared.
                    if (jj < channels.Length)
                    {
                        if (config_data[jj] != channels[jj])
                        {
                            toReturn = true;
                            m_ParentView.FuncChangedEvEvent += new Welvirix.UI.Forms.GFormCalibrator.FunctionChangeCompleteEvent(RunDuciSetup);
                            break;
                        }

                    }
                }
                // Every configured function is applied, whether or not it differed.
                for (jj = 0; jj < config_data.Length; jj++)
                {
                    Point pt = config_data[jj];
                    m_ParentView.SetFunction(jj, (E_FUNCTION_TYPE)pt.X, (E_IO_TYPE)pt.Y, false);
                }
                m_ParentView.SettingChangedFunction(0, 0);
            }
            if (!toReturn)
            {
                RunDuciSetup();
            }
        }

        /// <summary>
        /// Prepares the configured windows and checks the pressure sensor before running the
        /// procedure. It is called directly or once from the function-change event.
        /// </summary>
        void RunDuciSetup()
        {
            // Removing the handler first means a later function change does not start the setup
            // again.
            m_ParentView.FuncChangedEvEvent -= new Welvirix.UI.Forms.GFormCalibrator.FunctionChangeCompleteEvent(RunDuciSetup);

            Point[] config_data = m_TestProc.GetSfFuncData(6);
            for (int jj = 0; jj < config_data.Length; jj++)
            {
                // Slots with function 0 are left alone; every other slot has its utility and
                // process options turned off and its source process set to nudge.
                if (config_data[jj].X != 0)
                {
                    m_ParentView.SetUtility(jj, E_UTILITY_TYPE.None);

                    //Disable Process Tare
                    m_ParentView.SetFunctionProcessTareRequest(jj, 0);

                    //Disable Process Alarm
                    m_ParentView.SetFunctionProcessAlarmRequest(jj, 0);

                    //Disable Process AC/DC
                    m_ParentView.SetFunctionProcessFilterRequest(jj, 0);

                    //Disable Process Flow
                    m_ParentView.SetFunctionProcessFlowRequest(jj, 0);

                    //Disable Process scaling
                    m_ParentView.SetFunctionProcessScalingRequest(jj, 0);

                    //Set Source Process type to Nudge
                    m_ParentView.SetSourceProcessType(jj, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE);

                }
            }

            m_TestProc.ProcessSetupPhase();
            // Pressure procedures need the turbo base in the available bases mask; without it an
            // error is shown and the procedure does not start.
            if (DInstrument.DocFunction.IsProcPressure())
            {
                int availableBases = NorleVel.Program.formCalibrator.GetBaseAvailable();
                bool typeMismatch=false;
                if ((availableBases&(int)E_AVAILABLE_BASES.BASE_TURBO) == 0)
                {
                    Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_ERROR",
                    "ID_PRESSURE_SENSOR_NEEDED",
                    Welvirix.UI.Forms.GMessageBoxButtons.OK,
                    Welvirix.UI.Forms.GMessageBoxIcon.Hand);
                    return;
                }

                // Code of the fitted P1 sensor, compared below with the type the P1 window's mode
                // requires.
                ushort fittedSensor = 0;
                E_PRESSURE_SENSOR_TYPE requiredType=E_PRESSURE_SENSOR_TYPE.None;
                E_PRESSURE_SENSOR_TYPE fittedType=E_PRESSURE_SENSOR_TYPE.None;

                DLL.AmcGetSensorType((int)E_FUNCTION_TYPE.FUNCTION_P1, ref fittedSensor);

                DisplayWindow[] wins = m_ParentView.GetCurrentFunctionWindowArray();
                bool criticalError = false;

                foreach (DisplayWindow dw in wins)
                {
                    if ((dw != null) && (dw.Type == E_FUNCTION_TYPE.FUNCTION_P1))
                    {
                        FunctionView fv = dw.GetFunctionView();
                        if (fv != null)
                        {
                            int mode = fv.GetMode();
                            if (dw.Direction == E_IO_TYPE.IO_MEASURE)
                            {
                                MeasureFunctionData dataCntrl = (MeasureFunctionData)fv.GetFunctionData();
                                if (dataCntrl != null)
                                {
                                    bool offsetState = dataCntrl.GetOffsetState();
                                    // With the offset on, codes 1 and 6 become 4 and 7, the same
                                    // mapping used in GetSensorReadings.
                                    if (offsetState == true)
                                    {
                                        if (fittedSensor == 1)
                                            fittedSensor = 4;
                                        else if (fittedSensor == 6)
                                            fittedSensor = 7;
                                    }
                                }
                            }
                            // Each mode lists related codes that only warn and a single code that
                            // matches; any other code is a critical error. For example Absolute
                            // warns on 6, passes on 1 and fails on everything else, and
                            // Differential has no warning case.
                            switch ((E_PRESSURE_SENSOR_TYPE)mode)
                            {
                                case E_PRESSURE_SENSOR_TYPE.Absolute:
                                    if (fittedSensor == 6)
                                    {
                                        typeMismatch = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.Absolute;
                                        fittedType = E_PRESSURE_SENSOR_TYPE.TerpsAbsolute;
                                    }
                                    else if (fittedSensor != 1)
                                    {
                                        criticalError = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.Absolute;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    break;
                                case E_PRESSURE_SENSOR_TYPE.TerpsAbsolute:
                                    if (fittedSensor == 1)
                                    {
                                        requiredType = E_PRESSURE_SENSOR_TYPE.TerpsAbsolute;
                                        fittedType = E_PRESSURE_SENSOR_TYPE.Absolute;
                                        typeMismatch = true;
                                    }
                                    else if (fittedSensor != 6)
                                    {
                                        criticalError = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.TerpsAbsolute;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    break;
                                case E_PRESSURE_SENSOR_TYPE.Gauge:
                                    if (fittedSensor == 4 || fittedSensor == 7)
                                    {
                                        typeMismatch = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.Gauge;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    else if (fittedSensor != 2)
                                    {
                                        criticalError = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.Gauge;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    break;
                                case E_PRESSURE_SENSOR_TYPE.Differential:
                                    if (fittedSensor != 3)
                                    {
                                        criticalError = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.Differential;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    break;
                                case E_PRESSURE_SENSOR_TYPE.TerpsSealedGauge:
                                    if (fittedSensor == 2 || fittedSensor == 4)
                                    {
                                        typeMismatch = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.TerpsSealedGauge;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    else if (fittedSensor != 7)
                                    {
                                        criticalError = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.TerpsSealedGauge;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    break;
                                case E_PRESSURE_SENSOR_TYPE.SealedGauge:
                                    if (fittedSensor == 2 || fittedSensor == 7)
                                    {
                                        typeMismatch = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.SealedGauge;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    else if (fittedSensor != 4)
                                    {
                                        criticalError = true;
                                        requiredType = E_PRESSURE_SENSOR_TYPE.SealedGauge;
                                        fittedType = (E_PRESSURE_SENSOR_TYPE)fittedSensor;
                                    }
                                    break;
                            }
                            // Both names come from SensorTypeArray indexed by the enum's integer
                            // value; with neither flag set they stay at None and nothing is shown.
                            string sensorType = SensorTypeArray[(int)requiredType];
                            string fitted = SensorTypeArray[(int)fittedType];
                            // A critical error shows a message and returns before RunTestProc; a
                            // mismatch shows a warning and the procedure continues.
                            if (criticalError == true)
                            {
                                Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_ERROR",
                                    DInstrument.Translate("ID_PRESSURE_SENSOR_INCORRECT TYPE") + " " +
                                    DInstrument.Translate("ID_REQUIRED") + ": " + DInstrument.Translate(sensorType) +
                                    "  " + DInstrument.Translate("ID_FITTED") + ": " + DInstrument.Translate(fitted),
                                    Welvirix.UI.Forms.GMessageBoxButtons.OK,
                                    Welvirix.UI.Forms.GMessageBoxIcon.Hand);
                                return;
                            }
                            if (typeMismatch==true)
                            {
                                Welvirix.UI.Forms.GMessageBox.ShowDialog("ID_WARNING",
                                    DInstrument.Translate("ID_PRESSURE_SENSOR_INCORRECT TYPE") + " " +
                                    DInstrument.Translate("ID_REQUIRED") + ": " + DInstrument.Translate(sensorType) +
                                    "  " + DInstrument.Translate("ID_FITTED") + ": " + DInstrument.Translate(fitted),
                                    Welvirix.UI.Forms.GMessageBoxButtons.OK,
                                    Welvirix.UI.Forms.GMessageBoxIcon.Hand);
                            }

                        }
                    }
                }
            }
            RunTestProc();
        }

        /// <summary>
        /// Channel data is read before the init commands run, so TA and TI can overwrite the
        /// configuration; test points are built next, then the mode and icons are set before the
        /// run starts.
        /// </summary>
        void RunTestProc()
        {
            ReadCurrentChannelData();
            ProcessTestInitCommands();
            ProcessTestPointCommands();

            if (m_TestProc.IsSwitchTest)
            {
                DocMode = E_DOC_MODE_TYPE.STARTING_SWITCH_PROC;
                SetupSwitchChannelIcons(m_InitState);
            }
            else
            {
                DocMode = E_DOC_MODE_TYPE.RUNNING_PROC;
                SetChannelTypeIcons();
            }

            StartTestProcedure(DocMode);
        }

        /// <summary>
        /// Sets three background icons for the switch states. Normally closed gives closed, open,
        /// closed and normally open gives open, closed, open; the foreground icons show initial
        /// state, actuate and deactuate.
        /// </summary>
        void SetupSwitchChannelIcons(E_SWITCH_INITIAL_STATE inState)
        {
            List<Image> icons = new List<Image>();
            List<Image> bgIcons = new List<Image>();

            Image bmp;
            Image open = ListIcons.GetSwitchOpen48x48();
            Image closed = ListIcons.GetSwitchClosed48x48();
            bool nc = ((inState == E_SWITCH_INITIAL_STATE.NORMALLY_CLOSED) ? true : false);

            bmp = nc ? closed : open;
            bgIcons.Add(bmp);
            bmp = nc ? open : closed;
            bgIcons.Add(bmp);
            bmp = nc ? closed : open;
            bgIcons.Add(bmp);
            m_DocWindow.SetProcessIcons(bgIcons);

            icons.Add(ListIcons.GetSwitchInitialState());
            icons.Add(ListIcons.GetSwitchActuate());
            icons.Add(ListIcons.GetSwitchDeactuate());
            m_DocWindow.SetChannelIcons(icons);
        }

        /// <summary>
        /// Applies each procedure init command to the channel data in file order: TA configures an
        /// analysis channel, TI picks the reference, TR sets the ramp, TS and TT configure the
        /// switch test.
        /// </summary>
        public void ProcessTestInitCommands()
        {
            refUnits = "";
            int ii = 0;
            // Cleared first so only a TS or TT command in this file makes it a switch test.
            m_TestProc.IsSwitchTest = false;

            if (m_TestProc.m_TestInitCmds.Count > 0)
            {
  
                foreach (DuciProcCmd c in m_TestProc.m_TestInitCmds)
                {
                    double inputLow, inputHigh,outputLow,outputHigh,tol, tolAdjust;
                    E_DOC_CALC_TYPE calcType;
                    E_DOC_LIN_TYPE linType;

                    double trStart, trStop;

                    double sActuate, sActuateTol, sDeActuate, sDeActuateTol, sDeadband, sDeadbandTol, sUnits;
                    bool sTestReset;
                    DocSwitchData.E_FORM sForm;
                    DocSwitchData.E_CONTACT_TYPE sContact;
                    DocSwitchData.E_TRIP_DIRECTION sNoOfEdges;
                    int ret;

                    double tolActuateAdjust, tolDeActuateAdjust;
                    int repeatCount;

                    switch (c.m_Cmd) 
                    {
                        case "TA":
                            // ii counts only TA commands that parse, so the first valid TA gets
                            // result index 0, the second 1.
                            if (c.GetTaParams(out inputLow, out inputHigh, out inpUnits,out outputLow,out outputHigh,out refUnits,out calcType,out linType,out tol,out tolAdjust) >= 0)
                            {
                                SetupAnalysisChannel(c.m_CmdData, c.m_ChanNum, inputLow,inputHigh,outputLow,outputHigh,calcType,linType,tol, tolAdjust,ii);
                                SetupAnalysisChannelUnits(c.m_ChanNum, inpUnits, refUnits);
                                ii++;
                            }
                            SetCustomProcSettings(c.m_ChanNum, inputHigh);
                            break;
                        case "TI":
                            m_TestProc.m_RefChannel = c.m_ChanNum;
                            SetRefChannel(m_TestProc.m_RefChannel, true);
                            break;
                        case "TR":
                            c.GetTrParams(out trStart, out trStop, out refUnits);
                            SetSwitchRamp(c.m_ChanNum, trStart,trStop);
                            break;
                        case "TS":
                            ret = c.GetTsParams(out sActuate, out sActuateTol, out sDeActuate, out sDeadband, out sDeadbandTol, out sTestReset, out sForm, out sContact, out sNoOfEdges, out sUnits);
                            // A return of 1 configures a TS switch test and 2 the legacy form;
                            // with any other return the channel is not configured but the
                            // procedure is still marked as a switch test.
                            if (ret == 1)
                            {
                                m_SwitchTestChannel = c.m_ChanNum;
                                m_ChanData[m_SwitchTestChannel].m_SwitchTestData.Configure(c.m_CmdData, c.m_ChanNum, sActuate, sActuateTol, sDeadband, sDeadbandTol, sTestReset, sForm, sContact, sNoOfEdges, sUnits);
                                m_TestProc.SwitchTestType = DocSwitchData.E_TEST_TYPE.FCINTF;
                            }
                            else if (ret == 2)   // Legacy Type
                            {
                                m_SwitchTestChannel = c.m_ChanNum;
                                m_ChanData[m_SwitchTestChannel].m_SwitchTestData.Configure(c.m_CmdData, c.m_ChanNum, sActuate, sActuateTol, sDeActuate, sDeadbandTol, sForm, sContact, sNoOfEdges);
                                m_TestProc.SwitchTestType = DocSwitchData.E_TEST_TYPE.Legacy;
                            }
                            m_TestProc.IsSwitchTest = true;
                            m_TestProc.TestReset = sTestReset;
                            // Only Falling gives a falling direction; every other edge value is
                            // shown as rising.
                            TripDirection = sNoOfEdges == DocSwitchData.E_TRIP_DIRECTION.Falling ? "ID_FALLING" : "ID_RISING";
                            break;
                        case "TT":
                            if (c.GetTtParams (out sActuate,out sActuateTol,out sDeActuate,out sDeActuateTol,out repeatCount,out sForm,out sNoOfEdges,out tolActuateAdjust,out tolDeActuateAdjust) >= 0)
                            {
                                m_SwitchTestChannel = c.m_ChanNum;
                                m_ChanData[m_SwitchTestChannel].m_SwitchTestData.Configure(c.m_CmdData, c.m_ChanNum, sActuate, sActuateTol, sDeActuate, sDeActuateTol, repeatCount, sForm, sNoOfEdges,tolActuateAdjust,tolDeActuateAdjust);
                            }
                            m_TestProc.IsSwitchTest = true;
                            m_TestProc.SwitchTestType=DocSwitchData.E_TEST_TYPE.Custom;
                            m_TestProc.TestReset = true;
                            TripDirection = sNoOfEdges == DocSwitchData.E_TRIP_DIRECTION.Falling ? "ID_FALLING" : "ID_RISING";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the test point list from TP and TM commands in file order; other commands are
        /// skipped.
        /// </summary>
        void ProcessTestPointCommands()
        {
            m_TestProc.m_TestPoints.Clear();
            double val, tol;
            bool log;
            if (m_TestProc.m_TestProcCmds.Count > 0)
            {
                foreach (DuciProcCmd c in m_TestProc.m_TestProcCmds)
                {
                    switch (c.m_Cmd)
                    {
                        case "TP":
                            c.GetTpParams(out val, out tol, out log);
                            m_TestProc.m_TestPoints.Add(new DuciProcTestPoint(val, tol, log));
                            break;
                        case "TM":
                            m_TestProc.m_TestPoints.Add(new DuciProcTestPoint(c.GetTmMsg()));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the text entry menu from the TN commands. User and serial take their entry or an
        /// empty default; temperature and pressure split an entry of the form "value,unit";
        /// humidity takes its entry as is. Any other prompt is left out.
        /// </summary>
        internal void SetupTNMenu()
        {
            List<string> sPrompts = new List<string>();
            List<string> sDefaultEntries = new List<string>();
            List<string> sUnits = new List<string>();

            if (m_TestProc.m_TnCmds.Count > 0)
            {
                string param1;
                string param2;
                string[] strList;
                string[] strVals;

                foreach (DuciProcCmd c in m_TestProc.m_TnCmds )
                {
                    param1 = c.GetTnPrompt();
                    param2 = c.GetTnEntry();
                    switch (param1)
                    {
                        case m_User:
                        case m_Serial:
                            sPrompts.Add(param1);
                            if (param2.Length != 0)
                            {
                                sDefaultEntries.Add(param2);
                            }
                            else
                            {
                                sDefaultEntries.Add(string.Empty);
                            }
                            break;
                        case m_AmbTemp:
                            sPrompts.Add(param1);
                            if (param2.Length != 0)
                            {
                                // "21.5,°F" gives the value 21.5 and unit °F; "21.5" alone gives
                                // °C.
                                strList = param2.Split(',');
                                if (strList.Length > 1)
                                {
                                    sDefaultEntries.Add(strList[0]);
                                    sUnits.Add(strList[1]);
                                }
                                else
                                {
                                    sDefaultEntries.Add(strList[0]);
                                    sUnits.Add("°C");
                                }

                                m_bHaveUserDetails = true;
                            }
                            else
                            {
                                // An empty temperature entry uses the default value but adds no
                                // unit, so the unit list only grows for preset entries.
                                sDefaultEntries.Add(m_DefAmbientTemp);
                            }
                            break;
                        case m_AmbPress:
                            sPrompts.Add(param1);
                            if (param2.Length != 0)
                            {
                                strVals = param2.Split(',');
                                if (strVals.Length > 1)
                                {
                                    sDefaultEntries.Add(strVals[0]);
                                    sUnits.Add(strVals[1]);
                                }
                                else
                                {
                                    sDefaultEntries.Add(strVals[0]);
                                    sUnits.Add("mbar");
                                }

                                m_bHaveUserDetails = true;
                            }
                            else
                            {
                                sDefaultEntries.Add(m_DefAmbientPress);
                            }
                            break;
                        case m_AmbHumidity:
                            sPrompts.Add(param1);
                            if (param2.Length != 0)
                            {
                                sDefaultEntries.Add(param2);
                                m_bHaveUserDetails = true;
                            }
                            else
                            {
                                sDefaultEntries.Add(m_DefAmbientHumidity);
                            }
                            break;
                    }
                }
            }
            Welvirix.MenuDelegates.MD.SetupTextEntryMenu(ref sPrompts, ref sDefaultEntries, ref sUnits);
        }

        /// <summary>
        /// Copies menu entries back into the TN commands as responses. Returns false when preset
        /// user details exist, and also when any entry read back is empty.
        /// </summary>
        internal bool CheckTNEntries()
        {
            bool bAllOk = true;
            List<string> sDefaultEntries = new List<string>();
            List<string> sUnits = new List<string>();

            if (m_bHaveUserDetails)
            {
                bAllOk = false;
            }
            else
            {
                Welvirix.MenuDelegates.MD.GetMenuEntries(ref sDefaultEntries);
                Welvirix.MenuDelegates.MD.GetMenuUnits(ref sUnits);

                for (int i = 0; i < m_TestProc.m_TnCmds.Count; i++)
                {
                    // Location commands are skipped, and only positions with a menu entry are
                    // copied.
                    if ((i < sDefaultEntries.Count) && ((m_TestProc.m_TnCmds[i].m_CmdData)!=(m_Location+':')))
                    {
                        if(sDefaultEntries[i] ==string.Empty)
                        {
                            bAllOk = false;
                        }
                        // Positions 2 and 3 take the first and second unit, so an entry of 20 with
                        // unit °C is stored as "20,°C".
                        if (i == 2)
                            m_TestProc.m_TnCmds[i].m_Response = sDefaultEntries[i] + "," + sUnits[0];
                        else if (i == 3)
                            m_TestProc.m_TnCmds[i].m_Response = sDefaultEntries[i] + "," + sUnits[1];
                        else
                            m_TestProc.m_TnCmds[i].m_Response = sDefaultEntries[i];
                    }
                }
            }
            return bAllOk;
        }

        /// <summary>
        /// True when any configured window of the procedure uses the P1 function.
        /// </summary>
        internal bool IsProcPressure()
        {
            Point[] wins = m_TestProc.GetSfFuncData(6);
            for (int jj = 0; jj < wins.Length; jj++)
            {
                if (wins[jj].X == (int)E_FUNCTION_TYPE.FUNCTION_P1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists procedure files under m_DataPath and lets the user pick one. Returns the full
        /// path, or an empty string when there are no files or the dialog is not confirmed.
        /// </summary>
        public string SelectTestProcFile()
        {
            string fn = string.Empty;

            string[] fullPathName;
            string[] strippedName;
            NorleVel.Utilities.AmcFileTools.GetFiles(m_DataPath, m_FileExtTestProc, out fullPathName, out strippedName, true);

            if (strippedName.Length <= 0)
            {
                NorleVel.Utilities.AmcFileTools.ShowMbNoFiles();
            }
            else
            {
                List<string> names = new List<string>();
                foreach (string str in strippedName)
                {
                    names.Add(str);
                }

                DialogResult dr = NorleVel.Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_SELECT_FILE"), strippedName, -1);
                if (dr == DialogResult.OK)    
                {
                    int idx = NorleVel.Program.formSelectionList.getSelectedIndex();
                    // The selection index maps straight into fullPathName because the dialog is
                    // fed strippedName in the same order.
                    fn = fullPathName[idx];
                }
            }
            return fn;
        }

        /// <summary>
        /// True only when the reference channel's last result is PASS.
        /// </summary>
        bool ChkRefInLimit()
        {
            if (m_ChanData[m_RefChannel].m_CalcResult == E_DOC_RESULT_TYPE.PASS)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when every in-use input channel is PASS or ADJUST; ADJUST counts as acceptable for
        /// recording.
        /// </summary>
        bool ChkInputsInTol()
        {
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                if ((m_ChanData[i].m_bInUse) && (!m_ChanData[i].m_bRefChan))
                {
                    if ((m_ChanData[i].m_CalcResult != E_DOC_RESULT_TYPE.PASS) && (m_ChanData[i].m_CalcResult != E_DOC_RESULT_TYPE.ADJUST))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds a result for the current point to every in-use input channel. A reference outside
        /// its limit makes the input result FAIL whatever the input's own result; the reference
        /// error as percent of span is stored with each entry.
        /// </summary>
        void StoreResult(double currentPoint)
        {
            DocChanData dc;
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                if (m_ChanData[i].m_bInUse && !m_ChanData[i].m_bRefChan)
                {
                    dc = m_ChanData[i];
                    E_DOC_RESULT_TYPE eSecRes;
                    if (ChkRefInLimit())
                    {
                        eSecRes = dc.m_CalcResult;
                    }
                    else
                    {
                        eSecRes = E_DOC_RESULT_TYPE.FAIL;
                    }
                    double dRefErrPerCentSpan = m_ChanData[m_RefChannel].dErrPerCentSpan;
                    dc.m_rTestResults.AddTestPointResult(m_TestProc.m_ResultState, dc.m_Applied, dc.m_LastRdg, dc.m_ErrValue, dc.m_CalcType, eSecRes, currentPoint, dRefErrPerCentSpan);
                }
            }
        }

        /// <summary>
        /// Returns translated reference or input text for a slot with a function, else an empty
        /// string.
        /// </summary>
        public string GetChannelTypeStr(int ch)
        {
            if (ch < m_ChanData.Length)
            {
                if (m_ChanData[ch].m_eFunctionType != E_FUNCTION_TYPE.FUNCTION_NULL)
                {
                    if (m_ChanData[ch].m_bRefChan)
                    {
                        return DInstrument.Translate("ID_DOC_CHAN_TYPE_REF");
                    }
                    else
                    {
                        return DInstrument.Translate("ID_DOC_CHAN_TYPE_INPUT");
                    }
                }
            }
            return string.Empty;
        }

        public bool IsRefChannel(int ch)
        {
            if (ch < m_ChanData.Length)
            {
                if (m_ChanData[ch].m_eFunctionType != E_FUNCTION_TYPE.FUNCTION_NULL)
                    if (m_ChanData[ch].m_bRefChan)
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// A slot is valid when it is inside the array and its function is not null.
        /// </summary>
        bool ChkChannelValid(int ch)
        {
            if (ch < m_ChanData.Length && ch >= 0)
            {
                if (m_ChanData[ch].m_eFunctionType != E_FUNCTION_TYPE.FUNCTION_NULL)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the slot's IO type is source; the slot must be inside the array.
        /// </summary>
        bool ChkChannelIsSource(int ch)
        {
            if (m_ChanData[ch].m_eIoType == E_IO_TYPE.IO_SOURCE)
            {
                return true;
            }
            return false;
        }

        string GetRampStr(int ch)
        {
            return (string.Format(m_ChanData[ch].m_SwitchTestData.m_RampStr));
        }

        /// <summary>
        /// Copies one TA command's scaling, tolerances and types into the channel and makes it the
        /// analysis channel, so the last TA processed wins. The reference range is also copied onto
        /// the current reference channel so both ends share it.
        /// </summary>
        void SetupAnalysisChannel(string cmdStr, int ch, double inpLow, double inpHi, double refLo, double refHi, E_DOC_CALC_TYPE calcType, E_DOC_LIN_TYPE linType, double tol, double posTolAdjust,int index)
        {
            m_ChanData[ch].m_TaIndex = index;
            m_ChanData[ch].m_CmdLine = cmdStr;
            m_ChanData[ch].ScalingInputLow = inpLow;
            m_ChanData[ch].ScalingInputHigh = inpHi;
            m_ChanData[ch].ScalingReferenceLow = refLo;
            m_ChanData[ch].ScalingReferenceHigh = refHi;
            m_ChanData[ch].m_Tolerance = tol;
	        m_ChanData[ch].m_ToleranceAdjust = posTolAdjust;
            m_ChanData[ch].m_CalcType = calcType;
            m_ChanData[ch].m_LinType = linType;
            m_AnalysisChannel=ch;

            if ((m_RefChannel >= 0) && (m_RefChannel < m_ChanData.Length))
            {
                m_ChanData[m_RefChannel].ScalingReferenceLow = refLo;
                m_ChanData[m_RefChannel].ScalingReferenceHigh = refHi;
            }
        }

        void SetupAnalysisChannelUnits(int ch, string inputUnits, string refUnits)
        {
            m_ChanData[ch].m_UnitStr = inputUnits;
        }

        /// <summary>
        /// Sets the ramp limits on m_SwitchTestChannel as it stands when the TR command is
        /// processed.
        /// </summary>
        void SetSwitchRamp(int ch, double dStart, double dStop)
        {
            m_ChanData[m_SwitchTestChannel].m_SwitchTestData.SetRamp(dStart, dStop);
        }

        /// <summary>
        /// Returns one scaling value for a valid slot, or 0 for an invalid slot or unknown type.
        /// </summary>
        internal double GetScalingValue(int ch, E_DOC_SCALING_TYPE scaleType)
        {
            if (!ChkChannelValid(ch))
            {
                return 0;
            }
            switch (scaleType)
            {
                case E_DOC_SCALING_TYPE.REF_LOW:
                    return m_ChanData[ch].ScalingReferenceLow;
                case E_DOC_SCALING_TYPE.REF_HI:
                    return m_ChanData[ch].ScalingReferenceHigh;
                case E_DOC_SCALING_TYPE.INP_LOW:
                    return m_ChanData[ch].ScalingInputLow;
                case E_DOC_SCALING_TYPE.INP_HI:
                    return m_ChanData[ch].ScalingInputHigh;
            }
            return 0;
        }

        /// <summary>
        /// Returns the current scaling value and its editing bounds. Reference values are bounded
        /// by the reference channel's full scale and input values by the channel's own; every out
        /// value stays 0 for an invalid slot.
        /// </summary>
        internal void GetScalingValues(int ch, E_DOC_SCALING_TYPE scaleType,
            out double dCurrValue, out double dMaxValue, out double dMinValue)
        {
            dMaxValue = dMinValue = dCurrValue = 0;
            if (!ChkChannelValid(ch))
            {
                return;
            }
            switch (scaleType)
            {
                case E_DOC_SCALING_TYPE.REF_LOW:
                    if ((m_RefChannel >= 0) && (m_RefChannel < m_ChanData.Length))
                    {
                        dCurrValue = m_ChanData[ch].ScalingReferenceLow;
                        dMinValue = m_ChanData[m_RefChannel].m_NegFs;
                        dMaxValue = m_ChanData[m_RefChannel].m_PosFs;
                    }
                    break;
                case E_DOC_SCALING_TYPE.REF_HI:
                    if ((m_RefChannel >= 0) && (m_RefChannel < m_ChanData.Length))
                    {
                        dCurrValue = m_ChanData[ch].ScalingReferenceHigh;
                        dMinValue = m_ChanData[m_RefChannel].m_NegFs;
                        dMaxValue = m_ChanData[m_RefChannel].m_PosFs;
                    }
                    break;
                case E_DOC_SCALING_TYPE.INP_LOW:
                    dCurrValue = m_ChanData[ch].ScalingInputLow;
                    dMinValue = m_ChanData[ch].m_NegFs;
                    dMaxValue = m_ChanData[ch].m_PosFs;
                    break;
                case E_DOC_SCALING_TYPE.INP_HI:
                    dCurrValue = m_ChanData[ch].ScalingInputHigh;
                    dMinValue = m_ChanData[ch].m_NegFs;
                    dMaxValue = m_ChanData[ch].m_PosFs;
                    break;
            }
        }

        /// <summary>
        /// Changes one scaling value on a valid slot and saves the channel's analysis data so the
        /// next ReadCurrentChannelData restores it.
        /// </summary>
        internal void SetScalingValue(int ch, E_DOC_SCALING_TYPE scaleType, double dNewValue)
        {
            if (!ChkChannelValid(ch))
            {
                return;
            }
            switch (scaleType)
            {
                case E_DOC_SCALING_TYPE.REF_LOW:
                    if ((m_RefChannel >= 0) && (m_RefChannel < m_ChanData.Length))
                    {
                        m_ChanData[ch].ScalingReferenceLow = dNewValue;
                    }
                    break;
                case E_DOC_SCALING_TYPE.REF_HI:
                    if ((m_RefChannel >= 0) && (m_RefChannel < m_ChanData.Length))
                    {
                        m_ChanData[ch].ScalingReferenceHigh = dNewValue;
                    }
                    break;
                case E_DOC_SCALING_TYPE.INP_LOW:
                    m_ChanData[ch].ScalingInputLow = dNewValue;
                    break;
                case E_DOC_SCALING_TYPE.INP_HI:
                    m_ChanData[ch].ScalingInputHigh = dNewValue;
                    break;
            }
            StoreAnalysisData(ch);
        }

        /// <summary>
        /// Saves the channel's scaling, calculation type, linearity and tolerance keyed by function
        /// type name and window id, the same key GetAnalysisData reads.
        /// </summary>
        internal void StoreAnalysisData(int ch)
        {

            Program.Instrument.UserFunction.SetAnalysisData(
                m_ChanData[ch].m_eFunctionType.ToString(),
                m_ChanData[ch].m_WindowId,
                m_ChanData[ch].ScalingInputHigh,
                m_ChanData[ch].ScalingInputLow,
                m_ChanData[ch].ScalingReferenceHigh,
                m_ChanData[ch].ScalingReferenceLow,
                m_ChanData[ch].m_CalcType,
                m_ChanData[ch].m_LinType,
                m_ChanData[ch].m_Tolerance);
        }

        internal string GetUnitsStr(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return string.Empty;
            }
            return m_ChanData[ch].m_UnitStr;
        }

        internal string GetRefUnitsStr()
        {
            if (!ChkChannelValid(m_RefChannel))
            {
                return string.Empty;
            }
            return m_ChanData[m_RefChannel].m_UnitStr;
        }

        /// <summary>
        /// Both slots must be valid; the format itself comes from the reference channel's decimal
        /// places, with "0.000" as the fallback.
        /// </summary>
        internal string GetValueFormatStr(int CurrMenuChannel)
        {
            if (!ChkChannelValid(CurrMenuChannel) || !ChkChannelValid(m_RefChannel))
            {
                return "0.000";
            }
            return StringFormatter.CreateFormatString(m_ChanData[m_RefChannel].m_DecimalPlaces);
        }

        internal string GetRefFormatStr()
        {
            if (!ChkChannelValid(m_RefChannel))
            {
                return "0.000";
            }
            return StringFormatter.CreateFormatString(m_ChanData[m_RefChannel].m_DecimalPlaces);
        }

        internal double GetTolerance(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return 0;
            }
            return m_ChanData[ch].m_Tolerance;
        }

        /// <summary>
        /// Fills the tolerance and its editing bounds, 0 to 100, with the channel type text as the
        /// title; for an invalid slot the value and title stay empty.
        /// </summary>
        internal void GetTolerance(int ch,
                    out double dCurrValue, out double dMaxValue, out double dMinValue,
                    out string title)
        {
            dCurrValue = 0;
            dMinValue = 0;
            dMaxValue = 100;
            title = string.Empty;
            if (!ChkChannelValid(ch))
            {
                return;
            }
            dCurrValue = m_ChanData[ch].m_Tolerance;
            title = GetChannelTypeStr(ch);
        }

        /// <summary>
        /// Sets a channel's tolerance and saves its analysis data; invalid slots are ignored.
        /// </summary>
        internal void SetTolerance(int ch, double dNewValue)
        {
            if (!ChkChannelValid(ch))
            {
                return;
            }
            m_ChanData[ch].m_Tolerance = dNewValue;
            StoreAnalysisData(ch);
        }

        /// <summary>
        /// Makes a valid slot the reference, or stops it being one. Invalid slots are ignored.
        /// </summary>
        internal void SetRefChannel(int ch, bool bSetting)
        {
            if (!ChkChannelValid(ch))
            {
                return;
            }
            if (bSetting)
            {
                // The previous reference is cleared so only one slot carries the reference flag.
                if (ChkChannelValid(m_RefChannel))
                {
                    m_ChanData[m_RefChannel].m_bRefChan = false;
                }
                m_ChanData[ch].m_bRefChan = true;

                if (refUnits != "")
                {
                    m_ChanData[ch].m_UnitStr = refUnits;
                }
                m_RefChannel = ch;
                // The new reference takes the analysis channel's reference range so both agree.
                if ((m_AnalysisChannel >= 0) && (m_AnalysisChannel < m_ChanData.Length))
                {
                    m_ChanData[ch].ScalingReferenceLow = m_ChanData[m_AnalysisChannel].ScalingReferenceLow;
                    m_ChanData[ch].ScalingReferenceHigh = m_ChanData[m_AnalysisChannel].ScalingReferenceHigh;
                }
            }
            else
            {
                // Clearing the current reference leaves m_RefChannel at -1.
                if (m_RefChannel == ch)
                {
                    m_RefChannel = -1;
                }
                m_ChanData[ch].m_bRefChan = false;
            }
        }

        internal void SetCalcType(int ch, E_DOC_CALC_TYPE eCalcType)
        {
            if (!ChkChannelValid(ch))
            {
                return;
            }
            m_ChanData[ch].m_CalcType = eCalcType;
            StoreAnalysisData(ch);
        }

        internal E_DOC_CALC_TYPE GetCalcType(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return E_DOC_CALC_TYPE.PERCENT_SPAN;
            }
            return m_ChanData[ch].m_CalcType;
        }

        /// <summary>
        /// Formats "(refLow-refHigh,inpLow-inpHigh)" with the default fixed-point format, for
        /// example "(0.00-100.00,4.00-20.00)" when the culture uses two decimals.
        /// </summary>
        internal string GetScalingInfo(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return string.Empty;
            }
            return string.Format("({0:f}-{1:f},{2:f}-{3:f})",
                                m_ChanData[ch].ScalingReferenceLow,
                                m_ChanData[ch].ScalingReferenceHigh,
                                m_ChanData[ch].ScalingInputLow,
                                m_ChanData[ch].ScalingInputHigh);
        }

        internal string GetCalcTypeStr(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return string.Empty;
            }
            return (GetCalcTypeStr(m_ChanData[ch].m_CalcType));
        }

        /// <summary>
        /// Indexes m_CalcTypeStrArray by the enum's integer value.
        /// </summary>
        internal static string GetCalcTypeStr(E_DOC_CALC_TYPE type)
        {
            return DInstrument.Translate(m_CalcTypeStrArray[(int)type]);
        }

        internal void SetLinType(int ch, E_DOC_LIN_TYPE eLinType)
        {
            if (!ChkChannelValid(ch))
            {
                return;
            }
            m_ChanData[ch].m_LinType = eLinType;
            StoreAnalysisData(ch);
        }

        internal E_DOC_LIN_TYPE GetLinType(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return E_DOC_LIN_TYPE.LINEAR;
            }
            return m_ChanData[ch].m_LinType;
        }

        internal string GetLinTypeStr(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return string.Empty;
            }
            return (DInstrument.Translate(m_LinTypeStrArray[(int)m_ChanData[ch].m_LinType]));
        }

        internal string GetChanTypeStr(int ch)
        {
            if (!ChkChannelValid(ch))
            {
                return string.Empty;
            }
            string sName;
            if (m_ChanData[ch].m_bRefChan)
            {
                sName = m_ChanTypeStrArray[0];
            }
            else
            {
                sName = m_ChanTypeStrArray[1];
            }
            return (DInstrument.Translate(sName));
        }

        internal static string GetErrorCalcTypeStr(E_DOC_CALC_TYPE calcType)
        {
            switch (calcType)
            {
                case E_DOC_CALC_TYPE.PERCENT_SPAN:
                    return DInstrument.Translate("ID_DOC_CALC_SPAN");
                case E_DOC_CALC_TYPE.PERCENT_RDG:
                    return DInstrument.Translate("ID_DOC_CALC_RDG");
            }
            return string.Empty;
        }

        internal static string GetLinearityStr(E_DOC_LIN_TYPE linType)
        {
            switch (linType)
            {
                case E_DOC_LIN_TYPE.LINEAR:
                    return DInstrument.Translate("ID_DOC_LINEAR");
                case E_DOC_LIN_TYPE.ROOT:
                    return DInstrument.Translate("ID_DOC_SQ_ROOT");
            }
            return string.Empty;
        }

        /// <summary>
        /// FAIL and PASS come back as resource ids and ADJUST as translated text; NONE gives an
        /// empty string.
        /// </summary>
        internal static string GetCalDocResultStr(E_DOC_RESULT_TYPE resType)
        {
            switch (resType)
            {
                case E_DOC_RESULT_TYPE.NONE:
                    return string.Empty;
                case E_DOC_RESULT_TYPE.FAIL:
                    return "ID_DOC_RESULT_FAIL";
                case E_DOC_RESULT_TYPE.ADJUST:
                    return DInstrument.Translate("ID_DOC_RESULT_ADJUST");
                case E_DOC_RESULT_TYPE.PASS:
                    return "ID_DOC_RESULT_PASS";
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns resource ids for each result; NONE gives an empty string.
        /// </summary>
        internal static string GetCalResultStr(E_DOC_RESULT_TYPE resType)
        {
            switch (resType)
            {
                case E_DOC_RESULT_TYPE.NONE:
                    return string.Empty;
                case E_DOC_RESULT_TYPE.FAIL:
                    return "ID_DOC_RESULT_FAIL";
                case E_DOC_RESULT_TYPE.ADJUST:
                    return "ID_DOC_RESULT_ADJUST";
                case E_DOC_RESULT_TYPE.PASS:
                    return "ID_DOC_RESULT_PASS";
            }
            return string.Empty;
        }

        internal static string GetResulTypeStr(E_DOC_RESULT_STATE resType)
        {
            switch (resType)
            {
                case E_DOC_RESULT_STATE.AS_FOUND:
                    return DInstrument.Translate("ID_DOC_AS_FOUND");
                case E_DOC_RESULT_STATE.AS_LEFT:
                    return DInstrument.Translate("ID_DOC_AS_LEFT");
            }
            return string.Empty;
        }

        internal bool IsAsFoundDataPresent()
        {
            return m_TestProc.IsAsFoundDataPresent();
        }

        internal bool IsAsLeftDataPresent()
        {
            return m_TestProc.IsAsLeftDataPresent();
        }

        internal bool IsProcSwitchTest ()
        {
            return m_TestProc.IsSwitchTest;
        }

        internal bool QueryTestReset()
        {
            return m_TestProc.TestReset;
        }

        internal DocSwitchData.E_TEST_TYPE QuerySwitchTestType()
        {
            return m_TestProc.SwitchTestType;
        }

        internal string GetAsFoundResultStr()
        {
            return (GetCalResultStr(m_TestProc.GetResult(E_DOC_RESULT_STATE.AS_FOUND)));
        }

        internal string GetAsFoundDocResultStr()
        {
            return (GetCalDocResultStr(m_TestProc.GetResult(E_DOC_RESULT_STATE.AS_FOUND)));
        }

        internal string GetAsFoundCalStr()
        {
            return m_TestProc.m_AsFoundCalDateTime.ToString(Welvirix.UI.Forms.GFormCalibrator.GetDateTimeFormatString(false));
        }

        internal string GetAsLeftDocResultStr()
        {
            return (GetCalDocResultStr(m_TestProc.GetResult(E_DOC_RESULT_STATE.AS_LEFT)));
        }

        internal string GetAsLeftResultStr()
        {
            return (GetCalResultStr(m_TestProc.GetResult(E_DOC_RESULT_STATE.AS_LEFT)));
        }

        internal string GetAsLeftCalStr()
        {
            return m_TestProc.m_AsLeftCalDateTime.ToString(Welvirix.UI.Forms.GFormCalibrator.GetDateTimeFormatString(false));
        }
        internal string GetInputFunction()
        {
            DocChannelWindow dcw = ((DocChannelWindow)m_DocWindow.GetChannelWindow());
            if (dcw != null)
            {
                return dcw.InputFunction;
            }
            return "";
        }

        internal string GetOutputFunction()
        {
            DocChannelWindow dcw = ((DocChannelWindow)m_DocWindow.GetChannelWindow());
            if (dcw != null)
            {
                return dcw.OutputFunction;
            }
            return "";
        }

        /// <summary>
        /// Shows the results table for the given state, switch or proportional as the procedure
        /// requires.
        /// </summary>
        internal void DisplayResults(E_DOC_RESULT_STATE rc)
        {
            if (m_TestProc.IsSwitchTest)
            {
                ShowSwitchTable(rc);
            }
            else
            {
                DisplayTable(rc);
            }
        }
        public void StoreCalRemarks(string s)
        {
            m_TestProc.CalRemarks = s;
        }

        /// <summary>
        /// Builds result tables and graphs for each result record in use and shows the As Found or
        /// As Left view. Nothing is shown when no record is in use or the chosen state has no data.
        /// </summary>
        public void DisplayTable(E_DOC_RESULT_STATE rc)
        {
            string refUnits, actUnits, errorType;
            List<DocTestPointResult> list;
            List<DataSeries> DS_found = new List<DataSeries>();
            List<DataSeries> DS_left = new List<DataSeries>();
            // Graph colours restart for each table, so the first record always gets the first
            // colour.
            BmpViewBase.ResetColourList();

            bool bTable = false;
            for (int i = 0; i < m_TestProc.m_Results.Count; i++)
            {
                if (m_TestProc.m_Results[i].m_bInUse)
                {
                    bTable = true;
                    DocTestResults res = m_TestProc.m_Results[i];
                    refUnits = res.m_InputUnits;
                    actUnits = res.m_ReadingUnits;
                    errorType = GetCalcTypeStr(res.m_CalcType);

                    // Each record adds an actual-value series and an error series to the found
                    // list, the left list or both, with the same colour for both series of a
                    // record.
                    if (IsAsFoundDataPresent())
                    {
                        list = res.m_AsFound;
                        Color colGraph = BmpViewBase.GetNextColour();
                        Color colTable = colGraph;
                        CreateDataSeries(ref DS_found, list, colGraph, colTable, refUnits, actUnits, errorType,
                        (float)res.m_RefPosFs, (float)res.m_RefNegFs, res.RefNumDp,
                        (float)res.m_InputPosFs, (float)res.m_InputNegFs, res.InpNumDp,
                        (float)res.m_ErrPos, (float)res.m_ErrNeg, res.ErrNumDp, res.m_bLegacyType);
                    }

                    if (IsAsLeftDataPresent())
                    {
                        list = res.m_AsLeft;
                        Color colGraph = BmpViewBase.GetNextColour();
                        Color colTable = colGraph;
                        CreateDataSeries(ref DS_left, list, colGraph, colTable, refUnits, actUnits, errorType,
                        (float)res.m_RefPosFs, (float)res.m_RefNegFs, res.RefNumDp,
                        (float)res.m_InputPosFs, (float)res.m_InputNegFs, res.InpNumDp,
                        (float)res.m_ErrPos, (float)res.m_ErrNeg, res.ErrNumDp, res.m_bLegacyType);
                    }
                }
            }

            List<string> attr = new List<string>();
            List<string> values = new List<string>();
            // Header rows list the timestamp of each state that produced series.
            if (DS_found.Count > 0)
            {
                attr.Add(DInstrument.Translate("ID_DOC_AS_FOUND"));
                values.Add(m_TestProc.m_AsFoundCalDateTime.ToString(Welvirix.UI.Forms.GFormCalibrator.GetDateTimeFormatString(false)));
            }
            if (DS_left.Count > 0)
            {
                attr.Add(DInstrument.Translate("ID_DOC_AS_LEFT"));
                values.Add(m_TestProc.m_AsLeftCalDateTime.ToString(Welvirix.UI.Forms.GFormCalibrator.GetDateTimeFormatString(false)));
            }

            if (bTable)
            {
                // The table form is shared on the calibrator form and created only on first use.
                if (Welvirix.UI.Forms.GFormCalibrator.formTable == null)
                {
                    Welvirix.UI.Forms.GFormCalibrator.formTable = new Welvirix.UI.Forms.Table.GFormTable();
                }

                Welvirix.UI.Forms.GFormCalibrator.formTable.clear();
                if (IsAsFoundDataPresent())
                {
                    Welvirix.UI.Forms.GFormCalibrator.formTable.setAsFoundResult(GetAsFoundResultStr());
                }
                if (IsAsLeftDataPresent())
                {
                    Welvirix.UI.Forms.GFormCalibrator.formTable.setAsLeftResult(GetAsLeftResultStr());
                }

                if (rc == E_DOC_RESULT_STATE.AS_FOUND)
                {
                    if (IsAsFoundDataPresent())
                    {
                        Welvirix.UI.Forms.GFormCalibrator.formTable.addData(true, DS_found, DS_left, attr.ToArray(), values.ToArray(), true);
                        Welvirix.UI.Forms.GFormCalibrator.formTable.ShowDialog();
                    }
                }
                else
                {
                    if (IsAsLeftDataPresent())
                    {
                        Welvirix.UI.Forms.GFormCalibrator.formTable.addData(false, DS_found, DS_left, attr.ToArray(), values.ToArray(), true);
                        Welvirix.UI.Forms.GFormCalibrator.formTable.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one text series per repeat cycle of the chosen state, each headed by the state's
        /// timestamp, and shows it with the state's result.
        /// </summary>
        void ShowSwitchTable(E_DOC_RESULT_STATE rc)
        {
            List<DataSeriesText> DS_list = new List<DataSeriesText>();
            BmpViewBase.ResetColourList();
            DataSeriesText ds;
            int cycles = 0;

            if (rc == E_DOC_RESULT_STATE.AS_FOUND)
            {
                cycles = DInstrument.DocFunction.GetRepeatCount(E_DOC_RESULT_STATE.AS_FOUND);
                for (int i = 0; i < cycles; i++)
                {
                    ds = new DataSeriesText();
                    ds.AddDataPoint(DInstrument.Translate("ID_DOC_AS_FOUND"), m_TestProc.m_AsFoundCalDateTime.ToString(Welvirix.UI.Forms.GFormCalibrator.GetDateTimeFormatString(false)));
                    PopulateResultsTable(E_DOC_RESULT_STATE.AS_FOUND, ref ds, i, cycles);
                    DS_list.Add(ds);
                }
            }
            else
            {
                cycles = DInstrument.DocFunction.GetRepeatCount(E_DOC_RESULT_STATE.AS_LEFT);
                for (int i = 0; i < cycles; i++)
                {
                    ds = new DataSeriesText();
                    ds.AddDataPoint(DInstrument.Translate("ID_DOC_AS_LEFT"), m_TestProc.m_AsLeftCalDateTime.ToString(Welvirix.UI.Forms.GFormCalibrator.GetDateTimeFormatString(false)));
                    PopulateResultsTable(E_DOC_RESULT_STATE.AS_LEFT, ref ds, i, cycles);
                    DS_list.Add(ds);
                }
            }

            if (Welvirix.UI.Forms.GFormCalibrator.formTable == null)
            {
                Welvirix.UI.Forms.GFormCalibrator.formTable = new Welvirix.UI.Forms.Table.GFormTable();
            }

            if (rc == E_DOC_RESULT_STATE.AS_FOUND)
            {
                if (IsAsFoundDataPresent())
                {
                    Welvirix.UI.Forms.GFormCalibrator.formTable.setAsFoundResult(GetAsFoundResultStr());
                    Welvirix.UI.Forms.GFormCalibrator.formTable.addData(true, cycles, DS_list);
                    Welvirix.UI.Forms.GFormCalibrator.formTable.ShowDialog();
                }
            }
            else
            {
                if (IsAsLeftDataPresent())
                {
                    Welvirix.UI.Forms.GFormCalibrator.formTable.setAsLeftResult(GetAsLeftResultStr());
                    Welvirix.UI.Forms.GFormCalibrator.formTable.addData(false, cycles, DS_list);
                    Welvirix.UI.Forms.GFormCalibrator.formTable.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Gives the series the next colour and fills it with the legacy layout or the per-cycle
        /// layout.
        /// </summary>
        void PopulateResultsTable(E_DOC_RESULT_STATE resState, ref DataSeriesText ds, int index, int repeatCnt)
        {
            ds.m_LineColour = BmpViewBase.GetNextColour();
            if (DInstrument.DocFunction.QueryLegacyType(resState))
            {
                PopulateTable(resState, ref ds);
            }
            else
            {
                PopulateTable(resState, ref ds, index, repeatCnt);
            }
        }

        /// <summary>
        /// Legacy layout: always reads cycle 0 and shows every row.
        /// </summary>
        void PopulateTable(E_DOC_RESULT_STATE resState, ref DataSeriesText ds)
        {
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_RESULT"), DInstrument.DocFunction.GetSwitchResult(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_UNITS"), DInstrument.DocFunction.GetUnitsStr(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_INITIAL_STATE"), DInstrument.DocFunction.GetSwitchInitialStateResult(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_ACTUATE"), DInstrument.DocFunction.GetSwitchActuatedAt(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_ACTUATE_ERROR"), DInstrument.DocFunction.GetSwitchActuateError(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_DEACTUATE"), DInstrument.DocFunction.GetSwitchDeActuatedAt(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_DEACTUATE_ERROR"), DInstrument.DocFunction.GetSwitchDeActuateError(0, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_HYSTERESIS"), DInstrument.DocFunction.GetSwitchHysteresis(0, resState));

            return;
        }

        /// <summary>
        /// Per-cycle layout. A cycle label such as "2/3" is shown only with more than one cycle,
        /// and deactuate and hysteresis rows appear only when their result text is not empty.
        /// </summary>
        void PopulateTable(E_DOC_RESULT_STATE resState, ref DataSeriesText ds, int index, int repeatCnt)
        {
            string errorStr = string.Empty;
            if (repeatCnt > 1)
            {
                ds.AddDataPoint(DInstrument.Translate("ID_SWITCH_TEST"), (index + 1).ToString() + "/" + repeatCnt.ToString());
            }
            ds.AddDataPoint(DInstrument.Translate("ID_UNITS"), DInstrument.DocFunction.GetUnitsCodeStr(index, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_RESULT"), DInstrument.DocFunction.GetSwitchResult(index, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_INITIAL_STATE"), DInstrument.DocFunction.GetSwitchInitialStateResult(index, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_ACTUATE"), DInstrument.DocFunction.GetSwitchActuatedAt(index, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_ACTUATE_ERROR"), DInstrument.DocFunction.GetSwitchActuateError(index, resState));
            ds.AddDataPoint(DInstrument.Translate("ID_DOC_ACT_RESULT"), DInstrument.DocFunction.GetSwitchActuateResult(index, resState));
            errorStr = DInstrument.DocFunction.GetSwitchDeActuateResult(index, resState);
            if (errorStr != string.Empty)
            {
                ds.AddDataPoint(DInstrument.Translate("ID_DOC_DEACTUATE"), DInstrument.DocFunction.GetSwitchDeActuatedAt(index, resState));
                ds.AddDataPoint(DInstrument.Translate("ID_DOC_DEACTUATE_ERROR"), DInstrument.DocFunction.GetSwitchDeActuateError(index, resState));
                ds.AddDataPoint(DInstrument.Translate("ID_DOC_DEACT_RESULT"), errorStr);
            }
            errorStr = DInstrument.DocFunction.GetSwitchHysteresisResult(index, resState);
            if (errorStr != string.Empty)
            {
                ds.AddDataPoint(DInstrument.Translate("ID_DOC_HYSTERESIS"), DInstrument.DocFunction.GetSwitchHysteresis(index, resState));
                ds.AddDataPoint(DInstrument.Translate("ID_DOC_HYST_ERROR"), DInstrument.DocFunction.GetSwitchHysteresisError(index, resState));
                ds.AddDataPoint(DInstrument.Translate("ID_DOC_HYST_RESULT"), errorStr);
            }
            return;
        }

        /// <summary>
        /// Adds two series to dsList: readings against applied values with expected values, bounded
        /// by the reference and input ranges, and errors against applied values, bounded by the
        /// error limits.
        /// </summary>
        void CreateDataSeries(ref List<DataSeries> dsList, List<DocTestPointResult> list,
            Color colAct, Color colErr, string refTitle, string rdgTitle, string errTitle,
            float xMax, float xMin, int refNumDp,
            float yMax, float yMin, int appNumDp,
            float yErrMax, float yErrMin, int errNumDp,
           bool legacy)
        {
            DataSeries ds = new DataSeries(0, DInstrument.Translate("ID_DOC_ACTUAL_VALUES"), rdgTitle, refTitle, DInstrument.Translate("ID_DOC_EXP_VALUES"), colAct);
            ds.m_legacy = legacy;
            for (int i = 0; i < list.Count; i++)
            {
                ds.AddDataPoint(list[i].m_Applied, list[i].m_Reading);
                ds.m_ExpectedPoints.Add(list[i].m_ExpectedIn);
            }
            ds.SetDataExtents(xMin, xMax, yMin, yMax);
            ds.SetDataGridLines(true, false, true, false, xMin, xMax, yMin, yMax);
            ds.SetEndPointTextPositions();
            ds.m_XFormatString = StringFormatter.CreateFormatString(refNumDp);
            ds.m_YFormatString = StringFormatter.CreateFormatString(appNumDp);
            dsList.Add(ds);
            ds = null;
            ds = new DataSeries(1, DInstrument.Translate("ID_DOC_ERROR_VALUES"), rdgTitle, errTitle, null, colErr);
            for (int i = 0; i < list.Count; i++)
            {
                ds.AddDataPoint(list[i].m_Applied, list[i].m_Error);
            }
            ds.SetDataExtents(xMin, xMax, yErrMin, yErrMax);
            ds.SetDataGridLines(true, false, true, false, xMin, xMax, yErrMin, yErrMax);
            ds.m_XFormatString = StringFormatter.CreateFormatString(refNumDp);
            ds.m_YFormatString = StringFormatter.CreateFormatString(errNumDp);
            ds.SetEndPointTextPositions();
            dsList.Add(ds);
        }

        /// <summary>
        /// Builds the storage directory from the device and data path joined with the platform
        /// separator.
        /// </summary>
        internal void CreateStorageDir()
        {
            string paf = m_StorageDevice + System.IO.Path.DirectorySeparatorChar + m_DataPath;
            AmcFileTools.CreateStorageDir(paf);
        }

        /// <summary>
        /// Dwell timer callback: records the current point exactly as a confirmed log press would.
        /// </summary>
        void DwellReading()
        {
            TakeReadings();
        }

        /// <summary>
        /// Fills the procedure menu with switch test details or with the TA command list.
        /// </summary>
        internal void SetupProcMenu()
        {
            if (m_TestProc.IsSwitchTest)
            {
                DInstrument.DocFunction.SetupForSwitchTest();
            }
            else
            {
                DInstrument.DocFunction.SetTaList();
            }
        }


        /// <summary>
        /// Translated procedure type: switch test or proportional.
        /// </summary>
        internal string GetProcType()
        {
            if (m_TestProc.IsSwitchTest)
            {
                return DInstrument.Translate("ID_DOC_SWITCH_TEST");
            }
            return DInstrument.Translate("ID_DOC_PROPORTIONAL");
        }
        /// <summary>
        /// Writes the reference function name to sFuncs[0] and another configured function to
        /// sFuncs[1]. sFuncs needs at least two elements and only the first two configured windows
        /// are looked at.
        /// </summary>
        public void GetProcFunctions(ref string[] sFuncs)
        {
            int ii = 0;
            int refCh = m_TestProc.m_RefChannel;
            Point[] wins = m_TestProc.GetSfFuncData(6);
            for (int jj = 0; jj < 6; jj++)
            {
                if (wins[jj].X != 0)
                {
                    if (ii < 2)
                    {
                        if (refCh == jj)
                        {
                            sFuncs[0] = m_TestProc.GetFunctionName(wins[jj].X);
                        }
                        else
                        {
                            sFuncs[1] = m_TestProc.GetFunctionName(wins[jj].X);
                        }
                    }
                    ii++;
                }
            }
        }

        /// <summary>
        /// Counts TP commands only; TM message points are not included.
        /// </summary>
        internal string GetProcNumPointsString()
        {
            int cc = 0;
            for (int i = 0; i < m_TestProc.m_TestProcCmds.Count; i++)
            {
                DuciProcCmd proc = m_TestProc.m_TestProcCmds[i];
                if (proc.m_Cmd == "TP")
                {
                    cc++;
                }
            }
            return cc.ToString();
        }

        internal int GetProcNumPoints()
        {
            int cc = 0;
            for (int i = 0; i < m_TestProc.m_TestProcCmds.Count; i++)
            {
                DuciProcCmd proc = m_TestProc.m_TestProcCmds[i];
                if (proc.m_Cmd == "TP")
                {
                    cc++;
                }
            }
            return cc;
        }

        internal decimal GetProcDwellTime()
        {
            return m_TestPointDwellTime;
        }

        /// <summary>
        /// Returns translated "present" text for a TA index that exists, else an empty string.
        /// </summary>
        internal string GetRangeStr(int n)
        {
            if (n >= m_TaList.Count)
            {
                return string.Empty;
            }

            string s;
            s = DInstrument.Translate("ID_PRESENT");
            return s;
        }

        /// <summary>
        /// Rebuilds m_TaList from the TA commands in init command order.
        /// </summary>
        internal void SetTaList()
        {
            string el;
            string cmd;
            m_TaList.Clear();
            foreach (DuciProcCmd p in m_TestProc.m_TestInitCmds)
            {
                el = p.m_Cmd;

                cmd = el;
                switch (el)
                {
                    case "TA":
                        m_TaList.Add(p);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the range, tolerance, error and linearity strings for TA command p. They stay
        /// empty when p is past the list or the command does not parse.
        /// </summary>
        internal void SetProcRangeDetails(int p)
        {
            m_InpLow = string.Empty;
            m_InpLowWithoutLimits = string.Empty;
            m_InpHigh = string.Empty;
            m_OutpLow = string.Empty;
            m_OutpLowWithoutLimits = string.Empty;
            m_OutpHigh = string.Empty;
            m_ErrStr = string.Empty;
            m_LinTypeStr = string.Empty;


            double inputLow, inputHigh, outputLow, outputHigh, tol, tolAdjust;
            if (p >= m_TaList.Count)
            {
                return;
            }

            DuciProcCmd c = m_TaList[p];

            E_DOC_CALC_TYPE calcType;
            E_DOC_LIN_TYPE linType;

            if (c.GetTaParams(out inputLow, out inputHigh, out m_inpUnits, out outputLow, out outputHigh, out m_refUnits, out calcType, out linType, out tol, out tolAdjust) >= 0)
            {
                m_InpLow = inputLow.ToString() + " " + m_inpUnits;
                m_InpLowWithoutLimits = inputLow.ToString();
                m_InpHigh = inputHigh.ToString() + " " + m_inpUnits;
                m_OutpLow = outputLow.ToString() + " " + m_refUnits;
                m_OutpLowWithoutLimits = outputLow.ToString();
                m_OutpHigh = outputHigh.ToString() + " " + m_refUnits;
                m_Tol = tol.ToString();
                m_TolAdjust = tolAdjust.ToString();
                // Error text is the tolerance followed by the span or reading label, such as "0.1"
                // plus the span text.
                if (calcType == E_DOC_CALC_TYPE.PERCENT_SPAN)
                {
                    m_ErrStr = tol.ToString() + " " + DInstrument.Translate("ID_DOC_CALC_SPAN");
                }
                else
                {
                    m_ErrStr = tol.ToString() + " " + DInstrument.Translate("ID_DOC_CALC_RDG");
                }
                if (linType == E_DOC_LIN_TYPE.LINEAR)
                {
                    m_LinTypeStr = DInstrument.Translate("ID_DOC_LIN_LINEAR");
                }
                else
                {
                    m_LinTypeStr = DInstrument.Translate("ID_DOC_LIN_ROOT");
                }
            }
            return;
        }
        public string GetProcRefHigh()
        {
            return m_InpHigh;
        }
        public string GetProcRefLow()
        {
            return m_InpLow;
        }
        public string GetProcInputHigh()
        {
            return m_OutpHigh;
        }
        public string GetProcInputLow()
        {
            return m_OutpLow;
        }
        public string GetProcAdjustTolerance()
        {
            return m_TolAdjust;
        }
        public string GetProcLinearity()
        {
            return m_LinTypeStr;
        }
        public string GetProcError()
        {
            return m_ErrStr;
        }
        public string GetProcInputLowWithoutUnits()
        {
            return m_OutpLowWithoutLimits;
        }
        public string TripDirection
        {
            set { m_TripDirection = value; }
            get { return m_TripDirection; }
        }

        /// <summary>
        /// Reads the switch settings into display strings. It needs a TR command that parses; a TT
        /// command is then preferred over TS; the switch form sets the initial state text used for
        /// icons.
        /// </summary>
        internal void SetupForSwitchTest()
        {
            m_TrCmd = null;
            m_TsCmd = null;
            m_TtCmd = null;
            
            m_SwLow = string.Empty;
            m_SwHigh = string.Empty;
            m_ActuateStr = string.Empty;
            m_DeActuateStr = string.Empty;
            m_SwInitStateStr = string.Empty;
            m_ActuateTolStr = string.Empty;
            m_DeActuateTolStr = string.Empty;
            m_ActuateTolAdjustStr = string.Empty;
            m_DeActuateTolAdjustStr = string.Empty;

            // When a command appears more than once, the last one is used.
            foreach (DuciProcCmd c in m_TestProc.m_TestInitCmds)
            {
                if (c.m_Cmd == "TR")
                {
                    m_TrCmd = c;
                }
                if (c.m_Cmd == "TS")
                {
                    m_TsCmd = c;
                }
                if (c.m_Cmd == "TT")
                {
                    m_TtCmd = c;
                }
            }

            double swLow, swHigh;
            string prec = "0.000";
            if (m_TrCmd != null)
            {
                if (m_TrCmd.GetTrParams(out swLow, out swHigh, out m_SwUnits) >= 0)
                {
                    m_SwLow = swLow.ToString(prec);
                    m_SwHigh = swHigh.ToString(prec);

                    double actuate, deActuate, actuateTol, deactuateTol, deadband, deadbandTol, unitsCode;
                    DocSwitchData.E_FORM form=DocSwitchData.E_FORM.NormallyClosed;
                    DocSwitchData.E_TRIP_DIRECTION edge=DocSwitchData.E_TRIP_DIRECTION.Rising;
                    DocSwitchData.E_CONTACT_TYPE contactType;
                    double tolActuateAdjust, tolDeactuateAdjust;
                    bool bFound = false;

                    if (m_TtCmd != null)
                    {
                        if (m_TtCmd.GetTtParams(out actuate, out actuateTol, out deActuate, out deactuateTol,out m_iRepeatCount, out form, out edge,out tolActuateAdjust,out tolDeactuateAdjust) >= 0)
                        {
                            m_ActuateStr = actuate.ToString(prec);
                            m_DeActuateStr = deActuate.ToString(prec);
                            m_ActuateTolStr = actuateTol.ToString(prec);
                            m_DeActuateTolStr = deactuateTol.ToString(prec);
                            m_eTestType = DocSwitchData.E_TEST_TYPE.Custom;
                            m_bTestReset = true;
                            bFound = true;
                            TripDirection = edge == DocSwitchData.E_TRIP_DIRECTION.Falling ? "ID_FALLING" : "ID_RISING";
                            m_ActuateTolAdjustStr = tolActuateAdjust.ToString(prec);
                            m_DeActuateTolAdjustStr = tolDeactuateAdjust.ToString(prec);
                        }
                    }
                    else if(m_TsCmd!=null)
                    {
                        int ret = m_TsCmd.GetTsParams(out actuate, out actuateTol, out deActuate, out deadband, out deadbandTol, out m_bTestReset, out form, out contactType, out edge, out unitsCode);
                        if (ret >= 0)
                        {
                            m_ActuateStr = actuate.ToString(prec);
                            m_DeActuateStr = deActuate.ToString(prec);
                            m_ActuateTolStr = actuateTol.ToString(prec);
                            m_DeActuateTolStr = actuateTol.ToString(prec);
                            m_DeadbandStr = deadband.ToString(prec);
                            m_DeadbandTolStr = deadbandTol.ToString(prec);
                            // TS procedures run one cycle; a return of 1 is FCINTF and any other
                            // non-negative return is legacy.
                            m_iRepeatCount = 1;
                            m_eTestType = (ret == 1) ? DocSwitchData.E_TEST_TYPE.FCINTF : DocSwitchData.E_TEST_TYPE.Legacy; 
                            bFound = true;
                            TripDirection = edge == DocSwitchData.E_TRIP_DIRECTION.Falling ? "ID_FALLING" : "ID_RISING";
                        }
                    }
                    if (bFound)
                    {
                        if (form == DocSwitchData.E_FORM.NormallyClosed)
                        {
                            // The id is "ID_" plus the enum name, for example ID_NORMALLY_CLOSED.
                            m_SwInitStateStr = DInstrument.Translate("ID_" + E_SWITCH_INITIAL_STATE.NORMALLY_CLOSED.ToString());
                            m_InitState = E_SWITCH_INITIAL_STATE.NORMALLY_CLOSED;
                        }
                        else
                        {
                            m_SwInitStateStr = DInstrument.Translate("ID_" + E_SWITCH_INITIAL_STATE.NORMALLY_OPEN.ToString());
                            m_InitState = E_SWITCH_INITIAL_STATE.NORMALLY_OPEN;
                        }
                    }
                }
            }
        }


        internal string GetSwHigh()
        {
            return m_SwHigh;
        }

        internal string GetSwLow()
        {
            return m_SwLow;
        }

        internal string GetSwActuate()
        {
            return m_ActuateStr;
        }

        internal string GetSwDeActuate()
        {
            return m_DeActuateStr;
        }

        internal string GetSwActuateTol()
        {
            return m_ActuateTolStr;
        }

        internal string GetSwDeActuateTol()
        {
            return m_DeActuateTolStr;
        }

        internal string GetSwActuateTolAdjust()
        {
            return m_ActuateTolAdjustStr;
        }

        internal string GetSwDeActuateTolAdjust()
        {
            return m_DeActuateTolAdjustStr;
        }
        internal string GetSwUnits()
        {
            return m_SwUnits;
        }

        internal string GetSwIntialState()
        {
            return m_SwInitStateStr;
        }

        internal string GetSwHysteresis()
        {
            return m_DeadbandStr;
        }
        internal string GetSwHysteresisTol()
        {
            return m_DeadbandTolStr;
        }

        internal int GetSwRepeatCount()
        {
            return m_iRepeatCount;
        }

        internal bool GetSwTestReset()
        {
            return m_bTestReset;
        }

        internal DocSwitchData.E_TEST_TYPE GetSwTestType()
        {
            return m_eTestType;
        }

        internal string GetLocation()
        {
            return m_Location;
        }

        public string GetProcRefLowWithoutUnits()
        {
            return m_InpLowWithoutLimits;
        }
        public string GetProcTolerance()
        {
            return m_Tol;
        }

        public bool RemoteProcedure 
        {
            set { bRemoteProcedure = value; }
            get { return bRemoteProcedure; }
        }

        /// <summary>
        /// Returns the entry of the first TN command whose prompt is the location key and whose
        /// entry is not empty, else an empty string; the notes and warning methods below follow the
        /// same rule with their own keys.
        /// </summary>
        public string GetLocationStr()
        {
            string strComments = "";
            if (m_TestProc.m_TnCmds.Count > 0)
            {
                string param1;
                string param2;
                foreach (DuciProcCmd c in m_TestProc.m_TnCmds)
                {
                    param1 = c.GetTnPrompt();
                    param2 = c.GetTnEntry();
                    if (param1 == m_Location && param2.Length != 0)
                    {
                        strComments = param2;
                        break;
                    }
                }
            }
            return strComments;
        }
        public string GetPreNotesStr()
        {
            string strComments = "";
            if (m_TestProc.m_TnCmds.Count > 0)
            {
                string param1;
                string param2;
                foreach (DuciProcCmd c in m_TestProc.m_TnCmds)
                {
                    param1 = c.GetTnPrompt();
                    param2 = c.GetTnEntry();
                    if (param1 == m_PreNotes && param2.Length != 0)
                    {
                        strComments = param2;
                        break;
                    }
                }
            }
            return strComments;
        }
        public string GetPostNotesStr()
        {
            string strComments = "";
            if (m_TestProc.m_TnCmds.Count > 0)
            {
                string param1;
                string param2;
                foreach (DuciProcCmd c in m_TestProc.m_TnCmds)
                {
                    param1 = c.GetTnPrompt();
                    param2 = c.GetTnEntry();
                    if (param1 == m_PostNotes && param2.Length != 0)
                    {
                        strComments = param2;
                        break;
                    }
                }
            }
            return strComments;
        }

        public string GetWarningStr()
        {
            string strComments = "";
            if (m_TestProc.m_TnCmds.Count > 0)
            {
                string param1;
                string param2;
                foreach (DuciProcCmd c in m_TestProc.m_TnCmds)
                {
                    param1 = c.GetTnPrompt();
                    param2 = c.GetTnEntry();
                    if (param1 == m_Warning && param2.Length != 0)
                    {
                        strComments = param2;
                        break;
                    }
                }
            }
            return strComments;
        }

        /// <summary>
        /// True in any of the four switch procedure modes.
        /// </summary>
        public bool RunningSwitchTest
        {
            get
            {
                bool ret = false;
                switch (DocMode)
                {
                    case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                        ret = true;
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// True when the run has finished or a switch test is running, finished or adjusting.
        /// </summary>
        public bool CanAdjustProc
        {
            get
            {
                bool ret = false;
                switch (DocMode)
                {
                    case E_DOC_MODE_TYPE.FINISHED_PROC:
                    case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                        ret = true;
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Clears switch test state on the window and data of the first in-use channel only.
        /// </summary>
        void ResetSwitchProc()
        {
            DocChanData dc;
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                dc = m_ChanData[i];
                if (dc.m_bInUse)
                {
                    dc.m_FuncView.GetChannelWindow().ResetSwitchTest();
                    dc.m_SwitchTestData.Clear();
                    break;
                }
            }
        }

        /// <summary>
        /// Records the first in-use channel's initial switch state, sets its number format and
        /// starts its switch test.
        /// </summary>
        void TestInitialSwitchState()
        {
            DocChanData dc;
            for (int i = 0; i < m_ChanData.Length; i++)
            {
                dc = m_ChanData[i];
                if (dc.m_bInUse)
                {
                    dc.m_SwitchTestData.InitialStateTest(dc.m_FuncView.GetChannelWindow().GetSwitchState());
                    dc.m_SwitchTestData.SetFormat(dc.m_DecimalPlaces);
                    dc.m_SwitchTestData.Start();
                    break;
                }
            }
        }

        /// <summary>
        /// AS_FOUND reads the As Found switch result; any other state reads As Left, as do the
        /// methods below.
        /// </summary>
        internal bool QueryLegacyType(E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.QueryLegacyType();
        }

        /// <summary>
        /// A unit string that parses as an integer is looked up as a unit code; any other string is
        /// returned unchanged.
        /// </summary>
        internal string GetUnitsCodeStr(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            // The cycle is set before reading, because GetUnitStr works on the current cycle.
            switchRes.CurrentCycle = index;
           
            int binaryStr = 0;
            try
            {
                binaryStr = Convert.ToInt32(switchRes.GetUnitStr());
            }
            catch
            {
                return switchRes.GetUnitStr();
            }
            return NorleVel.SharedData.HartUnitCodes.GetUnitsString(binaryStr);
        }

        internal string GetUnitsStr(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            switchRes.CurrentCycle = index;
            return switchRes.GetUnitStr();
        }

        internal string GetSwitchResult(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;
            
            switchRes.CurrentCycle = index;

            return ResultTypeToStr(switchRes.GetResult());
        }

        internal int GetRepeatCount(E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetNumRepeatCycles();
        }

        internal string GetSwitchActuatedAt(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetActuatedAtStr(index);
        }

        internal string GetSwitchActuateError(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetActuateErrorStr(index);
        }

        internal string GetSwitchDeActuatedAt(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetDeActuatedAtStr(index);
        }

        internal string GetSwitchDeActuateError(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetDeActuateErrorStr(index);
        }

        internal string GetSwitchHysteresis(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetHysteresisStr(index);
        }

        internal string GetSwitchHysteresisError(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return switchRes.GetHysteresisErrorStr(index);
        }

        internal string GetSwitchInitialStateResult(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return ResultTypeToStr(switchRes.GetInitialStateResult(index));
        }

        internal string GetSwitchActuateResult(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return ResultTypeToStr(switchRes.GetActuateResult(index));
        }

        internal string GetSwitchDeActuateResult(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return ResultTypeToStr(switchRes.GetDeActuateResult(index));
        }

        internal string GetSwitchHysteresisResult(int index, E_DOC_RESULT_STATE state)
        {
            DocSwitchTestResult switchRes;
            if (state == E_DOC_RESULT_STATE.AS_FOUND)
                switchRes = m_TestProc.m_AsFoundSwitchResult;
            else
                switchRes = m_TestProc.m_AsLeftSwitchResult;

            return ResultTypeToStr(switchRes.GetHysteresisResult(index));
        }

        /// <summary>
        /// PASS, FAIL and ADJUST give translated text; any other result gives an empty string.
        /// </summary>
        string ResultTypeToStr(E_DOC_RESULT_TYPE res)
        {
            string sType = string.Empty;
            if (res == E_DOC_RESULT_TYPE.PASS)
            {
                sType = DInstrument.Translate("ID_DOC_RESULT_PASS");
            }
            else if (res == E_DOC_RESULT_TYPE.FAIL)
            {
                sType = DInstrument.Translate("ID_DOC_RESULT_FAIL");
            }
            else if (res == E_DOC_RESULT_TYPE.ADJUST)
            {
                sType = DInstrument.Translate("ID_DOC_RESULT_ADJUST");
            }

            return sType;
        }

        /// <summary>
        /// Ramp-complete handler for running switch tests. It checks the first in-use channel: a
        /// repeat state resets and starts another ramp, a finished state processes results, and any
        /// other state stops the test with a connection error.
        /// </summary>
        void RampComplete()
        {
            bool repeatCycle = false;
            if (DocMode == E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC)
            {
                bool isError = false;
                foreach (DocChanData d in m_ChanData)
                {
                    if (d.m_bInUse)
                    {
                        if (d.m_SwitchTestData.GetTestState() == DocSwitchData.E_TEST_STATE.E_REPEAT_CYCLE)
                        {
                            d.m_FuncView.GetChannelWindow().ResetSwitchTest();
                            d.m_SwitchTestData.Repeat();
                            d.m_SwitchTestData.InitialStateTest(d.m_FuncView.GetChannelWindow().GetSwitchState());
                            m_bRampInProgress = true;
                            repeatCycle = true;
                            break;
                        }
                        else if (d.m_SwitchTestData.GetTestState() == DocSwitchData.E_TEST_STATE.E_FINISHED)
                        {
                            break;
                        }
                        else
                        {
                            isError = true;
                            break;
                        }
                    }
                }

                if (isError)
                {
                    DocMode = E_DOC_MODE_TYPE.STARTING_SWITCH_PROC;
                    m_DocWindow.ChangeProcButton(DocMode);
                    Welvirix.UI.Forms.GMessageBox.ShowDialog(
                        "ID_SWITCH_TEST",
                        "ID_TEST_EXECUTION_ERROR_CHK_CONNS",
                        Welvirix.UI.Forms.GMessageBoxButtons.OK,
                        Welvirix.UI.Forms.GMessageBoxIcon.Exclamation);
                }
                else if (repeatCycle)
                {
                    SourceFunctionView sv = null;
                    for (int i = 0; i < m_ChanData.Length; i++)
                    {
                        if (m_ChanData[i].m_bInUse)
                        {
                            if (m_ChanData[i].m_eIoType != E_IO_TYPE.IO_SOURCE) break;
                            sv = (SourceFunctionView)m_ChanData[i].m_FuncView;
                            sv.StartRamp();
                            break;
                        }
                    }
                }
                else 
                {
                    DocMode = E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC;

                    ProcessResults(DocMode);
                    m_DocWindow.ChangeProcButton(DocMode);
                }
            }
        }

        /// <summary>
        /// Manual switch tests: while the first in-use channel waits for a repeat, the count goes
        /// up on each call and re-arming happens on the call after it reaches m_CycleDelayCycles.
        /// From 0 that means five calls of waiting and a re-arm on the sixth.
        /// </summary>
        void CheckManualRamp()
        {
            foreach (DocChanData d in m_ChanData)
            {
                if (d.m_bInUse)
                {
                    if (d.m_SwitchTestData.GetTestState() == DocSwitchData.E_TEST_STATE.E_REPEAT_CYCLE)
                    {
                        if (m_CycleDelayCount == m_CycleDelayCycles)
                        {
                            m_CycleDelayCount = 0;
                            d.m_FuncView.GetChannelWindow().ResetSwitchTest();
                            d.m_SwitchTestData.Repeat();
                            d.m_SwitchTestData.InitialStateTest(d.m_FuncView.GetChannelWindow().GetSwitchState());
                        }
                        else
                        {
                            m_CycleDelayCount++;
                        }
                    }
                    break;
                }
            }
        }

        // Delay to clear any residuals
        const int m_CycleDelayCycles = 5;
        internal int m_CycleDelayCount = 0;

        /// <summary>
        /// Details of one calibration standard sensor, filled by GetSensorReadings and added to the
        /// procedure's sensor list.
        /// </summary>
        internal struct CalStdInfo
        {
            internal string SerialNo;
            internal DateTime CalDate;
            internal DateTime NextCalDate;
            internal string ModuleType;
            internal string ModuleRange;
            internal string mbarRange;
            internal int iType;
        }
    }
}
