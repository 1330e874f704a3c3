namespace NorleVel
{
    partial class DocChannelWindow
    {
        public Welvirix.Controls.ChannelWindowButton ButtonUp;
        public Welvirix.Controls.ChannelWindowButton ButtonDown;
        private Welvirix.Controls.GUIImage InputDirectionIcon;
        private Welvirix.Controls.GUIImage OutputDirectionIcon;
        private Welvirix.Controls.GUIImage InputChannelIcon;
        private Welvirix.Controls.GUIImage OutputChannelIcon;
        private Welvirix.Controls.GUIImage DocDivider;
        private Welvirix.Controls.GUIImage DocDividerGoTo;
        private Welvirix.Controls.GUILabel InputFunctionBox;
        private Welvirix.Controls.GUILabel OutputFunctionBox;
        private Welvirix.Controls.GUILabel OutputUnitsBox;
        private Welvirix.Controls.GUILabel InputUnitsBox;
        private Welvirix.UI.Panels.GPanelDocErrorIndicator gRefErrorIndicatorPanel;
        private Welvirix.UI.Panels.GPanelDocErrorIndicator gAnalysisErrorIndicatorPanel;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonUp = new Welvirix.Controls.ChannelWindowButton();
            this.ButtonDown = new Welvirix.Controls.ChannelWindowButton();
            this.InputDirectionIcon = new Welvirix.Controls.GUIImage();
            this.OutputDirectionIcon = new Welvirix.Controls.GUIImage();
            this.InputChannelIcon = new Welvirix.Controls.GUIImage();
            this.OutputChannelIcon = new Welvirix.Controls.GUIImage();
            this.InputFunctionBox = new Welvirix.Controls.GUILabel();
            this.OutputFunctionBox = new Welvirix.Controls.GUILabel();
            this.OutputUnitsBox = new Welvirix.Controls.GUILabel();
            this.InputUnitsBox = new Welvirix.Controls.GUILabel();
            this.gRefErrorIndicatorPanel = new Welvirix.UI.Panels.GPanelDocErrorIndicator();
            this.gAnalysisErrorIndicatorPanel = new Welvirix.UI.Panels.GPanelDocErrorIndicator();
            this.DocDivider = new Welvirix.Controls.GUIImage();
            this.DocDividerGoTo = new Welvirix.Controls.GUIImage();
            // 
            // ButtonUp
            // 
            this.ButtonUp.Location = new System.Drawing.Point(0, 0);
            this.ButtonUp.HoldFunction = null;
            this.ButtonUp.TouchFunction = null;
            this.ButtonUp.Visible = false;
            // 
            // ButtonDown
            // 
            this.ButtonDown.Location = new System.Drawing.Point(0, 0);
            this.ButtonDown.HoldFunction = null;
            this.ButtonDown.TouchFunction = null;
            this.ButtonDown.Visible = false;
            // 
            // InputDirectionIcon
            // 
            this.InputDirectionIcon.Location = new System.Drawing.Point(0, 0);
            this.InputDirectionIcon.Name = "InputDirectionIcon";
            this.InputDirectionIcon.Size = new System.Drawing.Size(32, 24);
            this.InputDirectionIcon.Visible = false;
            // 
            // OutputDirectionIcon
            // 
            this.OutputDirectionIcon.Location = new System.Drawing.Point(0, 0);
            this.OutputDirectionIcon.Name = "OutputDirectionIcon";
            this.OutputDirectionIcon.Size = new System.Drawing.Size(32, 24);
            this.OutputDirectionIcon.Visible = false;
            // 
            // InputChannelIcon
            // 
            this.InputChannelIcon.Location = new System.Drawing.Point(0, 0);
            this.InputChannelIcon.Name = "InputChannelIcon";
            this.InputChannelIcon.Size = new System.Drawing.Size(32, 24);
            this.InputChannelIcon.Visible = false;
            // 
            // OutputChannelIcon
            // 
            this.OutputChannelIcon.Location = new System.Drawing.Point(0, 0);
            this.OutputChannelIcon.Name = "OutputChannelIcon";
            this.OutputChannelIcon.Size = new System.Drawing.Size(32, 24);
            this.OutputChannelIcon.Visible = false;
            // 
            // InputFunctionBox
            // 
            this.InputFunctionBox.Location = new System.Drawing.Point(0, 0);
            this.InputFunctionBox.Name = "InputFunctionBox";
            this.InputFunctionBox.Size = new System.Drawing.Size(135, 16);
            this.InputFunctionBox.TabIndex = 32;
            this.InputFunctionBox.Text = "-1.999999";
            this.InputFunctionBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, System.Drawing.FontStyle.Bold);
            this.InputFunctionBox.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            this.InputFunctionBox.Visible = false;
            // 
            // OutputFunctionBox
            // 
            this.OutputFunctionBox.Location = new System.Drawing.Point(0, 0);
            this.OutputFunctionBox.Name = "OutputFunctionBox";
            this.OutputFunctionBox.Size = new System.Drawing.Size(135, 16);
            this.OutputFunctionBox.TabIndex = 32;
            this.OutputFunctionBox.Text = "-1.999999";
            this.OutputFunctionBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, System.Drawing.FontStyle.Bold);
            this.OutputFunctionBox.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            this.OutputFunctionBox.Visible = false;
            // 
            // OutputUnitsBox
            // 
            this.OutputUnitsBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, System.Drawing.FontStyle.Bold);
            this.OutputUnitsBox.Location = new System.Drawing.Point(101, 115);
            this.OutputUnitsBox.Name = "OutputUnitsBox";
            this.OutputUnitsBox.Size = new System.Drawing.Size(112, 24);
            this.OutputUnitsBox.TabIndex = 5;
            this.OutputUnitsBox.Text = "mbar";
            this.OutputUnitsBox.TextAlignment = Resco.Drawing.Alignment.BottomCenter;
            this.OutputUnitsBox.Visible = false;
            // 
            // InputUnitsBox
            // 
            this.InputUnitsBox.Font = new System.Drawing.Font("Arial Unicode MS", 14F, System.Drawing.FontStyle.Bold);
            this.InputUnitsBox.Location = new System.Drawing.Point(101, 115);
            this.InputUnitsBox.Name = "InputUnitsBox";
            this.InputUnitsBox.Size = new System.Drawing.Size(112, 24);
            this.InputUnitsBox.TabIndex = 5;
            this.InputUnitsBox.Text = "mbar";
            this.InputUnitsBox.TextAlignment = Resco.Drawing.Alignment.BottomCenter;
            this.InputUnitsBox.Visible = false;
            // 
            // gRefErrorIndicatorPanel
            // 
            this.gRefErrorIndicatorPanel.Name = "gRefErrorIndicatorPanel";
            this.gRefErrorIndicatorPanel.Text = "mbar";
            this.gRefErrorIndicatorPanel.TextAlignment = Resco.Drawing.Alignment.DistributedText;
            this.gRefErrorIndicatorPanel.CalErrorMeterVisible = false;
            // 
            // gAnalysisErrorIndicatorPanel
            // 
            this.gAnalysisErrorIndicatorPanel.Name = "gAnalysisErrorIndicatorPanel";
            this.gAnalysisErrorIndicatorPanel.Text = "mbar";
            this.gAnalysisErrorIndicatorPanel.TextAlignment = Resco.Drawing.Alignment.DistributedText;
            this.gAnalysisErrorIndicatorPanel.CalErrorMeterVisible = false;
            // 
            // DocDivider
            // 
            this.DocDivider.Name = "DocDivider";
            this.DocDivider.Size = new System.Drawing.Size(468, 2);
            // 
            // DocDividerGoTo
            // 
            this.DocDividerGoTo.Name = "DocDividerGoTo";
            this.DocDividerGoTo.Size = new System.Drawing.Size(468, 2);
            // 
            // DocChannelWindow
            // 
            this.Children.Add(this.ButtonDown);
            this.Children.Add(this.ButtonUp);
            this.Children.Add(this.InputDirectionIcon);
            this.Children.Add(this.OutputDirectionIcon);
            this.Children.Add(this.InputFunctionBox);
            this.Children.Add(this.OutputFunctionBox);
            this.Children.Add(this.InputChannelIcon);
            this.Children.Add(this.OutputChannelIcon);
            this.Children.Add(this.OutputUnitsBox);
            this.Children.Add(this.InputUnitsBox);
            this.Children.Add(this.gRefErrorIndicatorPanel);
            this.Children.Add(this.gAnalysisErrorIndicatorPanel);
            this.Children.Add(this.DocDivider);
            this.Children.Add(this.DocDividerGoTo);
            this.ResumeLayout();

        }

        #endregion
        

    }
}
