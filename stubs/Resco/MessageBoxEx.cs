// Part of the stand-in for the Resco library: Resco.Controls.MessageBox (a modal message dialog).
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.MessageBox
{
    /// <summary>
    /// Shows a modal message dialog (a plain WinForms form) and returns the button pressed.
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>Shows a text and caption with an OK button.</summary>
        public static DialogResult Show(string sText, string sCaption)
        {
            return Show(sText, sCaption, MessageBoxButtons.OK);
        }

        /// <summary>Shows a text and caption with OK, OK/Cancel or Yes/No buttons.</summary>
        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons eButtons)
        {
            DialogResult[] results = eButtons == MessageBoxButtons.YesNo ? new DialogResult[] { DialogResult.Yes, DialogResult.No }
                : eButtons == MessageBoxButtons.OKCancel ? new DialogResult[] { DialogResult.OK, DialogResult.Cancel }
                : new DialogResult[] { DialogResult.OK };
            using (Form form = new Form())
            {
                form.Text = sCaption ?? string.Empty;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(260, 150);
                Label label = new Label();
                label.Text = sText ?? string.Empty;
                label.TextAlign = ContentAlignment.MiddleCenter;
                label.SetBounds(8, 8, 244, 90);
                form.Controls.Add(label);
                int width = (244 - 8 * (results.Length - 1)) / results.Length;
                for (int i = 0; i < results.Length; i++)
                {
                    Button button = new Button();
                    button.Text = results[i].ToString();
                    button.DialogResult = results[i];
                    button.SetBounds(8 + i * (width + 8), 106, width, 34);
                    form.Controls.Add(button);
                    form.CancelButton = button;
                }
                return form.ShowDialog();
            }
        }
    }
}
