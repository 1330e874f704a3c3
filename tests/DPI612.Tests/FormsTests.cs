/*
 * Drives a GMessageBox and the numeric keypad of the started program by touching screen
 * coordinates, as a user would. Each test posts the modal call to the UI thread with p.Post so the
 * test thread stays free to touch, and the call writes its result into a captured local that
 * starts at a value no answer gives (None or NaN), so WaitFor can tell when the dialog has
 * returned. Tap sends a press and a lift to the form's panel control through reflection, and
 * TypeAndOk turns each character into a key position through KEY_ROWS.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleVel;
using Resco.UIElements;
using Welvirix;
using Welvirix.UI.Forms;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// The screen foundation: a GMessageBox and the numeric keypad, touched where their layouts put their buttons
    /// (keypad keys at 46 + 90 * column, 186 + 54 * row; footer OK at 170, 458).
    /// </summary>
    [Collection("Program")]
    public class FormsTests
    {
        /// <summary>
        /// Keys by row; row 0 is empty so that row index r gives y = 186 + 54 * r, e.g. "7" at row
        /// 1, column 0 lands at (46, 240) and "C" at row 4, column 2 at (226, 402); the empty row
        /// never matches a character.
        /// </summary>
        private static readonly string[] KEY_ROWS = { "", "789", "456", "123", ".0C" };
        private readonly ProgramFixture p;

        public FormsTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        /// <summary>A touch (press and lift) at a point of a form, on the UI thread without waiting.</summary>
        private void Tap(Form form, Point pt)
        {
            // Posted, not Run: a touch that opens a modal dialog would keep Invoke from returning
            // until that dialog closed.
            p.Post(() =>
            {
                // First throws if the form holds no UIElementPanelControl.
                Control c = form.Controls.OfType<Resco.UIElements.Controls.UIElementPanelControl>().First();
                foreach (string s in new[] { "OnMouseDown", "OnMouseUp" })
                {
                    // OnMouseDown and OnMouseUp are protected on Control, hence reflection;
                    // calling them in this order at one point makes a single left-button touch.
                    typeof(Control).GetMethod(s, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0) });
                }
            });
            // Gives the UI thread time to handle the touch before the caller's next step.
            p.Pump(200);
        }

        /// <summary>Touches the button of this text id on the newest message box shown; returns the box.</summary>
        private GMessageBox TapMessageButton(string sId)
        {
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<GMessageBox>().Any(f => f.Visible), 5000), "a message box opens");
            // The last visible box in OpenForms is taken as the newest.
            GMessageBox box = p.Run(() => Application.OpenForms.OfType<GMessageBox>().Last(f => f.Visible));
            // ButtonArray is a private field of GMessageBox; the button is matched on the
            // translated text, so First throws unless some button shows exactly that text.
            UIButton button = p.Run(() => ((UIButton[])typeof(GMessageBox).GetField("ButtonArray", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(box)).First(b => b.Text == DInstrument.Translate(sId)));
            // Touches the button's centre, e.g. Location (10, 400) and Size (100, 50) give (60,
            // 425).
            Tap(box, p.Run(() => new Point(button.Location.X + button.Size.Width / 2, button.Location.Y + button.Size.Height / 2)));
            // Returned so the caller can wait for that box to close.
            return box;
        }

        private void TypeAndOk(string sDigits)
        {
            Assert.True(p.WaitFor(() => Program.NumericKeypadNew.Visible, 5000), "the keypad opens");
            foreach (char c in sDigits)
            {
                // A character on no key gives -1, and the indexing below then throws.
                int row = Array.FindIndex(KEY_ROWS, k => k.IndexOf(c) >= 0);
                // For "2": row 3, column 1, so (136, 348).
                Tap(Program.NumericKeypadNew, new Point(46 + 90 * KEY_ROWS[row].IndexOf(c), 186 + 54 * row));
            }
            // The footer OK button.
            Tap(Program.NumericKeypadNew, new Point(170, 458));
        }

        [Fact]
        public void MessageBoxAnswersTheButtonPressed()
        {
            DialogResult result = DialogResult.None;
            // ShowDialog blocks the UI thread's handler until answered, so it is posted.
            p.Post(() => result = GMessageBox.ShowDialog("ID_CONFIRM_DELETE_TASKS", "ID_CONFIRM_DELETE_TASKS", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question));
            TapMessageButton("ID_NO");
            Assert.True(p.WaitFor(() => result != DialogResult.None, 5000), "the message box closes");
            Assert.Equal(DialogResult.No, result);
        }

        [Fact]
        public void NumericKeypadReturnsTheValueTyped()
        {
            double dValue = double.NaN;
            p.Post(() =>
            {
                // Only an OK result sets dValue; any other leaves it NaN.
                if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_TARE"), 1.5, 10.0, -10.0) == DialogResult.OK)
                {
                    dValue = Program.NumericKeypadNew.GetResultDouble();
                }
            });
            // Touches 7, ., 2 and 5, then OK.
            TypeAndOk("7.25");
            Assert.True(p.WaitFor(() => !double.IsNaN(dValue), 5000), "OK returns the value");
            Assert.Equal(7.25, dValue);
        }

        [Fact]
        public void NumericKeypadRefusesAValueOutsideItsLimitsAndRetryTakesAnother()
        {
            double dValue = double.NaN;
            p.Post(() =>
            {
                if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_TARE"), 1.5, 10.0, -10.0) == DialogResult.OK)
                {
                    dValue = Program.NumericKeypadNew.GetResultDouble();
                }
            });
            // The value 25 is refused, so a message box offering Retry opens instead of the keypad
            // closing.
            TypeAndOk("25");
            GMessageBox box = TapMessageButton("ID_RETRY");
            Assert.True(p.WaitFor(() => !box.Visible, 5000), "the message closes");
            // ShowForDoubleWithLimit has not returned yet, so dValue must still be NaN.
            Assert.True(p.Run(() => Program.NumericKeypadNew.Visible), "the keypad stays open");
            Assert.True(double.IsNaN(dValue));
            TypeAndOk("9");
            Assert.True(p.WaitFor(() => !double.IsNaN(dValue), 5000), "OK returns the value");
            // The result must be 9, not 259, so the refused digits must not stay ahead of the new
            // entry.
            Assert.Equal(9, dValue);
        }
    }
}
