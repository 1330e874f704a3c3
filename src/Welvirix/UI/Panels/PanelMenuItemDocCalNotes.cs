/*
 * Shows a title and up to nineteen note lines as one item of a menu list. SetMenuItemDocOverview
 * pulls the lines from a supplied delegate and fills the labels in order. It translates the first
 * line and counts the non-empty entries, which GetHeight reports. A click passes the caption
 * stored by SetCaption to the set-value delegate before the base click handling runs.
 */
namespace Welvirix.UI.Panels
{
    using System.Drawing;
    using Resco.UIElements;
    using System.ComponentModel;
    using Welvirix;
    using Welvirix.Controls;
    using Welvirix.UI.Forms;
    using NorleVel;

    /// <summary>
    /// Summary description for GPanelMenuItemDocCalNotes.
    /// </summary>
    public class GPanelMenuItemDocCalNotes : GPanelMenuItemList
    {
        private GUILabel Title;
        private GUILabel Line1;
        private GUILabel Line2;
        private GUILabel Line3;
        private GUILabel Line4;
        private GUILabel Line5;
        private GUILabel Line6;
        private GUILabel Line7;
        private GUILabel Line8;
        private GUILabel Line9;
        private GUILabel Line10;
        private GUILabel Line11;
        private GUILabel Line12;
        private GUILabel Line13;
        private GUILabel Line14;
        private GUILabel Line15;
        private GUILabel Line16;
        private GUILabel Line17;
        private GUILabel Line18;
        private GUILabel Line19;
        private string sProcFilename;
        /// <summary>
        /// Index 0 is Title and index n is Linen. The constructor fills this array only after
        /// InitializeComponent has created the labels, since any earlier entries would be null.
        /// </summary>
        private GUILabel[] labelArray = new GUILabel[20];
        private Font FontLarge = new Font("Arial Unicode", 12, System.Drawing.FontStyle.Regular);
        private Font FontSmall = new Font("Arial Unicode", 10, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// Layout values are in pixels: each label is 460 wide and 30 high and starts at x 10, and
        /// the title sits at y 2.
        /// </summary>
        private int textWidth = 460;
        private int textHeight = 30;
        private int LocationX = 10;
        private int LocationY  = 2;

     

        /// <summary>
        /// Note rows step down by 20 pixels from y 30, so row n sits at 10 + 20n and row 19 lands
        /// at 390.
        /// </summary>
        private int Line1Y  = 30;

        private int Line2Y = 50;

        private int Line3Y  = 70;

        private int Line4Y  = 90;

        private int Line5Y  = 110;

        private int Line6Y  = 130;

        private int Line7Y  = 150;

        private int Line8Y  = 170;

        private int Line9Y  = 190;

        private int Line10Y  = 210;

        private int Line11Y  = 230;

        private int Line12Y = 250;

        private int Line13Y  = 270;

        private int Line14Y  = 290;

        private int Line15Y = 310;

        private int Line16Y  = 330;

        private int Line17Y  = 350;

        private int Line18Y = 370;

        private int Line19Y  = 390;





        /// <summary>
        /// lineCount indexes labelArray while the labels are filled; stringCount counts the
        /// non-empty entries and feeds GetHeight.
        /// </summary>
        int lineCount;
        int stringCount;
        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegate GetArrayDelegate;






        
        public GPanelMenuItemDocCalNotes(GFormMenu parentMenu)
            : base(parentMenu)
        {
                InitializeComponent();
                labelArray[0] = Title;
                labelArray[1] = Line1;
                labelArray[2] = Line2;
                labelArray[3] = Line3;
                labelArray[4] = Line4;
                labelArray[5] = Line5;
                labelArray[6] = Line6;
                labelArray[7] = Line7;
                labelArray[8] = Line8;
                labelArray[9] = Line9;
                labelArray[10] = Line10;
                labelArray[11] = Line11;
                labelArray[12] = Line12;
                labelArray[13] = Line13;
                labelArray[14] = Line14;
                labelArray[15] = Line15;
                labelArray[16] = Line16;
                labelArray[17] = Line17;
                labelArray[18] = Line18;
                labelArray[19] = Line19;
                

               

        }
        /// <summary>
        /// Stores the delegate only; labels are filled from whichever delegate is passed to
        /// SetMenuItemDocOverview, not from this field.
        /// </summary>
        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            GetArrayDelegate = ofunction;

        }

        public override void GPanelMenuItem_Click(object sender, UIMouseEventArgs e)
        {
            // Without a set-value delegate, the click skips the callback and runs only the base
            // handling.
            if (SetValueDelegate != null)
            {
                SetValueDelegate.Invoke(sProcFilename );
            }

            base.GPanelMenuItem_Click(sender, e);  // Run base class functionality
        }


        public void SetMenuItemDocOverview(SetStringDelegate sfunction,
                                           GetDelegate gfunction,
                                           GetStringArrayDelegate afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;

            // afunction must return a non-null array of at most 20 entries, because each entry,
            // null ones included, advances lineCount into labelArray.
            string[ ] arrayNote = afunction();


            lineCount = 0;

            E_LANGUAGE eLanguage = Program.Instrument.GetLanguage();
            // Switches to the Arial Unicode MS face for these languages; only labels restyled in
            // the loop below pick up the new fonts.
            if ((eLanguage == E_LANGUAGE.LANGUAGE_CHINESE) || (eLanguage == E_LANGUAGE.LANGUAGE_JAPANESE) || (eLanguage == E_LANGUAGE.LANGUAGE_KOREAN))
            {
                FontLarge = new Font("Arial Unicode MS", 12, System.Drawing.FontStyle.Regular);
                FontSmall = new Font("Arial Unicode MS", 10, System.Drawing.FontStyle.Regular);
            }

            foreach (string noteInfo in arrayNote)
            {
                if (noteInfo != null)
                {
                    // An empty string still clears the label, but that label gets no font or
                    // colour change and is not counted.
                    labelArray[lineCount].Text = noteInfo;

                    if (noteInfo != "")
                    {
                        // The first entry is a translation key, shown upper-cased in the large
                        // font as the title.
                        if (lineCount == 0)
                        {
                            labelArray[lineCount].Text = DInstrument.Translate(noteInfo).ToUpper();
                            labelArray[lineCount].Font = FontLarge;
                        }
                        else if (lineCount == 1)
                        {
                            // On the second line only the ID_NONE key is translated; other text
                            // shows as given.
                            if (noteInfo == "ID_NONE")
                            {
                                labelArray[lineCount].Text = DInstrument.Translate(noteInfo);
                            }

                            if (Program.Instrument.ReadInstrumentTheme() == E_THEME.Dark)
                            {
                                labelArray[lineCount].ForeColor = Color.DeepSkyBlue;
                            }
                            labelArray[lineCount].Font = FontSmall;
                        }
                        else
                        {
                            if (Program.Instrument.ReadInstrumentTheme() == E_THEME.Dark)
                            {
                                labelArray[lineCount].ForeColor = Color.DeepSkyBlue;
                            }
                            labelArray[lineCount].Font = FontSmall;
                        }
                        stringCount ++;
                    }
                }
                // This also advances for null and empty entries, so a null entry leaves its label
                // untouched and an empty one leaves it blank.
                lineCount++;
            }



        }

        public void setValue(string value)
        {
            if (SetValueDelegate != null)
            {
                SetValueDelegate.Invoke(value);
            }
        }
        public override void resetLanguage()
        {

        }
        public void SetCaption(string filename)
        {
            this.sProcFilename = filename;

        }
        
        /// <summary>
        /// Returns the non-empty entry count minus one: a title with three non-empty notes gives 4,
        /// so this returns 3, and with no entries it returns -1.
        /// </summary>
        public int GetHeight()
        {
            return (stringCount -1);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Every label starts visible in slate grey; under the dark theme, SetMenuItemDocOverview
        /// later recolours non-empty notes to DeepSkyBlue.
        /// </summary>
        private void InitializeComponent()
        {
            this.Title = new GUILabel();
            this.Line1 = new GUILabel();
            this.Line2 = new GUILabel();
            this.Line3 = new GUILabel();
            this.Line4 = new GUILabel();
            this.Line5 = new GUILabel();
            this.Line6 = new GUILabel();
            this.Line7 = new GUILabel();
            this.Line8 = new GUILabel();
            this.Line9 = new GUILabel();
            this.Line10 = new GUILabel();
            this.Line11 = new GUILabel();
            this.Line12 = new GUILabel();
            this.Line13 = new GUILabel();
            this.Line14 = new GUILabel();
            this.Line15 = new GUILabel();
            this.Line16 = new GUILabel();
            this.Line17 = new GUILabel();
            this.Line18 = new GUILabel();
            this.Line19 = new GUILabel();
            
            // 
            // Title
            // 
            this.Title.Font = FontLarge;
            this.Title.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, this.LocationY, 0, 0, this.textWidth , this.textHeight);
            this.Title.Visible = true;
            
            // 
            // Line1
            // 
            this.Line1.Font = FontSmall;
            this.Line1.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line1Y, 0, 0, this.textWidth , this.textHeight);
            this.Line1.Name = "Line1";
            this.Line1.ForeColor = System.Drawing.Color.SlateGray;
            this.Line1.Visible = true;
            // 
            // Line2
            // 
            this.Line2.Font = FontSmall;
            this.Line2.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line2Y, 0, 0, this.textWidth , this.textHeight);
            this.Line2.Name = "Line2";
            this.Line2.ForeColor = System.Drawing.Color.SlateGray;
            this.Line2.Visible = true;
            // 
            // Line3
            // 
            this.Line3.Font = FontSmall;
            this.Line3.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line3Y, 0, 0, this.textWidth , this.textHeight);
            this.Line3.Name = "Line3";
            this.Line3.ForeColor = System.Drawing.Color.SlateGray;
            this.Line3.Visible = true;
            // 
            // Line4
            // 
            this.Line4.Font = FontSmall;
            this.Line4.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line4Y, 0, 0, this.textWidth , this.textHeight);
            this.Line4.Name = "Line4";
            this.Line4.ForeColor = System.Drawing.Color.SlateGray;
            this.Line4.Visible = true;
            // 
            // Line5
            // 
            this.Line5.Font = FontSmall;
            this.Line5.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line5Y, 0, 0, this.textWidth , this.textHeight);
            this.Line5.Name = "Line5";
            this.Line5.ForeColor = System.Drawing.Color.SlateGray;
            this.Line5.Visible = true;
            // 
            // Line6
            // 
            this.Line6.Font = FontSmall;
            this.Line6.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line6Y, 0, 0, this.textWidth , this.textHeight);
            this.Line6.Name = "Line6";
            this.Line6.ForeColor = System.Drawing.Color.SlateGray;
            this.Line6.Visible = true;
            // 
            // Line7
            // 
            this.Line7.Font =FontSmall;
            this.Line7.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line7Y, 0, 0, this.textWidth , this.textHeight);
            this.Line7.Name = "Line7";
            this.Line7.ForeColor = System.Drawing.Color.SlateGray;
            this.Line7.Visible = true;
            // 
            // Line8
            // 
            this.Line8.Font = FontSmall;
            this.Line8.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line8Y, 0, 0, this.textWidth , this.textHeight);
            this.Line8.Name = "Line8";
            this.Line8.ForeColor = System.Drawing.Color.SlateGray;
            this.Line8.Visible = true;
            // 
            // Line9
            // 
            this.Line9.Font = FontSmall;
            this.Line9.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line9Y, 0, 0, this.textWidth , this.textHeight);
            this.Line9.Name = "Line9";
            this.Line9.ForeColor = System.Drawing.Color.SlateGray;
            this.Line9.Visible = true;
            // 
            // Line10
            // 
            this.Line10.Font = FontSmall;
            this.Line10.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line10Y, 0, 0, this.textWidth , this.textHeight);
            this.Line10.Name = "Line10";
            this.Line10.ForeColor = System.Drawing.Color.SlateGray;
            this.Line10.Visible = true;
            // 
            // Line11
            // 
            this.Line11.Font = FontSmall;
            this.Line11.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line11Y, 0, 0, this.textWidth , this.textHeight);
            this.Line11.Name = "Line11";
            this.Line11.ForeColor = System.Drawing.Color.SlateGray;
            this.Line11.Visible = true;
            // 
            // Line12
            // 
            this.Line12.Font = FontSmall;
            this.Line12.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line12Y, 0, 0, this.textWidth , this.textHeight);
            this.Line12.Name = "Line12";
            this.Line12.ForeColor = System.Drawing.Color.SlateGray;
            this.Line12.Visible = true;
            // 
            // Line13
            // 
            this.Line13.Font =FontSmall;
            this.Line13.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line13Y, 0, 0, this.textWidth , this.textHeight);
            this.Line13.Name = "Line13";
            this.Line13.ForeColor = System.Drawing.Color.SlateGray;
            this.Line13.Visible = true;
            // 
            // Line14
            // 
            this.Line14.Font = FontSmall;
            this.Line14.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line14Y, 0, 0, this.textWidth , this.textHeight);
            this.Line14.Name = "Line14";
            this.Line14.ForeColor = System.Drawing.Color.SlateGray;
            this.Line14.Visible = true;
            // 
            // Line15
            // 
            this.Line15.Font = FontSmall;
            this.Line15.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line15Y, 0, 0, this.textWidth , this.textHeight);
            this.Line15.Name = "Line15";
            this.Line15.ForeColor = System.Drawing.Color.SlateGray;
            this.Line15.Visible = true;
            // 
            // Line16
            // 
            this.Line16.Font = FontSmall;
            this.Line16.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line16Y, 0, 0, this.textWidth , this.textHeight);
            this.Line16.Name = "Line16";
            this.Line16.ForeColor = System.Drawing.Color.SlateGray;
            this.Line16.Visible = true;
            // 
            // Line17
            // 
            this.Line17.Font = FontSmall;
            this.Line17.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line17Y, 0, 0, this.textWidth , this.textHeight);
            this.Line17.Name = "Line17";
            this.Line17.ForeColor = System.Drawing.Color.SlateGray;
            this.Line17.Visible = true;
            // 
            // Line18
            // 
            this.Line18.Font = FontSmall;
            this.Line18.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line18Y, 0, 0, this.textWidth , this.textHeight);
            this.Line18.Name = "Line18";
            this.Line18.ForeColor = System.Drawing.Color.SlateGray;
            this.Line18.Visible = true;
            // 
            // Line19
            // 
            this.Line19.Font = FontSmall;
            this.Line19.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, this.LocationX, Line19Y, 0, 0, this.textWidth , this.textHeight);
            this.Line19.Name = "Line19";
            this.Line19.ForeColor = System.Drawing.Color.SlateGray;
            this.Line19.Visible = true;
            
            
            
            this.Children.Add(this.Title);
            this.Children.Add(this.Line1);
            this.Children.Add(this.Line2);
            this.Children.Add(this.Line3);
            this.Children.Add(this.Line4);
            this.Children.Add(this.Line5);
            this.Children.Add(this.Line6);
            this.Children.Add(this.Line7);
            this.Children.Add(this.Line8);
            this.Children.Add(this.Line9);
            this.Children.Add(this.Line10);
            this.Children.Add(this.Line11);
            this.Children.Add(this.Line12);
            this.Children.Add(this.Line13);
            this.Children.Add(this.Line14);
            this.Children.Add(this.Line15);
            this.Children.Add(this.Line16);
            this.Children.Add(this.Line17);
            this.Children.Add(this.Line18);
            this.Children.Add(this.Line19);
            this.ResumeLayout();
        }
        #endregion
    }



}
