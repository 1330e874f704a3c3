/*
 * A results menu item that shows an "as found" and an "as left" column, each with a heading, a
 * result and a date. SetMenuItemDocResults stores the callbacks and fills the four value labels
 * from the string array that the array callback returns for the stored file name. That name must
 * first be set through SetCaption, which also moves every label up when the name is empty.
 * Clicking the item passes the same name to the set-value callback before the base click handling
 * runs.
 */
using System;
using Welvirix.Controls;
using Resco.UIElements;
using System.Drawing;
using System.ComponentModel;
using Resco.Drawing;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemDocResults : GPanelMenuItemList
    {

        /// <summary>
        /// File name given to SetCaption and reused by the click handler and by
        /// SetMenuItemDocResults when it calls the array callback; it is null until SetCaption
        /// runs.
        /// </summary>
        private string sProcFilename;
        public SetStringDelegate SetValueDelegate;
        public GetDelegate GetValueDelegate;
        public GetStringArrayDelegateDoc GetArrayDelegate;

       
        public void setOptionViewMenuItem( GetStringArrayDelegateDoc ofunction)
        {
            GetArrayDelegate = ofunction;
        }

        public GPanelMenuItemDocResults(Forms.GFormMenu parentMenu) : base(parentMenu)
        {
            InitializeComponent();
            // Maps the callback's array positions onto labels: 0 and 1 are the as-found date and
            // result, and 2 and 3 are the as-left date and result.
            labelArray[0] = AsFoundDate;
            labelArray[1] = AsFoundResult;
            labelArray[2] = AsLeftDate;
            labelArray[3] = AsLeftResult;
          }

        /// <summary>
        /// Field initializers run before the constructor body, so this array, the fonts and the
        /// coordinates below already exist when InitializeComponent reads them.
        /// </summary>
        Welvirix.Controls.GUILabel[] labelArray = new Welvirix.Controls.GUILabel[4];
        private Font FontSmall = new Font("Arial Unicode MS", 10, FontStyle.Regular);
        private Font FontMedium = new Font("Arial Unicode MS", 14, FontStyle.Regular);
        private Font FontLarge = new Font("Arial Unicode MS", 18, FontStyle.Regular);
        private int textWidth = 150;
        private int textHeight = 60;
        private int AsFoundX = 10;
        private int AsLeftX = 140;
        private int AsFoundY = 30;
        private int AsLeftY = 30;



        /// <summary>
        /// Hands the stored file name to the set-value callback, if one is set, before the base
        /// click logic.
        /// </summary>
        public override void GPanelMenuItem_Click(object sender, UIMouseEventArgs e)
        {
            if (SetValueDelegate != null)
            {
                SetValueDelegate(sProcFilename);
            }

            base.GPanelMenuItem_Click(sender, e);
        }

        
        public void SetMenuItemDocResults(SetStringDelegate sfunction, GetDelegate gfunction, GetStringArrayDelegateDoc afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;
            
            // The returned array may hold at most four entries; a fifth would index past
            // labelArray and throw.
            string[] textIDList = afunction(sProcFilename);

            int textNumber = 0;
            foreach (string textID in textIDList)
            {
                // A null entry leaves its label unchanged but still uses up its position, because
                // textNumber advances anyway.
                if (textID != null)
                {
                    // An empty first entry (the as-found date) hides the AS FOUND heading, and an
                    // empty third entry hides AS LEFT.
                    if (textNumber == 0 && textID == "")
                    {
                        AsFound.Visible = false;
                    }
                    if (textNumber == 2 && textID == "")
                    {
                        AsLeft.Visible = false;
                    }
                    labelArray[textNumber].Text = textID;
                    // The three known result IDs are recoloured and shown translated in upper
                    // case; any other string is shown as given.
                    if (labelArray[textNumber].Text == "ID_DOC_RESULT_FAIL")
                    {
                        labelArray[textNumber].ForeColor = System.Drawing.Color.Red;
                        labelArray[textNumber].Text = DInstrument.Translate(textID).ToUpper();
                    }
                    else if (labelArray[textNumber].Text == "ID_DOC_RESULT_PASS")
                    {
                        labelArray[textNumber].ForeColor = System.Drawing.Color.LimeGreen;
                        labelArray[textNumber].Text = DInstrument.Translate(textID).ToUpper();
                    }
                    else if (labelArray[textNumber].Text == "ID_DOC_RESULT_ADJUST")
                    {
                        labelArray[textNumber].ForeColor = System.Drawing.Color.Yellow;
                        labelArray[textNumber].Font = FontSmall;
                        labelArray[textNumber].Text = DInstrument.Translate(textID).ToUpper();
                    }
                }
                textNumber++;
            }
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
        }

        public void SetCaption(string filename)
        {
            sProcFilename = filename;
            NorleVel.Program.Instrument.GetLanguage();
            // With no file name, the rows move up: with a top of 10 the heading sits at 10, the
            // result at 30 and the date at 50. The defaults are 30, 45 and 60.
            if (sProcFilename == "")
            {
                AsFoundY = 10;
                AsLeftY = AsFoundY ;
                AsFound.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsFoundX, AsFoundY, 0, 0, textWidth, textHeight);
                AsFoundDate.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsFoundX, AsFoundY + 40, 0, 0, textWidth, textHeight);
                AsLeftDate.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsLeftX, AsLeftY + 40, 0, 0, textWidth, textHeight);
                AsLeft.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsLeftX, AsLeftY, 0, 0, textWidth, textHeight);
                AsFoundResult.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsFoundX, AsFoundY + 20, 0, 0, textWidth, textHeight);
                AsLeftResult.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsLeftX, AsLeftY + 20, 0, 0, textWidth, textHeight);
            }
        }

        /// <summary>
        /// Word wrap and AutoSize let a long translated caption grow inside the fixed 260-by-50
        /// area at 6,6.
        /// </summary>
        public override void setCaption(string captionID)
        {

            this.captionID = captionID;
            Caption.Text = DInstrument.GetLanguageString(captionID);
            Caption.WordWrap = true;
            Caption.AutoSize = true;
            Caption.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 6, 6, 0, 0, 260, 50);
            Caption.Name = "Caption";
            Caption.TextAlignment = Alignment.MiddleCenter;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AsFound = new Welvirix.Controls.GUILabel();
            this.AsFoundDate = new Welvirix.Controls.GUILabel();
            this.AsFoundResult = new Welvirix.Controls.GUILabel();
            this.AsLeft = new Welvirix.Controls.GUILabel();
            this.AsLeftDate = new Welvirix.Controls.GUILabel();
            this.AsLeftResult = new Welvirix.Controls.GUILabel();
            this.SuspendLayout();
            // 
            // AsFound
            // 
            this.AsFound.Font = FontSmall;
            this.AsFound.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsFoundX, AsFoundY, 0, 0, textWidth, textHeight);
            this.AsFound.Name = "AsFound";
            this.AsFound.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.AsFound.Text = DInstrument.Translate("ID_DOC_AS_FOUND").ToUpper();
            this.AsFound.Visible = true;
            // 
            // AsFoundDate
            // 
            this.AsFoundDate.Font = FontSmall;
            this.AsFoundDate.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsFoundX, AsFoundY + 30, 0, 0, textWidth, textHeight);
            this.AsFoundDate.Name = "AsFoundDate";
            this.AsFoundDate.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.AsFoundDate.Visible = true;
            // 
            // AsFoundResult
            // 
            this.AsFoundResult.Font = FontSmall;
            this.AsFoundResult.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsFoundX, AsFoundY + 15, 0, 0, textWidth, textHeight);
            this.AsFoundResult.Name = "AsFoundResult";
            this.AsFoundResult.ForeColor = System.Drawing.Color.Red;
            this.AsFoundResult.Visible = true;
            // 
            // AsLeft
            // 
            this.AsLeft.Font = FontSmall;
            this.AsLeft.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsLeftX, AsLeftY, 0, 0, textWidth, textHeight);
            this.AsLeft.Name = "AsLeft";
            this.AsLeft.Text = DInstrument.Translate("ID_DOC_AS_LEFT").ToUpper();
            this.AsLeft.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.AsLeft.Visible = true;
            // 
            // AsLeftDate
            // 
            this.AsLeftDate.Font = FontSmall;
            this.AsLeftDate.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsLeftX, AsLeftY + 30, 0, 0, textWidth, textHeight);
            this.AsLeftDate.Name = "AsLeftDate";
            this.AsLeftDate.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.AsLeftDate.Visible = true;
            // 
            // AsLeftResult
            // 
            this.AsLeftResult.Font = FontSmall;
            this.AsLeftResult.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, AsLeftX, AsLeftY + 15, 0, 0, textWidth, textHeight);
            this.AsLeftResult.Name = "AsLeftResult";
            this.AsLeftResult.ForeColor = System.Drawing.Color.Red;
            this.AsLeftResult.Visible = true;
            this.Children.Add(this.AsFound);
            this.Children.Add(this.AsFoundDate);
            this.Children.Add(this.AsFoundResult);
            this.Children.Add(this.AsLeft);
            this.Children.Add(this.AsLeftDate);
            this.Children.Add(this.AsLeftResult);
            
            
            this.ResumeLayout();

        }
        #endregion

        private Welvirix.Controls.GUILabel AsFound;
        private Welvirix.Controls.GUILabel AsFoundDate;
        private Welvirix.Controls.GUILabel AsFoundResult;
        private Welvirix.Controls.GUILabel AsLeft;
        private Welvirix.Controls.GUILabel AsLeftDate;
        private Welvirix.Controls.GUILabel AsLeftResult;
    }
}
