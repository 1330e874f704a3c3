/*
 * Lays out a 5 by 3 grid of keys under the entry box and sends every touch to the one virtual
 * key_Click, which subclasses override to act on the key; refreshBackground recolours the keys for
 * the theme.
 */
using System.Drawing;

using Resco.UIElements;

using NorleVel;

namespace Welvirix.Utilities.Keypads
{
    /// <summary>
    /// Base of the numeric keypads: 5 rows of 3 keys under the entry box.
    /// Row 0 holds backspace, "&gt;" and "+/-", rows 1-3 the digits 7-9, 4-6, 1-3, row 4 ".", "0" and "C".
    /// </summary>
    public abstract class NumericEntryFormBase : EntryFormBase
    {
        /// <summary>
        /// Indexed [row, column]: key [i, j] sits at x = 2 + 90j, y = 141 + 54i, so "C" at [4, 2]
        /// lands at (182, 357).
        /// </summary>
        protected UIButton[,] keys;
        protected string arrowLeftSymbol = "⌫";

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            string[,] keyText = new string[,]
            {
                { arrowLeftSymbol, ">", "+/-" },
                { "7", "8", "9" },
                { "4", "5", "6" },
                { "1", "2", "3" },
                { ".", "0", "C" }
            };
            int keySizeX = 88;
            int keySizeY = 52;
            int spacing = 2;
            keys = new UIButton[keyText.GetLength(0), keyText.GetLength(1)];
            for (int i = 0; i < keys.GetLength(0); i++)
            {
                for (int j = 0; j < keys.GetLength(1); j++)
                {
                    keys[i, j] = new UIButton();
                    keys[i, j].BorderThickness = 0;
                    keys[i, j].IsFocusable = false;
                    keys[i, j].Size = new Size(keySizeX, keySizeY);
                    keys[i, j].Location = new Point(2 + j * (keySizeX + spacing), 141 + i * (keySizeY + spacing));
                    keys[i, j].Name = "button" + i + j;
                    keys[i, j].Text = keyText[i, j];
                    keys[i, j].Font = Fonts.getInstance().aa28Bold;
                    keys[i, j].Click += new UIMouseEventHandler(this.key_Click);
                    elementPanel.Children.Add(keys[i, j]);
                }
            }
            keys[0, 0].Font = Fonts.getInstance().symbol26Bold;
        }

        /// <summary>
        /// Called when a key is touched; the key is the sender.
        /// </summary>
        protected virtual void key_Click(object sender, UIMouseEventArgs e)
        {
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            // Needs InitializeComponent to have filled keys first.
            foreach (UIButton btn in keys)
            {
                btn.BackColor = Colours.COLOR_BUTTON;
                btn.PressedBackground.BackColor = Colours.COLOR_BUTTON_PRESSED;
                btn.ForeColor = Colours.COLOR_CAPTION_TEXT;
            }
        }
    }
}
