/*
 * A numeric keypad form that edits a number as text and checks it against a lower and upper limit
 * when OK is pressed. A caller opens it through a ShowFor method, which stores the limits, seeds
 * the text and calls Show(title). Key presses then edit the text through key_Click, and Click_OK
 * accepts, retries or cancels. Afterwards the caller reads the value back with a GetResult method.
 * The limits are stored as objects, and whether they hold a double or a uint decides how
 * checkLimits and validNum parse and how Click_OK formats the range message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using System.Windows.Forms;

using Resco.UIElements;

using Welvirix.UI;
using Welvirix.UI.Forms;

namespace Welvirix.Utilities.Keypads
{
    public class NumericEntryForm : NumericEntryFormBase
    {
        /// <summary>
        /// These are boxed limits, and their runtime type (double or uint) selects the parsing
        /// branch. They are null until a Show method runs.
        /// </summary>
        object upperLimit, lowerLimit;

        /// <summary>
        /// While true, the next digit replaces the whole text instead of being appended. It is set
        /// on show, on C, when backspace empties the text, and on Retry.
        /// </summary>
        private bool resetDisplay;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Format used for the limits in the range message; the string overload of
        /// ShowForDoubleWithLimit builds it from the number shown.
        /// </summary>
        private string strFormat = "";

        public NumericEntryForm()
        {
            NumberEntryBox.TextAlignment = Resco.Drawing.Alignment.CenterRight;
        }

        protected override void NumberEntryBox_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// If the text has a minus sign, the caret is moved to at least position 1 so it cannot
        /// land before the sign.
        /// </summary>
        protected override void NumberEntryBox_Click(object sender, UIMouseEventArgs e)
        {
            if (NumberEntryBox.Text.Contains("-"))
            {
                NumberEntryBox.Select(Math.Max(1, NumberEntryBox.SelectionStart), 0);
            }

            setValidKeys();
        }

        /// <summary>
        /// Uses the whole double range as limits, so OK rejects only text that does not parse.
        /// </summary>
        public DialogResult ShowForDouble(String title, double number)
        {
            return ShowForDoubleWithLimit(title, number, double.MaxValue, double.MinValue);
        }

        public DialogResult ShowForDoubleWithLimit(String title, double number, double upperLimit, double lowerLimit)
        {
            strFormat = Menus.CurrentContext.NumberFormat;
            string theNumber = number.ToString(strFormat);
            // The format chosen here only shapes the text shown. The overload called next replaces
            // strFormat with a pattern built from that text.
            return ShowForDoubleWithLimit(title, theNumber, upperLimit, lowerLimit);
        }
        
        public DialogResult ShowForDoubleWithLimit(String title, double number, double upperLimit, double lowerLimit,string fmt)
        {
            strFormat = fmt;
            string theNumber = number.ToString(strFormat);
            return ShowForDoubleWithLimit(title, theNumber, upperLimit, lowerLimit);
        }

        /// <summary>
        /// Builds the format from the shown text by turning each digit into 0 and dropping minus
        /// signs, so the range message keeps the same digit layout. Example: "-12.50" gives
        /// "00.00", and limits of 0 and 100 then print as "00.00" and "100.00". Unlike
        /// ShowForUIntWithLimits, this path does not clamp the starting value to the limits.
        /// </summary>
        public DialogResult ShowForDoubleWithLimit(String title, String theNumber, double upperLimit, double lowerLimit)
        {
            strFormat = theNumber;
            Regex r = new Regex("[0-9]");  // Pattern looks for decimal digits in the string
            Regex rn = new Regex("-"); // Pattern look for the negative sign in the string

            strFormat =  r.Replace(strFormat, "0"); // Number format no longer needed, keep for the None AMC case.
            strFormat = rn.Replace(strFormat, "");  // only # and the decimal point is required for the format to work properly.
            resetDisplay = true;
            this.upperLimit = upperLimit;
            this.lowerLimit = lowerLimit;
            NumberEntryBox.Text = theNumber;
            NumberEntryBox.Select(0, NumberEntryBox.Text.Length);
            NumberEntryBox.SelectedText = theNumber;
            // Each Show path sets only some key properties, so a key state set by one path stays
            // on this instance until a path sets it again.
            keys[0, 2].Visible = true;//also reserve clear key for this so that its border is generated!
            keys[4, 0].Visible = true;//also reserve clear key for this so that its border is generated!
            keys[0, 1].Text = "";
            keys[0, 1].Enabled = false;

            return Show(title);
        }

        public DialogResult ShowForUInt(String title, uint number)
        {
            return ShowForUIntWithLimits(title, number, UInt32.MaxValue, 0);
        }

        public DialogResult ShowForUIntWithLimits(String title, uint number, uint upperLimit, uint lowerLimit)
        {
            this.upperLimit = upperLimit;
            this.lowerLimit = lowerLimit;

            // checkLimits clamps the starting value into range. Example: 5 with limits of 10 to
            // 100 is shown as "10".
            String displayStr = checkLimits(number.ToString());
            NumberEntryBox.Text = displayStr;
            NumberEntryBox.Select(0, NumberEntryBox.Text.Length);
            NumberEntryBox.SelectedText = displayStr;
            resetDisplay = true;
            setValidKeys();
            keys[0, 2].Visible = false;//disable fake clear key!
            keys[4, 0].Visible = false;//disable fake clear key!
            keys[0, 1].Visible = false;//disable "." key!

            return Show(title);
        }

        public String GetResultString()
        {
            return NumberEntryBox.Text;
        }

        /// <summary>
        /// All three readers return 0 when the text does not parse, so the caller cannot tell a
        /// typed 0 from unparsable text.
        /// </summary>
        public double GetResultDouble()
        {
            try
            {
                return Double.Parse(NumberEntryBox.Text);
            }
            catch
            {
                return 0;
            }
        }

        public int GetResultInt32()
        {
            try
            {
                return Int32.Parse(NumberEntryBox.Text);
            }
            catch
            {
                return 0;
            }
        }

        public uint GetResultUInt32()
        {
            try
            {
                return UInt32.Parse(NumberEntryBox.Text);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Dispatches on the pressed button's text and collapses any selection first. Backspace
        /// always removes the last character, not the one before the caret, while "&gt;" removes
        /// the character at the caret.
        /// </summary>
        protected override void key_Click(object sender, UIMouseEventArgs e)
        {
            int index = NumberEntryBox.SelectionStart;
            UIButton sender1 = (UIButton)sender;
            NumberEntryBox.SelectionLength = 0;

            if (sender1.Text.Equals(arrowLeftSymbol))
            {
                if (resetDisplay == true)
                {
                    resetDisplay = false;
                }
                if (NumberEntryBox.Text.Length > 0)
                {
                    StringBuilder sb = new StringBuilder(NumberEntryBox.Text);
                    sb.Remove(NumberEntryBox.Text.Length - 1, 1);
                    NumberEntryBox.Text = sb.ToString();
                }
                if (NumberEntryBox.Text.Length == 0)
                {
                    resetDisplay = true;
                    NumberEntryBox.Text = "0";
                }
            }
            else if (sender1.Text.Equals(">"))
            {
                if (index < NumberEntryBox.Text.Length)
                {
                    StringBuilder sb = new StringBuilder(NumberEntryBox.Text);
                    sb.Remove(index, 1);
                    NumberEntryBox.Text = sb.ToString();
                    NumberEntryBox.Select(index, 0);
                }
            }
            else if (sender1.Text.Equals("+/-"))
            {
                // Removing the sign drops the first character, which relies on the minus being at
                // the start, where this handler puts it.
                if (NumberEntryBox.Text.Contains("-"))
                {
                     NumberEntryBox.Text = NumberEntryBox.Text.Substring(1);  //GetResultDouble() requires - at the beginning to return negative
                     NumberEntryBox.Select(index - 1, 0);
                }
                else if (!NumberEntryBox.Text.Equals("0"))
                {
                    NumberEntryBox.Text = "-" + NumberEntryBox.Text;
                    NumberEntryBox.Select(index + 1, 0);
                }               
            }
            else if (sender1.Text.Equals("."))
            {
                // After a reset the dot starts the text as "0."; otherwise a second dot is
                // ignored.
                if (resetDisplay == true)
                {
                    resetDisplay = false;
                    NumberEntryBox.Text = "0.";
                }
                else if (!NumberEntryBox.Text.Contains('.'))
                {
                    NumberEntryBox.Text += (".");
                }
            }
            else if (sender1.Text.Equals("C"))
            {
                NumberEntryBox.Text = "0";
                resetDisplay = true;
            }
            else
            {
                if (resetDisplay == true)
                {
                    resetDisplay = false;
                    NumberEntryBox.Text = "";
                }
                // Digits are appended only while the text is shorter than 14 characters, counting
                // any sign and dot. After a reset, pressing 5 turns "0" into "5".
                if (NumberEntryBox.Text.Length < 14)
                {
                    NumberEntryBox.Text += (sender1.Text);
                }
            }
            index = NumberEntryBox.SelectionStart;
        }

        /// <summary>
        /// Not used any more -- decided to not disable the keys
        /// </summary>
        private void setValidKeys()
        {  
        }

        /// <summary>
        /// Returns the input unchanged when it lies within the limits, or else the limit it passed.
        /// Text that does not parse becomes the lower limit. When the limits are neither double nor
        /// uint, the input comes back as is.
        /// </summary>
        private String checkLimits(String number)
        {
            object theObject = 0;
            String theNumber = number;

            if (upperLimit is double)   // double limits provided
            {
                try
                {
                    theObject = Double.Parse(theNumber);
                }
                catch
                {
                    theNumber = lowerLimit.ToString();
                    theObject = 0.0;
                }
                if (((double)theObject).CompareTo((double)upperLimit) > 0)
                {
                    theNumber = upperLimit.ToString();
                }
                else if (((double)theObject).CompareTo((double)lowerLimit) < 0)
                {
                    theNumber = lowerLimit.ToString();
                }
            }
            else if (upperLimit is uint)
            {
                try
                {
                    theObject = UInt32.Parse(theNumber);
                }
                catch
                {
                    theNumber = lowerLimit.ToString();
                    theObject = (UInt32)0;
                }
                if (((uint)theObject).CompareTo((uint)upperLimit) > 0)
                {
                    theNumber = upperLimit.ToString();
                }
                else if (((uint)theObject).CompareTo((uint)lowerLimit) < 0)
                {
                    theNumber = lowerLimit.ToString();
                }
            }
            return theNumber;
        }

        /// <summary>
        /// Parses and compares like checkLimits but returns false instead of clamping. It also
        /// returns false when no limits are set, for example before any Show call.
        /// </summary>
        private bool validNum()
        {
            bool valid = true;
            object theObject = 0;
            String theNumber = NumberEntryBox.Text;

            if (upperLimit is double)   // double limits provided
            {
                try
                {
                    theObject = Double.Parse(theNumber);
                }
                catch
                {
                    theNumber = lowerLimit.ToString();
                    theObject = 0.0;
                    valid = false;
                }
                if (((double)theObject).CompareTo((double)upperLimit) > 0)
                {
                    valid = false;
                }
                else if (((double)theObject).CompareTo((double)lowerLimit) < 0)
                {
                    valid = false;
                }
            }
            else if (upperLimit is uint)
            {
                try
                {
                    theObject = UInt32.Parse(theNumber);
                }
                catch
                {
                    theNumber = lowerLimit.ToString();
                    theObject = (UInt32)0;
                    valid = false;
                }
                if (((uint)theObject).CompareTo((uint)upperLimit) > 0)
                {
                    valid = false;
                }
                else if (((uint)theObject).CompareTo((uint)lowerLimit) < 0)
                {
                    valid = false;
                }
            }
            else
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// On invalid input this shows the allowed range. Retry keeps the form open with
        /// resetDisplay set and the text selected, so the next digit replaces it. Cancel closes the
        /// form with DialogResult.Cancel.
        /// </summary>
        protected override void Click_OK(object sender, UIMouseEventArgs e)
        {
            if (validNum() == true)
            {
                DialogResult = DialogResult.OK;
                GoBack(sender, e);
            }
            else
            {
                string lo = string.Empty;
                string hi = string.Empty;
                // The uint branch runs only when the limits are uint. strFormat may still hold the
                // pattern from an earlier double call on this instance, and it is empty if no
                // double call came before.
                if (lowerLimit is uint)
                {
                    uint l = (uint)lowerLimit;
                    uint h = (uint)upperLimit;
                    lo = l.ToString(strFormat);
                    hi = h.ToString(strFormat);
                }
                else
                {
                    double l = (double)lowerLimit;
                    double h = (double)upperLimit;
                    lo = l.ToString(strFormat);
                    hi = h.ToString(strFormat);
                }
                String message = DInstrument.Translate("ID_RANGE") + "\n" + lo + " " +DInstrument.Translate("ID_TO") + " " + hi;

                if (GMessageBox.ShowDialog("ID_INVALID_VALUE", message, GMessageBoxButtons.RetryCancel, GMessageBoxIcon.Error) == DialogResult.Retry)
                {
                    resetDisplay = true;
                    NumberEntryBox.Select(0, NumberEntryBox.Text.Length);
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                    GoBack(sender, e);
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            this.Text = "TimeEntryForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        }

        #endregion
    }
}
