// Global enums that the code uses and that no file of the first commit declares.
// Members are those the callers use; values follow what the callers imply.

using System;

#region FUNCTION STUFF
/// <summary>
/// The instrument functions. The number is the function id of the device DLL and of the
/// DUCI "SF" command (procedure files cast it straight to this type, see DuciProcFile),
/// and it indexes the function view arrays, which hold FUNCTION_INVALID entries.
/// </summary>
public enum E_FUNCTION_TYPE
{
    /// <summary>
    /// The numbers are fixed ids shared with the device DLL and with procedure files, so
    /// renumbering a member changes what stored and sent ids mean. Casting an id that has no member
    /// here (for example 4 to 13) gives an unnamed value, not an error.
    /// </summary>
    FUNCTION_NULL = 0,
    FUNCTION_MA = 1,
    FUNCTION_VOLTS = 2,
    FUNCTION_MV = 3,
    FUNCTION_V = 14,
    FUNCTION_P1 = 15,
    FUNCTION_IDOS = 17,
    FUNCTION_DOC = 19,
    FUNCTION_DFMV = 20,
    FUNCTION_ACPROBE = 22,
    FUNCTION_OBSERVED1 = 23,
    FUNCTION_OBSERVED2 = 24,
    FUNCTION_OBSERVED3 = 25,
    FUNCTION_OBSERVED4 = 26,
    FUNCTION_SOLENOIDWEAR = 27,
    FUNCTION_MV_10V = 29,
    FUNCTION_MV_24V = 30,
    FUNCTION_VOLTS_10V = 31,
    FUNCTION_VOLTS_24V = 32,
    FUNCTION_V24 = 33,
    FUNCTION_TERPS = 34,
    FUNCTION_P1IDOS = 35,
    FUNCTION_IDOSP1 = 36,
    FUNCTION_SUM_P1IDOS = 37,
    FUNCTION_SUM_IDOSP1 = 38,
    FUNCTION_P2IDOS = 39,
    FUNCTION_IDOSP2 = 40,
    FUNCTION_SUM_P2IDOS = 41,
    FUNCTION_SUM_IDOSP2 = 42,
    FUNCTION_P1TERPS = 43,
    FUNCTION_TERPSP1 = 44,
    FUNCTION_SUM_P1TERPS = 45,
    FUNCTION_SUM_TERPSP1 = 46,
    FUNCTION_MA_24V = 47,
    FUNCTION_CUSTOM1 = 48,
    FUNCTION_CUSTOM2 = 49,
    FUNCTION_CUSTOM3 = 50,
    FUNCTION_CUSTOM4 = 51,
    FUNCTION_PRESSURE_CONTROLLER = 52,

    FUNCTION_INVALID = 55,

    ALL_FUNCTIONS = 56,
    FUNCTION_INPUT_STARTS_START = 57,
    FUNCTION_INPUT_STARTS_END = 58,
    FUNCTION_INPUT_STARTS_START_PRT = 59,
    FUNCTION_INPUT_STARTS_END_PRT = 60,
    FUNCTION_P1_SERIAL_PORT_PRESSURE_INPUT = 61,
    FUNCTION_P1_SERIAL_INPUT_WITH_ATMOSPHERE = 62,
    FUNCTION_IDOS_SERIAL_PORT_PRESSURE_INPUT = 63,
    FUNCTION_IDOS_SERIAL_INPUT_WITH_ATMOSPHERE = 64,
    FUNCTION_IDOS_SERIAL_PORT_MOMENTS_INPUT = 65
}

/// <summary>
/// Direction of a function: measured (input) or sourced (output).
/// </summary>
public enum E_IO_TYPE
{
    IO_MEASURE = 0,
    IO_SOURCE = 1,
    IO_DOCUMENTING = 2
}

/// <summary>
/// The slots of the display window array (one per function area, see E_FUNCTION_AREA).
/// </summary>
public enum E_FUNCTION_CARD
{
    /// <summary>
    /// CARD_UNUSED3 and CARD_UNUSED4 hold their slots so that CARD_EXT2 stays 4 and CARD_GENERIC
    /// stays 6. The window array therefore needs at least 7 entries.
    /// </summary>
    CARD_MAIN = 0,
    CARD_DUAL = 1,
    CARD_EXT1 = 2,
    CARD_UNUSED3 = 3,
    CARD_EXT2 = 4,
    CARD_UNUSED4 = 5,
    CARD_GENERIC = 6
}

/// <summary>
/// Display window ids; FUNCTION_7 is the documenting window.
/// </summary>
public enum E_FUNCTION_ID
{
    FUNCTION_1 = 0,
    FUNCTION_7 = 6
}

/// <summary>
/// Kind of units a function reads in; the values 0-4 are the concrete kinds.
/// </summary>
public enum E_UNITS_TYPE
{
    UT_CURRENT = 0,
    UT_MV = 1,
    UT_PRESSURE = 2,
    UT_VOLTS = 3,
    UT_NONE = 4,
    UT_UNKNOWN = 5
}

/// <summary>
/// Utility of a channel; indexes FunctionData.GetUtilitiesStringArray.
/// </summary>
public enum E_UTILITY_TYPE
{
    /// <summary>
    /// The value is the index into the utility string array, so the order here must match that
    /// array and None is entry 0.
    /// </summary>
    None = 0,
    LeakTest = 1,
    MaxMin = 2,
    SwitchTest = 3,
    ReliefValve = 4
}

/// <summary>
/// Output process of a source function (order of MD.GetSourceProcessArray, from 1).
/// </summary>
public enum E_SOURCE_PROCESS_TYPE
{
    /// <summary>
    /// Array element i is process i + 1. SOURCE_PROC_NULL has no entry, and SOURCE_PROC_RAMP (5) is
    /// element 4.
    /// </summary>
    SOURCE_PROC_NULL = 0,
    SOURCE_PROC_NUDGE = 1,
    SOURCE_PROC_SPANCHECK = 2,
    SOURCE_PROC_PC_STEP = 3,
    SOURCE_PROC_DEFINED_STEP = 4,
    SOURCE_PROC_RAMP = 5
}

/// <summary>
/// Output index passed to AmcSetOutput/AmcGetReading.
/// </summary>
public enum E_AMC_INDEX
{
    IDX_VALUE = 0,
    IDX_SETPOINT = 1,
    IDX_AMC_ON = 2
}
#endregion FUNCTION STUFF

#region SENSOR STUFF
/// <summary>
/// Pressure sensor types as the device DLL reports them.
/// </summary>
public enum E_PRESSURE_SENSOR_TYPE
{
    /// <summary>
    /// The numbers come from the device DLL and must not change. There is no member for 5, so a
    /// reported 5 casts to an unnamed value.
    /// </summary>
    None = 0,
    Absolute = 1,
    Gauge = 2,
    Differential = 3,
    SealedGauge = 4,
    TerpsAbsolute = 6,
    TerpsSealedGauge = 7
}

/// <summary>
/// Sensor argument of the AmcGetSensor* calls, which take a function id.
/// </summary>
public enum E_SENSOR_TYPE
{
    /// <summary>
    /// These are function ids, not E_SENSOR_ID values: PRESSURE is 15, ID_OS 17 and TERPS 34. They
    /// follow any change to those function members.
    /// </summary>
    PRESSURE = (int)E_FUNCTION_TYPE.FUNCTION_P1,
    ID_OS = (int)E_FUNCTION_TYPE.FUNCTION_IDOS,
    TERPS = (int)E_FUNCTION_TYPE.FUNCTION_TERPS
}

/// <summary>
/// Sensor ids in the sensor connect/disconnect messages.
/// </summary>
public enum E_SENSOR_ID
{
    /// <summary>
    /// These are numbered from 0, unlike E_SENSOR_TYPE (15, 17, 34), so converting between the two
    /// needs a mapping, not a cast.
    /// </summary>
    SENSOR_ID_P1 = 0,
    SENSOR_ID_IDOS = 1,
    SENSOR_ID_TERPS = 2
}

/// <summary>
/// Raw reading channels of AmcGetReading.
/// </summary>
public enum E_SENSOR_RAW_DATA
{
    SRD_UNCORRECTED_VALUE = 0
}

/// <summary>
/// Result of a sensor zero.
/// </summary>
public enum E_SENSOR_STATUS
{
    ZERO_SUCCESSFUL = 0,
    ZERO_FAILED = 1
}

/// <summary>
/// Result of a sensor zero reset.
/// </summary>
public enum E_SENSOR_RESET_STATUS
{
    RESET_ZERO_SUCCESSFUL = 0,
    RESET_ZERO_FAILED = 1,
    RESET_ZER0_NOT_IMPLEMENTED = 2
}

/// <summary>
/// Pressure bases fitted (bit flags of GFormCalibrator.GetBaseAvailable).
/// </summary>
[Flags]
public enum E_AVAILABLE_BASES
{
    /// <summary>
    /// Test with a mask, not ==, so that other bits set in the value do not hide this one.
    /// </summary>
    BASE_TURBO = 0x1
}
#endregion SENSOR STUFF

#region UTILITY STUFF
/// <summary>
/// Relief valve test direction (order of FunctionData.GetReliefValveTestTypeString).
/// </summary>
public enum E_RELIEF_VALVE_TYPE
{
    Rising = 0,
    Falling = 1
}

/// <summary>
/// Switch state whose reading AmcGetSwitchTestReading returns.
/// </summary>
public enum E_SWITCH_TEST_STATE
{
    Open = 0,
    Closed = 1
}

/// <summary>
/// Initial state of a switch under test.
/// </summary>
public enum E_SWITCH_INITIAL_STATE
{
    NORMALLY_OPEN = 0,
    NORMALLY_CLOSED = 1
}

/// <summary>
/// State of the leak test.
/// </summary>
public enum E_LEAK_STATE
{
    Idle = 0,
    Waiting = 1,
    Timing = 2,
    Done = 3
}

/// <summary>
/// Mode of the documenting channel window.
/// </summary>
public enum E_MODE_TYPE
{
    ANALYSIS_MODE = 0,
    PROPORTIONAL = 1,
    SWITCH_TEST = 2
}
#endregion UTILITY STUFF

#region INSTRUMENT STUFF
/// <summary>
/// Operating mode of the instrument; NORMAL is the default.
/// The ERROR_LOG modes are data logging started from ANALYSIS.
/// </summary>
public enum E_OPERATION_MODE
{
    /// <summary>
    /// The members after NORMAL are numbered implicitly (ANALYSIS is 1 through PLAYBACK_PERIODIC at
    /// 9), so inserting one shifts every later value.
    /// </summary>
    NORMAL = 0,
    ANALYSIS,
    DOCUMENTING,
    DATALOGGING_KEYPRESS,
    DATALOGGING_PERIODIC,
    ERROR_LOG_KEYPRESS,
    ERROR_LOG_PERIODIC,
    ERROR_STOPPED,
    PLAYBACK_KEYPRESS,
    PLAYBACK_PERIODIC
}

/// <summary>
/// User interface languages (order of DInstrument.LanguageLoad).
/// </summary>
public enum E_LANGUAGE
{
    /// <summary>
    /// The order must match DInstrument.LanguageLoad. Values run implicitly from 0, so
    /// LANGUAGE_USER_1 is 14 and LANGUAGE_USER_6 is 19.
    /// </summary>
    LANGUAGE_ENGLISH = 0,
    LANGUAGE_FRENCH,
    LANGUAGE_GERMAN,
    LANGUAGE_ITALIAN,
    LANGUAGE_SPANISH,
    LANGUAGE_PORTUGUESE,
    LANGUAGE_RUSSIAN,
    LANGUAGE_CHINESE,
    LANGUAGE_JAPANESE,
    LANGUAGE_POLISH,
    LANGUAGE_DUTCH,
    LANGUAGE_KOREAN,
    LANGUAGE_CZECH,
    LANGUAGE_TURKISH,
    LANGUAGE_USER_1,
    LANGUAGE_USER_2,
    LANGUAGE_USER_3,
    LANGUAGE_USER_4,
    LANGUAGE_USER_5,
    LANGUAGE_USER_6
}

/// <summary>
/// Why power down is suppressed.
/// </summary>
public enum E_POWER_SUPPRESS_TYPE
{
    CALIBRATION = 0,
    REMOTE,
    DATALOGGING,
    LEAK_TEST,
    AUTOMATION,
    MINIMISED,
    FIELDCAL,
    HART_APPLICATION,
    DESKTOP,
    FFB_APPLICATION
}

/// <summary>
/// Power inputs that are valid (bit flags of AmcGetExtendedBatteryStatus's IOStatus).
/// </summary>
[Flags]
public enum E_POWER_IO_STATUS
{
    /// <summary>
    /// Several inputs can be valid at once (DC and battery together give 0x3), so test each bit
    /// rather than comparing the whole value.
    /// </summary>
    IS_DC_VALID = 0x1,
    IS_BATT_VALID = 0x2,
    IS_USB_VALID = 0x4
}

/// <summary>
/// Where files are stored.
/// </summary>
public enum E_STORAGE_AREA
{
    FIXED = 0,
    SD_CARD,
    USB_STICK
}

/// <summary>
/// Months, numbered as in SYSTEMTIME.wMonth.
/// </summary>
public enum E_MONTH
{
    /// <summary>
    /// JANUARY = 1 makes DECEMBER 12, so a wMonth value converts by a plain cast with no offset.
    /// </summary>
    JANUARY = 1,
    FEBRUARY,
    MARCH,
    APRIL,
    MAY,
    JUNE,
    JULY,
    AUGUST,
    SEPTEMBER,
    OCTOBER,
    NOVEMBER,
    DECEMBER
}

/// <summary>
/// DUCI memory commands (type argument of DuciMemoryCmdHandler).
/// </summary>
public enum E_MEMORY_CMD_TYPES
{
    DIR_LISTING = 0,
    DIR_LISTING_FILE,
    DIR_LISTING_COUNT,
    FILE_DOWNLOAD,
    FILE_UPLOAD,
    FILE_UPLOAD_CONCATENATED,
    FILE_ERASE,
    MEMORY_STATUS,
    MEMORY_WIPE
}

/// <summary>
/// Settings the device DLL asks the application to apply.
/// </summary>
public enum E_REQUEST_SETTING_TYPE
{
    /// <summary>
    /// The DLL and the application exchange these values, which are implicit from 0 (EraseTag is
    /// 17). Reordering or inserting members changes which setting a number means.
    /// </summary>
    SetNudgeDataRequest = 0,
    SetSpanValues,
    SetPercentStep,
    SetDefinedStep,
    SetRamp,
    SetUtility,
    SetTestMessage,
    ClearTestMessage,
    SetCaption,
    SetUnitCaption,
    SetCalDueDate,
    SetLastCalDate,
    BackupCalData,
    ClearUserSettings,
    RestoreFactorySettings,
    BackupUserSettings,
    RestoreUserSettings,
    EraseTag
}
#endregion INSTRUMENT STUFF

#region MENU STUFF
/// <summary>
/// PIN a menu asks for.
/// </summary>
public enum E_PIN
{
    NULL = 0,
    CALIBRATION,
    CONFIGURATION,
    ENGINEERING,
    UPGRADE,
    NEW_CAL_PIN_FIRST,
    NEW_PIN_SECOND,
    NEW_SUP_PIN_FIRST
}

/// <summary>
/// Footer buttons of a menu.
/// </summary>
public enum E_MENU_BUTTONS
{
    None = 0,
    Ok,
    Cancel,
    OkCancel,
    Save,
    Start,
    StartStop,
    LastNext,
    /// <summary>Back only: the list still pages with Last/Next when longer than a screen (Settings).</summary>
    Back = LastNext,
    /// <summary>
    /// Back aliases LastNext (7), so numbering resumes at 8 here. A switch cannot have case labels
    /// for both Back and LastNext, and ToString of that value may give either name.
    /// </summary>
    LastNextSort,
    LastNextStart,
    ExitStart,
    FileNewDelete,
    UpDownNext,
    UpDownStart
}

/// <summary>
/// Look of a menu button.
/// </summary>
public enum E_MENU_BUTTON_STATE
{
    NORMAL = 0,
    WARNING
}

/// <summary>
/// Whether a menu item is always enabled or asks its status function.
/// </summary>
public enum E_BUTTON_MODE
{
    Enabled = 0,
    ShowStatus
}

/// <summary>
/// Navigation of a menu.
/// </summary>
public enum E_NAVIGATION
{
    None = 0
}

/// <summary>
/// State of a channel window (no member is used).
/// </summary>
public enum E_WINDOW_STATE
{
}
#endregion MENU STUFF
