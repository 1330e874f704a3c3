/*
 * Shows a menu item whose value is chosen from a row of segmented buttons in place of the value
 * label. SetMenuItemSegmentedButton stores the set, get and array delegates, builds one bar item
 * per label and checks the one that matches the current value. A click on the buttons passes the
 * text of the checked item to the set delegate, and setValue relabels the existing items from the
 * array delegate. InitializeComponent hides the inherited value label and clears isClickable,
 * which the inherited click handler checks before raising Touch.
 */
namespace Welvirix.UI.Panels
{
    using Resco.UIElements;
    using Welvirix.UI.Forms;
    using NorleVel.Utilities;

    // ===========================================================================

    /// <summary>
    /// models valued menu item as a segmented button,
    /// either on or off.
    /// </summary>
    public class GPanelMenuItemSegmentedButtons : GPanelMenuItemList
    {
        private UISegmentedButtons uiSegmentedButtons;
        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegate GetArrayDelegate;


        /// <summary>
        /// Sets the function providing the option labels.
        /// </summary>
        /// <param name="ofunction">gets the array of options</param>
        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            this.GetArrayDelegate = ofunction;
        }
 
        /// <summary>
        /// Basic constructor for new Viewer Menu Item.
        /// </summary>
        /// <param name="parentMenu">common window container</param>
        public GPanelMenuItemSegmentedButtons(GFormMenu parentMenu)
            : base(parentMenu)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Get current state for segmented buttons from the instrument
        /// </summary>
        public override void setValue()
        {
            // Items are relabeled by position, so item n gets statusArray[n]; the array is
            // expected to list labels in the same order and number as the items built in
            // SetMenuItemSegmentedButton.
            string[] statusArray = GetArrayDelegate();
            int counter = 0; ;
            foreach (UIBarItem item in uiSegmentedButtons.Items)
            {
                item.Text = statusArray[counter++];
            }
        }

        /// <summary>
        /// Sets the value upon screen activation for current setting
        /// </summary>
        /// <param name="sfunction">sets the value</param>
        /// <param name="gfunction">gets the value</param>
        /// <param name="afunction">get the array (static)</param>
        public void SetMenuItemSegmentedButton(SetStringDelegate sfunction,
            GetDelegate gfunction, GetStringArrayDelegate afunction)
        {
            this.GetValueDelegate = gfunction;
            this.SetValueDelegate = sfunction;
            this.GetArrayDelegate = afunction;

            // Labels and the current value are read once at setup. An item is checked only on an
            // exact text match: labels {"ON","OFF"} with value "OFF" checks the second item only.
            string[] labelArray = afunction();
            string valueStr = gfunction();

            if (this.GetValueDelegate != null)
            {
                UIBarItem individualBar;
                foreach (string item in labelArray)
                {
                    // Items are appended to the existing collection, so each call adds a full new
                    // set of buttons after any already present.
                    individualBar = new UIBarItem();
                    individualBar.Text = item;
                    uiSegmentedButtons.Items.Add(individualBar);
                    if (item == valueStr)
                    {
                        individualBar.Check = true;
                    }
                    else
                    {
                        individualBar.Check = false;
                    }
                }
            }
        }

        public void setValue(int value)
        {
            if (this.SetValueDelegate != null)
            {
            }
        }


        /// <summary>
        /// Besides the two inherited labels, the segmented buttons also get their font reset here.
        /// </summary>
        public override void resetLanguage()
        {
            this.Caption.Font = NorleVel.Fonts.getInstance().aa20Bold;
            this.ValueCaption.Font = NorleVel.Fonts.getInstance().aa22Bold;
            this.uiSegmentedButtons.Font =
                NorleVel.Fonts.getInstance().aa22Bold;
        }


        /// <summary>
        /// Define the segmented button
        /// nits appearance and behavior.
        /// </summary>
        private void InitializeComponent()
        {
            this.uiSegmentedButtons = new Resco.UIElements.UISegmentedButtons();
            
            this.SuspendLayout();
            // 
            // uiSegmentedButtons
            // 
            this.uiSegmentedButtons.Font =
                NorleVel.Fonts.getInstance().aa22Bold;

            this.uiSegmentedButtons.BackColor = NorleVel.Colours.COLOR_BUTTON;
            this.uiSegmentedButtons.ItemTemplate.PressedBackground.BackColor = NorleVel.Colours.COLOR_BUTTON_PRESSED;
            this.uiSegmentedButtons.ItemTemplate.PressedText.ForeColor = System.Drawing.Color.White;
            
            this.uiSegmentedButtons.Layout =
                new Resco.UIElements.ElementLayout(
                    Resco.UIElements.HAlignment.Left,
                    Resco.UIElements.VAlignment.Bottom,
                    6, 0, 0, 6, 251, 36);
            
            this.uiSegmentedButtons.Name = "uiSegmentedButtons1";
            this.uiSegmentedButtons.RoundedCornerRadius = 0;
            this.uiSegmentedButtons.BorderThickness = 2;
            this.uiSegmentedButtons.BorderColor     = NorleVel.Colours.COLOR_DATE;
            this.uiSegmentedButtons.FocusedBackground.BorderColor     = NorleVel.Colours.COLOR_DATE;
            this.uiSegmentedButtons.DisabledBackground.BorderColor    = NorleVel.Colours.COLOR_DATE;
            this.uiSegmentedButtons.Click += new UIMouseEventHandler(uiSegmentedButtons_Click);

            this.ValueCaption.Visible = false;
            this.Children.Add(this.uiSegmentedButtons);
            this.isClickable = false;
            this.ResumeLayout();
        }



        private void uiSegmentedButtons_Click(object sender, 
            UIMouseEventArgs e)
        {
            UISegmentedButtons segB = (UISegmentedButtons)sender;
            string setString = "";
            // Each checked item overwrites setString, so the last checked one wins; if none is
            // checked, the empty string is passed to the set delegate.
            foreach (UIBarItem item in segB.Items)
            {
                if (item.Check)
                {
                    setString = item.Text;
                }
            }
            this.SetValueDelegate(setString);
        }
 
    }

    // ===========================================================================

}
