/*
 * Serves as the abstract base window for the application's screens: a borderless 272 by 480 form
 * whose grid holds a 19-pixel status bar row above a body row, plus a footer panel it creates but
 * leaves for a subclass to place. The constructor builds the grid and footer, runs the overridable
 * InitializeComponent to create and register the status bar, sets the no-animation window style,
 * then registers the status bar and footer as background handlers and refreshes them. Those
 * handlers later receive language and background refreshes, while ShowForm, GoBack and GoHome
 * drive the program's navigation stack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Welvirix.UI.Interfaces;
using Welvirix.UI.Panels;
using Resco.UIElements;
using Resco.UIElements.Controls;
using System.Windows.Forms;
using Resco.OutlookControls;
using System.Runtime.InteropServices;

namespace Welvirix.UI.Forms
{
    public abstract class GForm : System.Windows.Forms.Form, IBackgroundHandler
    {
        #region DLL Import
        [DllImport("coredll.dll", SetLastError = true)]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        const int WS_EX_NOANIMATION = 0x04000000;
        const int GWL_EX_STYLE = -20;

        /// <summary>
        /// Reads the extended window style through the coredll exports, ORs in the no-animation bit
        /// and writes the result back, so the other extended-style bits are preserved.
        /// </summary>
        internal static void StopAnimation(Form form)
        {
            int exStyle = GetWindowLong(form.Handle, GWL_EX_STYLE);
            exStyle |= WS_EX_NOANIMATION;
            SetWindowLong(form.Handle, GWL_EX_STYLE, exStyle);
        }

        #endregion

        #region Static Vars
        /// <summary>
        /// Row indexes into gformGridPanel: row 0 is the 19-pixel status bar line and row 1 is the
        /// 461-pixel body, matching the order the constructor adds them.
        /// </summary>
        protected static int ROW_GFORM_STATUSBAR = 0;
        protected static int ROW_GFORM_BODY = 1;
        #endregion

        #region Vars
        public MenuContinueDelegate HomeContinueFunction;
        public MenuContinueDelegate BackContinueFunction;
        public E_MENU_ID theMenuID;
        /// <summary>
        /// Receivers of refreshLanguage and refreshBackground; addToList fills it during
        /// construction.
        /// </summary>
        public List<IBackgroundHandler> formBackgroundList = new List<IBackgroundHandler>();
        public bool IsLoaded;
        private IContainer components;
        #endregion

        #region UI Elements
        protected UIGridPanel gformGridPanel;
        protected UIElementPanelControl gformElementPanelControl;
        public GPanelStatusBar gformStatusBar;
        protected GPanelFooter gformPanelFooter;
        #endregion

        /// <summary>
        /// Control.DoubleBuffered is not public, so reflection with non-public instance binding is
        /// used to set it to true.
        /// </summary>
        public static void SetDoubleBuffered(Control control)
        {
            typeof(Control).InvokeMember("DoubleBuffered",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic |
                        System.Reflection.BindingFlags.SetProperty,
                        null,
                        control,
                        new object[] { true });
        }

        /// <summary>
        /// The grid panel and footer are created before InitializeComponent because that method,
        /// and any override, adds gformGridPanel to the element panel. InitializeComponent,
        /// addToList and refreshBackground are virtual and all run here, before any derived
        /// constructor body.
        /// </summary>
        public GForm()
            : base()
        {
            theMenuID = E_MENU_ID.NO_MENU_NEXT;
            this.gformGridPanel = new UIGridPanel();
            this.gformPanelFooter = new GPanelFooter(this);
            this.gformPanelFooter.Size = new System.Drawing.Size(272, 46);
            this.gformPanelFooter.Location = new System.Drawing.Point(0, 414);
            this.gformPanelFooter.EnableScroll = false;
            this.gformGridPanel.EnableScroll = false;
            this.gformGridPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 0x110, 0x1e0);
            this.gformGridPanel.Name = "gformGridPanel";
            // The two rows add up to 480 pixels (19 + 461), the form's full 0x1e0 height.
            this.gformGridPanel.Rows.Add(new GridLinePosition(19.0, GridLineValueType.Pixcel, true));
            this.gformGridPanel.Rows.Add(new GridLinePosition((double)461.0, GridLineValueType.Pixcel, true));
            InitializeComponent();

            StopAnimation(this);//Stop animation

            addToList();
            refreshBackground();
        }

        #region button events
        /// <summary>
        /// Empty default hooks; a derived form overrides only the ones it uses.
        /// </summary>
        public virtual void showFirstPage()
        {
        }

        public virtual void showSecondPage(string cpation)
        {
        }

        public virtual void getVal(string caption, string setValue, string[] values, SetStringDelegate sbd)
        {
        }
         
        public virtual void getVal(string caption, string setValue, string[] values, SetStringDelegate sbd, bool bForceUnicode)
        {
        }

        public virtual void setupButtonsForLanguage()
        {
        }

        public virtual void setupButtonsForTheme()
        {
        }

        public virtual void setupButtonsForAreas()
        {
        }

        public virtual void setupButtonsForUnits(string sUnits)
        {
        }

        public virtual void setupButtonsForFunctions(string sFunction)
        {
        }

        public virtual void ChangeNextMenu(E_MENU_ID eMenuId)
        {
        }

        /// <summary>
        /// Undoes the StatusBarController registration made in InitializeComponent.
        /// </summary>
        public void cleanUp()
        {
            Welvirix.UI.Controllers.StatusBarController.getInstance().remove(this.gformStatusBar);
        }

        /// <summary>
        /// An override must call this base version, since it creates gformElementPanelControl and
        /// gformStatusBar, registers the status bar with StatusBarController and places it in grid
        /// row 0.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            base.ControlBox = false;
            base.MinimizeBox = false;
            this.gformElementPanelControl = new UIElementPanelControl();
            this.gformStatusBar = new GPanelStatusBar();
            Welvirix.UI.Controllers.StatusBarController.getInstance().add(this.gformStatusBar);
            gformStatusBar.setStatus();
            base.SuspendLayout();
            this.gformElementPanelControl.Children.Add(this.gformGridPanel);
            this.gformElementPanelControl.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            this.gformElementPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gformElementPanelControl.Name = "uiElementPanelControl1";
            this.gformElementPanelControl.Size = new System.Drawing.Size(0x110, 0x1e0);
            this.gformStatusBar.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            this.gformStatusBar.EnableScroll = false;
            this.gformStatusBar.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, 0, 0, 0, 0x10a, 0x13);
            this.gformStatusBar.Name = "statusBar";
            this.gformGridPanel.Children.Add(this.gformStatusBar, 0, ROW_GFORM_STATUSBAR);
            base.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new System.Drawing.Size(0x110, 0x1e0);
            base.StartPosition = FormStartPosition.Manual;
            base.ControlBox = false;
            base.Controls.Add(this.gformElementPanelControl);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            base.MinimizeBox = false;
            base.Name = "GForm";
            base.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only hides the window; the form is not disposed here.
        /// </summary>
        public virtual void removeFromStack()
        {
            Hide();
        }

        public virtual void refreshLanguage()
        {
            foreach (IBackgroundHandler iface in formBackgroundList)
            {
                iface.refreshLanguage();
            }
        }

        /// <summary>
        /// Runs from the constructor after InitializeComponent, so the status bar already exists;
        /// an override should call base to keep the status bar and footer registered.
        /// </summary>
        public virtual void addToList()
        {
            formBackgroundList.Add(gformStatusBar);
            formBackgroundList.Add(gformPanelFooter);
        }

        /// <summary>
        /// Layout stays suspended across all refreshes so the form re-lays out once at the end;
        /// null fields and null list entries are skipped.
        /// </summary>
        public virtual void refreshBackground()
        {
            this.SuspendLayout();
            if (gformPanelFooter != null)
            {
                this.gformPanelFooter.refreshBackground();
            }
            if (gformStatusBar != null)
            {
                gformStatusBar.refreshTimeAndDate();
            }
            foreach (IBackgroundHandler iface in formBackgroundList)
            {
                if (iface != null)
                {
                    iface.refreshBackground();
                }
            }
            this.ResumeLayout();
        }

        #endregion

        #region Open/Show/Close/Back

        public void ShowForm()
        {
            NorleVel.Program.navigationAddToTop(this);
            Show();
        }

        public virtual void GoBack(object sender, UIMouseEventArgs e)
        {
            NorleVel.Program.navigationRemoveFromTop(false);
        }

        /// <summary>
        /// Refuses to go home while the calibrator reports an active process; otherwise the action
        /// depends on the operating mode, and only analysis and unlisted modes clear the navigation
        /// stack here.
        /// </summary>
        public virtual void GoHome(object sender, UIMouseEventArgs e)
        {
            if (NorleVel.Program.formCalibrator.CheckProcessActive() == true)
            {
                GMessageBox.ShowDialog("ID_PROCESS", "ID_PROCESS_ACTIVE", GMessageBoxButtons.OK, GMessageBoxIcon.Hand);
            }
            else
            {
                switch (DInstrument.OperatingMode)
                {
                    case E_OPERATION_MODE.PLAYBACK_KEYPRESS:
                    case E_OPERATION_MODE.PLAYBACK_PERIODIC:
                        DInstrument.LogFunction.StopPlayback();
                        break;

                    case E_OPERATION_MODE.DATALOGGING_KEYPRESS:
                    case E_OPERATION_MODE.DATALOGGING_PERIODIC:
                    case E_OPERATION_MODE.ERROR_LOG_KEYPRESS:
                    case E_OPERATION_MODE.ERROR_LOG_PERIODIC:
                        DInstrument.LogFunction.StopLogging();
                        break;

                    case E_OPERATION_MODE.ANALYSIS:
                        NorleVel.Program.navigationRemoveAll();
                        break;

                    case E_OPERATION_MODE.DOCUMENTING:
                        DInstrument.DocFunction.CheckExitHomeDocView();
                        break;

                    default:
                        NorleVel.Program.navigationRemoveAll();
                        break;
                }
            }
        }
        #endregion
    }
}
