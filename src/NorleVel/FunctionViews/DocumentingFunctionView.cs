/*
 * Sets up a measure function view for documenting, with the flow, leak, switch, max/min, relief
 * and zero features turned off, and drives a DocChannelWindow through it. Create builds that
 * window once and then calls InitialiseView, which copies the icon lists and the exit,
 * return-to-menu and minimise delegates into the window. Those lists and delegates must therefore
 * be set before Create or InitialiseView runs. After that, mode, reference, analysis and data
 * updates are forwarded to the window by casting MyChannelWindow. Setpoint edits and nudges point
 * WindowId at the reference or analysis window id and then write the output through DLL.
 */
using System.Windows.Forms;

using NorleVel.Setup;
using Welvirix;
using Welvirix.UI.Controls;

using Resco.UIElements;
using NorleVel.Controls;
using System.Collections.Generic;
using Welvirix.Doc;


namespace NorleVel.FunctionViews
{
    /***************************************************************************/
    /// <summary>	Documenting function view. </summary>
    /***************************************************************************/
    public class DocumentingFunctionView : MeasureFunctionView
    {
        /// <summary>
        /// These delegates are copied into the window only when InitialiseView runs, so assigning
        /// them later has no effect until InitialiseView runs again.
        /// </summary>
        public GUIButtonDelegate ReturnToMenuFunction;
        public GUIButtonDelegate ExitFunction;
        public GUIButtonDelegate DocMinimiseFunction;

        /// <summary>
        /// Both lists are handed to SetupWindowChannelIcons during InitialiseView; the setters
        /// below only change these private copies.
        /// </summary>
        private List<System.Drawing.Image> m_DocIconList = new List<System.Drawing.Image>();
        private List<System.Drawing.Image> m_ProcessIconList = new List<System.Drawing.Image>();

        /***************************************************************************/
        /// <summary>	Constructor. </summary>
        ///
        /// <param name="form">					The form. </param>
        /// <param name="ParentContainer">		The parent container. </param>
        /***************************************************************************/
        public DocumentingFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer) // constructor
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_DOC;
            Description = DInstrument.TranslateTrim("ID_DESC_DOCUMENTING");

            // The view starts with these options off; the base class holds the flags.
            m_bFlowAllowed = false;
            m_bLeakTestAllowed = false;
            m_bSwitchTestAllowed = false;
            m_bMaxMinAllowed = false;
            m_bReliefTestAllowed = false;
            m_bZeroAllowed = false;

            SetWindowId(6);
        }

   
        /// <summary>
        /// Sets the delegate to handle a logging command
        /// </summary>
        public GUIButtonDelegate LogDel
        {
            // If MyChannelWindow is still null, the cast gives null and this assignment throws
            // NullReferenceException; a window of any other type makes the cast throw.
            set
            {
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                dcw.TakeReadingDel = value;
            }
        }

        /// <summary>
        /// Copies the elements one by one and replaces any earlier contents, so later changes to
        /// the caller's list do not reach this view.
        /// </summary>
        public void SetChannelIcons(List<System.Drawing.Image> imgList)
        {
            m_DocIconList.Clear();

            for (int i = 0; i < imgList.Count; i++)
            {
                m_DocIconList.Add(imgList[i]);
            }
        }

        public void ClearProcessIcons()
        {
            m_ProcessIconList.Clear();
        }

        public void SetProcessIcons(List<System.Drawing.Image> imgList)
        {
            m_ProcessIconList.Clear();

            for (int i = 0; i < imgList.Count; i++)
            {
                m_ProcessIconList.Add(imgList[i]);
            }
        }

        /// <summary>
        /// Only the description is translated again; the channel window is left as it is.
        /// </summary>
        public override void Refresh()
        {
            Description = DInstrument.TranslateTrim("ID_DESC_DOCUMENTING");
        }

        /// <summary>
        /// The window is created and added to the container only on the first call, and later calls
        /// reuse it. InitialiseView runs only when base.Create succeeds; if it fails, false is
        /// returned and the view stays uninitialised.
        /// </summary>
        public override bool Create()
        {
            bool bResult = false;

            if (MyChannelWindow == null)
            {
                MyChannelWindow = new DocChannelWindow();
                MyChannelWindow.AlwaysExpanded = true;
                MyContainer.Children.Add(MyChannelWindow);
            }

            if (base.Create())
            {
                InitialiseView();
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Loads the default or last used function settings from sdf
        /// </summary>
        public override void LoadFunctionData()
        {
            // Data is created only when none exists, so repeated loads keep the same settings
            // object before the base class loads into it.
            if (MyFunctionData == null)
            {
                MyFunctionData = new DocumentingFunctionData(GetWindowId(), Description);
            }

            base.LoadFunctionData();
        }

        public void setExpanded(bool bExpanded)
        {
            MyChannelWindow.AlwaysExpanded = bExpanded;
        }

        /// <summary>
        /// Initialise function to provided settings
        /// </summary>
        public override void InitialiseView()
        {
            MyChannelWindow.DecimalPlaces = 4;

            if (MyFunctionData != null)
            {
                // bInitialised ensures Serialise(true) runs only on the first initialisation with
                // data present.
                if (!bInitialised)
                {
                    MyFunctionData.Serialise(true);
                    bInitialised = true;
                }

                MeasureFunctionData tempData = (MeasureFunctionData)MyFunctionData;

                // Tare, filter, flow, alarm, secondary reading and the displayed strings are
                // cleared on every initialisation, whatever the data holds.
                MyChannelWindow.Tare = false;
                MyChannelWindow.Filter = false;
                MyChannelWindow.Flow = false;
                MyChannelWindow.Alarm = false;

                MyChannelWindow.Direction = E_IO_TYPE.IO_MEASURE;
                MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)WindowId;
                MyChannelWindow.SecondaryReadingEnabled = false;
                MyChannelWindow.Fullscale = "";
                MyChannelWindow.SetMainReadingString("");
                MyChannelWindow.Units = "";

                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;

                dcw.SetupWindowChannelIcons(m_DocIconList, m_ProcessIconList);
                dcw.ExitDel = ExitFunction;

                SetUpButtons();

                dcw.ReturnToMenuDel = ReturnToMenuFunction;
                dcw.MinimiseDel = DocMinimiseFunction;
            }

            // This runs even when MyFunctionData is null. WindowId is reassigned by the setpoint
            // handlers, so the area follows whichever window id was set last.
            MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)WindowId;
        }

        // method to set up doc view to document those items of interest
        public void UpdateView(ref DocChanData dc, E_DOC_MODE_TYPE e_DOC_MODE_TYPE)
        {
            // need to update LHS of display

            DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
            // A null MyChannelWindow casts to null, so this test skips updates made before Create.
            if (dcw != null)
            {
                switch (e_DOC_MODE_TYPE)
                {
                    // STARTING_PROC, and any mode not listed here, leaves the display unchanged.
                    case E_DOC_MODE_TYPE.STARTING_PROC:
                        break;
                    case E_DOC_MODE_TYPE.RUNNING_PROC:
                    case E_DOC_MODE_TYPE.FINISHED_PROC:
                    case E_DOC_MODE_TYPE.ADJUST_PROC:
                        {
                            dcw.UpdateProcData(ref dc);
                        }
                        break;
                    case E_DOC_MODE_TYPE.ANALYSIS:
                        {
                            dcw.UpdateAnalysisData(ref dc);
                        }
                        break;
                    case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                        {
                            dcw.UpdateSwitchProcData(ref dc);
                        }
                        break;
                }
            }
        }

        internal void SetMode(E_DOC_MODE_TYPE e_DOC_MODE_TYPE, int refChan, bool bAutoRamp)
        {
            if (MyChannelWindow != null)
            {
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                dcw.SetMode(e_DOC_MODE_TYPE, refChan, bAutoRamp);
            }
        }            

        /// <summary>
        /// Unlike the other forwarders, this one has no null check, so it throws if it is called
        /// before Create.
        /// </summary>
        internal void EnableRefInd(bool bEnabled)
        {
            DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
            dcw.EnableRefIndicator(bEnabled);
        }

        /// <summary>
        /// The full-scale values are stored only when the window exists; SetpointEdit uses them as
        /// its keypad limits.
        /// </summary>
        internal void SetReference(E_IO_TYPE Dir, int iRefArea, double negFs, double posFs)
        {
            if (MyChannelWindow != null)
            {
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                dcw.SetReference(Dir, iRefArea);
                m_dNegativeFS = negFs;
                m_dPositiveFS = posFs;
            }
        }

        /// <summary>
        /// The observed limits are replaced only when obsOut is true. When it is false,
        /// SecSetpointEdit ignores any older observed limits and uses the full-scale pair instead.
        /// </summary>
        internal void SetAnalysisWinId(int AnaChan, E_IO_TYPE Dir, double negFs, double posFs, bool obsOut)
        {
            if (MyChannelWindow != null)
            {
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                dcw.SetAnalysisWinId(Dir, AnaChan);
                observedOutput = obsOut;
                if (obsOut)
                {
                    m_dNegativeObs = negFs;
                    m_dPositiveObs = posFs;
                }
            }
        }

        internal void ChangeProcButton(E_DOC_MODE_TYPE mode)
        {
            if (MyChannelWindow != null)
            {
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                dcw.UpdateProcButton(mode);
            }
        }

        /// <summary>
        /// Set up the function view buttons
        /// </summary>
        protected void SetUpButtons()
        {
            // The nudge buttons and main-reading touch act on the reference window id, and the
            // secondary-reading touch acts on the analysis window id.
            if (MyChannelWindow != null)
            {
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                dcw.ButtonDown.TouchFunction = SetpointNudgeDown;
                dcw.ButtonUp.TouchFunction = SetpointNudgeUp;


                MyChannelWindow.MainReadingTouchFunction = SetpointEdit;
                MyChannelWindow.SecondaryReadingTouchFunction = SecSetpointEdit;
                MyChannelWindow.SettingsButton.TouchFunction = FunctionSettings;

            }

        }

        

        /// <summary>
        /// Opens a numeric keypad to allow the user to edit the current set point
        /// </summary>
        protected virtual void SetpointEdit()
        {
            // Editing is blocked while hold is on or a log is playing back. For example, after
            // SetReference(..., -10, 10) the keypad accepts values from -10 to 10, and entering 5
            // sets output 0 of m_RefWinId to 5.
            if (!DInstrument.HoldOn && !DInstrument.LogFunction.Playback)
            {
                if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_ENTER_SETPOINT"), MyChannelWindow.GetMainReadingString(), m_dPositiveFS, m_dNegativeFS) == DialogResult.OK)
                {
                    CheckParameters();
                    DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                    // WindowId stays switched to the reference id after the edit, which affects
                    // later FunctionArea assignments.
                    WindowId = dcw.m_RefWinId;
                    DLL.AmcSetOutput(WindowId, 0, Program.NumericKeypadNew.GetResultDouble());
                }
            }
        }

        protected virtual void SecSetpointEdit()
        {
            // Uses the observed limits when SetAnalysisWinId was last given obsOut true, otherwise
            // the full-scale limits, and writes to the analysis window id.
            if (!DInstrument.HoldOn && !DInstrument.LogFunction.Playback)
            {
                double dP = m_dPositiveFS;
                double dN = m_dNegativeFS;

                if (observedOutput)
                {
                    dP = m_dPositiveObs;
                    dN = m_dNegativeObs;
                }

                if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_ENTER_SETPOINT"), MyChannelWindow.GetSecondaryReadingString(), dP, dN) == DialogResult.OK)
                {
                    CheckParameters();
                    DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                    WindowId = dcw.m_AnalysisWinId;
                    DLL.AmcSetOutput(WindowId, 0, Program.NumericKeypadNew.GetResultDouble());
                }
            }
        }

        /// <summary>
        /// Set the measure functions reading to the appropriate value and unit. This method assumes that the parameter passed is in Base Units
        /// </summary>
        /// <param name="dReading">Reading value</param>
        /// <param name="iChannelIndex">The channel index this reading is associated with</param>
        /// <param name="eChannelState">Channel state of this reading</param>
        public override void UpdateValue(double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState)
        {
            base.UpdateValue(dReading, iChannelIndex, eChannelState);
        }

        /// <summary>
        /// This hook is empty here. It runs before every setpoint write and nudge so derived views
        /// can prepare parameters first.
        /// </summary>
        protected virtual void CheckParameters()
        {
            // Check if there are any parameters which need setting before a set point operation 
        }

        /// <summary>
        /// Nudges the set point up
        /// </summary>
        private void SetpointNudgeUp()
        {
            // Nudging is blocked while a process is active, unlike editing, which is blocked by
            // hold or playback.
            if (!ProcessActive)
            {
                CheckParameters();
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                WindowId = dcw.m_RefWinId;
                DLL.AmcSetpointNudgeUp(WindowId);
            }
        }

        /// <summary>
        /// Nudges the set point down
        /// </summary>
        private void SetpointNudgeDown()
        {
            if (!ProcessActive)
            {
                CheckParameters();
                DocChannelWindow dcw = (DocChannelWindow)MyChannelWindow;
                WindowId = dcw.m_RefWinId;
                DLL.AmcSetpointNudgeDown(WindowId);
            }
        }

        /// <summary>
        /// Handler for 'FunctionSettings' button click
        /// </summary>
        public override void FunctionSettings()
        {
            // With no process active, the submenu is chosen from channel 0's function type: volt
            // and millivolt types open DOC_10V_24V_OUTPUT, mA types open DOC_24V_LOOP, and any
            // other type does nothing. With a process active, the base handler runs.
            if (!ProcessActive)
            {
                E_MENU_ID currSubMenuId;
                E_FUNCTION_TYPE funcType = E_FUNCTION_TYPE.FUNCTION_NULL;
                E_IO_TYPE dir = E_IO_TYPE.IO_MEASURE;

                Program.Instrument.UserFunction.GetSelectedFunction(0, out funcType);
                Program.Instrument.UserFunction.GetFunctionDir(0, out dir);

                if (funcType == E_FUNCTION_TYPE.FUNCTION_VOLTS ||
                        funcType == E_FUNCTION_TYPE.FUNCTION_MV || funcType == E_FUNCTION_TYPE.FUNCTION_VOLTS_10V ||
                            funcType == E_FUNCTION_TYPE.FUNCTION_MV_10V || funcType == E_FUNCTION_TYPE.FUNCTION_VOLTS_24V ||
                                funcType == E_FUNCTION_TYPE.FUNCTION_MV_24V)
                {

                    currSubMenuId = E_MENU_ID.DOC_10V_24V_OUTPUT;
                    Program.navigationAddToTop(currSubMenuId);

                }
                else if(funcType == E_FUNCTION_TYPE.FUNCTION_MA || funcType == E_FUNCTION_TYPE.FUNCTION_MA_24V)
                {

                    currSubMenuId = E_MENU_ID.DOC_24V_LOOP;
                    Program.navigationAddToTop(currSubMenuId);

                }
            }
            else
            {
                base.FunctionSettings();
            }
        }
    }
}
