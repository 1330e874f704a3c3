/*
 * Builds and drives one channel display panel: a large main reading, a caption, units, full scale,
 * icons, up to four heading/value result rows and a set of command buttons. Show calls
 * SetupWindow, which asks GFormCalibrator.WindowManager for a layout matching WinSpec and steps
 * the window size down until one is found, then lays the controls out through SetupMeasureWindow
 * or SetupSourceWindow. Readings, alarm and tolerance state, and leak, switch, relief valve and
 * max/min results come in through setter methods; value texts are cached in m_ValueStr1..4 so they
 * survive while the panel is disabled. Touches on labels and images raise Select when resizing is
 * allowed, button clicks raise ButtonTouch, and a 750 ms timer flashes the main reading for alarms
 * and out-of-tolerance states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resco.Drawing;
using Welvirix;
using Welvirix.UI;
using Welvirix.Controls;
using Welvirix.UI.Controls;
using Welvirix.UI.Panels;
using Welvirix.Utilities;
using Welvirix.UI.Forms;
using Resco.UIElements;

namespace NorleVel.Controls
{
    /// <summary>
    /// It is expected that these windows will be placed dynamically as are the controls
    /// is these windows so have anchor properties etc
    /// </summary>
    public class ChannelWindow : GUIUserPanel
    {
        /// <summary>
        /// Container disposed in Dispose; InitializeComponent never assigns it, so it stays null
        /// unless something else does.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Structures

        #region First Line UI Object
        /// <summary>
        /// The HeadingN labels are the left-hand captions of result rows 1 to 4, and ValueN are the
        /// matching right-hand values. Each pair is shown or hidden together by
        /// SetResultsLineVisible.
        /// </summary>
        protected GUILabel Heading1;
        protected GUILabel Heading2;
        protected GUILabel Heading3;
        protected GUILabel Heading4;
        protected GUILabel Value4;
        protected GUILabel Value3;
        protected GUILabel Value2;
        protected GUILabel Value1;
        #endregion First Line UI Object

        #region Second Line UI Object
        /// <summary>
        /// MainReading and SecondaryReading are the only labels the constructor does not route to
        /// window selection. Their clicks go to MainReading_Click and SecondaryReading_Click
        /// instead.
        /// </summary>
        protected GUILabel MainReading;
        protected GUILabel SecondaryReading;
        protected GUILabel UnitsBox;
        protected GUILabel FullScaleBox;
        protected GUILabel CaptionBox;
        protected Welvirix.Controls.GUIImage ChannelIcon;
        protected Welvirix.Controls.GUIImage DirectionIcon;
        /// <summary>
        /// Process icons 1 to 4 show tare, filter, alarm and flow, in that order, as set by
        /// SetProcessIcons and the SetTare/SetFilter/SetAlarm/SetFlow methods; ProcessIcon5 is kept
        /// hidden by SetupMeasureWindow.
        /// </summary>
        protected Welvirix.Controls.GUIImage ProcessIcon5;
        protected Welvirix.Controls.GUIImage ProcessIcon4;
        protected Welvirix.Controls.GUIImage ProcessIcon3;
        protected Welvirix.Controls.GUIImage ProcessIcon2;
        protected Welvirix.Controls.GUIImage ProcessIcon1;
        protected Welvirix.Controls.GUIImage TaskIcon;
        protected Welvirix.Controls.GUIImage SwitchState;
        protected Welvirix.Controls.ChannelWindowButton MinimiseButton;
        /// <summary>
        /// Button1 and Button2 change role per layout: start, reset or nudge down for Button1, and
        /// nudge up or reset for Button2. Their images are set in SetupMeasureWindow and
        /// SetupSourceWindow.
        /// </summary>
        public Welvirix.Controls.ChannelWindowButton Button1;
        public Welvirix.Controls.ChannelWindowButton Button2;
        public Welvirix.Controls.ChannelWindowButton Button3;
        public Welvirix.Controls.ChannelWindowButton SettingsButton;
        /// <summary>
        /// Transparent touch targets that forward to Button1 and Button2 through PerformClick. They
        /// give the small nudge buttons a larger touch area in source jog layouts and are
        /// zero-sized elsewhere.
        /// </summary>
        public GUIButton HitButton1;
        public GUIButton HitButton2;
        #endregion Second Line UI Object

        #region Third Line UI Object
        protected GUILabel SensorType;
        protected GUILabel SensorMode;
        #endregion Third Line UI Object

        #region Flasher Timer
        /// <summary>
        /// Drives the flashing of MainReading at 750 ms. Enabled by alarm and out-of-tolerance
        /// states and stopped by ClearAlarm, or by ClearTolerance when no alarm is active.
        /// </summary>
        private System.Windows.Forms.Timer FlashTimer;
        #endregion Flasher Timer

        #region ChannelWindowEvent
        /// <summary>
        /// Argument passed with both Select and ButtonTouch. One instance, cwe, is reused for every
        /// raise, so a handler should copy WindowId rather than keep the object.
        /// </summary>
        public class ChannelWindowEventArgs : EventArgs
        {
            /// <summary>
            /// Set to the integer value of _FunctionArea just before each raise.
            /// </summary>
            public int WindowId;
            public ChannelWindowEventArgs()
            {
            }
        }
        #endregion ChannelWindowEvent
        #endregion Structures

        #region Local vars
        /// <summary>
        /// ResultsLineNVisible records whether the current layout has room for result row N, and
        /// ShowResultsNLine records whether the caller wants it. A row is drawn only when both are
        /// true, as SetResultsLineVisible and the setup methods compute.
        /// </summary>
        protected bool ResultsLine1Visible;
        protected bool ResultsLine2Visible;
        protected bool ResultsLine3Visible;
        protected bool ResultsLine4Visible;
        protected bool ShowResults1Line;
        protected bool ShowResults2Line;
        protected bool ShowResults3Line;
        protected bool ShowResults4Line;

        /// <summary>
        /// Layout found for WinSpec by the last SetupWindow call; it is null until then and after a
        /// failed lookup. Both setup methods read every size and position from it.
        /// </summary>
        protected ChannelWindowManager.WindowLayout Layout;
        /// <summary>
        /// Describes the wanted window: size, expanded flag, IO type, utility, process type, fixed
        /// type and extra button. SetupWindow may lower WindowSize in place when no layout exists
        /// for the requested size.
        /// </summary>
        protected ChannelWindowManager.WindowSpec WinSpec = new ChannelWindowManager.WindowSpec(ChannelWindowManager.E_WINDOW_SIZE.WindowNormal1of2, true, E_IO_TYPE.IO_MEASURE, E_UTILITY_TYPE.None);
        /// <summary>
        /// Scratch spec used by GetHeightRequirement to probe larger sizes without touching
        /// WinSpec. SetSelectedHeight later copies the size it found into WinSpec.
        /// </summary>
        private ChannelWindowManager.WindowSpec SelectedWinSpec = new ChannelWindowManager.WindowSpec(ChannelWindowManager.E_WINDOW_SIZE.WindowNormal1of2, true, E_IO_TYPE.IO_MEASURE, E_UTILITY_TYPE.None);
        /// <summary>
        /// Holds the back colour chosen by the setup methods before SetColours is called.
        /// </summary>
        private Color colour;
        #endregion Local Vars

        #region Constructors
        public ChannelWindow()
        {
            // Must run first because every later line uses controls that InitializeComponent
            // creates, including FlashTimer, which ClearAlarm disables.
            InitializeComponent();
            EnableScroll = false;
            Visible = false;
            SettingsButton.Image = ListIcons.GetConfigure();
            MinimiseButton.Image = ListIcons.GetResize();
            ShowResults1Line = false;
            ShowResults2Line = false;
            ShowResults3Line = false;
            ShowResults4Line = false;
            // ClearAlarm runs before ClearTolerance so that m_bAlarmCondition is already false.
            // ClearTolerance then leaves FlashTimer disabled.
            ClearAlarm();
            ClearTolerance();
            ClearLabels();
            m_ValueStr1 = string.Empty;
            m_ValueStr2 = string.Empty;
            m_ValueStr3 = string.Empty;
            m_ValueStr4 = string.Empty;
            ClearChannelWindowStatusInfo();

            // Route touches on images and labels (other than the main and secondary readings) to window selection
            foreach (UIControl control in Children)
            {
                // Children is filled by InitializeComponent, so this loop sees every child.
                // Buttons are skipped so that their own Click handlers decide what happens rather
                // than window selection.
                control.AutoSize = false;
                UIImage image = control as UIImage;
                if (image != null)
                {
                    image.ImageSizeMode = ImageSizeMode.Stretch;
                    image.Click += new UIMouseEventHandler(ChannelWindowControl_Touch);
                }
                else if (!(control is UIButton))
                {
                    GUILabel label = control as GUILabel;
                    if ((label != null) && !label.Equals(MainReading) && !label.Equals(SecondaryReading))
                    {
                        label.Click += new UIMouseEventHandler(ChannelWindowControl_Touch);
                    }
                }
            }
            // A click on the panel background also selects the window, through WindowButton_Touch.
            MouseDown += new UIMouseEventHandler(Control_MouseDown);
            MouseUp += new UIMouseEventHandler(Control_MouseUp);
            Click += new UIMouseEventHandler(WindowButton_Touch);
            MainReading.Click += new UIMouseEventHandler(MainReading_Click);
            SecondaryReading.Click += new UIMouseEventHandler(SecondaryReading_Click);
        }

        /// <summary>
        /// Releases the components container when disposing. FlashTimer is released separately by
        /// Shutdown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Constructors

        #region Object Methods
        #region Constructor methods
        /// <summary>
        /// Creates every child control with default sizes and positions, wires button, hit-button
        /// and timer handlers, and adds everything to Children between SuspendLayout and
        /// ResumeLayout. The placeholder positions and texts set here are overwritten by
        /// SetupMeasureWindow or SetupSourceWindow for any control a layout uses. The heading and
        /// value start positions still matter, though: both setup methods read them as defaults
        /// when the layout shows no results. HitButton1 and HitButton2 get TouchFunction delegates,
        /// while the ChannelWindowButtons get Click handlers that lead to Button_Touch.
        /// </summary>
        private void InitializeComponent()
        {
            ChannelIcon = new Welvirix.Controls.GUIImage();
            DirectionIcon = new Welvirix.Controls.GUIImage();
            ProcessIcon5 = new Welvirix.Controls.GUIImage();
            ProcessIcon4 = new Welvirix.Controls.GUIImage();
            ProcessIcon3 = new Welvirix.Controls.GUIImage();
            ProcessIcon2 = new Welvirix.Controls.GUIImage();
            ProcessIcon1 = new Welvirix.Controls.GUIImage();
            SwitchState = new Welvirix.Controls.GUIImage();
            TaskIcon = new Welvirix.Controls.GUIImage();
            SettingsButton = new Welvirix.Controls.ChannelWindowButton();
            Value1 = new GUILabel();
            Value2 = new GUILabel();
            Value3 = new GUILabel();
            Value4 = new GUILabel();
            Heading4 = new GUILabel();
            Button3 = new Welvirix.Controls.ChannelWindowButton();
            Button2 = new Welvirix.Controls.ChannelWindowButton();
            Button1 = new Welvirix.Controls.ChannelWindowButton();
            HitButton1 = new GUIButton();
            HitButton2 = new GUIButton();

            HitButton1.BorderColor = Colours.COLOR_TRANS;
            HitButton1.BackColor = Colours.COLOR_TRANS;
            HitButton1.PressedBackground.BackColor = Colours.COLOR_TRANS;

            HitButton1.FocusedBackground.BackColor = Colours.COLOR_TRANS;
            HitButton1.NormalBackground.BackColor = Colours.COLOR_TRANS;
            HitButton1.SetTransparentBackground();
            HitButton1.SendToBack();
            HitButton1.AutoSize = false;
            HitButton1.Size = new Size(65, 50);

            HitButton2.BorderColor = Colours.COLOR_TRANS;
            HitButton2.BackColor = Colours.COLOR_TRANS;
            HitButton2.PressedBackground.BackColor = Colours.COLOR_TRANS;
            HitButton2.BackgroundImage = null;
            HitButton2.FocusedBackground.BackColor = Colours.COLOR_TRANS;
            HitButton2.NormalBackground.BackColor = Colours.COLOR_TRANS;
            HitButton2.AutoSize = false;
            HitButton2.Size = new Size(65, 50);
            HitButton2.SetTransparentBackground();

            MinimiseButton = new Welvirix.Controls.ChannelWindowButton();
            Heading2 = new GUILabel();
            MainReading = new GUILabel();
            FullScaleBox = new GUILabel();
            UnitsBox = new GUILabel();
            CaptionBox = new GUILabel();
            SecondaryReading = new GUILabel();
            Heading3 = new GUILabel();
            Heading1 = new GUILabel();
            SensorType = new GUILabel();
            SensorMode = new GUILabel();
            FlashTimer = new System.Windows.Forms.Timer();
            SuspendLayout();

            // ChannelIcon
            ChannelIcon.Location = new System.Drawing.Point(5, 5);
            ChannelIcon.Name = "ChannelIcon";
            ChannelIcon.Size = new System.Drawing.Size(32, 24);

            // DirectionIcon
            DirectionIcon.Location = new System.Drawing.Point(5, 29);
            DirectionIcon.Name = "DirectionIcon";
            DirectionIcon.Size = new System.Drawing.Size(32, 24);

            // ProcessIcon5
            ProcessIcon5.Location = new System.Drawing.Point(234, 89);
            ProcessIcon5.Name = "ProcessIcon5";
            ProcessIcon5.Size = new System.Drawing.Size(32, 24);
            ProcessIcon5.Visible = false;

            // ProcessIcon4
            ProcessIcon4.Location = new System.Drawing.Point(234, 89);
            ProcessIcon4.Name = "ProcessIcon4";
            ProcessIcon4.Size = new System.Drawing.Size(32, 24);
            ProcessIcon4.Visible = false;

            // ProcessIcon3
            ProcessIcon3.Location = new System.Drawing.Point(234, 69);
            ProcessIcon3.Name = "ProcessIcon3";
            ProcessIcon3.Size = new System.Drawing.Size(32, 24);
            ProcessIcon3.Visible = false;

            // ProcessIcon2
            ProcessIcon2.Location = new System.Drawing.Point(234, 49);
            ProcessIcon2.Name = "ProcessIcon2";
            ProcessIcon2.Size = new System.Drawing.Size(32, 24);
            ProcessIcon2.Visible = false;

            // ProcessIcon1
            ProcessIcon1.Location = new System.Drawing.Point(234, 29);
            ProcessIcon1.Name = "ProcessIcon1";
            ProcessIcon1.Size = new System.Drawing.Size(32, 24);
            ProcessIcon1.Visible = false;

            // SwitchState
            SwitchState.Location = new System.Drawing.Point(37, 29);
            SwitchState.Name = "SwitchState";
            SwitchState.Size = new System.Drawing.Size(48, 24);
            SwitchState.Visible = false;

            // TaskIcon
            TaskIcon.Location = new System.Drawing.Point(234, 5);
            TaskIcon.Name = "TaskIcon";
            TaskIcon.Size = new System.Drawing.Size(32, 24);
            TaskIcon.Visible = false;


            // Value1
            Value1.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Value1.Location = new System.Drawing.Point(137, 353);
            Value1.Name = "Value1";
            Value1.Size = new System.Drawing.Size(135, 16);
            Value1.TabIndex = 32;
            Value1.Text = "-1.999999";
            Value1.TextAlignment = Resco.Drawing.Alignment.MiddleRight;
            Value1.Visible = false;

            // Value2
            Value2.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Value2.Location = new System.Drawing.Point(137, 373);
            Value2.Name = "Value2";
            Value2.Size = new System.Drawing.Size(135, 16);
            Value2.TabIndex = 31;
            Value2.Text = "-2.999999";
            Value2.TextAlignment = Resco.Drawing.Alignment.MiddleRight;
            Value2.Visible = false;

            // Value3
            Value3.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Value3.Location = new System.Drawing.Point(137, 393);
            Value3.Name = "Value3";
            Value3.Size = new System.Drawing.Size(135, 16);
            Value3.TabIndex = 30;
            Value3.Text = "-3.999999";
            Value3.TextAlignment = Resco.Drawing.Alignment.MiddleRight;
            Value3.Visible = false;

            // Value4
            Value4.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Value4.Location = new System.Drawing.Point(137, 413);
            Value4.Name = "Value4";
            Value4.Size = new System.Drawing.Size(135, 16);
            Value4.TabIndex = 29;
            Value4.Text = "-4.999999";
            Value4.TextAlignment = Resco.Drawing.Alignment.MiddleRight;
            Value4.Visible = false;

            // Heading4
            Heading4.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Heading4.Location = new System.Drawing.Point(2, 401);
            Heading4.Name = "Heading4";
            Heading4.Size = new System.Drawing.Size(135, 16);
            Heading4.TabIndex = 28;
            Heading4.Text = "heading4";
            Heading4.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            Heading4.Visible = false;

            SettingsButton.HoldFunction = null;
            SettingsButton.TouchFunction = null;
            SettingsButton.Visible = false;
            SettingsButton.Click += new UIMouseEventHandler(Button_Touch);

            Button3.HoldFunction = null;
            Button3.TouchFunction = null;
            Button3.Visible = false;
            Button3.Click += new UIMouseEventHandler(Button_Touch);

            Button2.HoldFunction = null;
            Button2.TouchFunction = null;
            Button2.Visible = false;
            Button2.Click += new UIMouseEventHandler(Button_Touch);

            Button1.HoldFunction = null;
            Button1.TouchFunction = null;
            Button1.Visible = false;
            Button1.Click += new UIMouseEventHandler(Button_Touch);

            HitButton1.Visible = false;
            HitButton2.Visible = false;
            HitButton1.TouchFunction = new GUIButtonDelegate(HitButton1_Click);
            HitButton2.TouchFunction = new GUIButtonDelegate(HitButton2_Click);

            MinimiseButton.HoldFunction = null;
            MinimiseButton.TouchFunction = null;
            MinimiseButton.Visible = false;
            MinimiseButton.Click += new UIMouseEventHandler(Button_Touch);

            // Heading2
            Heading2.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Heading2.Location = new System.Drawing.Point(2, 369);
            Heading2.Name = "Heading2";
            Heading2.Size = new System.Drawing.Size(135, 16);
            Heading2.TabIndex = 8;
            Heading2.Text = "";
            Heading2.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            Heading2.Visible = false;

            // MainReading
            MainReading.Font = new System.Drawing.Font("Arial Unicode MS", 40F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            MainReading.Location = new System.Drawing.Point(5, 55);
            MainReading.Name = "MainReading";
            MainReading.Size = new System.Drawing.Size(224, 54);
            MainReading.TabIndex = 7;
            MainReading.Tag = "";
            MainReading.TextAlignment = Resco.Drawing.Alignment.MiddleRight;

            // FullScaleBox
            FullScaleBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            FullScaleBox.Location = new System.Drawing.Point(2, 115);
            FullScaleBox.Name = "FullScaleBox";
            FullScaleBox.Size = new System.Drawing.Size(112, 24);
            FullScaleBox.TabIndex = 6;
            FullScaleBox.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;

            // UnitsBox
            UnitsBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            UnitsBox.Location = new System.Drawing.Point(101, 115);
            UnitsBox.Name = "UnitsBox";
            UnitsBox.Size = new System.Drawing.Size(112, 24);
            UnitsBox.TabIndex = 5;
            UnitsBox.Text = "mbar";
            UnitsBox.TextAlignment = Resco.Drawing.Alignment.MiddleRight;

            // CaptionBox
            CaptionBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            CaptionBox.Location = new System.Drawing.Point(37, 5);
            CaptionBox.Name = "CaptionBox";
            CaptionBox.Size = new System.Drawing.Size(192, 24);
            CaptionBox.TabIndex = 4;
            CaptionBox.Text = "Caption";
            CaptionBox.TextAlignment = Resco.Drawing.Alignment.TopCenter;

            // SecondaryReading
            SecondaryReading.Font = new System.Drawing.Font("Arial Unicode MS", 14F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            SecondaryReading.Location = new System.Drawing.Point(93, 29);
            SecondaryReading.Name = "SecondaryReading";
            SecondaryReading.Size = new System.Drawing.Size(135, 24);
            SecondaryReading.TabIndex = 3;
            SecondaryReading.TextAlignment = Resco.Drawing.Alignment.TopRight;
            SecondaryReading.Visible = false;

            // Heading3
            Heading3.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Heading3.Location = new System.Drawing.Point(2, 385);
            Heading3.Name = "Heading3";
            Heading3.Size = new System.Drawing.Size(135, 16);
            Heading3.TabIndex = 2;
            Heading3.Text = "heading3";
            Heading3.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            Heading3.Visible = false;

            // Heading1
            Heading1.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            Heading1.Location = new System.Drawing.Point(2, 353);
            Heading1.Name = "Heading1";
            Heading1.Size = new System.Drawing.Size(135, 16);
            Heading1.TabIndex = 1;
            Heading1.Text = "heading1";
            Heading1.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            Heading1.Visible = false;

            // SensorType
            SensorType.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            SensorType.Location = new System.Drawing.Point(107, 188);
            SensorType.Name = "SensorType";
            SensorType.Size = new System.Drawing.Size(106, 21);
            SensorType.TabIndex = 49;
            SensorType.TextAlignment = Resco.Drawing.Alignment.TopCenter;
            SensorType.Visible = false;

            // SensorMode
            SensorMode.Font = new System.Drawing.Font("Arial Unicode MS", 10F, ((System.Drawing.FontStyle)(FontStyle.Bold)));
            SensorMode.Location = new System.Drawing.Point(107, 188);
            SensorMode.Name = "SensorMode";
            SensorMode.Size = new System.Drawing.Size(106, 21);
            SensorMode.TabIndex = 49;
            SensorMode.TextAlignment = Alignment.MiddleLeft;
            SensorMode.Visible = false;

            // FlashTimer
            FlashTimer.Interval = 750;
            FlashTimer.Tick += new EventHandler(FlashTimer_Tick);

            Children.Add(SensorType);
            Children.Add(SensorMode);
            Children.Add(SwitchState);
            Children.Add(SettingsButton);
            Children.Add(Value1);
            Children.Add(Value2);
            Children.Add(Value3);
            Children.Add(Value4);
            Children.Add(Heading4);
            Children.Add(TaskIcon);
            Children.Add(Button3);
            Children.Add(Button2);
            Children.Add(Button1);
            Children.Add(HitButton1);
            Children.Add(HitButton2);
            Children.Add(MinimiseButton);
            Children.Add(ProcessIcon1);
            Children.Add(ProcessIcon2);
            Children.Add(ProcessIcon3);
            Children.Add(ProcessIcon4);
            Children.Add(ProcessIcon5);
            Children.Add(DirectionIcon);
            Children.Add(ChannelIcon);
            Children.Add(Heading2);
            Children.Add(MainReading);
            Children.Add(FullScaleBox);
            Children.Add(UnitsBox);
            Children.Add(CaptionBox);
            Children.Add(SecondaryReading);
            Children.Add(Heading3);
            Children.Add(Heading1);
            ResumeLayout();
        }

        /// <summary>
        /// Forwards a touch on the enlarged transparent target to Button2, so Button2's own click
        /// path, including Button_Touch, runs.
        /// </summary>
        private void HitButton2_Click()
        {
            Button2.PerformClick();
        }

        private void HitButton1_Click()
        {
            Button1.PerformClick();
        }

        /// <summary>
        /// Turns hit testing on MainReading on or off, which decides whether its Click handler can
        /// be reached by touch. SetupSourceWindow enables it only for jogging layouts.
        /// </summary>
        public void SetMainReadingEditable(bool bState)
        {
            MainReading.IsHitTestVisible = bState;
        }

        public void SetSecondaryReadingEditable(bool bState)
        {
            SecondaryReading.IsHitTestVisible = bState;
        }

        /// <summary>
        /// A registered MainReadingTouchFunction takes the touch in full and window selection is
        /// skipped. With no delegate the touch falls back to selecting the window, as any other
        /// label does.
        /// </summary>
        private void MainReading_Click(Object sender, UIMouseEventArgs e)
        {
            if (MainReadingTouchFunction != null)
            {
                MainReadingTouchFunction();
                return;
            }
            ChannelWindowControl_Touch(sender, e);
        }

        private void SecondaryReading_Click(Object sender, UIMouseEventArgs e)
        {
            if (SecondaryReadingTouchFunction != null)
            {
                SecondaryReadingTouchFunction();
                return;
            }
            ChannelWindowControl_Touch(sender, e);
        }

        /// <summary>
        /// Resets the panel to the fixed button back colour and caption text colour, then
        /// re-applies the settings and resize icons. Each child is then restyled by kind: labels
        /// become transparent and take the panel text colour, ChannelWindowButtons are reset to
        /// window and highlight backgrounds, and GUIImages become transparent.
        /// MainReadingDefaultColor is reset from ForeColor, so any colour that SetupSourceWindow
        /// later sets for editing overrides it.
        /// </summary>
        private void SetColours(Color colour)
        {
            BackColor = Colours.COLOR_BUTTON;
            ForeColor = Colours.COLOR_CAPTION_TEXT;
            SettingsButton.Image = ListIcons.GetConfigure();
            MinimiseButton.Image = ListIcons.GetResize();
            foreach (UIControl control in Children)
            {
                GUILabel label = control as GUILabel;
                if (label != null)
                {
                    label.SetTransparentBackground();
                    label.ForeColor = ForeColor;
                }
                else
                {
                    ChannelWindowButton button = control as ChannelWindowButton;
                    if (button != null)
                    {
                        button.Reset();
                        button.NormalBackground.BackColor = ColorEx.FromColor(255, SystemColors.Window);
                        button.PressedBackground.BackColor = ColorEx.FromColor(255, SystemColors.Highlight);
                    }
                    else
                    {
                        Welvirix.Controls.GUIImage image = control as Welvirix.Controls.GUIImage;
                        if (image != null)
                        {
                            image.SetTransparentBackground();
                        }
                    }
                }
            }
            MainReadingDefaultColor = ForeColor;
            MainReading.BackColor = BackColor;
        }

        /// <summary>
        /// Stops flashing and releases FlashTimer. Any later call that enables the timer would
        /// reach a disposed timer, so this belongs at the end of the window's life.
        /// </summary>
        public void Shutdown()
        {
            ClearAlarm();
            ClearTolerance();
            FlashTimer.Dispose();
        }
        #endregion Constructor methods

        #region Properties

        #region Visible up down
        /// <summary>
        /// When true, SetDirectionIcon hides DirectionIcon even though both setup methods first
        /// make it visible, because SetDirectionIcon runs after those assignments.
        /// </summary>
        public bool HideDirectionIcon { set; get; }
        #endregion Visible up down

        #region New code
        /// <summary>
        /// Stores the caller's wish for row iIndex and shows the row only if the layout also allows
        /// it. For example, SetResultsLineVisible(3, true) with ResultsLine3Visible false keeps
        /// Heading3 and Value3 hidden, but remembers the request for the next setup. Indexes
        /// outside 1 to 4 do nothing.
        /// </summary>
        public void SetResultsLineVisible(int iIndex, bool bState)
        {
            bool bVisible = false;
            switch (iIndex)
            {
                case 1:
                    ShowResults1Line = bState;
                    bVisible = (bState && ResultsLine1Visible);
                    Heading1.Visible = bVisible;
                    Value1.Visible = bVisible;
                    break;
                case 2:
                    ShowResults2Line = bState;
                    bVisible = (bState && ResultsLine2Visible);
                    Heading2.Visible = bVisible;
                    Value2.Visible = bVisible;
                    break;
                case 3:
                    ShowResults3Line = bState;
                    bVisible = (bState && ResultsLine3Visible);
                    Heading3.Visible = bVisible;
                    Value3.Visible = bVisible;
                    break;
                case 4:
                    ShowResults4Line = bState;
                    bVisible = (bState && ResultsLine4Visible);
                    Heading4.Visible = bVisible;
                    Value4.Visible = bVisible;
                    break;
            }
        }
        #endregion New Code
        #region ButtonTouch
        /// <summary>
        /// ButtonTouch used to detect touch on the settings button, which is attatched by default
        /// </summary>
        public delegate void ButtonTouchHandler(object sender, ChannelWindowEventArgs e);
        /// <summary>
        /// Raised for ChannelWindowButton clicks, through Button_Touch and OnButtonTouch, whose
        /// WindowId carries the function area.
        /// </summary>
        public event ButtonTouchHandler ButtonTouch;
        /// <summary>
        /// Raises ButtonTouch only for ChannelWindowButton senders that have no TouchFunction. With
        /// a TouchFunction assigned, the button is taken to handle itself and the event is not
        /// raised.
        /// </summary>
        protected virtual void OnButtonTouch(Object sender, ChannelWindowEventArgs e)
        {
            ChannelWindowButton cwb = sender as ChannelWindowButton;
            if ((cwb != null) && (cwb.TouchFunction == null))
            {
                if (ButtonTouch != null)
                {
                    ButtonTouch(sender, e);
                }
            }
        }
        public delegate void MainReadingTouchFunctionDelegate();
        /// <summary>
        /// Backing field for MainReadingTouchFunction. It is public, so it can also be set directly
        /// with the same effect as the property.
        /// </summary>
        public MainReadingTouchFunctionDelegate _MainReadingTouchFunction;

        public MainReadingTouchFunctionDelegate MainReadingTouchFunction
        {
            get { return _MainReadingTouchFunction; }
            set { _MainReadingTouchFunction = value; }
        }

        public delegate void SecondaryReadingTouchFunctionDelegate();
        /// <summary>
        /// Backing field for SecondaryReadingTouchFunction. SecondaryReading_Click calls it in
        /// place of window selection when it is set.
        /// </summary>
        public SecondaryReadingTouchFunctionDelegate _SecondaryReadingTouchFunction;

        public SecondaryReadingTouchFunctionDelegate SecondaryReadingTouchFunction
        {
            get { return _SecondaryReadingTouchFunction; }
            set { _SecondaryReadingTouchFunction = value; }
        }


        /// <summary>
        /// One shared argument object for Button_Touch and ControlsUp. Each raise overwrites
        /// WindowId before handing it on.
        /// </summary>
        ChannelWindowEventArgs cwe = new ChannelWindowEventArgs();
        /// <summary>
        /// Stamps the function area into cwe and passes the clicked button as sender, so handlers
        /// can tell the buttons apart by reference, for example by comparing it with Button1 or
        /// SettingsButton.
        /// </summary>
        private void Button_Touch(Object sender, EventArgs e)
        {
            cwe.WindowId = (int)_FunctionArea;
            OnButtonTouch(sender, cwe);
        }
        #endregion ButtonTouch

        #region Select
        /// <summary>
        /// Select used to detect when a window is clicked on
        /// </summary>
        public delegate void SelectHandler(object sender, ChannelWindowEventArgs e);
        /// <summary>
        /// Raised by ControlsUp with this window as sender when a label, image or the background is
        /// touched, but only while CanResize is true.
        /// </summary>
        public event SelectHandler Select;
        protected virtual void OnSelect(Object sender, ChannelWindowEventArgs e)
        {
            if (Select != null)
            {
                Select(sender, e);
            }
        }
        #endregion Select

        /// <summary>
        /// ProcessIconsVisible Property
        /// </summary>
        private bool _ProcessIconsVisible = true;
        /// <summary>
        /// SetupMeasureWindow overwrites this from Layout.ProcessIconsVisible. SetTare, SetFilter,
        /// SetFlow and SetAlarm change icon visibility only while it is true; the stored flags
        /// update regardless.
        /// </summary>
        public bool ProcessIconsVisible
        {
            set { _ProcessIconsVisible = value; }
            get { return _ProcessIconsVisible; }
        }

        /// <summary>
        /// AlwaysExpanded Property
        /// </summary>
        private bool alwaysExpanded = false;
        /// <summary>
        /// Stored only; none of the methods here read it.
        /// </summary>
        public bool AlwaysExpanded
        {
            set { alwaysExpanded = value; }
            get { return alwaysExpanded; }
        }

        /// <summary>
        /// Expanded Property
        /// </summary>
        public bool Expanded
        {
            // Expanded is kept in WinSpec, so it feeds the layout lookup and chooses between the
            // expanded and normal colours and buttons in the setup methods. It takes effect at the
            // next Show.
            set { WinSpec.Expanded = value; }
            get { return WinSpec.Expanded; }
        }

        /// <summary>
        /// FixedType Property
        /// </summary>
        public bool FixedType
        {
            // When true in a source window with no process, SetupSourceWindow shows the direction
            // icon, disables jogging and hides the settings button.
            set { WinSpec.FixedType = value; }
            get { return WinSpec.FixedType; }
        }

        /// <summary>
        /// ExtraButtonType Property
        /// </summary>
        public ChannelWindowButton ExtraButtonType
        {
            // Compared by reference with Button1 and Button2 in SetupMeasureWindow to choose how
            // many extra buttons to show. In source null-process windows, a null value hides
            // Button1 and the direction icon.
            set { WinSpec.ExtraButtonType = value; }
            get { return WinSpec.ExtraButtonType; }
        }

        /// <summary>
        /// CanResize Property
        /// </summary>
        private bool _CanResize = true;
        /// <summary>
        /// Besides storing the flag, the setter shows or hides the minimise and settings buttons at
        /// once. The setup methods later recompute both from the layout, and ControlsUp raises
        /// Select only while this is true.
        /// </summary>
        public bool CanResize
        {
            set
            {
                _CanResize = value;
                MinimiseButton.Visible = value;
                SettingsButton.Visible = value;
            }
            get
            {
                return _CanResize;
            }
        }

        protected int NumOfWindows = 0;

        /// <summary>
        /// MainReadingForeColor Property
        /// </summary>
        private Color m_bMainReadingForeColor = Colours.CHANNEL_WINDOW_EDITBOX_FORECOLOR;
        /// <summary>
        /// Colour used for MainReading when neither alarm nor tolerance flashing is showing.
        /// SetCalStatus switches it between the uncalibrated colour and MainReadingDefaultColor.
        /// </summary>
        public System.Drawing.Color MainReadingForeColor
        {
            set
            {
                m_bMainReadingForeColor = value;
            }
            get
            {
                return m_bMainReadingForeColor;
            }
        }

        /// <summary>
        /// MainReadingDefaultColor Property
        /// </summary>
        public Color MainReadingDefaultColor { set; get; }

        /// <summary>
        /// Not read or written here; left for derived classes.
        /// </summary>
        protected E_WINDOW_STATE _WindowState;

        /// <summary>
        /// Utility Property
        /// </summary>
        public E_UTILITY_TYPE Utility
        {
            get { return WinSpec.Utility; }
            set { WinSpec.Utility = value; }
        }

        private bool _Tare = false;
        /// <summary>
        /// Tare Property
        /// </summary>
        public bool Tare
        {
            // Tare, Filter, Flow and Alarm are plain flags here. SetupMeasureWindow reads them to
            // decide which process icons to show, while the SetX methods also update icon
            // visibility immediately.
            get { return _Tare; }
            set { _Tare = value; }
        }

        private bool _Filter = false;
        /// <summary>
        /// Filter Property
        /// </summary>
        public bool Filter
        {
            get { return _Filter; }
            set { _Filter = value; }
        }

        private bool _Flow = false;
        /// <summary>
        /// Flow Property
        /// </summary>
        public bool Flow
        {
            get { return _Flow; }
            set { _Flow = value; }
        }

        private bool _Alarm = false;
        /// <summary>
        /// Alarm Property
        /// </summary>
        public bool Alarm
        {
            get { return _Alarm; }
            set { _Alarm = value; }
        }

        /// <summary>
        /// Decides the channel icon shown by SetFunctionAreaIcon and is sent as WindowId in both
        /// events.
        /// </summary>
        private E_FUNCTION_AREA _FunctionArea;
        /// <summary>
        /// FunctionArea Property
        /// </summary>
        public E_FUNCTION_AREA FunctionArea
        {
            get { return _FunctionArea; }
            set { _FunctionArea = value; }
        }

        protected int _DecimalPlaces;

        public string Caption
        {
            set { CaptionBox.Text = value; }
            get { return CaptionBox.Text; }
        }

        /// <summary>
        /// Sizes CaptionBox's font to fit captext through GText.FitText before setting the text,
        /// unlike the Caption setter, which only assigns the text.
        /// </summary>
        public void FitCaption(string captext)
        {
            GText.FitText(ref CaptionBox, captext, E_TEXT_TYPE.AlphaNumeric);
            Caption = captext;
        }

        public void SetCaptionText(String CaptionText)
        {
            this.CaptionBox.Text = CaptionText;
        }

        /// <summary>
        /// Plain units text. Setting it clears any scaling icon that ScalingUnits put on UnitsBox.
        /// </summary>
        public string Units
        {
            set
            {
                UnitsBox.Text = value;
                UnitsBox.Image = null;
            }
            get
            {
                return UnitsBox.Text;
            }
        }
        /// <summary>
        /// Same text as Units but with the scaling icon added to UnitsBox. Setting Units afterwards
        /// removes the icon again.
        /// </summary>
        public string ScalingUnits
        {
            set
            {
                UnitsBox.Image = ListIcons.GetScalingIcon();
                UnitsBox.Text = value;
            }
            get { return UnitsBox.Text; }
        }

        public string Fullscale
        {
            set { FullScaleBox.Text = value; }
            get { return FullScaleBox.Text; }
        }

        public bool SecondaryReadingEnabled { set; get; }

        /// <summary>
        /// Chooses between SetupMeasureWindow and SetupSourceWindow in SetupWindow, and picks the
        /// direction icon.
        /// </summary>
        public E_IO_TYPE Direction
        {
            set { WinSpec.IoType = value; }
            get { return WinSpec.IoType; }
        }

        /// <summary>
        /// Measure and source IO types get their own icons, and any other value clears the image.
        /// Visibility follows HideDirectionIcon regardless of the type.
        /// </summary>
        private void SetDirectionIcon(E_IO_TYPE value)
        {
            Image ico = null;
            switch (value)
            {
                case E_IO_TYPE.IO_MEASURE:
                    ico = ListIcons.GetMeasureIcon();
                    break;
                case E_IO_TYPE.IO_SOURCE:
                    ico = ListIcons.GetSourceIcon();
                    break;
            }
            DirectionIcon.Visible = !HideDirectionIcon;
            DirectionIcon.Image = ico;
        }

        /// <summary>
        /// Chooses the channel icon for a function area; areas not listed give null. DarkPicture is
        /// set to the same image as LightPicture, so callers get a single image either way.
        /// </summary>
        internal void GetFunctionAreaIcon(E_FUNCTION_AREA eFunctionArea, ref Image DarkPicture, ref Image LightPicture)
        {
            switch (eFunctionArea)
            {
                case E_FUNCTION_AREA.ELEC_FUNC_AREA:
                    LightPicture = ListIcons.GetChannelE1Light();
                    break;
                case E_FUNCTION_AREA.P1_FUNC_AREA:
                    LightPicture = ListIcons.GetChannelP1Light();
                    break;
                case E_FUNCTION_AREA.IDOS_FUNC_AREA:
                    LightPicture = ListIcons.GetChannelExtSensor();
                    break;
                case E_FUNCTION_AREA.USER_FUNC_AREA:
                    LightPicture = GridIcons.GetDocumenting();
                    break;
                default:
                    LightPicture = null;
                    break;
            }
            DarkPicture = LightPicture;
        }

        /// <summary>
        /// Passes the same local variable as both refs, so after the call ico holds the light
        /// picture, or null for unlisted areas.
        /// </summary>
        private void SetFunctionAreaIcon(E_FUNCTION_AREA eFunctionArea)
        {
            Image ico = null;
            GetFunctionAreaIcon(eFunctionArea, ref ico, ref ico);
            ChannelIcon.Image = ico;
        }

        /// <summary>
        /// SetCalStatus
        /// Change the source value colour according to whether the source has been calibrated.
        /// </summary>
        /// <param name="iStatus"></param>
        public void SetCalStatus(int iStatus)
        {
            // A status of 0 selects the uncalibrated colour; any other value restores
            // MainReadingDefaultColor. The colour is applied at once, and it is also the colour
            // that flashing and ClearAlarm return to.
            if (iStatus == 0)
            {
                MainReadingForeColor = Colours.CHANNEL_WINDOW_UNCALIBRATED_VALUE_FORECOLOR;
            }
            else
            {
                MainReadingForeColor = MainReadingDefaultColor;
            }
            MainReading.ForeColor = MainReadingForeColor;
        }

        /// <summary>
        /// Stops the timer and clears both alarm flags and the combined condition, then restores
        /// the normal reading colour. It stops the timer even if tolerance flashing is active, so
        /// InToleranceStatus must be called again to resume it.
        /// </summary>
        private void ClearAlarm()
        {
            FlashTimer.Enabled = false;
            m_bHighAlarm = false;
            m_bLowAlarm = false;
            m_bAlarmCondition = false;
            MainReading.ForeColor = MainReadingForeColor;
        }
        /// <summary>
        /// Leaves FlashTimer running only if an alarm is active, so alarm flashing continues after
        /// tolerance is restored. It marks the channel in tolerance and resets the reading colour,
        /// which the next alarm tick overwrites anyway.
        /// </summary>
        private void ClearTolerance()
        {
            FlashTimer.Enabled = m_bAlarmCondition;
            m_bInTolerance = true;
            MainReading.ForeColor = MainReadingForeColor;
        }
        /// <summary>
        /// Lets a manager check whether it has already subscribed before adding another handler.
        /// </summary>
        public bool SelectHandlerExists()
        {
            return (Select != null);
        }
        public bool ButtonTouchHandlerExists()
        {
            return (ButtonTouch != null);
        }

        private void SetImage(ref System.Windows.Forms.PictureBox Box, Image LightPicture)
        {
            Box.Image = LightPicture;
        }

        /// <summary>
        /// Index equals the number of decimal places, so index 3 gives "0.000". Callers clamp to
        /// 0..6 before indexing.
        /// </summary>
        private static string[] FormatString =
            { 
                    "0", 
                    "0.0",
                    "0.00",
                    "0.000",
                    "0.0000",
                    "0.00000",
                    "0.000000"
            };

        /// <summary>
        /// Clamps the count to 0..6 and returns the matching pattern. For example, -3 gives "0" and
        /// 9 gives "0.000000".
        /// </summary>
        public static String DecimalPlacesToFormatString(int iDecimalPlaces)
        {
            int iIndex = iDecimalPlaces;
            if (iIndex < 0)
            {
                iIndex = 0;
            }
            else
            {
                if (iIndex > 6)
                {
                    iIndex = 6;
                }
            }
            return FormatString[iIndex];
        }

        /// <summary>
        /// Format used by SetMainReading, SetSecondaryReading, SetRange and the result setters that
        /// take no format. It changes only through DecimalPlaces.
        /// </summary>
        protected String m_FormatString = "0";
        public String GetFormatString()
        {
            return m_FormatString;
        }

        /// <summary>
        /// DecimalPlaces Property
        /// </summary>
        public int DecimalPlaces
        {
            set
            {
                // Clamps to 0..6 and keeps _DecimalPlaces and m_FormatString in step.
                // Already-shown values are not reformatted; UpdateRange exists to redo the full
                // scale text.
                if (value < 0)
                {
                    value = 0;
                }
                else
                {
                    if (value > 6)
                    {
                        value = 6;
                    }
                }
                _DecimalPlaces = value;
                this.m_FormatString = FormatString[value];
            }
            get
            {
                return _DecimalPlaces;
            }
        }

        public void SetDecimalPlaces(int iNumDecimalPlaces)
        {
            DecimalPlaces = iNumDecimalPlaces;
        }

        #region New setup code
        /// <summary>
        /// Index straight into the manager's height tables with no range check, so iIndex must be a
        /// valid index of those tables.
        /// </summary>
        public static int GetMaxHeight( int iIndex )
        {
            return( ChannelWindowManager.MaximumHeight[ iIndex ] );
        }
        public static int GetMinHeight(int iIndex)
        {
            return (ChannelWindowManager.MinimumHeight[iIndex]);
        }
        public static int GetNormalHeight(int iIndex)
        {
            return (ChannelWindowManager.NormalHeight[iIndex]);
        }
        /// <summary>
        /// Finds the tallest maximised size, starting at iIndex, that has a layout for this
        /// window's IO type, expansion, process and utility, and returns its MaximumHeight. If none
        /// of indexes iIndex..5 has a layout, it falls back to MaximumHeight[0] minus iIndex times
        /// MinimumHeight[5]; for example, with iIndex 2 the height of two minimum windows is taken
        /// away. As a side effect SelectedWinSpec.WindowSize is left at the found size, or at the
        /// last one tried, for SetSelectedHeight to apply.
        /// </summary>
        public int GetHeightRequirement(int iIndex)
        {
            int iHeightRequired = 0;
            
            if(iIndex > 0)
            {
                iHeightRequired = iIndex * ChannelWindowManager.MinimumHeight[5];
            }

            int iHeight = ChannelWindowManager.MaximumHeight[0] - iHeightRequired;

            // Only these four fields are copied, so the probe ignores WinSpec's FixedType and
            // ExtraButtonType.
            SelectedWinSpec.IoType = WinSpec.IoType;
            SelectedWinSpec.Expanded = WinSpec.Expanded;
            SelectedWinSpec.ProcessType = WinSpec.ProcessType;
            SelectedWinSpec.Utility = WinSpec.Utility;

            for (int i = iIndex; i < 6; i++)
            {
                SelectedWinSpec.WindowSize = ChannelWindowManager.MaximisedWindowSizes[i];
                if (GFormCalibrator.WindowManager.GetWindowConfig(SelectedWinSpec) != null)
                {
                    iHeight = ChannelWindowManager.MaximumHeight[(int)i];
                    break;
                }
            }
            return (iHeight);
        }

        /// <summary>
        /// Only records the size in WinSpec; the window is resized by the next Show. The return
        /// value is always 0.
        /// </summary>
        public int SetNormalHeight(int iIndex)
        {
            WinSpec.WindowSize = ChannelWindowManager.NormalWindowSizes[iIndex];
            return( 0 );
        }

        public int SetMinimisedHeight()
        {
            WinSpec.WindowSize = ChannelWindowManager.E_WINDOW_SIZE.WindowCollapsed;
            return (0);
        }

        public int SetZeroHeight()
        {
            WinSpec.WindowSize = ChannelWindowManager.E_WINDOW_SIZE.WindowHidden;
            return (0);
        }

        /// <summary>
        /// Applies the size that GetHeightRequirement last settled on, so that method must be
        /// called first.
        /// </summary>
        public virtual int SetSelectedHeight()
        {
            WinSpec.WindowSize = SelectedWinSpec.WindowSize;
            return( 0 );
        }

        public virtual void SetSourceProcess(E_SOURCE_PROCESS_TYPE eProcessType)
        {
            WinSpec.ProcessType = eProcessType;
        }

        public void SetWindowSize(ChannelWindowManager.E_WINDOW_SIZE WinSize)
        {
            WinSpec.WindowSize = WinSize;
        }

        /// <summary>
        /// Finds a layout by trying the current size and then each lower enum value down to 0. For
        /// example, a size of value 3 with no layouts for 3 and 2 ends with WinSpec.WindowSize set
        /// to 1. If nothing matches even at 0 it returns false and Layout stays null. On success it
        /// builds the window for measure or source IO, and in switch test mode it re-applies the
        /// stored switch image.
        /// </summary>
        private bool SetupWindow()
        {
            bool bSuccess = false;
            Layout = null;

            int iNum = (int)WinSpec.WindowSize;

            //First of all I need to find the layout and the winspec that best fits this window here.
            do
            {
                Layout = GFormCalibrator.WindowManager.GetWindowConfig(WinSpec);
                if (Layout == null)
                {
                    // WinSpec is changed in place, so a later Show starts from the reduced size
                    // rather than the one first requested.
                    iNum--;
                    if (iNum < 0)
                    {
                        break;
                    }
                    WinSpec.WindowSize = (ChannelWindowManager.E_WINDOW_SIZE)iNum;
                }
            } while(Layout == null);

            if (Layout != null)
            {
                // yes - set up at required mode.
                bSuccess = true;
                switch ( WinSpec.IoType)
                {
                    case E_IO_TYPE.IO_MEASURE:
                        SetupMeasureWindow();
                        break;
                    case E_IO_TYPE.IO_SOURCE:
                        SetupSourceWindow();
                        break;
                }
                // Only the image changes here; whether SwitchState is visible comes from the
                // layout in the setup method that just ran.
                if (WinSpec.Utility == E_UTILITY_TYPE.SwitchTest)
                {
                    // Set switch reading handling up, make changes to layout
                    SetSwitchState(m_bSwitchState);
                }
            }
            return (bSuccess);
        }

        /// <summary>
        /// Last open/closed state given to SetSwitchState, kept so SetupWindow can restore the
        /// switch image after a rebuild.
        /// </summary>
        private bool m_bSwitchState;

        /// <summary>
        /// Lays out a measuring window from Layout. It sets colours and buttons by resizability and
        /// expansion, sizes fonts with GText.FitText, shows or hides controls per the layout flags,
        /// and fills in result headings for the active utility. When result rows fit, they are
        /// centred vertically in the free space below ResultsDataPosition. Buttons go in a bottom
        /// row, and the process icons reflect the stored tare, filter, alarm and flow flags.
        /// </summary>
        protected virtual void SetupMeasureWindow()
        {
            base.Size = Layout.WindowSize;

            // Fine tune for DPI612 Mk2 fonts.
            int i1StartX, i1StartY;
            int i2StartX, i2StartY;
            int i3StartX, i3StartY;
            int i4StartX, i4StartY;
            int iV1StartX, iV1StartY;
            int iV2StartX, iV2StartY;
            int iV3StartX, iV3StartY;
            int iV4StartX, iV4StartY;

            // The current heading and value positions are the defaults. They stay in place unless
            // the results block below works out new ones.
            i1StartX = Heading1.Location.X;
            i1StartY = Heading1.Location.Y;
            i2StartX = Heading2.Location.X;
            i2StartY = Heading2.Location.Y;
            i3StartX = Heading3.Location.X;
            i3StartY = Heading3.Location.Y;
            i4StartX = Heading4.Location.X;
            i4StartY = Heading4.Location.Y;
            iV1StartX = Value1.Location.X;
            iV1StartY = Value1.Location.Y;
            iV2StartX = Value2.Location.X;
            iV2StartY = Value2.Location.Y;
            iV3StartX = Value3.Location.X;
            iV3StartY = Value3.Location.Y;
            iV4StartX = Value4.Location.X;
            iV4StartY = Value4.Location.Y;

            colour = Colours.CHANNEL_WINDOW_EXPANDED_BACKCOLOR;
            bool bAddMinimiseButton = false;
            bool bAddSettingsButton = true;
            // Three cases: a resizable expanded window shows the minimise and settings buttons on
            // the expanded colour; a resizable normal window shows neither, on the normal colour;
            // a fixed-size window shows settings only, on the expanded colour.
            if (_CanResize)
            {
                if (WinSpec.Expanded)
                {
                    bAddMinimiseButton = true;
                }
                else
                {
                    colour = Colours.CHANNEL_WINDOW_NORMAL_BACKCOLOR;
                    bAddSettingsButton = false;
                }
            }
            this.SetColours(colour);

            // Sizes / Positions
            SecondaryReading.Size = Layout.SecondaryReadingSize;
            CaptionBox.Size = Layout.CaptionSize;
            FullScaleBox.Size = Layout.FullScaleSize;
            UnitsBox.Size = Layout.UnitsSize;
            MainReading.Size = Layout.MainReadingSize;
            ChannelIcon.Size = Layout.TopRowIconSize;
            DirectionIcon.Size = Layout.TopRowIconSize;
            TaskIcon.Size = Layout.TopRowIconSize;
            SwitchState.Size = Layout.SwitchStateSize;
            ChannelIcon.Location = Layout.ChannelIconPosition;
            DirectionIcon.Location = Layout.DirectionIconPosition;
            MainReading.Location = Layout.MainReadingPosition;
            FullScaleBox.Location = Layout.FullScalePosition;
            UnitsBox.Location = Layout.UnitsPosition;
            CaptionBox.Location = Layout.CaptionPosition;
            SwitchState.Location = Layout.SwitchStatePosition;
            TaskIcon.Location = Layout.TaskIconPosition;
            SecondaryReading.Location = Layout.SecondaryReadingPosition;
            SensorType.Location = Layout.SensorTypePosition;

            // FitText is given a widest-case sample so each label's font is sized for the longest
            // text it should hold, not for its current text.
            GText.FitText(ref MainReading, "-9.999999", E_TEXT_TYPE.Numeric);
            GText.FitText(ref CaptionBox, "|WWWWyWWWWpWWWW|", E_TEXT_TYPE.AlphaNumericSymbol);
            GText.FitText(ref SecondaryReading, "-9.999999", E_TEXT_TYPE.Numeric);

            GText.FitText(ref SensorType, "PTXXXXXyX", E_TEXT_TYPE.AlphaNumeric);

            GText.FitText(ref FullScaleBox, "-9.999999", E_TEXT_TYPE.Numeric);
            GText.FitText(ref UnitsBox, "InH2O@40oCy", E_TEXT_TYPE.AlphaNumeric);

            DirectionIcon.Visible = true;
            SwitchState.Visible = Layout.SwitchStateVisible;
            FullScaleBox.Visible = Layout.FullScaleVisible;
            UnitsBox.Visible = Layout.UnitsVisible;
            ChannelIcon.Visible = true;
            CaptionBox.Visible = Layout.CaptionVisible;
            TaskIcon.Visible = Layout.TaskIconVisible;
            SecondaryReading.Visible = Layout.SecondaryReadingVisible;

            // All four rows take the layout's single results flag here; the caller's
            // ShowResultsNLine wishes are then combined with it.
            ResultsLine1Visible = Layout.UtilityResultsVisible;
            ResultsLine2Visible = Layout.UtilityResultsVisible;
            ResultsLine3Visible = Layout.UtilityResultsVisible;
            ResultsLine4Visible = Layout.UtilityResultsVisible;

            Heading1.Visible = (Layout.UtilityResultsVisible && ShowResults1Line);
            Heading2.Visible = (Layout.UtilityResultsVisible && ShowResults2Line);
            Heading3.Visible = (Layout.UtilityResultsVisible && ShowResults3Line);
            Heading4.Visible = (Layout.UtilityResultsVisible && ShowResults4Line);

            Value1.Visible = (Layout.UtilityResultsVisible && ShowResults1Line);
            Value2.Visible = (Layout.UtilityResultsVisible && ShowResults2Line);
            Value3.Visible = (Layout.UtilityResultsVisible && ShowResults3Line);
            Value4.Visible = (Layout.UtilityResultsVisible && ShowResults4Line);

            bool bEnableButton1 = false;
            bool bEnableButton2 = false;

            if (Layout.UtilityResultsVisible)
            {
                Heading1.Size = Layout.ResultsDataSize;
                Heading2.Size = Layout.ResultsDataSize;
                Heading3.Size = Layout.ResultsDataSize;
                Heading4.Size = Layout.ResultsDataSize;
                Value1.Size = Layout.ResultsDataSize;
                Value2.Size = Layout.ResultsDataSize;
                Value3.Size = Layout.ResultsDataSize;
                Value4.Size = Layout.ResultsDataSize;
                // Rows used for spacing. LeakTest uses 4 and the other utilities keep 3, including
                // ReliefValve, which shows only two.
                int iNumRows = 3;
                switch (WinSpec.Utility)
                {
                    // Heading2 gets no text here because the leak test state methods set it to
                    // waiting, timing or end as the test moves on.
                    case E_UTILITY_TYPE.LeakTest:
                        Heading1.Text = DInstrument.GetLanguageString("ID_LEAKTEST_START");
                        Heading3.Text = DInstrument.GetLanguageString("ID_LEAKTEST_CHANGE");
                        Heading4.Text = DInstrument.GetLanguageString("ID_LEAKTEST_RATE");
                        GText.FitText(ref Heading1, Heading1.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading2, Heading2.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading3, Heading3.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading4, Heading4.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Value1, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value2, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value3, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value4, "-9.999999", E_TEXT_TYPE.Numeric);

                        iNumRows = 4;

                        Button1.BackgroundImage = WindowIcons.GetButtonGreen();
                        Button1.Image = ButtonIcons.GetGo();
                        bEnableButton1 = true;
                        break;
                    case E_UTILITY_TYPE.ReliefValve:
                        Heading1.Text = DInstrument.GetLanguageString("ID_MAXMIN_MAXIMUM");
                        Heading2.Text = DInstrument.GetLanguageString("ID_MAXMIN_MINIMUM");
                        GText.FitText(ref Heading1, Heading1.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading2, Heading2.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Value1, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value2, "-9.999999", E_TEXT_TYPE.Numeric);
                        Heading3.Visible = false;
                        Value3.Visible = false;
                        Heading4.Visible = false;
                        Value4.Visible = false;
                        Button1.Image = ButtonIcons.GetResetLight();
                        bEnableButton1 = true;
                        break;

                    case E_UTILITY_TYPE.MaxMin:
                        Heading1.Text = DInstrument.GetLanguageString("ID_MAXMIN_MAXIMUM");
                        Heading2.Text = DInstrument.GetLanguageString("ID_MAXMIN_AVERAGE");
                        Heading3.Text = DInstrument.GetLanguageString("ID_MAXMIN_MINIMUM");
                        GText.FitText(ref Heading1, Heading1.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading2, Heading2.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading3, Heading3.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Value1, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value2, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value3, "-9.999999", E_TEXT_TYPE.Numeric);
                        Heading4.Visible = false;
                        Value4.Visible = false;
                        Button1.Image = ButtonIcons.GetResetLight();
                        bEnableButton1 = true;
                        break;

                    case E_UTILITY_TYPE.SwitchTest:
                        Heading1.Text = DInstrument.GetLanguageString("ID_SWITCH_OPENED_AT");
                        Heading2.Text = DInstrument.GetLanguageString("ID_SWITCH_CLOSED_AT");
                        Heading3.Text = DInstrument.GetLanguageString("ID_SWITCH_HYSTERESIS");
                        GText.FitText(ref Heading1, Heading1.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading2, Heading2.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Heading3, Heading3.Text, E_TEXT_TYPE.AlphaNumeric);
                        GText.FitText(ref Value1, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value2, "-9.999999", E_TEXT_TYPE.Numeric);
                        GText.FitText(ref Value3, "-9.999999", E_TEXT_TYPE.Numeric);
                        Heading4.Visible = false;
                        Value4.Visible = false;
                        Button1.Image = ButtonIcons.GetResetLight();
                        bEnableButton1 = true;
                        break;
                }
                // Height of the results block plus one button row. For example, with Height 300,
                // ResultsDataPosition.Y 150, four 16-pixel rows with spacing 4 (80) and a 50-pixel
                // button plus 4 (54), the free space is 16. Halved to 8, that puts Heading1 at Y
                // 158.
                int iNumResultsHeight = (iNumRows * (Heading1.Height + Layout.VerticalSpacing));
                int iButton1Height = (Button1.Height + Layout.VerticalSpacing);
                int iFreeSpaceHeight = Height - Layout.ResultsDataPosition.Y - iNumResultsHeight - iButton1Height;
                if (iFreeSpaceHeight < 0)
                {
                    // When the rows and button do not fit, all buttons are dropped and every
                    // result row is hidden. SetResultsLineVisible(n, false) also clears
                    // ShowResultsNLine, so the rows stay hidden after a later setup until a caller
                    // asks for them again.
                    iFreeSpaceHeight = Height - Layout.ResultsDataPosition.Y - iNumResultsHeight;
                    bEnableButton1 = false;
                    bAddSettingsButton = false;
                    bAddMinimiseButton = false;
                    SetResultsLineVisible(1, false);
                    SetResultsLineVisible(2, false);
                    SetResultsLineVisible(3, false);
                    SetResultsLineVisible(4, false);
                }
                else
                {
                    iFreeSpaceHeight /= 2;
                    i1StartX = Layout.ResultsDataPosition.X;
                    i2StartX = i1StartX;
                    i3StartX = i1StartX;
                    i4StartX = i1StartX;
                    // Value columns start one heading width plus HorizontalSpacing to the right of
                    // the headings and share each row's Y.
                    i1StartY = Layout.ResultsDataPosition.Y + iFreeSpaceHeight;
                    i2StartY = i1StartY + Heading1.Height + Layout.VerticalSpacing;
                    i3StartY = i2StartY + Heading2.Height + Layout.VerticalSpacing;
                    i4StartY = i3StartY + Heading3.Height + Layout.VerticalSpacing;
                    iV1StartX = i1StartX + Heading1.Width + Layout.HorizontalSpacing;
                    iV2StartX = iV1StartX;
                    iV3StartX = iV1StartX;
                    iV4StartX = iV1StartX;
                    iV1StartY = i1StartY;
                    iV2StartY = i2StartY;
                    iV3StartY = i3StartY;
                    iV4StartY = i4StartY;
                }
            }
            else if (bAddSettingsButton)
            {
                // In a settings-capable window without results, ExtraButtonType set to Button1
                // shows one extra button and Button2 shows two. Any other value shows none.
                if (this.ExtraButtonType == Button1)
                {
                    bEnableButton1 = true;
                }
                else if (this.ExtraButtonType == Button2)
                {
                    bEnableButton1 = true;
                    bEnableButton2 = true;
                }
            }

            int iButtonPositionX = 2;
            // Buttons sit in one row above the bottom edge: minimise at X 2, Button1 one minimise
            // width to the right, Button2 one more minimise width along, and settings against the
            // right edge. Button1 and Button2 keep these slots even when minimise is hidden.
            int iButtonPositionY = Height - MinimiseButton.Height - Layout.VerticalSpacing;
            MinimiseButton.Visible = bAddMinimiseButton;
            MinimiseButton.Location = new Point(iButtonPositionX, iButtonPositionY);
            iButtonPositionX += MinimiseButton.Width;
            Button1.Visible = bEnableButton1;
            Button1.Location = new Point(iButtonPositionX, iButtonPositionY);
            iButtonPositionX += MinimiseButton.Width;
            SettingsButton.Visible = bAddSettingsButton;
            SettingsButton.Location = new Point(Width - SettingsButton.Width - 2, iButtonPositionY);
            Button2.Location = new Point(iButtonPositionX , iButtonPositionY);
            Button2.Visible = bEnableButton2;

            Button3.Visible = false;

            SetFunctionAreaIcon(_FunctionArea);

            SetDirectionIcon(WinSpec.IoType);

            // The task icon is refreshed only when the layout shows it, so a hidden icon may keep
            // a stale image.
            if (Layout.TaskIconVisible)
            {
                SetTaskIcon(WinSpec.Utility);
            }

            ProcessIconsVisible = Layout.ProcessIconsVisible;
            if (ProcessIconsVisible)
            {
                SetProcessIcons();
                ProcessIcon5.Size = Layout.ProcessIconsSize;
                ProcessIcon4.Size = Layout.ProcessIconsSize;
                ProcessIcon3.Size = Layout.ProcessIconsSize;
                ProcessIcon2.Size = Layout.ProcessIconsSize;
                ProcessIcon1.Size = Layout.ProcessIconsSize;
                ProcessIcon1.Location = Layout.ProcessIcon1Position;
                ProcessIcon2.Location = Layout.ProcessIcon2Position;
                ProcessIcon3.Location = Layout.ProcessIcon3Position;
                ProcessIcon4.Location = Layout.ProcessIcon4Position;
                ProcessIcon5.Location = Layout.ProcessIcon5Position;
                // Icon visibility follows the stored flags, so states set before the window was
                // rebuilt reappear. Tare maps to 1, filter to 2, alarm to 3 and flow to 4.
                ProcessIcon1.Visible = _Tare;
                ProcessIcon2.Visible = _Filter;
                ProcessIcon3.Visible = _Alarm;
                ProcessIcon4.Visible = _Flow;
                ProcessIcon5.Visible = false;
            }
            else
            {
                ProcessIcon1.Visible = false;
                ProcessIcon2.Visible = false;
                ProcessIcon3.Visible = false;
                ProcessIcon4.Visible = false;
                ProcessIcon5.Visible = false;
            }
			// ProcessIcon5 is hidden after both branches, so no layout shows it.
			ProcessIcon5.Visible = false ;
			// SensorType is shown with the same layout flag as the secondary reading.
			SensorType.Visible = Layout.SecondaryReadingVisible;

            // Fine tune for DPI612 Mk2 fonts.
            Heading1.Location = new Point(i1StartX, i1StartY);
            Heading2.Location = new Point(i2StartX, i2StartY);
            Heading3.Location = new Point(i3StartX, i3StartY);
            Heading4.Location = new Point(i4StartX, i4StartY);
            Value1.Location = new Point(iV1StartX, iV1StartY);
            Value2.Location = new Point(iV2StartX, iV2StartY);
            Value3.Location = new Point(iV3StartX, iV3StartY);
            Value4.Location = new Point(iV4StartX, iV4StartY);
            // Measure windows have no jog buttons, so both hit targets are shrunk to nothing and
            // disabled to keep them from catching touches.
            HitButton1.Height = 0;
            HitButton2.Height = 0;

            HitButton1.Width = 0;
            HitButton2.Width = 0;

            HitButton1.Enabled = false;
            HitButton2.Enabled = false;
        }

        /// <summary>
        /// Lays out a source window from Layout. The process type picks the task icon and the roles
        /// and images of Button1..Button3; nudge and step processes give a jog display, with up and
        /// down buttons beside a narrowed, bordered and touchable main reading. Only three result
        /// rows are used, filled with switch test headings when the layout shows results. The hit
        /// targets are sized and placed over the jog buttons.
        /// </summary>
        protected void SetupSourceWindow()
        {
            // The hit targets start at zero size and are resized further down from Button1's final
            // size.
            HitButton1.Height = 0;
            HitButton1.Width = 0;
            HitButton2.Height = 0;
            HitButton2.Width = 0;

            base.Size = Layout.WindowSize;
            ProcessIcon1.Visible = Layout.ProcessIconsVisible;
            ProcessIcon2.Visible = Layout.ProcessIconsVisible;

            colour = Colours.CHANNEL_WINDOW_EXPANDED_BACKCOLOR;
            bool bAddMinimiseButton = false;
            bool bAddSettingsButton = true;
            // Same three cases as in SetupMeasureWindow for colour and for the minimise and
            // settings buttons.
            if (_CanResize)
            {
                if (WinSpec.Expanded)
                {
                    bAddMinimiseButton = true;
                }
                else
                {
                    colour = Colours.CHANNEL_WINDOW_NORMAL_BACKCOLOR;
                    bAddSettingsButton = false;
                }
            }
            this.SetColours(colour);

            // Sizes / Positions
            ProcessIcon1.Size = Layout.ProcessIconsSize;
            ProcessIcon2.Size = Layout.ProcessIconsSize;
            SensorType.Size = Layout.SensorTypeSize;
            SecondaryReading.Size = Layout.SecondaryReadingSize;
            CaptionBox.Size = Layout.CaptionSize;
            FullScaleBox.Size = Layout.FullScaleSize;
            UnitsBox.Size = Layout.UnitsSize;
            MainReading.Size = Layout.MainReadingSize;
            ChannelIcon.Size = Layout.TopRowIconSize;
            DirectionIcon.Size = Layout.TopRowIconSize;
            SwitchState.Size = Layout.SwitchStateSize;
            // In source windows TaskIcon is sized like the process icons, not like the top-row
            // icons.
            TaskIcon.Size = Layout.ProcessIconsSize;
            ChannelIcon.Location = Layout.ChannelIconPosition;
            DirectionIcon.Location = Layout.DirectionIconPosition;
            MainReading.Location = Layout.MainReadingPosition;
            FullScaleBox.Location = Layout.FullScalePosition;
            UnitsBox.Location = Layout.UnitsPosition;
            CaptionBox.Location = Layout.CaptionPosition;
            SwitchState.Location = Layout.SwitchStatePosition;
            TaskIcon.Location = Layout.TaskIconPosition;
            ProcessIcon1.Location = Layout.ProcessIcon1Position;
            ProcessIcon2.Location = Layout.ProcessIcon2Position;
            SecondaryReading.Location = Layout.SecondaryReadingPosition;
            SensorType.Location = Layout.SensorTypePosition;

            DirectionIcon.Visible = true;
            SwitchState.Visible = Layout.SwitchStateVisible;
            FullScaleBox.Visible = Layout.FullScaleVisible;
            UnitsBox.Visible = Layout.UnitsVisible;
            ChannelIcon.Visible = true;
            CaptionBox.Visible = Layout.CaptionVisible;
            SecondaryReading.Visible = Layout.SecondaryReadingVisible;
            TaskIcon.Visible = Layout.TaskIconVisible;

            ResultsLine1Visible = Layout.UtilityResultsVisible;
            ResultsLine2Visible = Layout.UtilityResultsVisible;
            ResultsLine3Visible = Layout.UtilityResultsVisible;
            // Row 4 is never used in source windows, whatever the caller asked.
            ResultsLine4Visible = false;

            Heading1.Visible = (Layout.UtilityResultsVisible && ShowResults1Line);
            Heading2.Visible = (Layout.UtilityResultsVisible && ShowResults2Line);
            Heading3.Visible = (Layout.UtilityResultsVisible && ShowResults3Line);
            Heading4.Visible = false;

            Value1.Visible = (Layout.UtilityResultsVisible && ShowResults1Line);
            Value2.Visible = (Layout.UtilityResultsVisible && ShowResults2Line);
            Value3.Visible = (Layout.UtilityResultsVisible && ShowResults3Line);
            Value4.Visible = false;

            Heading1.Size = Layout.ResultsDataSize;
            Heading2.Size = Layout.ResultsDataSize;
            Heading3.Size = Layout.ResultsDataSize;
            bool bAddButton1 = true;
            bool bAddButton2 = true;
            bool bAddButton3 = true;
            bool bJogDisplay = false;
            int iNumResultsRows = 0;
            bool bEnableJogging = false;
            // Nudge shows down and up buttons and no go button. Span check and the step processes
            // add a green go button as Button3. Ramp uses Button1 as go and Button2 as reset only
            // in switch test windows with results. No process shows Button1 only when an extra
            // button type is set.
            switch (WinSpec.ProcessType)
            {
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE:
                    SetTaskIcon(E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE);
                    bJogDisplay = true;
                    Button1.Image = ButtonIcons.GetNudgeDown();
                    Button2.Image = ButtonIcons.GetNudgeUp();
                    bAddButton3 = false;
                    bEnableJogging = true;
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:
                    SetTaskIcon(WinSpec.ProcessType);
                    bJogDisplay = true;
                    Button1.Image = ButtonIcons.GetNudgeDown();
                    Button2.Image = ButtonIcons.GetNudgeUp();
                    Button3.BackgroundImage = WindowIcons.GetButtonGreen();
                    Button3.Image = ButtonIcons.GetGo();
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:
                    SetTaskIcon(E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP);
                    Button1.BackgroundImage = WindowIcons.GetButtonGreen();
                    Button1.Image = ButtonIcons.GetGo();
                    if (WinSpec.Utility == E_UTILITY_TYPE.SwitchTest)
                    {
                        if (Layout.UtilityResultsVisible)
                        {
                            Button2.Image = ButtonIcons.GetResetLight();
                            // Reserves three rows of height so the free-space check below accounts
                            // for the switch test results.
                            iNumResultsRows = 3;
                        }
                    }
                    else
                    {
                        bAddButton2 = false;
                    }
                    bAddButton3 = false;
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL:
                    SetTaskIcon(E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL);
                    if (this.ExtraButtonType != null)
                    {
                        DirectionIcon.Visible = true;
                    }
                    else
                    {
                        bAddButton1 = false;
                        DirectionIcon.Visible = false;
                    }
                    if (WinSpec.FixedType)
                    {
                        DirectionIcon.Visible = true;
                        bEnableJogging = false;
                        bAddSettingsButton = false;
                    }
                    else
                    {
                        bEnableJogging = true;
                    }
                    bAddButton2 = false;
                    bAddButton3 = false;
                    break;
            }

            // Unlike the measure path, only the settings button height is reserved and no centring
            // is done. A negative result hides every button and turns off the jog display.
            int iNumResultsHeight = (iNumResultsRows * (Heading1.Height + Layout.VerticalSpacing));
            int iButton1Height = (SettingsButton.Height + Layout.VerticalSpacing);
            int iFreeSpaceHeight = Height - Layout.ResultsDataPosition.Y - iNumResultsHeight - iButton1Height;
            if (iFreeSpaceHeight < 0)
            {
                bAddButton1 = false;
                bAddButton2 = false;
                bAddButton3 = false;
                bAddSettingsButton = false;
                bAddMinimiseButton = false;
                bJogDisplay = false;
            }

            // Fine tune for DPI612 Mk2 fonts.
            int i1StartX, i1StartY;
            int i2StartX, i2StartY;
            int i3StartX, i3StartY;
            int i4StartX, i4StartY;
            int iV1StartX, iV1StartY;
            int iV2StartX, iV2StartY;
            int iV3StartX, iV3StartY;
            int iV4StartX, iV4StartY;

            i1StartX = Heading1.Location.X;
            i1StartY = Heading1.Location.Y;
            i2StartX = Heading2.Location.X;
            i2StartY = Heading2.Location.Y;
            i3StartX = Heading3.Location.X;
            i3StartY = Heading3.Location.Y;
            i4StartX = Heading4.Location.X;
            i4StartY = Heading4.Location.Y;
            iV1StartX = Value1.Location.X;
            iV1StartY = Value1.Location.Y;
            iV2StartX = Value2.Location.X;
            iV2StartY = Value2.Location.Y;
            iV3StartX = Value3.Location.X;
            iV3StartY = Value3.Location.Y;
            iV4StartX = Value4.Location.X;
            iV4StartY = Value4.Location.Y;

            if (Layout.UtilityResultsVisible)
            {
                Heading1.Size = Layout.ResultsDataSize;
                Heading2.Size = Layout.ResultsDataSize;
                Heading3.Size = Layout.ResultsDataSize;
                Value1.Size = Layout.ResultsDataSize;
                Value2.Size = Layout.ResultsDataSize;
                Value3.Size = Layout.ResultsDataSize;
                i1StartX = Layout.ResultsDataPosition.X;
                i2StartX = i1StartX;
                i3StartX = i1StartX;
                i1StartY = Layout.ResultsDataPosition.Y;
                i2StartY = i1StartY + Heading1.Height + Layout.VerticalSpacing;
                i3StartY = i2StartY + Heading2.Height + Layout.VerticalSpacing;
                iV1StartX = i1StartX + Heading1.Width + Layout.HorizontalSpacing;
                iV2StartX = iV1StartX;
                iV3StartX = iV1StartX;
                iV1StartY = i1StartY;
                iV2StartY = i2StartY;
                iV3StartY = i3StartY;

                string OpenedAtText = DInstrument.GetLanguageString("ID_SWITCH_OPENED_AT");
                string ClosedAtText = DInstrument.GetLanguageString("ID_SWITCH_CLOSED_AT");
                string HysteresisText = DInstrument.GetLanguageString("ID_SWITCH_HYSTERESIS");
                Heading1.Text = OpenedAtText;
                Heading2.Text = ClosedAtText;
                Heading3.Text = HysteresisText;
                GText.FitText(ref Heading1, OpenedAtText, E_TEXT_TYPE.AlphaNumeric);
                GText.FitText(ref Heading2, ClosedAtText, E_TEXT_TYPE.AlphaNumeric);
                GText.FitText(ref Heading3, HysteresisText, E_TEXT_TYPE.AlphaNumeric);
                GText.FitText(ref Value1, "-9.999999", E_TEXT_TYPE.Numeric);
                GText.FitText(ref Value2, "-9.999999", E_TEXT_TYPE.Numeric);
                GText.FitText(ref Value3, "-9.999999", E_TEXT_TYPE.Numeric);
            }

            SetFunctionAreaIcon(_FunctionArea);

            SetDirectionIcon(WinSpec.IoType);

            SensorType.Visible = Layout.SecondaryReadingVisible;

            // In an expanded or fixed window with a jog display, the main reading gives up one
            // button width plus spacing on its right. Each jog button is half its height; for
            // example, a 54-pixel reading gives 27-pixel buttons.
            if (bJogDisplay && ((!_CanResize) || WinSpec.Expanded))
            {
                MainReading.Width -= (Button1.Width + Layout.HorizontalSpacing);
                Button1.Height = MainReading.Height / 2;
            }
            else
            {
                Button1.Height = 50;
            }
            Button2.Height = Button1.Height;

            // Hit targets are one and a half times the button height; for example, 27 becomes 40
            // through integer division. HitButton2 is shifted up by half a button below, so the up
            // target reaches above its button.
            HitButton1.Height = Button1.Height + (Button1.Height / 2);
            HitButton2.Height = HitButton1.Height;

            HitButton1.Width = Button1.Width;
            HitButton2.Width = HitButton1.Width;

            // Fonts are fitted after the jog adjustment so the main reading's font matches its
            // narrowed width.
            GText.FitText(ref MainReading, "-9.999999", E_TEXT_TYPE.Numeric);
            GText.FitText(ref CaptionBox, "|WWWWyWWWWpWWWW|", E_TEXT_TYPE.AlphaNumericSymbol);
            GText.FitText(ref SecondaryReading, "-9.999999", E_TEXT_TYPE.Numeric);

            GText.FitText(ref SensorType, "PTXXXXXyX", E_TEXT_TYPE.AlphaNumeric);

            GText.FitText(ref FullScaleBox, "-9.999999", E_TEXT_TYPE.Numeric);
            GText.FitText(ref UnitsBox, "InH2O@40oCy", E_TEXT_TYPE.AlphaNumeric);

            MainReading.TextAlignment = Alignment.TopRight;
            // The border takes the reading colour as it is now, before any edit colours below are
            // applied.
            MainReading.BorderColor = MainReading.ForeColor;
            MainReading.RoundedCornerStyles = Resco.Drawing.RoundedCornerStyles.All;
            MainReading.RoundedCornerRadius = 8;
            // Only expanded or fixed windows with jogging get the bordered edit box look and a
            // touchable reading. The edit colour also becomes MainReadingDefaultColor, which
            // SetCalStatus and ClearAlarm fall back to.
            if ((!_CanResize) || WinSpec.Expanded)
            {
                if (bEnableJogging)
                {
                    MainReading.BorderThickness = 2;
                    MainReading.BackColor = Colours.CHANNEL_WINDOW_EDITBOX_BACKCOLOR;
                    MainReadingDefaultColor = Colours.CHANNEL_WINDOW_EDITBOX_FORECOLOR;
                    MainReading.ForeColor = MainReadingDefaultColor;
                    this.SetMainReadingEditable(true);
                }
                else
                {
                    MainReading.BorderThickness = 0;
                    this.SetMainReadingEditable(false);
                }
            }
            else
            {
                MainReading.BorderThickness = 0;
                this.SetMainReadingEditable(false);
            }

            Button1.Visible = bAddButton1;
            Button2.Visible = bAddButton2;
            Button3.Visible = bAddButton3;
            SettingsButton.Visible = bAddSettingsButton;
            MinimiseButton.Visible = bAddMinimiseButton;
            // Hit targets follow their buttons' visibility, so a hidden button cannot be reached
            // through its larger target.
            HitButton1.Visible = bAddButton1;
            HitButton2.Visible = bAddButton2;

            int iMinimiseButtonPositionY = Height - MinimiseButton.Height - Layout.VerticalSpacing;
            MinimiseButton.Location = new Point(2, iMinimiseButtonPositionY);
            SettingsButton.Location = new Point(Width - SettingsButton.Width - 2, iMinimiseButtonPositionY);
            if (bJogDisplay)
            {
                // Jog buttons stack at the right edge: Button2 (up) level with the top of the main
                // reading and Button1 (down) straight below it. Button3 joins the bottom row next
                // to minimise.
                int iButtonPositionX = Width - Button1.Width - Layout.HorizontalSpacing;
                int iButtonPositionX2 = iButtonPositionX;
                int iButtonPositionY = MainReading.Location.Y;
                int iButtonPositionY2 = iButtonPositionY + Button2.Height;
                Button1.Location = new Point(iButtonPositionX, iButtonPositionY2);
                Button2.Location = new Point(iButtonPositionX2, iButtonPositionY);
                Button3.Location = new Point(MinimiseButton.Location.X + MinimiseButton.Width, iMinimiseButtonPositionY);
                HitButton1.Location = new Point(Button1.Location.X, Button1.Location.Y);
                HitButton2.Location = new Point(Button2.Location.X , Button2.Location.Y - (Button2.Height / 2));
            }
            else
            {
                // Without jogging, Button1 and Button2 go in the bottom row after minimise, and
                // Button3 is hidden even if it was chosen above.
                Button1.Location = new Point(MinimiseButton.Location.X + MinimiseButton.Width, iMinimiseButtonPositionY);
                Button2.Location = new Point(Button1.Location.X + Button1.Width, iMinimiseButtonPositionY);
                Button3.Visible = false;
            }

            Heading1.Location = new Point(i1StartX, i1StartY);
            Heading2.Location = new Point(i2StartX, i2StartY);
            Heading3.Location = new Point(i3StartX, i3StartY);
            Heading4.Location = new Point(i4StartX, i4StartY);
            Value1.Location = new Point(iV1StartX, iV1StartY);
            Value2.Location = new Point(iV2StartX, iV2StartY);
            Value3.Location = new Point(iV3StartX, iV3StartY);
            Value4.Location = new Point(iV4StartX, iV4StartY);
        }
        #endregion New setup code

        private void SetupDocumentingWindow()
        {
            // Currently nothing
        }


        /// <summary>
        /// Hides the window and clears alarm and tolerance before rebuilding, so no flashing
        /// carries over. On success the window is placed at (x, y) and shown; if no layout exists
        /// at any size, it stays hidden and its height is set to 0.
        /// </summary>
        public void Show(int x, int y)
        {
            Visible = false;
            ClearAlarm();
            ClearTolerance();
            if (SetupWindow())
            {
                Location = new System.Drawing.Point(x, y);
                Visible = true;
            }
            else
            {
                Height = 0;
            }
        }
        #endregion Properties

        #region Window selection Methods
        /// <summary>
        /// Turns touches into Select only for resizable windows, using the shared cwe with the
        /// function area as WindowId.
        /// </summary>
        private void ControlsUp()
        {
            if (_CanResize)
            {
                cwe.WindowId = (int)_FunctionArea;
                OnSelect(this, cwe);
            }
        }

        /// <summary>
        /// Catch the down event of the mouse
        /// be aware that the active select refers to its location relative to the control
        /// i.e In the ControlGrid this is set locally with respect to the control area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Control_MouseDown(Object sender, UIMouseEventArgs e)
        {
        }

        /// <summary>
        /// Catch the up event of the mouse
        /// be aware that the active select refers to its location relative to the control
        /// i.e In the ControlGrid this is set locally with respect to the control area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Control_MouseUp(Object sender, UIMouseEventArgs e)
        {
        }

        /// <summary>
        /// Handler for touches on labels and images wired in the constructor, and the fallback for
        /// MainReading and SecondaryReading when no touch delegate is set.
        /// </summary>
        private void ChannelWindowControl_Touch(Object sender, UIMouseEventArgs e)
        {
            ControlsUp();
        }


        private void WindowButton_Touch(Object sender, EventArgs e)
        {
            ControlsUp();
        }
        #endregion Window selection Methods

        #region Panel Data Methods

        /// <summary>
        /// Stores the state for later rebuilds and shows the open or closed image. Visibility of
        /// SwitchState comes from the layout.
        /// </summary>
        public void SetSwitchState(bool bOpen)
        {
            Image ImgStateLight = null;

            if (bOpen)
            {
                ImgStateLight = ListIcons.GetSwitchOpenLight();
            }
            else
            {
                ImgStateLight = ListIcons.GetSwitchClosedLight();
            }
            m_bSwitchState = bOpen;
            SwitchState.Image = ImgStateLight;
        }

        public void SetSecondaryText(String textstr)
        {
            SecondaryReading.Text = textstr;
        }

        /// <summary>
        /// Shows the repeat image in ProcessIcon1 or clears it; visibility is left alone.
        /// </summary>
        public void SetRepeatMode(bool bState)
        {
            ProcessIcon1.Image = bState ? ListIcons.GetRepeat() : null;
        }

        public void SetSensorType(String textstr)
        {
            this.SensorType.Text = textstr;
        }

        /// <summary>
        /// Clears all process icon images and the sensor and secondary texts. SetupMeasureWindow
        /// calls SetProcessIcons to put images back, while source windows do not.
        /// </summary>
        public void ClearChannelWindowStatusInfo()
        {
            ProcessIcon1.Image = null;
            ProcessIcon2.Image = null;
            ProcessIcon3.Image = null;
            ProcessIcon4.Image = null;
            ProcessIcon5.Image = null;
            SensorType.Image = null;
            SensorType.Text = string.Empty;
            SecondaryReading.Text = string.Empty;
        }

        /// <summary>
        /// Sets the task image for a source process. No process hides TaskIcon and clears its
        /// image; unlisted types also clear it.
        /// </summary>
        public void SetTaskIcon(E_SOURCE_PROCESS_TYPE eProcessType)
        {
            Image ico = null;
            switch (eProcessType)
            {
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:
                    ico = ListIcons.GetDefinedStep();
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE:
                    ico = ListIcons.GetNudge();
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL:
                    TaskIcon.Visible = false;
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                    ico = ListIcons.GetPercentStep();
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:
                    ico = ListIcons.GetRamp();
                    break;
                case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                    ico = ListIcons.GetSpanCheck();
                    break;
            }
            TaskIcon.Image = ico;
        }

        /// <summary>
        /// Sets LightPicture, and so DarkPicture, for the listed utilities. For None it hides
        /// TaskIcon and leaves the picture unchanged, as it does for any unlisted value.
        /// </summary>
        public void GetTaskIcon(E_UTILITY_TYPE utility, ref Image DarkPicture, ref Image LightPicture)
        {
            switch (utility)
            {
                case E_UTILITY_TYPE.LeakTest:
                    LightPicture = ListIcons.GetLeakTestLight();
                    break;
                case E_UTILITY_TYPE.ReliefValve:
                    LightPicture = ListIcons.GetReliefValveIcon();
                    break;
                case E_UTILITY_TYPE.MaxMin:
                    LightPicture = ListIcons.GetMaxMinLight();
                    break;
                case E_UTILITY_TYPE.None:
                    TaskIcon.Visible = false;
                    break;
                case E_UTILITY_TYPE.SwitchTest:
                    LightPicture = ListIcons.GetSwitchOpenLight();
                    break;
            }
            DarkPicture = LightPicture;
        }

        /// <summary>
        /// ico starts as null, so None and unlisted utilities end with no task image.
        /// </summary>
        public void SetTaskIcon(E_UTILITY_TYPE utility)
        {
            Image ico = null;
            GetTaskIcon(utility, ref ico, ref ico);
            TaskIcon.Image = ico;
        }
        /// <summary>
        /// Relief valve windows take the caller's image; every other utility uses the standard
        /// icon.
        /// </summary>
        public void SetTaskIcon(E_UTILITY_TYPE utility, ref Image imgTaskIcon)
        {
            if (utility == E_UTILITY_TYPE.ReliefValve)
            {
                TaskIcon.Image = imgTaskIcon;
            }
            else
            {
                SetTaskIcon(utility);
            }
        }

        public void SetProcessIcons()
        {
            ProcessIcon1.Image = ListIcons.GetTare();
            ProcessIcon2.Image = ListIcons.GetFilterLight();
            ProcessIcon3.Image = ListIcons.GetAlarmLight();
            ProcessIcon4.Image = ListIcons.GetFlow();
        }
        /// <summary>
        /// Raw value of the last SetMainReading call, returned by GetMainReading, even when the
        /// text shows an overrange or other filler.
        /// </summary>
        private double dMainReading;
        /// <summary>
        /// Formats the value with m_FormatString and then replaces the text by state:
        /// "&gt;&gt;&gt;&gt;&gt;" for overrange, "&lt;&lt;&lt;&lt;&lt;" for underrange, "*****" for
        /// no output or input, and blank for any other state that is not in range. For example,
        /// 1.2345 in range with 2 decimal places shows "1.23". The state is kept for
        /// GetInRangeState.
        /// </summary>
        public void SetMainReading(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            dMainReading = dValue;
            eMainreadingState = eChannelState;
            MainReading.Text = dValue.ToString(m_FormatString);
            if (eChannelState == E_CHANNEL_STATE.CHANNEL_OVERRANGE)
            {
                MainReading.Text = ">>>>>"; // invalid char used as a filler for overrange.
            }
            else if (eChannelState == E_CHANNEL_STATE.CHANNEL_UNDERRANGE)
            {
                MainReading.Text = "<<<<<"; // invalid char used as a filler for underrange.
            }
            else if ((eChannelState == E_CHANNEL_STATE.CHANNEL_NO_OUTPUT) ||
                (eChannelState == E_CHANNEL_STATE.CHANNEL_NO_INPUT))
            {
                MainReading.Text = "*****"; // invalid char used as a filler, not outputting.
            }
            else if (eChannelState == E_CHANNEL_STATE.CHANNEL_INRANGE)
            {
                //Nothing as value is already set.
            }
            else
            {
                MainReading.Text = ""; // blank filler if state is unknown.
            }
        }

        public string GetMainReadingString()
        {
            return (MainReading.Text);
        }

        public string GetSecondaryReadingString()
        {
            return (SecondaryReading.Text);
        }

        /// <summary>
        /// m_bLowAlarm and m_bHighAlarm are the separate limits, and m_bAlarmCondition is their OR
        /// as passed to SetAlarmCondition. The two AlreadySeen flags record which switch test edges
        /// have arrived since ResetSwitchTest.
        /// </summary>
        private bool m_bLowAlarm;
        private bool m_bHighAlarm;
        private bool m_bAlarmCondition;
        private bool m_bOpenEventAlreadySeen;
        private bool m_bClosedEventAlreadySeen;

        /// <summary>
        /// Starts flashing on a rising edge and calls ClearAlarm on a falling edge. Repeating the
        /// same state does nothing, so a repeated true does not restart a timer that ClearTolerance
        /// or ClearAlarm has stopped. ClearAlarm also clears both limit flags.
        /// </summary>
        public void SetAlarmCondition(bool bNewAlarmCondition)
        {
            if ((!m_bAlarmCondition) && (bNewAlarmCondition == true))
            {
                FlashTimer.Enabled = true;
            }
            else
            {
                if ((m_bAlarmCondition) && (bNewAlarmCondition == false))
                {
                    ClearAlarm();
                }
            }
            m_bAlarmCondition = bNewAlarmCondition;
        }
        public bool GetAlarmCondition()
        {
            return (m_bAlarmCondition);
        }

        /// <summary>
        /// The combined condition is the OR of both limits. For example, with high already true,
        /// SetLowAlarm(false) keeps the alarm on.
        /// </summary>
        public void SetLowAlarm(bool bState)
        {
            m_bLowAlarm = bState;
            if (m_bHighAlarm == true)
            {
                SetAlarmCondition(true);
            }
            else
            {
                SetAlarmCondition(bState);
            }
        }

        public void SetHighAlarm(bool bState)
        {
            m_bHighAlarm = bState;
            if (m_bLowAlarm == true)
            {
                SetAlarmCondition(true);
            }
            else
            {
                SetAlarmCondition(bState);
            }
        }

        public void SetMainReadingString(string str)
        {
            MainReading.Text = str;
        }

        public double GetMainReading() //gets the previously stored double
        {
            return (dMainReading);
        }

        private double dSecondaryReading;
        /// <summary>
        /// Stores the raw value and shows it with the current decimal places.
        /// </summary>
        public void SetSecondaryReading(Double dValue)
        {
            dSecondaryReading = dValue;
            SecondaryReading.Text = dValue.ToString(m_FormatString);
        }

        public Double GetSecondaryReading()
        {
            return (dSecondaryReading);
        }
        public void SetUnitsString(String UnitsString)
        {
            Units = UnitsString;
        }

        private double m_dRange;
        /// <summary>
        /// Keeps the raw range so UpdateRange can reformat it later without the caller sending it
        /// again.
        /// </summary>
        public void SetRange(Double dValue)
        {
            m_dRange = dValue;
            Fullscale = dValue.ToString(m_FormatString);
        }

        /// <summary>
        /// Reformats the stored range with its own clamped count, from 0 to 6, without changing
        /// DecimalPlaces. For example, a range of 7 with 2 gives "7.00".
        /// </summary>
        public void UpdateRange(int iNumDecimalPlaces)
        {
            int iIndex = iNumDecimalPlaces;
            if (iIndex < 0)
            {
                iIndex = 0;
            }
            else
            {
                if (iIndex > 6)
                {
                    iIndex = 6;
                }
            }
            Fullscale = (m_dRange.ToString(FormatString[iIndex]));
        }

        public void SetUtility(E_UTILITY_TYPE UtilityType)
        {
            Utility = UtilityType;
        }

        public void SetSourceProcessing(E_SOURCE_PROCESS_TYPE ProcessType)
        {
        }

        public void ResetResults()
        {
        }

        public void StartUtility()
        {
        }

        public void StopUtility()
        {
        }

        public void PauseUtility()
        {
        }


        public void Hold()
        {
        }

        public void Hide()
        {
        }


        /// <summary>
        /// SetFilter, SetFlow, SetTare and SetAlarm store the flag and show or hide their process
        /// icon only while ProcessIconsVisible is true. The stored flag drives the icon at the next
        /// measure setup.
        /// </summary>
        public void SetFilter(bool bState)
        {
            _Filter = bState;
            if (ProcessIconsVisible)
            {
                ProcessIcon2.Visible = bState;
            }
        }

        public void SetFlow(bool bState)
        {
            _Flow = bState;
            if (ProcessIconsVisible)
            {
                ProcessIcon4.Visible = bState;
            }
        }

        /// <summary>
        /// Besides the icon, this always calls ClearAlarm, which stops flashing and clears the low,
        /// high and combined alarm flags, whatever bState is.
        /// </summary>
        public void SetAlarm(bool bState)
        {
            _Alarm = bState;
            if (ProcessIconsVisible)
            {
                ProcessIcon3.Visible = bState;
            }
            ClearAlarm();
        }
        /// <summary>
        /// Re-applies the stored states to the icons. Because it ends with SetAlarm, any active
        /// alarm condition is also cleared.
        /// </summary>
        public void RefreshProcessStates()
        {
            SetTare(_Tare);
            SetFlow(_Flow);
            SetFilter(_Filter);
            SetAlarm(_Alarm);
        }

        public void SetTare(bool bState)
        {
            _Tare = bState;
            if (ProcessIconsVisible)
            {
                ProcessIcon1.Visible = bState;
            }
        }

        public void SetOffset(bool bState)
        {
        }

        #region Leak Test Values

        /// <summary>
        /// Hides every row, then shows only row 2 with the waiting caption and a zero timer, both
        /// aligned to bottom centre. Row 2 appears only if the layout allows results.
        /// </summary>
        public void SetLeakTestStateWaiting()
        {
            ShowResults(false);
            Heading2.Text = Heading2.Text = DInstrument.GetLanguageString("ID_LEAKTEST_WAITING");
            Heading2.TextAlignment = Resco.Drawing.Alignment.DownCenter;
            ValueStr2 = "00:00:00";
            Value2.TextAlignment = Resco.Drawing.Alignment.DownCenter;
            SetResultsLineVisible(2, true);
        }

        /// <summary>
        /// Shows rows 1 and 2 with the timing caption in row 2, whose value
        /// SetLeakTestTimeRemaining then updates, and hides rows 3 and 4.
        /// </summary>
        public void SetLeakTestStateTiming()
        {
            Heading2.Text = Heading2.Text = DInstrument.GetLanguageString("ID_LEAKTEST_TIMING");
            Heading2.TextAlignment = Resco.Drawing.Alignment.DownCenter;
            ValueStr2 = "00:00:00";
            Value2.TextAlignment = Resco.Drawing.Alignment.DownCenter;
            SetResultsLineVisible(1, true);
            SetResultsLineVisible(2, true);
            SetResultsLineVisible(3, false);
            SetResultsLineVisible(4, false);
        }

        public void SetLeakTestTimeRemaining(string TimeStr)
        {
            ValueStr2 = TimeStr;
        }

        /// <summary>
        /// Puts the end caption in row 2 and shows all rows. ShowResults restores the left and
        /// right alignment that the waiting and timing states changed.
        /// </summary>
        public void SetLeakTestStateDone()
        {
            Heading2.Text = Heading2.Text = DInstrument.GetLanguageString("ID_LEAKTEST_END");
            ShowResults(true);
        }

        public void SetLeakTestStateIdle()
        {
            ShowResults(false);
        }

        /// <summary>
        /// Restores row 2's normal alignment and sets all four rows to bState, which also records
        /// bState as the caller's wish for each row.
        /// </summary>
        private void ShowResults(bool bState)
        {
            Heading2.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            Value2.TextAlignment = Resco.Drawing.Alignment.MiddleRight;
            SetResultsLineVisible(1, bState);
            SetResultsLineVisible(2, bState);
            SetResultsLineVisible(3, bState);
            SetResultsLineVisible(4, bState);
        }

        /// <summary>
        /// The four leak test result setters format with the current decimal places and show their
        /// own row: start in 1, end in 2, change in 3 and rate in 4.
        /// </summary>
        public void SetLeakTestStartValue(Double dValue)
        {
            ValueStr1 = dValue.ToString(m_FormatString);
            SetResultsLineVisible(1, true);
        }

        public void SetLeakTestEndValue(Double dValue)
        {
            ValueStr2 = dValue.ToString(m_FormatString);
            SetResultsLineVisible(2, true);
        }

        public void SetLeakTestChangeValue(Double dValue)
        {
            ValueStr3 = dValue.ToString(m_FormatString);
            SetResultsLineVisible(3, true);
        }

        public void SetLeakTestRateValue(Double dValue)
        {
            ValueStr4 = dValue.ToString(m_FormatString);
            SetResultsLineVisible(4, true);
        }

        #endregion Leak Test Values

        #region Switch Test Values
        /// <summary>
        /// True from ResetSwitchTest until both the opened and closed values have arrived.
        /// </summary>
        public bool SwitchTestInProgress()
        {
            return( m_bTesting );
        }

        /// <summary>
        /// Blanks the three switch results, shows their rows and forgets both edges, so the next
        /// opened and closed values pair up afresh for the hysteresis.
        /// </summary>
        public void ResetSwitchTest()
        {
            ValueStr1 = "";
            ValueStr2 = "";
            ValueStr3 = "";
            SetResultsLineVisible(1, true);
            SetResultsLineVisible(2, true);
            SetResultsLineVisible(3, true);
            m_bOpenEventAlreadySeen = false;
            m_bClosedEventAlreadySeen = false;

            m_bTesting = true;
        }

        private double m_dOpenReading;
        private E_CHANNEL_STATE eOpenReadingChannelState;

        /// <summary>
        /// Records the opening reading and shows it in row 1, with fillers for over or underrange
        /// and blank for other states. If the closing edge was already seen, row 3 gets |open −
        /// closed| and the test ends; for example, 2.50 open and 2.10 closed gives 0.40.
        /// </summary>
        public void SetSwitchTestOpenedAtValue(Double dValue, E_CHANNEL_STATE eChannelState, String FormatString)
        {
            m_dOpenReading = dValue;
            eOpenReadingChannelState = eChannelState;
            switch (eChannelState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    ValueStr1 = dValue.ToString(FormatString);
                    break;
                case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                    ValueStr1 = ">>>>>";
                    break;
                case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                    ValueStr1 = "<<<<<";
                    break;
                default:
                    ValueStr1 = "";
                    break;
            }
            SetResultsLineVisible(1, true);
            if (m_bClosedEventAlreadySeen == true)
            {
                SetSwitchTestHysteresisValue(Math.Abs(m_dOpenReading - m_dClosedReading), FormatString);
                m_bTesting = false;
            }
            m_bOpenEventAlreadySeen = true;
        }

        /// <summary>
        /// Reformats an already-seen opening value, for example after a decimal places change. It
        /// does nothing before the first opening edge.
        /// </summary>
        public void RefreshSwitchTestOpenedAtValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            if (m_bOpenEventAlreadySeen)
            {
                SetSwitchTestOpenedAtValue(dValue, eChannelState, m_FormatString);
            }
        }

        public void RefreshSwitchTestClosedAtValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            if (m_bClosedEventAlreadySeen)
            {
                SetSwitchTestClosedAtValue(dValue, eChannelState, m_FormatString);
            }
        }

        /// <summary>
        /// Recomputes the hysteresis with the current format only once both edges have been seen.
        /// </summary>
        public void RefreshHysteresisValue()
        {
            if ((m_bOpenEventAlreadySeen) && (m_bClosedEventAlreadySeen))
            {
                SetSwitchTestHysteresisValue(Math.Abs(m_dOpenReading - m_dClosedReading), m_FormatString);
            }
        }

        public void SetSwitchTestOpenedAtValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            SetSwitchTestOpenedAtValue(dValue, eChannelState, m_FormatString);
        }

        private double m_dClosedReading;
        private E_CHANNEL_STATE eClosedReadingChannelState;
        /// <summary>
        /// Mirror of the opened-at setter for the closing edge, using row 2. Whichever edge arrives
        /// second computes the hysteresis and ends the test.
        /// </summary>
        public void SetSwitchTestClosedAtValue(Double dValue, E_CHANNEL_STATE eChannelState, String FormatString)
        {
            m_dClosedReading = dValue;
            eClosedReadingChannelState = eChannelState;
            switch (eChannelState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    ValueStr2 = dValue.ToString(FormatString);
                    break;
                case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                    ValueStr2 = ">>>>>";
                    break;
                case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                    ValueStr2 = "<<<<<";
                    break;
                default:
                    ValueStr2 = "";
                    break;
            }
            if (m_bOpenEventAlreadySeen == true)
            {
                SetSwitchTestHysteresisValue(Math.Abs(m_dOpenReading - m_dClosedReading), FormatString);
                m_bTesting = false;
            }
            m_bClosedEventAlreadySeen = true;
        }

        public void SetSwitchTestClosedAtValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            SetSwitchTestClosedAtValue(dValue, eChannelState, m_FormatString);
        }

        /// <summary>
        /// The hysteresis is shown only when both readings were in range; otherwise the row is
        /// blanked through the no-output state.
        /// </summary>
        public void SetSwitchTestHysteresisValue(Double dValue, String FormatString)
        {
            if ((eOpenReadingChannelState != E_CHANNEL_STATE.CHANNEL_INRANGE) ||
                (eClosedReadingChannelState != E_CHANNEL_STATE.CHANNEL_INRANGE))
            {
                SetSwitchTestHysteresisValue(dValue, E_CHANNEL_STATE.CHANNEL_NO_OUTPUT, FormatString);
            }
            else
            {
                SetSwitchTestHysteresisValue(dValue, E_CHANNEL_STATE.CHANNEL_INRANGE, FormatString);
            }
        }

        /// <summary>
        /// Any state other than in range blanks row 3. The row is shown either way.
        /// </summary>
        public void SetSwitchTestHysteresisValue(Double dValue, E_CHANNEL_STATE eChannelState, String FormatString)
        {
            switch (eChannelState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    ValueStr3 = dValue.ToString(FormatString);
                    break;
                default:
                    ValueStr3 = "";
                    break;
            }
            SetResultsLineVisible(3, true);
        }

        public void SetSwitchTestHysteresisValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            SetSwitchTestHysteresisValue(dValue, eChannelState, m_FormatString);
        }
        #endregion Switch Test Values

        #region Relief Valve Max Min Values

        /// <summary>
        /// Blanks max, average and min and shows all three rows. ResetRVMaxMin does only rows 1 and
        /// 2 for relief valve windows, which have no third row.
        /// </summary>
        public void ResetMaxMin()
        {
            ResetRVMaxMin();
            ValueStr3 = "";
            SetResultsLineVisible(3, true);
        }

        public void ResetRVMaxMin()
        {
            ValueStr1 = "";
            ValueStr2 = "";
            SetResultsLineVisible(1, true);
            SetResultsLineVisible(2, true);
        }

        /// <summary>
        /// SetMaxValue, SetAverageValue and SetMinValue fill rows 1, 2 and 3, with
        /// "&gt;&gt;&gt;&gt;&gt;" or "&lt;&lt;&lt;&lt;&lt;" for over and underrange, and blank for
        /// states other than in range.
        /// </summary>
        public void SetMaxValue(Double dValue, E_CHANNEL_STATE eChannelState, String FormatString)
        {
            ValueStr1 = dValue.ToString(FormatString);
            switch (eChannelState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    ValueStr1 = dValue.ToString(FormatString);
                    break;
                case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                    ValueStr1 = ">>>>>";
                    break;
                case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                    ValueStr1 = "<<<<<";
                    break;
                default:
                    ValueStr1 = "";
                    break;
            }
            SetResultsLineVisible(1, true);
        }

        public void SetMaxValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            SetMaxValue(dValue, eChannelState, m_FormatString);
        }

        public void SetAverageValue(Double dValue, E_CHANNEL_STATE eChannelState, String FormatString)
        {
            ValueStr2 = dValue.ToString(FormatString);
            switch (eChannelState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    ValueStr2 = dValue.ToString(FormatString);
                    break;
                case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                    ValueStr2 = ">>>>>";
                    break;
                case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                    ValueStr2 = "<<<<<";
                    break;
                default:
                    ValueStr2 = "";
                    break;
            }
            SetResultsLineVisible(2, true);
        }

        public void SetAverageValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            SetAverageValue(dValue, eChannelState, m_FormatString);
        }

        public void SetMinValue(Double dValue, E_CHANNEL_STATE eChannelState, String FormatString)
        {
            ValueStr3 = dValue.ToString(FormatString);
            switch (eChannelState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    ValueStr3 = dValue.ToString(FormatString);
                    break;
                case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                    ValueStr3 = ">>>>>";
                    break;
                case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                    ValueStr3 = "<<<<<";
                    break;
                default:
                    ValueStr3 = "";
                    break;
            }
            SetResultsLineVisible(3, true);
        }

        public void SetMinValue(Double dValue, E_CHANNEL_STATE eChannelState)
        {
            SetMinValue(dValue, eChannelState, m_FormatString);
        }

        #endregion Relief Valve Max Min Values

        #endregion Panel Data Methods

        #region Panel data Retrieval
        // Get the current channel display icon
        internal Image GetChannelIcon()
        {
            // Returns the image SetFunctionAreaIcon last set.
            return ChannelIcon.Image;
        }

        // Get the utility display labels and values for the current channel display
        internal void GetLabelText(ref List<string> headers, ref List<string> values)
        {
            // headers is cleared and refilled with the four heading texts, and the four value
            // texts are added to the end of values, in row order.
            headers.Clear();
            headers.Add(Heading1.Text);
            headers.Add(Heading2.Text);
            headers.Add(Heading3.Text);
            headers.Add(Heading4.Text);
            values.Add(Value1.Text);
            values.Add(Value2.Text);
            values.Add(Value3.Text);
            values.Add(Value4.Text);
        }
        #endregion Panel data Retrieval

        #region In Tolerance / Flash
        private bool m_bInTolerance = true;
        /// <summary>
        /// Out of tolerance starts the timer, and the tick blinks the reading between its colour
        /// and the background. Back in tolerance, the timer stops unless an alarm is flashing.
        /// </summary>
        public void InToleranceStatus(bool bState)
        {
            m_bInTolerance = bState;
            if (bState)
            {
                ClearTolerance();
            }
            else
            {
                FlashTimer.Enabled = true;
            }
        }

        public bool GetInToleranceStatus()
        {
            return (m_bInTolerance);
        }

        private bool m_bTesting;
        private bool m_bFlashToggle;
        /// <summary>
        /// Each tick swaps a toggle; an active alarm takes priority. The alarm alternates red and
        /// dark red, while out of tolerance alternates the normal colour with the background
        /// colour, so the reading seems to blink.
        /// </summary>
        private void FlashTimer_Tick(object sender, EventArgs e)
        {
            if (FlashTimer.Enabled)
            {
                if (m_bAlarmCondition)
                {
                    if (m_bFlashToggle)
                    {
                        MainReading.ForeColor = Color.Red;
                    }
                    else
                    {
                        MainReading.ForeColor = Color.DarkRed;
                    }
                }
                else if (m_bInTolerance == false)
                {
                    if (m_bFlashToggle)
                    {
                        MainReading.ForeColor = MainReadingForeColor;
                    }
                    else
                    {
                        MainReading.ForeColor = MainReading.BackColor;
                    }
                }
                m_bFlashToggle = !m_bFlashToggle;
            }
        }
        #endregion In Tolerance / Flash

        #region Buttons Enabled Disabled - Method used by CalForm/ CalFormIO
        /// <summary>
        /// Re-enables every button that DisableButtons can turn off.
        /// </summary>
        internal void EnableButtons()
        {
            MinimiseButton.Enabled = true;
            Button1.Enabled = true;
            Button2.Enabled = true;
            Button3.Enabled = true;
            SettingsButton.Enabled = true;
        }


        /// <summary>
        /// Modes for DisableButtons: disable all buttons, leave only minimise working, or disable
        /// just the settings button.
        /// </summary>
        public enum E_CW_BUTTON_STATE:int 
        {
            ALL = 0,
            ALLOW_MAX_MIN_ONLY = 1,
            FUNC_BTN = 2,
        };

        /// <summary>
        /// ALL disables every button, and ALLOW_MAX_MIN_ONLY keeps only minimise. FUNC_BTN disables
        /// settings and leaves the others as they are; other values change nothing.
        /// </summary>
        internal void DisableButtons(E_CW_BUTTON_STATE mode)
        {
            switch (mode)
            {
                case E_CW_BUTTON_STATE.ALL:
                    MinimiseButton.Enabled = false;
                    Button1.Enabled = false;
                    Button2.Enabled = false;
                    Button3.Enabled = false;
                    SettingsButton.Enabled = false; // fix for relief valves
                    break;
                case E_CW_BUTTON_STATE.ALLOW_MAX_MIN_ONLY:
                    MinimiseButton.Enabled = true;
                    Button1.Enabled = false;
                    Button2.Enabled = false;
                    Button3.Enabled = false;
                    SettingsButton.Enabled = false;
                    break;
                case E_CW_BUTTON_STATE.FUNC_BTN:
                    // Stops the func button from working during a test
                    SettingsButton.Enabled = false; // fix for relief valves
                    break;
            }
        }
        #endregion Buttons Enabled Disabled

        #region Value Label handling
        /// <summary>
        /// The ValueStr setters always cache the text but write it to the label only while the
        /// panel is enabled. OnEnabledChanged copies the cached texts over when the panel is
        /// enabled again.
        /// </summary>
        public String ValueStr1
        {
            set
            {
                m_ValueStr1 = value;
                if (this.Enabled)
                {
                    Value1.Text = value;
                }
            }
            get
            {
                return m_ValueStr1;
            }
        }
        public String ValueStr2
        {
            set
            {
                m_ValueStr2 = value;
                if (this.Enabled)
                {
                    Value2.Text = value;
                }
            }
            get
            {
                return m_ValueStr2;
            }
        }
        public String ValueStr3
        {
            set
            {
                m_ValueStr3 = value;
                if (this.Enabled)
                {
                    Value3.Text = value;
                }
            }
            get
            {
                return m_ValueStr3;
            }
        }
        public String ValueStr4
        {
            set
            {
                m_ValueStr4 = value;
                if (this.Enabled)
                {
                    Value4.Text = value;
                }
            }
            get
            {
                return m_ValueStr4;
            }
        }
        

        /// <summary>
        /// Brings the labels up to date with values set while disabled. On disabling, nothing
        /// changes, so the labels keep their last shown text.
        /// </summary>
        protected override void OnEnabledChanged()
        {
            if (this.Enabled)
            {
                Value1.Text = m_ValueStr1;
                Value2.Text = m_ValueStr2;
                Value3.Text = m_ValueStr3;
                Value4.Text = m_ValueStr4;
            }
        }


        private string m_ValueStr1 = string.Empty;
        private string m_ValueStr2 = string.Empty;
        private string m_ValueStr3 = string.Empty;
        private string m_ValueStr4 = string.Empty;

        #endregion Value Label handling

        #region IN/Over/Under
        private E_CHANNEL_STATE eMainreadingState;
        /// <summary>
        /// Maps the last main reading state to 1 for overrange, -1 for underrange and 0 otherwise.
        /// No output, no input and unknown states all count as 0.
        /// </summary>
        public int GetInRangeState() // Evaluates E_CHANNEL_STATE to: in/over/under
        {
            int InRangeState = 0;
            switch (eMainreadingState)
            {
                case E_CHANNEL_STATE.CHANNEL_INRANGE:
                    InRangeState = 0;
                    break;
                case E_CHANNEL_STATE.CHANNEL_OVERRANGE:
                    InRangeState = 1;
                    break;
                case E_CHANNEL_STATE.CHANNEL_UNDERRANGE:
                    InRangeState = -1;
                    break;
                case E_CHANNEL_STATE.CHANNEL_NO_OUTPUT:
                    InRangeState = 0;
                    break;
            }
            return (InRangeState);
        }

        /// <summary>
        /// Inverse mapping: 1 gives overrange, -1 underrange, and anything else, for example 0 or
        /// 5, in range.
        /// </summary>
        public E_CHANNEL_STATE GetInRangeState(int logValue) //Converts in or over or under to E_Channel state
        {
            E_CHANNEL_STATE eChannelState = E_CHANNEL_STATE.CHANNEL_INRANGE;
            switch (logValue)
            {
                case 0:
                    eChannelState = E_CHANNEL_STATE.CHANNEL_INRANGE;
                    break;
                case 1:
                    eChannelState = E_CHANNEL_STATE.CHANNEL_OVERRANGE;
                    break;
                case -1:
                    eChannelState = E_CHANNEL_STATE.CHANNEL_UNDERRANGE;
                    break;
                default:
                    eChannelState = E_CHANNEL_STATE.CHANNEL_INRANGE;
                    break;
            }
            return (eChannelState);
        }

        #endregion IN/Over/Under


        #region Returning values to other classes
        /// <summary>
        /// Fills up to the first four entries from Value1..Value4. A longer array keeps its extra
        /// entries unchanged.
        /// </summary>
        public void GetValueLabelStrings(ref string[] values)
        {
            for (int index = 0; index < values.Length; index++)
            {
                switch (index)
                {
                    case 0:
                        values[index] = Value1.Text;
                        break;
                    case 1:
                        values[index] = Value2.Text;
                        break;
                    case 2:
                        values[index] = Value3.Text;
                        break;
                    case 3:
                        values[index] = Value4.Text;
                        break;
                }
            }
        }

        /// <summary>
        /// Writes straight to the labels, bypassing the ValueStr cache, so a later enable through
        /// OnEnabledChanged puts the cached texts back over these.
        /// </summary>
        public void SetValueLabelStrings(ref string[] values)
        {
            for (int index = 0; index < values.Length; index++)
            {
                switch (index)
                {
                    case 0:
                        Value1.Text = values[index];
                        break;
                    case 1:
                        Value2.Text = values[index];
                        break;
                    case 2:
                        Value3.Text = values[index];
                        break;
                    case 3:
                        Value4.Text = values[index];
                        break;
                }
            }
        }
        /// <summary>
        /// Clears only the label texts; the ValueStr cache is not touched.
        /// </summary>
        public void ClearLabels()
        {
            Value1.Text = String.Empty;
            Value2.Text = String.Empty;
            Value3.Text = String.Empty;
            Value4.Text = String.Empty;
        }
        #endregion Returning values to other classes

        #region Handling Area
        // Get the atributes of a measurement channel window
        public string GetSecondaryText()
        {
            return (SecondaryReading.Text);
        }

        public string GetSensorTypeAuxText()
        {
            return (SensorType.Text);
        }
        public void SetSensorTypeAuxText(String str)
        {
            SensorType.Text = str;
        }

        public bool GetSwitchState()
        {
            return (m_bSwitchState);
        }

        /// <summary>
        /// Returns the raw switch readings with flags telling whether each edge has been seen since
        /// the last ResetSwitchTest. A false flag means its reading is left over from before.
        /// </summary>
        public void GetSwitchvalues(out bool bOpenSeen, out double openedAt,  out bool bCloseSeen , out double closedAt)
        {
            bOpenSeen = m_bOpenEventAlreadySeen;
            bCloseSeen = m_bClosedEventAlreadySeen;
            openedAt = m_dOpenReading;
            closedAt = m_dClosedReading;
        }

        public string GetUnitsText()
        {
            return (UnitsBox.Text);
        }

        public string GetRangeText()
        {
            return (FullScaleBox.Text);
        }

        #endregion
         #endregion Object Methods

    }
} // namespace NorleVel.Controls
