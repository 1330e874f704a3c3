namespace Welvirix
{
    using System;
    using System.IO;

    /// <summary>
    /// Part of the Welvirix common code library
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// PSM Root e.g. "\NANDFlash\"
        /// </summary>
        public const string PSMROOT = "\\NANDFlash\\AMC\\";

        public const string FunctionDLL = "\\NANDFlash\\AMC\\DLL\\AmcFunction.dll";

        /// <summary>
        /// Folder constants in this class end with a backslash so a file name can be appended
        /// directly. The upgrade-file and engineering backup paths do not end with one and need a
        /// separator added.
        /// </summary>
        public const string Sensors = "\\NANDFlash\\AMC\\Sensors\\";

        /// <summary>
        /// Path to internal data folder
        /// </summary>
        public const string INTERNAL_DATA = "\\NANDFlash\\AMC\\Data\\";

        /// <summary>
        /// Path to where storage cards are mounted, e.g. "\SD Card\"
        /// </summary>
        public const string SD_CARD = "\\SDMemory\\";

        /// <summary>
        /// Path to where USB drives are mounted
        /// </summary>
        public const string USB_DRIVE = "\\Hard Disk\\";

        /// <summary>
        /// The path of the helpfiles folder .
        /// </summary>
        public static string HELP_FOLDER = "\\NANDFlash\\AMC\\Help\\";

        public const string INTERNAL_FLASH = "\\NANDFlash\\";

        /// <summary>
        /// Minimum amount of free space to leave on a storage device when saving data, etc. (500KB)
        /// </summary>
        public const Double MIN_STORAGE_SPACE = 500 * 1000;

        /// <summary>
        /// Read the settings files from here and also write them to here.
        /// </summary>
        public const string SETTINGS_FOLDER = "\\NANDFlash\\AMC\\CFiles\\";

        public const string CAL_BACKUP_FOLDER = "\\NANDFlash\\AMC\\CFiles\\CalBackup\\";

        /// <summary>
        /// Path to the folder located inside the NANDFlash directory
        /// </summary>
        public const string EXTERNAL_DIR = @"External\";


        public const string Languages = "\\NANDFlash\\AMC\\Languages\\";

        public const string VersionsFile = "\\NANDFlash\\AMC\\Brands\\versions.txt";

        public const string HelpFileExportTarget = "\\Hard Disk\\DPI612_Help.pdf";

        public const string FONTS_DIR = "\\NANDFlash\\AMC\\Fonts\\";

        public const string AmcCalDataBackupFilename = "\\NANDFlash\\AMC\\CFiles\\AmcDataBackup.Cal";

        /// <summary>
        /// Filename for datafile
        /// </summary>
        public const string AmcCalDataFilename = "\\NANDFlash\\AMC\\CFiles\\AmcData.Cal";

        /// <summary>
        /// Bare names with no folder and no extension; callers supply both.
        /// </summary>
        public const string AmcUserBackupFilename = "Backup";

        public const string AmcDefaultSettingsFilename = "Default";

        public const string DatalogFileExt = ".DataLog";

        public const string DatalogFilename = "DPI612.DataLog";

        /// <summary>
        /// Default folder for critical files
        /// </summary>
        public const string DEF_CRITICAL_FILES_PATH = "\\NANDFlash\\AMC\\CFiles\\";

        /// <summary>
        /// These upgrade paths have no extension and no trailing backslash, unlike the folder
        /// constants.
        /// </summary>
        public const string OSUPGRADEFILE = "\\NANDFlash\\AMC\\OSUpgrade";

        /// <summary>
        /// Filepath and name for the Application upgrade file
        /// </summary>
        public const string APPUPGRADEFILE = "\\NANDFlash\\AMC\\AppUpgrade";

        /// <summary>
        /// Filepath and name for the FPGA upgrade file
        /// </summary>
        public const string FPGAUPGRADEFILE = "\\NANDFlash\\AMC\\FpgaUpgrade";

        /// <summary>
        /// This is where the battery log file is saved in internal memory
        /// </summary>
        public const string BATTERYLOGFILE = "\\NANDFlash\\AMC\\BatterymV.txt";

        /// <summary>
        /// This is where the rechargeable battery log file is saved on the USB drive
        /// </summary>
        public const string RECHARGEABLEBATTLOGFILE = "\\Hard Disk\\BatteryStatus.txt";

        /// <summary>
        /// No trailing backslash, unlike the folder constants above; add a separator before
        /// appending a file name.
        /// </summary>
        public const string EngineeringBakData = "\\Hard Disk\\DPI612\\Data";

        public const string EngineeringBakTasks = "\\Hard Disk\\DPI612\\Tasks";

        public const string EngineeringBakCFiles = "\\Hard Disk\\DPI612\\CFiles";

        public const string CalibratorTaskFolder = "\\NANDFlash\\AMC\\Tasks\\";


        public const string WINROOT = "\\Windows\\";

        /// <summary>
        /// APP_IE and HOME_PAGE name the same executable, as do APP_WORD, APP_EXCEL and APP_PPT.
        /// Each constant has to be changed on its own.
        /// </summary>
        public const string APP_IE = "\\Windows\\iesample.exe";
        public const string HOME_PAGE = "\\Windows\\iesample.exe";
        public const string APP_WORD = "\\Windows\\wt6sdoc.exe";
        public const string APP_EXCEL = "\\Windows\\wt6sdoc.exe";
        public const string APP_PPT = "\\Windows\\wt6sdoc.exe";
        public const string APP_PDF = "\\Windows\\wt6explr.exe";

        /// <summary>The path currently being used for critical files</summary>
        public static string ActiveCriticalFilesPath;
        /// <summary>
        /// Reset the active path for critical files back to the default setting. but before doing so,
        /// see if there is an SD card, if so use its Help directory as the HELP_FOLDER path
        /// </summary>
        public static void SetDefaultCriticalFilesPath()
        {
            // HELP_FOLDER is a static field rather than a constant so that it can be redirected
            // here. Once it points at the card, this method never sets it back, even if the card
            // later goes away.
            if (Directory.Exists(SD_CARD))
            {
               HELP_FOLDER = "\\SDMemory\\Help\\";
 
            }
            // This runs whether or not a card was found.
            SetActiveCriticalFilesPath(DEF_CRITICAL_FILES_PATH);
        }
       
        /// <summary>
        /// Set the currently active path for critical files
        /// </summary>
        /// <param name="path">Can be a relative or absolute path.
        /// Typically passed as an absolute path from ProgramSettingFile.SettingsFolderPath</param>
        public static void SetActiveCriticalFilesPath(string path)
        {
            // Stored as given, with no existence check, so a missing folder only shows up when a
            // file under it is opened.
            ActiveCriticalFilesPath = path;
        }

        // Function to return critical files 
        public static string GetCriticalFile(E_CRITICAL_FILE eFileType)
        {
            // Any file type other than USER or CONFIG falls through to this name.
            string filename = "CalibratorSettings.xml";

            // Generate filename and path
            switch (eFileType)
            {
                case E_CRITICAL_FILE.USER:
                    filename = "UserSettings.xml";
                    break;

                case E_CRITICAL_FILE.CONFIG:
                    filename = "Config.xml";
                    break;
            }

            // Just in case
            if (ActiveCriticalFilesPath == null)
                SetDefaultCriticalFilesPath();

           // The null check above can also move HELP_FOLDER to the card. Path.Combine adds a
           // separator only when the folder lacks one: "\NANDFlash\AMC\CFiles\" and "Config.xml"
           // give "\NANDFlash\AMC\CFiles\Config.xml".
           return Path.Combine(ActiveCriticalFilesPath, filename);
        }

      

    }
    
   

}
