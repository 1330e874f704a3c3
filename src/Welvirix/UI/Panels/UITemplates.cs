/*
 * A menu list item whose value text is coloured by theme and by result. setMenuItem or
 * setOptionViewMenuItem supply the getter that setValue calls. setValue first sets the caption
 * colour from the instrument theme and overrides it for three result keys. It then shows the
 * translated reply, or clears the text when no getter is set.
 */
#region Using Directives

using System.Drawing;
using Welvirix.UI.Forms;
using Resco.Controls.OutlookControls;

#endregion // Using Directives

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemListColour : GPanelMenuItemList
    {
        public SetDelegate SetValueDelegate; // legacy
        public GetDelegate GetValueDelegate; // legacy
        public GetStringArrayDelegate GetArrayDelegate; // legacy

        /// <summary>
        /// Only UpdateFunction is set here; setMenuItem also sets TouchFunction.
        /// </summary>
        public void setOptionViewMenuItem(GetDelegate ofunction)
        {
            UpdateFunction = ofunction;
        }

        public GPanelMenuItemListColour(GFormMenu parentMenu)
            : base(parentMenu)
        {
            // See designer init
            InitializeComponent();
        }

        public override void CleanUp()
        {
            base.CleanUp();
        }

        /// <summary>
        /// The caption colour set here is replaced by the theme or result colour on the next
        /// setValue call.
        /// </summary>
        public override void refreshBackground()
        {
            base.refreshBackground();

            // Make local version of Colours available
            SuspendLayout(); // Stops components on the panel appearing individually

            ValueCaption.ForeColor = NorleVel.Colours.COLOR_DATE;
            this.BackColor = NorleVel.Colours.COLOR_BUTTON;
            ResumeLayout(); // On Setting FALSE we want these to appear in 1-hit
        }

        public void refreshLanguage()
        {
        }

        public override void resetLanguage()
        {
        }

        public void setMenuItem(SetDelegate tfunction, GetDelegate gfunction)
        {
            UpdateFunction = gfunction;
            TouchFunction = tfunction;
        }

        public override void setValue()
        {
            // The theme colour is the default, and it stays in place for any reply that is not one
            // of the three result keys below.
            if(NorleVel.Program.Instrument.ReadInstrumentTheme()==NorleVel.E_THEME.Dark)
            {
            ValueCaption.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                ValueCaption.ForeColor = System.Drawing.Color.Black;
            }

            if (UpdateFunction != null)
            {
                string reply = UpdateFunction();

                // The raw key is compared before translation. For example, "ID_DOC_RESULT_PASS"
                // turns the caption LimeGreen, and the translated text is shown after that.
                if(reply== "ID_DOC_RESULT_FAIL")
                {
                    ValueCaption.ForeColor = Color.Red;
                }
                else if (reply == "ID_DOC_RESULT_PASS")
                {
                    ValueCaption.ForeColor = Color.LimeGreen;
                }
                else if (reply == "ID_DOC_RESULT_ADJUST")
                {
                    ValueCaption.ForeColor = Color.Yellow;
                }

                ValueCaption.Text = (string)Welvirix.DInstrument.Translate(reply);

            }
            else
            {
                // With no getter set, the caption is emptied but keeps its theme colour.
                ValueCaption.Text = null;
            }
        }

        // See Designer - initalise dialogue objects
        private void InitializeComponent()
        {
        }

    }
}
