namespace NorleVel
{
    /// <summary>
    /// Per-window settings for a source function, one group per process: nudge, span check, PC
    /// step, Def step and ramp. Level values are held in user units in memory and in base units in
    /// the file. Dwells, travel, PC step size and flags are stored as they are.
    /// </summary>
    public class SourceFunctionData : FunctionData
    {
        // SettingsFile tags
        private const string StrNudgeValue = "NudgeValue";
        private const string StrSpanCheckLo = "SpanCheckLo";
        private const string StrSpanCheckHi = "SpanCheckHi";
        private const string StrSpanCheckDwell = "SpanCheckDwell";
        private const string StrPCStepLo = "PCStepLo";
        private const string StrPCStepHi = "PCStepHi";
        private const string StrPCStepSize = "PCStepSize";
        private const string StrPCStepDwell = "PCStepDwell";
        private const string StrPCStepAutoRepeat = "PCStepAutoRepeat";
        private const string StrDefStepLo = "DefStepLo";
        private const string StrDefStepHi = "DefStepHi";
        private const string StrDefStepSize = "DefStepSize";
        private const string StrDefStepDwell = "DefStepDwell";
        private const string StrDefStepAutoRepeat = "DefStepAutoRepeat";
        private const string StrRampLo = "RampLo";
        private const string StrRampHi = "RampHi";
        private const string StrRampTravel = "RampTravel";
        private const string StrRampDwell = "RampDwell";
        private const string StrRampAutoRepeat = "RampAutoRepeat";
        private const string StrActiveProcess = "ActiveProcess";
        /// <summary>
        /// The file key differs from the field name; values already saved sit under this exact
        /// string, so it must stay as it is.
        /// </summary>
        private const string StrOvershootState = "NoOvershoot";

        /// <summary>
        /// Default* fields are only read fallbacks in base units, used when a tag is missing from
        /// the file.
        /// </summary>
        protected double NudgeValue;
        protected double DefaultNudgeValue;
        protected double SpanCheckLo;
        protected double DefaultSpanCheckLo;
        protected double SpanCheckHi;
        protected double DefaultSpanCheckHi;
        protected int SpanCheckDwell;
        protected double PCStepLo;
        protected double PCStepHi;
        protected double PCStepSize;
        protected int PCStepDwell;
        protected bool PCStepAutoRepeat;
        protected double DefStepLo;
        protected double DefaultDefStepLo;
        protected double DefStepHi;
        protected double DefaultDefStepHi;
        protected double DefStepSize;
        protected double DefaultDefStepSize;
        protected int DefStepDwell;
        protected bool DefStepAutoRepeat;
        protected double RampLo;
        protected double DefaultRampLo;
        protected double RampHi;
        protected double DefaultRampHi;
        protected int RampTravel;
        protected int RampDwell;
        protected bool RampAutoRepeat;
        protected E_SOURCE_PROCESS_TYPE ActiveProcess;
        protected bool OvershootState;

        public SourceFunctionData(int WinId)
            : base(WinId)
        {
            // Settings always go to the user function's XML file data.
            MyFileData = Program.Instrument.UserFunction.GetXmlFileData();
        }

        protected override void SetFunctionType(E_FUNCTION_TYPE eFnType)
        {
            // Binds MyDataTable to this window's and function's entry in the shared source table,
            // passed by ref so the entry is set in place.
            SetFunctionType(eFnType, ref Program.Instrument.UserFunction.SourceFunctionDataTable[MyDisplayWindow, (int)eFnType]);
        }

        // Accessors and reloaders for NudgeValue functional data

        /// <summary>
        /// Reads the measure Nudge Value in the current user units.
        /// </summary>
        public double GetNudgeValue()
        {
            return NudgeValue;
        }

        /// <summary>
        /// Sets the measure Nudge Value in the current user units.
        /// </summary>
        public void SetNudgeValue(double value)
        {
            NudgeValue = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void NudgeValue_ReadFromFile()
        {
            string XMLTag = StrNudgeValue;
            // A missing tag falls back to DefaultNudgeValue (1.0 after SetDefaultValues), which is
            // then converted like a stored value.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultNudgeValue);
            // Preset because a ref argument must be definitely assigned before the call.
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetNudgeValue(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void NudgeValue_WriteToFile()
        {        
            double temp = GetNudgeValue();
            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetNudgeValue(), ref temp);
            string XMLTag = StrNudgeValue;
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end NudgeValue functional data

        // Accessors and reloaders for SpanCheckLo functional data

        /// <summary>
        /// Reads the measure SpanCheckLo in the current user units.
        /// </summary>
        public double GetSpanCheckLo()
        {
            return SpanCheckLo;
        }

        /// <summary>
        /// Sets the measure SpanCheckLo in the current user units.
        /// </summary>
        public void SetSpanCheckLo(double value)
        {
            SpanCheckLo = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void SpanCheckLo_ReadFromFile()
        {
            string XMLTag = StrSpanCheckLo;
            // A missing tag falls back to the channel full-scale minimum set in SetDefaultValues.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultSpanCheckLo);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetSpanCheckLo(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void SpanCheckLo_WriteToFile()
        {
            string XMLTag = StrSpanCheckLo;
            double temp = 0.0;

            // Saved in base units, so a later change of user units is applied by the conversion on
            // the next read.
            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetSpanCheckLo(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end SpanCheckLo functional data

        // Accessors and reloaders for SpanCheckHi functional data

        /// <summary>
        /// Reads the measure SpanCheckHi in the current user units.
        /// </summary>
        public double GetSpanCheckHi()
        {
            return SpanCheckHi;
        }

        /// <summary>
        /// Sets the measure SpanCheckHi in the current user units.
        /// </summary>
        public void SetSpanCheckHi(double value)
        {
            SpanCheckHi = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void SpanCheckHi_ReadFromFile()
        {
            string XMLTag = StrSpanCheckHi;
            // A missing tag falls back to the channel full-scale maximum set in SetDefaultValues.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultSpanCheckHi);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetSpanCheckHi(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void SpanCheckHi_WriteToFile()
        {
            string XMLTag = StrSpanCheckHi;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetSpanCheckHi(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end SpanCheckHi functional data

        // Accessors and reloaders for SpanCheckDwell functional data

        /// <summary>
        /// Reads the measure SpanCheckDwell directly from our copy of the XML file.
        /// </summary>
        public int GetSpanCheckDwell()
        {
            return SpanCheckDwell;
        }

        /// <summary>
        /// Sets the measure SpanCheckDwell directly from our copy of the XML file.
        /// </summary>
        public void SetSpanCheckDwell(int value)
        {
            SpanCheckDwell = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void SpanCheckDwell_ReadFromFile()
        {
            string XMLTag = StrSpanCheckDwell;
            // Dwell is an integer stored without unit conversion; a missing tag reads as 10, the
            // same as SetDefaultValues.
            SpanCheckDwell = MyFileData.Get(ref MyDataTable, XMLTag, 10);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void SpanCheckDwell_WriteToFile()
        {
            string XMLTag = StrSpanCheckDwell;
            MyFileData.Save(ref MyDataTable, XMLTag, SpanCheckDwell);
        }
        // end SpanCheckDwell functional data

        // Accessors and reloaders for PCStepLo functional data

        /// <summary>
        /// Reads the measure PCStepLo in the current user units.
        /// </summary>
        public double GetPCStepLo()
        {
            return PCStepLo;
        }

        /// <summary>
        /// Sets the measure PCStepLo in the current user units.
        /// </summary>
        public void SetPCStepLo(double value)
        {
            PCStepLo = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void PCStepLo_ReadFromFile()
        {
            string XMLTag = StrPCStepLo;
            // Falls back to the in-memory PCStepLo rather than a Default* field; SetDefaultValues
            // seeds it with the channel full-scale minimum.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, PCStepLo);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetPCStepLo(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void PCStepLo_WriteToFile()
        {
            string XMLTag = StrPCStepLo;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetPCStepLo(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end PCStepLo functional data

        // Accessors and reloaders for PCStepHi functional data

        /// <summary>
        /// Reads the measure PCStepHi in the current user units.
        /// </summary>
        public double GetPCStepHi()
        {
            return PCStepHi;
        }

        /// <summary>
        /// Sets the measure PCStepHi in the current user units.
        /// </summary>
        public void SetPCStepHi(double value)
        {
            PCStepHi = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void PCStepHi_ReadFromFile()
        {
            string XMLTag = StrPCStepHi;
            // Falls back to the in-memory PCStepHi, which SetDefaultValues seeds with the channel
            // full-scale maximum.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, PCStepHi);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetPCStepHi(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void PCStepHi_WriteToFile()
        {
            string XMLTag = StrPCStepHi;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetPCStepHi(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end PCStepHi functional data

        // Accessors and reloaders for PCStepSize functional data

        /// <summary>
        /// Reads the measure PCStepSize directly from our copy of the XML file.
        /// </summary>
        public double GetPCStepSize()
        {
            return PCStepSize;
        }

        /// <summary>
        /// Sets the measure PCStepSize directly from our copy of the XML file.
        /// </summary>
        public void SetPCStepSize(double value)
        {
            PCStepSize = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void PCStepSize_ReadFromFile()
        {
            string XMLTag = StrPCStepSize;
            // PC step size is not unit-converted; a missing tag reads as 10.0, the same as
            // SetDefaultValues.
            PCStepSize = MyFileData.Get(ref MyDataTable, XMLTag, 10.0);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void PCStepSize_WriteToFile()
        {
            string XMLTag = StrPCStepSize;
            MyFileData.Save(ref MyDataTable, XMLTag, PCStepSize);
        }
        // end PCStepSize functional data

        // Accessors and reloaders for PCStepDwell functional data

        /// <summary>
        /// Reads the measure PCStepDwell directly from our copy of the XML file.
        /// </summary>
        public int GetPCStepDwell()
        {
            return PCStepDwell;
        }

        /// <summary>
        /// Sets the measure PCStepDwell directly from our copy of the XML file.
        /// </summary>
        public void SetPCStepDwell(int value)
        {
            PCStepDwell = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void PCStepDwell_ReadFromFile()
        {
            string XMLTag = StrPCStepDwell;
            // A missing tag reads as 10, the same as SetDefaultValues.
            PCStepDwell = MyFileData.Get(ref MyDataTable, XMLTag, 10);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void PCStepDwell_WriteToFile()
        {
            string XMLTag = StrPCStepDwell;
            MyFileData.Save(ref MyDataTable, XMLTag, PCStepDwell);
        }
        // end PCStepDwell functional data

        // Accessors and reloaders for PCStepAutoRepeat functional data

        /// <summary>
        /// Reads the measure PCStepAutoRepeat directly from our copy of the XML file.
        /// </summary>
        public bool GetPCStepAutoRepeat()
        {
            return PCStepAutoRepeat;
        }

        /// <summary>
        /// Sets the measure PCStepAutoRepeat directly from our copy of the XML file.
        /// </summary>
        public void SetPCStepAutoRepeat(bool value)
        {
            PCStepAutoRepeat = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void PCStepAutoRepeat_ReadFromFile()
        {
            string XMLTag = StrPCStepAutoRepeat;
            // A missing tag reads as false, the same as SetDefaultValues.
            PCStepAutoRepeat = MyFileData.Get(ref MyDataTable, XMLTag, false);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void PCStepAutoRepeat_WriteToFile()
        {
            string XMLTag = StrPCStepAutoRepeat;
            MyFileData.Save(ref MyDataTable, XMLTag, PCStepAutoRepeat);
        }
        // end PCStepAutoRepeat functional data

        // Accessors and reloaders for DefStepLo functional data

        /// <summary>
        /// Reads the measure DefStepLo in the current user units.
        /// </summary>
        public double GetDefStepLo()
        {
            return DefStepLo;
        }

        /// <summary>
        /// Sets the measure DefStepLo in the current user units.
        /// </summary>
        public void SetDefStepLo(double value)
        {
            DefStepLo = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void DefStepLo_ReadFromFile()
        {
            string XMLTag = StrDefStepLo;
            // A missing tag falls back to DefaultDefStepLo, the channel full-scale minimum.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultDefStepLo);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetDefStepLo(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void DefStepLo_WriteToFile()
        {
            string XMLTag = StrDefStepLo;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetDefStepLo(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end DefStepLo functional data

        // Accessors and reloaders for DefStepHi functional data

        /// <summary>
        /// Reads the measure DefStepHi in the current user units.
        /// </summary>
        public double GetDefStepHi()
        {
            return DefStepHi;
        }

        /// <summary>
        /// Sets the measure DefStepHi in the current user units.
        /// </summary>
        public void SetDefStepHi(double value)
        {
            DefStepHi = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void DefStepHi_ReadFromFile()
        {
            string XMLTag = StrDefStepHi;
            // A missing tag falls back to DefaultDefStepHi, the channel full-scale maximum.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultDefStepHi);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetDefStepHi(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void DefStepHi_WriteToFile()
        {
            string XMLTag = StrDefStepHi;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetDefStepHi(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end DefStepHi functional data

        // Accessors and reloaders for DefStepSize functional data

        /// <summary>
        /// Reads the measure DefStepSize in the current user units.
        /// </summary>
        public double GetDefStepSize()
        {
            return DefStepSize;
        }

        /// <summary>
        /// Sets the measure DefStepSize in the current user units.
        /// </summary>
        public void SetDefStepSize(double value)
        {
            DefStepSize = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void DefStepSize_ReadFromFile()
        {
            string XMLTag = StrDefStepSize;
            // Unlike the PC step size, the Def step size goes through the same unit conversion as
            // its limits.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultDefStepSize);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetDefStepSize(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void DefStepSize_WriteToFile()
        {
            string XMLTag = StrDefStepSize;
            double temp = GetDefStepSize();

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetDefStepSize(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end DefStepSize functional data

        // Accessors and reloaders for DefStepDwell functional data

        /// <summary>
        /// Reads the measure DefStepDwell directly from our copy of the XML file.
        /// </summary>
        public int GetDefStepDwell()
        {
            return DefStepDwell;
        }

        /// <summary>
        /// Sets the measure DefStepDwell directly from our copy of the XML file.
        /// </summary>
        public void SetDefStepDwell(int value)
        {
            DefStepDwell = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void DefStepDwell_ReadFromFile()
        {
            string XMLTag = StrDefStepDwell;
            // A missing tag reads as 10, the same as SetDefaultValues.
            DefStepDwell = MyFileData.Get(ref MyDataTable, XMLTag, 10);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void DefStepDwell_WriteToFile()
        {
            string XMLTag = StrDefStepDwell;
            MyFileData.Save(ref MyDataTable, XMLTag, DefStepDwell);
        }
        // end DefStepDwell functional data

        // Accessors and reloaders for DefStepAutoRepeat functional data

        /// <summary>
        /// Reads the measure DefStepAutoRepeat directly from our copy of the XML file.
        /// </summary>
        public bool GetDefStepAutoRepeat()
        {
            return DefStepAutoRepeat;
        }

        /// <summary>
        /// Sets the measure DefStepAutoRepeat directly from our copy of the XML file.
        /// </summary>
        public void SetDefStepAutoRepeat(bool value)
        {
            DefStepAutoRepeat = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void DefStepAutoRepeat_ReadFromFile()
        {
            string XMLTag = StrDefStepAutoRepeat;
            // A missing tag reads as false, the same as SetDefaultValues.
            DefStepAutoRepeat = MyFileData.Get(ref MyDataTable, XMLTag, false);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void DefStepAutoRepeat_WriteToFile()
        {
            string XMLTag = StrDefStepAutoRepeat;
            MyFileData.Save(ref MyDataTable, XMLTag, DefStepAutoRepeat);
        }
        // end DefStepAutoRepeat functional data

        // Accessors and reloaders for RampLo functional data

        /// <summary>
        /// Reads the measure RampLo in the current user units.
        /// </summary>
        public double GetRampLo()
        {
            return RampLo;
        }

        /// <summary>
        /// Sets the measure RampLo in the current user units.
        /// </summary>
        public void SetRampLo(double value)
        {
            RampLo = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void RampLo_ReadFromFile()
        {
            string XMLTag = StrRampLo;
            // A missing tag falls back to DefaultRampLo, the channel full-scale minimum.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultRampLo);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetRampLo(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void RampLo_WriteToFile()
        {
            string XMLTag = StrRampLo;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetRampLo(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end RampLo functional data

        // Accessors and reloaders for RampHi functional data

        /// <summary>
        /// Reads the measure RampHi in the current user units.
        /// </summary>
        public double GetRampHi()
        {
            return RampHi;
        }

        /// <summary>
        /// Sets the measure RampHi in the current user units.
        /// </summary>
        public void SetRampHi(double value)
        {
            RampHi = value;
        }

        /// <summary>
        /// Reload the data from the XML file in temporary units and convert to the current user units.
        /// </summary>
        public void RampHi_ReadFromFile()
        {
            string XMLTag = StrRampHi;
            // A missing tag falls back to DefaultRampHi, the channel full-scale maximum.
            double result = MyFileData.Get(ref MyDataTable, XMLTag, DefaultRampHi);
            double result1 = result;
            Welvirix.DLL.BaseToUserUnits((int)GetUnitsType(), GetUnits(), result, ref result1);
            SetRampHi(result1);
        }

        /// <summary>
        /// Save the data in the current units to the XML file as temporary units.
        /// </summary>
        public void RampHi_WriteToFile()
        {
            string XMLTag = StrRampHi;
            double temp = 0.0;

            Welvirix.DLL.UserToBaseUnits((int)GetUnitsType(), GetUnits(), GetRampHi(), ref temp);
            MyFileData.Save(ref MyDataTable, XMLTag, temp);
        }
        // end RampHi functional data

        // Accessors and reloaders for RampTravel functional data

        /// <summary>
        /// Reads the measure RampTravel directly from our copy of the XML file.
        /// </summary>
        public int GetRampTravel()
        {
            return RampTravel;
        }

        /// <summary>
        /// Sets the measure RampTravel directly from our copy of the XML file.
        /// </summary>
        public void SetRampTravel(int value)
        {
            RampTravel = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void RampTravel_ReadFromFile()
        {
            string XMLTag = StrRampTravel;
            // Travel is an integer stored without conversion; a missing tag reads as 30, the same
            // as SetDefaultValues.
            RampTravel = MyFileData.Get(ref MyDataTable, XMLTag, 30);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void RampTravel_WriteToFile()
        {
            string XMLTag = StrRampTravel;
            MyFileData.Save(ref MyDataTable, XMLTag, RampTravel);
        }
        // end RampTravel functional data

        // Accessors and reloaders for RampDwell functional data

        /// <summary>
        /// Reads the measure RampDwell directly from our copy of the XML file.
        /// </summary>
        public int GetRampDwell()
        {
            return RampDwell;
        }

        /// <summary>
        /// Sets the measure RampDwell directly from our copy of the XML file.
        /// </summary>
        public void SetRampDwell(int value)
        {
            RampDwell = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void RampDwell_ReadFromFile()
        {
            string XMLTag = StrRampDwell;
            // A missing tag reads as 10, the same as SetDefaultValues.
            RampDwell = MyFileData.Get(ref MyDataTable, XMLTag, 10);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void RampDwell_WriteToFile()
        {
            string XMLTag = StrRampDwell;
            MyFileData.Save(ref MyDataTable, XMLTag, RampDwell);
        }
        // end RampDwell functional data

        // Accessors and reloaders for RampAutoRepeat functional data

        /// <summary>
        /// Reads the measure RampAutoRepeat directly from our copy of the XML file.
        /// </summary>
        public bool GetRampAutoRepeat()
        {
            return RampAutoRepeat;
        }

        /// <summary>
        /// Sets the measure RampAutoRepeat directly from our copy of the XML file.
        /// </summary>
        public void SetRampAutoRepeat(bool value)
        {
            RampAutoRepeat = value;
        }

        /// <summary>
        /// Reload the data from the XML file.
        /// </summary>
        public void RampAutoRepeat_ReadFromFile()
        {
            string XMLTag = StrRampAutoRepeat;
            // A missing tag reads as false, the same as SetDefaultValues.
            RampAutoRepeat = MyFileData.Get(ref MyDataTable, XMLTag, false);
        }

        /// <summary>
        /// Save the data to the XML file.
        /// </summary>
        public void RampAutoRepeat_WriteToFile()
        {
            string XMLTag = StrRampAutoRepeat;
            MyFileData.Save(ref MyDataTable, XMLTag, RampAutoRepeat);
        }
        // end RampAutoRepeat functional data

        // Accessors and reloaders for ActiveProcess functional data

        public E_SOURCE_PROCESS_TYPE GetActiveProcess()
        {
            return ActiveProcess;
        }

        /// <summary>
        /// Derived classes may override this; the base version only stores the value.
        /// </summary>
        public virtual void SetActiveProcess(E_SOURCE_PROCESS_TYPE NewActiveProcess)
        {
            ActiveProcess = NewActiveProcess;
        }

        public virtual void ActiveProcess_ReadFromFile()
        {
            // Stored as the enum's integer; a missing tag selects the nudge process, the same as
            // SetDefaultValues.
            int result = MyFileData.Get(ref MyDataTable, StrActiveProcess, (int)E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE);
            ActiveProcess = (E_SOURCE_PROCESS_TYPE)result;
        }

        public virtual void ActiveProcess_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrActiveProcess, (int)ActiveProcess);
        }
        // end ActiveProcess functional data

        // Accessors and reloaders for OvershootState functional data

        /// <summary>
        /// Reads the source overshoot state directly from our copy of the XML file.
        /// </summary>
        public bool GetOvershootState()
        {
            return OvershootState;
        }

        /// <summary>
        /// Sets the source overshoot state directly from our copy of the XML file.
        /// </summary>
        public void SetOvershootState(bool value)
        {
            OvershootState = value;
        }

        /// <summary>
        /// Reload the overshoot state from the XML file.
        /// </summary>
        public void OvershootState_ReadFromFile()
        {
            string XMLTag = StrOvershootState;
            // A missing tag reads as false, the same as SetDefaultValues.
            OvershootState = MyFileData.Get(ref MyDataTable, XMLTag, false);
        }

        /// <summary>
        /// Save the overshoot state to the XML file.
        /// </summary>
        public void OvershootState_WriteToFile()
        {
            string XMLTag = StrOvershootState;
            MyFileData.Save(ref MyDataTable, XMLTag, OvershootState);
        }
        // end OvershootState functional data

        public override void Serialise(bool bDirection)
        {
            // first of all initialise the base file location
            base.Serialise(bDirection);
            // ActiveProcess comes first in both directions. Both lists cover the same fields in
            // the same order, so a new field belongs in both.
            if (bDirection == true) // read from file
            {
                ActiveProcess_ReadFromFile();
                NudgeValue_ReadFromFile();
                SpanCheckLo_ReadFromFile();
                SpanCheckHi_ReadFromFile();
                SpanCheckDwell_ReadFromFile();
                PCStepLo_ReadFromFile();
                PCStepHi_ReadFromFile();
                PCStepSize_ReadFromFile();
                PCStepDwell_ReadFromFile();
                PCStepAutoRepeat_ReadFromFile();
                DefStepLo_ReadFromFile();
                DefStepHi_ReadFromFile();
                DefStepSize_ReadFromFile();
                DefStepDwell_ReadFromFile();
                DefStepAutoRepeat_ReadFromFile();
                RampLo_ReadFromFile();
                RampHi_ReadFromFile();
                RampTravel_ReadFromFile();
                RampDwell_ReadFromFile();
                RampAutoRepeat_ReadFromFile();
                OvershootState_ReadFromFile();
            }
            else // write to file
            {
                ActiveProcess_WriteToFile();
                NudgeValue_WriteToFile();
                SpanCheckLo_WriteToFile();
                SpanCheckHi_WriteToFile();
                SpanCheckDwell_WriteToFile();
                PCStepLo_WriteToFile();
                PCStepHi_WriteToFile();
                PCStepSize_WriteToFile();
                PCStepDwell_WriteToFile();
                PCStepAutoRepeat_WriteToFile();
                DefStepLo_WriteToFile();
                DefStepHi_WriteToFile();
                DefStepSize_WriteToFile();
                DefStepDwell_WriteToFile();
                DefStepAutoRepeat_WriteToFile();
                RampLo_WriteToFile();
                RampHi_WriteToFile();
                RampTravel_WriteToFile();
                RampDwell_WriteToFile();
                RampAutoRepeat_WriteToFile();
                OvershootState_WriteToFile();
            }
        }

        /// <summary>
        /// Fields without a Default* twin are set directly. The Default* levels only apply on the
        /// next read, for tags missing from the file.
        /// </summary>
        public override void SetDefaultValues()
        {
            // Set the defaults for base class data
            base.SetDefaultValues();

            // Apply the defaults for the members in this class
            SpanCheckDwell = 10;
            // These dwell, travel and process values match the fallbacks used by the read methods.
            PCStepDwell = 10;
            DefStepDwell = 10;
            RampTravel = 30;
            RampDwell = 10;
            ActiveProcess = E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE;
            PCStepAutoRepeat = false;
            DefStepAutoRepeat = false;
            RampAutoRepeat = false;

            double Min_PC = 0.0, Max_PC = 0.0;
            // The source channel's full-scale range seeds scaling, span check, step and ramp
            // limits. For example, a range of 0 to 20 gives span check, PC step, Def step and ramp
            // limits of 0 and 20.
            Welvirix.DLL.AmcGetChannelFullScale((int)MyFunctionType, (int)E_IO_TYPE.IO_SOURCE, 0, ref Min_PC, ref Max_PC);
            SetScalingDefaults(Min_PC, Max_PC);

            // Set the globals to their defaults
            DefaultNudgeValue = 1.0;

            // Kept as read fallbacks in base units, not in user units.
            DefaultSpanCheckLo = Min_PC;
            DefaultSpanCheckHi = Max_PC;

            // PC step limits have no Default* twin; their reads fall back to these fields, so they
            // are set directly.
            PCStepLo = Min_PC;
            PCStepHi = Max_PC;
            // Not unit-converted, so 10.0 stays 10.0 whatever the user units.
            PCStepSize = 10.0;

            DefaultDefStepLo = Min_PC;
            DefaultDefStepHi = Max_PC;
            // Converted to user units on read, so this is 1.0 in base units.
            DefaultDefStepSize = 1.0;
             
            // Ramp limits default to the full channel range, like the span check and step limits.
            DefaultRampLo = Min_PC;
            DefaultRampHi = Max_PC;
            
            // Off by default, the same as the read fallback.
            OvershootState = false;
        }
    }
}
