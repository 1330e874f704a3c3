namespace Welvirix.UI.Panels
{
    using System;
    using Resco.UIElements;
    using System.Windows.Forms;
    using System.Drawing;

    using Welvirix.UI.Forms;
    using Welvirix.UI.Interfaces;


    /// <summary>
    /// A menu tile that adds itself to its parent menu's background list. A click hands NextMenu
    /// and TouchFunction to the Touch subscribers.
    /// </summary>
    public class GPanelMenuItem : GUIUserPanel, Welvirix.UI.Interfaces.IBackgroundHandler
    {
        public string captionID;
        public GFormMenu parentMenu;
        private int index;
        
        public UILabel Caption;
        protected UIImage imageArrow;
        protected UIImage q;

        public delegate void MenuItemTouchEvent(object sender, MenuItemEventArgs e);

        /// <summary>
        /// Use this variable to disable the ability to click on a Gui item and trigger an event.
        /// This will disable the items based on an hardware generic error for example.
        /// </summary>
        protected bool isClickable = true;
 
        protected SetDelegate TouchFunction;
 
        protected HoldDelegate HoldFunction;

        event MenuItemTouchEvent t;

        public event MenuItemTouchEvent Touch 
        { 
            add { t += value; } 
            remove { t -= value; }
        }

        //=============================================
        // Control Variable Functions
        //=============================================
        protected override void ShowPressed()
        {
            // A non-clickable item never shows the pressed colour. ShowUnpressed always resets, so
            // no state leaves it highlighted.
            if ( isClickable )
            {
                this.BackColor  = NorleVel.Colours.COLOR_BUTTON_PRESSED;
            }
        }
        protected override void ShowUnpressed()
        {
            this.BackColor = NorleVel.Colours.COLOR_BUTTON;
        }

        public int getIndex()
        {
            return index;
        }

        public void setIndex(int ind)
        {
            index = ind;
        }

        public E_MENU_ID NextMenu;

        public virtual void setCaption(string captionID)
        {
            this.captionID = captionID;
            // The shown text is the upper-cased lookup result, while captionID keeps the key for
            // later lookups.
            Caption.Text = DInstrument.GetLanguageString(captionID).ToUpper();
        }
        public virtual void setValue()
        {
        }

        //=============================================
        // Constructor
        //=============================================

        public GPanelMenuItem(GFormMenu parentMenu)
        {
            this.parentMenu = parentMenu;
            this.InitializeComponent();
            // With a null parentMenu the item is not added to any background list.
            addToList();
            // The count rises here and falls only in the finalizer, so it includes items not yet
            // collected.
            NorleVel.Program.ObjectCount++;
        }

        ~GPanelMenuItem()
        {
            NorleVel.Program.ObjectCount--;
        }

        public void addToList()
        {
            if (this.parentMenu != null)
            {
                this.parentMenu.formBackgroundList.Add(this);
            }
        }

        public virtual void CleanUp()
        {
        }

        public virtual void refreshBackground()
        {
            this.SuspendLayout();
            this.Caption.ForeColor  = NorleVel.Colours.COLOR_TIME;
            this.BackColor          = NorleVel.Colours.COLOR_BUTTON;
            this.ResumeLayout();

        }

        public virtual void refreshLanguage()
        {
        }

        public virtual void resetLanguage()
        {
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Caption = new Resco.UIElements.UILabel();
            Caption.AutoEllipsis = false;
            this.SuspendLayout();
            // 
            // GPanelMenuItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Size = new System.Drawing.Size(123, 114);
            this.Caption.WordWrap = true;
            this.IsFocusable = true;
            this.MouseDown += new UIMouseEventHandler(GPanelMenuItem_MouseDown);
            this.LostFocus += new EventHandler(GPanelMenuItem_LostFocus);
            this.Click += new UIMouseEventHandler(GPanelMenuItem_Click);
            this.MouseUp += new UIMouseEventHandler(GPanelMenuItem_MouseUp);
            this.ResumeLayout();
        }

        #endregion

        private void GPanelMenuItem_MouseDown(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
        }

        private void GPanelMenuItem_MouseUp(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
        }

        /// <summary>
        /// This handler is nessecary to force the state of the button back to unpressed
        ///  if the user happens to be touching the outer rimm of the button and triggers
        ///  the mouse click and the lost focus event 
        /// </summary>
        private void GPanelMenuItem_LostFocus(object sender, EventArgs e)
        {
            // The timer is stopped before the colour reset so a pending tick cannot call
            // ShowPressed after it.
            TouchTimer.Enabled = false;
            this.BackColor          = NorleVel.Colours.COLOR_BUTTON;
        }

        public virtual void GPanelMenuItem_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            // This is set before the isClickable check, so even disabled items update it. The
            // sender must be a GPanelMenuItem or the cast throws.
            NorleVel.Program.selectedCaption = ((GPanelMenuItem)sender).Caption.Text;

            //EXECUTE THE MENU ITEMS FUNCTION
            if (isClickable) 
            {
                //If we click on this menu item trigger the touch event and pass in the sender objet..
                MenuItemEventArgs args = new MenuItemEventArgs();
                args.NextMenu = NextMenu;
                args.Function = TouchFunction;
                // setValue runs only when a subscriber exists, and after the handlers, so it sees
                // what they changed.
                if (t != null)
                {
                    t(sender, args);
                    setValue();
                }
            }
        }
    }
}
