/*
 * Holds one display window's measurement settings for one function type: tare, filter, alarm
 * limits, flow, offset, relief valve test type and sensor serial number. It moves these settings
 * between fields and the settings file. Each setting has a getter and setter plus a
 * ReadFromFile/WriteToFile pair, and each pair calls MyFileData.Get or Save on MyDataTable under a
 * fixed string key. The tare value and both alarm limits are held in memory in the current user
 * units but stored in the file in base units; the Welvirix.DLL routines convert them using
 * GetUnitsType and GetUnits. Serialise runs the base class first and then every pair in one fixed
 * order. SetDefaultValues seeds the fallback values that the reads pass to Get.
 */
namespace NorleVel
{
    public class MeasureFunctionData : FunctionData
    {
        /// <summary>
        /// Each ReadFromFile/WriteToFile pair uses the same one of these keys, so renaming a key
        /// changes where both the read and the write for that setting look in MyDataTable.
        /// </summary>
        private const string StrTareState = "TareState";
        private const string StrTareValue = "TareValue";
        private const string StrFilterState = "FilterState";
        private const string StrFilterBand = "FilterBand";
        private const string StrFilterTimeConstant = "FilterTimeConstant";
        private const string StrAlarmState = "AlarmState";
        private const string StrAlarmLo = "AlarmLo";
        private const string StrAlarmHi = "AlarmHi";
        private const string StrFlowState = "FlowState";
        private const string StrOffsetState = "OffsetState";
        private const string StrOffsetValue = "OffsetValue";
        private const string StrReliefValveType = "ReliefValveType";
        private const string StrSensorSerialNo = "SensorSerialNo";
        /// <summary>
        /// These are the live values shown and edited; TareValue, AlarmLo and AlarmHi are in user
        /// units here.
        /// </summary>
        protected bool TareState;
        protected double TareValue;
        protected bool FilterState;
        /// <summary>
        /// Starts at 1, the same value that FilterBand_ReadFromFile passes as its default and that
        /// SetDefaultValues assigns.
        /// </summary>
        protected double FilterBand = 1;
        protected double FilterTimeConstant;
        protected bool AlarmState;
        protected double AlarmLo;
        protected double AlarmHi;
        protected bool FlowState;
        protected bool OffsetState;
        protected double OffsetValue;
        protected E_RELIEF_VALVE_TYPE ReliefValveType;
        protected long SensorSerialNo;
        /// <summary>
        /// These are only the defaults passed to Get on read, not current values. The tare and
        /// alarm defaults are in base units, because what Get returns goes through BaseToUserUnits.
        /// SetDefaultValues assigns the tare and alarm defaults, and DefaultOffsetValue is used
        /// without conversion.
        /// </summary>
        protected double DefaultTareValue;
        protected double DefaultAlarmLo;
        protected double DefaultAlarmHi;
        protected double DefaultOffsetValue;

        /// <summary>
        /// Takes the settings file data from the instrument's user function object; the second
        /// constructor takes it from the caller instead.
        /// </summary>
        public MeasureFunctionData(int WinId)
            : base(WinId) {
            MyFileData = Program.Instrument.UserFunction.GetXmlFileData();
        }

        public MeasureFunctionData(int WinId, SettingsFileData.XmlFileData MyXmlFileData)
            : base(WinId) {
            MyFileData = MyXmlFileData;
        }

        /// <summary>
        /// Passes the MeasureFunctionDataTable entry by reference to the base overload, indexed by
        /// this object's display window and the integer value of the function type, e.g. window 0
        /// with FUNCTION_MV selects entry [0, (int)FUNCTION_MV].
        /// </summary>
        protected override void SetFunctionType(E_FUNCTION_TYPE eFnType) {
            SetFunctionType(eFnType, ref Program.Instrument.UserFunction.MeasureFunctionDataTable[MyDisplayWindow, (int)eFnType]);
        }

        public bool GetTareState() {
            return TareState;
        }

        public void SetTareState(bool value) {
            TareState = value;
        }

        /// <summary>
        /// The boolean reads pass false as the Get default, except OffsetState_ReadFromFile, which
        /// passes the field's current value.
        /// </summary>
        public void TareState_ReadFromFile() {
            TareState = MyFileData.Get(ref this.MyDataTable, StrTareState, false);
        }

        public void TareState_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrTareState, TareState);
        }

        public double GetTareValue() {
            return TareValue;
        }

        public void SetTareValue(double value) {
            TareValue = value;
        }

        public void TareValue_ReadFromFile() {
            // The file holds the tare value in base units; DefaultTareValue is the fallback, also
            // in base units.
            double setup = MyFileData.Get(ref this.MyDataTable, StrTareValue, DefaultTareValue);
            // Convert the setup value to the units configured
            double tempTareValue = setup;
            Welvirix.DLL.BaseToUserUnits((int)this.GetUnitsType(), this.GetUnits(), setup, ref tempTareValue);
            SetTareValue(tempTareValue);
        }

        public void TareValue_WriteToFile() {
            // value starts at 0, so 0 is what gets saved if UserToBaseUnits does not write its ref
            // argument.
            double value = 0;

            // Value gathered from display is in users units, convert to base units
            Welvirix.DLL.UserToBaseUnits((int)this.GetUnitsType(),this.GetUnits(),this.GetTareValue(),ref value);

            // Saves the base-unit number; TareValue_ReadFromFile converts it back with whatever
            // units are current when it runs.
            MyFileData.Save(ref this.MyDataTable, StrTareValue, value);
        }

        public bool GetFilterState() {
            return FilterState;
        }

        public void SetFilterState(bool value) {
            FilterState = value;
        }

        public void FilterState_ReadFromFile() {
            FilterState = MyFileData.Get(ref this.MyDataTable, StrFilterState, false);
        }

        public void FilterState_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrFilterState, FilterState);
        }

        public double GetFilterBand() {
            return FilterBand;
        }

        public void SetFilterBand(double value) {
            FilterBand = value;
        }

        public void FilterBand_ReadFromFile() {
            // The 1.0 default matches the field initializer.
            FilterBand = MyFileData.Get(ref this.MyDataTable, StrFilterBand, 1.0);
        }

        public void FilterBand_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrFilterBand, FilterBand);
        }

        public double GetFilterTimeConstant() {
            return FilterTimeConstant;
        }

        public void SetFilterTimeConstant(double value) {
            FilterTimeConstant = value;
        }

        public void FilterTimeConstant_ReadFromFile() {
            // Passes 0 as the Get default here, while SetDefaultValues assigns 3 to the field.
            FilterTimeConstant = MyFileData.Get(ref this.MyDataTable, StrFilterTimeConstant, (double)0);
        }

        public void FilterTimeConstant_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrFilterTimeConstant, FilterTimeConstant);
        }

        public bool GetAlarmState() {
            return AlarmState;
        }

        public void SetAlarmState(bool value) {
            AlarmState = value;
        }

        public void AlarmState_ReadFromFile() {
            AlarmState = MyFileData.Get(ref this.MyDataTable, StrAlarmState, false);
        }

        public void AlarmState_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrAlarmState, AlarmState);
        }

        public double GetAlarmLo() {
            return AlarmLo;
        }

        public void SetAlarmLo(double value) {
            AlarmLo = value;
        }

        public void AlarmLo_ReadFromFile() {
            // Uses the same base-to-user conversion as the tare value. The fallback is
            // DefaultAlarmLo, which SetDefaultValues sets to the channel's low full-scale value.
            double setup = MyFileData.Get(ref this.MyDataTable, StrAlarmLo, DefaultAlarmLo);
            // Convert the setup value to the units configured
            double tempAlarmLo = setup;
            Welvirix.DLL.BaseToUserUnits((int)this.GetUnitsType(), this.GetUnits(), setup, ref tempAlarmLo);
            SetAlarmLo(tempAlarmLo);
        }

        /// <summary>
        /// Converts the user-unit limit back to base units before saving, as for the tare value.
        /// </summary>
        public void AlarmLo_WriteToFile() {
            double value = 0;

            // Value gathered from display is in users units, convert to base units
            Welvirix.DLL.UserToBaseUnits((int)this.GetUnitsType(), this.GetUnits(), this.GetAlarmLo(), ref value);

            MyFileData.Save(ref this.MyDataTable, StrAlarmLo, value);
        }

        public double GetAlarmHi() {
            return AlarmHi;
        }

        public void SetAlarmHi(double value) {
            AlarmHi = value;
        }

        public void AlarmHi_ReadFromFile() {
            // The fallback DefaultAlarmHi is the channel's high full-scale value from
            // SetDefaultValues, converted to user units here.
            double setup = MyFileData.Get(ref this.MyDataTable, StrAlarmHi, DefaultAlarmHi);
            // Convert the setup value to the units configured
            double tempAlarmHi = setup;
            Welvirix.DLL.BaseToUserUnits((int)this.GetUnitsType(), this.GetUnits(), setup, ref tempAlarmHi);
            SetAlarmHi(tempAlarmHi);
        }

        /// <summary>
        /// The limit is saved in base units; value stays 0 if the conversion call does not write
        /// it.
        /// </summary>
        public void AlarmHi_WriteToFile() {
            double value = 0;

            // Value gathered from display is in users units, convert to base units
            Welvirix.DLL.UserToBaseUnits((int)this.GetUnitsType(), this.GetUnits(), this.GetAlarmHi(), ref value);

            MyFileData.Save(ref this.MyDataTable, StrAlarmHi, value);
        }

        public bool GetFlowState() {
            return FlowState;
        }

        public void SetFlowState(bool value) {
            FlowState = value;
        }

        /// <summary>
        /// The method is named Flow_ but reads and writes the FlowState key.
        /// </summary>
        public void Flow_ReadFromFile() {
            FlowState = MyFileData.Get(ref this.MyDataTable, StrFlowState, false);
        }

        public void Flow_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrFlowState, FlowState);
        }

        // Offset Function
        public bool GetOffsetState() {
            return OffsetState;
        }

        public void SetOffsetState(bool value) {
            OffsetState = value;
        }

        public void OffsetState_ReadFromFile() {
            // Passes the current OffsetState as the Get default rather than false, unlike the
            // other boolean reads.
            OffsetState = MyFileData.Get(ref this.MyDataTable, StrOffsetState, OffsetState);
        }

        public void OffsetState_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrOffsetState, OffsetState);
        }

        public double GetOffsetValue() {
            return OffsetValue;
        }

        public void SetOffsetValue(double value) {
            OffsetValue = value;
        }

        public void OffsetValue_ReadFromFile() {
            // Unlike the tare and alarm values, the offset is read and saved without unit
            // conversion, so the stored number is the value used directly.
            double setup = MyFileData.Get(ref MyDataTable, StrOffsetValue, DefaultOffsetValue);
            SetOffsetValue(setup);
        }

        public void OffsetValue_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrOffsetValue, OffsetValue);
        }

        public E_RELIEF_VALVE_TYPE GetReliefValveTestType() {
            return ReliefValveType;
        }

        public void SetReliefValveTestType(E_RELIEF_VALVE_TYPE eReliefValveType) {
            ReliefValveType = eReliefValveType;
        }

        public void ReliefValveType_ReadFromFile() {
            // The enum is stored as its integer value and cast back on read; the default 0 gives
            // whichever member has the value 0.
            ReliefValveType = (E_RELIEF_VALVE_TYPE)MyFileData.Get(ref this.MyDataTable, StrReliefValveType, 0);
        }

        public void ReliefValveType_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrReliefValveType, (int)ReliefValveType);
        }

        public long GetSensorSerialNo() {
            return SensorSerialNo;
        }

        public void SetSensorSerialNo(long value) {
            SensorSerialNo = value;
        }

        public void SensorSerialNo_ReadFromFile() {
            // The 0L default is a long, so the serial number goes through Get as a 64-bit value.
            SensorSerialNo = MyFileData.Get(ref this.MyDataTable, StrSensorSerialNo, 0L);
        }

        public void SensorSerialNo_WriteToFile() {
            MyFileData.Save(ref this.MyDataTable, StrSensorSerialNo, SensorSerialNo);
        }

        public override void Serialise(bool bDirection) {
            // The base settings are handled first, before the unit conversions below call
            // GetUnitsType and GetUnits.
            base.Serialise(bDirection);
            // true reads every setting from MyFileData into the fields and false writes every
            // field back; both branches visit the settings in the same order.
            if (bDirection) {//true==READ FROM FILE
                TareState_ReadFromFile();
                TareValue_ReadFromFile();
                FilterState_ReadFromFile();
                FilterBand_ReadFromFile();
                FilterTimeConstant_ReadFromFile();
                AlarmState_ReadFromFile();
                AlarmLo_ReadFromFile();
                AlarmHi_ReadFromFile();
                Flow_ReadFromFile();
                SensorSerialNo_ReadFromFile();
                ReliefValveType_ReadFromFile();
                OffsetState_ReadFromFile();
                OffsetValue_ReadFromFile();
            } else {
                TareState_WriteToFile();
                TareValue_WriteToFile();
                FilterState_WriteToFile();
                FilterBand_WriteToFile();
                FilterTimeConstant_WriteToFile();
                AlarmState_WriteToFile();
                AlarmLo_WriteToFile();
                AlarmHi_WriteToFile();
                Flow_WriteToFile();
                SensorSerialNo_WriteToFile();
                ReliefValveType_WriteToFile();
                OffsetState_WriteToFile();
                OffsetValue_WriteToFile();
            }
        }

        /// <summary>
        /// Only the fallbacks for the tare and alarm values are set here, not TareValue, AlarmLo or
        /// AlarmHi themselves, so those take the new defaults on their next read. The offset
        /// settings and sensor serial number are left as they are.
        /// </summary>
        public override void SetDefaultValues() {
            base.SetDefaultValues();
            TareState = false;
            DefaultTareValue = 0;

            double low = 0, high = 0;
            // low and high start at 0 and are filled through ref by the full-scale query for this
            // function type. For example, low -1 and high 10 give default alarm limits of -1 and
            // 10 in base units, and the same pair goes to SetScalingDefaults.
            Welvirix.DLL.AmcGetChannelFullScale((int)this.MyFunctionType, 0, 0, ref low, ref high);
            this.SetScalingDefaults(low, high);

            FilterState = false;
            FilterBand = 1;
            FilterTimeConstant = 3;

            AlarmState = false;
            DefaultAlarmLo = low;
            DefaultAlarmHi = high;

            FlowState = false;
            ReliefValveType = E_RELIEF_VALVE_TYPE.Rising;
        }
    }
}
