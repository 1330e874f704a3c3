/*
 * Holds the fuel gauge readings that a native call writes into one block of memory. Sequential
 * layout keeps the fields in their declared order, so each one lands at the offset the native side
 * fills.
 */
using System.Runtime.InteropServices;

namespace Welvirix
{
    /// <summary>
    /// Extended battery status (fuel gauge registers) filled by DLL.AmcGetExtendedBatteryStatus.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BatteryStatusEx
    {
        /// <summary>
        /// The field order and types fix the layout: 22 unsigned and 7 signed 16-bit fields, 58
        /// bytes in all. Reordering, inserting or widening a field shifts every offset after it.
        /// </summary>
        public ushort wControlStatus;
        public ushort wDeviceType;
        public ushort wFWVersion;
        public ushort wHWVersion;
        public ushort wUnfilteredSOC;
        public ushort wTemperature;
        public ushort wVoltage;
        public ushort wFlags;
        public ushort wNomAvailableCapacity;
        public ushort wFullAvailableCapacity;
        public ushort wRemainingCapacity;
        public ushort wFullChargeCapacity;
        public ushort wTimeToEmpty;
        public ushort wFilteredFCC;
        public ushort wUnfilteredFCC;
        public ushort wUnfilteredRM;
        public ushort wFilteredRM;
        public ushort wInternalTemperature;
        public ushort wCycleCount;
        public ushort wStateOfCharge;
        public ushort wStateOfHealth;
        public ushort wDOD0;
        /// <summary>
        /// From here on the fields are signed, so a raw 0xFFFF reads as -1 rather than 65535.
        /// </summary>
        public short iAtRate;
        public short iAverageCurrent;
        public short iStandbyCurrent;
        public short iMaxLoadCurrent;
        public short iAveragePower;
        public short iPassedCharge;
        public short iSelfDischargeCurrent;
    }
}
