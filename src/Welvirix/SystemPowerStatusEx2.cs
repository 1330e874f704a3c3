using System.Runtime.InteropServices;

namespace Welvirix
{
    /// <summary>
    /// Field order and widths mirror the native layout, which the marshaller reads by position.
    /// Offsets: four bytes and two uints end at 12, four more bytes and two uints end at 24, seven
    /// uints end at 52, and the chemistry byte ends at 53. Size pads that to 56, so fields must not
    /// be reordered or resized.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    public struct SystemPowerStatusEx2
    {
        // AC power status
        [MarshalAs(UnmanagedType.U1)]
        public byte ACLineStatus;

        // Battery charge status
        [MarshalAs(UnmanagedType.U1)]
        public byte BatteryFlag; // BYTE flag for high/low/critical/charging

        // Percentage of full battery charge remaining
        [MarshalAs(UnmanagedType.U1)]
        public byte BatteryLifePercent; // can 255 percentage (unknown)

        /// <summary>
        /// This byte keeps BatteryLifeTime at offset 4, so the uint stays aligned.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public byte Reserved1;           // reserved (padding)

        // Number of seconds of battery life remaining or - 1 if remaining seconds are unknown.                                        
        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryLifeTime;   // seconds

        // Number of seconds of battery life when at full charge or - 1 if full lifetime is unknown.                                                 
        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryFullLifeTime; // seconds

        // Backup battery charge status
        [MarshalAs(UnmanagedType.U1)]
        public byte Reserved2;           // reserved (padding)

        [MarshalAs(UnmanagedType.U1)]
        public byte BackupBatteryFlag;

        [MarshalAs(UnmanagedType.U1)]
        public byte BackupBatteryLifePercent; // 0 to 100 or 255 if unknown

        [MarshalAs(UnmanagedType.U1)]
        public byte Reserved3;

        // Number of seconds of battery life remaining or - 1 if remaining seconds are unknown.                                        
        [MarshalAs(UnmanagedType.U4)]
        public uint BackupBatteryLifeTime;    // seconds

        // Number of seconds of battery life when at full charge or - 1 if full lifetime is unknown.                                                   
        [MarshalAs(UnmanagedType.U4)]
        public uint BackupBatteryFullLifeTime;  // seconds

        /// <summary>
        /// BatteryVoltage starts at offset 24, right after the two backup lifetime uints.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryVoltage;  // current battery voltage in mV

        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryCurrent;  // current battery current in mA

        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryAverageCurrent; // average battery current in mA

        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryAverageInterval; // interval over which average is computed, in ms

        [MarshalAs(UnmanagedType.U4)]
        public uint BatterymAHourConsumed; // mAh consumed over battery lifetime

        [MarshalAs(UnmanagedType.U4)]
        public uint BatteryTemperature; // current temperature in deg C / 10.

        [MarshalAs(UnmanagedType.U4)]
        public uint BackupBatteryVoltage;  // backup battery voltage in mV

        /// <summary>
        /// This is the last field, at offset 52. The three bytes after it are padding up to Size
        /// 56.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public byte BatteryChemistry; // BatteryChemistryType enumerated type.

        /// <summary>
        /// Only 0, 1 and 2 are named. Any other value, including 255, gives "Unknown".
        /// </summary>
        public string GetACLineStatus()
        {
            switch (ACLineStatus)
            {
                case 0: return "Offline";
                case 1: return "Online";
                case 2: return "Backup Power";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Only chemistry codes 4 and 1 are named. Every other code gives "Unknown".
        /// </summary>
        public string GetBatteryChemistry()
        {
            switch (BatteryChemistry)
            {
                case 4: return "LiION";
                case 1: return "Alkaline";
                default: return "Unknown";
            }
        }

        public string GetBatteryFlagUnknown()
        {
            string flags = "";

            // 0xFF marks the whole flag byte as unknown. The bit getters below exclude it, because
            // with every bit set it would otherwise report HIGH, LOW, CRITICAL, CHARGING and NO
            // BATTERY at once.
            if (BatteryFlag == 0xFF)
            {
                flags = "UNKNOWN";
            }
            return flags;
        }
        public string GetBatteryFlagHigh()
        {
            string flags = "";

            // Each flag getter returns an empty string, never null, when its bit is clear. One
            // byte can carry several flags, e.g. 0x09 gives both HIGH and CHARGING.
            if (BatteryFlag != 0xFF && (BatteryFlag & 0x01) > 0)
            {
                flags = "HIGH";
            }
            return flags;
        }
        public string GetBatteryFlagLow()
        {
            string flags = "";

            if (BatteryFlag != 0xFF && (BatteryFlag & 0x02) > 0)
            {
                flags = "LOW";
            }
            return flags;
        }

        public string GetBatteryFlagCritical()
        {
            string flags = "";

            if (BatteryFlag != 0xFF && (BatteryFlag & 0x04) > 0)
            {
                flags = "CRITICAL";
            }
            return flags;
        }

        public string GetBatteryFlagCharging()
        {
            string flags = "";

            if (BatteryFlag != 0xFF && (BatteryFlag & 0x08) > 0)
            {
                flags = "CHARGING";
            }
            return flags;
        }

        public string GetBatteryFlagNoBattery()
        {
            string flags = "";

            if (BatteryFlag != 0xFF && (BatteryFlag & 0x80) > 0)
            {
                flags = "NO BATTERY";
            }
            return flags;
        }


        public string GetBatteryLifePercent()
        {
            string flags = "";

            // 255 means unknown and yields an empty string. Other values are printed as stored,
            // with no check against 100.
            if (BatteryLifePercent != 0xFF)
            {
                flags = BatteryLifePercent.ToString() + "%";
            }
            return flags;
        }
        public string GetBatteryLifeTime()
        {
            string flags = "";

            // 0xFFFFFFFF is the -1 "unknown" marker seen as a uint.
            if (BatteryLifeTime != 0xFFFFFFFF)
            {
                flags = BatteryLifeTime.ToString() + "s";
            }
            return flags;
        }

        public string GetBatteryVoltage()
        {
            string flags = "";

            // Zero is treated as no reading, so the result is empty.
            if (BatteryVoltage != 0)
            {
                flags = BatteryVoltage.ToString() + "mV";
            }
            return flags;
        }
        public string GetBatteryCurrent()
        {
            string flags = "";

            if (BatteryCurrent != 0)
            {
                // The raw value is reinterpreted as signed, so a negative current prints with a
                // minus sign, e.g. 0xFFFFFF9C gives "-100mA".
                flags = unchecked((int)BatteryCurrent).ToString() + "mA";
            }
            return flags;
        }

        public string GetBatteryTemperature()
        {
            string flags = "";

            if (BatteryTemperature != 0)
            {
                // The raw value is in tenths of a degree and is not converted, e.g. 253 prints as
                // "253 x 0.1C".
                flags = BatteryTemperature.ToString() + " x 0.1C";
            }
            return flags;
        }
    }
}
