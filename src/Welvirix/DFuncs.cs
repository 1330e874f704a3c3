/*
 * Declares a static class that routes calls from C# to entry points in the native library
 * "AmcFunction" through P/Invoke, plus one shared 256-character StringBuilder. The entry points
 * cover a wide range of operations, including lifecycle, per-area settings, calibration, battery,
 * and DUCI command exchange. Results come back three ways: the return value, `ref` parameters
 * written in place, and StringBuilder buffers filled by the native side, whose capacity sets the
 * buffer size. Every import sets `SetLastError = false`, so `Marshal.GetLastWin32Error` tells
 * nothing about these calls. The C# side enforces no call order. CharString is the only static
 * state, and every caller shares that one instance.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Welvirix
{
    /// <summary>
    /// class containing Extrnal C functions and variables shared across the application
    /// </summary>
    public static class DLL
    {
        //-----------------------------------------------------------------------

        /// <summary>
        /// Buffer for ieee strings
        /// </summary>
        public static System.Text.StringBuilder CharString = new System.Text.StringBuilder(256);

        //-----------------------------------------------------------------------

        // create AMC
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcCreate")]
        public extern static int AmcCreate();

        // run AMC
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcRun")]
        public extern static int AmcRun();

        // exit AMC
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcExit")]
        public extern static int AmcExit();

        // select function
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSelectFunction")]
        public extern static int AmcSelectFunction(int area, int iFunc, int iDir);
        // set operating mode
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetOperatingMode")]
        public extern static int AmcSetOperatingMode(int mode);

        // set external sensor type
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetExtSensorType")]
        public extern static int AmcSetExtSensorType(int type);

        // run function
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcRunFunction")]
        public extern static int AmcRunFunction(int area, int iFunction, int iSourcing);

        // get reading value
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetReading")]
        public extern static int AmcGetReading(int area, int channel, ref double dValue);

        //////////////////////////////////////////////////////////////////////
        // set reading value (for testing).
        // set secondary reading in calibrate new address mode.
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetReading")]
        public extern static int AmcSetReading(int iArea, int iChannel, double dValue);

        // get process value
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetProcessValue")]
        public extern static int AmcGetProcessValue(int iArea, int iProcessType, ref double dValue);

        // get battery state
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetBatteryState")]
        public extern static void AmcGetBatteryState(ref int iPercentFull, ref bool rechargeable,
            ref int ACLineStatus, ref int batteryStatus);

        // get battery status
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetStandardBatteryStatus")]
        public extern static int AmcGetStandardBatteryStatus(ref SystemPowerStatusEx2 status);

        // get Extended battery status
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetExtendedBatteryStatus")]
        public extern static int AmcGetExtendedBatteryStatus(ref int IOStatus, 
            ref BatteryStatusEx status);

        // get battery volts
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetBatteryVolts")]
        public extern static int AmcGetBatteryVolts(ref int voltage, ref bool rechargeable);

        // shutdown AMC
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcShutdown")]
        public extern static int AmcShutdown();

        // set units
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetUnits")]
        public extern static int AmcSetUnits(int iArea, int iUnits);

        // set tare on
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetTareOn")]
        public extern static int AmcSetTareOn(int iArea, int iState);

        // set tare data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetTareData")]
        public extern static int AmcSetTareData(int iArea, double dTareValue);

        // set offset on
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetOffsetOn")]
        public extern static int AmcSetOffsetOn(int iArea, int iState);

        // set offset data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetOffsetData")]
        public extern static int AmcSetOffsetData(int iArea, double dOffsetValue);

        // set filter on
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetFilterOn")]
        public extern static int AmcSetFilterOn(int iArea, int iState);

        // set filter data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetFilterData")]
        public extern static int AmcSetFilterData(int iArea, double dBandValue, int lTimeConstantValue);

        // set flow on
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetFlowOn")]
        public extern static int AmcSetFlowOn(int iArea, int iState);

        // set alarm on
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetAlarmOn")]
        public extern static int AmcSetAlarmOn(int iArea, int iState);

        // set alarm data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetAlarmData")]
        public extern static int AmcSetAlarmData(int iArea, double dLowValue, double dHighValue);

        // set scaling on
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetScalingOn")]
        public extern static int AmcSetScalingOn(int iArea, int iState);
        // set scaling data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetScalingData")]
        public extern static int AmcSetScalingData(int iArea, double dX1, double dY1, double dX2, double dY2);

        // set nudge data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetNudgeData")]
        public extern static int AmcSetNudgeData(int iArea, double dNudgeValue, int iIndex);

        // set ramp data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetRampData")]
        public extern static int AmcSetRampData(int iArea, double dStartValue,
            double dEndValue, int lTravel, int lDwell, int iAutoRepeat, int iIndex);

        // set pc step data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetPCStepData")]
        public extern static int AmcSetPCStepData(int iArea, double dLowValue, double dHighValue,
            int lDwell, double dSize, int iAutoRepeat, int iIndex);

        // set def step data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetDefStepData")]
        public extern static int AmcSetDefStepData(int iArea, double dLowValue, double dHighValue,
            int lDwell, double dSize, int iAutoRepeat, int iIndex);

        // set spancheck data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetSpanCheckData")]
        public extern static int AmcSetSpanCheckData(int iArea, double dLowValue, double dHighValue,
            int lDwell, int iIndex);

        ///////////////////////////////////////////////////////////
        // set output value
        // channel = 0 => 4-20mA 0,
        // channel = 1 => 0-5V 1,
        // channel = 2 => 0-10V.
        // value = 0-100%.
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetOutput")]
        public extern static int AmcSetOutput(int iArea, int iChannel, double dValue);

        // set active process
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetActiveProcess")]
        public extern static int AmcSetActiveProcess(int iArea, int iAutomationProcess);

        // run active process
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcRunActiveProcess")]
        public extern static int AmcRunActiveProcess(int iArea);

        // stop active process
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcStopActiveProcess")]
        public extern static int AmcStopActiveProcess(int iArea);

        // get FullScale
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetChannelFullScale")]
        public extern static int AmcGetChannelFullScale(int iFunctionType, int iIoType, int iChannel,
                ref double dMinimum, ref double dMaximum);

        // get Base FullScale
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetChannelBaseFullScale")]
        public extern static int AmcGetChannelBaseFullScale(int iFunctionType, int iIoType, int iChannel,
                ref double dMinimum, ref double dMaximum);

        // AmcSetpointNudgeUp
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetpointNudgeUp")]
        public extern static int AmcSetpointNudgeUp(int iArea);

        // AmcSetpointNudgeDown
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetpointNudgeDown")]
        public extern static int AmcSetpointNudgeDown(int iArea);

        // AmcGetChannelBestResolution
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetChannelBestResolution")]
        public extern static int AmcGetChannelBestResolution(int iFuncArea, ref int iDecimalPlaces);

        // AmcGetChannelBestRealResolution
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetChannelBestRealResolution")]
        public extern static int AmcGetChannelBestRealResolution(int iFuncArea, int channel, ref int iDecimalPlaces);

        // AmcGetChannelResolution
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetChannelResolution")]
        public extern static int AmcGetChannelResolution(int iFunctionType, int iIoType, ref int iDecimalPlaces);

        // AmcGetSensorBrandName
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBrandName")]
        public extern static int AmcGetSensorBrandName(int iFunctionType, StringBuilder str);

        // AmcGetSensorBrandPositiveFullScale
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBrandPositiveFullScale")]
        public extern static int AmcGetSensorBrandPositiveFullScale(int iFunctionType, StringBuilder str);

        // AmcGetSensorBrandNegativeFullScale
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBrandNegativeFullScale")]
        public extern static int AmcGetSensorBrandNegativeFullScale(int iFunctionType, StringBuilder str);

        // AmcGetSensorBrandModel
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBrandModel")]
        public extern static int AmcGetSensorBrandModel(int iFunctionType, StringBuilder str);

        // AmcGetSensorBrandType
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBrandType")]
        public extern static int AmcGetSensorBrandType(int iFunctionType, StringBuilder str);

        // AmcGetSensorBrandUnits
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBrandUnits")]
        public extern static int AmcGetSensorBrandUnits(int iFunctionType, StringBuilder str);

        // AmcGetSensorSerialNumber
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorSerialNumber")]
        public extern static int AmcGetSensorSerialNumber(int iFunctionType, ref uint iValue);

        // AmcGetSensorBooterVersion
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBooterVersion")]
        public extern static int AmcGetSensorBooterVersion(int iFunctionType, StringBuilder str);

        // AmcGetSensorModelNumber
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorModelNumber")]
        public extern static int AmcGetSensorModelNumber(int iFunctionType, StringBuilder str);

        // AmcGetSensorApplicationVersion
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorApplicationVersion")]
        public extern static int AmcGetSensorApplicationVersion(int iFunctionType, StringBuilder str);

        // AmcGetSensorType
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorType")]
        public extern static int AmcGetSensorType(int iFunctionType, ref ushort sValue);

        ///////////////////////////////////
        // get switch test value (hidden).
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSwitchTestReading")]
        public extern static int AmcGetSwitchTestReading(int iArea, int channel, ref double dValue);

        // get software version
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSoftwareVersion")]
        public extern static int AmcGetSoftwareVersion(int iComponent, StringBuilder str);

        ////////////////////////////
        // get backlight (hidden).
        // percent =  0 => off, 
        // percent = 100 => max.
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetBacklight")]
        public extern static int AmcGetBacklight(ref int iPercent);

        // set backlight
        // percent =  0 =>  off.
        // percent = 100 => max.
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetBacklight")]
        public extern static int AmcSetBacklight(int iPercent);

        // reset MaxMin
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcResetMaxMin")]
        public extern static int AmcResetMaxMin(int iArea);

        // Resend Process Values
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcResendProcessValues")]
        public extern static int AmcResendProcessValues(int iArea);

        // zero reading
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcZeroReading")]
        public extern static int AmcZeroReading(int iArea);

        // reset zero
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcResetZero")]
        public extern static int AmcResetZero(int iArea);

        // set area of use
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetAreaOfUse")]
        public extern static int AmcSetAreaOfUse(int iAreaOfUse);

        // Get system time
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "GetTimeAndDate")]
        public extern static uint GetTimeAndDate(ref NorleVel.Main.General.SYSTEMTIME lpSystemTime);

        // Set system time
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "SetTimeAndDate")]
        public extern static uint SetTimeAndDate(ref NorleVel.Main.General.SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Passes the DUCI command to the native side as a pointer to the array's bytes, with no
        /// length argument beside it. The native code therefore sees only what the bytes themselves
        /// contain. No text encoding happens here, so callers must convert the command text to
        /// bytes before calling. The int return value is handed back unchanged, and this class does
        /// not interpret it.
        /// </summary>
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "ExecuteCommand")]
        public extern static int ExecuteCommand(byte[] DUCICommand);

        /// <summary>
        /// Takes no arguments and reports only through its int return value. The declaration gives
        /// no meaning to particular values, so nothing here says which value means ready. Together
        /// with ExecuteCommand, TransmitResponse and AmcGetDuciString, it is one of the few imports
        /// whose entry point name lacks the "Amc" prefix. Its EntryPoint string must match the
        /// native export exactly or the call fails at bind time.
        /// </summary>
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "QueryReadyForCommand")]
        public extern static int QueryReadyForCommand();

        /// <summary>
        /// Sends response bytes out through the native library in the same way ExecuteCommand sends
        /// a command in: a raw byte array with no length or encoding step. Requests are read with
        /// AmcGetDuciString into a StringBuilder, while responses leave as bytes. So the two
        /// directions of the exchange use different marshalling, and each caller must do its own
        /// conversion.
        /// </summary>
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "TransmitResponse")]
        public extern static int TransmitResponse(byte[] TSStr);

        /// <summary>
        /// Lock entry point with no arguments and only an int return value. AmcUnlockTransmission
        /// is its counterpart. Nothing in this class pairs the two calls. A caller that locks must
        /// make sure the unlock still runs when an exception is thrown in between, for example from
        /// a finally block.
        /// </summary>
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcLockTransmission")]
        public extern static int AmcLockTransmission();

        /// <summary>
        /// Counterpart to AmcLockTransmission, again with no arguments and only an int return.
        /// Because this class keeps no count of lock calls, any balancing of lock and unlock is
        /// left to callers and the native library.
        /// </summary>
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcUnlockTransmission")]
        public extern static int AmcUnlockTransmission();

        /////////////////////////////////////////////
        // Get string containing DUCI request
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetDuciString")]
        public extern static int AmcGetDuciString(StringBuilder CharString);

        /////////////////////////////////////////////
        // Get number of calibration ranges
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetNumCalRanges")]
        public extern static int AmcGetNumCalRanges(int iFuncArea, int iFuncType, int iFuncDir);
        
        // Get calibration range
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetCalRange")]
        public extern static int AmcGetCalRange(int iFuncArea, int iFuncType, int iFuncDir, 
            int iRange, ref double dMinValue, ref double dMaxValue);

        // Enter calibration mode
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetCalMode")]
        public extern static int AmcSetCalMode(int iFuncArea, int iCalType, int iRange);

        // Get calibration mode
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetCalMode")]
        public extern static int AmcGetCalMode();

        // Leave calibration mode
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcEndCalMode")]
        public extern static int AmcEndCalMode();

        // set calibration point
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetCalpoint")]
        public extern static int AmcSetCalpoint(int iCalPoint, double dCalPointValue);

        // Accept calibration
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcAcceptCal")]
        public extern static int AmcAcceptCal();

        // Start Calibration Sampling
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcStartCalSampling")]
        public extern static int AmcStartCalSampling();

        // Set calibration serial number
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetSerialNumber")]
        public extern static int AmcSetSerialNumber(int iValue);

        // Set calibration warrant assembly number
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetAssemblyId")]
        public extern static int AmcSetAssemblyId(int iAssemblyId);

        // AmcQueryNumCalPoints
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcQueryNumCalPoints")]
        public extern static int AmcQueryNumCalPoints(ref int MinCalPoints, ref int MaxCalPoints);

        // Convert user units to base Units
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "UserToBaseUnits")]
        public extern static int UserToBaseUnits(int iUnitsType, int iUnits, double dUserUnitsValue,
            ref double dBaseUnitsValue);

        // Convert base units to user units
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "BaseToUserUnits")]
        public extern static int BaseToUserUnits(int iUnitsType, int iUnits, double dBaseUnitsValue,
            ref double dUserUnitsValue);

        // set MaxMin
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetMaxMin")]
        public extern static int AmcSetMaxMin(int iArea, int iState);

        /// <summary>
        /// Reads back the state that AmcSetMaxMin sets for one area. The `ref int` is marshalled as
        /// a pointer to a 4-byte integer, so the native side writes into the caller's variable. The
        /// int return value is a separate result and does not carry the state. AmcGetSwitchTest and
        /// AmcGetUtility follow the same pattern.
        /// </summary>
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetMaxMin")]
        public extern static int AmcGetMaxMin(int iArea, ref int iState);

        ////////////////////////////////////////////////////////////
        // set switch test mode (hidden). range 0...
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetSwitchTest")]
        public extern static int AmcSetSwitchTest(int iArea, int iState);
        // get switch test mode (hidden)
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSwitchTest")]
        public extern static int AmcGetSwitchTest(int iArea, ref int iState);


        // set utility
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetUtility")]
        public extern static int AmcSetUtility(int iArea, int iState);

        // get utility
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetUtility")]
        public extern static int AmcGetUtility(int iArea, ref int iState);

        // reset alarm
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcResetAlarm")]
        public extern static int AmcResetAlarm(int iArea);

        // reset tolerance
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcResetTolerance")]
        public extern static int AmcResetTolerance(int iArea);

        // check cal status
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcCheckCalStatus")]
        public extern static int AmcCheckCalStatus(int iArea);

        // Set Hold
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetHold")]
        public extern static int AmcSetHold(int iHoldState);

        // Clear Fault
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcClearFault")]
        public extern static int AmcClearFault(int iArea);

        // Ignore Fault
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcIgnoreFault")]
        public extern static int AmcIgnoreFault(int iArea);

        // Restart Function
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcRestartFunction")]
        public extern static int AmcRestartFunction(int iArea);

        //////////////////////////////////////
        // get nudge value.  index: 0 for setpoint, 1 for low value, 2 for high value.
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetNudgeData")]
        public extern static int AmcGetNudgeData(int iArea, ref double dValue, int iIndex);

        //////////////////////// 
        // get spancheck data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSpanCheckData")]
        public extern static int AmcGetSpanCheckData(int iFunctionArea, ref double dLowValue,
            ref double dHighValue, ref long lDwell, int iIndex);

        // get pc step data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetPCStepData")]
        public extern static int AmcGetPCStepData(int iArea, ref double dLowValue, ref double dHighValue,
            ref long lDwell, ref double dSize, ref int bAutoRepeat, int iIndex);

        // get ramp data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetRampData")]
        public extern static int AmcGetRampData(int iArea, ref double dLowValue, ref double dHighValue,
            ref long lTravel, ref long lDwell, ref int iAutoRepeat, int iIndex);

        // get def step data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetDefStepData")]
        public extern static int AmcGetDefStepData(int iArea, ref double dLowValue, ref double dHighValue,
            ref long lDwell, ref double dSize, ref int bAutoRepeat, int iIndex);

        ////////////////////////////////////
        // set duci response for RI alarms (hidden).
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetDuciRiResponse")]
        public extern static int AmcSetDuciRiResponse(byte[] str);

        // set application version (hidden)
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetApplicationVersion")]
        public extern static int AmcSetApplicationVersion(byte[] str);

        // get test message
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetTestMessage")]
        public extern static int AmcGetTestMessage(ref int iDisplayTime, StringBuilder str);

        ///////////////////////////////////////
        // Get filename for Erase Cal using handheld (hidden).
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetEraseTagFilename")]
        public extern static int AmcGetEraseTagFilename(StringBuilder str);

        // Get caption (hidden)
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetCaption")]
        public extern static int AmcGetCaption(int iArea, StringBuilder str);

        // clear TestMessage string
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcClearTestMessage")]
        public extern static int AmcClearTestMessage();

        // Get cal due data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetCalDueData")]
        public extern static int AmcGetCalDueData(ref int Day, ref int Month, ref int Year);

        // Set cal due data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetCalDueData")]
        public extern static int AmcSetCalDueData(int Day, int Month, int Year);

        // Get last cal data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetLastCalData")]
        public extern static int AmcGetLastCalData(ref int Day, ref int Month, ref int Year);

        // Set last cal data
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetLastCalData")]
        public extern static int AmcSetLastCalData(int Day, int Month, int Year);

        // AmcSetUSBMode
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetUSBMode")]
        public extern static int AmcSetUSBMode(int mode, int makeDefault, int iForced);

        // AmcUpgradeSensorApplicationSoftware
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcUpgradeSensorApplicationSoftware")]
        public extern static int AmcUpgradeSensorApplicationSoftware(int iFunctionType);

        // AmcSetDisplayResolution
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetDisplayResolution")]
        public extern static int AmcSetDisplayResolution(int iArea, int iNumDigits);

        // AmcClearHold
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcClearHold")]
        public extern static int AmcClearHold();

        // AmcSuppressPowerDown
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSuppressPowerDown")]
        public extern static int AmcSuppressPowerDown(int iState);

        // AmcSetSensorBreakDetection
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetSensorBreakDetection")]
        public extern static int AmcSetSensorBreakDetection(int iArea, int iState);

        // AmcGetSensorBreakDetection
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorBreakDetection")]
        public extern static int AmcGetSensorBreakDetection(int iArea);

        // AmcGetSensorCalDate
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetSensorCalDate")]
        public extern static int AmcGetSensorCalDate(int iFunctionType, int iDir, int iCalType, ref NorleVel.Main.General.SYSTEMTIME lpSystemTime);

        // AmcGetFunctionCalDate
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetFunctionCalDate")]
        public extern static int AmcGetFunctionCalDate(int iFunctionArea, ref NorleVel.Main.General.SYSTEMTIME lpSystemTime);


        // AmcSetSuppressDefCalCheckMessage
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetSuppressDefCalCheckMessage")]
        public extern static int AmcSetSuppressDefCalCheckMessage(int iState);

        // AmcGetParameter
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetParameter")]
        public extern static int AmcGetParameter(int iArea, int iParameterIndex, ref double dValue, int iCopyIndex);

        // AmcSetMaxMinMode
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetMaxMinMode")]
        public extern static int AmcSetMaxMinMode(int iArea, int iMode);

        // AmcSetOvershootSuppression
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetOvershootSuppression")]
        public extern static int AmcSetOvershootSuppression(int iArea, int iState);

        // AmcTestBatterySha1
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcTestBatterySha1")]
        public extern static void AmcTestBatterySha1(ref bool result);

        // AmcSetSealedGauge
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSetSealedGauge")]
        public extern static int AmcSetSealedGauge(int iArea, bool sealedGaugeOffset);

        // AmcGetBrand
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGetBrand")]
        public extern static void AmcGetBrand(ref int brand);

        // AmcRefreshFunction
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcRefreshFunction")]
        public extern static int AmcRefreshFunction(int iArea);

        // AmcSwitchOff
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcSwitchOff")]
        public extern static int AmcSwitchOff();

        // AmcGoToStandby
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcGoToStandby")]
        public extern static int AmcGoToStandby();

        // AmcCancelPowerdown
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcCancelPowerdown")]
        public extern static int AmcCancelPowerdown();

        /////////////////////////////////////////////////
        [DllImport("AmcFunction", SetLastError = false, EntryPoint = "AmcTranslateCalData")]
        public extern static int AmcTranslateCalData();
    }
}
