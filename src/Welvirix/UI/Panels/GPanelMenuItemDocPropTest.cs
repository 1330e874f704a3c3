/*
 * Shows up to three lines from the array returned by GetArrayDelegate, on three labels made once
 * in the constructor. The first line is translated and upper-cased, and the next two are
 * translated and grey, or blue on the dark theme. SetMenuItemDocOverview stores the delegates and
 * fills the labels, resetLanguage fills them again, and setOptionViewMenuItem only stores the
 * array delegate. Array entries past the third are ignored.
 */
using System.Drawing;
using Resco.UIElements;
using Welvirix.UI.Forms;
using Welvirix.Controls;
using NorleVel;

namespace Welvirix.UI.Panels
{
    /// <summary>
    /// Documenting overview panel for one channel of a proportional test: channel type, function and range.
    /// </summary>
    public class GPanelMenuItemDocPropTest : GPanelMenuItemList
    {
        private Font FontLarge = new Font("Arial Unicode MS", 11, FontStyle.Regular);
        private GUILabel[] labelArray = new GUILabel[3];

        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegate GetArrayDelegate;

        /// <summary>
        /// Creates the panel for the given menu.
        /// </summary>
        public GPanelMenuItemDocPropTest(GFormMenu parentMenu)
            : base(parentMenu)
        {
            SuspendLayout();
            for (int i = 0; i < labelArray.Length; i++)
            {
                labelArray[i] = new GUILabel();
                labelArray[i].Font = FontLarge;
                // Labels stack 28 pixels apart from y 4, so rows start at 4, 32 and 60.
                labelArray[i].Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 4, 4 + (i * 28), 0, 0, 258, 28);
                if (i > 0)
                {
                    labelArray[i].ForeColor = Color.SlateGray;
                }
                // Each label stays hidden until updateLabels gives it text.
                labelArray[i].Visible = false;
                Children.Add(labelArray[i]);
            }
            ResumeLayout();
        }

        /// <summary>
        /// Sets the function that supplies the lines.
        /// </summary>
        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            GetArrayDelegate = ofunction;
        }

        /// <summary>
        /// Sets the delegates and shows the lines.
        /// </summary>
        public void SetMenuItemDocOverview(SetStringDelegate sfunction, GetDelegate gfunction, GetStringArrayDelegate afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;
            updateLabels();
        }

        /// <summary>
        /// Re-reads and re-translates the lines.
        /// </summary>
        public override void resetLanguage()
        {
            updateLabels();
        }

        private void updateLabels()
        {
            if (GetArrayDelegate == null)
            {
                return;
            }
            string[] theArray = GetArrayDelegate();
            // Runs to the shorter of the label count and the array, so a two-entry array leaves
            // the third label untouched.
            for (int i = 0; i < labelArray.Length && i < theArray.Length; i++)
            {
                // A null entry leaves its label's earlier text and visibility as they were, and
                // labels once shown are not hidden here again.
                if (theArray[i] != null)
                {
                    labelArray[i].Text = (i == 0) ? DInstrument.Translate(theArray[i]).ToUpper() : DInstrument.Translate(theArray[i]);
                    if ((i > 0) && (Program.Instrument.ReadInstrumentTheme() == E_THEME.Dark))
                    {
                        labelArray[i].ForeColor = Color.DeepSkyBlue;
                    }
                    labelArray[i].Visible = true;
                }
            }
        }
    }
}
