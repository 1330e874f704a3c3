/*
 * Keeps the instrument's persistent state and device settings, linking two settings files, the
 * Windows CE registry and a set of static status flags. The constructor starts a one-second timer,
 * resets the static status, opens the Config and UserSettings files, and then reads the backlight
 * and auto-power-down timeouts from the registry into the user file. Most settings follow one
 * pattern: a Get reads the file once and caches the value behind an Initialised flag, a Set
 * changes only the cached field, and a _WriteToFile call saves it. Registry writes flush the hive,
 * and timeout changes also signal the power manager. Static members hold the instrument and
 * operating mode and the loaded brand and language string tables, and several static methods reach
 * the live instance through NorleVel.Program.Instrument.
 */
namespace Welvirix
{
    using NorleVel;
    using NorleVel.Utilities;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using UI.Forms;

    /// <summary>
    /// Owns configuration, user settings, power-suppression state and registry access. Static
    /// methods here such as BrandLoad, LanguageLoad and GetInstrumentMode call back into
    /// NorleVel.Program.Instrument, so that instance must exist before they run.
    /// </summary>
    public class DInstrument
    {
        /// <summary>
        /// Key that is XORed with the calibration PIN before it is stored and again after it is
        /// read. XOR with the same key undoes itself, so the two steps return any integer PIN
        /// unchanged.
        /// </summary>
        private const int PRIME_NUMBER = 0x1ef1;
        public const int MAX_VISIBLE_VIEWS = 6;
        public const int MAX_VIEW_SLOTS = 7;
        /// <summary>
        /// Registry key and value names used by the timeout methods. Power timeouts live under
        /// LocalMachine and backlight values under CurrentUser, and the battery and AC values are
        /// always written as a pair with the same number.
        /// </summary>
        private const string StrRegistryTimeouts = @"System\CurrentControlSet\Control\Power\Timeouts";
        private const string StrRegistryBackLight = @"ControlPanel\BackLight";
        private const string StrRegistryBattBackLight = "BatteryTimeout";
        private const string StrRegistryAcBackLight = "ACTimeout";
        private const string StrRegistryBattSuspend = "BattSuspendTimeout";
        private const string StrRegistryAcSuspend = "AcSuspendTimeout";
        private const string StrRegistryBattBackLightInUse = "UseBattery";
        private const string StrRegistryAcBackLightInUse = "UseExt";
        private const string StrAntialiasedFonts = @"System\GDI\Fontsmoothing";
        private const string StrOFC = @"Software\Open Field Communications";
        private const string StrOFCWelvirixFF = @"Software\Open Field Communications\WelvirixFF";
        private const string StrDDLibPath = "DDLibPath";
        private const string StrRunCount = "RunCount";
        private const string StrLanguage = "Language";
        private const string StrVersion = "Version";
        private const string StrInstallDir = "InstallDir";
        private const string StrReportsDir = "ReportsDir";
        private const string StrMyDeviceDir = "MyDeviceDir";
        private const string DefRunCount = "1";
        private const string DefLanguage = "en";
        private const string StrControlPanelInternational = @"\Control Panel\International";
        /// <summary>
        /// Value name that ForceDecimalPointSymbol reads and overwrites under the International key
        /// of CurrentUser.
        /// </summary>
        private const string StrDecimalPointSymbol = "sDecimal";
        private const string StrSelectedAreaOfUse = "SelectedAreaOfUse";
        /// <summary>
        /// Config-file keys for the calibration PIN and the due and last calibration dates; they
        /// are public so other code can name the same entries.
        /// </summary>
        public const string UserCalPINString = "USER CAL PIN";
        public const string NextCalDueString = "NEXT CAL DUE";
        private const string StrSerialNumber = "SerialNumber";
        private const string StrSelectedBrand = "SelectedBrand";
        public const string LastCalDateString = "LAST CAL DATE";
        private const string StrAssemblyId = "AssemblyId";
        /// <summary>
        /// PowerUpdate compares this against the notification flags for exact equality, and only
        /// that match dims the display.
        /// </summary>
        private const uint ScreenOff = 0x100000;
        private const uint On = 0x10000;
        private const string StrSelectedLanguage = "SelectedLanguage";
        private const string StrAutoPowerdownState = "AutoPowerdownState";
        private const string StrAutoPowerdownTimeout = "AutoPowerdownTimeout";
        private const string StrBacklightIntensity = "BacklightIntensity";
        private const string StrBacklightTimeout = "BacklightTimeout";
        private const string StrAudioVolume = "AudioVolume";
        private const string StrUSBClientPortMode = "USBClientPortMode";
        private const string StrInstrumentMode = "InstrumentMode";
        private const string StrInstrumentTheme = "InstrumentTheme";
        /// <summary>
        /// Key names in the user settings file for sensor availability and storage paths; each
        /// getter supplies its own default when a key is absent.
        /// </summary>
        public const string strSensor1Available = "Sensor1 Available";
        public const string strSensor2Available = "Sensor2 Available";
        public const string strIDOSAvailable = "IDOS Available";
        public const string strTERPSAvailable = "TERPS Available";
        public const string strDocDataPath = "Doc Data Path";
        public const string strLogDataPath = "LoggingDataPath";
        public const string strAutoUsbTransfer = "LoggingAutoUsbTransfer";
        public const string strStorageDevice = "User Device";
        public const string strSetupFiles = "Setup Files";
        private const string StrFactoryUpgradeFlag = "FactoryUpgradeFlag";
        private const string StrUserUpgradeFlag = "UserUpgradeFlag";
        private const string StrCalDueNotificationState = "Notify Cal Due";
        private const string StrDebounceState = "DebounceState";
        private const string StrDebounceTime = "DebounceTime";
        /// <summary>
        /// Static storage helpers. CreateStorageArea calls CreateStorageDir through FileSetupFunc
        /// and DocFunction, so both must be assigned before it runs.
        /// </summary>
        public static Doc.Documenting DocFunction;
        public static Logging.DataLogging LogFunction;
        public static FileSetup FileSetupFunc;
        //Gets and sets config settings
        public SettingsFileData.AmcSettingsData Config;
        //Gets and sets user settings
        public SettingsFileData.AmcSettingsData Setting;
        /// <summary>
        /// Collects the reasons to hold off power-down or dimming. SuppressPowerDown, SetRemoteMode
        /// and CheckFieldCalRunning set its flags, and CheckPowerDownAllowed and
        /// CheckOkToDimBackLight read the combined answer.
        /// </summary>
        private SuppressPowerDown m_PowerControl = new SuppressPowerDown();
        /// <summary>
        /// Settings object that SetDefaults clears and SelectSettingsFile points at a destination
        /// file for the current mode. InitialseSettings creates it just before SetDefaults uses it.
        /// </summary>
        public DSettingsFunction UserFunction;
        /// <summary>
        /// Brand strings loaded by BrandLoad. While it is null, GetCheckedBrandString returns each
        /// id unchanged.
        /// </summary>
        public static Hashtable CurrentBrandTable;
        protected E_AREA_OF_USE SelectedAreaOfUse;
        /// <summary>
        /// Each cached setting has a matching Initialised flag: false makes the next Get read the
        /// file, and true serves the field from memory. SetDefaults sets the flags back to false to
        /// force re-reads.
        /// </summary>
        private bool bSelectedAreaOfUseInitialised;
        protected int SerialNumber;
        private bool bSerialNumberInitialised;
        protected E_BRAND SelectedBrand;
        private bool bSelectedBrandInitialised;
        protected int AssemblyId;
        private bool bAssemblyIdInitialised;
        /// <summary>
        /// Countdown values and the timeouts they reload from. SetBacklightTimer and
        /// SetPowerdownTimer set both, and ResetTimers copies each timeout back into its countdown.
        /// </summary>
        private int m_iBacklightTimerValue;
        private int m_iPowerdownTimerValue;
        private int m_iBacklightTimeout;
        private int m_iPowerdownTimeout;
        /// <summary>
        /// True only when the last timeout passed to the matching Set method was above zero.
        /// </summary>
        private bool bBacklightTimerActive;
        private bool bPowerdownTimerActive;
        /// <summary>
        /// Created by CreateBacklightPowerdownTimer and kept in this field so the timer object
        /// stays referenced while it fires.
        /// </summary>
        private Timer BacklightPowerdownTimer;
        /// <summary>
        /// Countdown for field calibration activity: SetFieldCalRunningWatchdog loads it, and each
        /// CheckFieldCalRunning call takes one off.
        /// </summary>
        private int m_iFieldCalWatchdog;
        /// <summary>
        /// Process-wide status flags reset by InitialiseStatus. Because they are static, they are
        /// shared by all code that reads them, not held per instance.
        /// </summary>
        public static bool ForcedUSBClientPortModeSet;
        public static bool RemoteMode;
        public static bool HoldOn;
        public static bool HoldEnabled;
        public static bool ModeChanging;
        /// <summary>
        /// Cached instrument mode, Unknown until SelectSettingsFile or GetInstrumentMode reads the
        /// stored mode. SetInstrumentMode keeps this cache and the file equal.
        /// </summary>
        public static E_INSTRUMENT_MODE InstrumentMode;
        
        public static Process SDC625AppProcess;
        public static Process FFBAppProcess;
        public static Process PDFAppProcess;
        public static Process GenXmlProcess;
        public static Process PViewerProcess;
        public static Process MPlayerProcess;
        public static Process VPlayerProcess;
        public static int userSetPollAddress;
        private PowerNotifications PowerNotify;
        /// <summary>
        /// Raised by the OperatingMode setter on every assignment, always with a null sender.
        /// </summary>
        public static event OperatingModeEventHandler OperatingModeChanged;
        /// <summary>
        /// Backing field of OperatingMode. InitialiseStatus writes it directly, which does not
        /// raise OperatingModeChanged.
        /// </summary>
        private static E_OPERATION_MODE OpMode = E_OPERATION_MODE.NORMAL;
        
        /// <summary>
        /// Language strings filled by LanguageLoad. While it is null, Translate returns ids
        /// unchanged.
        /// </summary>
        public static Hashtable CurrentLanguageTable;
        protected E_LANGUAGE SelectedLanguage;
        private bool bSelectedLanguageInitialised;
        protected bool AutoPowerdownState;
        private bool bAutoPowerdownStateInitialised;
        protected int AutoPowerdownTimeout;
        private bool bAutoPowerdownTimeoutInitialised;
        protected int BacklightIntensity;
        private bool bBacklightIntensityInitialised;
        protected int BacklightTimeout;
        private bool bBacklightTimeoutInitialised;
        protected int AudioVolume;
        private bool bAudioVolumeInitialised;
        protected int USBClientPortMode;
        private bool bUSBClientPortModeInitialised;
        
        private bool bSensor1AvailableInitialised;
        protected bool bSensor1Available;
        private bool bSensor2AvailableInitialised;
        protected bool bSensor2Available;
        private bool bIDOSAvailableInitialised;
        protected bool bIDOSAvailable;
        private bool bTERPSAvailableInitialised;
        protected bool bTERPSAvailable;
        protected bool FactoryUpgradeFlag;
        private bool bFactoryUpgradeFlagInitialised;
        protected bool UserUpgradeFlag;
        private bool bUserUpgradeFlagInitialised;
        protected bool CalDueNotificationState;
        private bool bCalDueNotificationStateInitialised;
        protected bool DebounceState;
        private bool bDebounceStateInitialised;
        protected int DebounceTime;
        private bool bDebounceTimeInitialised;
        
        /// <summary>
        /// Records whether the display is treated as dimmed. TurnOffBacklight and a ScreenOff
        /// notification set it; ResetTimers, InitialiseTimers and any other power notification
        /// clear it.
        /// </summary>
        public bool Dim { get; set; }

        /// <summary>
        /// Windows CE call that restarts the system idle countdown; ResetWindowsTimers wraps it.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern void SystemIdleTimerReset();

        /// <summary>
        /// Creates a named event, or opens it if it already exists. ReloadPmRegistry uses it to
        /// reach the power manager's event, and a zero handle means the call failed.
        /// </summary>
        [DllImport("coredll.dll", SetLastError=true, EntryPoint="CreateEvent")]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
        
        /// <summary>
        /// Changes an event's state; the int argument takes one of the EventFlags values.
        /// </summary>
        [DllImport("coredll", EntryPoint="EventModify")]
        private static extern bool EventModify(IntPtr hEvent, int func);
        
        /// <summary>
        /// Operation codes for EventModify; only EVENT_SET is used here.
        /// </summary>
        private enum EventFlags : int
        {
            EVENT_PULSE = 1,
            EVENT_RESET = 2,
            EVENT_SET = 3
        }

        /// <summary>
        /// Releases the event handle, so each ReloadPmRegistry call leaves no handle open.
        /// </summary>
        [DllImport("coredll.dll", SetLastError=true, EntryPoint="CloseHandle")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Forces a registry hive out to storage. Flush and FlushLocalMachine call it with the root
        /// handles below after each write.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int RegFlushKey(IntPtr hKey);
        
        // Root Key Handles.
        internal static readonly IntPtr HKEY_CLASSES_ROOT      = new IntPtr( unchecked((int)0x80000000) );
        /// <summary>
        /// Predefined registry root handles with their fixed Windows API values; only CURRENT_USER
        /// and LOCAL_MACHINE are flushed in this class.
        /// </summary>
        internal static readonly IntPtr HKEY_CURRENT_USER      = new IntPtr( unchecked((int)0x80000001) );
        internal static readonly IntPtr HKEY_LOCAL_MACHINE     = new IntPtr( unchecked((int)0x80000002) );
        internal static readonly IntPtr HKEY_USERS             = new IntPtr( unchecked((int)0x80000003) );
        internal static readonly IntPtr HKEY_PERFORMANCE_DATA  = new IntPtr( unchecked((int)0x80000004) );
        internal static readonly IntPtr HKEY_CURRENT_CONFIG    = new IntPtr( unchecked((int)0x80000005) );
        internal static readonly IntPtr HKEY_DYN_DATA          = new IntPtr( unchecked((int)0x80000006) );


        /// <summary>
        /// Sends a suppression request to the flag for its type. windowId is used only by LEAK_TEST
        /// and AUTOMATION, which both pass it to AutomationRunning. A type with no case leaves
        /// every flag as it was.
        /// </summary>
        public void SuppressPowerDown(E_POWER_SUPPRESS_TYPE type, int windowId, bool bState)
        {
            switch (type)
            {
                case E_POWER_SUPPRESS_TYPE.CALIBRATION:
                    m_PowerControl.Calibration = bState;
                    break;
                case E_POWER_SUPPRESS_TYPE.REMOTE:
                    m_PowerControl.Remote = bState;
                    break;
                case E_POWER_SUPPRESS_TYPE.DATALOGGING:
                    m_PowerControl.DataLogging = bState;
                    break;

                // Leak tests and automation share one handler keyed by window id, not a single
                // boolean.
                case E_POWER_SUPPRESS_TYPE.LEAK_TEST:
                case E_POWER_SUPPRESS_TYPE.AUTOMATION:
                    m_PowerControl.AutomationRunning(windowId, bState);
                    break;

                // Only a false state is passed on, so this path can clear Minimised but never set
                // it.
                case E_POWER_SUPPRESS_TYPE.MINIMISED:
                    if (false == bState)
                    {
                        m_PowerControl.Minimised = bState;
                    }
                    break;

                case E_POWER_SUPPRESS_TYPE.FIELDCAL:
                    m_PowerControl.FieldCalRunning = bState;
                    break;

                case E_POWER_SUPPRESS_TYPE.HART_APPLICATION:
                    m_PowerControl.HartRunning = bState;
                    break;
                
                case E_POWER_SUPPRESS_TYPE.DESKTOP:
                    m_PowerControl.Desktop = bState;
                    break;

                // FFB application requests change no flag.
                case E_POWER_SUPPRESS_TYPE.FFB_APPLICATION:
                    break;
            }
        }

        /// <summary>
        /// Returns the power control object's combined answer for the flags set through
        /// SuppressPowerDown, SetRemoteMode and CheckFieldCalRunning.
        /// </summary>
        public bool CheckPowerDownAllowed()
        {
            return (m_PowerControl.CheckOkToShutdown());
        }

        public bool CheckOkToDimBackLight()
        {
            return (m_PowerControl.CheckOkToDimBackLight());
        }

        private void ResetWindowsTimers()
        {
            // This must ALWAYS get called if auto-power-down is active
            // so that user timeout is restarted
            SystemIdleTimerReset();
        }

        /// <summary>
        /// The order of these calls matters. InitialseSettings creates UserFunction before
        /// SetDefaults clears it, and GetRegistrySettings runs last because it saves into Setting,
        /// which exists only after InitialseSettings. InitialiseTimers runs twice, the first time
        /// inside CreateBacklightPowerdownTimer.
        /// </summary>
        public DInstrument()
        {
            // The timer starts here, firing once a second with no initial delay, before any
            // settings are loaded.
            CreateBacklightPowerdownTimer();
            
            InitialiseStatus();
           
            InitialseSettings();

            InitialiseTimers();

            // Reading the registry last makes the user file hold the current backlight and
            // power-down timeouts.
            GetRegistrySettings();
        }

        /// <summary>
        /// Config and Setting open the files whose paths Paths reports at this moment, and the
        /// second argument picks the named section inside each file. SetDefaults then marks every
        /// cached value as unread.
        /// </summary>
        private void InitialseSettings()
        {
            Config = new SettingsFileData.AmcSettingsData(Paths.GetCriticalFile(E_CRITICAL_FILE.CONFIG), "Config");
            //Selects the configuration from the file that has the name [UserSettings]
            Setting = new SettingsFileData.AmcSettingsData(Paths.GetCriticalFile(E_CRITICAL_FILE.USER), "UserSettings");
            UserFunction = new DSettingsFunction();
            SetDefaults();
        }

        /// <summary>
        /// Points Paths at another critical-files folder. If a user settings file exists there, it
        /// reloads Setting from that file, re-selects the mode file and returns true. Otherwise it
        /// puts Paths back to its defaults and returns false, leaving Setting as it was. Config is
        /// not reloaded in either case.
        /// </summary>
        public bool UpdateSettingsFromPath(string path)
        {
            var bOk = false;
            Paths.SetActiveCriticalFilesPath(path);
            var fileName = Paths.GetCriticalFile(E_CRITICAL_FILE.USER);
            if (File.Exists(fileName))
            {
                Setting.Initialise(fileName);
                SelectSettingsFile();
                bOk = true;
            }
            else
            {
                Paths.SetDefaultCriticalFilesPath();
            }
            return (bOk);
        }
        public void SelectSettingsFile()	//Changes which settings file is selected according to logic done previously
        {
            E_INSTRUMENT_MODE mode = ReadInstrumentMode();

            // The cached mode changes only when the stored mode differs from it, and
            // SetInstrumentMode writes that same value back to the file.
            if (!IsMode(mode))
            {
                SetInstrumentMode(mode);
            }
            //Avoids the first time when changing into new configurations where it is not needed. The settings descendaent class is a 'singleton class'.
            if (!NorleVel.Program.isInitializing)
            {
                NorleVel.Program.ShowBanner(true, "ID_FUNCTION_SETTING", false, SystemColors.Highlight, 0);
            }
            // The flag stays true only while SetDestinationFile runs and is cleared once it
            // returns; the banner is shown and hidden only outside initialisation.
            NorleVel.Program.isChangingFunctions = true;
            //Calls the Destinationfile in DSettings within which the information is updated in the appropriate file.
            UserFunction.SetDestinationFile(mode);
            if (!NorleVel.Program.isInitializing)
            {
                NorleVel.Program.HideBanner();
            }
            NorleVel.Program.isChangingFunctions = false;
        }

        /// <summary>
        /// Creates a storage directory only if it does not already exist
        /// </summary>
        private void CreateStorageArea()
        {
            // Each helper creates its own storage folder in turn; DocFunction and FileSetupFunc
            // are static fields and must be set before this runs.
            Logging.DataLogging.CreateStorageDir();
            FileSetupFunc.CreateStorageDir();
            DocFunction.CreateStorageDir();
        }        

        /// <summary>
        /// Path of the user settings file that Setting currently has loaded.
        /// </summary>
        public string Filename
        {
            get
            {
                return Setting.Filename;
            }
        }

        /// <summary>
        /// Clears the Initialised flags listed here so each of those getters reads its file again
        /// on its next call, and clears UserFunction's settings. The cached field values stay as
        /// they are until they are re-read.
        /// </summary>
        private void SetDefaults()
        {
            bSelectedAreaOfUseInitialised = false;
            bSerialNumberInitialised = false;
            bAssemblyIdInitialised = false;
            bAutoPowerdownStateInitialised = false;
            bAutoPowerdownTimeoutInitialised = false;
            bBacklightIntensityInitialised = false;
            bBacklightTimeoutInitialised = false;
            bSelectedBrandInitialised = false;
            bUSBClientPortModeInitialised = false;
            bAudioVolumeInitialised = false;
            bSensor1AvailableInitialised = false;
            bSensor2AvailableInitialised = false;
            bIDOSAvailableInitialised = false;
            bFactoryUpgradeFlagInitialised = false;
            bUserUpgradeFlagInitialised = false;
            bSelectedLanguageInitialised = false;
            bCalDueNotificationStateInitialised = false;
            UserFunction.ClearSettings();
        }

        public void ClearSettings()
        {
            SetDefaults();
        }

        /// <summary>
        /// Chooses the brand file for the current brand, falls back when that file is missing, then
        /// loads it into CurrentBrandTable. A brand not listed in the switch uses the DPI611 file.
        /// </summary>
        public static void BrandLoad()
        {
            string filename;
            var curBrand = NorleVel.Program.Instrument.GetBrand();
            switch (curBrand)
            {
                case E_BRAND.BRAND_DPI611:
                    filename = @"\NANDFlash\AMC\Brands\BrandDPI611.lng";
                    break;
                case E_BRAND.BRAND_DPI612:
                    filename = @"\NANDFlash\AMC\Brands\BrandDPI612.lng";
                    break;
                case E_BRAND.BRAND_USER_2:
                    filename = @"\NANDFlash\AMC\Brands\BrandUser2.lng";
                    break;
                case E_BRAND.BRAND_USER_3:
                    filename = @"\NANDFlash\AMC\Brands\BrandUser3.lng";
                    break;
                case E_BRAND.BRAND_USER_4:
                    filename = @"\NANDFlash\AMC\Brands\BrandUser4.lng";
                    break;
                case E_BRAND.BRAND_USER_5:
                    filename = @"\NANDFlash\AMC\Brands\BrandUser5.lng";
                    break;
                case E_BRAND.BRAND_USER_6:
                    filename = @"\NANDFlash\AMC\Brands\BrandUser6.lng";
                    break;
                case E_BRAND.BRAND_USER_7:
                    filename = @"\NANDFlash\AMC\Brands\BrandUser7.lng";
                    break;
                default:
                    filename = @"\NANDFlash\AMC\Brands\BrandDPI611.lng";
                    break;
            }

            // Fallback rule: DPI612 is kept only when the brand already is DPI612, and every other
            // brand, including the user brands, falls back to the DPI611 file. SetBrand changes
            // the brand in memory only. Example: BRAND_USER_3 with no file loads BrandDPI611.lng,
            // sets the brand to DPI611 and shows a warning.
            if (!File.Exists(filename))
            {
                var model = (curBrand == E_BRAND.BRAND_DPI612) ? "DPI612" : "DPI611";
                filename = @"\NANDFlash\AMC\Brands\Brand" + model + ".lng";
                if (File.Exists(filename))
                {
                    if (curBrand == E_BRAND.BRAND_DPI612)
                    {
                        NorleVel.Program.Instrument.SetBrand(E_BRAND.BRAND_DPI612);
                    }
                    else
                    {
                        NorleVel.Program.Instrument.SetBrand(E_BRAND.BRAND_DPI611);
                    }
		            GMessageBox.ShowDialog("Missing Brand File", "Defaulting to "+ model + ".", GMessageBoxButtons.OK, GMessageBoxIcon.Warning, false);
                }
                else
                {
                    // When the fallback file is also missing, an error box with no buttons is
                    // shown and CurrentBrandTable is not replaced, so brand lookups return their
                    // ids or use any earlier table.
                    GMessageBox.ShowDialog("User Interface", "Brand file not found. Application unable to run.", GMessageBoxButtons.None, GMessageBoxIcon.Error, false);
                }
            }

            // Each line is split on commas, with the first field as the key and the second as the
            // value. Every line therefore needs at least one comma, any fields after the second
            // are dropped, and keys must be unique because Hashtable.Add throws on a duplicate.
            // Example: a line "ID_TITLE,Calibrator" maps ID_TITLE to Calibrator.
            if (File.Exists(filename))
            {
                CurrentBrandTable = new Hashtable();
                using (var file = File.OpenText(filename))
                {
                    var currLine = "";
                    while ((currLine = file.ReadLine()) != null)
                    {
                        var parsedLine = currLine.Split(new[] {','});
                        CurrentBrandTable.Add(parsedLine[0], parsedLine[1]);			// add the string tag as the value
                    }
                }
            }
        }

        public static string GetCheckedBrandString(string StringId)	//Checks to see if the current brand table has a value for the StringId. If not it will return the StringId, otherwise it returns the brand string for that StringId.
        {
            if (CurrentBrandTable == null)
            {
                return StringId;
            }
            if (!CurrentBrandTable.Contains(StringId))
            {
                return StringId;
            }
            return (string)CurrentBrandTable[StringId];
        }

        /// <summary>
        /// Signals the power manager to reload its timeout values from the registry. The event is
        /// created or opened by name, set, and closed at once. If creation fails, nothing is
        /// signalled and no error is reported.
        /// </summary>
        private void ReloadPmRegistry()
        {
            var str = @"PowerManager/ReloadActivityTimeouts";
            var ev = CreateEvent(IntPtr.Zero, false, false, str);
            if (ev != IntPtr.Zero)
            {
                EventModify(ev, (int)EventFlags.EVENT_SET);
                CloseHandle(ev);
            }
        }

        /// <summary>
        /// Two checks apply: a false state writes 0, and the private writer also writes 0 when the
        /// cached AutoPowerdownState is false. A nonzero value reaches the registry only when both
        /// are true. Example: state true, val 600 and AutoPowerdownState false write 0 to both
        /// timeouts.
        /// </summary>
        public void AutoPowerdown_WriteToRegistry(bool state, int val)
        {
            var timeout = val;
            if (false == state)
            {
                timeout = 0;
            }
            AutoPowerdownTimeout_WriteToRegistry(timeout);
        }

        /// <summary>
        /// Writes the same value to the battery and AC suspend timeouts in LocalMachine, flushing
        /// that hive after each write, then signals the power manager to reload.
        /// </summary>
        private void AutoPowerdownTimeout_WriteToRegistry(int val)
        {
            if (false == AutoPowerdownState)
            {
                val = 0;
            }
            WriteToRegistry(Registry.LocalMachine, StrRegistryTimeouts, StrRegistryBattSuspend, val);
            WriteToRegistry(Registry.LocalMachine, StrRegistryTimeouts, StrRegistryAcSuspend, val);
            ReloadPmRegistry();
        }

        /// <summary>
        /// Only the battery value is read; AutoPowerdownTimeout_WriteToRegistry always writes the
        /// battery and AC values together.
        /// </summary>
        private int AutoPowerdownTimeout_ReadFromRegistry()
        {
            return ReadFromRegistry(Registry.LocalMachine, StrRegistryTimeouts, StrRegistryBattSuspend);
        }

        /// <summary>
        /// Returns 0 when UseBattery is 0, missing or unreadable; otherwise it returns the
        /// BatteryTimeout value. A result of 0 therefore means the backlight timeout is off.
        /// </summary>
        private int BacklightTimeout_ReadFromRegistry()
        {
            int timeout = 0;
            var iBatt = ReadFromRegistry(Registry.CurrentUser, StrRegistryBackLight, StrRegistryBattBackLightInUse);
            if (iBatt != 0)
                timeout = ReadFromRegistry(Registry.CurrentUser, StrRegistryBackLight, StrRegistryBattBackLight);
            return timeout;
        }

        //Comes from the backlight settings page
        public void BacklightTimeout_WriteToRegistry(int val, int oldVal)
        {
            string oldText, nowText;
            int newBkLgtTime;
            // A nonzero val goes under the plain names with the in-use flags at 1. A val of 0
            // instead stores oldVal under names prefixed with Old, with the flags at 0. Example:
            // val 0 and oldVal 60 write OldACTimeout=60, OldBatteryTimeout=60, UseExt=0 and
            // UseBattery=0.
            if (val != 0)
            {
                oldText = "";
                nowText = "Old";
                newBkLgtTime = 1;
            }
            else
            {
                oldText = "Old";
                nowText = "";
                newBkLgtTime = 0;
                val = oldVal;
            }
            // Values under the other naming set are deleted first, so after the call only the
            // plain set or the Old set holds the timeout.
            DeleteRegistryValue(Registry.CurrentUser, StrRegistryBackLight, nowText + StrRegistryAcBackLight);
            DeleteRegistryValue(Registry.CurrentUser, StrRegistryBackLight, nowText + StrRegistryBattBackLight);
            WriteToRegistry(Registry.CurrentUser, StrRegistryBackLight, oldText + StrRegistryAcBackLight, val);
            WriteToRegistry(Registry.CurrentUser, StrRegistryBackLight, oldText + StrRegistryBattBackLight, val);
            WriteToRegistry(Registry.CurrentUser, StrRegistryBackLight, StrRegistryAcBackLightInUse, newBkLgtTime);
            WriteToRegistry(Registry.CurrentUser, StrRegistryBackLight, StrRegistryBattBackLightInUse, newBkLgtTime);
            ReloadPmRegistry();
        }

        /// <summary>
        /// Any failure is swallowed, including a missing key, where OpenSubKey returns null.
        /// DeleteValue with false does not throw when the value is absent.
        /// </summary>
        private void DeleteRegistryValue(RegistryKey root, string key, string valueName)
        {
            try
            {
                using (var sKey = root.OpenSubKey(key, true))
                {
                    sKey.DeleteValue(valueName, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Failures while opening or writing are ignored, but the flush below still runs.
        /// LocalMachine writes flush only that hive; any other root goes through Flush.
        /// </summary>
        public void WriteToRegistry(RegistryKey root, string key, string valuename, int value)
        {
            try
            {
                using (var sKey = root.OpenSubKey(key, true))
                {
                    sKey.SetValue(valuename, value, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
            if (root == Registry.LocalMachine)
            {
                FlushLocalMachine();
            }
            else
            {
                Flush();
            }
        }

        /// <summary>
        /// String writes ignore failures in the same way. Afterwards Flush runs for whatever root
        /// was passed, so a LocalMachine string write such as WriteWifiIdent goes through the
        /// CurrentUser flush path.
        /// </summary>
        public void WriteToRegistry(RegistryKey root, string key, string valuename, string valStr)
        {
            try
            {
                using (var sKey = root.OpenSubKey(key, true))
                {
                    sKey.SetValue(valuename, valStr, RegistryValueKind.String);
                }
            }
            catch
            {
            }
            Flush();
        }

        /// <summary>
        /// Starts SchemeUpdate.exe without waiting for it, then flushes CurrentUser; every call
        /// starts a new process.
        /// </summary>
        private void Flush()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = @"\Windows\SchemeUpdate.exe";
            proc.Start();
            RegFlushKey(HKEY_CURRENT_USER);
        }

        public void FlushLocalMachine()
        {
            RegFlushKey(HKEY_LOCAL_MACHINE);
        }

        /// <summary>
        /// Returns 0 when the key or value is missing or cannot convert to an int, because
        /// GetValue's default is 0 and any exception is swallowed.
        /// </summary>
        private int ReadFromRegistry(RegistryKey root, string key, string valuename)
        {
            var ret = 0;
            try
            {
                using (var sKey = root.OpenSubKey(key))
                {
                    ret = Convert.ToInt32(sKey.GetValue(valuename, 0));
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the key or value is missing or the value is not a string, because the
        /// failing access or cast is caught.
        /// </summary>
        private string ReadStringFromRegistry(RegistryKey root, string key, string valuename)
        {
            string ret = null;
            try
            {
                using (var sKey = root.OpenSubKey(key))
                {
                    ret = (string)sKey.GetValue(valuename);
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Gets all of the values used by the registry for the un-user related settings, i.e. things like: backlight,
        /// ie auto power down timer read from the registry and stored in a most current "known" state				
        /// This should be called as soon as the instrument boots up so that the information is current before
        /// the instrument takes over, as we rely on both this information and the file information for
        /// the users settings.
        /// </summary>
        public void GetRegistrySettings()
        {
            // The backlight timeout is copied into the user file even when it is 0.
            BacklightTimeout = BacklightTimeout_ReadFromRegistry();
            BacklightTimeout_WriteToFile();		// store off the real value from the registry in the instrument file
            // Only a nonzero power-down timeout changes anything: it turns AutoPowerdownState on
            // and saves the timeout. A 0 leaves the cached state and timeout as they were and
            // writes nothing.
            int timeout = AutoPowerdownTimeout_ReadFromRegistry();
            if (timeout != 0)
            {
                AutoPowerdownState = true;
                AutoPowerdownTimeout = timeout;
                AutoPowerdownTimeout_WriteToFile();
            }
        }

        /// <summary>
        /// Example: serial 12345 gives AMC_12345, written as the device Name under Ident in
        /// LocalMachine. With no stored serial, GetSerialNumber returns 0 and the name is AMC_0.
        /// </summary>
        public void WriteWifiIdent()
        {
            var SNum = GetSerialNumber();
            var deviceName = "AMC_" + SNum.ToString();
            WriteToRegistry(Registry.LocalMachine, @"Ident", "Name", deviceName);
        }

        /// <summary>
        /// Writes "." only when the current symbol differs from it or is missing, then signals the
        /// power manager in either case.
        /// </summary>
        public void ForceDecimalPointSymbol()
        {
            var sValue = ReadStringFromRegistry(Registry.CurrentUser, StrControlPanelInternational, StrDecimalPointSymbol);
            if (sValue != ".")
            {
                WriteToRegistry(Registry.CurrentUser, StrControlPanelInternational, StrDecimalPointSymbol, ".");
            }
            ReloadPmRegistry();
        }

        public E_AREA_OF_USE GetAreaOfUse()
        {
            // The lazy getters below all follow this shape: the first call reads the file, and
            // later calls return the cached value until SetDefaults clears the flag.
            if (false == bSelectedAreaOfUseInitialised)
            {
                AreaOfUse_ReadFromFile();
                bSelectedAreaOfUseInitialised = true;
            }
            return (SelectedAreaOfUse);
        }
        /// <summary>
        /// Changes only the cached value; AreaOfUse_WriteToFile saves it.
        /// </summary>
        public void SetAreaOfUse(E_AREA_OF_USE value)
        {
            SelectedAreaOfUse = value;
        }
        public void AreaOfUse_ReadFromFile()
        {
            // A missing key defaults to AREA_NORTH_AMERICA, which also makes the date-string
            // overloads choose US format.
            SelectedAreaOfUse = (E_AREA_OF_USE)Config.Get(ref Config.SettingsTable, StrSelectedAreaOfUse, (int)E_AREA_OF_USE.AREA_NORTH_AMERICA);
        }

        public void AreaOfUse_WriteToFile()
        {
            Config.Save(ref Config.SettingsTable, StrSelectedAreaOfUse, (int)SelectedAreaOfUse);
        }

        //**************************************************

        public void SetUserCalPIN(string UserCalPIN)
        {
            // Convert.ToInt32 throws FormatException for non-numeric text and OverflowException
            // outside the int range, and returns 0 for a null string. The saved text is the XORed
            // number, not the PIN itself.
            var iVal = Convert.ToInt32(UserCalPIN);
            iVal = iVal ^ PRIME_NUMBER;	// encrypt PIN with simple mathematical function
            Config.Save(ref Config.SettingsTable, UserCalPINString, iVal.ToString());
        }

        public void GetUserCalPIN(out string UserCalPIN)
        {
            // The default PIN is XORed before it is used as the fallback, so when the key is
            // missing the XOR below turns it back into the default PIN.
            var DefaultPIN = Utilities.Keypads.PINEntryForm.DEFAULT_CALIBRATION_PIN;
            var UserPin = NorleVel.Main.General.ToInt32(DefaultPIN) ^ PRIME_NUMBER;
            var s = UserPin.ToString();
            var sTemp = Config.Get(ref Config.SettingsTable, UserCalPINString, s);
            var iPIN = NorleVel.Main.General.ToInt32(sTemp);
            iPIN = iPIN ^ PRIME_NUMBER;	// decrypt PIN with simple mathematical function
            // d4 pads to at least four digits: a decoded 42 becomes "0042", while a value with
            // five or more digits is kept whole.
            UserCalPIN = $"{iPIN:d4}";
        }

        /// <summary>
        /// Fills a SYSTEMTIME from the stored due date and formats it in US or non-US order as
        /// requested.
        /// </summary>
        public string GetNextCalDateString(bool bUSFormat)
        {
            string DateStr = null;
            var CalDueDate = new NorleVel.Main.General.SYSTEMTIME();
            GetNextCalDate(ref CalDueDate);
            NorleVel.Main.General.FormatDateString(ref CalDueDate, ref DateStr, bUSFormat);
            return (DateStr);
        }
        
        //
        // Over-Ride for when default US/Europe date format is acceptable
        //
        public string GetNextCalDateString()
        {
            return (GetNextCalDateString(GetAreaOfUse() == E_AREA_OF_USE.AREA_NORTH_AMERICA));
        }

        /// <summary>
        /// Today's formatted date is the fallback passed to Config.Get, so a missing NEXT CAL DUE
        /// entry reads back as today, and QueryCalOverdue then reports calibration as required. The
        /// string is parsed with the non-US flag, the same flag SetNextCalDate uses to write it.
        /// </summary>
        public void GetNextCalDate(ref NorleVel.Main.General.SYSTEMTIME CalDueDate)
        {
            string DateStr = null;
            string TimeStr = null;
            DLL.GetTimeAndDate(ref CalDueDate);
            NorleVel.Main.General.FormatDateString(ref CalDueDate, ref TimeStr, ref DateStr, false);
            DateStr = Config.Get(ref Config.SettingsTable, NextCalDueString, DateStr);
            NorleVel.Main.General.ConvertDateStrToSystemTime(DateStr, ref CalDueDate, false);
        }

        /// <summary>
        /// Saves only the date part, in non-US order, so GetNextCalDate can parse it back with the
        /// same flag.
        /// </summary>
        public void SetNextCalDate(ref NorleVel.Main.General.SYSTEMTIME CalDueDate)
        {
            string DateStr = null;
            string TimeStr = null;

            NorleVel.Main.General.FormatDateString(ref CalDueDate, ref TimeStr, ref DateStr, false);
            Config.Save(ref Config.SettingsTable, NextCalDueString, DateStr);
        }

        //*************************************************************
        public int GetSerialNumber(){
            if (false == bSerialNumberInitialised)
            {
                SerialNumber_ReadFromFile();
                bSerialNumberInitialised = true;
            }
            return (SerialNumber);
        }
        /// <summary>
        /// Unlike most setters in this class, this one writes to Config at once.
        /// </summary>
        public void SetSerialNumber(int value)
        {
            SerialNumber = value;
            SerialNumber_WriteToFile();
        }
        public void SerialNumber_ReadFromFile()
        {
            // A missing key gives 0.
            SerialNumber = Config.Get(ref Config.SettingsTable, StrSerialNumber, 0);
        }
        public void SerialNumber_WriteToFile()
        {
            Config.Save(ref Config.SettingsTable, StrSerialNumber, SerialNumber);
        }


        //*************************************************************
        public E_BRAND GetBrand()
        {
            if (false == bSelectedBrandInitialised)
            {
                Brand_ReadFromFile();
                bSelectedBrandInitialised = true;
            }
            return (SelectedBrand);
        }
        /// <summary>
        /// Changes the brand in memory only; BrandLoad relies on this when it falls back, and
        /// Brand_WriteToFile saves it.
        /// </summary>
        public void SetBrand(E_BRAND value)
        {
            SelectedBrand = value;
        }
        public void Brand_ReadFromFile()
        {
            // The brand is kept in the user settings file rather than Config, with BRAND_DPI612 as
            // the default.
            SelectedBrand = (E_BRAND)Setting.Get(ref Setting.SettingsTable, StrSelectedBrand, (int)E_BRAND.BRAND_DPI612);
        }
        public void Brand_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrSelectedBrand, (int)SelectedBrand);
        }




        /// <summary>
        /// Shows the ID_NOT_SET text only when day, month and year all convert to zero. A missing
        /// entry instead gets GetConfigDate's fallback date and is formatted normally.
        /// </summary>
        public string GetLastCalDateString(bool bUSFormat)
        {
            string DateStr = null;
            var LastCalDate = new NorleVel.Main.General.SYSTEMTIME();

            GetConfigDate(ref LastCalDate, LastCalDateString);
            if ((LastCalDate.wDay == 0) && (LastCalDate.wMonth == 0) && (LastCalDate.wYear == 0))
            {
                DateStr = Translate("ID_NOT_SET");
            }
            else
            {
                NorleVel.Main.General.FormatDateString(ref LastCalDate, ref DateStr, bUSFormat);
            }
            return (DateStr);
        }

        public string GetLastCalDateString()
        {
            return (GetLastCalDateString(GetAreaOfUse() == E_AREA_OF_USE.AREA_NORTH_AMERICA));
        }

        public void GetLastCalDate(ref NorleVel.Main.General.SYSTEMTIME LastCalDate)
        {
            GetConfigDate(ref LastCalDate, LastCalDateString);
        }

        /// <summary>
        /// An empty string is the default, so an absent key can be told apart from a stored date.
        /// The absent case gets a fixed fallback date set in code. Fields other than day, month and
        /// year are left as the caller passed them.
        /// </summary>
        public void GetConfigDate(ref NorleVel.Main.General.SYSTEMTIME date, string keystr)
        {
            var DateStr = "";
            var bNoDate = false;
            DateStr = Config.Get(ref Config.SettingsTable, keystr, DateStr);
            if (DateStr != "")
            {
                NorleVel.Main.General.ConvertDateStrToSystemTime(DateStr, ref date, false);
            }
            else
            {
                bNoDate = true;
            }

            if (bNoDate)
            {
                date.wDay = 1;
                date.wMonth = 1;
                date.wYear = 2000;
            }
        }

        public void SetLastCalDate(ref NorleVel.Main.General.SYSTEMTIME LastCalDate)
        {
            string DateStr = null;
            string TimeStr = null;

            NorleVel.Main.General.FormatDateString(ref LastCalDate, ref TimeStr, ref DateStr, false);
            // Uses the same non-US date format as SetNextCalDate, so GetConfigDate parses it with
            // the same flag.
            Config.Save(ref Config.SettingsTable, LastCalDateString, DateStr);
        }

        //**************************************************

        public int GetAssemblyId()
        {
            if (false == bAssemblyIdInitialised)
            {
                AssemblyId_ReadFromFile();
                bAssemblyIdInitialised = true;
            }
            return (AssemblyId);
        }
        public void SetAssemblyId(int value)
        {
            AssemblyId = value;
        }
        public void AssemblyId_ReadFromFile()
        {
            // A missing key gives 0.
            AssemblyId = Config.Get(ref Config.SettingsTable, StrAssemblyId, 0);
        }
        public void AssemblyId_WriteToFile()
        {
            Config.Save(ref Config.SettingsTable, StrAssemblyId, AssemblyId);
        }

        // power up/down & brightness control
        
        public void CreateBacklightPowerdownTimer()
        {
            // The timer fields are reset before the timer exists. The timer then calls TimerTask
            // on a thread-pool thread every 1000 ms, starting at once.
            InitialiseTimers();
            BacklightPowerdownTimer = new Timer(TimerTask, null, 0, 1000);
        }

        private void TimerTask(object obj)
        {
        }

        public void DisableBacklightPowerdownTimer()
        {
        }

        public void EnableBacklightPowerdownTimer()
        {
        }

        /// <summary>
        /// Clears both active flags and Dim; countdowns and configured timeouts keep their last
        /// values.
        /// </summary>
        public void InitialiseTimers()
        {
            bBacklightTimerActive = false;
            bPowerdownTimerActive = false;
            Dim = false;
            EnableBacklightPowerdownTimer();
        }

        /// <summary>
        /// The previous timeout is passed before m_iBacklightTimeout changes, so a new value of 0
        /// lets the registry method keep the old value under the Old names. Example: a timeout of
        /// 60 followed by SetBacklightTimer(0) stores 60 as OldACTimeout and OldBatteryTimeout. The
        /// call goes through NorleVel.Program.Instrument, so it acts on the live instance.
        /// </summary>
        public void SetBacklightTimer(int iTimeoutValue)
        {
            NorleVel.Program.Instrument.BacklightTimeout_WriteToRegistry(iTimeoutValue, m_iBacklightTimeout);	// Change Windows backlight timeout
            bBacklightTimerActive = (iTimeoutValue > 0) ? true : false;
            m_iBacklightTimeout = iTimeoutValue;
            m_iBacklightTimerValue = iTimeoutValue;
        }

        /// <summary>
        /// Changes only the in-class countdown; AutoPowerdown_WriteToRegistry writes the registry
        /// power-down timeout. A zero or negative value is stored but leaves the timer inactive.
        /// </summary>
        public void SetPowerdownTimer(int iTimeoutValue)
        {
            bPowerdownTimerActive = (iTimeoutValue > 0) ? true : false;
            m_iPowerdownTimeout = iTimeoutValue;
            m_iPowerdownTimerValue = iTimeoutValue;
        }

        public void DisablePowerdownTimer()
        {
            // Only the active flag changes; the timeout and countdown are kept.
            bPowerdownTimerActive = false;
        }

        public void ResetTimers()
        {
            // Reloads both countdowns from their configured timeouts and clears Dim; the active
            // flags are not touched.
            m_iPowerdownTimerValue = m_iPowerdownTimeout;
            m_iBacklightTimerValue = m_iBacklightTimeout;
            Dim = false;
        }

        private void TurnOffBacklight()
        {
            // Marks the display as dimmed before asking the hardware layer for the new backlight
            // level.
            Dim = true;
            DLL.AmcSetBacklight(7);
        }

        public void SetFieldCalRunningWatchdog()
        {
            // Each call re-arms the watchdog for ten more CheckFieldCalRunning calls.
            m_iFieldCalWatchdog = 10;
        }

        public void CheckFieldCalRunning()
        {
            // Example: after SetFieldCalRunningWatchdog the value is 10. The first nine checks
            // leave 9 down to 1 and keep FieldCalRunning true; the tenth reaches 0 and clears it.
            // Later checks clamp back to 0 instead of going negative.
            m_iFieldCalWatchdog--;
            if (m_iFieldCalWatchdog <= 0)
            {
                m_iFieldCalWatchdog = 0;
                m_PowerControl.FieldCalRunning = false;
            }
            else
            {
                m_PowerControl.FieldCalRunning = true;
            }
        }

        public void PowerUpdate(object src, PowerNotifications.PowerStatusEventArgs ev)
        {
            // Only an exact match with ScreenOff sets Dim; any other value clears it, including
            // ScreenOff combined with other bits.
            if (ev.Flags == ScreenOff)
            {
                Dim = true;
            }
            else
            {
                Dim = false;
            }
        }

        
        /// <summary>
        /// Static and shared across the process. The setter captures the old mode first, then
        /// raises OperatingModeChanged on the caller's thread with a null sender, even when the
        /// value does not change.
        /// </summary>
        public static E_OPERATION_MODE OperatingMode
        {
            get
            {
                return (OpMode);
            }
            set
            {
                OperatingModeEventArgs ev = new OperatingModeEventArgs();
                ev.OldMode = OpMode;
                OpMode = value;
                ev.NewMode = OpMode;
                // The null check skips raising the event when no handler is subscribed.
                if (OperatingModeChanged != null)
                {
                    OperatingModeChanged(null, ev);
                }
            }
        }

        public void InitialiseStatus()
        {
            // Writes OpMode rather than OperatingMode, so no change event is raised during
            // construction. Because the fields are static, each new instance resets them for all
            // readers.
            ForcedUSBClientPortModeSet = true;
            RemoteMode = false;
            HoldOn = false;
            ModeChanging = false;
            InstrumentMode = E_INSTRUMENT_MODE.Unknown;
            OpMode = E_OPERATION_MODE.NORMAL;
            HoldEnabled = false;
        }

        private void SetupPowerNotification()
        {
            // Creates and starts a fresh notification source and replaces any earlier one held in
            // PowerNotify.
            PowerNotify = new PowerNotifications();
            PowerNotify.Start(); 
        }

        public void SetRemoteMode(bool bRemoteMode, int remoteType)
        {
            // The power control flag, the static flag and the Program state change together.
            // Entering remote mode switches to the calibrator page, disables navigation and shows
            // a red banner, where remoteType 0 picks the remote text and any other value the
            // storage text. Leaving re-enables navigation and hides the banner.
            m_PowerControl.Remote = bRemoteMode;
            RemoteMode = bRemoteMode;
            if (RemoteMode)
            {
                NorleVel.Program.CalibratorSetPage();
                string strDesc = string.Empty;
                if (remoteType == 0)
                {
                    strDesc = "ID_REMOTE_MODE";
                }
                else 
                {
                    strDesc = "ID_STORAGE_MODE";
                }
                NorleVel.Program.remoteMode = true;
                NorleVel.Program.navigationSetEnabled(false);
                NorleVel.Program.ShowBanner(true, strDesc, false, Color.Red, 0);
            }
            else
            {
                NorleVel.Program.remoteMode = false;
                NorleVel.Program.navigationSetEnabled(true);
                NorleVel.Program.HideBanner();
            }
        }

        public bool GetRemoteMode()
        {
            return (RemoteMode);
        }

        public static bool IsMode(E_INSTRUMENT_MODE eMode)
        {
            // Compares against the cached static mode, not the file.
            return (InstrumentMode == eMode);
        }

        public static void GetInstrumentMode()
        {
            // Refreshes the cache from the user settings file through the live instance.
            InstrumentMode = NorleVel.Program.Instrument.ReadInstrumentMode();
        }

        public static void SetInstrumentMode(E_INSTRUMENT_MODE eMode)
        {
            // Updates the cache first and then the file, keeping both equal.
            InstrumentMode = eMode;
            NorleVel.Program.Instrument.WriteInstrumentMode(eMode);
        }

        public static bool IsModeCalibrator()
        {
            return (InstrumentMode == E_INSTRUMENT_MODE.Calibrator);
        }

        public static bool IsModeMultimeter()
        {
            return (InstrumentMode == E_INSTRUMENT_MODE.Multimeter);
        }

        public static bool IsModeScope()
        {
            return (InstrumentMode == E_INSTRUMENT_MODE.Scope);
        }
        
        public static bool isStateSet()
        {
            bool appPluginsState = false;
            // Reports the Program's start state unchanged.
            appPluginsState = NorleVel.Program.isStartStateSet();
            return (appPluginsState);
        }

        public bool QueryCalOverdue()
        {
            var CalDueDate = new NorleVel.Main.General.SYSTEMTIME();	// try to get date it is to be cal'd
            NorleVel.Program.Instrument.GetNextCalDate(ref CalDueDate);

            var DateNow = new NorleVel.Main.General.SYSTEMTIME();		// get today's date
            DLL.GetTimeAndDate(ref DateNow);
            // Compares year, then month, then day; calibration counts as required unless today is
            // strictly before the due date. Example: same year, today in month 3 and due in month
            // 5 gives false; the same year, month and day gives true.
            bool bCalReqd = true;

            if (DateNow.wYear < CalDueDate.wYear)
                bCalReqd = false;
            else if (DateNow.wYear == CalDueDate.wYear)			// same year - check month 
                if (DateNow.wMonth < CalDueDate.wMonth)
                    bCalReqd = false;
                else if (DateNow.wMonth == CalDueDate.wMonth)
                    if (DateNow.wDay < CalDueDate.wDay)
                        bCalReqd = false;
            return (bCalReqd);
        }
        // Language functions
        //**************************************************
        public static void LanguageLoad()
        {
            string filename;
            // The language comes from the live instance; any value not listed in the switch loads
            // the English file.
            var currLang = NorleVel.Program.Instrument.GetLanguage();
            switch (currLang)
            {
                case E_LANGUAGE.LANGUAGE_ENGLISH:
                    filename = @"\NANDFlash\AMC\Languages\LanguageEnglish.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_FRENCH:
                    filename = @"\NANDFlash\AMC\Languages\LanguageFrench.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_GERMAN:
                    filename = @"\NANDFlash\AMC\Languages\LanguageGerman.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_ITALIAN:
                    filename = @"\NANDFlash\AMC\Languages\LanguageItalian.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_SPANISH:
                    filename = @"\NANDFlash\AMC\Languages\LanguageSpanish.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_PORTUGUESE:
                    filename = @"\NANDFlash\AMC\Languages\LanguagePortuguese.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_RUSSIAN:
                    filename = @"\NANDFlash\AMC\Languages\LanguageRussian.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_CHINESE:
                    filename = @"\NANDFlash\AMC\Languages\LanguageChinese.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_JAPANESE:
                    filename = @"\NANDFlash\AMC\Languages\LanguageJapanese.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_POLISH:
                    filename = @"\NANDFlash\AMC\Languages\LanguagePolish.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_DUTCH:
                    filename = @"\NANDFlash\AMC\Languages\LanguageDutch.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_KOREAN:
                    filename = @"\NANDFlash\AMC\Languages\LanguageKorean.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_CZECH:
                    filename = @"\NANDFlash\AMC\Languages\LanguageCzech.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_TURKISH:
                    filename = @"\NANDFlash\AMC\Languages\LanguageTurkish.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_USER_1:
                    filename = @"\NANDFlash\AMC\Languages\LanguageUser1.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_USER_2:
                    filename = @"\NANDFlash\AMC\Languages\LanguageUser2.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_USER_3:
                    filename = @"\NANDFlash\AMC\Languages\LanguageUser3.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_USER_4:
                    filename = @"\NANDFlash\AMC\Languages\LanguageUser4.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_USER_5:
                    filename = @"\NANDFlash\AMC\Languages\LanguageUser5.lng";
                    break;
                case E_LANGUAGE.LANGUAGE_USER_6:
                    filename = @"\NANDFlash\AMC\Languages\LanguageUser6.lng";
                    break;
                default:
                    filename = @"\NANDFlash\AMC\Languages\LanguageEnglish.lng";
                    break;
            }

            // Uses the same line format as brand files: key, comma, value, with unique keys and
            // the second field returned by Translate. If the file is missing, a message is shown
            // and the old table is kept (null on first load), so Translate returns ids.
            if (File.Exists(filename))
            {
                CurrentLanguageTable = new Hashtable();
                using (var file = File.OpenText(filename))
                {
                    var currLine = "";
                    while ((currLine = file.ReadLine()) != null)
                    {
                        var parsedLine = currLine.Split(new[] {','});
                        CurrentLanguageTable.Add(parsedLine[0], parsedLine[1]);			// add the string tag as the value
                    }
                }
            }
            else
            {
                Resco.Controls.MessageBox.MessageBoxEx.Show("Language file not found. Application unable to run.", "User Interface");
            }
        }


        public static string GetLanguageString(string StringId)
        {
            // Alias for Translate.
            return Translate(StringId);
        }

        public static string Translate(string StringId)
        {
            // A missing table or key returns the id itself, so an untranslated id is shown as
            // written. The Contains check also keeps the Hashtable indexer from returning null.
            if (CurrentLanguageTable == null)
            {
                return StringId;
            }
            if (!CurrentLanguageTable.Contains(StringId))		// check to see if the language string has a language entry
            {
                return (StringId);
            }
            return (string)CurrentLanguageTable[StringId];	// return the Language-specific value
        }

        // Tests to see if the string key is in the language file and returns a 
        // trimmed version of that string
        public static string TranslateTrim(string StringId)
        {
            // Trim removes leading and trailing whitespace, such as spaces left after the comma in
            // a language line.
            return Translate(StringId).Trim();
        }

        public E_LANGUAGE GetLanguage()
        {
            if (false == bSelectedLanguageInitialised)
            {
                Language_ReadFromFile();
                bSelectedLanguageInitialised = true;
            }
            return (SelectedLanguage);
        }
        public void SetLanguage(E_LANGUAGE value)
        {
            // Unlike most setters, this saves at once and then refreshes fonts, background and
            // navigation text. It does not reload the language table; LanguageLoad does that.
            SelectedLanguage = value;
            Language_WriteToFile();		// instant write out
            NorleVel.Fonts.getInstance().SetFont(value);
            NorleVel.Program.SetBackground();
            NorleVel.Program.navigationResetLanguage();
        }
        public void Language_ReadFromFile()
        {
            // A missing key defaults to English.
            SelectedLanguage = (E_LANGUAGE)Setting.Get(ref Setting.SettingsTable, StrSelectedLanguage, (int)E_LANGUAGE.LANGUAGE_ENGLISH);
        }
        public void Language_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrSelectedLanguage, (int)SelectedLanguage);
        }

        public bool GetAutoPowerdownState()
        {
            if (false == bAutoPowerdownStateInitialised)
            {
                AutoPowerdownState_ReadFromFile();
                bAutoPowerdownStateInitialised = true;
            }
            return (AutoPowerdownState);
        }
        public void SetAutoPowerdownState(bool value)
        {
            // Cached only; AutoPowerdownState_WriteToFile saves it, and
            // AutoPowerdownTimeout_WriteToRegistry reads this field to decide whether to write 0.
            AutoPowerdownState = value;
        }
        public void AutoPowerdownState_ReadFromFile()
        {
            AutoPowerdownState = Setting.Get(ref Setting.SettingsTable, StrAutoPowerdownState, false);
        }
        public void AutoPowerdownState_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrAutoPowerdownState, AutoPowerdownState);
        }


        public int GetAutoPowerdownTimeout()
        {
            if (false == bAutoPowerdownTimeoutInitialised)
            {
                AutoPowerdownTimeout_ReadFromFile();
                bAutoPowerdownTimeoutInitialised = true;
            }
            return (AutoPowerdownTimeout);
        }
        public void SetAutoPowerdownTimeout(int value)
        {
            AutoPowerdownTimeout = value;
        }
        public void AutoPowerdownTimeout_ReadFromFile()
        {
            // A missing key gives 600.
            AutoPowerdownTimeout = Setting.Get(ref Setting.SettingsTable, StrAutoPowerdownTimeout, 600);
        }
        public void AutoPowerdownTimeout_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrAutoPowerdownTimeout, AutoPowerdownTimeout);
        }


        public int GetBacklightIntensity()
        {
            if (false == bBacklightIntensityInitialised)
            {
                BacklightIntensity_ReadFromFile();
                bBacklightIntensityInitialised = true;
            }
            return (BacklightIntensity);
        }
        public void SetBacklightIntensity(int value)
        {
            BacklightIntensity = value;
        }
        public void BacklightIntensity_ReadFromFile()
        {
            // A missing key gives 3.
            BacklightIntensity = Setting.Get(ref Setting.SettingsTable, StrBacklightIntensity, 3);
        }
        public void BacklightIntensity_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrBacklightIntensity, BacklightIntensity);
        }
        public int GetBacklightTimeout()
        {
            if (false == bBacklightTimeoutInitialised)
            {
                BacklightTimeout_ReadFromFile();
                bBacklightTimeoutInitialised = true;
            }
            return (BacklightTimeout);
        }
        public void SetBacklightTimeout(int value)
        {
            BacklightTimeout = value;
        }
        public void BacklightTimeout_ReadFromFile()
        {
            // A missing key gives 120; GetRegistrySettings overwrites the cached value with the
            // registry value at start-up.
            BacklightTimeout = Setting.Get(ref Setting.SettingsTable, StrBacklightTimeout, 120);
        }
        public void BacklightTimeout_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrBacklightTimeout, BacklightTimeout);
        }

        public int GetAudioVolume()
        {
            if (false == bAudioVolumeInitialised)
            {
                AudioVolume_ReadFromFile();
                bAudioVolumeInitialised = true;
            }
            return (AudioVolume);
        }

        public void SetAudioVolume(int value)
        {
            AudioVolume = value;
        }

        public void AudioVolume_ReadFromFile()
        {
            // A missing key gives 50.
            AudioVolume = Setting.Get(ref Setting.SettingsTable, StrAudioVolume, 50);
        }
        public void AudioVolume_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrAudioVolume, AudioVolume);
        }


        public int GetUSBClientPortMode()
            {
            if (false == bUSBClientPortModeInitialised)
            {
                USBClientPortMode_ReadFromFile();
                bUSBClientPortModeInitialised = true;
            }
            return (USBClientPortMode);
        }

        public void SetUSBClientPortMode(int iMode)
        {
            // Mode 2 is accepted only while Explorer is running; otherwise it becomes 1. Example:
            // SetUSBClientPortMode(2) with no Explorer caches 1 and sets up the port for 1.
            // Nothing is written to the file here.
            if ((iMode == 2) && (ToolHelp.AppProcess.ExplorerRunning() == false))
            {
                iMode = 1;
            }

            USBClientPortMode = iMode;

            MenuDelegates.MD.SetUpUSBClientPortMode(iMode);
        }

        public void USBClientPortMode_ReadFromFile()
        {
            // The same downgrade is applied on read, so a saved 2 is not used without Explorer; a
            // missing key gives 0.
            USBClientPortMode = Setting.Get(ref Setting.SettingsTable, StrUSBClientPortMode, 0);
            if ((USBClientPortMode == 2) && (ToolHelp.AppProcess.ExplorerRunning() == false))
            {
                USBClientPortMode = 1;
            }
        }

        public void USBClientPortMode_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrUSBClientPortMode, USBClientPortMode);
        }

        public E_INSTRUMENT_MODE ReadInstrumentMode()
        {
            // Read from the file on every call with no cache; a missing key gives Unknown.
            return (E_INSTRUMENT_MODE)Setting.Get(ref Setting.SettingsTable, StrInstrumentMode, (int)E_INSTRUMENT_MODE.Unknown);
        }

        public void WriteInstrumentMode(E_INSTRUMENT_MODE eMode)
        {
            Setting.Save(ref Setting.SettingsTable, StrInstrumentMode, (int)eMode);
        }

        public E_THEME ReadInstrumentTheme()
        {
            // The theme comes from the current appearance name in the registry. Only an exact
            // match with the name below gives Light, and anything else, including a missing value,
            // gives Dark.
            var sCurrentTheme = NorleVel.Program.Instrument.ReadStringFromRegistry(Registry.CurrentUser, @"ControlPanel\Appearance", "Current");
            var eTheme = E_THEME.Dark;
            if (sCurrentTheme == "GE Light")
            {
                eTheme = E_THEME.Light;
            }
            return eTheme;
        }

        public void WriteInstrumentTheme(E_THEME eTheme)
        {
            // Saves the theme as an int under the InstrumentTheme key of the user file.
            Setting.Save(ref Setting.SettingsTable, StrInstrumentTheme, (int)eTheme);
        }

        public void SetP1Available(bool bStatus)
        {
            // Sensor and option setters update the cache and write the file at once.
            bSensor1Available = bStatus;
            Setting.Save(ref Setting.SettingsTable, strSensor1Available, bStatus);
        }

        public bool GetP1Available()
        {
            if (false == bSensor1AvailableInitialised)
            {
                // Sensor 1 defaults to available; sensor 2, IDOS and TERPS default to unavailable.
                bSensor1Available = Setting.Get(ref Setting.SettingsTable, strSensor1Available, true);
                bSensor1AvailableInitialised = true;
            }
            return (bSensor1Available);
        }

        public void SetP2Available(bool bStatus)
        {
            bSensor2Available = bStatus;
            Setting.Save(ref Setting.SettingsTable, strSensor2Available, bStatus);
        }

        public bool GetP2Available()
        {
            if (false == bSensor2AvailableInitialised)
            {
                bSensor2Available = Setting.Get(ref Setting.SettingsTable, strSensor2Available, false);
                bSensor2AvailableInitialised = true;
            }
            return (bSensor2Available);
        }

        public void SetIdosAvailable(bool bStatus)
        {
            bIDOSAvailable = bStatus;
            Setting.Save(ref Setting.SettingsTable, strIDOSAvailable, bStatus);
        }

        public bool GetIdosAvailable()
        {
            if (false == bIDOSAvailableInitialised)
            {
                bIDOSAvailable = Setting.Get(ref Setting.SettingsTable, strIDOSAvailable, false);
                bIDOSAvailableInitialised = true;
            }
            return (bIDOSAvailable);
        }

        public void SetTerpsAvailable(bool bStatus)
        {
            bTERPSAvailable = bStatus;
            Setting.Save(ref Setting.SettingsTable, strTERPSAvailable, bStatus);
        }

        public bool GetTerpsAvailable()
        {
            if (false == bTERPSAvailableInitialised)
            {
                bTERPSAvailable = Setting.Get(ref Setting.SettingsTable, strTERPSAvailable, false);
                bTERPSAvailableInitialised = true;
            }
            return (bTERPSAvailable);
        }

        public void SetDocDataPath(string path)
        {
            // Path settings are not cached, so each getter reads the file; the defaults are
            // relative folder names.
            Setting.Save(ref Setting.SettingsTable, strDocDataPath, path);
        }

        public string GetDocDataPath()
        {
            return (Setting.Get(ref Setting.SettingsTable, strDocDataPath, "DocData"));
        }

        public void SetLoggingDataPath(string path)
        {
            Setting.Save(ref Setting.SettingsTable, strLogDataPath, path);
        }

        public string GetLoggingDataPath()
        {
            return (Setting.Get(ref Setting.SettingsTable, strLogDataPath, "LoggingData"));
        }

        public void SetAutoUsbTransfer(bool bState)
        {
            Setting.Save(ref Setting.SettingsTable, strAutoUsbTransfer, bState);
        }

        public bool GetAutoUsbTransfer()
        {
            return (Setting.Get(ref Setting.SettingsTable, strAutoUsbTransfer, false));
        }

        public void SetStorageDevice(string path)
        {
            Setting.Save(ref Setting.SettingsTable, strStorageDevice, path);
        }

        public string GetStorageDevice()
        {
            // A missing key falls back to AmcFileTools.SdCardRoot.
            return (Setting.Get(ref Setting.SettingsTable, strStorageDevice, AmcFileTools.SdCardRoot));
        }

        public void SetSetupFilesDataPath(string path)
        {
            Setting.Save(ref Setting.SettingsTable, strSetupFiles, path);
        }

        public string GetSetupFilesDataPath()
        {
            return (Setting.Get(ref Setting.SettingsTable, strSetupFiles, "SetupData"));
        }

        public bool GetFactoryUpgradeFlag()
        {
            if (false == bFactoryUpgradeFlagInitialised)
            {
                FactoryUpgradeFlag_ReadFromFile();
                bFactoryUpgradeFlagInitialised = true;
            }
            return (FactoryUpgradeFlag);
        }
        public void SetFactoryUpgradeFlag(bool value)
        {
            FactoryUpgradeFlag = value;
        }
        public void FactoryUpgradeFlag_ReadFromFile()
        {
            // A missing key gives false for the factory flag, while the user flag below defaults
            // to true.
            FactoryUpgradeFlag = Setting.Get(ref Setting.SettingsTable, StrFactoryUpgradeFlag, false);
        }
        public void FactoryUpgradeFlag_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrFactoryUpgradeFlag, FactoryUpgradeFlag);
        }

        public bool GetUserUpgradeFlag()
        {
            if (false == bUserUpgradeFlagInitialised)
            {
                UserUpgradeFlag_ReadFromFile();
                bUserUpgradeFlagInitialised = true;
            }
            return (UserUpgradeFlag);
        }
        public void SetUserUpgradeFlag(bool value)
        {
            UserUpgradeFlag = value;
        }
        public void UserUpgradeFlag_ReadFromFile()
        {
            UserUpgradeFlag = Setting.Get(ref Setting.SettingsTable, StrUserUpgradeFlag, true);
        }
        public void UserUpgradeFlag_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrUserUpgradeFlag, UserUpgradeFlag);
        }

        public bool GetCalDueNotificationState()
        {
            if (false == bCalDueNotificationStateInitialised)
            {
                CalDueNotificationState_ReadFromFile();
                bCalDueNotificationStateInitialised = true;
            }
            return (CalDueNotificationState);
        }

        public void SetCalDueNotificationState(bool value)
        {
            CalDueNotificationState = value;
        }

        public void CalDueNotificationState_ReadFromFile()
        {
            // A missing key gives true.
            CalDueNotificationState = Setting.Get(ref Setting.SettingsTable, StrCalDueNotificationState, true);
        }
        public void CalDueNotificationState_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrCalDueNotificationState, CalDueNotificationState);
        }

        //************************************
        public bool GetDebounceState()
        {
            if (false == bDebounceStateInitialised)
            {
                DebounceState_ReadFromFile();
                bDebounceStateInitialised = true;
            }
            return (DebounceState);
        }
        public void SetDebounceState(bool value)
        {
            DebounceState = value;
        }
        public void DebounceState_ReadFromFile()
        {
            // A missing key gives true here and 50 for the debounce time.
            DebounceState = Setting.Get(ref Setting.SettingsTable, StrDebounceState, true);
        }
        public void DebounceState_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrDebounceState, DebounceState);
        }
        public int GetDebounceTime()
        {
            if (false == bDebounceTimeInitialised)
            {
                DebounceTime_ReadFromFile();
                bDebounceTimeInitialised = true;
            }
            return (DebounceTime);
        }
        public void SetDebounceTime(int value)
        {
            DebounceTime = value;
        }
        public void DebounceTime_ReadFromFile()
        {
            DebounceTime = Setting.Get(ref Setting.SettingsTable, StrDebounceTime, 50);
        }
        public void DebounceTime_WriteToFile()
        {
            Setting.Save(ref Setting.SettingsTable, StrDebounceTime, DebounceTime);
        }

        
        //**************************************************




        public class OperatingModeEventArgs : EventArgs
        {
            /// <summary>
            /// Filled by the OperatingMode setter: OldMode before the assignment, NewMode after it.
            /// </summary>
            public E_OPERATION_MODE OldMode;
            public E_OPERATION_MODE NewMode;
            public OperatingModeEventArgs()
                : base()
            {
            }
        }

        public enum E_INSTRUMENT_MODE
        {
            /// <summary>
            /// Unknown comes first, so it has the value 0 and is the default stored mode.
            /// </summary>
            Unknown,
            Calibrator,
            Multimeter,
            Scope
        }

        /// <summary>
        /// Handler signature for OperatingModeChanged; within this class the event is raised only
        /// with a null sender.
        /// </summary>
        public delegate void OperatingModeEventHandler(object sender, OperatingModeEventArgs e);
    }
}
