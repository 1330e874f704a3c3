/*
 * A bottom-of-screen notification form that slides a coloured text strip into view, optionally
 * waits and hides again, and can stay up in a remote-mode state. showBanner sets the text and,
 * only from the hidden state, shows and slides the form upward. hideBanner slides it back down and
 * hides it, but in remote mode it only swaps the text while the program's remote flag is still
 * set. The slide state and the current vertical position are shared between these calls, so
 * hideBanner restarts from wherever showBanner stopped.
 */
using Welvirix.Controls;
using Resco.Drawing;
using Resco.UIElements.Controls;
using Resco.UIElements;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Welvirix.Utilities;
using System.Threading;

namespace Welvirix.UI.Forms.Utils
{
    public partial class GFormBanner : Form
    {
        /// <summary>
        /// Only hidden, waiting and remoteMode are assigned here; showBanner moves hidden to
        /// waiting or remoteMode, and hideBanner moves them back to hidden.
        /// </summary>
        private enum BANNER_STATE { hidden, slidingUp, slidingDown, waiting, remoteMode };
        /// <summary>
        /// Static, so every banner instance shares one state, and each constructor resets it to
        /// hidden.
        /// </summary>
        private static volatile BANNER_STATE bannerState;

        // Use this code to disable slide-in/slide-out
        private const int WS_EX_NOANIMATION = 0x04000000;
        /// <summary>
        /// Index passed to GetWindowLong/SetWindowLong to select the window's extended style.
        /// </summary>
        private const int GWL_EX_STYLE = -20;

        /// <summary>
        /// Windows CE imports used by StopAnimation to read and rewrite the extended style.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        private object thisLock = new Object();
        /// <summary>
        /// Current top edge; 480 means fully lowered, and after a full slide-in it holds 436.
        /// </summary>
        private volatile int posY;
        private string oldText;
        private volatile bool _shouldStop;


        /// <summary>
        /// The animation flag is applied once here, so every later Show or Hide of this form uses
        /// it.
        /// </summary>
        public GFormBanner()
        {
            InitializeComponent();
            bannerState = BANNER_STATE.hidden;
            StopAnimation(this);
            posY = 480;
        }

        /// <summary>
        /// Reads the current extended style, ORs in the no-animation bit and writes it back,
        /// keeping any bits already set; reading form.Handle creates the window handle if it does
        /// not yet exist.
        /// </summary>
        internal static void StopAnimation(Form form)
        {
            int lExStyle = GetWindowLong(form.Handle, GWL_EX_STYLE);
            lExStyle |= WS_EX_NOANIMATION;
            SetWindowLong(form.Handle, GWL_EX_STYLE, lExStyle);
        }


        /// <summary>
        /// Show the banner. You can disable controls, show busy cursor, specify exit time, but be sure to call hideBanner
        /// eventually if bannerText!=""
        /// </summary>
        /// <param name="bannerText"></param>
        public void showBanner(bool disableControls, string bannerText, bool closeMe, System.Drawing.Color theColor, int timeoutMillis)
        {
            // The lock covers the whole try statement that follows, including the slide loop, the
            // optional pause and the optional hideBanner call.
            lock (thisLock)

            try
            {
                oldText = this.theLabel.Text;  //Save this text to be replace on hideBanner
                Application.DoEvents();
                this.theLabel.Text = DInstrument.Translate(bannerText);
                // If the banner is already up, only the label text changes and it does not slide
                // again.
                if (bannerState == BANNER_STATE.hidden)
                {
                    if (NorleVel.Program.remoteMode)
                        bannerState = BANNER_STATE.remoteMode;
                    else
                        bannerState = BANNER_STATE.waiting;
                    Cursor.Current = Cursors.WaitCursor;
                    this.BackColor = theColor;
                    Show();
                    BringToFront();
                    // Runs after Show so the label is sized for the final text before the slide
                    // starts.
                    GText.FitText(ref theLabel, theLabel.Text, E_TEXT_TYPE.AlphaNumeric, 10, 22);  //Resize banner based on length of text


                    //Slide window into view
                    for (int y = 480; y > 434; y -= 2)
                    {
                        Location = new Point(0, y);
                        Thread.Sleep(1);
                        Application.DoEvents();
                        posY = y;
                    }
                    Cursor.Current = null;
                }
                // The pause runs even when the banner was already showing, so a caller with a
                // timeout always blocks.
                if (timeoutMillis > 0)
                    pause(timeoutMillis);
                if (closeMe) //Automatically close the banner?
                    hideBanner();
            }
            catch (Exception)
            {
                //Can get access violations
            }
        }


        /// <summary>
        /// wait time.
        /// </summary>
        /// <param name="timeout"></param>
        private void pause(int timeout)
        {
            // Waits with one Thread.Sleep(1) per unit of timeout, so the real delay is at least
            // timeout milliseconds and can be longer, depending on the timer's resolution.
            for (int x = 0; x < timeout;++x )
                Thread.Sleep(1);
        }

        /// <summary>
        /// hide banner and reset things to normal
        /// </summary>
        public void hideBanner()
        {
            // Only the waiting state slides away here; hidden does nothing.
            if (bannerState == BANNER_STATE.waiting)
            {
                bannerState = BANNER_STATE.hidden;
                Cursor.Current = null;
                //Slide window away
                for (int y = posY; y < 480; ++y)
                {
                    Location = new Point(0, y);
                    Thread.Sleep(1);
                    Application.DoEvents();
                }
                posY = 480;

                Hide();
                SendToBack();
            }

            // Remote mode keeps the banner up, relabelled, until Program.remoteMode has been
            // cleared.
            if (bannerState == BANNER_STATE.remoteMode)
            {
                //If remote mode is still on, change the banner to show Remote mde
                if (NorleVel.Program.remoteMode)
                    this.theLabel.Text = DInstrument.Translate("ID_REMOTE_MODE");
                else
                {
                    //Close the banner immediatly because, user has opted out of remote mode.
                    bannerState = BANNER_STATE.hidden;
                    Cursor.Current = null;
                    //Slide window away
                    for (int y = posY; y < 480; ++y)
                    {
                        Location = new Point(0, y);
                        Thread.Sleep(1);
                        Application.DoEvents();
                    }
                    posY = 480;

                    Hide();
                    SendToBack();
                }
            }
        }

        /// <summary>
        /// Forces the hidden state and the lowered position without sliding, whatever state the
        /// banner was in.
        /// </summary>
        public void init()
        {
            bannerState = BANNER_STATE.hidden;
            Cursor.Current = null;
            this.Location = new Point(0, 480);  // that is what gets around the animation problems.
            posY = 480;
            Hide();
            SendToBack();
        }

        public void DoWork()
        {
            // _shouldStop is volatile, so this loop sees the write that RequestStop makes from
            // another thread.
            while (!_shouldStop)
            {
                Thread.Sleep(1);
            }
           
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }

        /// <summary>
        /// Has an EventArgs handler signature so it can be attached to an event and close the form.
        /// </summary>
        public void KillMe(object o, EventArgs e)
        {
            this.Close();
        }

    }

    partial class GFormBanner
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Release all resources used by this instance.
        /// </summary>
        /// <param name="disposing">Whether to release managed objects.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Initialize the components using the Visual Studio designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.theLabel = new Welvirix.Controls.GUILabel();
            this.uiElementPanelControl1 = new Resco.UIElements.Controls.UIElementPanelControl();
            this.uiElementPanelControl1.SuspendElementLayout();
            this.SuspendLayout();
            // 
            // theLabel
            // 
            this.theLabel.AutoSize = false;
            this.theLabel.ForeColor = System.Drawing.Color.White;
            this.theLabel.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 5, 7, 0, 0, 261, 29);
            this.theLabel.Name = "theLabel";
            this.theLabel.TextAlignment = Resco.Drawing.Alignment.TopLeft;
            // 
            // uiElementPanelControl1
            // 
            this.uiElementPanelControl1.BackColor = System.Drawing.Color.Transparent;
            this.uiElementPanelControl1.Children.Add(this.theLabel);
            this.uiElementPanelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiElementPanelControl1.Name = "uiElementPanelControl1";
            this.uiElementPanelControl1.Size = new System.Drawing.Size(272, 46);
            // 
            // GFormBanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.ClientSize = new System.Drawing.Size(272, 46);
            this.ControlBox = false;
            this.Controls.Add(this.uiElementPanelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GFormBanner";
            this.Text = "GFormBanner";
            this.uiElementPanelControl1.ResumeElementLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        public volatile Welvirix.Controls.GUILabel theLabel;

        private Resco.UIElements.Controls.UIElementPanelControl uiElementPanelControl1;

    }
}
