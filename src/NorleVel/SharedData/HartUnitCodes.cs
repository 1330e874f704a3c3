/*
 * Maps HART unit codes 0 to 255 to display strings and back. A single 256-entry table is filled
 * lazily on the first call of any public method. GetUnitsString indexes that table, StringToCode
 * scans it for a match, and StringToCodeStr builds on StringToCode to return either the numeric
 * code as text or the original string. Some entries come from DInstrument language lookups and the
 * rest are fixed literals. Because the table is built only once and never rebuilt here, the
 * looked-up entries keep the text they had at the first call.
 */
using System;
using Welvirix;
using NorleVel.Utilities;

namespace NorleVel.SharedData
{
    /// <summary>
    /// Static class containing the hart unit codes supported
    /// </summary>
    public static class HartUnitCodes
    {
        /// <summary>
        /// Index equals the HART unit code; the field is null until InitialiseHartUnitsArray first
        /// runs, and the code here never clears or rebuilds it afterwards.
        /// </summary>
        private static string[] HartUnitsArray;

        /// <summary>
        /// Builds the table only while it is still null, so calling this at the start of every
        /// public method costs almost nothing after the first time; the public methods need that
        /// call because the array is otherwise null.
        /// </summary>
        private static void InitialiseHartUnitsArray()
        {
            if (HartUnitsArray == null)
            {
                // Sized 256 so every byte-sized code has a slot; the indexes not assigned below,
                // 240 to 249, stay null rather than empty.
                HartUnitsArray = new string[256];
                // Index is value in HART units code table
                HartUnitsArray[0] = String.Empty;     // Unused
                // Localised entries are fetched through DInstrument at build time; units written
                // as plain literals show the same text in every language.
                HartUnitsArray[1] = DInstrument.GetLanguageString("ID_UNITS_INH2O_20C");
                HartUnitsArray[2] = DInstrument.GetLanguageString("ID_UNITS_INHG");
                HartUnitsArray[3] = DInstrument.GetLanguageString("ID_UNITS_FTH20_20C");
                HartUnitsArray[4] = DInstrument.GetLanguageString("ID_UNITS_MMH2O");
                HartUnitsArray[5] = DInstrument.GetLanguageString("ID_UNITS_MMHG");
                HartUnitsArray[6] = DInstrument.GetLanguageString("ID_UNITS_PSI");
                HartUnitsArray[7] = DInstrument.GetLanguageString("ID_UNITS_BAR");
                HartUnitsArray[8] = DInstrument.GetLanguageString("ID_UNITS_MBAR");
                HartUnitsArray[9] = "gf/cm2";
                HartUnitsArray[10] = DInstrument.GetLanguageString("ID_UNITS_KGCM2");
                HartUnitsArray[11] = DInstrument.GetLanguageString("ID_UNITS_PA");
                HartUnitsArray[12] = DInstrument.GetLanguageString("ID_UNITS_KPA");
                HartUnitsArray[13] = DInstrument.GetLanguageString("ID_UNITS_TORR");
                HartUnitsArray[14] = DInstrument.GetLanguageString("ID_UNITS_ATM");
                HartUnitsArray[15] = "ft3/min";
                HartUnitsArray[16] = "gal/min";
                HartUnitsArray[17] = "l/min";
                HartUnitsArray[18] = "UKgal/min";
                HartUnitsArray[19] = "m3/h";
                HartUnitsArray[20] = "ft/s";
                HartUnitsArray[21] = "m/s";
                HartUnitsArray[22] = "gal/s";
                HartUnitsArray[23] = "Mgal/d";
                HartUnitsArray[24] = "l/s";
                HartUnitsArray[25] = "Ml/d";
                HartUnitsArray[26] = "ft3/s";
                HartUnitsArray[27] = "ft3/d";
                HartUnitsArray[28] = "m3/s";
                HartUnitsArray[29] = "m3/d";
                HartUnitsArray[30] = "UKgal/h";
                HartUnitsArray[31] = "UKgal/d";
                HartUnitsArray[32] = DInstrument.GetLanguageString("ID_UNITS_C");
                HartUnitsArray[33] = DInstrument.GetLanguageString("ID_UNITS_F");
                HartUnitsArray[34] = "degR";
                HartUnitsArray[35] = "K";
                HartUnitsArray[36] = DInstrument.GetLanguageString("ID_UNITS_MV");
                HartUnitsArray[37] = DInstrument.GetLanguageString("ID_UNITS_OHMS");
                HartUnitsArray[38] = DInstrument.GetLanguageString("ID_UNITS_HZ");
                HartUnitsArray[39] = DInstrument.GetLanguageString("ID_UNITS_MA");
                HartUnitsArray[40] = "gal";
                HartUnitsArray[41] = "l";
                HartUnitsArray[42] = "UKgal";
                HartUnitsArray[43] = "m3";
                HartUnitsArray[44] = "ft";
                HartUnitsArray[45] = "m";
                HartUnitsArray[46] = "bbl";
                HartUnitsArray[47] = "in";
                HartUnitsArray[48] = "cm";
                HartUnitsArray[49] = "mm";
                HartUnitsArray[50] = "min";
                HartUnitsArray[51] = "s";
                HartUnitsArray[52] = "h";
                HartUnitsArray[53] = "d";
                HartUnitsArray[54] = "cSt";
                HartUnitsArray[55] = "cP";
                HartUnitsArray[56] = "uS";
                HartUnitsArray[57] = "%";
                HartUnitsArray[58] = DInstrument.GetLanguageString("ID_UNITS_VOLTS");
                HartUnitsArray[59] = "pH";
                HartUnitsArray[60] = "g";
                HartUnitsArray[61] = "kg";
                HartUnitsArray[62] = "t";
                HartUnitsArray[63] = "lb";
                HartUnitsArray[64] = "sh ton";
                HartUnitsArray[65] = "long ton";
                HartUnitsArray[66] = "mS/cm";
                HartUnitsArray[67] = "uS/cm";
                HartUnitsArray[68] = "N";
                HartUnitsArray[69] = "Nm";
                HartUnitsArray[70] = "g/s";
                HartUnitsArray[71] = "g/min";
                HartUnitsArray[72] = "g/h";
                HartUnitsArray[73] = "kg/s";
                HartUnitsArray[74] = "kg/min";
                HartUnitsArray[75] = "kg/h";
                HartUnitsArray[76] = "kg/d";
                HartUnitsArray[77] = "t/min";
                HartUnitsArray[78] = "t/h";
                HartUnitsArray[79] = "t/d";
                HartUnitsArray[80] = "lb/s";
                HartUnitsArray[81] = "lb/min";
                HartUnitsArray[82] = "lb/h";
                HartUnitsArray[83] = "lb/d";
                HartUnitsArray[84] = "sh ton/min";
                HartUnitsArray[85] = "sh ton/h";
                HartUnitsArray[86] = "sh ton/d";
                HartUnitsArray[87] = "lng ton/h";
                HartUnitsArray[88] = "lng ton/d";
                HartUnitsArray[89] = "datherm";
                // Code 90 has no unit here and maps to an empty string, like the other blank gaps
                // below.
                HartUnitsArray[90] = String.Empty;    // Unused
                HartUnitsArray[91] = "g/cm3";
                HartUnitsArray[92] = "kg/m3";
                HartUnitsArray[93] = "lb/gal";
                HartUnitsArray[94] = "lb/ft3";
                HartUnitsArray[95] = "g/ml";
                HartUnitsArray[96] = "kg/l";
                HartUnitsArray[97] = "g/l";
                HartUnitsArray[98] = "lb/in3";
                HartUnitsArray[99] = "sh ton/yd3";
                HartUnitsArray[100] = "degTw";
                HartUnitsArray[101] = "degBx";
                HartUnitsArray[102] = "degBe(hvy)";
                HartUnitsArray[103] = "degBe(lght)";
                HartUnitsArray[104] = "degAPI";
                HartUnitsArray[105] = "%sld/wt";
                HartUnitsArray[106] = "%sld/vol";
                HartUnitsArray[107] = "degBl";
                HartUnitsArray[108] = "prf/vol";
                HartUnitsArray[109] = "prf/mass";
                HartUnitsArray[110] = "bshl";
                HartUnitsArray[111] = "yd3";
                HartUnitsArray[112] = "ft3";
                HartUnitsArray[113] = "in3";
                HartUnitsArray[114] = "in/s";
                HartUnitsArray[115] = "in/min";
                HartUnitsArray[116] = "ft/min";
                HartUnitsArray[117] = "deg/s";
                HartUnitsArray[118] = "rps";
                HartUnitsArray[119] = "rpm";
                HartUnitsArray[120] = "m/h";
                HartUnitsArray[121] = "nrml m3/h";
                HartUnitsArray[122] = "nrml l/h";
                HartUnitsArray[123] = "std ft3/min";
                HartUnitsArray[124] = "bbl liq";
                HartUnitsArray[125] = "oz";
                HartUnitsArray[126] = "ftlbf";
                HartUnitsArray[127] = "kW";
                HartUnitsArray[128] = "kWh";
                HartUnitsArray[129] = "hp";
                HartUnitsArray[130] = "ft3/h";
                HartUnitsArray[131] = "m3/min";
                HartUnitsArray[132] = "bbl/s";
                HartUnitsArray[133] = "bbl/min";
                HartUnitsArray[134] = "bbl/h";
                HartUnitsArray[135] = "bbl/d";
                HartUnitsArray[136] = "gal/h";
                HartUnitsArray[137] = "UKgal/s";
                HartUnitsArray[138] = "l/h";
                HartUnitsArray[139] = "ppm";
                HartUnitsArray[140] = "Mcal/h";
                HartUnitsArray[141] = "MJ/h";
                HartUnitsArray[142] = "Btu/h";
                HartUnitsArray[143] = "deg";
                HartUnitsArray[144] = "rad";
                HartUnitsArray[145] = DInstrument.GetLanguageString("ID_UNITS_INH2O_60F");
                HartUnitsArray[146] = "ug/l";
                HartUnitsArray[147] = "ug/m3";
                HartUnitsArray[148] = "%con";
                HartUnitsArray[149] = "vol%";
                HartUnitsArray[150] = "%stm qual";
                HartUnitsArray[151] = "ft in 1/16";
                HartUnitsArray[152] = "ft3/lb";
                HartUnitsArray[153] = "pF";
                HartUnitsArray[154] = "ml/l";
                HartUnitsArray[155] = "ul/l";
                // Fills codes 156 to 159 with empty strings, so GetUnitsString returns an empty
                // string for them rather than null.
                for (int ii = 156; ii < 160; ii++)
                    HartUnitsArray[ii] = String.Empty;                  // Unused
                HartUnitsArray[160] = "%plato";
                HartUnitsArray[161] = "%lw-exp-lv";
                HartUnitsArray[162] = "Mcal";
                HartUnitsArray[163] = DInstrument.GetLanguageString("ID_UNITS_KOHMS");
                HartUnitsArray[164] = "MJ";
                HartUnitsArray[165] = "Btu";
                HartUnitsArray[166] = "nrml m3";
                HartUnitsArray[167] = "nrml l";
                HartUnitsArray[168] = "std ft3";
                HartUnitsArray[169] = "ppb";
                HartUnitsArray[170] = DInstrument.GetLanguageString("ID_UNITS_CMH2O");
                HartUnitsArray[171] = DInstrument.GetLanguageString("ID_UNITS_MH2O");
                HartUnitsArray[172] = DInstrument.GetLanguageString("ID_UNITS_CMHG");
                HartUnitsArray[173] = DInstrument.GetLanguageString("ID_UNITS_LBFT2");
                HartUnitsArray[174] = DInstrument.GetLanguageString("ID_UNITS_HPA");
                HartUnitsArray[175] = "psi abs";
                HartUnitsArray[176] = DInstrument.GetLanguageString("ID_UNITS_KGM2");
                HartUnitsArray[177] = DInstrument.GetLanguageString("ID_UNITS_FTH20_4C");
                HartUnitsArray[178] = DInstrument.GetLanguageString("ID_UNITS_FTH20_60F");
                HartUnitsArray[179] = DInstrument.GetLanguageString("ID_UNITS_MHG");
                HartUnitsArray[180] = String.Empty;
                HartUnitsArray[181] = "nrml m3/d";
                HartUnitsArray[182] = "nrml m3/min";
                HartUnitsArray[183] = "nrml m3/s";
                HartUnitsArray[184] = "sstd ft3/d";
                HartUnitsArray[185] = "std ft3/h";
                HartUnitsArray[186] = "std ft3/s";
                HartUnitsArray[187] = "std m3/d";
                HartUnitsArray[188] = "std m3/h";
                HartUnitsArray[189] = "std m3/min";
                HartUnitsArray[190] = "std m3/s";
                // Blanks codes 191 to 234 in one loop; the bound 235 is exclusive, so entry 235
                // keeps the value set on the next line.
                for (int ii = 191; ii < 235; ii++)
                    HartUnitsArray[ii] = String.Empty;                  // Unused
                HartUnitsArray[235] = "gal/d";
                HartUnitsArray[236] = "hl";
                HartUnitsArray[237] = DInstrument.GetLanguageString("ID_UNITS_MPA");
                HartUnitsArray[238] = DInstrument.GetLanguageString("ID_UNITS_INH2O_4C");
                // Code 239 is a literal while the neighbouring water-column codes 238 and 171 use
                // language lookups, so this one shows the same text in every language.
                HartUnitsArray[239] = "mmH2O4C";
                // 240-249 User defined
                HartUnitsArray[250] = "Not Used";
                HartUnitsArray[251] = "None";
                HartUnitsArray[252] = "Unknown";
                HartUnitsArray[253] = "Special";
                HartUnitsArray[254] = String.Empty;                     // Other indicates there is an extended
                                                                        // list of units codes but not accommodated.
                HartUnitsArray[255] = String.Empty;
            }
        }


        /// <summary>
        /// Converts an HART units integer to the String equivalent
        /// </summary>
        /// <param name="iUnitsCode">Code corresponding to the units to convert</param>
        /// <returns>The units string corresponding to the supplied code</returns>
        public static string GetUnitsString(int iUnitsCode)
        {
            // Builds the table if this is the first call into the class.
            InitialiseHartUnitsArray();
            // Default for codes outside 0 to 255, so GetUnitsString(300) and GetUnitsString(-1)
            // both return an empty string instead of throwing.
            string unitsStr = String.Empty;
            if (iUnitsCode >= 0 && iUnitsCode < HartUnitsArray.Length)
            {
                // A code inside the range returns its stored entry as it is: for example 15 gives
                // "ft3/min", while 240 to 249 give null because those slots are never filled.
                unitsStr = HartUnitsArray[iUnitsCode];
            }
            return unitsStr;
        }

        /// <summary>
        /// Converts a String to an integer representing an HART units code
        /// </summary>
        /// <param name="UnitsStr">The units string to convert</param>
        /// <returns>The units code, or negative if not found</returns>
        public static int StringToCode(string UnitsStr)
        {
            // This stays -1 when nothing matches, which is the not-found value callers test for
            // with a negative check.
            int iUnitsCode = -1;
            InitialiseHartUnitsArray();
            // A linear scan from index 0 using string ==, which compares by value and is
            // case-sensitive, so "FT3/MIN" does not match "ft3/min". A localised entry matches
            // only the exact text DInstrument returned when the table was built.
            for (int ii = 0; ii < HartUnitsArray.Length ; ii++)
            {
                if (HartUnitsArray[ii] == UnitsStr)
                {
                    iUnitsCode = ii;
                    // Stopping at the first hit makes the lowest index win when a string occurs
                    // more than once; for example "gal/min" returns 16.
                    break;
                }
            }
            // StringToCodeStr treats any negative result as not found.
            return iUnitsCode;
        }

        /// <summary>
        /// Converts the units string to distended format for writing to a file
        /// </summary>
        /// <param name="UnitsStr">Units string</param>
        /// <returns>distended units string</returns>
        public static string StringToCodeStr(string UnitsStr)
        {
            string unitsCodeStr;
            // For example, "ft3/min" gives code 15 and the string "15", while an unknown string
            // such as "xyz" gives -1 and is returned unchanged.
            int iUnitsCode = StringToCode(UnitsStr);
            if (iUnitsCode < 0 || iUnitsCode > 255)
            {
                unitsCodeStr = UnitsStr;
            }
            else
            {
                unitsCodeStr = iUnitsCode.ToString();
            }

            return unitsCodeStr;
        }

    }
}
