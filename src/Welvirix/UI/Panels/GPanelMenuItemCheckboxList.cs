/*
 * Shows a menu row with a tick box on the right. The box's state is read from and written to
 * delegates that the caller supplies. SetMenuItemCheckbox or setValue pulls the current state
 * through GetStateFunction and paints the tick to match. A tap on the box, or on the larger
 * transparent panel around it, flips checkState, repaints the box and pushes the new value through
 * SetStateFunction. The initialised flag guards InitializeComponent, so refreshBackground and the
 * constructor can both call it while the controls are built only once.
 */
using NorleVel;
using Welvirix.UI.Forms;
using System;
using Resco.UIElements;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemCheckboxList : GPanelMenuItemList
    {
        /// <summary>
        /// Set by the first run of InitializeComponent. It lets refreshBackground build the
        /// controls if it runs before the constructor body, and stops them being built a second
        /// time.
        /// </summary>
        private bool initialised = false;
        Resco.UIElements.UIImage checkImg;
        public StateDelegate GetStateFunction;
        private System.Windows.Forms.ImageList imageList1;
        public SetBoolDelegate SetStateFunction;

        Resco.UIElements.UIPanel checkPanel;
        Resco.UIElements.UIPanel checkPanel1;
        Resco.UIElements.UIButton checkButton;

        /// <summary>
        /// Local copy of the tick state. It is sent out through SetStateFunction only when the user
        /// toggles it.
        /// </summary>
        bool checkState = false;

        public override void refreshBackground()
        {
            if (!initialised)
            {
                InitializeComponent();
            }

            base.refreshBackground();
            this.SuspendLayout();

            // 
            // checkPanel
            // 
            this.checkPanel.BackColor = NorleVel.Colours.COLOR_TRANS;
            this.checkPanel.BorderColor = NorleVel.Colours.COLOR_CHECKBOX;

            this.ResumeLayout();
        }

        public GPanelMenuItemCheckboxList(GFormMenu parentMenu)
            : base(parentMenu)
        {
            InitializeComponent();
            checkPanel.Click += new Resco.UIElements.UIMouseEventHandler(checkPanel_Click);
            checkPanel1.Click += new Resco.UIElements.UIMouseEventHandler(checkPanel1_Click);
        }

        void checkPanel1_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            // checkPanel1 is the 45 by 60 hit area that holds the 28 by 28 box, so a tap on either
            // one toggles the same state.
            this.checkPanel_Click(sender, e);
        }

        void checkPanel_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            checkState = !checkState;
            if (checkState)
            {
                checkPanel.BackgroundImage = NorleVel.ButtonIcons.GetTick();
            }
            else
            {
                checkPanel.BackgroundImage = null;
            }
            if (SetStateFunction != null)
            {
                SetStateFunction(checkState);
            }

        }


        private void Checkbox_CheckedChanged(object sender, EventArgs e)
        {
            Resco.UIElements.UICheckBox cb = (sender as Resco.UIElements.UICheckBox);
            if (cb != null)
            {
                //check for null so this can be used in off-device test
                if (SetStateFunction != null) SetStateFunction(cb.Checked);
            }
        }

        public override void setValue()
        {
            base.setValue();
            if (GetStateFunction != null)
            {
                // Reading the state here does not call SetStateFunction, so refreshing the row
                // never echoes the value back.
                checkState = GetStateFunction();
                if (checkState)
                {
                    checkPanel.BackgroundImage = NorleVel.ButtonIcons.GetTick();
                }
                else
                {
                    checkPanel.BackgroundImage = null;
                }
            }
        }

        public void SetMenuItemCheckbox(StateDelegate gfunction, SetBoolDelegate sfunction)
        {
            GetStateFunction = gfunction;
            SetStateFunction = sfunction;
            if (gfunction != null)
            {
                checkState = gfunction();
                if (checkState)
                {
                    checkPanel.BackgroundImage = NorleVel.ButtonIcons.GetTick();
                }
                else
                {
                    checkPanel.BackgroundImage = null;
                }
            }
        }

        private void InitializeComponent()
        {
            if (initialised)
            {
                return;
            }
            initialised = true;
            this.checkImg = new Resco.UIElements.UIImage();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.checkPanel = new Resco.UIElements.UIPanel();
            this.checkPanel1 = new Resco.UIElements.UIPanel();
            this.checkButton = new Resco.UIElements.UIButton();

            this.SuspendLayout();

            this.checkPanel1.BackColor = NorleVel.Colours.COLOR_TRANS;
            this.checkPanel1.BorderThickness = 0;
            this.checkPanel1.Layout = new ElementLayout(HAlignment.Right, VAlignment.Top, 0, 0, 0, 0, 45, 60);
            this.checkPanel1.BringToFront();

            // 
            // checkPanel
            // 
            this.checkPanel.BackColor = NorleVel.Colours.COLOR_TRANS;
            this.checkPanel.BackgroundImageLayout = Resco.UIElements.ImageLayout.Center;
            this.checkPanel.BorderThickness = 2;
            this.checkPanel.Layout = new ElementLayout(HAlignment.Right, VAlignment.Top, 0, 8, 6, 0, 28, 28);
            this.checkPanel.Name = "checkPanel"; 
            this.checkPanel.Padding = new Resco.UIElements.Thickness(2);
            this.checkPanel.RoundedCornerRadius = 3;

            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(28, 28);
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(NorleVel.ButtonIcons.GetTick());

            this.Caption.Text = "";
            // 
            // GPanelMenuItemCheckboxList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;

            checkPanel1.Children.Add(this.checkPanel);

            this.Children.Add(this.checkPanel1);

            this.Size = new System.Drawing.Size(355, 112);
            this.ResumeLayout();
        }
    }
}
