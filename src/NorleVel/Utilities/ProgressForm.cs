/*
 * Shows a small fixed progress window with a caption, a percent label and a progress bar. Callers
 * update it through the public control fields. The constructor builds the controls, places the
 * form at a fixed screen point with no control box, and then replaces the background colour.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorleVel.Utilities
{
    /// <summary>
    /// Summary description for ProgressForm.
    /// </summary>
    public class ProgressForm : System.Windows.Forms.Form
    {
        public System.Windows.Forms.ProgressBar ProgressBarStatus;
        public System.Windows.Forms.Label Caption;
        public System.Windows.Forms.Label PercentDone;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is never assigned in InitializeComponent, so it stays null and only the
            // base disposal does any work.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ProgressBarStatus = new System.Windows.Forms.ProgressBar();
            this.Caption = new System.Windows.Forms.Label();
            this.PercentDone = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ProgressBarStatus
            // 
            this.ProgressBarStatus.Location = new System.Drawing.Point(3, 22);
            this.ProgressBarStatus.Name = "ProgressBarStatus";
            this.ProgressBarStatus.Size = new System.Drawing.Size(232, 28);
            // 
            // Caption
            // 
            this.Caption.Location = new System.Drawing.Point(5, 4);
            this.Caption.Name = "Caption";
            this.Caption.Size = new System.Drawing.Size(179, 24);
            this.Caption.Text = "Please wait";
            // 
            // PercentDone
            // 
            this.PercentDone.Location = new System.Drawing.Point(190, 4);
            this.PercentDone.Name = "PercentDone";
            this.PercentDone.Size = new System.Drawing.Size(45, 24);
            this.PercentDone.Text = "100%";
            this.PercentDone.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 63);
            this.ControlBox = false;
            this.Controls.Add(this.ProgressBarStatus);
            this.Controls.Add(this.PercentDone);
            this.Controls.Add(this.Caption);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(16, 196);
            this.Name = "ProgressForm";
            this.Text = "Progress";
            this.ResumeLayout(false);
        }
        #endregion
   
        /// <summary>
        /// Constructor
        /// </summary>
        public ProgressForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This is set after InitializeComponent, so it replaces whatever background the
            // designer code left in place.
            this.BackColor = Colours.MESSAGE_BOX_BODY_BACKCOLOR ;

        }


    }
}
