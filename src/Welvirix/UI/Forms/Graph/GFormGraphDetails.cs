/*
 * Shows a borderless, topmost black popup that lists the values of several series at one X point
 * of a graph, centred on a given screen position. A caller fills it with addValues and then calls
 * ShowDialog, which keeps the popup up for about five seconds while pumping messages. A mouse
 * press on the form closes it sooner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;

namespace Welvirix.UI.Forms.Graph
{
    public class GFormGraphDetails : Form
    {
        private const int WS_EX_NOANIMATION = 0x04000000;
        private const int GWL_EX_STYLE = -20;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;

        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd,
            int nIndex, int dwNewLong);

        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd,
            int nIndex);

        public GFormGraphDetails()
        {
            InitializeComponent();
            StopAnimation(this);
        }

        /// <summary>
        /// Reads the form's extended window style at index GWL_EX_STYLE, ORs in the
        /// WS_EX_NOANIMATION bit and writes the result back, so every other style bit is kept.
        /// </summary>
        internal static void StopAnimation(Form form)
        {
            int exstyle = GetWindowLong(form.Handle, GWL_EX_STYLE);
            exstyle |= WS_EX_NOANIMATION;
            SetWindowLong(form.Handle, GWL_EX_STYLE, exstyle);
        }

        private void GFormGraphDetails_MouseDown(object sender, MouseEventArgs e)
        {
            this.Close();
        }




        /// <summary>
        /// Adds one header label, then one title/value row per series, each row 30 px below the
        /// previous one (a 20 px label plus 10 px spacing), and then sizes the client area to fit.
        /// theColor and theTitle are indexed by position in theList, so each needs at least as many
        /// entries. Example: two series give row tops of 40 and 70 and a client height of 100.
        /// </summary>
        public void addValues(double timepoint, List<Double> theList, List<Color> theColor, List<string> theTitle, int xPos, int yPos)
        {            
            int lblHeight = 20;
            int spacing = 10;
            int leftPos1 = spacing;
            int leftPos2 = 70;
            int topPos = spacing;
            int itemCount = theList.Count;

            Label lbl0 = new Label();
            lbl0.Text = "X Point: " + timepoint.ToString("0.000");
            lbl0.Size = new System.Drawing.Size(100, lblHeight);
            lbl0.Location = new System.Drawing.Point(leftPos1, topPos);
            this.Controls.Add(lbl0);
            topPos = topPos + lblHeight + spacing;

            for (int i = 0; i < itemCount; i++)
            {
                 Label lbl1 = new Label();
                 Label lbl2 = new Label();
                 // Values use the default double formatting, unlike the header's three decimals.
                 lbl2.Text = theList[i]+"";
                 lbl1.Text = theTitle[i];
                 lbl1.ForeColor = theColor[i];
                 lbl1.Size = new System.Drawing.Size(60, lblHeight);
                 lbl2.Size = new System.Drawing.Size(60, lblHeight);
                 lbl1.Location = new System.Drawing.Point(leftPos1, topPos);
                 lbl2.Location = new System.Drawing.Point(leftPos2, topPos);
                 topPos = topPos + lblHeight + spacing;

                 this.Controls.Add(lbl1);
                 this.Controls.Add(lbl2);
            }
            this.ClientSize = new System.Drawing.Size(140, topPos);

            // Centres the form on (xPos, yPos) using the size set just above.
            this.Location = new System.Drawing.Point(xPos - this.Width/2, yPos - this.Height/2);


        }

        /// <summary>
        /// Blocks the caller for 50 rounds of a 100 ms sleep. It calls Application.DoEvents each
        /// round so the form paints and can receive the closing mouse press, and then closes the
        /// form.
        /// </summary>
        public void ShowDialog()
        {
            this.Show();
            this.BringToFront();
            for (int i = 0; i < 50; i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(379, 486);
            this.ControlBox = false;
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GFormGraphDetails";
            this.Text = "GFormGraphDetails";
            this.TopMost = true;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GFormGraphDetails_MouseDown);
            this.ResumeLayout(false);
        }

    }
}
