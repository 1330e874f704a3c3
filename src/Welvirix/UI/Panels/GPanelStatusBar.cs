/*
 * Draws a 266-by-19 status strip with a battery gauge, three status icons, the time and the date,
 * and refreshes it from a 950 ms timer. Each tick runs setStatus. It first redraws the battery
 * through ShowBatteryLevel and BatteryJitterAdjust, then rewrites the time and date captions from
 * the device clock, then shows or hides the status icons. refreshBackground loads the static
 * battery and charging image tables and then calls updateStatusDisplay, which sets the status icon
 * images and flags that say which icons may show. setStatus reads those flags on every tick, and
 * outside logging mode it shows the allowed icons only on alternate ticks, so they flash.
 */
using Welvirix.UI.Interfaces;
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleVel;
using NorleVel.Main;

namespace Welvirix.UI.Panels
{
    /// <summary>
    /// Summary description for GPanelStatusBar.
    /// </summary>

    #region  Handlers

    public class GPanelStatusBar : Resco.UIElements.UIUserPanel, IBackgroundHandler, IStatusBarHandler
    {
        #region  Static Data

        /// <summary>
        /// Slot count that sizes both the regionUsed and statusImages arrays; changing it resizes
        /// both.
        /// </summary>
        static private int NUM_ICONS = 3;
        /// <summary>
        /// Twelve entries per table: indices 0 to 9 cover the tens of percent, and 10 and 11 both
        /// hold the full image so a full battery can alternate between them. The tables are static,
        /// so every instance shares the images loaded by the most recent refreshBackground call.
        /// </summary>
        static private Image[] BatteryImageList = new Image[12];
        static private Image[] BatteryImageListLiION = new Image[12];
        static private Image[] ChargingImageList = new Image[12];
        static private Image[] ChargingImageListLiION = new Image[12];
        /// <summary>
        /// Set by refreshBackground; updateStatusDisplay uses it as the first icon's image when
        /// GetIdosConnected reports true.
        /// </summary>
        static public Image StatusBarIdosConnectedImage = null;

        #endregion

        #region  Local Data

        /// <summary>
        /// Static, so one set of flags is shared by all instances.
        /// </summary>
        static private bool[] regionUsed = new bool[NUM_ICONS];

        private Resco.UIElements.UILabel TimeCaption;
        private Resco.UIElements.UILabel DateCaption;
        private System.Windows.Forms.Timer StatusBarTimer;
        private Resco.UIElements.UIImage StatusIcon1;
        private Resco.UIElements.UIImage StatusIcon2;
        private Resco.UIElements.UIImage StatusIcon3;
        private Resco.UIElements.UIImage BatteryLevel;
        /// <summary>
        /// Image index last applied to BatteryLevel, or -1 after an unrecognised AC line status; it
        /// starts at 0. BatteryJitterAdjust compares each new reading against it, and the charging
        /// animation uses it as its step counter.
        /// </summary>
        private int m_iState;
        /// <summary>
        /// Image table last applied. It is compared by reference, so switching between the battery
        /// and charging tables redraws the gauge even when the index is unchanged.
        /// </summary>
        private Image[] m_ImageArray;
        private Resco.UIElements.UIImage[] statusImages = new Resco.UIElements.UIImage[NUM_ICONS];
        /// <summary>
        /// Toggled on each low-battery reading so the gauge shows only on alternate ticks.
        /// </summary>
        private bool m_bBatteryBlink;
        private bool m_bLoggingMode;              // Set When In Logging Mode
        /// <summary>
        /// Set by setReadingTaken and cleared after one tick of showing the record-on image.
        /// </summary>
        private bool m_bLogShowRdgTaken;
        private bool m_bHoldMode;
        /// <summary>
        /// Flips at the end of every setStatus call; outside logging mode an icon shows only on
        /// ticks where this is true.
        /// </summary>
        private bool m_bFlashIcon;
        private bool m_bStatusIcon1Visible;       // Set Which Icon Is Current
        private bool m_bStatusIcon2Visible;
        private bool m_bStatusIcon3Visible;
        /// <summary>
        /// Counts how many readings in a row a rise in battery level has been held back; see
        /// BatteryJitterAdjust.
        /// </summary>
        private int m_iBatteryLevelJitter;

        #endregion



        /// <summary>
        /// refreshBackground must run after InitializeComponent, because through
        /// updateStatusDisplay it writes to StatusIcon1 to 3, which InitializeComponent creates.
        /// </summary>
        public GPanelStatusBar()
       {
          InitializeComponent();

          addToList();

          refreshBackground();
       }

        #region Public Function


        public void addToList()
        {
        }

        private int getNextImageIndex()
        {
            int index = 0;
            for( int test = 0; test < NUM_ICONS; test++ )
            {
                if( regionUsed[test] == false )
                {
                    break;
                }
            }
            return index;
        }


        #endregion

        #region IBackground Handler


        /// <summary>
        /// Reapplies only the caption colours; setStatus rewrites the caption text.
        /// </summary>
        public void refreshTimeAndDate()
        {
            TimeCaption.ForeColor = Colours.COLOR_TIME;
            DateCaption.ForeColor = Colours.COLOR_DATE;
        }

        /// <summary>
        /// Refills all four static tables and the connected-status image, then works out the status
        /// icons again. Layout is suspended around the work so the panel is laid out once.
        /// </summary>
        public void refreshBackground()
        {
            this.SuspendLayout();

            //Pre-load Battery Symbols

            BatteryImageList[0] = StatusIcons.GetBattery0();
            BatteryImageList[1] = StatusIcons.GetBattery10();
            BatteryImageList[2] = StatusIcons.GetBattery20();
            BatteryImageList[3] = StatusIcons.GetBattery30();
            BatteryImageList[4] = StatusIcons.GetBattery40();
            BatteryImageList[5] = StatusIcons.GetBattery50();
            BatteryImageList[6] = StatusIcons.GetBattery60();
            BatteryImageList[7] = StatusIcons.GetBattery70();
            BatteryImageList[8] = StatusIcons.GetBattery80();
            BatteryImageList[9] = StatusIcons.GetBattery90();
            BatteryImageList[10] = StatusIcons.GetBattery100(); // Full Battery (short term)
            BatteryImageList[11] = StatusIcons.GetBattery100(); // Full Battery (long term)

            // The LiION table shares the 0 to 20% images with the standard table and differs from
            // 30% upward.
            BatteryImageListLiION[0] = StatusIcons.GetBattery0();
            BatteryImageListLiION[1] = StatusIcons.GetBattery10();
            BatteryImageListLiION[2] = StatusIcons.GetBattery20();
            BatteryImageListLiION[3] = StatusIcons.GetBattery30LiION();
            BatteryImageListLiION[4] = StatusIcons.GetBattery40LiION();
            BatteryImageListLiION[5] = StatusIcons.GetBattery50LiION();
            BatteryImageListLiION[6] = StatusIcons.GetBattery60LiION();
            BatteryImageListLiION[7] = StatusIcons.GetBattery70LiION();
            BatteryImageListLiION[8] = StatusIcons.GetBattery80LiION();
            BatteryImageListLiION[9] = StatusIcons.GetBattery90LiION();
            BatteryImageListLiION[10] = StatusIcons.GetBattery100LiION(); // Full Battery (short term)
            BatteryImageListLiION[11] = StatusIcons.GetBattery100LiION(); // Full Battery (long term)

            ChargingImageList[0] = StatusIcons.GetCharging0();
            ChargingImageList[1] = StatusIcons.GetCharging10();
            ChargingImageList[2] = StatusIcons.GetCharging20();
            ChargingImageList[3] = StatusIcons.GetCharging30();
            ChargingImageList[4] = StatusIcons.GetCharging40();
            ChargingImageList[5] = StatusIcons.GetCharging50();
            ChargingImageList[6] = StatusIcons.GetCharging60();
            ChargingImageList[7] = StatusIcons.GetCharging70();
            ChargingImageList[8] = StatusIcons.GetCharging80();
            ChargingImageList[9] = StatusIcons.GetCharging90();
            ChargingImageList[10] = StatusIcons.GetCharging100(); // Full Battery (short term)
            ChargingImageList[11] = StatusIcons.GetCharging100(); // Full Battery (long term)

            // Only the empty image is shared with the standard charging table.
            ChargingImageListLiION[0] = StatusIcons.GetCharging0();
            ChargingImageListLiION[1] = StatusIcons.GetCharging10LiION();
            ChargingImageListLiION[2] = StatusIcons.GetCharging20LiION();
            ChargingImageListLiION[3] = StatusIcons.GetCharging30LiION();
            ChargingImageListLiION[4] = StatusIcons.GetCharging40LiION();
            ChargingImageListLiION[5] = StatusIcons.GetCharging50LiION();
            ChargingImageListLiION[6] = StatusIcons.GetCharging60LiION();
            ChargingImageListLiION[7] = StatusIcons.GetCharging70LiION();
            ChargingImageListLiION[8] = StatusIcons.GetCharging80LiION();
            ChargingImageListLiION[9] = StatusIcons.GetCharging90LiION();
            ChargingImageListLiION[10] = StatusIcons.GetCharging100LiION(); // Full Battery (short term)
            ChargingImageListLiION[11] = StatusIcons.GetCharging100LiION(); // Full Battery (long term)

            StatusBarIdosConnectedImage = ListIcons.GetStatusBarIDOSConnecedImage();

            updateStatusDisplay();

            this.ResumeLayout();
        }

        #endregion

        #region ILapguageUpdater  Interface

        /// <summary>
        /// Reapplies fonts from the Fonts singleton to both captions and to the panel itself.
        /// </summary>
        public void refreshLanguage()
        {

            TimeCaption.Font = Fonts.getInstance().aaTime;
            DateCaption.Font = Fonts.getInstance().aaDate;
            this.Font = Fonts.getInstance().aaTime;

        }

        #endregion

        #region Default Generated Code


        /// <summary>
        /// Places the battery gauge and three icons left to right, 36 pixels apart at x = 0, 36, 72
        /// and 108. The time caption is 40 wide at x = 144 and the date is 80 wide against the
        /// right edge, all in a 266 by 19 panel. The timer is enabled here, so setStatus is wired
        /// to run from construction.
        /// </summary>
        private void InitializeComponent()
        {
            this.TimeCaption = new Resco.UIElements.UILabel();
            this.DateCaption = new Resco.UIElements.UILabel();
            this.BatteryLevel = new Resco.UIElements.UIImage();
            this.StatusBarTimer = new System.Windows.Forms.Timer();
            this.StatusIcon1 = new Resco.UIElements.UIImage();
            this.StatusIcon2 = new Resco.UIElements.UIImage();
            this.StatusIcon3 = new Resco.UIElements.UIImage();
            this.SuspendLayout();
            //
            // StatusBarTimer
            //
            this.StatusBarTimer.Enabled = true;
            this.StatusBarTimer.Interval = 950;
            this.StatusBarTimer.Tick += (sender, e) => setStatus();

            int widthUsed = 0;
            //
            // BatteryLevel    
            //
            this.BatteryLevel.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, widthUsed, 0, 0, 0, 36, 19);
            this.BatteryLevel.Name = "BatteryLevel";
            widthUsed += 36;
            //
            // StatusIcon1
            //
            this.StatusIcon1.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, widthUsed, 0, 0, 0, 36, 19);
            this.StatusIcon1.Name = "StatusIcon1";
            widthUsed += 36;
            //
            // StatusIcon2
            //
            this.StatusIcon2.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, widthUsed, 0, 0, 0, 36, 19);
            this.StatusIcon2.Name = "StatusIcon2";
            widthUsed += 36;
            // 
            // StatusIcon3
            // 
            this.StatusIcon3.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, widthUsed, 0, 0, 0, 36, 19);
            this.StatusIcon3.Name = "StatusIcon3";
            widthUsed += 36;
            //
            // TimeCaption
            //
            this.TimeCaption.Font = Fonts.getInstance().aaTime;
            this.TimeCaption.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Bottom, widthUsed, 0, 0, 2, 40, 19);
            this.TimeCaption.Name = "TimeCaption";
            this.TimeCaption.TabIndex = 1;
            this.TimeCaption.Text = "00:00";
            this.TimeCaption.ForeColor = Colours.COLOR_TIME;
            widthUsed += 40;
            //
            // DateCaption
            //
            this.DateCaption.Font = Fonts.getInstance().aaDate;
            this.DateCaption.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Right, Resco.UIElements.VAlignment.Bottom, 0, 0, 2, 2, 80, 19);
            this.DateCaption.Name = "DateCaption";
            this.DateCaption.TabIndex = 1;
            this.DateCaption.Text = "23 Jan 13";
            this.DateCaption.ForeColor = Colours.COLOR_DATE;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;

            this.Children.Add(this.DateCaption);
            this.Children.Add(this.TimeCaption);
            this.Children.Add(this.BatteryLevel);
            this.Children.Add(this.StatusIcon1);
            this.Children.Add(this.StatusIcon2);
            this.Children.Add(this.StatusIcon3);

            this.Font = Fonts.getInstance().aaTime;
            this.Size = new System.Drawing.Size(266, 19);

            this.ResumeLayout();

        }
        #endregion


        #region Update Functions

        /// <summary>
        /// Chooses the status icon images and which of the three icons may be shown; setStatus
        /// applies the visibility on each tick.
        /// </summary>
        public void updateStatusDisplay()
        {
            // Cleared first so that leaving a logging mode stops setStatus from treating the icons
            // as record indicators.
            m_bLoggingMode = false;

            // Keypress and periodic logging set the same images. Only the first icon's flag is
            // set, and setStatus keeps the second icon hidden while logging.
            if (DInstrument.OperatingMode == E_OPERATION_MODE.DATALOGGING_KEYPRESS ||
                DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_KEYPRESS)
           {
              StatusIcon1.Image = ListIcons.GetStatusBarRecordOff(); 
              StatusIcon2.Image = ListIcons.GetStatusBarRecordOn();
              m_bLoggingMode = true;
           }
            
            else

            if (DInstrument.OperatingMode == E_OPERATION_MODE.DATALOGGING_PERIODIC ||
                DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_PERIODIC)
            {
                StatusIcon1.Image = ListIcons.GetStatusBarRecordOff();
                StatusIcon2.Image = ListIcons.GetStatusBarRecordOn();
                m_bLoggingMode = true;
            }


            if (m_bLoggingMode == true)
            {
                m_bStatusIcon1Visible = true;       // Set Which Icon Is Current
                m_bStatusIcon2Visible = false;
                m_bStatusIcon3Visible = false;

                // Returns early so the calibrator check below cannot overwrite the record images.
                return;
            }



            // With no calibrator form, the images and visibility flags keep their previous values.
            if (Program.formCalibrator != null)
            {
                if (Program.formCalibrator.GetIdosConnected() == true )
                {
                    StatusIcon1.Image = StatusBarIdosConnectedImage;

                    m_bStatusIcon1Visible = true;       // Set Which Icon Is Current
                }
                else
                {
                    StatusIcon1.Image = null;

                    m_bStatusIcon1Visible = false;       // Set Which Icon Is Current
                }
                StatusIcon2.Image = null;
                m_bStatusIcon2Visible = false;
                StatusIcon3.Image = null;
                m_bStatusIcon3Visible = false;
            }

        }

        /// <summary>
        /// Holds back a rise in level for up to three readings. With m_iState at 5 and readings of
        /// 6, the first three calls return 5 and count to 3; the fourth resets the count and
        /// returns 6. Falls and equal readings pass straight through, and an m_iState of -1
        /// disables the hold. The count is not reset when no rise occurs, so held readings from
        /// separate rises add up.
        /// </summary>
        private int BatteryJitterAdjust(int index)
        {
            int newIndex = index;
            if ((m_iState != -1) && (m_iState < index))
            {
                if (m_iBatteryLevelJitter < 3)
                {
                    newIndex = m_iState;
                    m_iBatteryLevelJitter++;
                }
                else
                {
                    m_iBatteryLevelJitter = 0;
                }
            }
            return newIndex;
        }

        // Should be	0-10, 0= 0-9%, 10 = 90-100%, 11 = USBACPOWER
        // If alterant power is On, the battery % keeps fluctuating +/- 1%,
        // we need a lagging of the value to be 1%.
        public void ShowBatteryLevel()
        {
            // Stays true except in the blink-off phase of a low battery and for an unknown line
            // status.
            bool visible = true;
            int newState = 0;
            Image[] imageArray = null;     // Point to Resp Image Array


            // Local Vars To Hold Battery State
            int power = 0;
            bool liIon = false;
            int acLine = 255;
            int batteryFlag = 0;

            // Read Battery State
            DLL.AmcGetBatteryState(ref power, ref liIon, ref acLine, ref batteryFlag);

            // Cast To Enum
            E_AC_LINE_STATUS acLineState = (E_AC_LINE_STATUS)acLine;
            E_BATTERY_FLAG batteryState = (E_BATTERY_FLAG)batteryFlag;

            switch (acLineState)
            {
                // ============== No AC Line =============

                case E_AC_LINE_STATUS.AC_OFFLINE:
                    //  Handle Discharging Battery

                    imageArray = liIon ? BatteryImageListLiION : BatteryImageList; // Pick Image Array

                    // Rounds to the nearest ten percent: 84% gives 89 / 10 = 8, while 95% and 100%
                    // both give 10.
                    newState = (power + 5) / 10;       // Convert To Image Index 0 - 10

                    // Below index 2, that is under 15%, the gauge is hidden on every other call.
                    if (newState < 2)                   // Flash Battery if about to go flat
                    {
                        m_bBatteryBlink = !m_bBatteryBlink; // Chg Battery State
                        visible = m_bBatteryBlink;          // Set Visible
                    }
                    newState = BatteryJitterAdjust(newState);

                    break;

                // ============== AC Or USB Power =============

                case E_AC_LINE_STATUS.AC_ONLINE:
                    //  Handle Mains Power

                    // Check Battery Condition
                    if ((batteryState == E_BATTERY_FLAG.BATTERY_UNKNOWN) || ((batteryState & E_BATTERY_FLAG.BATTERY_NO_BATTERY) > 0))
                    {
                        // With no battery or an unknown battery, the mains image is set directly.
                        // The null table keeps the shared update below from replacing it and
                        // leaves m_iState unchanged.
                        imageArray = null;
                        BatteryLevel.Image = StatusIcons.GetMainsPowered();
                    }
                    else
                    {
                        imageArray = liIon ? ChargingImageListLiION : ChargingImageList; // Pick Image Array

                        if ((batteryState & E_BATTERY_FLAG.BATTERY_CHARGING) > 0)
                        {
                            // While charging, the image steps once per tick and wraps: 11 goes to
                            // 0, and -1 also goes to 0.
                            newState = (m_iState + 1) % imageArray.Length;
                        }
                        else if (power == 100)
                        {
                            // A full battery alternates between indices 11 and 10 on each call;
                            // both hold the full image.
                            if (m_iState != 11)
                            {
                                newState = 11;
                            }
                            else
                            {
                                newState = 10;
                            }
                        }
                        else
                        {
                            newState = (power + 5) / 10;       // Convert To Image Index 0 - 10
                            newState = BatteryJitterAdjust(newState);

                        }
                    }
                    break;

                // ============== Unknown Condition =============

                default:
                    // Resetting m_iState to -1 stops BatteryJitterAdjust from holding back the
                    // next reading and makes the charging animation restart at 0.
                    m_iState = -1;
                    newState = -1;
                    visible = false;
                    break;
            }
            // Writes the image only when the index or table has changed; the range check keeps -1
            // and a null table from being used as an index.
            if (m_iState != newState || m_ImageArray != imageArray)
            {
                if (imageArray != null && newState >= 0 && newState < imageArray.Length)
                {
                    BatteryLevel.Image = imageArray[newState];
                    m_iState = newState;
                    m_ImageArray = imageArray;

                }
            }
            // Visibility is applied on every call, even when the image is unchanged, and this is
            // what drives the low-battery blink.
            BatteryLevel.Visible = visible;
            Invalidate();


        }

        /// <summary>
        /// Makes the next logging tick show the record-on image once.
        /// </summary>
        public void setReadingTaken()
        {
            m_bLogShowRdgTaken = true;

        }

        public int getBatteryImageIndex()
        {
            return m_iState;
        }

        /// <summary>
        /// Overrides the stored index, which also changes the jitter comparison and the charging
        /// animation's next step.
        /// </summary>
        public void setBatteryImageIndex(int index)
        {
            m_iState = index;
        }

        /// <summary>
        /// While set, setStatus clears m_bFlashIcon before the icons are shown, so outside logging
        /// mode they stay hidden.
        /// </summary>
        public void setHoldMode(bool state)
        {
            m_bHoldMode = state;
        }

        /// <summary>
        /// Timer handler: updates the battery first, then the time and date, then the icons.
        /// </summary>
        public void setStatus()
        {
            ShowBatteryLevel();

            this.SuspendLayout();

            bool isNorthAmerica = Program.Instrument.GetAreaOfUse() == E_AREA_OF_USE.AREA_NORTH_AMERICA;

            General.SYSTEMTIME DateTime = new General.SYSTEMTIME();
            DLL.GetTimeAndDate(ref DateTime);
            // Reduces the year to two digits, so 2013 becomes 13, before the struct is converted
            // and formatted.
            DateTime.wYear = (ushort)(DateTime.wYear % 100);

            System.DateTime dateTime = General.ConvertToDateTime(DateTime);

            TimeCaption.Text = dateTime.ToString("HH:mm");

            string dateString = "";

            // The date layout depends on the North America area-of-use flag.
            General.FormatDateString(ref DateTime, ref dateString, isNorthAmerica);

            DateCaption.Text = dateString;

            this.ResumeLayout();


            // Forces this tick's icons off. The toggle at the end sets the flag true again, and
            // the next tick clears it again.
            if (m_bHoldMode)
            {
                m_bFlashIcon = false;
            }

            // In logging mode the first icon's image is rewritten each tick and shown by its flag
            // without flashing; StatusIcon3 is not touched.
            if (m_bLoggingMode)
            {
                if (m_bLogShowRdgTaken)
                {
                    StatusIcon1.Image = ListIcons.GetStatusBarRecordOn();
                    m_bLogShowRdgTaken = false;
                }
                else
                {
                    StatusIcon1.Image = ListIcons.GetStatusBarRecordOff();
                }

                StatusIcon1.Visible = m_bStatusIcon1Visible;
                StatusIcon2.Visible = false;
            }
            else
            {
                // Each icon needs both its flag from updateStatusDisplay and the current flash
                // phase.
                StatusIcon1.Visible = m_bStatusIcon1Visible && m_bFlashIcon;
                StatusIcon2.Visible = m_bStatusIcon2Visible && m_bFlashIcon;
                StatusIcon3.Visible = m_bStatusIcon3Visible && m_bFlashIcon;
            }

            m_bFlashIcon = !m_bFlashIcon;
        }

        #endregion

    }
    #endregion
}
