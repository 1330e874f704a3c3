/*
 * Shows a switch-test menu panel: a fixed title label above up to seven rows of left and right
 * labels, all hidden at first. SetMenuItemDocOverview stores the get, set and array delegates and
 * fills the labels from the array delegate's strings, translating each one and turning it blue.
 * setValue passes a string to the stored set delegate.
 */
using System.Windows.Forms;
using System.Drawing;

using Resco.UIElements;

using Welvirix.Controls;
using Welvirix.UI.Forms;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemDocSwitchTest : GPanelMenuItemList
    {
        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;

        private Welvirix.Controls.GUILabel Left1;
        private Welvirix.Controls.GUILabel Left2;
        private Welvirix.Controls.GUILabel Right2;
        private Welvirix.Controls.GUILabel Left3;
        private Welvirix.Controls.GUILabel Right3;
        private Welvirix.Controls.GUILabel Left4;
        private Welvirix.Controls.GUILabel Right4;
        private Welvirix.Controls.GUILabel Left5;
        private Welvirix.Controls.GUILabel Right5;
        private Welvirix.Controls.GUILabel Left6;
        private Welvirix.Controls.GUILabel Right6;
        private Welvirix.Controls.GUILabel Left7;
        private Welvirix.Controls.GUILabel Right7;
        private Welvirix.Controls.GUILabel Left8;
        private Welvirix.Controls.GUILabel Right8;

        public GetStringArrayDelegate GetArrayDelegate;

		private System.ComponentModel.IContainer components;

        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            GetArrayDelegate = ofunction;
        }

        /// <summary>
        /// Slots 0–13 hold the row labels in order Left2, Right2, Left3, and so on up to Right8;
        /// Left1 is left out, so the title is never overwritten.
        /// </summary>
        GUILabel[] labelArray = new GUILabel[22];
        System.Drawing.Font FontLarge = new System.Drawing.Font("Arial Unicode MS", 12, FontStyle.Regular);

        public GPanelMenuItemDocSwitchTest(GFormMenu parentMenu)
            : base(parentMenu)
        {
            InitializeComponent();

            // initialize label array so that labels can be referenced in a loop
            labelArray[0] = Left2;
            labelArray[1] = Right2;
            labelArray[2] = Left3;
            labelArray[3] = Right3;
            labelArray[4] = Left4;
            labelArray[5] = Right4;
            labelArray[6] = Left5;
            labelArray[7] = Right5;
            labelArray[8] = Left6;
            labelArray[9] = Right6;
            labelArray[10] = Left7;
            labelArray[11] = Right7;
            labelArray[12] = Left8;
            labelArray[13] = Right8;

        }

		public override void GPanelMenuItem_Click(object sender, UIMouseEventArgs e)
		{
			base.GPanelMenuItem_Click(sender, e);
		}

        /// <summary>
        /// Result position n fills labelArray slot n. A null entry leaves that label hidden but
        /// still uses up its slot; for example, {"A", null, "B"} shows A in Left2, hides Right2 and
        /// shows B in Left3.
        /// </summary>
        public void SetMenuItemDocOverview(SetStringDelegate sfunction, GetDelegate gfunction,
                                            GetStringArrayDelegate afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;
            string[] results = afunction.Invoke();

            int index = 0;
            foreach (string s in results)
            {
                if (s != null)
                {
                    labelArray[index].Text = DInstrument.Translate(s);
                    labelArray[index].Visible = true;
                    labelArray[index].ForeColor = Color.DeepSkyBlue;
                }
                index++;
            }   
        }

        /// <summary>
        /// If no set delegate is stored, the value is dropped.
        /// </summary>
        public void setValue(string value)
        {
            if (SetValueDelegate != null)
            {
                SetValueDelegate(value);
            }
        }


        public override void resetLanguage()
        {
        }

        public void LoadResults(string filename)
        {

        }
       
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// The columns start at x 4 and x 128 and are 124 wide. The title is at y 4, row 2 at y 26,
		/// and each later row sits 44 lower, so rows 3 to 8 fall at 70, 114, 158, 202, 246 and 290.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

            this.Left1 = new Welvirix.Controls.GUILabel();
            this.Left2 = new Welvirix.Controls.GUILabel();
            this.Right2 = new Welvirix.Controls.GUILabel();
            this.Left3 = new Welvirix.Controls.GUILabel();
            this.Right3 = new Welvirix.Controls.GUILabel();
            this.Left4 = new Welvirix.Controls.GUILabel();
            this.Right4 = new Welvirix.Controls.GUILabel();
            this.Left5 = new Welvirix.Controls.GUILabel();
            this.Right5 = new Welvirix.Controls.GUILabel();
            this.Left6 = new Welvirix.Controls.GUILabel();
            this.Right6 = new Welvirix.Controls.GUILabel();
            this.Left7 = new Welvirix.Controls.GUILabel();
            this.Right7 = new Welvirix.Controls.GUILabel();
            this.Left8 = new Welvirix.Controls.GUILabel();
            this.Right8 = new Welvirix.Controls.GUILabel();

            int col1Left = 4, row1Top = 4;
            int col2Left = col1Left + 124, row2Top = row1Top;
            int iw = 124, row = 72;

            //
            // Left1 label
            //
            this.Left1.Font = FontLarge;
            this.Left1.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top, 0, 0, iw, row);
            this.Left1.Text = "SWITCH TEST";
            this.Left1.Visible = true;

            //
            // Left2 label
            //
            this.Left2.Font = FontLarge;
            this.Left2.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 22, 0, 0, iw, row);
            this.Left2.ForeColor = Color.SlateGray;
            this.Left2.Visible = false;
            //
            // Right2 label
            //
            this.Right2.Font = FontLarge;
            this.Right2.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 22, 0, 0, iw, row);
            this.Right2.ForeColor = Color.SlateGray;
            this.Right2.Visible = false;
            //
            // Left3 label
            //
            this.Left3.Font = FontLarge;
            this.Left3.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 66, 0, 0, iw, row);
            this.Left3.ForeColor = Color.SlateGray;
            this.Left3.Visible = false;
            //
            // Right3 label
            //
            this.Right3.Font = FontLarge;
            this.Right3.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 66, 0, 0, iw, row);
            this.Right3.ForeColor = Color.SlateGray;
            this.Right3.Visible = false;
            //
            //Left4 label
            //
            this.Left4.Font = FontLarge;
            this.Left4.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 110, 0, 0, iw, row);
            this.Left4.ForeColor = Color.SlateGray;
            this.Left4.Visible = false;
            //
            // Right4 label
            //
            this.Right4.Font = FontLarge;
            this.Right4.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 110, 0, 0, iw, row);
            this.Right4.ForeColor = Color.SlateGray;
            this.Right4.Visible = false;
            //
            // Left5 label
            //
            this.Left5.Font = FontLarge;
            this.Left5.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 154, 0, 0, iw, row);
            this.Left5.ForeColor = Color.SlateGray;
            this.Left5.Visible = false;
            //
            // Right5 label
            //
            this.Right5.Font = FontLarge;
            this.Right5.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 154, 0, 0, iw, row);
            this.Right5.ForeColor = Color.SlateGray;
            this.Right5.Visible = false;
            //
            // Left6 label
            //
            this.Left6.Font = FontLarge;
            this.Left6.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 198, 0, 0, iw, row);
            this.Left6.ForeColor = Color.SlateGray;
            this.Left6.Visible = false;
            //
            // Right6 label
            //
            this.Right6.Font = FontLarge;
            this.Right6.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 198, 0, 0, iw, row);
            this.Right6.ForeColor = Color.SlateGray;
            this.Right6.Visible = false;
            //
            // Left7 label
            //
            this.Left7.Font = FontLarge;
            this.Left7.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 242, 0, 0, iw, row);
            this.Left7.ForeColor = Color.SlateGray;
            this.Left7.Visible = false;
            //
            // Right7 label
            //
            this.Right7.Font = FontLarge;
            this.Right7.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 242, 0, 0, iw, row);
            this.Right7.ForeColor = Color.SlateGray;
            this.Right7.Visible = false;
            //
            // Left8 label
            //
            this.Left8.Font = FontLarge;
            this.Left8.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col1Left, row1Top + 286, 0, 0, iw, row);
            this.Left8.ForeColor = Color.SlateGray;
            this.Left8.Visible = false;
            //
            // Right8 label
            //
            this.Right8.Font = FontLarge;
            this.Right8.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, col2Left, row2Top + 286, 0, 0, iw, row);
            this.Right8.ForeColor = Color.SlateGray;
            this.Right8.Visible = false;

            this.Children.Add(this.Left1);
            this.Children.Add(this.Left2);
            this.Children.Add(this.Right2);
            this.Children.Add(this.Left3);
            this.Children.Add(this.Right3);
            this.Children.Add(this.Left4);
            this.Children.Add(this.Right4);
            this.Children.Add(this.Left5);
            this.Children.Add(this.Right5);
            this.Children.Add(this.Left6);
            this.Children.Add(this.Right6);
            this.Children.Add(this.Left7);
            this.Children.Add(this.Right7);
            this.Children.Add(this.Left8);
            this.Children.Add(this.Right8);
			this.ResumeLayout();
            
        }
    }
}
