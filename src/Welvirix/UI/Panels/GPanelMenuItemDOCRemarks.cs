/*
 * Menu panel that shows up to nine lines of text over a background image. SetMenuItemDocOverview
 * stores the set, get and string-array delegates, loads the background bitmap, and adds it and the
 * nine labels as children. setValue then pulls a string array from GetArrayDelegate, writes entry
 * i into label i and counts the non-empty entries for GetHeight. A click runs SetValueDelegate
 * first and then setValue, so the labels show the state after the set delegate ran.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resco.UIElements;
using Welvirix.Controls;
using NorleVel.Utilities;


namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemDocRemarks : GPanelMenuItemList
    {
        private IContainer components;
        private string sProcFilename = String.Empty;
        private Welvirix.Controls.GUILabel Line1;
        private Welvirix.Controls.GUILabel Line2;
        private Welvirix.Controls.GUILabel Line3;
        private Welvirix.Controls.GUILabel Line4;
        private Welvirix.Controls.GUILabel Line5;
        private Welvirix.Controls.GUILabel Line6;
        private Welvirix.Controls.GUILabel Line7;
        private Welvirix.Controls.GUILabel Line8;
        private Welvirix.Controls.GUILabel Line9;
        /// <summary>
        /// Lets setValue reach the nine labels by index; its length caps how many strings can be
        /// shown.
        /// </summary>
        private GUILabel[] labelArray = new GUILabel[9];
        /// <summary>
        /// This is static, so each call of SetMenuItemDocOverview replaces the resource helper
        /// shared by every instance.
        /// </summary>
        static ResourceImage IconResource;
        private  System.Drawing.Font FontSmall = new System.Drawing.Font("Arial Unicode MS", 12, FontStyle.Regular);
        private  System.Drawing.Font FontLarge = new System.Drawing.Font("Arial Unicode MS", 22, FontStyle.Regular);
        int textWidth = 460;
        int textHeight = 35;
        int LocationX = 5;
        int LocationY = 0;
        /// <summary>
        /// Top offsets of the nine labels, 20 pixels apart and starting at 0; each label is 460
        /// wide and 35 high, placed at x = 5.
        /// </summary>
        int Line1Y = 0;
        int Line2Y = 20;
        int Line3Y = 40;
        int Line4Y = 60;
        int Line5Y = 80;
        int Line6Y = 100;
        int Line7Y = 120;
        int Line8Y = 140;
        int Line9Y = 160;
        /// <summary>
        /// lineCount is the label index used while filling; stringCount is the number of non-empty
        /// strings from the last fill and is what GetHeight returns.
        /// </summary>
        int lineCount = 0;
        int stringCount = 0;


        public  GPanelMenuItemDocRemarks (Welvirix.UI.Forms.GFormMenu parentMenu) : base(parentMenu)
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the labels; before that call the
            // label fields are null.
            labelArray[0] = Line1; 
            labelArray[1] = Line2;
            labelArray[2] = Line3;
            labelArray[3] = Line4;
            labelArray[4] = Line5;
            labelArray[5] = Line6;
            labelArray[6] = Line7;
            labelArray[7] = Line8;
            labelArray[8] = Line9;
            
        }

        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            this.GetArrayDelegate = ofunction;        
        }
              
        public override void GPanelMenuItem_Click(object sender, UIMouseEventArgs e)
        {
            if (SetValueDelegate != null)
            {
                SetValueDelegate();
            }
       
            // setValue runs even when SetValueDelegate is null, so a click always refreshes the
            // labels.
            setValue();   

        }

        public SetDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegate GetArrayDelegate;
        

        public void SetMenuItemDocOverview(SetDelegate sfunction,GetDelegate gfunction, GetStringArrayDelegate afunction)
        {
            this.GetValueDelegate = gfunction;
            this.SetValueDelegate = sfunction;
            this.GetArrayDelegate = afunction;

            string path = String.Empty;
            UIPanel createMenu = new UIPanel();
            path = "Images.Help.";
            IconResource = new ResourceImage(path, ".png");

            Resco.UIElements.UIImage backgroundimage = new Resco.UIElements.UIImage();
            backgroundimage.ImageSizeMode = ImageSizeMode.CenterImageIfSmaller;
            backgroundimage.Image = IconResource.LoadBitmapResource("DocRemarksBgd");

            backgroundimage.Size = new System.Drawing.Size(260, 120); 
            backgroundimage.Location = new System.Drawing.Point(0, 0);     
            this.Children.Add(backgroundimage);       
           
            this.Children.Add(Line1);  
            this.Children.Add(Line2);
            this.Children.Add(Line3);
            this.Children.Add(Line4);
            this.Children.Add(Line5);
            this.Children.Add(Line6);
            this.Children.Add(Line7);
            this.Children.Add(Line8);
            this.Children.Add(Line9);
           

        }

        public override void setValue()
        {
            if (GetArrayDelegate != null)
            {
                string[] stringArray = GetArrayDelegate();
                // Both counters restart on each fill; labels past the end of the new array keep
                // their earlier text.
                lineCount = 0;
                stringCount = 0;
                foreach (string msg in stringArray)
                {
                    // A null entry still advances lineCount and leaves its label unchanged, while
                    // an empty string clears its label but is not counted. For example, {"a", "",
                    // null, "b"} writes labels 0, 1 and 3, leaves label 2 alone and sets
                    // stringCount to 2.
                    if (msg != null)
                    {
                        labelArray[lineCount].Text = msg;
                        if (msg != "")
                        {
                            stringCount = stringCount + 1;
                        }

                     }
                        lineCount++;
                }
            }
        
            // The transparent background and blue text are applied whether or not an array
            // delegate is set.
            SetTransparentBackground();
            ForeColor = System.Drawing.Color.Blue;
        }

        public override void resetLanguage()
        {
        }

        public void SetCaption(String filename)
        {
            sProcFilename = filename;
        }
       
        public int GetHeight()
        {
            return (stringCount);
        }

        public override void refreshBackground()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Line1 = new Welvirix.Controls.GUILabel();
            Line2 = new Welvirix.Controls.GUILabel();
            Line3 = new Welvirix.Controls.GUILabel();
            Line4 = new Welvirix.Controls.GUILabel();
            Line5 = new Welvirix.Controls.GUILabel();
            Line6 = new Welvirix.Controls.GUILabel();
            Line7 = new Welvirix.Controls.GUILabel();
            Line8 = new Welvirix.Controls.GUILabel();
            Line9 = new Welvirix.Controls.GUILabel();
              
            this.BackColor = System.Drawing.Color.White;
            SetTransparentBackground();

            Line1.Font = FontSmall;
            Line1.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line1Y, 0, 0, textWidth, textHeight);
            Line1.Name = "Line1"; 
            Line1.ForeColor = System.Drawing.Color.SlateGray;          
            Line1.Visible = true;

            Line2.Font = FontSmall;
            Line2.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line2Y, 0, 0, textWidth, textHeight);
            Line2.Name = "Line2"; 
            Line2.ForeColor = System.Drawing.Color.SlateGray;          
            Line2.Visible = true;
            
            Line3.Font = FontSmall;
            Line3.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line3Y, 0, 0, textWidth, textHeight);
            Line3.Name = "Line3";           
            Line3.ForeColor = System.Drawing.Color.SlateGray;          
            Line3.Visible = true;

            Line4.Font = FontSmall;
            Line4.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line4Y, 0, 0, textWidth, textHeight);
            Line4.Name = "Line4"; 
            Line4.ForeColor = System.Drawing.Color.SlateGray;          
            Line4.Visible = true;

            Line5.Font = FontSmall;
            Line5.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line5Y, 0, 0, textWidth, textHeight);
            Line5.Name = "Line5"; 
            Line5.ForeColor = System.Drawing.Color.SlateGray;          
            Line5.Visible = true;

            Line6.Font = FontSmall;
            Line6.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line6Y, 0, 0, textWidth, textHeight);
            Line6.Name = "Line6"; 
            Line6.ForeColor = System.Drawing.Color.SlateGray;          
            Line6.Visible = true;

            Line7.Font = FontSmall;
            Line7.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line7Y, 0, 0, textWidth, textHeight);
            Line7.Name = "Line7"; 
            Line7.ForeColor = System.Drawing.Color.SlateGray;          
            Line7.Visible = true;

            Line8.Font = FontSmall;
            Line8.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line8Y, 0, 0, textWidth, textHeight);
            Line8.Name = "Line8"; 
            Line8.ForeColor = System.Drawing.Color.SlateGray;          
            Line8.Visible = true;

            Line9.Font = FontSmall;
            Line9.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, LocationX, Line9Y, 0, 0, textWidth, textHeight);
            Line9.Name = "Line9"; 
            Line9.ForeColor = System.Drawing.Color.SlateGray;          
            Line9.Visible = true;

            this.ResumeLayout();
        }
    }
}
