namespace Welvirix.UI.Panels
{
    using System;
    using Resco.UIElements;
    using Welvirix.UI.Forms;

    using System.Windows.Forms;

    using System.Drawing;


    /// <summary>
    /// A row item with a caption on the left and a value caption that a timer can poll. An LED
    /// marks the WARNING button state.
    /// </summary>
    public class GPanelMenuItemList : GPanelMenuItem
    {
        /// <summary>
        /// Label showing the GetValue string value.
        /// </summary>
        public UILabel ValueCaption;
        protected UIImage imageLED;
        public GetDelegate UpdateFunction;

        /// <summary>
        /// Use this delegate to query the gui constructor on a polling basis to dynamically update any menu item status 
        /// based on a button press.  This will enable or disable a Gui menu items touch event.
        /// </summary>
        StatusDelegate statusFunc;
        

        /// <summary>
        /// Use this function to upda te the badge state on an button painter at triggered intervals
        /// </summary>
        ButtonStateDelegate buttonStateFunc;

        /// <summary>
        /// After touch (and SetValue thereafter) timer query GetValue
        /// string at these millisecond intervals
        /// </summary>
        private System.Windows.Forms.Timer UpdateTimer;

        


        /// <summary>
        ///  Stops the value updates once the item is cleaned up.
        /// </summary>
        private bool bStopTimer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentMenu"></param>
        public GPanelMenuItemList(GFormMenu parentMenu)
            : base(parentMenu)
        {

            this.InitializeComponent();
            bStopTimer = false;
            UpdateTimer = new Timer();
            // 400 ms is only a default. setMenuItem overwrites the interval and is the only place
            // that enables the timer.
            UpdateTimer.Interval = 400;
            UpdateTimer.Enabled = false;
            this.UpdateTimer.Tick +=
                new System.EventHandler(this.UpdateTimer_Tick);
            // This runs while buttonStateFunc is still null, so the LED is left untouched here.
            refreshBackground();
        }

        /// <summary>
        /// Clean_up depending on view state.
        /// Also inherited from base class in view container.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            // Set before the timer is torn down, so a tick that is already queued does nothing.
            // The handler is removed with a new delegate instance, which still matches because
            // delegates compare by target and method. UpdateTimer is null afterwards, so
            // setMenuItem must not be called after CleanUp.
            bStopTimer = true;
            if (this.UpdateTimer != null)
            {
                this.UpdateTimer.Tick -=
                    new System.EventHandler(this.UpdateTimer_Tick);
                this.UpdateTimer.Enabled = false;
                this.UpdateTimer.Dispose();
                this.UpdateTimer = null;
            }

            
            
        }

        public override void refreshBackground()
        {

            base.refreshBackground();
            this.SuspendLayout();
            ValueCaption.ForeColor = NorleVel.Colours.COLOR_DATE;

            if (this.buttonStateFunc != null)
            {
                E_MENU_BUTTON_STATE state = this.buttonStateFunc();

                if (state == E_MENU_BUTTON_STATE.WARNING)
                {
                    this.imageLED.Image = NorleVel.GridIcons.GetRedLED();
                }
                else
                {
                    this.imageLED.Image = null;
                }
            }
            
            this.ValueCaption.ForeColor = NorleVel.Colours.COLOR_DATE;
            this.BackColor = NorleVel.Colours.COLOR_BUTTON;
            this.ResumeLayout();
        }

        public void refreshLanguage()
        {
            this.resetLanguage();
        }

        public override void resetLanguage()
        {
            this.Caption.Font        = NorleVel.Fonts.getInstance().aa20Bold;
            this.ValueCaption.Font   = NorleVel.Fonts.getInstance().aa22Bold;
        }
        /// <summary>
        /// Negotiate Value String Function and UpdateTimer state.
        /// </summary>
        /// <param name="sender">UpdateTimer (unused)</param>
        /// <param name="e">just null (unused)</param>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // A Windows Forms timer ticks on the UI thread, so the label can be written directly.
            if( !bStopTimer && UpdateFunction != null )
            {   ValueCaption.Text = UpdateFunction();
            }
        }

        /// <summary>
        /// Define this menu item.  Labeled, colored, on Touch how to 
        /// Set, what the On-going Get is, what the Hold target is,
        /// and this items time-out menu.
        /// </summary>
        /// <param name="strLabel">new label string</param>
        /// <param name="imageMain">image to be shown</param>
        /// <param name="tfunction">SetValue negotiating function</param>
        /// <param name="gfunction">GetValue for on-going query function</param>
        /// <param name="TimerInterval">if not positive the UpdateFunction is not polled</param>
        /// <param name="hfunction">Touch and Hold to what function</param>
        /// <param name="nextmenu">what default item to show when idling</param>
        public void setMenuItem(string strLabel, System.Drawing.Image imageMain,
                                   SetDelegate tfunction, 
                                   GetDelegate gfunction, int TimerInterval, 
                                   HoldDelegate hfunction, E_MENU_ID nextmenu,
                                   StatusDelegate statusDel, ButtonStateDelegate buttonStateDel)
        {
            // strLabel must not be null. When an image is given, the caption moves from x=6 to
            // x=40 and narrows from 226 to 185. This leaves room for the 28x28 element at x=6,
            // which ends at 34.
            this.Caption.Text = strLabel.ToUpper();
            this.q.Image = imageMain;
            if (imageMain != null)
            {
                this.Caption.Layout = new Resco.UIElements.ElementLayout(
                    HAlignment.Left, 
                    VAlignment.Top, 
                    40, 
                    7, 
                    0, 0,
                    185, 22);
                this.q.Layout = new Resco.UIElements.ElementLayout(
                    HAlignment.Left,
                    VAlignment.Top,
                    6,
                    4,
                    0, 0,
                    28, 28);
                this.q.ImageSizeMode = ImageSizeMode.ScaledToFit;
            }

            this.UpdateFunction      = gfunction;
            this.HoldFunction        = hfunction;
            this.TouchFunction       = tfunction;
            this.buttonStateFunc     = buttonStateDel;
            this.statusFunc          = statusDel;
            this.NextMenu            = nextmenu;

            // This is evaluated before the value is shown, so the clickable state is in place
            // before the first paint.
            if (this.statusFunc != null)
            {
                //Set the button state to whatever is dictated by the status function before painting the screen
                isClickable = statusFunc();
            }

            if (this.buttonStateFunc != null)
            {
                E_MENU_BUTTON_STATE state = this.buttonStateFunc();

                if (state == E_MENU_BUTTON_STATE.WARNING)
                {
                    this.imageLED.Image = NorleVel.GridIcons.GetRedLED();
                }
                else
                {
                    this.imageLED.Image = null;
                }
            }

            this.ValueCaption.ForeColor = NorleVel.Colours.COLOR_DATE;

            // The value is read once here so it shows before the first tick. A null gfunction
            // clears the text.
            if (gfunction != null)
            {
                this.ValueCaption.Text = gfunction();
            }
            else
            {
                this.ValueCaption.Text = null;
            }

            // Polling needs both a positive interval and a get function; otherwise any earlier
            // polling stops. Example: 1000 polls once a second, and 0 turns polling off.
            if(TimerInterval > 0 && gfunction != null)
            {
                UpdateTimer.Interval = TimerInterval;
                UpdateTimer.Enabled = true; 
            }
            else
            {
                UpdateTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Re-evaluates clickability, the LED and the value text for the current screen. Unlike
        /// setMenuItem, it leaves the timer as it is.
        /// </summary>
        public override void setValue()
        {
            //If we handling setValue on a new screen we need to update the isClickable variable
            if (statusFunc != null)
            {
                //Set the button state to whatever is dictated by the status function
                isClickable = statusFunc();
            }

            if (this.buttonStateFunc != null)
            {
                E_MENU_BUTTON_STATE state = this.buttonStateFunc();

                if (state == E_MENU_BUTTON_STATE.WARNING)
                {
                    this.imageLED.Image = NorleVel.GridIcons.GetRedLED();
                }
                else
                {
                    this.imageLED.Image = null;
                }
                this.ValueCaption.ForeColor = NorleVel.Colours.COLOR_DATE;
            }


            if (UpdateFunction != null)
            {
                ValueCaption.Text = UpdateFunction();
            }
            else
            {
                ValueCaption.Text = null;
            }
        }

        /// <summary>
        /// Defines the layout of the Panel Menu Item.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageLED = new Resco.UIElements.UIImage();
            
            this.imageLED.Layout = new Resco.UIElements.ElementLayout(
                Resco.UIElements.HAlignment.Right, 
                Resco.UIElements.VAlignment.Top, 
                0, 
                6, 
                0, 0, 
                19, 19);
            this.imageLED.Name = "imageLED";
            this.imageLED.TabIndex = 2;

            this.q           = new Resco.UIElements.UIImage();
            this.imageArrow  = new Resco.UIElements.UIImage();
            this.ValueCaption = new UILabel();

            this.SuspendLayout();

            
            this.imageArrow.Layout = new Resco.UIElements.ElementLayout(
                Resco.UIElements.HAlignment.Right, 
                Resco.UIElements.VAlignment.Middle, 
                0, 0, 
                9, 0, 
                18, 18);

            this.Caption.AutoSize = false;
            this.Caption.Font = NorleVel.Fonts.getInstance().aa20Bold;
            this.Caption.Layout = new Resco.UIElements.ElementLayout(
                Resco.UIElements.HAlignment.Left, 
                Resco.UIElements.VAlignment.Top,
                6,  
                7, 
                0, 0,
                226, 22);
            this.Caption.Name = "Caption";
            this.Caption.Text = "Caption";
            this.Caption.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;

            
            this.q.Layout = new Resco.UIElements.ElementLayout(
                Resco.UIElements.HAlignment.Left, 
                Resco.UIElements.VAlignment.Top,  
                7, 
                8,
                0, 0,
                28, 28);
            
            this.q.Name = "imageMain";
            this.q.TabIndex = 1;

            
            this.ValueCaption.AutoSize = false;
            this.ValueCaption.Font = NorleVel.Fonts.getInstance().aa22Bold;
            this.ValueCaption.Layout = new Resco.UIElements.ElementLayout(
                Resco.UIElements.HAlignment.Left, 
                Resco.UIElements.VAlignment.Bottom, 
                0, 
                7,
                0, 
                6,
                255, 
                22);
            
            this.ValueCaption.Name = "ValueCaption";
            this.ValueCaption.Text = "uiLabel1";
            this.ValueCaption.TextAlignment = Resco.Drawing.Alignment.MiddleRight;

            // 
            // GPanelMenuItem
            // 
            this.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.InactiveCaption;
            
            this.Children.Add(this.Caption);
            this.Children.Add(this.q);
            this.Children.Add(this.imageLED);
            this.Children.Add(this.ValueCaption);
            
            this.Size = new System.Drawing.Size(228, 180);
            this.ResumeLayout();
        }

    }
}
