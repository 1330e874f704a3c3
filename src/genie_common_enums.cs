/*
 * Shared enumerations for brand, power, channel, DOC procedure, data logging, display, function
 * area and file settings. Most members carry explicit numbers, bit-shift values mark combinable
 * flags, and 0xFF (255) serves as the unknown value in the battery and AC line enums.
 */
#region BRAND STUFF
public enum E_BRAND
{
    BRAND_DPI611 = 0,
    BRAND_DPI612 = 1,
    BRAND_USER_2 = 2,
    BRAND_USER_3 = 3,
    BRAND_USER_4 = 4,
    BRAND_USER_5 = 5,
    BRAND_USER_6 = 6,
    BRAND_USER_7 = 7,
}
#endregion BRAND STUFF

#region AMC DLL STATUS STUFF
public enum E_AMC_DLL_STATUS
{
    ADS_READY_TO_RUN = 0,
    ADS_FUNCTION_CHANGING = 1,
    ADS_FUNCTION_READY = 2,
    ADS_FULLSCALE_CHANGE = 3,
    ADS_UNITS_CHANGE = 4,
    ADS_FUNCTION_SHUTTING = 5,
    ADS_FUNCTION_SHUT = 6,
    ADS_FAILED_TO_OPEN_PERSISTENT_DATA_FILE = 7,
    ADS_READY_TO_SHUTDOWN = 8,
    /// <summary>
    /// Equals the count of the nine statuses above it, numbered 0 to 8.
    /// </summary>
    ADS_NUM_MESSAGES = 9
}

public enum E_AMC_VARIANT
{
    INSTANT_ON_HARDWARE = 0,
    STANDARD_HARDWARE = 1,
    IS_HARDWARE = 2,
    UNKNOWN_HARDWARE = 3
}
#endregion AMC DLL STATUS STUFF

public enum DateSetting
{
    Now = 0,
    Previous
}

public enum E_AREA_OF_USE
{
    AREA_EUROPE = 0,
    AREA_NORTH_AMERICA = 1,
    AREA_JAPAN = 2,
    AREA_ASIA = 3,
    AREA_ROW = 4,
}

#region BATTERY STUFF
/// <summary>
/// Numbering starts at 1, so the implicit members run from 2 to 6, 0 names no chemistry, and
/// unknown is 255.
/// </summary>
public enum E_BATTERY_CHEMISTRY
{
    BATTERY_CHEM_ALKALINE = 1,
    BATTERY_CHEM_NICD,
    BATTERY_CHEM_NIMH,
    BATTERY_CHEM_LION,
    BATTERY_CHEM_LIPOLY,
    BATTERY_CHEM_ZINCAIR,

    BATTERY_CHEM_UNKNOWN = 255
};

/// <summary>
/// Single-bit flags that can be combined; BATTERY_UNKNOWN sets all eight low bits, so a bitwise
/// test such as value &amp; BATTERY_LOW is also non-zero for it.
/// </summary>
public enum E_BATTERY_FLAG
{
    BATTERY_HIGH = 1 << 0,
    BATTERY_LOW = 1 << 1,
    BATTERY_CRITICAL = 1 << 2,
    BATTERY_CHARGING = 1 << 3,

    BATTERY_NO_BATTERY = 1 << 7,

    BATTERY_UNKNOWN = (0xFF)
};

public enum E_BATTERY_LIFE
{
    BATTERY_LIFETIME_UNKNOWN = (0xFF)
};

public enum E_BATTERY_PERCENT
{
    BATTERY_PERCENT_UNKNOWN = (0xFF)
};
#endregion BATTERY STUFF

#region AC LINE STUFF
public enum E_AC_LINE_STATUS
{
    AC_OFFLINE = 0,
    AC_ONLINE = 1,
    AC_BACKUP_POWER = 2,

    /// <summary>
    /// Unknown uses 0xFF as in the battery enums, which leaves 3 to 254 unnamed.
    /// </summary>
    AC_UNKNOWN = (0xFF)
}
#endregion AC LINE STUFF

#region CHANNEL STATE STUFF
public enum E_CHANNEL_STATE
{
    CHANNEL_INRANGE = 0,
    CHANNEL_OVERRANGE = 1,
    CHANNEL_UNDERRANGE = 2,
    CHANNEL_NO_OUTPUT = 3,
    CHANNEL_NO_INPUT = 4
};
#endregion CHANNEL STATE STUFF

#region DOC STUFF
public enum E_DOC_PROC_TYPE
{
    PROPORTIONAL = 1,
    SWITCH_TEST = 2
};

public enum E_DOC_RESULT_STATE
{
    AS_FOUND = 0,
    AS_LEFT = 1
};

/// <summary>
/// Ordered from NONE to PASS; DocSwitchData accepts NONE and ADJUST for reset and hysteresis but
/// requires PASS for the initial state and the trip.
/// </summary>
public enum E_DOC_RESULT_TYPE
{
    NONE = 0,
    FAIL = 1,
    ADJUST = 2,
    PASS = 3
};

public enum E_DOC_MODE_TYPE
{
    ANALYSIS = 0,
    STARTING_PROC = 1,
    RUNNING_PROC = 2,
    FINISHED_PROC = 3,
    ADJUST_PROC = 4,
    STARTING_SWITCH_PROC = 5,
    RUNNING_SWITCH_PROC = 6,
    FINISHED_SWITCH_PROC = 7,
    ADJUST_SWITCH_PROC = 8
};

public enum E_DOC_LIN_TYPE
{
    LINEAR = 0,
    ROOT = 1
};

public enum E_DOC_CALC_TYPE
{
    PERCENT_SPAN = 0,
    PERCENT_RDG = 1
};

public enum E_DOC_SCALING_TYPE
{
    REF_LOW = 0,
    REF_HI = 1,
    INP_LOW = 2,
    INP_HI = 3
};
#endregion DOC STUFF

#region DATALOG STUFF
public enum E_DATALOG_TRIGGER
{
    KEYPRESS = 0,
    PERIODIC = 1,
};

public enum E_DATA_LOG_ERROR
{
    None = 0,
    InvalidFile = 1,
    NoDataPoints = 2
};
#endregion DATALOG STUFF

/// <summary>
/// Implicit numbering runs from DWF_MAIN at 0 to DWF_NONE at 13.
/// </summary>
public enum E_DISPLAY_WINDOW_FIELD
{
    DWF_MAIN = 0,
    DWF_SECONDARY,
    DWF_RANGE,
    DWF_MAXIMUM,
    DWF_MINIMUM,
    DWF_AVERAGE,
    DWF_SWITCHOPEN,
    DWF_SWITCHCLOSED,
    DWF_SWITCHHYSTERESIS,
    DWF_LEAKSTART,
    DWF_LEAKEND,
    DWF_LEAKCHANGE,
    DWF_LEAKRATE,
    DWF_NONE
};

public enum E_FAULT_TYPE
{
    Unknown = 0,
    Internal = 1,
    DFVoltage = 2,
    DFCurrent = 3, 
    CH1Source = 4
}
/// <summary>
/// Implicit numbering gives URV 0 through PERCENT_RANGE 4.
/// </summary>
public enum E_FFB_PARAMETER_INDEX
{
    URV = 0,
    LRV,
    MA,
    PV,
    PERCENT_RANGE,
};
public enum E_FILE_AREA
{
    DATALOGGING = 0,
    INTECAL
};
public enum E_FILE_MODE
{
    FILE_NEW = 0,
    FILE_EDIT
};




public enum E_FUNCTION_AREA
{
    ELEC_FUNC_AREA = 0,
    DUAL_FUNC_AREA = 1,
    P1_FUNC_AREA = 2,
    P2_FUNC_AREA = 3,
    IDOS_FUNC_AREA = 4,
    COMM_FUNC_AREA = 5,
    USER_FUNC_AREA = 6,
    /// <summary>
    /// Equals the count of the seven areas above it; INVALID_FUNC_AREA follows at 8.
    /// </summary>
    NUM_FUNC_AREAS = 7,
    INVALID_FUNC_AREA = 8,
};

public enum E_EXT_SENSOR_TYPE
{
    IDOS = 0,
    TERPS
};

/// <summary>
/// Sixteen flags, one for each bit from 0 to 15, so a full status fits in 16 bits.
/// </summary>
public enum E_EXTENDED_BATTERY_FLAGS
{
    /// <summary>    Values that represent E_EXTENDED_BATTERY_FLAGS. 
    /// </summary>
    DSG = 1 << 0,
    SOCF = 1 << 1,
    SOC1 = 1 << 2,
    HW0 = 1 << 3,
    HW1 = 1 << 4,
    TDD = 1 << 5,
    ISD = 1 << 6,
    OCVTAKEN = 1 << 7,
    CHG = 1 << 8,
    FC = 1 << 9,
    RSVD = 1 << 10,
    CHG_INH = 1 << 11,
    BATLOW = 1 << 12,
    BATHI = 1 << 13,
    OTD = 1 << 14,
    OTC = 1 << 15
};

public enum E_CH2_VOLTS
{
    V0 = 0,
    V24 = 1
};

public enum E_CRITICAL_FILE
{
    USER = 0,
    CONFIG = 1,
    CALIBRATOR = 2
}
