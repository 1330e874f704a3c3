/*
 * Specialises a channel window to show documenting results: up to four lines of channel,
 * calculation-type and result icons with heading and value labels, or, in the proportional
 * expanded layout, a reference reading and an analysis reading, each with its own error indicator
 * panel. Callers configure the window first: SetMode picks the display mode, SetReference and
 * SetAnalysisWinId give the two channel directions and window ids, SetupWindowChannelIcons
 * supplies the per-channel images, and ConfigureChannelIcons loads the pass, adjust and fail
 * images. The SetupMeasureWindow override then lays the window out by mode and window size, and
 * the SetupButtons family wires the buttons to the caller's delegates. After that,
 * UpdateAnalysisData, UpdateProcData and UpdateSwitchProcData push measured data into the labels,
 * readings and icons. A forms timer calls an optional dwell delegate on every tick while it is
 * enabled.
 */
using System;
using System.Collections.Generic;
using Welvirix;
using Welvirix.Controls;
using Welvirix.Utilities;
using System.Drawing;
using Resco.Drawing;
using Resco.UIElements;
using Welvirix.Doc;
using Welvirix.UI.Controls;
using System.Windows.Forms;

namespace NorleVel
{
    /// <summary>
    /// Summary description for DocChannelWindow.
    /// </summary>
    public partial class DocChannelWindow : NorleVel.Controls.ChannelWindow
    {
        /// <summary>
        /// Number of result lines. It sizes m_Result and matches the four DocIcon, CalcTypeIcon and
        /// ResultIcon sets and the four heading and value labels.
        /// </summary>
        private const int NUM_LINES = 4;

        /// <summary>
        /// The constructor fills these three lists in line order 1 to 4, so zero-based index i
        /// always refers to line i+1; UpdateAnalysisData, UpdateSwitchProcData and SetChannelIcons
        /// index them by channel number.
        /// </summary>
        private System.Collections.Generic.List<Welvirix.Controls.GUILabel> m_ValueLbls = new System.Collections.Generic.List<GUILabel>();
        private System.Collections.Generic.List<Welvirix.Controls.GUILabel> m_HeaderLbls = new System.Collections.Generic.List<GUILabel>();
        private System.Collections.Generic.List<Welvirix.Controls.GUIImage> m_ResultIcons = new System.Collections.Generic.List<GUIImage>();

        private List<Image> m_DarkImgList;
        /// <summary>
        /// Per-channel images from SetupWindowChannelIcons. The list is held by reference, so later
        /// changes to the caller's list show up the next time SetDocChannelIcons runs. It stays
        /// null until SetupWindowChannelIcons is called, and SetDocChannelIcons reads its Count.
        /// </summary>
        private List<Image> m_LightImgList;
        
        /// <summary>
        /// Channel image for each line. These are created in the constructor rather than in
        /// InitializeComponent, and the layout methods position them.
        /// </summary>
        Welvirix.Controls.GUIImage DocIcon1;
        Welvirix.Controls.GUIImage DocIcon2;
        Welvirix.Controls.GUIImage DocIcon3;
        Welvirix.Controls.GUIImage DocIcon4;

        /// <summary>
        /// Calculation-type image for each line, filled from prImgList in SetupWindowChannelIcons.
        /// SetIconsVisible only shows these in the maximised layout.
        /// </summary>
        Welvirix.Controls.GUIImage CalcTypeIcon1;
        Welvirix.Controls.GUIImage CalcTypeIcon2;
        Welvirix.Controls.GUIImage CalcTypeIcon3;
        Welvirix.Controls.GUIImage CalcTypeIcon4;

        /// <summary>
        /// Pass, adjust or fail image for each line. They start at 48x48, and SetIcons resizes them
        /// to Layout.TopRowIconSize when the analysis or switch-test layout is built.
        /// </summary>
        Welvirix.Controls.GUIImage ResultIcon1;
        Welvirix.Controls.GUIImage ResultIcon2;
        Welvirix.Controls.GUIImage ResultIcon3;
        Welvirix.Controls.GUIImage ResultIcon4;

        /// <summary>
        /// These stay null until ConfigureChannelIcons runs, so any result set before that call
        /// shows no image.
        /// </summary>
        private Image m_PassImage;
        private Image m_AdjustImage;
        private Image m_FailImage;

        private Image m_OpenImage;
        private Image m_CloseImage;

        /// <summary>
        /// Set to the number of light images given to SetupWindowChannelIcons. It decides how many
        /// lines the normal, collapsed and expanded layouts show and how wide the centred icon row
        /// is.
        /// </summary>
        private int m_NumChannelsInUse;
        /// <summary>
        /// Zero-based index of the reference channel, set by SetMode. In analysis mode that line's
        /// result icon is hidden, and the expanded layout skips its results line unless the mode is
        /// proportional.
        /// </summary>
        private int m_RefChannel;

        /// <summary>
        /// Source or measure direction of the reference and analysis channels.
        /// SetupExpandedProportionalWindow uses them to pick direction icons and to decide which
        /// reading is editable and gets the nudge buttons.
        /// </summary>
        internal E_IO_TYPE m_RefChannelDir;
        internal E_IO_TYPE m_AnaChannelDir;

        /// <summary>
        /// Window ids of the reference and analysis channels. They are cast to E_FUNCTION_AREA to
        /// fetch channel icons and passed to DLL.AmcSetOutput in the "Observed" case.
        /// </summary>
        internal int m_RefWinId;
        internal int m_AnalysisWinId;

        /// <summary>
        /// Optional callback. The normal and collapsed layouts invoke it with false and the
        /// expanded layout with true, each time just before the channel images are reassigned.
        /// </summary>
        internal OnResize ResizeDelegate;

        /// <summary>
        /// Last calculation result per channel, stored as int by SetChannelIcons(DocChanData). The
        /// channel number must lie in 0..3, or the store throws IndexOutOfRangeException.
        /// </summary>
        internal int[] m_Result = new int[NUM_LINES];

        private string m_InputFunction;
        private string m_InputFullScale;

        private string m_OutputFunction;

        private string m_InputUnits;
        private string m_OutputUnits;

        /// <summary>
        /// Display mode. It selects both the layout branch in SetupMeasureWindow and the button set
        /// in SetupButtons(E_DOC_MODE_TYPE).
        /// </summary>
        private E_MODE_TYPE m_Mode;
        /// <summary>
        /// Set by SetMode and only reported back through IsAutoRampMode.
        /// </summary>
        private bool m_bAutoRamp;

        /// <summary>
        /// True only after SetMode with FINISHED_PROC or FINISHED_SWITCH_PROC.
        /// SetupProportionalButtons reads it to turn Button1 into a save button.
        /// </summary>
        private bool m_bAdjustMode;

        /// <summary>
        /// Holds the heading texts followed by the value texts: with four of each, entries 0 to 3
        /// are headings and 4 to 7 are values. SetupMeasureWindow fills it.
        /// </summary>
        private string[] m_SavedValues;

        /// <summary>
        /// Caller-supplied button handlers. The SetupButtons variants assign them to Button1,
        /// SettingsButton and MinimiseButton, so they must be set before a layout or a mode change
        /// if the buttons are to respond.
        /// </summary>
        internal GUIButtonDelegate TakeReadingDel;
        internal GUIButtonDelegate ReturnToMenuDel; // used in adjust mode
        internal GUIButtonDelegate ExitDel;
        internal GUIButtonDelegate MinimiseDel;

        /// <summary>
        /// These defaults are translated when the window is constructed and can be replaced through
        /// SetTranslations. UpdateAnalysisData picks span or reading text per calculation type and
        /// uses the reference text on the reference line.
        /// </summary>
        private string m_SpanStr = DInstrument.Translate("ID_DOC_CALC_SPAN");
        private string m_RdgStr = DInstrument.Translate("ID_DOC_CALC_RDG");
        private string m_RefText = DInstrument.Translate("ID_DOC_CHAN_TYPE_REF");

        /// <summary>
        /// Headings for the four switch-test lines, translated in the constructor and written by
        /// UpdateSwitchProcData.
        /// </summary>
        private string m_ActStr;
        private string m_DeActStr;
        private string m_InitialStateStr;
        private string m_HystStr;


        /// <summary>
        /// Callback run on every dwell timer tick, not just once.
        /// </summary>
        public delegate void DwellDelegate();
        /// <summary>
        /// Receives true when the window lays out expanded, false otherwise.
        /// </summary>
        internal delegate void OnResize(bool bMaximising);
        private DwellDelegate m_DwellDel;      
        /// <summary>
        /// Forms timer: while enabled it ticks repeatedly every Interval milliseconds until it is
        /// disabled.
        /// </summary>
        Timer DwellTimer = new Timer();

        /// <summary>
        /// 
        /// </summary>
        public DocChannelWindow()
        {
            // Builds the InitializeComponent children first, so the icons created below are added
            // to Children after them.
            InitializeComponent();
            // The tick handler is attached once here, so EnableDwell only has to set the delegate
            // and the interval.
            DwellTimer.Enabled = false;
            DwellTimer.Tick += new System.EventHandler(DwellTimer_Tick);

            // CenterStretch scales each image to the control's size, which SetIcons and the
            // layouts set later.
            DocIcon1 = new Welvirix.Controls.GUIImage();
            DocIcon2 = new Welvirix.Controls.GUIImage();
            DocIcon3 = new Welvirix.Controls.GUIImage();
            DocIcon4 = new Welvirix.Controls.GUIImage();
            DocIcon1.ImageSizeMode = ImageSizeMode.CenterStretch;
            DocIcon2.ImageSizeMode = ImageSizeMode.CenterStretch;
            DocIcon3.ImageSizeMode = ImageSizeMode.CenterStretch;
            DocIcon4.ImageSizeMode = ImageSizeMode.CenterStretch;

            CalcTypeIcon1 = new Welvirix.Controls.GUIImage();
            CalcTypeIcon2 = new Welvirix.Controls.GUIImage();
            CalcTypeIcon3 = new Welvirix.Controls.GUIImage();
            CalcTypeIcon4 = new Welvirix.Controls.GUIImage();
            CalcTypeIcon1.ImageSizeMode = ImageSizeMode.CenterStretch;
            CalcTypeIcon2.ImageSizeMode = ImageSizeMode.CenterStretch;
            CalcTypeIcon3.ImageSizeMode = ImageSizeMode.CenterStretch;
            CalcTypeIcon4.ImageSizeMode = ImageSizeMode.CenterStretch;

            ResultIcon1 = new Welvirix.Controls.GUIImage();
            ResultIcon2 = new Welvirix.Controls.GUIImage();
            ResultIcon3 = new Welvirix.Controls.GUIImage();
            ResultIcon4 = new Welvirix.Controls.GUIImage();
            ResultIcon1.ImageSizeMode = ImageSizeMode.CenterStretch;
            ResultIcon2.ImageSizeMode = ImageSizeMode.CenterStretch;
            ResultIcon3.ImageSizeMode = ImageSizeMode.CenterStretch;
            ResultIcon4.ImageSizeMode = ImageSizeMode.CenterStretch;

            // Starting size only; SetIcons later overrides it with Layout.TopRowIconSize.
            ResultIcon1.Size = new Size(48, 48);
            ResultIcon2.Size = new Size(48, 48);
            ResultIcon3.Size = new Size(48, 48);
            ResultIcon4.Size = new Size(48, 48);

            // The returned images are discarded here; ConfigureChannelIcons stores the result
            // images for use.
            ListIcons.GetDocInLimits();
            ListIcons.GetDocAdjust();
            ListIcons.GetDocFail();

            // Adding the icons as children makes them part of the window. SetIconsVisible then
            // decides which ones show.
            this.Children.Add(DocIcon1);
            this.Children.Add(DocIcon2);
            this.Children.Add(DocIcon3);
            this.Children.Add(DocIcon4);

            this.Children.Add(CalcTypeIcon1);
            this.Children.Add(CalcTypeIcon2);
            this.Children.Add(CalcTypeIcon3);
            this.Children.Add(CalcTypeIcon4);

            this.Children.Add(ResultIcon1);
            this.Children.Add(ResultIcon2);
            this.Children.Add(ResultIcon3);
            this.Children.Add(ResultIcon4);

            // The order must stay 1 to 4 so that list index i matches line i+1.
            m_ValueLbls.Add(Value1);
            m_ValueLbls.Add(Value2);
            m_ValueLbls.Add(Value3);
            m_ValueLbls.Add(Value4);

            m_HeaderLbls.Add(Heading1);
            m_HeaderLbls.Add(Heading2);
            m_HeaderLbls.Add(Heading3);
            m_HeaderLbls.Add(Heading4);

            // Headings start empty, so nothing shows until UpdateAnalysisData or
            // UpdateSwitchProcData writes them.
            for (int i = 0; i < m_HeaderLbls.Count; i++)
            {
                m_HeaderLbls[i].Text = string.Empty;
            }

            m_ResultIcons.Add(ResultIcon1);
            m_ResultIcons.Add(ResultIcon2);
            m_ResultIcons.Add(ResultIcon3);
            m_ResultIcons.Add(ResultIcon4);

            // One slot per heading plus one per value: 4 + 4 = 8.
            m_SavedValues = new string[(m_HeaderLbls.Count + m_ValueLbls.Count)];

            // The switch-test heading strings are translated once per window here.
            m_ActStr = DInstrument.Translate("ID_DOC_ACTUATE");
            m_DeActStr = DInstrument.Translate("ID_DOC_DEACTUATE");
            m_InitialStateStr = DInstrument.Translate("ID_SWITCH_INITIAL_STATE");
            m_HystStr = DInstrument.Translate("ID_DOC_HYSTERESIS");
        }

        /// <summary>
        /// 
        /// </summary>
        public string InputFunction
        {
            // Copied into InputFunctionBox by SetupExpandedProportionalWindow. If that text is
            // exactly "Observed" (case-sensitive), the layout hides the nudge buttons and calls
            // DLL.AmcSetOutput with zeros.
            get { return m_InputFunction; }
            set { m_InputFunction = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string InputFullScale
        {
            get { return m_InputFullScale; }
            set { m_InputFullScale = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string OutputFunction
        {
            // Copied into OutputFunctionBox by the proportional expanded layout.
            get { return m_OutputFunction; }
            set { m_OutputFunction = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string InputUnits
        {
            // Shown in InputUnitsBox after the box has been sized for a long sample unit string.
            get { return m_InputUnits; }
            set { m_InputUnits = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string OutputUnits
        {
            // Shown in OutputUnitsBox in the proportional expanded layout.
            get { return m_OutputUnits; }
            set { m_OutputUnits = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public E_MODE_TYPE Mode
        {
            // Setting Mode directly changes only the layout choice. Unlike SetMode, it neither
            // clears the adjust flag nor re-runs SetupButtons.
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        #region DWELL TIMER

        /// <summary>
        /// Fires on each interval while the timer is enabled. DisableDwell clears the delegate, so
        /// a tick after that does nothing.
        /// </summary>
        private void DwellTimer_Tick(Object sender, EventArgs e)
        {
            if (m_DwellDel != null)
            {
                m_DwellDel();
            }
        }

        /// <summary>
        /// Replaces any earlier delegate and interval, then starts the timer. del then runs every
        /// timeMs milliseconds until DisableDwell.
        /// </summary>
        public void EnableDwell(int timeMs, DwellDelegate del)
        {
            m_DwellDel = del;
            DwellTimer.Interval = timeMs;
            DwellTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the timer before clearing the delegate. The null check in DwellTimer_Tick covers a
        /// tick that arrives after the clear.
        /// </summary>
        public void DisableDwell()
        {
            DwellTimer.Enabled = false;
            m_DwellDel = null;
        }


        /// <summary>
        /// True from EnableDwell or ResetDwell until DisableDwell.
        /// </summary>
        public bool IsDwellRunning()
        {
            return DwellTimer.Enabled;
        }

        /// <summary>
        /// Turning Enabled off and on restarts the countdown, so the next tick comes a full
        /// interval from now. The delegate and interval stay as they were, and if no delegate is
        /// set the ticks do nothing.
        /// </summary>
        public void ResetDwell()
        {
            DwellTimer.Enabled = false;
            DwellTimer.Enabled = true;
        }

        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="spanStr"></param>
        /// <param name="rdgStr"></param>
        /// <param name="refStr"></param>
        public void SetTranslations(string spanStr, string rdgStr, string refStr)
        {
            // Affects only later UpdateAnalysisData calls; labels that already show text keep it
            // until the next update.
            m_SpanStr = spanStr;
            m_RdgStr = rdgStr;
            m_RefText = refStr;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetupWindowChannelIcons(List<Image> lightImgList, List<Image> prImgList)
        {
            // The light image count sets the number of channels in use, for example three images
            // mean three visible lines.
            m_NumChannelsInUse = lightImgList.Count;
            m_LightImgList = lightImgList;

            // Only the first four entries have a calculation-type icon; the default case ignores
            // any further entries.
            for (int i = 0; i < prImgList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            CalcTypeIcon1.Image = prImgList[i];
                            break;
                        }
                    case 1:
                        {
                            CalcTypeIcon2.Image = prImgList[i];
                            break;
                        }
                    case 2:
                        {
                            CalcTypeIcon3.Image = prImgList[i];
                            break;
                        }
                    case 3:
                        {
                            CalcTypeIcon4.Image = prImgList[i];
                            break;
                        }
                    default:
                        break;
                }
            }

            // Clears every result image so that no earlier pass, adjust or fail mark shows on the
            // new channel set.
            ResultIcon1.Image = null;
            ResultIcon2.Image = null;
            ResultIcon3.Image = null;
            ResultIcon4.Image = null;
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetIcons()
        {
            // All twelve icons get one common size and are brought to the front of the other
            // children. SetupMeasureWindow calls this before reading DocIcon1.Height as its line
            // height, so that height is always TopRowIconSize.
            List<Welvirix.Controls.GUIImage> images = new List<Welvirix.Controls.GUIImage>();

            images.Add(DocIcon1);
            images.Add(DocIcon2);
            images.Add(DocIcon3);
            images.Add(DocIcon4);

            images.Add(ResultIcon1);
            images.Add(ResultIcon2);
            images.Add(ResultIcon3);
            images.Add(ResultIcon4);

            images.Add(CalcTypeIcon1);
            images.Add(CalcTypeIcon2);
            images.Add(CalcTypeIcon3);
            images.Add(CalcTypeIcon4);

            foreach (Welvirix.Controls.GUIImage img in images)
            {
                img.Size = Layout.TopRowIconSize;
                img.BringToFront();
            }
        }

        
        /// <summary>
        /// 
        /// </summary>
        protected override void SetupMeasureWindow()
        {
            // Takes a snapshot of the current heading and value texts before
            // base.SetupMeasureWindow runs: headings go into slots 0 to 3 and values into 4 to 7.
            int numHeadings = m_HeaderLbls.Count;
            for (int i = 0; i < m_HeaderLbls.Count; i++)
            {
                m_SavedValues[i] = m_HeaderLbls[i].Text;
            }

            for (int i = 0; i < m_ValueLbls.Count; i++)
            {
                m_SavedValues[i + numHeadings] = m_ValueLbls[i].Text;
            }

            // Set before the base call so the base layout sees the MaxMin utility.
            WinSpec.Utility = E_UTILITY_TYPE.MaxMin;

            // The base class builds the standard channel window first; the branches below then
            // hide, resize or move its elements.
            base.SetupMeasureWindow();

            // The analysis and switch-test modes use the line-based layout. Every other mode,
            // including PROPORTIONAL, goes to the else branch.
            if (m_Mode == E_MODE_TYPE.ANALYSIS_MODE ||
                (m_Mode == E_MODE_TYPE.SWITCH_TEST))
            {
                TaskIcon.Visible = false;
                DirectionIcon.Visible = false;
                UnitsBox.Visible = false;
                FullScaleBox.Visible = false;
                MainReading.Visible = false;
                CaptionBox.Visible = true;

                SensorType.Visible = false;
                SecondaryReading.Visible = false;

                // Hides all four lines first; the chosen layout then shows only the lines in use.
                for (int iLine = 0; iLine < 4; iLine++)
                {
                    SetResultsLineVisible(iLine + 1, false);
                    SetIconsVisible(iLine + 1, false, true);
                }

                // Must run before the next lines, which read DocIcon1.Height as the line height.
                SetIcons();

                if (Layout.Expanded)
                {
                    // The four lines end at the bottom of Heading3 as the base placed it. For
                    // example, height 40 with Heading3 at Y 200 and 30 high gives dataBot 230 and
                    // dataTop 230 - 160 = 70.
                    int height = DocIcon1.Height;
                    int dataBot = (Heading3.Location.Y + Heading3.Height);
                    int dataTop = (dataBot - (height * 4));

                    SetupChannelDisplayExpanded(dataTop, height);
                    // Sizes the caption for the translated "go to" text plus a worst-case sample
                    // of eight digits and five letters.
                    GText.FitText(ref CaptionBox, DInstrument.Translate("ID_GO_TO") + "99999999 aaaaa", E_TEXT_TYPE.AlphaNumeric);

                    // ensure text for labels is wide enough
                    GText.FitText(ref Heading1, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);
                    GText.FitText(ref Heading2, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);
                    GText.FitText(ref Heading3, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);
                    GText.FitText(ref Heading4, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);

                    // Value labels are sized with a numeric sample of nine characters, the same
                    // length as the heading sample.
                    GText.FitText(ref Value1, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
                    GText.FitText(ref Value2, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
                    GText.FitText(ref Value3, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
                    GText.FitText(ref Value4, "XXXXXXXXX", E_TEXT_TYPE.Numeric);

                    // Reads the instrument's current DocMode to choose the button set.
                    SetupButtons();
                    // In switch-test mode the units box is reused as the test-cycle line. It is
                    // sized for the cycle text plus "99/99" and starts empty; UpdateSwitchProcData
                    // fills it when more than one cycle is run.
                    if (m_Mode == E_MODE_TYPE.SWITCH_TEST)
                    {
                        GText.FitText(ref UnitsBox, DInstrument.Translate("ID_DOC_TEST_CYCLE") + " 99/99", E_TEXT_TYPE.AlphaNumeric);
                        // Centres the box within a 272-pixel span, directly under the caption. For
                        // example, a 120-wide box gives x = (272 - 120) / 2 = 76.
                        UnitsBox.Location = new Point((272 - UnitsBox.Width) / 2, ((CaptionBox.Location.Y + CaptionBox.Height)));
                        UnitsBox.Text = "";
                        UnitsBox.TextAlignment = Alignment.TopLeft;
                        // Re-fits the caption to its actual text after the "go to" sizing above.
                        GText.FitText(ref CaptionBox, Caption, E_TEXT_TYPE.AlphaNumeric); 
                    }
                    else
                    {
                        // The analysis mode re-sizes the labels and repeats the expanded line
                        // layout with them.
                        SetupExpandedAnalysisWindow();
                    }
                }
                else if (WinSpec.WindowSize == ChannelWindowManager.E_WINDOW_SIZE.WindowCollapsed)               
                {
                    // The collapsed layout only positions the icon row; it does not hide the
                    // reading controls as the normal layout does.
                    SetupChannelDisplayCollapsed(); 
                }
                else
                {
                    SetupChannelDisplayNormal();                    
                }
            }
            else
            {
                if (Layout.Expanded)
                {					
                    // Non-line modes such as PROPORTIONAL show the reference and analysis readings
                    // stacked instead of result lines.
                    SetupExpandedProportionalWindow();
                }
                else if (WinSpec.WindowSize == ChannelWindowManager.E_WINDOW_SIZE.WindowCollapsed)               
                {
                    SetupChannelDisplayCollapsed(); 
                }
                else
                {
                    SetupChannelDisplayNormal();
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupExpandedAnalysisWindow()
        {
            // Called after the line layout in SetupMeasureWindow, so it starts from the positions
            // that layout produced.
            DirectionIcon.Visible = false;

            // Each label takes half of the width left after three icons and two spacings. For
            // example, window 480, three 40-pixel icons and spacing 4 give (480 - 128) / 2 = 176.
            int w = (Layout.WindowSize.Width - (DocIcon1.Width + CalcTypeIcon1.Width + ResultIcon1.Width + (Layout.HorizontalSpacing * 2))) / 2;

            // Headings and values share one size, so each pair fills the row between the
            // calculation icon and the result icon.
            Size sz = new Size(w, Layout.ResultsDataSize.Height);
            Heading1.Size = sz;
            Heading2.Size = sz;
            Heading3.Size = sz;
            Heading4.Size = sz;

            Value1.Size = sz;
            Value2.Size = sz;
            Value3.Size = sz;
            Value4.Size = sz;

            // Heading3 already sits where the preceding line layout put it and now has its new
            // height, so dataTop is derived from those values.
            int height = DocIcon1.Height;
            int dataBot = (Heading3.Location.Y + Heading3.Height);
            int dataTop = (dataBot - (height * 4));

            SetupChannelDisplayExpanded(dataTop, height);
            GText.FitText(ref CaptionBox, DInstrument.Translate("ID_GO_TO") + "99999999 aaaaa", E_TEXT_TYPE.AlphaNumeric);

            // ensure text for labels is wide enough
            GText.FitText(ref Heading1, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);
            GText.FitText(ref Heading2, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);
            GText.FitText(ref Heading3, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);
            GText.FitText(ref Heading4, "XXXXXXXXX", E_TEXT_TYPE.AlphaNumeric);

            GText.FitText(ref Value1, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
            GText.FitText(ref Value2, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
            GText.FitText(ref Value3, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
            GText.FitText(ref Value4, "XXXXXXXXX", E_TEXT_TYPE.Numeric);
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupExpandedProportionalWindow()
        {
            // remove/set invisible icons and labels
            TaskIcon.Visible = false;
            DirectionIcon.Visible = false;
            UnitsBox.Visible = false;
            FullScaleBox.Visible = false;
            SensorType.Visible = false;
            ChannelIcon.Visible = false;
            CaptionBox.Visible = false;
            // This layout shows readings instead of result lines, so all four lines and their
            // icons are hidden.
            for (int iLine = 0; iLine < 4; iLine++)
            {
                SetResultsLineVisible(iLine + 1, false);
                SetIconsVisible(iLine + 1, false, true);
            }

            // Y position of the divider between the reference half and the analysis half. For
            // example, a window 272 high gives 272 / 2 - 14 = 122.
            int height = Height / 2 - 14;
            // The caption takes the full-width top strip, left-aligned.
            CaptionBox.Location = new Point(4, 0);
            CaptionBox.Size = new Size(470, 48);
            CaptionBox.Font = new Font("Arial Unicode MS", 14, FontStyle.Bold);
            CaptionBox.TextAlignment = Alignment.MiddleLeft;
            CaptionBox.Visible = true;

            // goto divider
            DocDividerGoTo.Image = DocumentingIcons.GetDocDivider();
            // Thin divider under the caption strip.
            DocDividerGoTo.Location = new Point(0, 23);
            DocDividerGoTo.Visible = true;

            // input & output box
            SetFunctionAreaIcon((E_FUNCTION_AREA)m_RefWinId, ref InputChannelIcon);
            // The input row uses the layout positions moved down 14 pixels, leaving room for the
            // caption strip and divider.
            Point iconloc = new Point(Layout.ChannelIconPosition.X, Layout.ChannelIconPosition.Y + 14);
            InputChannelIcon.Location = iconloc;
            InputChannelIcon.Size = Layout.TopRowIconSize;
            InputChannelIcon.Visible = true;

            // Both direction branches at the end of this method move this icon again, to
            // Layout.DirectionIconPosition shifted by 14.
            InputDirectionIcon.Location = new Point(iconloc.X + InputChannelIcon.Size.Width + 2, iconloc.Y);

            InputFunctionBox.Location = new Point(Layout.CaptionPosition.X, Layout.CaptionPosition.Y + 14);
            InputFunctionBox.Size = Layout.CaptionSize;
            InputFunctionBox.Text = InputFunction;
            InputFunctionBox.Visible = true;
          
            InputUnitsBox.Size = Layout.UnitsSize;
            // Units start at the horizontal middle of the window, on the same row as the function
            // text.
            InputUnitsBox.Location = new Point(Size.Width / 2, InputFunctionBox.Location.Y);
            InputUnitsBox.Text = InputUnits;
            InputUnitsBox.Visible = true;
            InputUnitsBox.Font = new Font("Arial Unicode MS", 18, FontStyle.Bold);

            // reference meter
            MainReading.Location = new Point(iconloc.X, iconloc.Y + InputChannelIcon.Height);
            // The reference reading sits directly under the input channel icon and is 75 pixels
            // high. The nudge button heights below are derived from this height.
            MainReading.Height = 75;

            // The panel is placed at a fixed position and size. Its bar is centred horizontally: a
            // window 480 wide with a 300-wide bar gives X (480 - 300) / 2 = 90.
            gRefErrorIndicatorPanel.IndicatorMinMaxScale = 3;
            gRefErrorIndicatorPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 128, 0, 0, 266, 58);
            gRefErrorIndicatorPanel.CalErrorBarLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, (Size.Width - Layout.CalIndicatorBarSize.Width) / 2, 22, 0, 0, Layout.CalIndicatorBarSize.Width, Layout.CalIndicatorBarSize.Height);
            // The tolerance labels are centred on points at two thirds, one third and one half of
            // the bar. With bar X 90 and width 300, the positive label is centred at 90 + 300 / 3
            // * 2 = 290; the integer division happens before the multiply.
            gRefErrorIndicatorPanel.PosTolLabelLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, gRefErrorIndicatorPanel.CalErrorBarLayout.Location.X + (gRefErrorIndicatorPanel.CalErrorBarLayout.Width / 3 * 2) - (Layout.UpperSpanToleranceSize.Width / 2), 0, 0, 0, Layout.UpperSpanToleranceSize.Width, Layout.UpperSpanToleranceSize.Height);
            gRefErrorIndicatorPanel.NegTolLabelLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, gRefErrorIndicatorPanel.CalErrorBarLayout.Location.X + (gRefErrorIndicatorPanel.CalErrorBarLayout.Width / 3) - (Layout.LowerSpanToleranceSize.Width / 2), 0, 0, 0, Layout.LowerSpanToleranceSize.Width, Layout.LowerSpanToleranceSize.Height);
            gRefErrorIndicatorPanel.IndicatorNameLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, Layout.IndicatorNameSize.Width, Layout.IndicatorNameSize.Height);
            gRefErrorIndicatorPanel.ZeroTolLabelLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, gRefErrorIndicatorPanel.CalErrorBarLayout.Location.X + (gRefErrorIndicatorPanel.CalErrorBarLayout.Width / 2) -(Layout.ZeroSpanToleranceSize.Width / 2), 0, 0, 0, Layout.ZeroSpanToleranceSize.Width, Layout.ZeroSpanToleranceSize.Height);
            gRefErrorIndicatorPanel.PercentSpanLabelSize = new Size(Layout.PercentSpanTxtSize.Width, Layout.PercentSpanTxtSize.Height);
            gRefErrorIndicatorPanel.IndicatorArrowSize = new Size(Layout.IndicatorArrowSize.Width, Layout.IndicatorArrowSize.Height);
            // The reference panel's name uses the trimmed translation.
            gRefErrorIndicatorPanel.IndicatorName = DInstrument.TranslateTrim("ID_DOC_CHAN_TYPE_REF");
            gRefErrorIndicatorPanel.SetEnabled = true;
            gRefErrorIndicatorPanel.CalErrorMeterVisible = true;
            gRefErrorIndicatorPanel.Visible = true;

            // analysis divider
            DocDivider.Image = DocumentingIcons.GetDocDivider();
            // The second half starts at the computed mid height.
            DocDivider.Location = new Point(0, height);
            DocDivider.Visible = true;

            // output box
            SetFunctionAreaIcon((E_FUNCTION_AREA)m_AnalysisWinId, ref OutputChannelIcon);
            // The output icon sits two pixels below the analysis divider.
            OutputChannelIcon.Location = new Point(2, DocDivider.Location.Y + 2);
            OutputChannelIcon.Size = Layout.TopRowIconSize;
            OutputChannelIcon.Visible = true;

            // The output row is chained left to right with 2-pixel gaps: channel icon, direction
            // icon, then function text.
            OutputDirectionIcon.Location = new Point(OutputChannelIcon.Location.X + OutputChannelIcon.Size.Width + 2, OutputChannelIcon.Location.Y);

            OutputFunctionBox.Location = new Point(OutputDirectionIcon.Location.X + OutputDirectionIcon.Size.Width + 2, OutputDirectionIcon.Location.Y);
            OutputFunctionBox.Size = Layout.CaptionSize; 
            OutputFunctionBox.Text = OutputFunction;
            OutputFunctionBox.Visible = true;
            // This compares the input function text, not the output one; when it is exactly
            // "Observed", the analysis window's output is set to zero through AmcSetOutput.
            if (InputFunctionBox.Text == "Observed")
            {
                DLL.AmcSetOutput(m_AnalysisWinId, 0, 0);
            }
            
            OutputUnitsBox.Size = Layout.UnitsSize;
            // Output units start at mid width on the output function row, matching the input row.
            OutputUnitsBox.Location = new Point(Size.Width / 2, OutputFunctionBox.Location.Y);
            OutputUnitsBox.Text = OutputUnits;
            OutputUnitsBox.Visible = true;
            OutputUnitsBox.Font = new Font("Arial Unicode MS", 20, FontStyle.Bold);

            ChannelIcon.Visible = false;

            // Default position under the output direction icon. The source branch below moves it,
            // and the analysis panel below is placed from this position.
            SecondaryReading.Location = new Point(2, OutputDirectionIcon.Location.Y + OutputDirectionIcon.Height);
            SecondaryReading.Size = new Size(260, 75);

            // need the found sizes 
            GText.FitText(ref InputFunctionBox, "|WWWWyWWWWpWWWW|", E_TEXT_TYPE.AlphaNumericSymbol);
            GText.FitText(ref OutputFunctionBox, "|WWWWyWWWWpWWWW|", E_TEXT_TYPE.AlphaNumericSymbol);
            // Both units boxes are sized for a long sample unit string so any unit text fits.
            GText.FitText(ref InputUnitsBox, "InH2O@40oCy", E_TEXT_TYPE.AlphaNumeric);
            GText.FitText(ref OutputUnitsBox, "InH2O@40oCy", E_TEXT_TYPE.AlphaNumeric);

            // Wires Button1, SettingsButton and MinimiseButton for the current mode before the
            // nudge buttons are set up below.
            SetupButtons();

            gAnalysisErrorIndicatorPanel.IndicatorMinMaxScale = 3;
            // Sits directly under SecondaryReading as positioned at this point, before the source
            // branch moves it.
            gAnalysisErrorIndicatorPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, SecondaryReading.Location.Y + SecondaryReading.Height, 0, 0, 266, 58);
            gAnalysisErrorIndicatorPanel.CalErrorBarLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, (Size.Width - Layout.CalIndicatorBarSize.Width) / 2, 22, 0, 0, Layout.CalIndicatorBarSize.Width, Layout.CalIndicatorBarSize.Height);
            // The tolerance label positions are taken from the reference panel's bar. That matches
            // this panel only because both bars use the same X and width formula, so any change
            // must be made to both.
            gAnalysisErrorIndicatorPanel.PosTolLabelLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, gRefErrorIndicatorPanel.CalErrorBarLayout.Location.X + (gRefErrorIndicatorPanel.CalErrorBarLayout.Width / 3 * 2) - (Layout.UpperSpanToleranceSize.Width / 2), 0, 0, 0, Layout.UpperSpanToleranceSize.Width, Layout.UpperSpanToleranceSize.Height);
            gAnalysisErrorIndicatorPanel.NegTolLabelLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, gRefErrorIndicatorPanel.CalErrorBarLayout.Location.X + (gRefErrorIndicatorPanel.CalErrorBarLayout.Width / 3) - (Layout.LowerSpanToleranceSize.Width / 2), 0, 0, 0, Layout.LowerSpanToleranceSize.Width, Layout.LowerSpanToleranceSize.Height);
            gAnalysisErrorIndicatorPanel.ZeroTolLabelLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, gRefErrorIndicatorPanel.CalErrorBarLayout.Location.X + (gRefErrorIndicatorPanel.CalErrorBarLayout.Width / 2) - (Layout.ZeroSpanToleranceSize.Width / 2), 0, 0, 0, Layout.ZeroSpanToleranceSize.Width, Layout.ZeroSpanToleranceSize.Height);
            gAnalysisErrorIndicatorPanel.IndicatorNameLayout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, Layout.IndicatorNameSize.Width, Layout.IndicatorNameSize.Height);
            gAnalysisErrorIndicatorPanel.PercentSpanLabelSize = new Size(Layout.PercentSpanTxtSize.Width, Layout.PercentSpanTxtSize.Height);
            gAnalysisErrorIndicatorPanel.IndicatorArrowSize = new Size(Layout.IndicatorArrowSize.Width, Layout.IndicatorArrowSize.Height);
            // Unlike the reference panel, this name uses the untrimmed translation.
            gAnalysisErrorIndicatorPanel.IndicatorName = DInstrument.Translate("ID_DOC_CALC_SPAN");
            gAnalysisErrorIndicatorPanel.SetEnabled = true;
            gAnalysisErrorIndicatorPanel.CalErrorMeterVisible = true;

            // The nudge buttons start hidden. Only the source-reference branch below shows them,
            // and only when the function is not "Observed".
            ButtonDown.Visible = false;
            ButtonUp.Visible = false;

            // input box
            if (m_AnaChannelDir == E_IO_TYPE.IO_SOURCE)
            {
                // When the analysis channel is a source, its reading becomes an editable, rounded,
                // bordered box; otherwise it is a plain measured reading.
                OutputDirectionIcon.Size = Layout.TopRowIconSize;
                OutputDirectionIcon.Image = ListIcons.GetSourceIcon();
                OutputDirectionIcon.Visible = true;

                // Placed one icon height below the mid divider.
                SecondaryReading.Location = new Point(4, (height + OutputChannelIcon.Size.Height));
                SecondaryReading.Size = new Size(266, 75);
                SecondaryReading.Visible = true;

                // The reading is narrowed to make room for a button and a spacing. For example,
                // 266 - (40 + 4) = 222.
                SecondaryReading.Width -= (ButtonUp.Width + Layout.HorizontalSpacing);

                // Starts at a large font and is then fitted to the worst-case reading "-9.999999".
                SecondaryReading.Font = new Font("Arial Unicode MS", 68, FontStyle.Bold);
				GText.FitText(ref SecondaryReading, "-9.999999", E_TEXT_TYPE.Numeric);
				SecondaryReading.TextAlignment = Alignment.TopCenter;                
                SecondaryReading.BorderColor = MainReading.ForeColor;
                SecondaryReading.RoundedCornerStyles = RoundedCornerStyles.TopLeft | RoundedCornerStyles.TopRight | RoundedCornerStyles.BottomLeft | RoundedCornerStyles.BottomRight;
                SecondaryReading.RoundedCornerRadius = 8;
                SecondaryReading.BorderThickness = 2;
                SecondaryReading.BackColor = Colours.CHANNEL_WINDOW_EDITBOX_BACKCOLOR;
                // The reference branch below reassigns MainReadingForeColor later, so this reading
                // keeps the value it had at this point.
                SecondaryReading.ForeColor = MainReadingForeColor;

                // Lets the user enter the analysis value.
                SetSecondaryReadingEditable(true);
            }
            else
            {
                OutputDirectionIcon.Size = Layout.TopRowIconSize;
                // A measured analysis channel gets the measure icon and a read-only reading in a
                // smaller font.
                OutputDirectionIcon.Image = ListIcons.GetMeasureIcon();
                OutputDirectionIcon.Visible = true;

                SecondaryReading.Visible = true;
                SecondaryReading.Size = new Size(260, 75);
                SecondaryReading.Font = new Font("Arial Unicode MS", 49, FontStyle.Bold);
            }

            // output box
            if (m_RefChannelDir == E_IO_TYPE.IO_SOURCE)
            {
                // A sourced reference gets the source icon, an editable main reading and up/down
                // nudge buttons.
                Point loc = new Point(Layout.DirectionIconPosition.X, Layout.DirectionIconPosition.Y + 14);
                InputDirectionIcon.Size = Layout.TopRowIconSize;
                InputDirectionIcon.Location = loc;
                InputDirectionIcon.Image = ListIcons.GetSourceIcon();
                InputDirectionIcon.Visible = true;

                int x = ButtonDown.Location.X;
                int y = ButtonDown.Location.Y;
                int x2 = ButtonUp.Location.X;
                int y2 = ButtonUp.Location.Y;

                ButtonDown.Image = ButtonIcons.GetNudgeDown();
                ButtonUp.Image = ButtonIcons.GetNudgeUp();

                // Each button is half the reading height and they are stacked: 75 / 2 = 37, so up
                // sits at the reading's Y and down at Y + 37.
                ButtonDown.Height = MainReading.Size.Height / 2;
                ButtonUp.Height = MainReading.Size.Height / 2;

                // Both buttons are right-aligned, one spacing in from the window edge. The x and y
                // values read above are replaced here before use.
                x = Width - ButtonDown.Width - Layout.HorizontalSpacing;
                x2 = x;
                y2 = MainReading.Location.Y;
                y = y2 + ButtonUp.Height;

                ButtonDown.Location = new Point(x, y);
                ButtonUp.Location = new Point(x2, y2);

                // Reset to 266 x 75 and then narrowed by one button plus a spacing, so the reading
                // does not overlap the buttons.
                MainReading.Size = new Size(266, 75);
                MainReading.Width -= (ButtonUp.Width + Layout.HorizontalSpacing);

                MainReading.Font = new Font("Arial Unicode MS", 44, FontStyle.Bold);
				GText.FitText(ref MainReading, "-9.999999", E_TEXT_TYPE.Numeric);
                MainReading.TextAlignment = Alignment.TopCenter;
                MainReading.BorderColor = MainReading.ForeColor;
                MainReading.RoundedCornerStyles = (RoundedCornerStyles.TopLeft | RoundedCornerStyles.TopRight | RoundedCornerStyles.BottomLeft | RoundedCornerStyles.BottomRight);
                MainReading.RoundedCornerRadius = 8;
                MainReading.BorderThickness = 2;
                MainReading.BackColor = Colours.CHANNEL_WINDOW_EDITBOX_BACKCOLOR;
                // The default reading colour becomes the edit-box colour and is applied at once.
                // The analysis reading above was coloured before this change.
                MainReadingDefaultColor = Colours.CHANNEL_WINDOW_EDITBOX_FORECOLOR;
                MainReadingForeColor = MainReadingDefaultColor;
                MainReading.ForeColor = MainReadingForeColor;

                SetMainReadingEditable(true);
                MainReading.Visible = true;
                // With the "Observed" function the nudge buttons stay hidden and the reference
                // window's output is set to zero.
                if (InputFunctionBox.Text == "Observed")
                {
                    ButtonDown.Visible = false;
                    ButtonUp.Visible = false;
                    DLL.AmcSetOutput(m_RefWinId, 0, 0);
                }
                else
                {
                    ButtonDown.Visible = true;
                    ButtonUp.Visible = true;
                }
            }
            else
            {
                // A measured reference gets the measure icon, no nudge buttons and a read-only
                // reading.
                Point loc = new Point(Layout.DirectionIconPosition.X, Layout.DirectionIconPosition.Y + 14);
                InputDirectionIcon.Location = loc;
                InputDirectionIcon.Size = Layout.TopRowIconSize;
                InputDirectionIcon.Image = ListIcons.GetMeasureIcon();
                InputDirectionIcon.Visible = true;

                ButtonDown.Visible = false;
                ButtonUp.Visible = false;

                MainReading.Font = new Font("Arial Unicode MS", 49, FontStyle.Bold);
                MainReading.Visible = true;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        private void SetFunctionAreaIcon(E_FUNCTION_AREA eFunctionArea, ref GUIImage Img)
        {
            // The same variable is passed as both ref arguments, so it ends up holding whichever
            // image GetFunctionAreaIcon writes last, and only that image is shown.
            Image upImg = null;
           
            GetFunctionAreaIcon(eFunctionArea, ref upImg, ref upImg);
            Img.Image = upImg;
        }


        /// <summary>
        /// 
        /// </summary>
        private void SetupChannelDisplayNormal()
        {
            // Lays out one centred horizontal row of channel and result icon pairs and hides the
            // reading and base-window elements.
            int y;
            int spacing;
            int x, w, xStart, i, xIcons;

            // If a row below the channel icon would not fit in the window, the row shares the
            // channel icon's row. The caption is then hidden and the row is centred in the space
            // to the right of the icon.
            if (this.ChannelIcon.Location.Y + ChannelIcon.Height + DocIcon1.Height > Layout.WindowSize.Height)
            {
                y = ChannelIcon.Location.Y;
                this.CaptionBox.Visible = false;
                xIcons = this.ChannelIcon.Location.X + this.ChannelIcon.Width;
            }
            else
            {
                y = ChannelIcon.Location.Y + ChannelIcon.Height + 5;
                xIcons = 0;
            }

            // The resize callback runs before the channel images are reassigned.
            if (this.ResizeDelegate != null)
            {
                this.ResizeDelegate(false);
            }
            // Requires SetupWindowChannelIcons to have been called, since it reads m_LightImgList.
            SetDocChannelIcons(false);

            spacing = 0;

            // Width of one channel and result pair; with zero spacing the pairs touch.
            w = DocIcon1.Width + ResultIcon1.Width + spacing;
            // Centres the row of pairs in the space after xIcons. For example, width 480, xIcons
            // 0, three pairs 80 wide give 240 - 120 = 120; with xIcons 100 it is 190 + 100 - 120 =
            // 170.
            xStart = ((Layout.WindowSize.Width - xIcons) / 2) + xIcons - ((m_NumChannelsInUse * w) / 2);
            x = xStart;

            for (i = 0; i < m_NumChannelsInUse; i++)
            {
                // Non-maximised, so the calculation-type icons stay hidden and the results-line
                // visibility is ignored.
                SetIconsVisible(i + 1, true, false);
            }

            // In analysis mode the reference channel shows no result; the index is range-checked
            // before use.
            if ((m_Mode == E_MODE_TYPE.ANALYSIS_MODE) && m_RefChannel >= 0 && m_RefChannel < m_ResultIcons.Count)
            {
                m_ResultIcons[m_RefChannel].Visible = false;
            }

            // All four pairs are placed even when fewer channels are in use; visibility alone
            // decides which ones appear.
            DocIcon1.Location = new Point(x, y);
            x += DocIcon1.Width;
            ResultIcon1.Location = new Point(x, y);
            x += ResultIcon1.Width + spacing;

            DocIcon2.Location = new Point(x, y);
            x += DocIcon2.Width;
            ResultIcon2.Location = new Point(x, y);
            x += ResultIcon2.Width + spacing;

            DocIcon3.Location = new Point(x, y);
            x += DocIcon3.Width;
            ResultIcon3.Location = new Point(x, y);
            x += ResultIcon3.Width + spacing;

            DocIcon4.Location = new Point(x, y);
            x += DocIcon4.Width;
            ResultIcon4.Location = new Point(x, y);

            // hide channel window elements
            MainReading.Visible = false;
            SecondaryReading.Visible = false;
            ButtonDown.Visible = false;
            ButtonUp.Visible = false;
            InputChannelIcon.Visible = false;
            InputDirectionIcon.Visible = false;
            InputFunctionBox.Visible = false;
            InputUnitsBox.Visible = false;

            // The base window's task, direction, units, full-scale and sensor elements are hidden
            // too.
            TaskIcon.Visible = false;
            DirectionIcon.Visible = false;
            UnitsBox.Visible = false;
            FullScaleBox.Visible = false;
            SensorType.Visible = false;

            // The caption is centred when it is shown above the row.
            CaptionBox.TextAlignment = Alignment.MiddleCenter;

            this.gRefErrorIndicatorPanel.Visible = false;
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupChannelDisplayCollapsed()
        {
            // Same row placement as the normal layout, but it leaves readings, buttons, base
            // elements and caption alignment as they are.
            int y;
            int spacing;
            int x, w, xStart, i, xIcons;

            // Uses the same fit test as the normal layout: if there is no room below the channel
            // icon, the row moves beside it and the caption is hidden.
            if (this.ChannelIcon.Location.Y + ChannelIcon.Height + DocIcon1.Height > Layout.WindowSize.Height)
            {
                y = ChannelIcon.Location.Y;
                this.CaptionBox.Visible = false;
                xIcons = this.ChannelIcon.Location.X + this.ChannelIcon.Width;
            }
            else
            {
                y = ChannelIcon.Location.Y + ChannelIcon.Height + 5;
                xIcons = 0;
            }

            if (this.ResizeDelegate != null)
            {
                this.ResizeDelegate(false);
            }
            // Requires m_LightImgList from SetupWindowChannelIcons.
            SetDocChannelIcons(false);

            spacing = 0;

            w = DocIcon1.Width + ResultIcon1.Width + spacing;
            // Centred with the same formula as the normal layout.
            xStart = ((Layout.WindowSize.Width - xIcons) / 2) + xIcons - ((m_NumChannelsInUse * w) / 2);
            x = xStart;

            for (i = 0; i < m_NumChannelsInUse; i++)
            {
                SetIconsVisible(i + 1, true, false);
            }

            // In analysis mode the reference channel's result icon is hidden.
            if ((m_Mode == E_MODE_TYPE.ANALYSIS_MODE) && m_RefChannel >= 0 && m_RefChannel < m_ResultIcons.Count)
            {
                m_ResultIcons[m_RefChannel].Visible = false;
            }

            DocIcon1.Location = new Point(x, y);
            x += DocIcon1.Width;
            ResultIcon1.Location = new Point(x, y);
            x += ResultIcon1.Width + spacing;

            DocIcon2.Location = new Point(x, y);
            x += DocIcon2.Width;
            ResultIcon2.Location = new Point(x, y);
            x += ResultIcon2.Width + spacing;

            DocIcon3.Location = new Point(x, y);
            x += DocIcon3.Width;
            ResultIcon3.Location = new Point(x, y);
            x += ResultIcon3.Width + spacing;

            DocIcon4.Location = new Point(x, y);
            x += DocIcon4.Width;
            ResultIcon4.Location = new Point(x, y);
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetDocChannelIcons(bool bMaximising)
        {
            // Copies up to four light images onto DocIcon1 to DocIcon4; any further entries are
            // ignored. Fewer entries leave the remaining icons with their earlier images.
            List<Image> imgList = m_LightImgList;
            for (int i = 0; i < imgList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            DocIcon1.Image = imgList[i];
                            break;
                        }
                    case 1:
                        {
                            DocIcon2.Image = imgList[i];
                            break;
                        }
                    case 2:
                        {
                            DocIcon3.Image = imgList[i];
                            break;
                        }
                    case 3:
                        {
                            DocIcon4.Image = imgList[i];
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupChannelDisplayExpanded(int dataTop, int lineHeight)
        {
            // Lays out one line per row: channel icon at the left spacing, calculation icon next
            // to it, result icon right-aligned, headings after the calculation icon and values
            // ending at the result icon. Line k sits at dataTop + k * lineHeight.
            int xLeft = 0;
            int i;

            if (m_Mode == E_MODE_TYPE.SWITCH_TEST)
            {
                // Switch tests always show four lines (initial state, actuate, de-actuate,
                // hysteresis), whatever the channel count.
                for (i = 0; i < 4; i++)
                {
                    SetResultsLineVisible(i + 1, true);
                    SetIconsVisible(i + 1, true, true);
                }
            }
            else
            {
                for (i = 0; i < m_NumChannelsInUse; i++)
                {
                    // The reference channel's numbers line is skipped except in proportional mode.
                    // Its icons are still requested through SetIconsVisible.
                    if (m_RefChannel != i || m_Mode == E_MODE_TYPE.PROPORTIONAL)
                    {
                        SetResultsLineVisible(i + 1, true);
                    }
                    // With bMaximised true the icons only show if that line's results are visible,
                    // so SetResultsLineVisible must run first, as it does here.
                    SetIconsVisible(i + 1, true, true);
                }

                if ((m_Mode == E_MODE_TYPE.ANALYSIS_MODE) && m_RefChannel >= 0 && m_RefChannel < m_ResultIcons.Count)
                {
                    m_ResultIcons[m_RefChannel].Visible = false;
                }
            }

            // The resize callback is told the window is maximising, before the channel images are
            // reassigned.
            if (this.ResizeDelegate != null)
            {
                this.ResizeDelegate(true);
            }
            SetDocChannelIcons(true);

            // set channel/clipboard icons
            xLeft = Layout.HorizontalSpacing;
            DocIcon1.Location = new Point(xLeft, dataTop);
            DocIcon2.Location = new Point(xLeft, dataTop + lineHeight);
            DocIcon3.Location = new Point(xLeft, dataTop + (lineHeight * 2));
            DocIcon4.Location = new Point(xLeft, dataTop + (lineHeight * 3));

            xLeft = DocIcon1.Location.X + DocIcon1.Width;

            CalcTypeIcon1.Location = new Point(xLeft, dataTop);
            CalcTypeIcon2.Location = new Point(xLeft, dataTop + lineHeight);
            CalcTypeIcon3.Location = new Point(xLeft, dataTop + (lineHeight * 2));
            CalcTypeIcon4.Location = new Point(xLeft, dataTop + (lineHeight * 3));

            // The result icons are right-aligned: for example, 480 - 4 - 40 = 436.
            xLeft = Layout.WindowSize.Width - Layout.HorizontalSpacing - ResultIcon1.Width;

            ResultIcon1.Location = new Point(xLeft, dataTop);
            ResultIcon2.Location = new Point(xLeft, dataTop + lineHeight);
            ResultIcon3.Location = new Point(xLeft, dataTop + (lineHeight * 2));
            ResultIcon4.Location = new Point(xLeft, dataTop + (lineHeight * 3));

            // The height terms cancel, so this equals DocIcon1.Location.Y, which is dataTop: label
            // tops line up with the icon tops.
            int labelTextYloc = DocIcon1.Location.Y + DocIcon1.Height - DocIcon1.Height;
            xLeft = CalcTypeIcon1.Location.X + CalcTypeIcon1.Width;

            Heading1.Location = new Point(xLeft, labelTextYloc);
            Heading2.Location = new Point(xLeft, labelTextYloc + lineHeight);
            Heading3.Location = new Point(xLeft, labelTextYloc + (lineHeight * 2));
            Heading4.Location = new Point(xLeft, labelTextYloc + (lineHeight * 3));

            // Values end exactly at the result icon's left edge: for example, 436 - 176 = 260.
            xLeft = ResultIcon1.Location.X - Value1.Width;

            Value1.Location = new Point(xLeft, labelTextYloc);
            Value2.Location = new Point(xLeft, labelTextYloc + lineHeight);
            Value3.Location = new Point(xLeft, labelTextYloc + (lineHeight * 2));
            Value4.Location = new Point(xLeft, labelTextYloc + (lineHeight * 3));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="iIndex">Line number</param>
        /// <param name="bState">Set the line visible or not</param>
        private void SetIconsVisible(int iIndex, bool bState, bool bMaximised)
        {
            // Line index is 1 to 4; other values are ignored. bState false hides all three icons.
            // When not maximised, the icons follow bState. When maximised, they show only if that
            // line's results are visible, and the calculation icon appears only when maximised.
            bool bShow = false;
            switch (iIndex)
            {
                case 1:
                    {
                        this.ShowResults1Line = bState;
                        bShow = ((bState == true) &&
                            ((ResultsLine1Visible == true) || (bMaximised == false)));

                        DocIcon1.Visible = bShow;
                        ResultIcon1.Visible = bShow;
                        CalcTypeIcon1.Visible = (bShow == false) ? false : bMaximised;
                        break;
                    }
                case 2:
                    {
                        this.ShowResults2Line = bState;
                        bShow = ((bState == true) &&
                            ((ResultsLine2Visible == true) || (bMaximised == false)));

                        DocIcon2.Visible = bShow;
                        ResultIcon2.Visible = bShow;
                        CalcTypeIcon2.Visible = (bShow == false) ? false : bMaximised;
                        break;
                    }
                case 3:
                    {
                        this.ShowResults3Line = bState;
                        bShow = ((bState == true) &&
                            ((ResultsLine3Visible == true) || (bMaximised == false)));

                        DocIcon3.Visible = bShow;
                        ResultIcon3.Visible = bShow;
                        CalcTypeIcon3.Visible = (bShow == false) ? false : bMaximised;
                        break;
                    }
                case 4:
                    {
                        this.ShowResults4Line = bState;
                        bShow = ((bState == true) &&
                            ((ResultsLine4Visible == true) || (bMaximised == false)));

                        DocIcon4.Visible = bShow;
                        ResultIcon4.Visible = bShow;
                        CalcTypeIcon4.Visible = (bShow == false) ? false : bMaximised;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal bool IsAutoRampMode()
        {
            // Reports the flag given to the last SetMode call.
            return m_bAutoRamp;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="newMode"></param>
        internal void SetMode(E_DOC_MODE_TYPE newMode, int refChan, bool bAutoRamp)
        {
            // Each call first clears adjust mode, and only the finished states set it again.
            m_bAutoRamp = bAutoRamp;

            m_RefChannel = refChan;
            m_bAdjustMode = false;

            // Maps the document stage to a display mode. Unlisted stages, such as
            // ADJUST_SWITCH_PROC, leave m_Mode unchanged.
            switch (newMode)
            {
                case E_DOC_MODE_TYPE.ANALYSIS:
                    m_Mode = E_MODE_TYPE.ANALYSIS_MODE;
                    break;
                case E_DOC_MODE_TYPE.RUNNING_PROC:
                    m_Mode = E_MODE_TYPE.PROPORTIONAL;
                    break;
                case E_DOC_MODE_TYPE.FINISHED_PROC:
                    m_Mode = E_MODE_TYPE.PROPORTIONAL;
                    m_bAdjustMode = true;
                    break;
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    m_Mode = E_MODE_TYPE.SWITCH_TEST;
                    break;
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    m_Mode = E_MODE_TYPE.SWITCH_TEST;
                    m_bAdjustMode = true;
                    break;
                
                default:
                    break;
            }

            // The buttons are wired for the instrument's current DocMode, not for newMode.
            SetupButtons();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Dir"></param>
        internal void SetReference(E_IO_TYPE Dir, int iRefArea)
        {
            // Only stored here; it takes effect at the next proportional expanded layout.
            m_RefChannelDir = Dir;
            m_RefWinId = iRefArea;
        }

        internal void SetAnalysisWinId(E_IO_TYPE Dir, int analysisWindowId)
        {
            // Only stored here; the next proportional expanded layout uses it for icons, the
            // editable reading and the "Observed" output call.
            m_AnaChannelDir = Dir;
            m_AnalysisWinId = analysisWindowId;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bEnabled"></param>
        public void EnableRefIndicator(bool bEnabled)
        {
            if (gRefErrorIndicatorPanel != null)
            {
                gRefErrorIndicatorPanel.CalErrorMeterHidden = bEnabled;
                gRefErrorIndicatorPanel.SetEnabled = bEnabled;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupButtons(E_DOC_MODE_TYPE mode)
        {
            // Branches on the display mode and passes the document stage on to choose the buttons.
            // Other display modes leave the buttons untouched.
            switch (m_Mode)
            {
                case E_MODE_TYPE.ANALYSIS_MODE:
                    {
                        SetupAnalysisButtons(mode);
                        break;
                    }
                case E_MODE_TYPE.PROPORTIONAL:
                    {
                        SetupProportionalButtons(mode);
                        break;
                    }
                case E_MODE_TYPE.SWITCH_TEST:
                    {
                        SetupSwitchTestButtons(mode);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupButtons()
        {
            // Uses the instrument-wide document stage. UpdateProcButton passes an explicit stage
            // instead.
            SetupButtons(DInstrument.DocFunction.DocMode);
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupAnalysisButtons(E_DOC_MODE_TYPE mode)
        {
            // The escape button sits just right of MinimiseButton and calls ExitDel. The settings
            // button is hidden and unwired.
            Button1.Image = DocumentingIcons.GetEscape();
            Button1.Location = new Point(MinimiseButton.Location.X + MinimiseButton.Width, MinimiseButton.Location.Y);
            Button1.TouchFunction = ExitDel;
            Button1.Visible = true;

            SettingsButton.TouchFunction = null;
            SettingsButton.Visible = false;
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupProportionalButtons(E_DOC_MODE_TYPE mode)
        {
            // Finished or adjusting procedures turn Button1 into a save button. Both icons call
            // TakeReadingDel.
            if (m_bAdjustMode || (mode == E_DOC_MODE_TYPE.FINISHED_PROC))
            {
                Button1.Image = ButtonIcons.GetFileSave();
                Button1.TouchFunction = TakeReadingDel;
            }
            else
            {
                Button1.Image = DocumentingIcons.GetStoreReading();
                Button1.TouchFunction = TakeReadingDel;
                // Moves the buttons to the bottom row: for example, height 272 and button height
                // 48 give Y 224. The X positions are kept.
                Button1.Location = new Point(Button1.Location.X, Size.Height - Button1.Height);
                Button2.Location = new Point(Button2.Location.X, Size.Height - Button1.Height);
                
				MinimiseButton.Visible = true;
                MinimiseButton.Location = new Point(MinimiseButton.Location.X, Button1.Location.Y);
				MinimiseButton.TouchFunction = MinimiseDel;

                Button2.Location = new Point(Button2.Location.X, Button1.Location.Y);

                SettingsButton.Location = new Point(SettingsButton.Location.X, Button1.Location.Y);
                SettingsButton.Visible = true;
            }

            Button1.Visible = true;
           
            // Button2 and Button3 are disabled in both branches, including Button2 after it has
            // been moved above.
            Button2.TouchFunction = null;
            Button2.Visible = false;

            Button3.TouchFunction = null;
            Button3.Visible = false;
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetupSwitchTestButtons(E_DOC_MODE_TYPE mode)
        {
            // Button2 and Button3 are always disabled. Button1 and SettingsButton depend on the
            // switch-test stage.
            Button2.TouchFunction = null;
            Button2.Visible = false;

            Button3.TouchFunction = null;
            Button3.Visible = false;

            MinimiseButton.TouchFunction = MinimiseDel;

            switch (mode)
            {
                // Before the test, Button1 starts it through TakeReadingDel and the settings
                // button exits.
                case E_DOC_MODE_TYPE.STARTING_SWITCH_PROC:
                    Button1.TouchFunction = TakeReadingDel;
                    Button1.Image = DocumentingIcons.GetStart();
                    Button1.Visible = true;

                    SettingsButton.TouchFunction = ExitDel;
                    SettingsButton.Visible = true;
                    break;
                // While running, Button1 becomes escape and the settings button is hidden.
                case E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC:
                    Button1.TouchFunction = ExitDel;
                    Button1.Image = DocumentingIcons.GetEscape();
                    Button1.Visible = true;

                    SettingsButton.TouchFunction = null;
                    SettingsButton.Visible = false;
                    break;
                case E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC:
                    Button1.TouchFunction = TakeReadingDel;
                    Button1.Image = ButtonIcons.GetFileSave();
                    Button1.Visible = true;

                    SettingsButton.TouchFunction = ExitDel;
                    SettingsButton.Visible = true;
                    break;
                // Only the handler changes; Button1's image and visibility stay as the previous
                // stage set them.
                case E_DOC_MODE_TYPE.ADJUST_SWITCH_PROC:
                    Button1.TouchFunction = ReturnToMenuDel;
                    break;
                // Any other stage hides Button1 and leaves the settings button as an exit.
                default:
                    Button1.TouchFunction = null;
                    Button1.Visible = false;

                    SettingsButton.TouchFunction = ExitDel;
                    SettingsButton.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="mode"></param>
        internal void UpdateProcButton(E_DOC_MODE_TYPE mode)
        {
            // Re-wires the buttons for the given stage instead of the instrument-wide DocMode.
            SetupButtons(mode);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dc"></param>
        internal void UpdateSwitchProcData(ref DocChanData dc)
        {
            List<string> FunctionStr = new List<string>();
            List<string> UnitStr = new List<string>();
            dc.m_FuncView.GetChannelWindow().GetLabelText(ref FunctionStr, ref UnitStr);

            // The headings are fixed in line order: initial state, actuate, de-actuate,
            // hysteresis. The value lists must hold four entries each, which the constructor
            // guarantees.
            m_HeaderLbls[0].Text = m_InitialStateStr;
            m_HeaderLbls[1].Text = m_ActStr;
            m_HeaderLbls[2].Text = m_DeActStr;
            m_HeaderLbls[3].Text = m_HystStr;

            // The initial-state line shows only its result icon and no value text.
            m_ValueLbls[0].Text = "";
            m_ValueLbls[1].Text = dc.m_SwitchTestData.GetActuatedAtStr();
            m_ValueLbls[2].Text = dc.m_SwitchTestData.GetDeActuatedAtStr();
            m_ValueLbls[3].Text = dc.m_SwitchTestData.GetHysteresisStr();

            SetSwitchIcons(dc);

            // The cycle text is shown only for tests with more than one cycle; otherwise the units
            // box is hidden.
            if (dc.m_SwitchTestData.GetNumCycles() > 1)
            {
                UnitsBox.Text = dc.m_SwitchTestData.GetCycleString();
                UnitsBox.Visible = true;
            }
            else
            {
                UnitsBox.Visible = false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetSwitchIcons(DocChanData dc)
        {
            // Fills the four result icons in the same order as the headings. A result without an
            // image becomes null.
            m_ResultIcons[0].Image = GetResultIcon(dc.m_SwitchTestData.GetInitialStateResult());
            m_ResultIcons[1].Image = GetResultIcon(dc.m_SwitchTestData.GetActuateResult());
            m_ResultIcons[2].Image = GetResultIcon(dc.m_SwitchTestData.GetDeActuateResult());
            m_ResultIcons[3].Image = GetResultIcon(dc.m_SwitchTestData.GetHysteresisResult());
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dc"></param>
        internal void UpdateProcData(ref DocChanData dc)
        {
            // The reference channel updates MainReading and the reference panel; any other channel
            // updates SecondaryReading and the analysis panel.
            if (dc.m_bRefChan)
            {
                // Formats the reading first, then lets the channel state override it: overrange
                // shows ">>>>>", underrange "<<<<<", in range keeps the number and any other state
                // blanks it.
                MainReading.Text = dc.m_LastRdg.ToString(m_FormatString);
                switch (dc.m_eChannelState)
                {
                    case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                        {
                            MainReading.Text = ">>>>>";
                            break;
                        }
                    case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                        {
                            MainReading.Text = "<<<<<";
                            break;
                        }
                    case E_CHANNEL_STATE.CHANNEL_INRANGE:
                        {
                            break;
                        }
                    default:
                        {
                            MainReading.Text = "";
                            break;
                        }
                }

                // The reference panel gets zero as its tolerance adjustment.
                gRefErrorIndicatorPanel.DisplayCalError(dc.dErrPerCentSpan, dc.m_Tolerance, 0.0);
            }
            else
            {
                SecondaryReading.Text = dc.m_LastRdg.ToString(m_FormatString);
                switch (dc.m_eChannelState)
                {
                    case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                        {
                            SecondaryReading.Text = ">>>>>";
                            break;
                        }
                    case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                        {
                            SecondaryReading.Text = "<<<<<";
                            break;
                        }
                    case E_CHANNEL_STATE.CHANNEL_INRANGE:
                        {
                            break;
                        }
                    default:
                        {
                            SecondaryReading.Text = "";
                            break;
                        }
                }

                // The analysis panel shows the error value with both tolerance and adjustment.
                gAnalysisErrorIndicatorPanel.DisplayCalError(dc.m_ErrValue, dc.m_Tolerance, dc.m_ToleranceAdjust);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dc"></param>
        internal void UpdateAnalysisData(ref DocChanData dc)
        {
            // Channel numbers at or above the label count are ignored; this upper check is the
            // only filter.
            int i = dc.m_ChannelNum;
            if ((i >= m_ValueLbls.Count) ||
                (i >= m_HeaderLbls.Count))
            {
                return;
            }

            if (dc.m_bRefChan)
            {
                switch (dc.m_eChannelState)
                {
                    case E_CHANNEL_STATE.CHANNEL_INRANGE:
                        {
                            // For the reference channel, the value label shows the formatted error
                            // only when in range, arrows when out of range, and blank otherwise.
                            m_ValueLbls[i].Text = dc.m_ErrValue.ToString(m_FormatString);
                            break;
                        }
                    case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                        {
                            m_ValueLbls[i].Text = ">>>>";
                            break;
                        }
                    case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                        {
                            m_ValueLbls[i].Text = "<<<<";
                            break;
                        }
                    default:
                        {
                            m_ValueLbls[i].Text = string.Empty;
                            break;
                        }
                }

                m_HeaderLbls[i].Text = m_RefText;
            }
            else
            {
                // Percent-of-span calculations use the span heading; all others use the reading
                // heading.
                string typeStr = (dc.m_CalcType == E_DOC_CALC_TYPE.PERCENT_SPAN) ? m_SpanStr : m_RdgStr;
                
                // The overrange test comes first, so an error of -150 on an overrange channel
                // still shows ">>>>". Exactly 100.0 counts as in range and 100.01 shows ">>>>". An
                // error within ±100 in any state other than in-range gives a blank label.
                if (dc.m_ErrValue > 100.0 ||
                    (dc.m_eChannelState == E_CHANNEL_STATE.CHANNEL_OVERRANGE))
                {
                    m_ValueLbls[i].Text = ">>>>";
                }
                else
                    if (dc.m_ErrValue < -100.0 ||
                        (dc.m_eChannelState == E_CHANNEL_STATE.CHANNEL_UNDERRANGE))
                {
                    m_ValueLbls[i].Text = "<<<<";
                }
                else if (dc.m_eChannelState == E_CHANNEL_STATE.CHANNEL_INRANGE)
                {
                    m_ValueLbls[i].Text = dc.m_ErrValue.ToString(m_FormatString);
                }
                else
                {
                    m_ValueLbls[i].Text = string.Empty;
                }

                m_HeaderLbls[i].Text = typeStr;
            }

            // Reuses the channel number already checked above, so m_Result is indexed within 0..3.
            SetChannelIcons(dc);
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetChannelIcons(DocChanData dc)
        {
            // Records the result as int before updating the icon.
            int chNum = dc.m_ChannelNum;
            m_Result[chNum] = (int)dc.m_CalcResult;

            SetChannelIcons(chNum, dc.m_CalcResult);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="eCalcResult"></param>
        internal void SetChannelIcons(int chNum, E_DOC_RESULT_TYPE eCalcResult)
        {
            // Unknown result values leave the current image unchanged, unlike GetResultIcon, which
            // returns null for them.
            switch (eCalcResult)
            {
                case E_DOC_RESULT_TYPE.NONE:
                    {
                        this.m_ResultIcons[chNum].Image = null;
                        break;
                    }
                case E_DOC_RESULT_TYPE.FAIL:
                    {
                        this.m_ResultIcons[chNum].Image = this.m_FailImage;
                        break;
                    }
                case E_DOC_RESULT_TYPE.ADJUST:
                    {
                        this.m_ResultIcons[chNum].Image = this.m_AdjustImage;
                        break;
                    }
                case E_DOC_RESULT_TYPE.PASS:
                    {
                        this.m_ResultIcons[chNum].Image = this.m_PassImage;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="resType"></param>
        private Image GetResultIcon(E_DOC_RESULT_TYPE resType)
        {
            // Returns null for NONE and for any unknown value, so the icon is cleared.
            Image icon = null;
            switch (resType)
            {
                case E_DOC_RESULT_TYPE.NONE:
                    {
                        icon = null;
                        break;
                    }
                case E_DOC_RESULT_TYPE.FAIL:
                    {
                        icon = this.m_FailImage;
                        break;
                    }
                case E_DOC_RESULT_TYPE.ADJUST:
                    {
                        icon = this.m_AdjustImage;
                        break;
                    }
                case E_DOC_RESULT_TYPE.PASS:
                    {
                        icon = this.m_PassImage;
                        break;
                    }
                default:
                    break;
            }
            return icon;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void ConfigureChannelIcons(bool bMaximising)
        {
            // Must run before results are displayed; until then the pass, adjust and fail images
            // are null.
            this.m_PassImage = ListIcons.GetDocInLimits();
            this.m_AdjustImage = ListIcons.GetDocAdjust();
            this.m_FailImage = ListIcons.GetDocFail();

            // The open and close images reuse the adjust and fail images.
            this.m_OpenImage = ListIcons.GetDocAdjust();
            this.m_CloseImage = ListIcons.GetDocFail();
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetDocDividerIcon()
        {
            Image img = null;
            img = DocumentingIcons.GetDocDivider();
            DocDivider.Image = img;
        }

        public override int SetSelectedHeight()
        {
            // Proportional mode forces the window spec to full size and returns 0 without calling
            // the base. Other modes use the base behaviour.
            if (m_Mode == E_MODE_TYPE.PROPORTIONAL)
            {
                this.WinSpec.WindowSize = ChannelWindowManager.E_WINDOW_SIZE.WindowFullSize;
                return 0;
            }
            else
                return base.SetSelectedHeight();
        }
    }
}
