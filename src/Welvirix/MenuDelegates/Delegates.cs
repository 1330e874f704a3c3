/*
 * Shared static state for the MD menu delegates. It holds two plain data types, one describing a
 * native window and one describing a calibration context. It also holds lists and counters for
 * selections, stored menus, text-entry pages and paging positions, plus translated option tables
 * for menus. Every MD field here is static and shared by all callers, and VS_FIXEDFILEINFO follows
 * the Win32 fixed version-information layout for native calls.
 */
#region CLASSLIBS
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.WindowsCE.Forms;

using Welvirix.Utilities;
using Welvirix.UI.Forms;

using NorleVel;
using Welvirix;
using Welvirix.UI.Controls;
#endregion
namespace Welvirix.MenuDelegates
{
	public static partial class MD
    {
        #region structure

        /// <summary>
        /// Describes a native window by its handle, parent handle and title. ToString returns the
        /// title, so a list of windows shows their titles.
        /// </summary>
        public class Window
        {
            /// <summary>
            /// A separate public field, not the backing store of IsVisible.
            /// </summary>
            public bool bIsVisible;
            public bool IsVisible { get; set; }
            public bool IsWindow { get; set; }
            public IntPtr ParentHandle { get; set; }
            public IntPtr Handle { get; set; }
            public string Text { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Carries what a calibration step needs about one channel: function area, type and
        /// direction, range, units and format strings, and the function data. As a struct, it is
        /// copied on assignment.
        /// </summary>
        public struct CalContextStruct
        {
            public String Description;
            public E_FUNCTION_AREA FunctionArea;
            public E_FUNCTION_TYPE FunctionType;
            public E_IO_TYPE FunctionDirection;
            public int CalRange;
            public String UnitsStr;
            public String FormatStr;
            public NorleVel.FunctionData FuncData;
            public int CalType;

        }

        static List<string> m_SelList = new List<string>();

        static string[] sProcFunctionNames = new string[2];
        static String sRemarks = "";
        static string[] sCommentsLines = new string[9];
        static int NumProcFiles = 0;

        private struct ShortFile
        {
            public string shortFilename;
        }


        /// <summary>
        /// The procedure extension includes the leading dot while the binary-file entries do not,
        /// so callers must join them differently.
        /// </summary>
        public static string[] m_FileExtTestProc = new string[] { ".ITP" };
        public static string[] m_FileExtTestResults = new string[] { "AsFound", "AsLeft" };
        public static string[] m_FileExtBinFile = new string[] { "pdf", "jpg", "png" };

        
        public static int m_CurrMenuChannel = 0;

        
        static List<MenuStruct> m_StoredMenus = new List<MenuStruct>();
        static bool m_bMenuModified = false;

        /// <summary>
        /// Built once when MD is first initialised, so later translation changes are not picked up
        /// here; RegionStringArray below builds a new translated array on each read instead.
        /// </summary>
        public static string[] CalChannelStringArray = {
            DInstrument.Translate("ID_ELEC_MEASURE"),
            DInstrument.Translate("ID_ELEC_SOURCE"),
            DInstrument.Translate("ID_VOLTS_OUTPUT"),
            DInstrument.Translate("ID_PRESSURE_SENSOR"),
            DInstrument.Translate("ID_IDOS_SENSOR")
        };

        public static string[] DisplayResolutionStringArray = {
            DInstrument.Translate("ID_4_DIGITS"),
            DInstrument.Translate("ID_5_DIGITS"),
            DInstrument.Translate("ID_6_DIGITS"),
            DInstrument.Translate("ID_7_DIGITS")
        };

        static List<string> m_TextEntryTitles = new List<string>();
        static List<string> m_TextEntryEntries = new List<string>();
        static List<string> m_TextEntryUnits = new List<string>();

        /// <summary>
        /// Page size for area paging; numerLangPerPage does the same for languages.
        /// </summary>
        static int numberAreasPerPage = 4;
        static int nextArea = 0;


        public static string[] RegionStringArray { get { return new string[] {
            DInstrument.Translate("ID_EUROPE"),
            DInstrument.Translate("ID_NORTH_AMERICA"),
            DInstrument.Translate("ID_JAPAN"),
            DInstrument.Translate("ID_ASIA"),
            DInstrument.Translate("ID_OTHER")
        }; } }

        static string NorleVelApplication = "DK455 V 3.02.02";
        public static bool m_bNewerBooterAvailable = false;
        public static bool m_bNewerOperationSystemAvailable = false;
        public static bool m_bNewerCh1CPLDAvailable = false;
        public static bool m_bNewerCh2CPLDAvailable = false;

        static int numerLangPerPage = 4;
        static int nextLanguage = 0;

        /// <summary>
        /// IntensityArray is derived from these percentages, so the two stay aligned by index:
        /// index 2 gives 75 and "75%".
        /// </summary>
        static private int[] IntensityPercentArray = new int[] { 25, 50, 75, 100 };
        static private string[] IntensityArray = new string[] { IntensityPercentArray[0].ToString() + "%", IntensityPercentArray[1].ToString() + "%", IntensityPercentArray[2].ToString() + "%", IntensityPercentArray[3].ToString() + "%" };

        static String CopySourceFilename = String.Empty;
        static String CopyDestinationFilename = String.Empty;

        static int nextUnit = 0;

        #endregion
        #region DLLImports

        /// <summary>
        /// Sequential layout keeps the declared field order for marshalling: thirteen 32-bit
        /// fields, with each version and date split into most- and least-significant halves.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct VS_FIXEDFILEINFO
        {
            public UInt32 dwSignature;
            public UInt32 dwStrucVersion;
            public UInt32 dwFileVersionMS;
            public UInt32 dwFileVersionLS;
            public UInt32 dwProductVersionMS;
            public UInt32 dwProductVersionLS;
            public UInt32 dwFileFlagsMask;
            public UInt32 dwFileFlags;
            public UInt32 dwFileOS;
            public UInt32 dwFileType;
            public UInt32 dwFileSubtype;
            public UInt32 dwFileDateMS;
            public UInt32 dwFileDateLS;
        }
        #endregion
    }
}
