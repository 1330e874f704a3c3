/*
 * Shows a translated, upper-cased title with one label under it for each non-empty text line, all
 * taken from the string array that GetArrayDelegate returns. SetMenuItemDocOverview stores the
 * delegates and builds the labels, and resetLanguage rebuilds them by calling the array delegate
 * again. setOptionViewMenuItem only swaps the delegate and shows nothing until one of those two
 * methods runs. The labels come from labelList, which getLabel grows on demand and which never
 * shrinks, so lines no longer needed are hidden.
 */
using System.Collections.Generic;
using System.Drawing;
using Resco.UIElements;
using Welvirix.UI.Forms;
using Welvirix.Controls;
using NorleVel;

namespace Welvirix.UI.Panels
{
    /// <summary>
    /// Documenting overview panel showing the procedure's location: a title and one label per text line.
    /// </summary>
    public class GPanelMenuItemDocLocation : GPanelMenuItemList
    {
        private const int LINE_HEIGHT = 25;
        private Font FontLarge = new Font("Arial Unicode MS", 12, FontStyle.Regular);
        private Font FontSmall = new Font("Arial Unicode MS", 10, FontStyle.Regular);
        private List<GUILabel> labelList = new List<GUILabel>();
        /// <summary>
        /// Number of lines shown under the title after the last updateLabels; skipped empty entries
        /// do not count.
        /// </summary>
        private int lineCount;

        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegate GetArrayDelegate;

        /// <summary>
        /// Creates the panel for the given menu.
        /// </summary>
        public GPanelMenuItemDocLocation(GFormMenu parentMenu)
            : base(parentMenu)
        {
        }

        /// <summary>
        /// Sets the function that supplies the lines.
        /// </summary>
        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            GetArrayDelegate = ofunction;
        }

        /// <summary>
        /// Sets the delegates and shows the title and the location lines.
        /// </summary>
        public void SetMenuItemDocOverview(SetStringDelegate sfunction, GetDelegate gfunction, GetStringArrayDelegate afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;
            updateLabels();
        }

        /// <summary>
        /// Number of text lines shown below the title.
        /// </summary>
        public int GetHeight()
        {
            // This is a count of lines, not pixels.
            return lineCount;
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
            SuspendLayout();
            lineCount = 0;
            for (int i = 0; i < theArray.Length; i++)
            {
                // Empty or null entries after the title use no label, so the lines close up: for
                // {title, "A", "", "B"}, A goes to label 1, B goes to label 2 and lineCount ends
                // at 2.
                if ((i > 0) && string.IsNullOrEmpty(theArray[i]))
                {
                    continue;
                }
                GUILabel label = getLabel((i == 0) ? 0 : ++lineCount);
                if (i == 0)
                {
                    label.Text = DInstrument.Translate(theArray[i]).ToUpper();
                }
                else
                {
                    // Only the entry ID_NONE is translated; every other line is shown as its
                    // literal text.
                    label.Text = (theArray[i] == "ID_NONE") ? DInstrument.Translate(theArray[i]) : theArray[i];
                    if (Program.Instrument.ReadInstrumentTheme() == E_THEME.Dark)
                    {
                        label.ForeColor = Color.DeepSkyBlue;
                    }
                }
                label.Visible = true;
            }
            // Labels left from an earlier, longer array are hidden; label 0 is never hidden here,
            // so with an empty array it keeps its old title.
            for (int i = lineCount + 1; i < labelList.Count; i++)
            {
                labelList[i].Visible = false;
            }
            ResumeLayout();
        }

        private GUILabel getLabel(int iLine)
        {
            while (labelList.Count <= iLine)
            {
                int n = labelList.Count;
                GUILabel label = new GUILabel();
                // Label 0 sits at y 2 and label n from 1 on sits at 30 + (n - 1) * 25, e.g. label
                // 3 at 80.
                label.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 10, (n == 0) ? 2 : 30 + ((n - 1) * LINE_HEIGHT), 0, 0, 250, LINE_HEIGHT);
                label.Font = (n == 0) ? FontLarge : FontSmall;
                if (n > 0)
                {
                    label.ForeColor = Color.SlateGray;
                }
                Children.Add(label);
                labelList.Add(label);
            }
            return labelList[iLine];
        }
    }
}
