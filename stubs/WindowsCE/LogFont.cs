// Part of the stand-in for Microsoft.WindowsCE.Forms: the LOGFONT description of a font and its enums.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// Font weights of a LOGFONT.
    /// </summary>
    public enum LogFontWeight
    {
        DoNotCare = 0,
        Thin = 100,
        ExtraLight = 200,
        Light = 300,
        Normal = 400,
        Regular = 400,
        Medium = 500,
        SemiBold = 600,
        Bold = 700,
        ExtraBold = 800,
        Heavy = 900
    }

    /// <summary>
    /// Character sets of a LOGFONT.
    /// </summary>
    public enum LogFontCharSet : byte
    {
        ANSI = 0,
        Default = 1,
        Symbol = 2,
        ShiftJis = 128,
        Hangeul = 129,
        GB2312 = 134,
        ChineseBig5 = 136,
        Greek = 161,
        Turkish = 162,
        Hebrew = 177,
        Arabic = 178,
        Baltic = 186,
        Russian = 204,
        Cyrillic = 204,
        Thai = 222,
        EastEurope = 238
    }

    /// <summary>
    /// Output qualities of a LOGFONT.
    /// </summary>
    public enum LogFontQuality : byte
    {
        Default = 0,
        Draft = 1,
        Proof = 2,
        NonAntiAliased = 3,
        AntiAliased = 4,
        ClearType = 5
    }

    /// <summary>
    /// A font description with the sequential layout of the Win32 LOGFONT structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public class LogFont
    {
        /// <summary>Cell height (positive) or character height (negative), in pixels.</summary>
        public int Height;
        /// <summary>Average character width; 0 picks it from the height.</summary>
        public int Width;
        /// <summary>Angle of the text line, in tenths of a degree.</summary>
        public int Escapement;
        /// <summary>Angle of each character, in tenths of a degree.</summary>
        public int Orientation;
        /// <summary>Weight.</summary>
        public LogFontWeight Weight;
        /// <summary>Non-zero for italic.</summary>
        public byte Italic;
        /// <summary>Non-zero for underlined.</summary>
        public byte Underline;
        /// <summary>Non-zero for struck out.</summary>
        public byte StrikeOut;
        /// <summary>Character set.</summary>
        public LogFontCharSet CharSet;
        /// <summary>Output precision.</summary>
        public byte OutPrecision;
        /// <summary>Clipping precision.</summary>
        public byte ClipPrecision;
        /// <summary>Output quality.</summary>
        public LogFontQuality Quality;
        /// <summary>Pitch and family.</summary>
        public byte PitchAndFamily;
        /// <summary>Typeface name, at most 31 characters.</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FaceName;

        /// <summary>
        /// Makes the System.Drawing font that this description names. Mono's Font.FromLogFont(object)
        /// accepts only its own internal LOGFONT, so callers under Mono use this instead.
        /// </summary>
        public Font ToFont()
        {
            FontStyle style = FontStyle.Regular;
            if (Weight >= LogFontWeight.SemiBold)
            {
                style |= FontStyle.Bold;
            }
            if (Italic != 0)
            {
                style |= FontStyle.Italic;
            }
            if (Underline != 0)
            {
                style |= FontStyle.Underline;
            }
            if (StrikeOut != 0)
            {
                style |= FontStyle.Strikeout;
            }
            // a positive height is the cell height, of which the em square is about seven eighths
            float fEmPixels = Height < 0 ? -Height : Height * 0.875f;
            if (fEmPixels < 1f)
            {
                fEmPixels = 12f;
            }
            string sFace = string.IsNullOrEmpty(FaceName) ? FontFamily.GenericSansSerif.Name : FaceName;
            return new Font(sFace, fEmPixels, style, GraphicsUnit.Pixel, (byte)CharSet);
        }
    }
}
