/*
 * A modal message box built from Resco UI elements. The private constructor translates the title
 * and body when asked and measures the body to size the form. It then calls SetupButtons, which
 * sets the default result, widens the form to fit the buttons and wires each click to
 * GMessageBox_ButtonClick. Every static ShowDialog overload ends in the six-argument one, which
 * builds the box, shows it modally and disposes it. When a timeout applies, a timer is enabled on
 * Load, and its tick closes the box with the default result. In remote mode a missing timeout
 * becomes 5000 ms.
 */
using System;
using Resco.UIElements;
using System.Drawing;
using System.Windows.Forms;
using NorleVel;
using Welvirix.Utilities;
using Welvirix.Controls;
using Welvirix.Instrument;

namespace Welvirix.UI.Forms
{
	/// <summary>
	/// Summary description for MessageBox.
	/// </summary>
	public class GMessageBox : Form
	{
		#region Form boilerplate
		/// <summary>
		/// StopAnimation ORs this extended style bit in. GWL_EX_STYLE is the index that selects the
		/// extended style word for GetWindowLong and SetWindowLong.
		/// </summary>
		private const int WS_EX_NOANIMATION = 0x4000000;
		private const int GWL_EX_STYLE      = -20;

		private System.ComponentModel.IContainer components = null;

		protected Resco.UIElements.UIGridPanel gformGridPanel;
		protected Resco.UIElements.Controls.UIElementPanelControl gformElementPanelControl;
		protected Welvirix.Controls.GUILabel title;
		protected Resco.UIElements.UILabel body;
		/// <summary>
		/// This is null for GMessageBoxButtons.None. Otherwise it holds one to three buttons in
		/// left-to-right order.
		/// </summary>
		protected Resco.UIElements.UIButton[] ButtonArray;
		/// <summary>
		/// The timer is created only when the effective timeout is positive and stays null
		/// otherwise, which GMessageBox_Load checks for.
		/// </summary>
		protected System.Windows.Forms.Timer timer;
		/// <summary>
		/// This is the result returned when the timer closes the box. SetupButtons sets it for each
		/// button set, for example Cancel for OKCancel, so it is not always the first button.
		/// </summary>
		protected DialogResult iDefaultReturn = DialogResult.None;        

        protected static int ROW_GFORM_STATUSBAR = 0;
        protected static int ROW_GFORM_BODY = 1;

		/// <summary>
		/// P/Invoke entry points in the Windows CE core library, used only by StopAnimation.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
		static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
		static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		// disable window animation
		internal static  void StopAnimation( Form form )
		{
			// The style is read, has the bit ORed in and is written back, so the other extended
			// style bits are kept.
			int iStyle =  GetWindowLong(form.Handle, GWL_EX_STYLE);
			iStyle |= WS_EX_NOANIMATION;
			SetWindowLong(form.Handle, GWL_EX_STYLE, iStyle);         
		}

		#endregion

        /// <summary>
        /// Creates an untranslated OK box with no icon. The timeout still goes through the same
        /// remote-mode defaulting as in the private constructor.
        /// </summary>
        public GMessageBox(string titleStr, string bodyTextStr, int timeout)
            : this(titleStr, bodyTextStr, GMessageBoxButtons.OK, GMessageBoxIcon.None, false, timeout)
        {
        }


        /// <summary>
        /// The order of these steps matters. The body's own size must be read before its AutoSize
        /// is turned off, the form size must be set before SetupButtons reads ClientRectangle, and
        /// the title is sized from the final client width.
        /// </summary>
        private GMessageBox(string titleStr, string bodyTextStr, GMessageBoxButtons buttons, GMessageBoxIcon icon, bool bTranslationRequired, int timeout)
        {
            SuspendLayout();
            iDefaultReturn = DialogResult.None;

            // When bTranslationRequired is false, both strings are shown exactly as passed.
            string titleText = bTranslationRequired ? Welvirix.DInstrument.Translate(titleStr) : titleStr;
            string bodyText = bTranslationRequired ? Welvirix.DInstrument.Translate(bodyTextStr) : bodyTextStr;


            // This is only an initial client size. The form size is replaced below once the body
            // has been measured.
            ClientSize = new Size(180, 384);
            gformElementPanelControl = new Resco.UIElements.Controls.UIElementPanelControl();
            gformElementPanelControl.AllowedScrollDirection = 0;
            gformElementPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gformElementPanelControl.BackColor = Colours.MESSAGE_BOX_BODY_BACKCOLOR;
            this.Controls.Add(gformElementPanelControl);

            // Title
            title = new Welvirix.Controls.GUILabel();
            title.AutoSize = false;
            title.BackColor = Colours.MESSAGE_BOX_CAPTION_BACKCOLOR;
            title.ForeColor = Colours.MESSAGE_BOX_CAPTION_FORECOLOR;
            title.Font = Fonts.getInstance().aa20Bold;
            gformElementPanelControl.Children.Add(title);

            // MessageBody (Display on MessageBox)
            body = new Resco.UIElements.UILabel();
            // AutoSize stays on while the text is set, so the Width and Height read after that are
            // taken as the text's own size.
            body.AutoSize = true;
            body.Font = Fonts.getInstance().aaDateEntry;
            body.ForeColor = Colours.MESSAGE_BOX_BODY_FORECOLOR;
            body.BackColor = Colours.MESSAGE_BOX_BODY_BACKCOLOR;
            gformElementPanelControl.Children.Add(body);

            AutoScaleDimensions = new SizeF(48F, 48F);
            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            ControlBox = false;
            MinimizeBox = false;
            TopMost = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;

            // Set the icon - Inset into left hand side of Title bar
            switch (icon)
            {
                // An icon value that is not listed here leaves title.Image at its default.
                case GMessageBoxIcon.None:
                    title.Image = null;
                    break;
                case GMessageBoxIcon.Error:
                    title.Image = NorleVel.MessageBoxIcons.GetError();
                    break;
                case GMessageBoxIcon.Information:
                    title.Image = NorleVel.MessageBoxIcons.GetInformation();
                    break;
                case GMessageBoxIcon.Question:
                    title.Image = NorleVel.MessageBoxIcons.GetQuestion();
                    break;
                case GMessageBoxIcon.Warning:
                    title.Image = NorleVel.MessageBoxIcons.GetWarning();
                    break;
                case GMessageBoxIcon.Asterisk:
                    title.Image = NorleVel.MessageBoxIcons.GetAsterisk();
                    break;
                case GMessageBoxIcon.Exclamation:
                    title.Image = NorleVel.MessageBoxIcons.GetExclamation();
                    break;
                case GMessageBoxIcon.Hand:
                    title.Image = NorleVel.MessageBoxIcons.GetHand();
                    break;
                case GMessageBoxIcon.Stop:
                    title.Image = NorleVel.MessageBoxIcons.GetStop();
                    break;
                case GMessageBoxIcon.Wait:
                    title.Image = NorleVel.MessageBoxIcons.GetWait();
                    break;


            }

            // Set Body text
            body.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            body.WordWrap = true;
            body.ForeColor = Colours.MESSAGE_BOX_BODY_FORECOLOR;
            body.Text = bodyText;

            // Define MinWidth
            int iNewWidth = body.Width + 10;
            if (iNewWidth < 180)
            {
                iNewWidth = 180;
            }

            body.AutoSize = false;
            int iBodyHeight = body.Height;
            // Restict it to screen grid width. Adjust height for additions lines
            if (iNewWidth > 248)
            {
                // If the width is over 248, the height is multiplied by width / 248 + 1 to allow
                // for wrapped lines. For example, 600 gives 600 / 248 = 2, so the factor is 3, a
                // body 20 high becomes 60, and the width is capped at 248. At 248 or below, the
                // body keeps its measured size.
                int iFactor = iNewWidth / 248;
                iFactor++;
                iBodyHeight = iBodyHeight * iFactor;
                iNewWidth = 248; 
                body.Size = new Size(iNewWidth, iBodyHeight);
            }

            //Calculate overall height - Buttons 50 + (title 38 + body n*n)
            int iNewHeight = (38 + iBodyHeight) + 50 + 5 + 25;
            this.Size = new Size(iNewWidth, iNewHeight);
                       
            // OK, we know it width, so set the body to this
            body.Location = new Point((ClientSize.Width - body.Width) / 2, 43);

            // SetupButtons may widen the form and places the buttons using ClientRectangle, so it
            // must run after this.Size has been set.
            SetupButtons(buttons);

            StartPosition = FormStartPosition.Manual;
            // Centres the form within a 272 by 480 area using the final Width and Height. For
            // example, a form 248 by 178 is placed at (12, 151).
            this.Location = new Point((272 - Width) / 2, (480 - Height) / 2);
           
            // The title spans the client width as it stands after SetupButtons has made any
            // widening.
            title.Size = new Size(this.ClientRectangle.Width, 38);
            title.Location = new Point(0, 0);
            title.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;

            Welvirix.Utilities.GText.FitText(ref title, titleText, Welvirix.Utilities.E_TEXT_TYPE.AlphaNumeric,10, 20);
            title.Text = titleText;

            ResumeLayout(false);

            // This runs after layout and changes the window's extended style through its handle.
            StopAnimation(this);

            // In remote mode, close automatically after 5 seconds by default
            if (Program.Instrument.GetRemoteMode())
            {
                // A positive timeout passed in by the caller is kept; only zero or a negative
                // value becomes 5000 ms.
                if (timeout <= 0) timeout = 5000;
            }


            // The timer is created disabled and started in GMessageBox_Load, so the countdown
            // begins when the form loads, not while it is being built.
            if (timeout > 0)
			{
				timer = new Timer();
				timer.Interval = timeout;
				timer.Enabled = false;
				timer.Tick += new EventHandler(timer_Tick);
			}

			Load += new EventHandler(GMessageBox_Load);
		}

        // This informs the caller to kill the window
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped, detached and disposed before closing so it cannot tick again.
            // The result is the default for the button set: OK for an OK box, Cancel for
            // YesNoCancel, and None when there are no buttons.
            timer.Enabled = false;
            timer.Tick -= new System.EventHandler(timer_Tick);
            ((System.ComponentModel.Component)(timer)).Dispose();
            timer = null;

            DialogResult = iDefaultReturn;
            Close();
        }

        private void GMessageBox_Load(object sender, System.EventArgs e)
		{
			if( timer != null )
				timer.Enabled = true;
		}


		private void SetupButtons(GMessageBoxButtons buttons )
		{
			// The count starts at 1 so the OK case needs no change to it.
			int iButtonCount = 1;

			switch( buttons )
			{
				case GMessageBoxButtons.None:
					ButtonArray= null;
					iButtonCount = 0;
					iDefaultReturn = DialogResult.None;
					break;
				case GMessageBoxButtons.OK:
					ButtonArray = new Resco.UIElements.UIButton[1];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_OK");
					iDefaultReturn = DialogResult.OK;
					break;
				case GMessageBoxButtons.YesNo:
					ButtonArray = new Resco.UIElements.UIButton[2];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_YES");
					ButtonArray[1] = new Resco.UIElements.UIButton();
					ButtonArray[1].Text = Welvirix.DInstrument.Translate("ID_NO");
					iButtonCount = 2;
					iDefaultReturn = DialogResult.No;
					break;
				case GMessageBoxButtons.OKCancel:
					ButtonArray = new Resco.UIElements.UIButton[2];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_OK");
					ButtonArray[1] = new Resco.UIElements.UIButton();
					ButtonArray[1].Text = Welvirix.DInstrument.Translate("ID_CANCEL");
					iButtonCount = 2;
					iDefaultReturn = DialogResult.Cancel;
					break;
				case GMessageBoxButtons.RetryCancel:
					ButtonArray = new Resco.UIElements.UIButton[2];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_RETRY");
					ButtonArray[1] = new Resco.UIElements.UIButton();
					ButtonArray[1].Text = Welvirix.DInstrument.Translate("ID_CANCEL");
					iButtonCount = 2;
					iDefaultReturn = DialogResult.Cancel;
					break;
				case GMessageBoxButtons.RetryIgnore:
					ButtonArray = new Resco.UIElements.UIButton[2];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_RETRY");
					ButtonArray[1] = new Resco.UIElements.UIButton();
					ButtonArray[1].Text = Welvirix.DInstrument.Translate("ID_IGNORE");
					iButtonCount = 2;
					iDefaultReturn = DialogResult.Ignore;
					break;
				case GMessageBoxButtons.YesNoCancel:
					ButtonArray = new Resco.UIElements.UIButton[3];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_YES");
					ButtonArray[1] = new Resco.UIElements.UIButton();
					ButtonArray[1].Text = Welvirix.DInstrument.Translate("ID_NO");
					ButtonArray[2] = new Resco.UIElements.UIButton();
					ButtonArray[2].Text = Welvirix.DInstrument.Translate("ID_CANCEL");       
					iButtonCount = 3;
					iDefaultReturn = DialogResult.Cancel;

					break;
				case GMessageBoxButtons.AbortRetryIgnore:
					ButtonArray = new Resco.UIElements.UIButton[3];
					ButtonArray[0] = new Resco.UIElements.UIButton();
					ButtonArray[0].Text = Welvirix.DInstrument.Translate("ID_ABORT");
					ButtonArray[1] = new Resco.UIElements.UIButton();
					ButtonArray[1].Text = Welvirix.DInstrument.Translate("ID_RETRY");
					ButtonArray[2] = new Resco.UIElements.UIButton();
					ButtonArray[2].Text = Welvirix.DInstrument.Translate("ID_IGNORE");       
					iButtonCount = 3;
					iDefaultReturn = DialogResult.Ignore;
					break;
			}

			// Now that we know how many buttons, lets set the size of the message box
			if( iButtonCount == 0 || ButtonArray == null)
			{
				// The message box has been called with no buttons. 
				// Give it some minimal size to accommodate the title
				int iNewWidth = 75;
				// The form is widened to 75 only when its client area is narrower than that; it is
				// never narrowed here.
				if( this.ClientRectangle.Width < iNewWidth )
				{
					this.Size = new Size(iNewWidth, this.ClientRectangle.Height);
				}
			}
			else
			{
				// Each button needs 65 pixels plus a gap of 5 on each side and between buttons.
				// For example, three buttons need 195 + 20 = 215, which widens any box whose
				// client area is narrower than that.
				int iNewWidth = 65 * iButtonCount + ((iButtonCount + 1)*5);
				if( this.ClientRectangle.Width < iNewWidth )
				{
					this.Size = new Size(iNewWidth, this.ClientRectangle.Height);
				}
			
				// set the parameters of the buttons
                int iLeftPosition = ( this.ClientRectangle.Width - ( 65 * iButtonCount)) / ( iButtonCount + 1);
				int iLeftMarker = iLeftPosition;

				foreach( Resco.UIElements.UIButton button in ButtonArray)
				{
					button.Size = new Size(65, 50);
					// The buttons are aligned near the bottom, 12 pixels above the client bottom,
					// and are added to the element panel rather than the form.
					button.Location = new Point( iLeftMarker, this.ClientRectangle.Height - 50 - 12);
					button.ForeColor = Colours.MESSAGE_BOX_CAPTION_FORECOLOR;
					button.Font = Fonts.getInstance().aa20Bold;
					button.BackgroundImage = WindowIcons.GetButtonGray();
					button.PressedBackground.BackColor = Colours.COLOR_CAPTION_PRESSED;
					button.BorderThickness = 0;                    
					button.IsFocusable = false;
	
					// All buttons share one handler, which tells them apart by their text.
					button.Click += new Resco.UIElements.UIMouseEventHandler(GMessageBox_ButtonClick);
					gformElementPanelControl.Children.Add(button);
					iLeftMarker = iLeftMarker + 65 + iLeftPosition;
				}
			}
		}


		/// <summary>
		/// Maps the clicked button back to a result by comparing its text with fresh translations
		/// of OK, Yes, No, Cancel, Abort, Retry and Ignore in that order, and the first match wins.
		/// A sender that is not a UIButton gives None. Text that matches none of them leaves
		/// DialogResult as it was before Close.
		/// </summary>
		private void GMessageBox_ButtonClick(object sender, Resco.UIElements.UIMouseEventArgs e)
		{
			// Get the button that was pressed
			Resco.UIElements.UIButton eButton = sender as Resco.UIElements.UIButton;
			
			// Nothing was found
			if (eButton == null)
			{
				this.DialogResult = DialogResult.None;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_OK"))
			{
				this.DialogResult = DialogResult.OK;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_YES"))
			{
				this.DialogResult = DialogResult.Yes;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_NO"))
			{
				this.DialogResult = DialogResult.No;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_CANCEL"))
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_ABORT"))
			{
				this.DialogResult = DialogResult.Abort;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_RETRY"))
			{
				this.DialogResult = DialogResult.Retry;
			}
			else if (eButton.Text == Welvirix.DInstrument.Translate("ID_IGNORE"))
			{
				this.DialogResult = DialogResult.Ignore;
			}

			this.Close();
		}


        

		/// <summary>
		/// Translating overload with an explicit timeout.
		/// </summary>
		static public DialogResult ShowDialog( string title, string message, GMessageBoxButtons buttons, GMessageBoxIcon icon, int timeout)
		{
			return ShowDialog(title, message, buttons, icon, true, timeout);
		}
		/// <summary>
		/// Translating overload with a timeout of 0, so there is no timer unless remote mode
		/// supplies the 5000 ms default.
		/// </summary>
		static public DialogResult ShowDialog( string title, string message, GMessageBoxButtons buttons, GMessageBoxIcon icon)
		{
			return ShowDialog(title, message, buttons, icon, true, 0);
		}
		/// <summary>
		/// Lets the caller skip translation; the timeout is 0.
		/// </summary>
		static public DialogResult ShowDialog( string title, string message, GMessageBoxButtons buttons, GMessageBoxIcon icon, bool bTranslationRequired )
		{
			return ShowDialog( title, message, buttons, icon, bTranslationRequired, 0);
		}

		/// <summary>
		/// Every overload ends here. The using block disposes the form after the modal loop returns
		/// its result.
		/// </summary>
		static public DialogResult ShowDialog( string title, string message, GMessageBoxButtons buttons, GMessageBoxIcon icon, bool bTranslationRequired, int timeout )
		{
			using (GMessageBox dialog = new GMessageBox(title, message, buttons, icon, bTranslationRequired, timeout))
			{
				DialogResult eResult = dialog.ShowDialog();
				return eResult;
			}
		}


	}
}
