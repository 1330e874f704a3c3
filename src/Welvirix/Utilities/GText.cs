using System;
using Resco.UIElements;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Welvirix.Controls;
using System.Drawing;
using NorleVel;

namespace Welvirix.Utilities
{
    /// <summary>
    /// Utility class for fitting text into a label
    /// </summary>
    static public class GText
    {
        /// <summary>
        /// Adjusts a label so its text fits within its bounding box.
        /// </summary>
        /// <param name="label">Text label wheer text and fontsize will be adjusted</param>
        /// <param name="text">The text to fit in the label</param>
        /// <param name="TextType">For use with "Select A" etc translations</param>
        static public void FitText(ref GUILabel label, String text, E_TEXT_TYPE TextType)
        {
            // The label's current text is trimmed. It is not replaced by text; only the font is
            // changed below.
            if (label.Text != null)
                label.Text = label.Text.Trim();

            // A null text is measured as an empty string, so the font search still runs.
            if (text != null)
                text = text.Trim();
            else
                text = string.Empty;

            // The starting font size is the label's content height in points. For example, a
            // content height of 40 means the search starts at size 40.
            float MaximumFontSize = Convert.ToSingle(label.ContentSize.Height);
            FitText(ref label, text, TextType, 10, MaximumFontSize);
        }

        /// <summary>
        /// Adjusts a label so its text fits within its bounding box.
        /// </summary>
        /// <param name="label">Text label where text and fontsize will be adjusted</param>
        /// <param name="text">The text to fit in the label</param>
        /// <param name="maxFontSize">Maximum the font will be adjusted to</param>
        /// <param name="minFontSize">Minimum the font will be adjusted to</param>
        /// <param name="TextType">For use with "Select A" etc translations</param>
        static public void FitText(ref GUILabel label, String text, E_TEXT_TYPE TextType,
                                                                float minFontSize,
                                                                float maxFontSize)
        {
            try
            {
                // Ensure we always have the appropriate font selected for the language support
                E_LANGUAGE language = Program.Instrument.GetLanguage();

                // Anti-aliased Arial Unicode MS with the default charset is the fallback for any
                // language not listed in the switch.
                LogFont logFont = new LogFont();

                logFont.Quality = LogFontQuality.AntiAliased;
                logFont.FaceName = "Arial Unicode MS";
                logFont.CharSet = LogFontCharSet.Default;

                switch (language)
                {
                    case E_LANGUAGE.LANGUAGE_CHINESE:
                    case E_LANGUAGE.LANGUAGE_JAPANESE:
                        logFont.FaceName = "Arial Unicode MS";
                        logFont.CharSet = LogFontCharSet.ChineseBig5;
                        break;
                    case E_LANGUAGE.LANGUAGE_RUSSIAN:
                    case E_LANGUAGE.LANGUAGE_CZECH:
                        logFont.FaceName = "Arial Unicode MS";
                        logFont.CharSet = LogFontCharSet.Russian;
                        break;
                    case E_LANGUAGE.LANGUAGE_KOREAN:
                        logFont.FaceName = "Malgun Gothic";
                        break;
                }

                // This overrides the language choice, including the Korean face, but keeps the
                // charset chosen above.
                if(TextType == E_TEXT_TYPE.AlphaNumericSymbol)
                {
                    logFont.FaceName = "Arial Unicode MS";
                }
                       
                // Find the appropriate font size for this text label
                float CurrentFontSize = maxFontSize;

                // Bold is measured here as well, so the size found matches the weight actually
                // drawn.
                logFont.Weight = LogFontWeight.Bold;
                // The cast drops any fraction. For example, 23.7 becomes a height of 23.
                logFont.Height = (int)CurrentFontSize;
                label.Font = logFont.ToFont();
                Size size = label.MeasureString(text);
                // Space taken by the label's image is not available to the text.
                int labelWidth = label.Width;
                if(label.Image != null)
                    labelWidth -= label.Image.Width;

                // The size shrinks one step at a time and is measured again each time. The loop
                // stops at the first size that fits both height and width, or once the size falls
                // below minFontSize.
                do
                {
                    if (size.Height > label.Height ||
                        size.Width > labelWidth)
                    {
                        // The text won't fit so we need to decrease the font size
                        // and measure the text again
                        CurrentFontSize -= 1;
                        logFont.Height = (int)CurrentFontSize;
                        label.Font = logFont.ToFont();
                        size = label.MeasureString(text);
                    }
                    else
                        break;
                }
                while (CurrentFontSize >= minFontSize);
            }
            catch
            {
                // Not sure about this try catch, i think re-sizing might
                // occur on different thread sometimes so we can just ignore
                // exceptions during this initial loading time
            }
        }    
    }
}
