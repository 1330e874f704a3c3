/*
 * Builds and holds one shared set of fonts and three element layouts for the instrument's screens,
 * choosing the font face and character set from the instrument language. The first call to
 * getInstance creates the object, and its constructor reads the language and calls SetFont.
 * SetFont can be called again later to rebuild every font for another language. Callers read the
 * public fields directly, so they must take the fonts from the instance after each SetFont call.
 */
using System.Drawing;
using Resco.UIElements;
using Resco.Drawing;
using Microsoft.WindowsCE.Forms;

namespace NorleVel
{
    public class Fonts
    {
        /// <summary>
        /// Filled lazily by getInstance and shared by every caller for the life of the program.
        /// </summary>
        static Fonts instance;
        public System.Drawing.Font aaCaption;           // 34pt bold
        public System.Drawing.Font aaMenu;
        public System.Drawing.Font aaDashboardTile;
        public System.Drawing.Font aaTime;              // 13pt bold
        public System.Drawing.Font aaDate;              // 13pt bold
        public System.Drawing.Font aaDateEntry;         // 18pt bold
        public System.Drawing.Font aa36Bold;            // 36pt bold
        public System.Drawing.Font aa36BoldUnicode;     // 36pt bold unicode        
        public System.Drawing.Font aa42Bold;
        public System.Drawing.Font aa48Bold;            // 48pt bold
        public System.Drawing.Font aa20Bold;
        public System.Drawing.Font symbol24Bold;    
        public System.Drawing.Font aa20BoldUnicode;     // 20pt bold
        public System.Drawing.Font aa22Bold;
        public System.Drawing.Font aa26Bold;
        public System.Drawing.Font aa28Bold;            // 28pt bold
        public System.Drawing.Font LogStatusBarFont;    // text status bar on Logger Screens     
        public System.Drawing.Font symbol12Bold;
        public System.Drawing.Font symbol26Bold;

        /// <summary>
        /// Language passed to the most recent SetFont call; it is only read by the switch that
        /// picks face and charset.
        /// </summary>
        E_LANGUAGE m_eLanguage;
        public ElementLayout CAPTION_LAYOUT;//caption panel
        public ElementLayout SCROLLBAR_LAYOUT;//scrollbar - attaches immediately below caption
        public ElementLayout STATUSBAR_LAYOUT;

        /// <summary>
        /// Private, so getInstance is the only way to create the object; the language is read once
        /// here, at first use.
        /// </summary>
        Fonts()
        {
            SetFont(Program.Instrument.GetLanguage());
        }

        /// <summary>
        /// Every font field and layout field is replaced with a new object, so controls that
        /// already hold a font from an earlier call keep the old one until they read the field
        /// again.
        /// </summary>
        public void SetFont(E_LANGUAGE eLanguage)
        {
            m_eLanguage = eLanguage;

            // One LogFont is reused for every font below: each block changes only Weight and
            // Height before ToFont, so the face and charset picked by the switch carry into every
            // font built after it.
            LogFont font = new LogFont();
            font.Quality = LogFontQuality.AntiAliased;
            font.FaceName = "Arial Unicode MS";
            font.CharSet = LogFontCharSet.Default;

            // Japanese and Chinese share the Big5 charset, Czech and Russian share Cyrillic, and
            // Korean changes only the face and keeps the default charset; any other language keeps
            // the defaults set above.
            switch (m_eLanguage)
            {
                case E_LANGUAGE.LANGUAGE_JAPANESE:
                case E_LANGUAGE.LANGUAGE_CHINESE:
                    font.FaceName = "Arial Unicode MS";
                    font.CharSet = LogFontCharSet.ChineseBig5;
                    break;

                case E_LANGUAGE.LANGUAGE_CZECH:
                case E_LANGUAGE.LANGUAGE_RUSSIAN:
                    font.FaceName = "Arial Unicode MS";
                    font.CharSet = LogFontCharSet.Cyrillic;
                    break;

                case E_LANGUAGE.LANGUAGE_KOREAN:
                    font.FaceName = "Malgun Gothic";
                    break;
            }

   
            font.Weight = LogFontWeight.Normal;
            font.Height = 11;
            LogStatusBarFont = font.ToFont();            

            font.Weight = LogFontWeight.Bold;
            font.Height = 20;
            aa20Bold = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 22;
            aa22Bold = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 26;
            aa26Bold = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 28;
            aa28Bold = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 34;
            aaCaption = font.ToFont();

            font.Weight = LogFontWeight.Normal;
            font.Height = 16;
            aaDashboardTile = font.ToFont();

            font.Weight = LogFontWeight.Normal;
            font.Height = 27;
            aaMenu = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 13;
            aaTime = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 13;
            aaDate = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 18;
            aaDateEntry = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 36;
            aa36Bold = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 23;
            aa42Bold = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 48;
            aa48Bold = font.ToFont();

            // Face and charset are reset here, so these two fonts are the same in every language,
            // and any font built after this point would no longer follow the language.
            font.Weight = LogFontWeight.Bold;
            font.Height = 20;
            font.FaceName = "Arial Unicode MS";
            font.CharSet = LogFontCharSet.Default;
            aa20BoldUnicode = font.ToFont();

            font.Weight = LogFontWeight.Bold;
            font.Height = 36;
            font.FaceName = "Arial Unicode MS";
            font.CharSet = LogFontCharSet.Default;
            aa36BoldUnicode = font.ToFont();

            // These three are built with the Font constructor from a point size rather than
            // through the LogFont, so neither the language switch nor the anti-aliased quality
            // setting above applies to them.
            symbol12Bold = new System.Drawing.Font("Arial Unicode MS", 12, System.Drawing.FontStyle.Bold);

            symbol24Bold = new System.Drawing.Font("Arial Unicode MS", 24, System.Drawing.FontStyle.Bold);

            symbol26Bold = new System.Drawing.Font("Arial Unicode MS", 26, System.Drawing.FontStyle.Bold);

            // The offset 3, 8 and size 266 by 70 match the location and size GUIMenu gives its
            // caption panel.
            CAPTION_LAYOUT = new ElementLayout(
                    HAlignment.Left,
                    VAlignment.Top,
                    3, 8, 0, 0,
                    266, 70
                );

            //attaches immediately below caption
            SCROLLBAR_LAYOUT = new ElementLayout(HAlignment.Left,
                    VAlignment.Top,
                    3, 0, 0, 0,
                    266, 8
                );

            // Same as the scrollbar layout except for 19 in the second offset argument.
            STATUSBAR_LAYOUT = new ElementLayout(HAlignment.Left,
                    VAlignment.Top,
                    3, 19, 0, 0,
                    266, 8
                );
        }

        /// <summary>
        /// The first call builds the instance, which also builds every font; later calls return the
        /// same object. To switch language, call SetFont on this instance.
        /// </summary>
        public static Fonts getInstance()
        {
            if (instance == null)
            {
                instance = new Fonts();
            }

            return instance;
        }
    }
}
