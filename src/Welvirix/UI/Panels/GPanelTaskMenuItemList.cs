/*
 * A menu row panel that shows a comma-separated task description across three stacked labels,
 * colouring and marking each part by its text, with an optional help picture and a tick box.
 * SetInformation parses the text. refreshBackground reapplies the colours and calls SetInformation
 * again with the stored FullText and Caption.Text, so the stored caption is what gets re-parsed.
 * The help bitmaps are loaded once into a static list shared by all instances, and a trailing
 * "H=n" token picks one of them by index.
 */
using System;
using System.Collections.Generic;

using Resco.UIElements;
using System.Drawing;
using System.Windows.Forms;
using Welvirix.UI.Forms;
using NorleVel;
using NorleVel.Utilities;

namespace Welvirix.UI.Panels
{
    public class GPanelTaskMenuItemList : GPanelMenuItem
    {
        /// <summary>
        /// Holds three labels created in InitializeComponent; the constructor builds them before
        /// refreshBackground iterates over them.
        /// </summary>
        public UILabel[] Parameter;
        public string FullText;

        UIImage HelpImage;

        /// <summary>
        /// Filled by the first constructor call in the order Task00 to Task15, so list index n
        /// holds image Task n.
        /// </summary>
        static private List<Image> imageList;

        UIPanel checkPanel;

        /// <summary>
        /// A 48x48 transparent panel that holds checkPanel; a click on either one toggles
        /// CheckState. It is visible when EraseAllowed is set or a help image is shown.
        /// </summary>
        UIPanel checkPanel1;
        public bool CheckState = false;
        bool EraseAllowed;

        public GPanelTaskMenuItemList(GFormMenu parentMenu)
            : base(parentMenu)
        {
            InitializeComponent();

            if (imageList == null)
            {
                imageList = new List<Image>();
                ResourceImage ri = new ResourceImage("Images.Help.", ".png");
                imageList = new List<Image>();
                imageList.Add(ri.LoadBitmapResource("Task00"));
                imageList.Add(ri.LoadBitmapResource("Task01"));
                imageList.Add(ri.LoadBitmapResource("Task02"));
                imageList.Add(ri.LoadBitmapResource("Task03"));
                imageList.Add(ri.LoadBitmapResource("Task04"));
                imageList.Add(ri.LoadBitmapResource("Task05"));
                imageList.Add(ri.LoadBitmapResource("Task06"));
                imageList.Add(ri.LoadBitmapResource("Task07"));
                imageList.Add(ri.LoadBitmapResource("Task08"));
                imageList.Add(ri.LoadBitmapResource("Task09"));
                imageList.Add(ri.LoadBitmapResource("Task10"));
                imageList.Add(ri.LoadBitmapResource("Task11"));
                imageList.Add(ri.LoadBitmapResource("Task12"));
                imageList.Add(ri.LoadBitmapResource("Task13"));
                imageList.Add(ri.LoadBitmapResource("Task14"));
                imageList.Add(ri.LoadBitmapResource("Task15"));
            }

            refreshBackground();
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            this.SuspendLayout();

            foreach (UILabel label in Parameter)
            {
                label.ForeColor = Colours.COLOR_TIME;
            }

            BackColor = Colours.COLOR_BUTTON;
            SetInformation(this.FullText, Caption.Text, EraseAllowed);
            checkPanel.BackColor = Colours.COLOR_TRANS;
            checkPanel.BorderColor = Colours.COLOR_CHECKBOX;

            ShowTick();
            this.ResumeLayout();
        }

        /// <summary>
        /// Splits str on commas without trimming and fills the labels in order: i walks the tokens
        /// and c walks the labels. A token that starts with "H=" (in any case) is never consumed,
        /// so it blanks every remaining label. Example: "S=Volt,M=Amp,H=3" gives Volt with the
        /// source icon, Amp with the measure icon, a blank third label and help image 3.
        /// </summary>
        public void SetInformation(string ft, string str, bool bEraseAllowed)
        {
            this.FullText = ft;
            this.Caption.Text = str;
            string temp = string.Empty;
            EraseAllowed = bEraseAllowed;

            string[] txt = str.Split(new char[] { ',' });

            try
            {
                UILabel label;
                int i = 0;
                for (int c = 0; c < Parameter.Length; c++) //0-2
                {
                    Color color = Colours.COLOR_TIME;
                    label = Parameter[c];

                    if (txt.Length > i && !txt[i].ToUpper().StartsWith("H="))
                    {
                        temp = txt[i++];
                        if (temp.Contains("CH1"))
                        {
                            color = Colours.COLOR_TASK_CH1;
                            temp = temp.Replace("CH1 ", "");
                        }
                        else if (temp.Contains("Switch"))
                        {
                            color = Colours.COLOR_TASK_CH1;
                        }
                        else if (temp.Contains("Vo 10"))
                        {
                            color = Colours.COLOR_TASK_CH2;
                        }
                        else if (temp.Contains("ID_P"))
                        {
                            color = Colours.COLOR_TASK_PRESSURE;
                            temp = temp.Replace("ID_P", DInstrument.TranslateTrim("ID_P"));
                        }
                        else if (temp.Contains("=IDOS") || temp.Contains("P-IDOS"))
                        {
                            color = Colours.COLOR_TASK_IDOS;
                        }
                        string temp2 = string.Empty;
                        // A token longer than 20 characters is cut to 20 characters plus "-". The
                        // rest goes on the next label if one is left, which uses up that label;
                        // otherwise the rest is dropped. Example: a 25-character token puts 20
                        // characters and "-" on this label and the last 5 on the next one.
                        if (temp.Length > 20)
                        {
                            temp2 = temp.Substring(20);
                            temp = temp.Substring(0, 20) + "-";
                        }

                        // The S= and M= prefixes are checked after the cut, so they still apply to
                        // long tokens.
                        if (temp.ToUpper().StartsWith("S="))
                        {
                            label.Image = ListIcons.GetSourceSmall();
                            label.Text = temp.Substring(2);
                        }
                        else if (temp.ToUpper().StartsWith("M="))
                        {
                            label.Image = ListIcons.GetMeasureSmall();
                            label.Text = temp.Substring(2);
                        }
                        else
                        {
                            label.Text = temp;

                            label.Image = ListIcons.GetBlank();
                        }
                        label.ForeColor = color;
                        if (temp2 != string.Empty && c + 1 < Parameter.Length)
                        {
                            c++;
                            label = Parameter[c];
                            label.Text = temp2;

                            label.Image = ListIcons.GetBlank();
                            label.ForeColor = color;
                        }
                    }
                    else
                    {
                        label.ForeColor = color;
                        label.Text = string.Empty;
                        label.Image = null;
                    }
                }
                bool bHelpDisplay = false;
                // The help index is read only from the last token and only when there are at least
                // two tokens, so a lone "H=3" shows no help image.
                if (txt.Length > 1)
                {
                    temp = txt[txt.Length - 1].ToUpper();
                    if (temp.StartsWith("H="))
                    {
                        // A non-numeric index throws here. The catch then blanks every label's
                        // text but leaves HelpImage and checkPanel1 visibility as they were.
                        int index = Int32.Parse((temp.Substring(2)));
                        // An index outside the list hides the help image instead of failing.
                        if (index >= 0 && index < imageList.Count)
                        {
                            HelpImage.Image = imageList[index];
                            bHelpDisplay = true;
                        }
                    }
                }
                HelpImage.Visible = bHelpDisplay;
                HelpImage.BringToFront();
                checkPanel1.Visible = (EraseAllowed ? true : bHelpDisplay);
            }
            catch (Exception)
            {
                foreach (UILabel lbl in Parameter)
                {
                    lbl.Text = string.Empty;
                }
            }
        }

        public override void refreshLanguage()
        {
            foreach (UILabel lbl in Parameter)
            {
                lbl.Font = Fonts.getInstance().aa20Bold;
            }
        }

        public override void resetLanguage()
        {
            refreshLanguage();
        }

        private void checkPanel_Click(object sender, UIMouseEventArgs e)
        {
            CheckState = !CheckState;
            ShowTick();
        }

        /// <summary>
        /// refreshBackground also calls this, so the tick stays in place across a colour refresh.
        /// </summary>
        private void ShowTick()
        {
            if (CheckState)
                checkPanel.BackgroundImage = ButtonIcons.GetTick();
            else
                checkPanel.BackgroundImage = null;
        }

        /// <summary>
        /// The help image sits 42 px (7 + 28 + 7) from the right so it clears the 28x28 checkbox.
        /// The first label spans 200 px at top 7, and the other two are indented 20 px at tops 27
        /// and 47.
        /// </summary>
        private void InitializeComponent()
        {
            Parameter = new Resco.UIElements.UILabel[3];
            this.HelpImage = new Resco.UIElements.UIImage();

            this.SuspendLayout();
            int iBorder = 7;
            int deltaTop = 7;

            int iH = 28;

            this.HelpImage.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Right, Resco.UIElements.VAlignment.Top, 0, deltaTop, iBorder + iH + deltaTop, 0, 75, 54);


            Caption.Visible = false; // Hide the base caption, we are using a custom method of display


            checkPanel = new UIPanel();
            checkPanel.BackColor = Colours.COLOR_TRANS;
            checkPanel.BackgroundImageLayout = Resco.UIElements.ImageLayout.Fit;
            checkPanel.BorderThickness = 2;
            checkPanel.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Right, Resco.UIElements.VAlignment.Top, 0, iBorder, deltaTop, 0, iH, iH);
            checkPanel.Name = "checkPanel";
            checkPanel.Padding = new Resco.UIElements.Thickness(2);
            checkPanel.RoundedCornerRadius = 3;

            checkPanel.Click += new Resco.UIElements.UIMouseEventHandler(checkPanel_Click);


            checkPanel1 = new UIPanel();
            checkPanel1.BackColor = Colours.COLOR_TRANS;
            checkPanel1.BorderThickness = 0;
            checkPanel1.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Right, Resco.UIElements.VAlignment.Top, 0, 0, 0, 0, 48, 48);
            checkPanel1.BringToFront();
            checkPanel1.Children.Add(checkPanel);
            checkPanel1.Click += new Resco.UIElements.UIMouseEventHandler(checkPanel_Click);

            this.Children.Add(checkPanel1);



            this.AllowedScrollDirection = Resco.UIElements.ScrollDirection.None;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.InactiveCaption;

            this.Children.Add(this.HelpImage);
            int i;
            for (i = 0; i < Parameter.Length; i++)
            {
                Parameter[i] = new Resco.UIElements.UILabel();
                Parameter[i].AutoSize = false;
                Parameter[i].Font = Fonts.getInstance().aa20Bold;
                Parameter[i].TextAlignment = Resco.Drawing.Alignment.MiddleBottom;
                Parameter[i].ImageAlignment = Resco.Drawing.Alignment.MiddleLeft;
                this.Children.Add(Parameter[i]);
            }


            int indent = 20;
            int W1 = 200;

            int H1 = 20;
            Parameter[0].Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, iBorder, deltaTop, 0, 0, W1, H1);
            Parameter[1].Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, iBorder + indent, deltaTop + H1, 0, 0, W1 - indent, H1);
            Parameter[2].Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, iBorder + indent, deltaTop + 2 * H1, 0, 0, W1 - indent, H1);

            this.Size = new System.Drawing.Size(266, 80);
            this.ResumeLayout();
        }

       
    }
}
