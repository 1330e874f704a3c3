/*
 * Provides a modal hours/minutes/seconds picker built from three rollers. ShowWithLimits fills the
 * rollers, clamps the start value to the limits and selects it. It then shows the form and pumps
 * UI events until the form is hidden, and returns DialogResult. Every roller change goes through
 * setTime, which pulls the selection back inside the lower and upper limits. Callers read the
 * chosen time with GetResultTime after the show call returns.
 */
using System;
using System.Windows.Forms;

using Welvirix.UI.Forms;
using Welvirix.UI.Panels;
using Resco.UIElements;

namespace Welvirix.Utilities.Keypads
{
    public class TimeEntryForm : GFormPages
    {
        private Resco.UIElements.UIRollerPanel uiRollerPanel;
        private Resco.UIElements.UIRoller hr;
        private Resco.UIElements.UIRoller min;
        private Resco.UIElements.UIRoller sec;
        /// <summary>
        /// Lets refreshBackground call InitializeComponent again without building a second set of
        /// controls.
        /// </summary>
        private bool isInitialised = false;
        private GPanelCaption titleLabel;

        /// <summary>
        /// Limits for the current show; ShowWithLimits sets them and setTime clamps against them.
        /// </summary>
        private TimeSpan upperTimeSpan;
        private TimeSpan lowerTimeSpan;

        private System.ComponentModel.IContainer components;

        public TimeEntryForm()
        {
            InitializeComponent();
            addToList();
        }

        /// <summary>
        /// Rollers are added in the order hr, min, sec; every other method relies on indexes 0, 1
        /// and 2 following that order.
        /// </summary>
        private void InitializeComponent()
        {
            if (isInitialised == true)
                return;
            UIPanel panel = new UIPanel();
            MainPagePanel.Children.Add(panel);
            this.uiRollerPanel = new UIRollerPanel();
            this.hr = new Resco.UIElements.UIRoller();
            this.min = new Resco.UIElements.UIRoller();
            this.sec = new Resco.UIElements.UIRoller();

            // 
            // uiRollerPanel
            // 
            this.uiRollerPanel.Font = NorleVel.Fonts.getInstance().aa28Bold;
            this.uiRollerPanel.TextAlignment = Resco.Drawing.Alignment.TopLeft;
            this.uiRollerPanel.TitleFont = NorleVel.Fonts.getInstance().aa28Bold;
            this.uiRollerPanel.AutoSize = false;
            this.uiRollerPanel.Location = new System.Drawing.Point(3, 153);
            this.uiRollerPanel.RoundedCornerRadius = 0;
            this.uiRollerPanel.Size = new System.Drawing.Size(266, 337);
            this.uiRollerPanel.BringToFront();
            this.uiRollerPanel.Name = "uiRollerPanel1";
            this.uiRollerPanel.Rollers.Add(this.hr);
            this.uiRollerPanel.Rollers.Add(this.min);
            this.uiRollerPanel.Rollers.Add(this.sec);
            this.uiRollerPanel.ShowRollerTitles = true;
            this.uiRollerPanel.TabIndex = 15;
            this.uiRollerPanel.SelectionChanged += new System.EventHandler(this.uiRollerPanel_SelectionChanged);
            // 
            // hr
            // 
            this.hr.CellMinimumSize = new System.Drawing.Size(60, 1);
            this.hr.Name = "hr";
            // 
            // min
            // 
            this.min.CellMinimumSize = new System.Drawing.Size(60, 1);
            this.min.Name = "min";
            // 
            // sec
            // 
            this.sec.CellMinimumSize = new System.Drawing.Size(60, 1);
            this.sec.Name = "sec";
            panel.Children.Add(this.uiRollerPanel);
            isInitialised = true;
            // 
            // TimeEntryForm
            // 
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Text = "TimeEntryForm";

            this.gformPanelFooter.getButton1().AddClickEventHandler(this.Click_Cancel);

            this.titleLabel = new GPanelCaption(this);
            panel.Children.Add(this.titleLabel);
            //
            // caption
            //
            this.titleLabel.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            this.titleLabel.EnableScroll = false;
            this.titleLabel.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 3, 36, 0, 0, 266, 80);
            this.titleLabel.Location = new System.Drawing.Point(3, 8);
            this.titleLabel.Size = new System.Drawing.Size(266, 70);
            this.titleLabel.Name = "caption";
            this.titleLabel.TabIndex = 2;
            titleLabel.setCaption(DInstrument.Translate("ID_TIMEOUT"));
        }

        /// <summary>
        /// Turns the selection into total seconds and hands it to setTime for clamping. With an
        /// upper limit of 5400 s, choosing 01:45:00 gives 6300 s, so the rollers snap back to
        /// 01:30:00. Hour slots below the lower limit's hour are null, and Convert.ToInt32 reads
        /// null as 0.
        /// </summary>
        private void uiRollerPanel_SelectionChanged(object sender,EventArgs e)
        {
            int hour = Convert.ToInt32(this.uiRollerPanel.Rollers[0].StringData[this.uiRollerPanel.Rollers[0].SelectedIndex]);
            int min = Convert.ToInt32(this.uiRollerPanel.Rollers[1].StringData[this.uiRollerPanel.Rollers[1].SelectedIndex]);
            int sec = Convert.ToInt32(this.uiRollerPanel.Rollers[2].StringData[this.uiRollerPanel.Rollers[2].SelectedIndex]);
            int seconds = ((hour* 3600) + (min * 60) + sec);
            TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);
            setTime(timeSpan);
        }
        public void addToList()
        {
        }

        /// <summary>
        /// Builds the controls if needed before applying colours, since the rollers must exist
        /// first.
        /// </summary>
        public override void refreshBackground()
        {
            base.refreshBackground();
            this.SuspendLayout();

            if (isInitialised== false)
                InitializeComponent();
            uiRollerPanel.ForeColor = NorleVel.Colours.COLOR_DATE;
            uiRollerPanel.BackColor = NorleVel.Colours.COLOR_BUTTON;
            uiRollerPanel.TitleBackColor = NorleVel.Colours.COLOR_CAPTION;
            uiRollerPanel.TitleForeColor = NorleVel.Colours.COLOR_CAPTION_TEXT;

            //ok
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetTick();

            this.ResumeLayout();
        }

        public override void setButton3()
        {
            gformPanelFooter.getButton3().Visible = true;
            gformPanelFooter.getButton3().Size = new System.Drawing.Size(131, 42);
            gformPanelFooter.getButton3().Location = new System.Drawing.Point(136, 4);
            gformPanelFooter.getButton3().AddClickEventHandler(this.Click_OK);
        }

        override public void setButton4()
        {
            gformPanelFooter.getButton4().Visible = false;
        }

        /// <summary>
        /// DialogResult is set before GoBack, so the value is in place when the wait loop in
        /// ShowWithLimits sees the form hidden.
        /// </summary>
        public void Click_OK(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            DialogResult = DialogResult.OK;
            GoBack(sender, e);
        }

        /// <summary>
        /// Only records Cancel; the wait loop in ShowWithLimits ends only once the form stops being
        /// visible.
        /// </summary>
        public void Click_Cancel(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Allows any time of day. The upper limit of 24 h has Days = 1, giving 86400 s, and
        /// subtracting one gives 86399 s (23:59:59). The hours roller therefore runs from 00 to 23.
        /// </summary>
        public DialogResult Show(string title, UInt16 hour, UInt16 minute, UInt16 second)
        {
            this.titleLabel.setCaption(title);
            upperTimeSpan = TimeSpan.FromHours(24);
            lowerTimeSpan = TimeSpan.FromSeconds(0);
            int lowSeconds = lowerTimeSpan.Days * 3600 * 24 + lowerTimeSpan.Hours * 3600 + lowerTimeSpan.Minutes * 60 + lowerTimeSpan.Seconds;
            int highSeconds = upperTimeSpan.Days * 3600 * 24 + upperTimeSpan.Hours * 3600 + upperTimeSpan.Minutes * 60 + upperTimeSpan.Seconds;
            highSeconds--;
            ShowWithLimits(title, hour, minute, second, (uint)highSeconds, (uint)lowSeconds);
            return this.DialogResult;
        }
        void setHeaders()
        {
            hr.Title = DInstrument.Translate("ID_HOUR");
            min.Title = DInstrument.Translate("ID_MIN");
            sec.Title = DInstrument.Translate("ID_SEC");
        }

        /// <summary>
        /// The hours roller gets UpperSecondsLimit / 3600 + 1 slots, filled from the lower limit's
        /// hour upward. For example, an upper limit of 86399 gives slots 00 to 23, and a lower
        /// limit of 3700 s leaves slot 0 null. Minutes and seconds always offer 00 to 59; setTime
        /// enforces the limits. The loop with DoEvents blocks the caller while still processing UI
        /// events.
        /// </summary>
        public DialogResult ShowWithLimits(string title, UInt16 hour, UInt16 minute, UInt16 second, UInt32 UpperSecondsLimit, UInt32 LowerSecondsLimit)
        {
            setHeaders();
            this.titleLabel.setCaption(title);

            upperTimeSpan = TimeSpan.FromSeconds(UpperSecondsLimit);
            lowerTimeSpan = TimeSpan.FromSeconds(LowerSecondsLimit);
            int noOfHours = (int)UpperSecondsLimit / 3600;
            string format = "00";
            string[] hours = new string[noOfHours + 1];
            for (int i = lowerTimeSpan.Hours; i <= noOfHours; i++)
            {
                hours[i] = (i).ToString(format);
            }
            hr.StringData = hours;

            string[] temp = new string[60];
            string[] temp2 = new string[60];
            for (int i = 0; i < 60; i++)
            {
                temp[i] = i.ToString(format);
                temp2[i] = i.ToString(format);
            }
            min.StringData = temp;
            sec.StringData = temp2;
            TimeSpan currentValue = parseAndCheckTimeSpan(hour, minute, second, upperTimeSpan, lowerTimeSpan);
            setTime(currentValue);
            
            ShowForm();
            this.TopMost = true;
            while (this.Visible)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            return this.DialogResult;
        }
        /// <summary>
        /// Days are folded into hours so a span of a day or more maps onto the hours roller. Both
        /// limits are inclusive, and a clamped value takes the limit's own fields. Items are
        /// selected by their "00"-formatted text so they match the roller strings, and DoEvents
        /// repaints at once.
        /// </summary>
        private void setTime(TimeSpan currentValue)
        {
            int selHr = currentValue.Hours + currentValue.Days * 24;
            int selMin = currentValue.Minutes;
            int selSec = currentValue.Seconds;
            
            //check limits
            int seconds = ((selHr * 3600) + (selMin * 60) + selSec);
            int lowSeconds = lowerTimeSpan.Days * 3600 * 24  + lowerTimeSpan.Hours * 3600 + lowerTimeSpan.Minutes * 60 + lowerTimeSpan.Seconds;
            int highSeconds = upperTimeSpan.Days * 3600 * 24 + upperTimeSpan.Hours * 3600 + upperTimeSpan.Minutes * 60 + upperTimeSpan.Seconds;
            if (seconds < lowSeconds)
            {
                seconds = lowSeconds;
                selHr = lowerTimeSpan.Hours + lowerTimeSpan.Days * 24;
                selMin = lowerTimeSpan.Minutes;
                selSec = lowerTimeSpan.Seconds;
            }
            else if (seconds > highSeconds)
            {
                seconds = highSeconds;
                selHr = upperTimeSpan.Hours + upperTimeSpan.Days * 24;
                selMin = upperTimeSpan.Minutes;
                selSec = upperTimeSpan.Seconds;
            }
            string format = "00";
            this.SuspendLayout();
            this.uiRollerPanel.SuspendLayout();
            this.uiRollerPanel.Rollers[0].SelectedItem = selHr.ToString(format);
            this.uiRollerPanel.Rollers[1].SelectedItem = selMin.ToString(format);
            this.uiRollerPanel.Rollers[2].SelectedItem = selSec.ToString(format);
            this.uiRollerPanel.ResumeLayout();
            this.ResumeLayout(false);
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Reads the selected strings, so the result reflects the clamped selection after the
        /// dialog returns.
        /// </summary>
        public void GetResultTime(ref UInt16 usHH, ref UInt16 usMM, ref UInt16 usSS)
        {
            usHH = Convert.ToUInt16(this.uiRollerPanel.Rollers[0].StringData[this.uiRollerPanel.Rollers[0].SelectedIndex]);
            usMM = Convert.ToUInt16(this.uiRollerPanel.Rollers[1].StringData[this.uiRollerPanel.Rollers[1].SelectedIndex]);
            usSS = Convert.ToUInt16(this.uiRollerPanel.Rollers[2].StringData[this.uiRollerPanel.Rollers[2].SelectedIndex]);
        }

        /// <summary>
        /// The TimeSpan constructor normalises its arguments, so 0 h 90 min becomes 1:30:00 before
        /// the clamp. The parameters hide the fields of the same name.
        /// </summary>
        private TimeSpan parseAndCheckTimeSpan(UInt16 hour, UInt16 minute, UInt16 second, TimeSpan upperTimeSpan, TimeSpan lowerTimeSpan)
        {
            TimeSpan currentValue = new TimeSpan(hour, minute, second);
            if (currentValue < lowerTimeSpan)
                currentValue = lowerTimeSpan;
            else if (currentValue > upperTimeSpan)
                currentValue = upperTimeSpan;
            return currentValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
