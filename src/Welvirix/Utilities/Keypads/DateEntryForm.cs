/*
 * Lets the user pick a date on three rollers and returns how the keypad was closed. ShowForDate
 * fills the year roller, selects the given date, shows the form and pumps messages until it is
 * hidden. Click_OK sets OK before going back; otherwise the preset Cancel is returned.
 * uiRollerPanel_SelectionChanged pulls the day down whenever it exceeds the length of the chosen
 * month, and GetResultDate reads the three rollers afterwards.
 */
using System;
using System.Windows.Forms;

using Resco.UIElements;

using NorleVel;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;

namespace Welvirix.Utilities.Keypads
{
    /// <summary>
    /// Date keypad: day, month and year rollers under a caption, OK on footer button 3.
    /// </summary>
    public class DateEntryForm : GFormPages
    {
        /// <summary>
        /// Default span of the year roller; ShowForDate widens it to include the given year.
        /// </summary>
        private const int FIRST_YEAR = 2000;
        private const int LAST_YEAR = 2099;

        private UIRollerPanel uiRollerPanel;
        private UIRoller day;
        private UIRoller month;
        private UIRoller year;
        private GPanelCaption titleLabel;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            UIPanel panel = new UIPanel();
            MainPagePanel.Children.Add(panel);

            titleLabel = new GPanelCaption(this);
            titleLabel.AllowedScrollDirection = ScrollDirection.None;
            titleLabel.EnableScroll = false;
            titleLabel.Layout = Fonts.getInstance().CAPTION_LAYOUT;
            panel.Children.Add(titleLabel);

            day = new UIRoller();
            month = new UIRoller();
            year = new UIRoller();
            day.CellMinimumSize = new System.Drawing.Size(60, 1);
            month.CellMinimumSize = new System.Drawing.Size(60, 1);
            year.CellMinimumSize = new System.Drawing.Size(90, 1);
            day.StringData = GetNumbers(1, 31, "00");
            month.StringData = GetNumbers(1, 12, "00");

            uiRollerPanel = new UIRollerPanel();
            uiRollerPanel.Font = Fonts.getInstance().aa28Bold;
            uiRollerPanel.TitleFont = Fonts.getInstance().aa20Bold;
            uiRollerPanel.TextAlignment = Resco.Drawing.Alignment.TopLeft;
            uiRollerPanel.AutoSize = false;
            uiRollerPanel.Location = new System.Drawing.Point(3, 90);
            uiRollerPanel.Size = new System.Drawing.Size(266, 330);
            uiRollerPanel.RoundedCornerRadius = 0;
            uiRollerPanel.Rollers.Add(day);
            uiRollerPanel.Rollers.Add(month);
            uiRollerPanel.Rollers.Add(year);
            uiRollerPanel.ShowRollerTitles = true;
            uiRollerPanel.SelectionChanged += new EventHandler(uiRollerPanel_SelectionChanged);
            panel.Children.Add(uiRollerPanel);
        }

        /// <summary>
        /// Builds the inclusive sequence as formatted strings, e.g. (1, 12, "00") gives "01" to
        /// "12"; GetSelected parses them back.
        /// </summary>
        private static string[] GetNumbers(int iFirst, int iLast, string sFormat)
        {
            string[] numbers = new string[iLast - iFirst + 1];
            for (int i = 0; i < numbers.Length; i++)
            {
                numbers[i] = (iFirst + i).ToString(sFormat);
            }
            return numbers;
        }

        private int GetSelected(UIRoller roller)
        {
            return Convert.ToInt32(roller.StringData[roller.SelectedIndex]);
        }

        private void uiRollerPanel_SelectionChanged(object sender, EventArgs e)
        {
            // A roller with no selection has no value to read, so nothing is checked.
            if (day.SelectedIndex < 0 || month.SelectedIndex < 0 || year.SelectedIndex < 0)
                return;
            int daysInMonth = DateTime.DaysInMonth(GetSelected(year), GetSelected(month));
            if (GetSelected(day) > daysInMonth)
            {
                // E.g. day 31 with month 02 of 2024: DaysInMonth gives 29, so "29" is selected;
                // the format must match the roller's "00" strings.
                day.SelectedItem = daysInMonth.ToString("00");
            }
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            uiRollerPanel.ForeColor = Colours.COLOR_DATE;
            uiRollerPanel.BackColor = Colours.COLOR_BUTTON;
            uiRollerPanel.TitleBackColor = Colours.COLOR_CAPTION;
            uiRollerPanel.TitleForeColor = Colours.COLOR_CAPTION_TEXT;
            gformPanelFooter.getButton3().Image = ButtonIcons.GetTick();
        }

        public override void setButton3()
        {
            gformPanelFooter.getButton3().Visible = true;
            gformPanelFooter.getButton3().AddClickEventHandler(this.Click_OK);
        }

        public override void setButton4()
        {
            gformPanelFooter.getButton4().Visible = false;
        }

        private void Click_OK(object sender, UIMouseEventArgs e)
        {
            DialogResult = DialogResult.OK;
            GoBack(sender, e);
        }

        /// <summary>
        /// Shows the date keypad set to dtDate and waits until OK or Back closes it.
        /// </summary>
        public DialogResult ShowForDate(string sTitle, DateTime dtDate)
        {
            titleLabel.setCaption(sTitle);
            day.Title = DInstrument.Translate("ID_DAY");
            month.Title = DInstrument.Translate("ID_MONTH");
            year.Title = DInstrument.Translate("ID_YEAR");
            // For a date in 1995 the years run from 1995 to 2099, so the SelectedItem below finds
            // the year.
            year.StringData = GetNumbers(Math.Min(FIRST_YEAR, dtDate.Year), Math.Max(LAST_YEAR, dtDate.Year), "0000");
            day.SelectedItem = dtDate.Day.ToString("00");
            month.SelectedItem = dtDate.Month.ToString("00");
            year.SelectedItem = dtDate.Year.ToString("0000");

            // Within this class only Click_OK sets a result, so any other way of closing returns
            // Cancel.
            DialogResult = DialogResult.Cancel;
            ShowForm();
            TopMost = true;
            // Blocks the caller while the UI stays responsive; the 10 ms sleep keeps the wait from
            // spinning the processor.
            while (Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return DialogResult;
        }

        /// <summary>
        /// The date chosen.
        /// </summary>
        public void GetResultDate(ref ushort usDay, ref ushort usMonth, ref ushort usYear)
        {
            usYear = (ushort)GetSelected(year);
            usMonth = (ushort)GetSelected(month);
            // Clamps the day again by the same rule as the selection handler, so the three parts
            // returned form a valid date.
            usDay = (ushort)Math.Min(GetSelected(day), DateTime.DaysInMonth(usYear, usMonth));
        }
    }
}
