/*
 * Shows a menu entry as up to six translated labels in two columns of three rows, with a vertical
 * divider image. A string-array delegate supplies the content: the entry at index i fills
 * labelArray[i], indexes 0 and 3 become upper-case headings, and the rest are detail lines, tinted
 * DeepSkyBlue in the dark theme. SetMenuItemDocOverview stores the delegates and fills the labels
 * at once. resetLanguage fetches the array again and refills the labels, so the array delegate
 * must be set first.
 */
using System.Drawing;
using Resco.UIElements;
using Welvirix.UI.Forms;
using Welvirix.Controls;

using NorleVel;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemDocTestWithDivider : GPanelMenuItemList
    {
        private System.ComponentModel.IContainer components;

        Font FontLarge = new Font("Arial Unicode MS", 11, FontStyle.Regular);

        private GUILabel TopLeft;
        private GUILabel BottomLeft;
        private GUILabel BottomLeft2;
        private GUILabel TopRight;
        private GUILabel BottomRight;
        private GUILabel BottomRight2;
        private UIImage Divider;

        /// <summary>
        /// Index order matches the content array: 0 to 2 are the left column from top to bottom,
        /// and 3 to 5 are the right column.
        /// </summary>
        GUILabel[] labelArray = new GUILabel[6];

        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegate GetArrayDelegate;

        private string[] theArray;

        public GPanelMenuItemDocTestWithDivider(GFormMenu parentMenu)
            : base(parentMenu)
        {
            InitializeComponent();

            labelArray[0] = TopLeft;
            labelArray[1] = BottomLeft;
            labelArray[2] = BottomLeft2;
            labelArray[3] = TopRight;
            labelArray[4] = BottomRight;
            labelArray[5] = BottomRight2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns sit at x 4 and 139 and rows at y 4, 44 and 69; every label stays hidden until
        /// updateLabels gives it text.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            TopLeft = new GUILabel();
            BottomLeft = new GUILabel();
            BottomLeft2 = new GUILabel();
            TopRight = new GUILabel();
            BottomRight = new GUILabel();
            BottomRight2 = new GUILabel();
            Divider = new UIImage();

            int columnLeft = 4;
            int columnRight = columnLeft + 135;
            int rowTop = 4;



            // 
            // TopLeft
            // 
            TopLeft.Font = FontLarge;
            TopLeft.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, columnLeft, rowTop, 0, 0, 120, 80);
            TopLeft.Visible = false;
            // 
            // BottomLeft
            // 
            BottomLeft.Font = FontLarge;
            BottomLeft.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, columnLeft, rowTop + 40, 0, 0, 120, 80);
            BottomLeft.ForeColor = System.Drawing.Color.SlateGray;
            BottomLeft.Visible = false;
            // 
            // BottomLeft2
            // 
            BottomLeft2.Font = FontLarge;
            BottomLeft2.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, columnLeft, rowTop + 65, 0, 0, 120, 80);
            BottomLeft2.ForeColor = System.Drawing.Color.SlateGray;
            BottomLeft2.Visible = false;
            // 
            // TopRight
            // 
            TopRight.Font = FontLarge;
            TopRight.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, columnRight, rowTop, 0, 0, 120, 80);
            TopRight.Visible = false;
            // 
            // BottomRight
            // 
            BottomRight.Font = FontLarge;
            BottomRight.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, columnRight, rowTop + 40, 0, 0, 120, 80);
            BottomRight.ForeColor = System.Drawing.Color.SlateGray;
            BottomRight.Visible = false;
            // 
            // BottomRight2
            // 
            BottomRight2.Font = FontLarge;
            BottomRight2.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, columnRight, rowTop + 65, 0, 0, 120, 80);
            BottomRight2.ForeColor = System.Drawing.Color.SlateGray;
            BottomRight2.Visible = false;
            // 
            // Divider
            // 
            Divider.Image = DocumentingIcons.GetDividerVertical();
            Divider.Visible = true;


            // Add 
            Children.Add(TopLeft);
            Children.Add(BottomLeft);
            Children.Add(BottomLeft2);
            Children.Add(TopRight);
            Children.Add(BottomRight);
            Children.Add(BottomRight2);
            Children.Add(Divider);

            ResumeLayout();
        }

        /// <summary>
        /// Only stores the delegate; the labels change on the next resetLanguage.
        /// </summary>
        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            GetArrayDelegate = ofunction;
        }

        public override void GPanelMenuItem_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            base.GPanelMenuItem_Click(sender, e);
        }

        // This method will display the menu items of Documentation Overview.
        // It will dynamically change the contents of each local label based on what the user picked in the TEST and DATAFORMAT panel.

        public void SetMenuItemDocOverview(SetStringDelegate sfunction, GetDelegate gfunction, GetStringArrayDelegate afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;

            // Called immediately, so afunction must not be null.
            theArray = afunction();

            updateLabels();

        }

        public void setValue(string value)
        {
            if (SetValueDelegate != null)
            {
                SetValueDelegate(value);
            }
        }

        public override void resetLanguage()
        {
            theArray = GetArrayDelegate();
            updateLabels();
        }

        public void LoadResults(string filename)
        {

        }

        private void updateLabels()
        {
            int i = 0;

            // The array may hold at most six entries, one per label.
            foreach (string strValue in theArray)
            {

                // A null entry leaves its label untouched but still advances i, so positions stay
                // fixed: {"A", null, "B"} fills TopLeft and BottomLeft2 only.
                if (strValue != null)
                {
                    if (i == 0 || i == 3)
                    {
                        labelArray[i].Text = DInstrument.Translate((string)strValue).ToUpper();
                    }
                    else
                    {
                        labelArray[i].Text = DInstrument.Translate((string)strValue);

                        if (Program.Instrument.ReadInstrumentTheme() == E_THEME.Dark)
                            labelArray[i].ForeColor = System.Drawing.Color.DeepSkyBlue;
                    }

                    labelArray[i].Visible = true;

                    // Either of these two IDs hides the divider; nothing here makes it visible
                    // again on later refreshes.
                    if (strValue == "ID_DOC_CHAN_TYPE_INPUT" || strValue == "ID_OUTPUT")
                    {
                        Divider.Visible = false;
                    }
                }

                i++;
            }
        }
    }
}
