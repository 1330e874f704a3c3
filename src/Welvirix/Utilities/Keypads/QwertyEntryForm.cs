/*
 * Implements an on-screen QWERTY keypad form that edits the text in NumberEntryBox, inherited from
 * EntryFormBase. InitializeComponent lays out a fixed 4×10 array of buttons through createKeyPad,
 * and setKeys relabels them from kbType and kbState. Every button routes to key_Click, which edits
 * the text at the caret and then calls checkLimits. checkLimits rolls back any press that would
 * exceed maxLength. Callers open the form with ShowForQwerty and read the text back with
 * GetResultString.
 */
using Welvirix.Utilities;

namespace Welvirix.Utilities.Keypads
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Resco.UIElements;
    using System.Drawing;
    using NorleVel;


    /// <summary>
    /// Keypad form whose keys insert text at the caret of the inherited NumberEntryBox, with a
    /// per-call length limit and an optional multiline mode.
    /// </summary>
    public class QwertyEntryForm : EntryFormBase
    {
        /// <summary>
        /// Largest allowed text length, set by each ShowForQwerty call and enforced by checkLimits
        /// after every key press.
        /// </summary>
        int maxLength;
        /// <summary>
        /// Case page of the keypad. With KBTYPE.NUMBER, LOWER shows digits and punctuation, and
        /// UPPER shows brackets and extra symbols.
        /// </summary>
        enum KBSTATE { LOWER, UPPER };
        enum KBTYPE { LETTER, NUMBER };
        /// <summary>
        /// Buttons indexed [row, column]. Row 3 holds the shift, space, mode and enter keys, and
        /// unused cells are hidden.
        /// </summary>
        UIButton[,] keys;
        UIUniformGrid keypadGrid;
        /// <summary>
        /// Text as it was before the latest key press. checkLimits restores it when that press made
        /// the text too long.
        /// </summary>
        string previousInput;
        /// <summary>
        /// These symbols are both the labels of the special keys and how key_Click recognises
        /// backspace, space and enter. If setKeys gives a letter key the same text, that key acts
        /// as the special key.
        /// </summary>
        protected string arrowLeftSymbol = "⌫";
        protected string arrowUpSymbol = "↑";
        protected string enterSymbol = "↲";
        protected string spaceBarSymbol = "┗━━━┛";
        KBTYPE kbType;
        KBSTATE kbState;
        /// <summary>
        /// True while text preloaded by ShowForQwerty is still fully selected. The next backspace,
        /// space or character key then clears the box before acting.
        /// </summary>
        bool resetDisplay;

        private System.ComponentModel.IContainer components;

        public QwertyEntryForm()
        {
        }

        /// <summary>
        /// Calls the base setup first so that elementPanel and NumberEntryBox exist before the
        /// keypad is built on them. The keyboard starts on the upper-case letter page.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            kbType = KBTYPE.LETTER;
            kbState = KBSTATE.UPPER;

            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "TimeEntryForm";


            // keypad

            //// keypad container

            keypadGrid = new UIUniformGrid();
            ((UIScrollView)elementPanel).AllowedScrollDirection = ScrollDirection.None;
            elementPanel.Children.Add(keypadGrid);
            keypadGrid.Rows = 4;
            keypadGrid.Columns = 10;
            keypadGrid.BorderThickness = 0;
            keypadGrid.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, 141 + 17, 0, 0, 240 + 26, 257);

            NumberEntryBox.CaretWidth = 2;
            NumberEntryBox.TextAlignment = Resco.Drawing.Alignment.TopRight;
            createKeyPad();
        }

        /// <summary>
        /// Empty override, so text changes trigger nothing in this class. The length limit is
        /// checked in key_Click instead.
        /// </summary>
        protected override void NumberEntryBox_TextChanged(object sender, EventArgs e)
        {
        }

        protected override void NumberEntryBox_Click(object sender, UIMouseEventArgs e)
        {
            // Tapping the entry box ends replace-on-first-key mode, so later keys edit the
            // preloaded text at the caret.
            resetDisplay = false;
        }

        /// <summary>
        /// Shared handler for every key. Shift and mode keys are told apart by Name, while
        /// backspace, space and enter are told apart by their Text. Any other key inserts its own
        /// label at the caret. Each press ends with a length check that can undo the edit.
        /// </summary>
        void key_Click(object sender, UIMouseEventArgs e)
        {
            // Snapshot taken before any change, so checkLimits can roll back exactly this one
            // press.
            previousInput = NumberEntryBox.Text;
            int temp2 = NumberEntryBox.SelectionStart;
            UIButton btn = (UIButton)sender;
            StringBuilder sb;

            // Collapses any selection to a plain caret, so the insert and delete below act at
            // SelectionStart only.
            NumberEntryBox.SelectionLength = 0;
            if (btn.Name == "state")
            {
                switch (kbState)
                {
                    case KBSTATE.UPPER:
                        btn.Text = "abc";
                        kbState = KBSTATE.LOWER;
                        break;
                    case KBSTATE.LOWER:
                        btn.Text = "ABC";
                        kbState = KBSTATE.UPPER;
                        break;

                }
                // Only the case page changes here. kbType stays the same, so on the number layout
                // this flips between digits and bracket symbols.
                setKeys();
            }
            else if (btn.Name == "type")
            {
                // Switching layout always lands on the LOWER page, which is lowercase letters or
                // the digit row.
                kbState = KBSTATE.LOWER;
                switch (kbType)
                {
                    case KBTYPE.LETTER:
                        btn.Text = "123";
                        kbType = KBTYPE.NUMBER;
                        break;
                    case KBTYPE.NUMBER:
                        btn.Text = "Sym";
                        kbType = KBTYPE.LETTER;
                        break;
                }
                setKeys();
            }
            else if (btn.Text.Equals(arrowLeftSymbol))
            {
                // With preloaded text still selected, backspace clears everything instead of
                // deleting one character.
                if (resetDisplay)
                {
                    resetDisplay = false;
                    NumberEntryBox.Text = "";
                }
                // Nothing to delete when the box is empty or the caret is at position 0.
                if (NumberEntryBox.Text.Length != 0 &&
                    NumberEntryBox.SelectionStart != 0)
                {
                    int temp = NumberEntryBox.SelectionStart;
                    sb = new StringBuilder(NumberEntryBox.Text);
                    // Removes the character just before the caret. For example, "abc" with the
                    // caret at 2 becomes "ac".
                    sb.Remove(NumberEntryBox.SelectionStart - 1, 1);
                    NumberEntryBox.Text = sb.ToString();
                    // temp equals the new length + 1 only when the caret was at the end of the old
                    // text. For "abc" with the caret at 3, temp is 3 and the new length is 2, so
                    // the Select call is skipped. For any other caret position, the caret is moved
                    // back one.
                    if (temp != NumberEntryBox.Text.Length + 1)
                        NumberEntryBox.Select(NumberEntryBox.SelectionStart - 1, 0);
                }
            }
            else if (btn.Text.Equals(spaceBarSymbol))
            {
                if (resetDisplay)
                {
                    resetDisplay = false;
                    NumberEntryBox.Text = "";
                }
                // Inserts a space at the caret and then advances the caret by one from the
                // SelectionStart read after the Text assignment.
                sb = new StringBuilder(NumberEntryBox.Text);
                sb.Insert(NumberEntryBox.SelectionStart, " ");
                NumberEntryBox.Text = sb.ToString();
                NumberEntryBox.Select((NumberEntryBox.SelectionStart) + 1, 0);

            }
            else if (btn.Text.Equals(enterSymbol))
            {
                // Enter does not consult resetDisplay, so the newline is inserted into the
                // preloaded text at the caret. This branch does not check the multiLine setting.
                sb = new StringBuilder(NumberEntryBox.Text);
                sb.Insert(NumberEntryBox.SelectionStart, "\n");
                NumberEntryBox.Text = sb.ToString();
                NumberEntryBox.Select((NumberEntryBox.SelectionStart) + 1, 0);
            }
            else
            {
                // First character after ShowForQwerty replaces the preloaded text, unless the user
                // tapped the box first.
                if (resetDisplay)
                {
                    resetDisplay = false;
                    NumberEntryBox.Text = "";
                }
                {
                    // Inserts the key's whole label at the caret, then advances the caret by one.
                    sb = new StringBuilder(NumberEntryBox.Text);
                    sb.Insert(NumberEntryBox.SelectionStart, btn.Text);
                    NumberEntryBox.Text = sb.ToString();
                    NumberEntryBox.Select((NumberEntryBox.SelectionStart) + 1, 0);
                }
            }

            temp2 = NumberEntryBox.SelectionStart;
            // Runs after every key, including shift and mode. For example, with maxLength 5 and
            // "hello" shown, typing "x" gives 6 characters, so the text reverts to "hello".
            NumberEntryBox.Text = checkLimits(NumberEntryBox.Text);
            NumberEntryBox.ScrollToCaret();
        }
        /// <summary>
        /// Prepares the form for one editing session and then shows it through the base Show
        /// method, returning its DialogResult. kbType is kept from the previous session, and only
        /// the case page is reset.
        /// </summary>
        public DialogResult ShowForQwerty(string title, string text, int maxLength, bool multiLine)
        {
            // Arms replace-on-first-key mode. It pairs with the select-all below, so the initial
            // text is visibly selected.
            resetDisplay = true;
            NumberEntryBox.Text = text;
            this.maxLength = maxLength;
            // Cleared so that no stale snapshot from an earlier session can be restored.
            previousInput = string.Empty;

            // setKeys must run after kbState is reset, or the labels would show the old page.
            kbState = KBSTATE.LOWER;
            setKeys();
            NumberEntryBox.Select(0, NumberEntryBox.Text.Length);
            NumberEntryBox.EnableScroll = true;

            // Newlines can still be inserted by the enter key when multiLine is false. This flag
            // only sets the box's Multiline property.
            if (multiLine)
                NumberEntryBox.Multiline = true;
            else
                NumberEntryBox.Multiline = false;

            return Show(title);
        }
        /// <summary>
        /// Reads the box directly, so the value reflects the last edit, including any rollback by
        /// checkLimits.
        /// </summary>
        public string GetResultString()
        {
            return NumberEntryBox.Text;
        }

        /// <summary>
        /// Builds all 40 buttons on a fixed pixel layout and attaches them to elementPanel. It then
        /// hides unused cells and reshapes the bottom-row and delete keys. Keys are 26×68 with a
        /// 1-pixel gap, so each column step is 27 pixels and each row step is 69 pixels.
        /// </summary>
        void createKeyPad()
        {

            keys = new UIButton[4, 10];
            int offsetPosX = 3;
            int offsetPosY = 141;
            int keySizeX = 26;
            int keySizeY = 68;
            int special_keySizeY = 48;
            int spacing = 1;
            // Row start X values are {1, 13, 40, 1}, which stagger rows 1 and 2 as on a physical
            // keyboard. For example, keys[2,0] sits at X=40 and keys[2,6] sits at 40+6×27=202.
            int[] key_x = new int[] { 1, keySizeX / 2, (keySizeX / 2) + keySizeX + spacing, 1 };
            // Row Y values come out as 141, 210, 279 and 348.
            for (int i = 0; i < keys.GetLength(0); i++)
            {
                offsetPosX = key_x[i];

                for (int j = 0; j < keys.GetLength(1); j++)
                {

                    keys[i, j] = new UIButton();
                    keys[i, j].BorderThickness = 0;
                    keys[i, j].IsFocusable = false;
                    keys[i, j].Size = new Size(keySizeX, keySizeY);
                    keys[i, j].Location = new Point(offsetPosX, offsetPosY);
                    // Default names concatenate indices, for example "button27". The shift and
                    // mode keys are renamed below because key_Click matches them by Name.
                    keys[i, j].Name = "button" + i + j;
                    keys[i, j].TabStop = false;
                    // Every button, including later-hidden ones, shares one handler, so key roles
                    // depend only on Name and Text.
                    keys[i, j].Click += new UIMouseEventHandler(this.key_Click);
                    keys[i, j].Font = Fonts.getInstance().aa26Bold;

                    elementPanel.Children.Add(keys[i, j]);

                    offsetPosX += keySizeX + spacing;
                }
                offsetPosY += keySizeY + spacing;
            }
            // Hiding cells leaves rows of 10, 9 and 8 keys. Row 2's eighth cell becomes delete.
            keys[1, 9].Visible = false;
            keys[2, 8].Visible = false;
            keys[2, 9].Visible = false;

            // Row 3 keeps only cells 0–3 as shift, space, mode and enter.
            keys[3, 4].Visible = false;
            keys[3, 5].Visible = false;
            keys[3, 6].Visible = false;
            keys[3, 7].Visible = false;
            keys[3, 8].Visible = false;
            keys[3, 9].Visible = false;

            //del
            Point loc = keys[2, 6].Location;
            // Delete is placed one column step after keys[2,6], which is X=229 on row Y=279.
            offsetPosY = loc.Y;
            offsetPosX = keys[2, 6].Location.X + keySizeX + spacing;
            keys[2, 7].Text = arrowLeftSymbol;
            keys[2, 7].Font = Fonts.getInstance().symbol26Bold;
            // Delete is 26+13+1=40 pixels wide, so it ends at X=269.
            keys[2, 7].Size = new Size(keySizeX + (keySizeX / 2) + spacing, keySizeY);
            keys[2, 7].Location = new Point(offsetPosX, offsetPosY);


            // Bottom row restarts at X=1 with Y=279+69=348. These keys are 48 pixels tall instead
            // of 68.
            offsetPosX = 1;
            offsetPosY += keySizeY + spacing;

            //up
            keys[3, 0].Text = arrowUpSymbol;
            keys[3, 0].Font = Fonts.getInstance().symbol26Bold;
            // Shift spans two key widths plus a gap, which is 53 pixels. The next key starts at
            // 1+53+1=55.
            keys[3, 0].Size = new Size(keySizeX + spacing + keySizeX, special_keySizeY);
            keys[3, 0].Location = new Point(offsetPosX, offsetPosY);
            keys[3, 0].Name = "state";
            // Each bottom-row key advances X by its own width plus a gap. This puts space at 55,
            // mode at 136 and enter at 218.
            offsetPosX += keys[3, 0].Size.Width + 1;

            //spacebar
            keys[3, 1].Text = spaceBarSymbol;
            keys[3, 1].Font = Fonts.getInstance().symbol12Bold;
            // Space and mode are each 2×27+26=80 pixels wide.
            keys[3, 1].Size = new Size(2 * (keySizeX + spacing) + keySizeX, special_keySizeY);
            keys[3, 1].Location = new Point(offsetPosX, offsetPosY);
            offsetPosX += keys[3, 1].Size.Width + 1;


            //123
            keys[3, 2].Text = "?123";
            keys[3, 2].Size = new Size(2 * (keySizeX + spacing) + keySizeX, special_keySizeY);
            keys[3, 2].Location = new Point(offsetPosX, offsetPosY);
            keys[3, 2].Name = "type";
            // Enter starts at 136+80+2=218 and ends at 271.
            offsetPosX += keys[3, 2].Size.Width + 2;


            //enter
            keys[3, 3].Text = enterSymbol;
            keys[3, 3].Font = Fonts.getInstance().symbol12Bold;
            keys[3, 3].Size = new Size(keySizeX + spacing + keySizeX, special_keySizeY);
            keys[3, 3].Location = new Point(offsetPosX, offsetPosY);

            // Applies the starting labels from the kbType and kbState set in InitializeComponent.
            setKeys();

        }

        /// <summary>
        /// Writes labels for one of four pages chosen by kbType and kbState. Most labels come from
        /// DInstrument.GetLanguageString. Cells 2,7 and 3,0–3,2 are rewritten on every page, so
        /// key_Click can still find backspace by its text.
        /// </summary>
        void setKeys()
        {
            // keys[3,3] is relabelled only on the number pages. On the letter pages it keeps the
            // enter symbol set by createKeyPad.
            switch (kbType)
            {
                case KBTYPE.LETTER:
                    switch (kbState)
                    {
                        case KBSTATE.UPPER:

                            keys[0, 0].Text = DInstrument.GetLanguageString("ID_LETTER_CQ");
                            keys[0, 1].Text = DInstrument.GetLanguageString("ID_LETTER_CW");
                            keys[0, 2].Text = DInstrument.GetLanguageString("ID_LETTER_CE");
                            keys[0, 3].Text = DInstrument.GetLanguageString("ID_LETTER_CR");
                            keys[0, 4].Text = DInstrument.GetLanguageString("ID_LETTER_CT");
                            keys[0, 5].Text = DInstrument.GetLanguageString("ID_LETTER_CY");
                            keys[0, 6].Text = DInstrument.GetLanguageString("ID_LETTER_CU");
                            keys[0, 7].Text = DInstrument.GetLanguageString("ID_LETTER_CI");
                            keys[0, 8].Text = DInstrument.GetLanguageString("ID_LETTER_CO");
                            keys[0, 9].Text = DInstrument.GetLanguageString("ID_LETTER_CP");

                            keys[1, 0].Text = DInstrument.GetLanguageString("ID_LETTER_CA");
                            keys[1, 1].Text = DInstrument.GetLanguageString("ID_LETTER_CS");
                            keys[1, 2].Text = DInstrument.GetLanguageString("ID_LETTER_CD");
                            keys[1, 3].Text = DInstrument.GetLanguageString("ID_LETTER_CF");
                            keys[1, 4].Text = DInstrument.GetLanguageString("ID_LETTER_CG");
                            keys[1, 5].Text = DInstrument.GetLanguageString("ID_LETTER_CH");
                            keys[1, 6].Text = DInstrument.GetLanguageString("ID_LETTER_CJ");
                            keys[1, 7].Text = DInstrument.GetLanguageString("ID_LETTER_CK");
                            keys[1, 8].Text = DInstrument.GetLanguageString("ID_LETTER_CL");

                            keys[2, 0].Text = DInstrument.GetLanguageString("ID_LETTER_CZ");
                            keys[2, 1].Text = DInstrument.GetLanguageString("ID_LETTER_CX");
                            keys[2, 2].Text = DInstrument.GetLanguageString("ID_LETTER_CC");
                            keys[2, 3].Text = DInstrument.GetLanguageString("ID_LETTER_CV");
                            keys[2, 4].Text = DInstrument.GetLanguageString("ID_LETTER_CB");
                            keys[2, 5].Text = DInstrument.GetLanguageString("ID_LETTER_CN");
                            keys[2, 6].Text = DInstrument.GetLanguageString("ID_LETTER_CM");
                            keys[2, 7].Text = arrowLeftSymbol;

                            keys[3, 0].Text = arrowUpSymbol;
                            keys[3, 1].Text = spaceBarSymbol;
                            keys[3, 2].Text = "?123";
                            break;
                        case KBSTATE.LOWER:
                            keys[0, 0].Text = DInstrument.GetLanguageString("ID_LETTER_SQ");
                            keys[0, 1].Text = DInstrument.GetLanguageString("ID_LETTER_SW");
                            keys[0, 2].Text = DInstrument.GetLanguageString("ID_LETTER_SE");
                            keys[0, 3].Text = DInstrument.GetLanguageString("ID_LETTER_SR");
                            keys[0, 4].Text = DInstrument.GetLanguageString("ID_LETTER_ST");
                            keys[0, 5].Text = DInstrument.GetLanguageString("ID_LETTER_SY");
                            keys[0, 6].Text = DInstrument.GetLanguageString("ID_LETTER_SU");
                            keys[0, 7].Text = DInstrument.GetLanguageString("ID_LETTER_SI");
                            keys[0, 8].Text = DInstrument.GetLanguageString("ID_LETTER_SO");
                            keys[0, 9].Text = DInstrument.GetLanguageString("ID_LETTER_SP");

                            keys[1, 0].Text = DInstrument.GetLanguageString("ID_LETTER_SA");
                            keys[1, 1].Text = DInstrument.GetLanguageString("ID_LETTER_SS");
                            keys[1, 2].Text = DInstrument.GetLanguageString("ID_LETTER_SD");
                            keys[1, 3].Text = DInstrument.GetLanguageString("ID_LETTER_SF");
                            keys[1, 4].Text = DInstrument.GetLanguageString("ID_LETTER_SG");
                            keys[1, 5].Text = DInstrument.GetLanguageString("ID_LETTER_SH");
                            keys[1, 6].Text = DInstrument.GetLanguageString("ID_LETTER_SJ");
                            keys[1, 7].Text = DInstrument.GetLanguageString("ID_LETTER_SK");
                            keys[1, 8].Text = DInstrument.GetLanguageString("ID_LETTER_SL");

                            keys[2, 0].Text = DInstrument.GetLanguageString("ID_LETTER_SZ");
                            keys[2, 1].Text = DInstrument.GetLanguageString("ID_LETTER_SX");
                            keys[2, 2].Text = DInstrument.GetLanguageString("ID_LETTER_SC");
                            keys[2, 3].Text = DInstrument.GetLanguageString("ID_LETTER_SV");
                            keys[2, 4].Text = DInstrument.GetLanguageString("ID_LETTER_SB");
                            keys[2, 5].Text = DInstrument.GetLanguageString("ID_LETTER_SN");
                            keys[2, 6].Text = DInstrument.GetLanguageString("ID_LETTER_SM");
                            keys[2, 7].Text = arrowLeftSymbol;

                            keys[3, 0].Text = arrowUpSymbol;
                            keys[3, 1].Text = spaceBarSymbol;
                            keys[3, 2].Text = "?123";
                            break;

                    }
                    break;
                case KBTYPE.NUMBER:
                    switch (kbState)
                    {
                        // Number layout LOWER page shows digits on the top row and punctuation
                        // below.
                        case KBSTATE.LOWER:
                            keys[0, 0].Text = DInstrument.GetLanguageString("ID_LETTER_S1");
                            keys[0, 1].Text = DInstrument.GetLanguageString("ID_LETTER_S2");
                            keys[0, 2].Text = DInstrument.GetLanguageString("ID_LETTER_S3");
                            keys[0, 3].Text = DInstrument.GetLanguageString("ID_LETTER_S4");
                            keys[0, 4].Text = DInstrument.GetLanguageString("ID_LETTER_S5");
                            keys[0, 5].Text = DInstrument.GetLanguageString("ID_LETTER_S6");
                            keys[0, 6].Text = DInstrument.GetLanguageString("ID_LETTER_S7");
                            keys[0, 7].Text = DInstrument.GetLanguageString("ID_LETTER_S8");
                            keys[0, 8].Text = DInstrument.GetLanguageString("ID_LETTER_S9");
                            keys[0, 9].Text = DInstrument.GetLanguageString("ID_LETTER_S0");

                            keys[1, 0].Text = "!";
                            keys[1, 1].Text = DInstrument.GetLanguageString("ID_LETTER_BACKSLASH");
                            keys[1, 2].Text = "£";
                            keys[1, 3].Text = "$";
                            keys[1, 4].Text = "%";
                            keys[1, 5].Text = "^";
                            keys[1, 6].Text = "&";
                            keys[1, 7].Text = "*";
                            keys[1, 8].Text = "(";

                            keys[2, 0].Text = ")";
                            keys[2, 1].Text = DInstrument.GetLanguageString("ID_LETTER_MINUS");
                            keys[2, 2].Text = "_";
                            keys[2, 3].Text = DInstrument.GetLanguageString("ID_LETTER_EQUAL");
                            keys[2, 4].Text = "+";
                            keys[2, 5].Text = ":";
                            keys[2, 6].Text = DInstrument.GetLanguageString("ID_LETTER_SEMICOLON");
                            keys[2, 7].Text = arrowLeftSymbol;


                            keys[3, 0].Text = arrowUpSymbol;
                            keys[3, 1].Text = spaceBarSymbol;
                            keys[3, 2].Text = DInstrument.GetLanguageString("ID_LETTER_ALPHABETS");
                            keys[3, 3].Text = enterSymbol;
                            break;
                        // Number layout UPPER page, reached with the shift key while on numbers.
                        case KBSTATE.UPPER:
                            keys[0, 0].Text = "{";
                            keys[0, 1].Text = "}";
                            keys[0, 2].Text = DInstrument.GetLanguageString("ID_LETTER_OPENBRACKET");
                            keys[0, 3].Text = DInstrument.GetLanguageString("ID_LETTER_CLOSEBRACKET");
                            keys[0, 4].Text = DInstrument.GetLanguageString("ID_LETTER_SINGLEQUOTE");
                            keys[0, 5].Text = "@";
                            keys[0, 6].Text = "#";
                            keys[0, 7].Text = DInstrument.GetLanguageString("ID_LETTER_TILDE");
                            keys[0, 8].Text = "<";
                            keys[0, 9].Text = ">";

                            keys[1, 0].Text = ",";
                            keys[1, 1].Text = DInstrument.GetLanguageString("ID_LETTER_DOT");
                            keys[1, 2].Text = DInstrument.GetLanguageString("ID_LETTER_SLASH");
                            keys[1, 3].Text = "?";
                            keys[1, 4].Text = "\\";
                            keys[1, 5].Text = "|";
                            // Cells with empty labels still fall through to the general insert
                            // branch of key_Click when pressed.
                            keys[1, 6].Text = "";
                            keys[1, 7].Text = "";
                            keys[1, 8].Text = "";

                            keys[2, 0].Text = "";
                            keys[2, 1].Text = "";
                            keys[2, 2].Text = "";
                            keys[2, 3].Text = "";
                            keys[2, 4].Text = "";
                            keys[2, 5].Text = "";
                            keys[2, 6].Text = "";
                            keys[2, 7].Text = arrowLeftSymbol;

                            keys[3, 0].Text = arrowUpSymbol;
                            keys[3, 1].Text = spaceBarSymbol;
                            keys[3, 2].Text = DInstrument.GetLanguageString("ID_LETTER_ALPHABETS");
                            keys[3, 3].Text = enterSymbol;
                            break;

                    }
                    break;
            }

        }
        /// <summary>
        /// Accepts the edited text only if it fits within maxLength. Otherwise it returns the
        /// snapshot taken at the start of the current key press. Text exactly maxLength long is
        /// kept.
        /// </summary>
        string checkLimits(string qwertyString)
        {
            string returnString = qwertyString;
            if (qwertyString.Length > maxLength)
            {
                returnString = previousInput;
            }


            return returnString;
        }
        /// <summary>
        /// Reapplies theme colours after the base refresh. The loop walks all 40 buttons, including
        /// hidden ones, so they match if shown later.
        /// </summary>
        public override void refreshBackground()
        {
            base.refreshBackground();

            keypadGrid.BorderColor = Color.Transparent;

            foreach (UIButton btn in keys)
            {
                btn.BackColor = Colours.COLOR_BUTTON;
                btn.PressedBackground.BackColor = Colours.COLOR_BUTTON_PRESSED;
                btn.ForeColor = Colours.COLOR_CAPTION_TEXT;
            }

        }



        /// <summary>
        /// Disposes the components container created in InitializeComponent, then lets the base
        /// class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
