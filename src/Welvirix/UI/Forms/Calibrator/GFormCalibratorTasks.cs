/*
 * Shows task settings as a column of channel settings windows under a translated caption, with a
 * tick button that confirms. Six windows are built, but only those at indexes 0, 2 and 4 are
 * placed, styled and wired to open the channel settings form; the others are hidden. Callers fill
 * windows through LoadSettings or Initialise, and ShowDialogForm shows the form and keeps
 * processing events until it is hidden, reporting OK only if the tick button was pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NorleVel;
using Resco.UIElements;
using Welvirix.UI.Panels;
using Welvirix.UI;
using Welvirix.UI.Interfaces;

namespace Welvirix.UI.Forms.Calibrator
{
    public class GFormCalibratorTasks : GFormPages
    {
        /// <summary>
        /// Size of ChannelSettingsWindowArray; every loop here and every E_FUNCTION_AREA index must
        /// stay below it.
        /// </summary>
        const int NumChannels = 6;
        protected GPanelCaption gformchannelCaption;
        /// <summary>
        /// Guards InitializeComponent, which runs from both the constructor and refreshBackground,
        /// so controls are created only once.
        /// </summary>
        private bool isInitialised = false;
        /// <summary>
        /// Set by the tick button and read by ShowDialogForm to choose OK or Cancel; ShowDialogForm
        /// clears it at the start of each showing.
        /// </summary>
        private bool m_bOK = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Panels

        private Resco.UIElements.UIPanel PanelMain;

        #endregion

        #region Channel settings windows
        private NorleVel.Controls.ChannelSettingsWindow ChannelSettingsWindow1;
        private NorleVel.Controls.ChannelSettingsWindow ChannelSettingsWindow2;
        private NorleVel.Controls.ChannelSettingsWindow ChannelSettingsWindow3;
        private NorleVel.Controls.ChannelSettingsWindow ChannelSettingsWindow4;
        private NorleVel.Controls.ChannelSettingsWindow ChannelSettingsWindow5;
        private NorleVel.Controls.ChannelSettingsWindow ChannelSettingsWindow6;

        /// <summary>
        /// Array slot i holds ChannelSettingsWindow(i+1), and Initialise sets each window's
        /// FunctionArea to i, so area values and window ids both index this array.
        /// </summary>
        public NorleVel.Controls.ChannelSettingsWindow[] ChannelSettingsWindowArray = new NorleVel.Controls.ChannelSettingsWindow[NumChannels];
        #endregion

        //======================================================================

        /// <summary>
        /// Creates a Settings Menu form.
        /// </summary>
        public GFormCalibratorTasks()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.SuspendLayout();
            // refreshBackground calls InitializeComponent again, but the isInitialised guard
            // returns at once, so the windows created above are kept.
            this.refreshBackground();

            ChannelSettingsWindowArray[0] = this.ChannelSettingsWindow1;
            ChannelSettingsWindowArray[1] = this.ChannelSettingsWindow2;
            ChannelSettingsWindowArray[2] = this.ChannelSettingsWindow3;
            ChannelSettingsWindowArray[3] = this.ChannelSettingsWindow4;
            ChannelSettingsWindowArray[4] = this.ChannelSettingsWindow5;
            ChannelSettingsWindowArray[5] = this.ChannelSettingsWindow6;

            int LocationY = 80;   
            for (int index = 0; index < NumChannels; index++)
            {
                // Indexes 1, 3 and 5 are hidden and skipped, so they get no position, font or
                // Select handler and do not advance LocationY.
                switch (index)
                {
                    case 1:
                        ChannelSettingsWindowArray[index].Visible = false;
                        continue;
                    case 3:
                        ChannelSettingsWindowArray[index].Visible = false;
                        continue;
                    case 5:
                        ChannelSettingsWindowArray[index].Visible = false;
                        continue;
                    default:
                        break;
                }

                ChannelSettingsWindowArray[index].Location = new Point(3, LocationY);
                ChannelSettingsWindowArray[index].Size = new Size(266, 62);
                ChannelSettingsWindowArray[index].Font = Fonts.getInstance().aaMenu;

                ChannelSettingsWindowArray[index].Select += new NorleVel.Controls.ChannelSettingsWindow.SelectHandler(ChannelFunctionPanel_Select);
                // Each shown window takes 62 pixels plus a 2-pixel gap: index 0 sits at y 80,
                // index 2 at 144 and index 4 at 208.
                LocationY += 62 + 2;
            }

            this.ResumeLayout(false);
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            this.SuspendLayout();
            this.InitializeComponent();
            ((Resco.UIElements.UILabel)this.gformPanelFooter.getButton3()).Image = ButtonIcons.GetTick();
            this.ResumeLayout();
        }

        public override void refreshLanguage()
        {
            base.refreshLanguage();
            // Fonts are reapplied to all six windows, hidden ones included, and the caption is
            // retranslated for the current language.
            for (int i = 0; i < NumChannels; i++)
            {
                ChannelSettingsWindowArray[i].Font = Fonts.getInstance().aaMenu;
            }

            gformchannelCaption.setCaption(DInstrument.Translate("ID_TASK_SETTINGS"));
        }

        public override void addToList()
        {
            base.addToList();
        }

        private void ApplySettings(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            // m_bOK is set first so ShowDialogForm reports OK instead of Cancel once its wait
            // ends.
            m_bOK = true;
            GoBack(sender, e);
            Program.formCalibrator.showCalibrator();
        }

        //======================================================================

        public void LoadSettings(E_FUNCTION_AREA eFunctionArea,
                                 E_FUNCTION_TYPE eFunctionType,
                                 string Description,
                                 E_IO_TYPE eIoType,
                                 string CaptionText,
                                 int iUnits,
                                 E_UNITS_TYPE eUnitsType,
                                 E_UTILITY_TYPE eUtilityType)
        {
            // The area's integer value picks the window, so it must be 0 to 5; FillIn then redraws
            // that window from the loaded values.
            ChannelSettingsWindowArray[(int)eFunctionArea].LoadSettings(eFunctionType,
                                                                        Description,
                                                                        eIoType,
                                                                        CaptionText,
                                                                        iUnits,
                                                                        eUnitsType,
                                                                        eUtilityType);
            ChannelSettingsWindowArray[(int)eFunctionArea].FillIn();
        }

        //======================================================================

        public void RefreshSettings()
        {
            for (int i = 0; i < NumChannels; i++)
            {
                ChannelSettingsWindowArray[i].FillIn();
            }
        }

        //======================================================================

        #region Initialise
        public void Initialise()
        {
            for (int i = 0; i < NumChannels; i++)
            {
                // Clearing before assigning FunctionArea resets each window's values, then FillIn
                // redraws it; window i ends with area i.
                ChannelSettingsWindowArray[i].ClearSettings();
                ChannelSettingsWindowArray[i].FunctionArea = (E_FUNCTION_AREA)i;
                ChannelSettingsWindowArray[i].FillIn();
            }
        }
        #endregion

        //======================================================================

        private void ChannelFunctionPanel_Select(object sender, NorleVel.Controls.ChannelSettingsWindow.ChannelWindowEventArgs e)
        {
            // e.WindowId indexes the array, so the settings of the chosen window are handed to the
            // shared channel settings form before it is shown.
            Program.ChannelSettingsForm.LoadSettings(ChannelSettingsWindowArray[e.WindowId].ChannelSettings);
            Program.ChannelSettingsForm.ShowForm();
        }

        //======================================================================

        private void SettingsMenu_Load(object sender, System.EventArgs e)
        {

        }

        //======================================================================

        public DialogResult ShowDialogForm()
        {
            m_bOK = false;

            this.SuspendLayout();
            ShowForm();
            this.ResumeLayout(false);

            // Application.DoEvents keeps messages flowing, so the tick button's handler can run,
            // while this call waits for the form to become hidden.
            while (Visible)
            {
                Application.DoEvents();
            }

            if (!m_bOK)
            {
                return DialogResult.Cancel;
            }

            return DialogResult.OK;
        }

        #region Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Only managed components are disposed when disposing; the base class then releases
            // its own resources.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            if (isInitialised)
                return;
            isInitialised = true;

            this.PanelMain = new Resco.UIElements.UIPanel();

            //---------------------------
            // Channel settings windows
            //--------------------------- 
            #region Channel settings windows
            this.ChannelSettingsWindow1 = new NorleVel.Controls.ChannelSettingsWindow();
            formBackgroundList.Add(this.ChannelSettingsWindow1);
            this.ChannelSettingsWindow2 = new NorleVel.Controls.ChannelSettingsWindow();
            formBackgroundList.Add(this.ChannelSettingsWindow2);
            this.ChannelSettingsWindow3 = new NorleVel.Controls.ChannelSettingsWindow();
            formBackgroundList.Add(this.ChannelSettingsWindow3);
            this.ChannelSettingsWindow4 = new NorleVel.Controls.ChannelSettingsWindow();
            formBackgroundList.Add(this.ChannelSettingsWindow4);
            this.ChannelSettingsWindow5 = new NorleVel.Controls.ChannelSettingsWindow();
            formBackgroundList.Add(this.ChannelSettingsWindow5);
            this.ChannelSettingsWindow6 = new NorleVel.Controls.ChannelSettingsWindow();
            formBackgroundList.Add(this.ChannelSettingsWindow6);
            #endregion



            //---------------------------
            // Channel caption
            //---------------------------
            this.gformchannelCaption = new GPanelCaption(this);
            {
                this.gformchannelCaption.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
                this.gformchannelCaption.EnableScroll = false;
                this.gformchannelCaption.Name = "caption";
                this.gformchannelCaption.TabIndex = 2;
                this.gformchannelCaption.Location = new Point(3, 9);
                this.gformchannelCaption.Size = new Size(266, 60);
                gformchannelCaption.setCaption(DInstrument.Translate("ID_TASK_SETTINGS"));
            }

            //============================================
            // MainPanel
            //============================================
            this.SuspendLayout();

            #region Panels
            this.ChannelSettingsWindow6.Name = "ChannelSettingsWindow6";
            this.ChannelSettingsWindow5.Name = "ChannelSettingsWindow5";
            this.ChannelSettingsWindow4.Name = "ChannelSettingsWindow4";
            this.ChannelSettingsWindow3.Name = "ChannelSettingsWindow3";
            this.ChannelSettingsWindow2.Name = "ChannelSettingsWindow2";
            this.ChannelSettingsWindow1.Name = "ChannelSettingsWindow1";

            this.PanelMain.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 0, 0, 0, 0, 272, 480);
            this.PanelMain.Padding = new Resco.UIElements.Thickness(0);
            this.PanelMain.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            
            #endregion


            this.gformBaseGridPanel.Children.Add(PanelMain, 0, GFormBase.ROW_GFORMBASE_BODY);

            // 
            // SettingsMenu
            // 
            this.FormBorderStyle = FormBorderStyle.None;
            #region Panels
            this.PanelMain.Children.Add(this.gformchannelCaption);

            this.PanelMain.Children.Add(ChannelSettingsWindow1);
            this.PanelMain.Children.Add(ChannelSettingsWindow2);
            this.PanelMain.Children.Add(ChannelSettingsWindow3);
            this.PanelMain.Children.Add(ChannelSettingsWindow4);
            this.PanelMain.Children.Add(ChannelSettingsWindow5);
            this.PanelMain.Children.Add(ChannelSettingsWindow6);


            #endregion
            this.Name = "ChannelFunctionPanel";
            this.Load += new System.EventHandler(this.SettingsMenu_Load);

            //bring the pop-up rectangle to front
            this.gformPanelFooter.BringToFront();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Updates state for "OK" button.
        /// </summary>
        public override void setButton3()
        {
            this.gformPanelFooter.getButton3().Enabled = true;
            this.gformPanelFooter.getButton3().Visible = true;
            this.gformPanelFooter.getButton3().Size = new Size(131, 42);
            this.gformPanelFooter.getButton3().Location = new Point(136, 4);
            // AddClickEventHandler removes ApplySettings before adding it, so calling setButton3
            // again does not make one tap apply twice.
            this.gformPanelFooter.getButton3().AddClickEventHandler(new Resco.UIElements.UIMouseEventHandler(ApplySettings));
            ((Resco.UIElements.UILabel)this.gformPanelFooter.getButton3()).Image = ButtonIcons.GetTick();
        }

        /// <summary>
        /// Updates state for "CANCEL" button.
        /// </summary>
        public override void setButton4()
        {
            this.gformPanelFooter.getButton4().Visible = false;
        }
        #endregion
    }
}
