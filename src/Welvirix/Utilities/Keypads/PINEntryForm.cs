/*
 * Collects a PIN on a numeric keypad and either checks it against the instrument's stored PINs or
 * runs a two-step set-and-confirm flow for a new calibration PIN. ShowForPIN resets the per-dialog
 * state and picks the mode in eTargetPIN. key_Click builds the real digits in actualPIN, capped at
 * lengthLimit, and shows them masked unless a new PIN is being set. OK runs DoPINCheck, which
 * records the first matching access level in eAcceptedPIN, or advances the new-PIN flow, and
 * closes the form with OK or Cancel. Callers read GetAcceptedPIN after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using NorleVel;
using Welvirix.UI.Forms;
namespace Welvirix.Utilities.Keypads
{
    public class PINEntryForm : NumericEntryFormBase
    {
        // The service PINs are set per instrument in Config.xml, under these keys
        private const string SKELETON_PIN = "SKELETON PIN";
        private const string CONFIGURATION_PIN = "CONFIGURATION PIN";
        private const string ENGINEERING_PIN = "ENGINEERING PIN";
        private const string SW_UPDATE_PIN = "SW UPDATE PIN";


        /// <summary>
        /// Maximum number of digits, set to 4 by ShowForPIN; checkLimits rejects key presses beyond
        /// it, and a new PIN must be exactly this long.
        /// </summary>
        private uint lengthLimit;
        /// <summary>
        /// The real digits typed; the entry box may show only asterisks for them.
        /// </summary>
        private string actualPIN;
        /// <summary>
        /// Snapshot taken at the start of each key press so checkLimits can undo a digit that
        /// overflows the limit.
        /// </summary>
        private string previousPIN;
        private bool showPIN;
        /// <summary>
        /// When true, the next digit clears the box and actualPIN before it is added; set on show,
        /// after C, after backspacing to empty and after a retry.
        /// </summary>
        private bool resetDisplay;

        /// <summary>
        /// Result for the caller; stays NULL unless a stored PIN matched in CALIBRATION mode.
        /// </summary>
        private E_PIN eAcceptedPIN;
        /// <summary>
        /// Current mode; it moves from NEW_CAL_PIN_FIRST to NEW_PIN_SECOND during the same dialog.
        /// </summary>
        private E_PIN eTargetPIN;
        /// <summary>
        /// Which PIN is being set; NULL while only verifying, and a non-NULL value suppresses the
        /// wrong-PIN retry prompt.
        /// </summary>
        private E_PIN NewPIN;

        /// <summary>
        /// Set when a check or a confirmation succeeds; DoPINCheck then closes the form with OK.
        /// </summary>
        private bool bCorrectPIN;
        /// <summary>
        /// Holds the first entry of a new PIN so the second entry can be compared with it.
        /// </summary>
        private string sSavedPIN;

        private System.ComponentModel.IContainer components;

        public PINEntryForm()
        {
        }


        /// <summary>
        /// Blanks and disables three keypad keys that this form does not use.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Text = "TimeEntryForm";

            keys[0, 1].Text = "";
            keys[0, 1].Enabled = false;
            keys[0, 2].Text = "";
            keys[0, 2].Enabled = false;
            keys[4, 0].Text = "";
            keys[4, 0].Enabled = false;
        }
        public static string DEFAULT_CALIBRATION_PIN = "4321";
        protected override void NumberEntryBox_TextChanged(object sender, EventArgs e)
        {
            //Do nothing since keys are handled locally
        }

        protected override void NumberEntryBox_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            //Do nothing since keys are handled locally
        }

        protected override void Click_OK(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            DoPINCheck();
        }
        /// <summary>
        /// Clears all state left over from an earlier showing, so the same instance can be shown
        /// again.
        /// </summary>
        public DialogResult ShowForPIN(string title, E_PIN targetPIN)
        {
            resetDisplay = true;
            lengthLimit = 4;

            eTargetPIN = targetPIN;
            eAcceptedPIN = E_PIN.NULL;
            NewPIN = E_PIN.NULL;
            NumberEntryBox.Text = "";
            actualPIN = "";

            //Initialise passwords 
            bCorrectPIN = false;
            sSavedPIN = "";

            // Digits are shown in clear only while a new PIN is being entered; checks of an
            // existing PIN show asterisks.
            if (targetPIN == E_PIN.NEW_CAL_PIN_FIRST ||
                targetPIN == E_PIN.NEW_PIN_SECOND ||
                targetPIN == E_PIN.NEW_SUP_PIN_FIRST)
                showPIN = true;
            else
                showPIN = false;
            return Show(title);
        }

        private void DoPINCheck()
        {
            string configuredCalibrationPIN;
            var config = NorleVel.Program.Instrument.Config;

            eAcceptedPIN = E_PIN.NULL;
          
                // Only the CALIBRATION case compares against stored PINs; the NEW_* cases drive
                // the set-and-confirm flow.
                switch (eTargetPIN)
                {
                    case E_PIN.CALIBRATION:
                        NorleVel.Program.Instrument.GetUserCalPIN(out configuredCalibrationPIN);
                        // The skeleton PIN grants the same calibration access as the user's own
                        // calibration PIN; the branches are tried in order, so the first match
                        // decides eAcceptedPIN.
                        if (actualPIN == configuredCalibrationPIN || actualPIN == config.Get(ref config.SettingsTable, SKELETON_PIN, null))
                        {
                            eAcceptedPIN = E_PIN.CALIBRATION;
                            bCorrectPIN = true;
                        }
                        else if (actualPIN == config.Get(ref config.SettingsTable, CONFIGURATION_PIN, null))
                        {
                            eAcceptedPIN = E_PIN.CONFIGURATION;
                            bCorrectPIN = true;
                        }
                        else if (actualPIN == config.Get(ref config.SettingsTable, ENGINEERING_PIN, null))
                        {
                            eAcceptedPIN = E_PIN.ENGINEERING;
                            bCorrectPIN = true;
                        }
                        else if (actualPIN == config.Get(ref config.SettingsTable, SW_UPDATE_PIN, null))
                        {
                            eAcceptedPIN = E_PIN.UPGRADE;
                            bCorrectPIN = true;
                        }
                        break;


                    // The first entry is not length-checked here; it is saved and the form stays
                    // open for confirmation.
                    case E_PIN.NEW_CAL_PIN_FIRST:
                        NewPIN = E_PIN.CALIBRATION;
                        NewPINFirstEntry();
                        break;

                    case E_PIN.NEW_PIN_SECOND:
                        NewPINSecondEntry();
                        break;

                    case E_PIN.NEW_SUP_PIN_FIRST:
                        break;
                }

            if (bCorrectPIN == true)
            {
                // User pin OK, close form
                this.DialogResult = DialogResult.OK;
                NorleVel.Program.navigationRemoveFromTop(false);
            }
            else
            {
                // When a new PIN is being set, no retry prompt is shown: after the first entry the
                // form waits for confirmation, and a failed confirmation has already cancelled the
                // form.
                if (NewPIN == E_PIN.NULL)
                {
                    // Cancel closes the form with Cancel; Retry clears the entry so the user can
                    // type the PIN again.
                    if (GMessageBox.ShowDialog("ID_WRONG_PIN", "ID_PLEASE_REENTER_PIN_OR_CANCEL", GMessageBoxButtons.RetryCancel, GMessageBoxIcon.Error) == DialogResult.Cancel)
                    {
                        this.DialogResult = DialogResult.Cancel;
                        NorleVel.Program.navigationRemoveFromTop(false);
                    }
                    else
                    {
                        NumberEntryBox.Text = "";
                        resetDisplay = true;
                        actualPIN = "";
                    }
                }
            }
        }

        private void NewPINFirstEntry()
        {
            // Saves the first entry, switches to confirm mode and clears the input so the next OK
            // reaches NewPINSecondEntry.
            sSavedPIN = actualPIN;
            eTargetPIN = E_PIN.NEW_PIN_SECOND;
            actualPIN = string.Empty;
            titleLabel.setCaption(DInstrument.Translate("ID_CONFIRM_PIN"));
            NumberEntryBox.Text = string.Empty;
        }

        private void NewPINSecondEntry()
        {
            // Example: first 1234, then 1234, so the PIN is stored; first 123, then 123, fails
            // because the length is 3, not 4, and the form cancels.
            if (actualPIN == sSavedPIN && actualPIN.Length == lengthLimit)
            {
                if (NewPIN == E_PIN.CALIBRATION)
                {
                    NorleVel.Program.Instrument.SetUserCalPIN(actualPIN);
                }        
                GMessageBox.ShowDialog("ID_NEW_USER_PIN", "ID_PLEASE_REMEMBER__CAL_PIN", GMessageBoxButtons.OK, GMessageBoxIcon.Asterisk);
                bCorrectPIN = true;
            }
            else
            {
                //PINs not the same, or not all four digits given
                GMessageBox.ShowDialog("ID_PINS_ARE_DIFFERENT", "ID_NOT_SET", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                this.DialogResult = DialogResult.Cancel;
                NorleVel.Program.navigationRemoveFromTop(false);
            }

        }

        public E_PIN GetAcceptedPIN()
        {
            return eAcceptedPIN;
        }

        protected override void key_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            // Taken before any change so an overflowing digit can be rolled back by checkLimits
            // below.
            previousPIN = actualPIN;

            int selStart = NumberEntryBox.SelectionStart;
            NumberEntryBox.SelectionLength = 0;

            Resco.UIElements.UIButton button = (Resco.UIElements.UIButton)sender;
            // Backspace removes the last real digit and redraws the box from actualPIN.
            if (button.Text.Equals(arrowLeftSymbol))
            {
                if (resetDisplay)
                {
                    resetDisplay = false;
                }

                if (actualPIN.Length > 0)
                {
                    StringBuilder temp = new StringBuilder(actualPIN);
                    temp.Remove(actualPIN.Length - 1, 1);
                    actualPIN = temp.ToString();
                    NumberEntryBox.Text = showPIN ? actualPIN : new string('*', actualPIN.Length);
                }

                if (NumberEntryBox.Text.Length == 0)
                {
                    resetDisplay = true;
                    NumberEntryBox.Text = "0";
                }
            }
            else if (button.Text.Equals(">"))
                NumberEntryBox.Select(Math.Min(selStart + 1, NumberEntryBox.Text.Length), 0); 
            
            else if (button.Text.Equals("C"))
            {
                NumberEntryBox.Text = "0";
                resetDisplay = true;
                actualPIN = "";
            }
            else
            {
                // The first digit after a reset starts a fresh PIN instead of appending to the old
                // one.
                if (resetDisplay)
                {
                    resetDisplay = false;
                    NumberEntryBox.Text = "";
                    actualPIN = "";
                }
                actualPIN += button.Text;
                NumberEntryBox.Text = showPIN ? actualPIN : new string('*', actualPIN.Length);
            }
            // Example: with limit 4 and "1234", pressing 5 makes "12345", and checkLimits returns
            // the previous "1234", so the fifth digit is ignored.
            actualPIN = checkLimits (actualPIN);
            NumberEntryBox.Text = showPIN ? actualPIN : new string('*', actualPIN.Length);
        }
        /// <summary>
        /// Enables keys[0,0] and keys[0,1] depending on whether the caret is at the end, at the
        /// start or in the middle of the box text.
        /// </summary>
        private void setValidKeys()
        {
            if (NumberEntryBox.Text.Length == 0)
            {
                keys[0,0].Enabled = false;
                keys[0,1].Enabled = false;
            }
            else if (NumberEntryBox.SelectionStart == NumberEntryBox.Text.Length)
            {
                keys[0,0].Enabled = true;
                keys[0,1].Enabled = false;
            }
            else if (NumberEntryBox.SelectionStart == 0 || NumberEntryBox.SelectionStart == 1)
            {
                keys[0,0].Enabled = false;
                keys[0,1].Enabled = true;
            }
            else
            {
                keys[0,0].Enabled = true;
                keys[0,1].Enabled = true;
            }
        }

        /// <summary>
        /// Returns pin unchanged unless it is longer than lengthLimit, in which case it returns the
        /// value saved at the start of the key press.
        /// </summary>
        private string checkLimits(string pin)
        {
            string retval = pin;

            if (pin.Length > lengthLimit)
            {
                retval = previousPIN;
            }

            return retval;
        }

        /// <summary>
        /// Disposes the form's own component container before the base class cleans up.
        /// </summary>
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
