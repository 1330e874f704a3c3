namespace NorleVel.Setup
{
    /// <summary>
    /// Settings of a pressure measure function (P1, IDOS, TERPS and their differences and sums).
    /// </summary>
    public class MeasurePressureFunctionData : MeasureFunctionData
    {
        private const string StrDisplayResolution = "DisplayResolution";
        private const string StrLeakTestWaitTime = "LeakTestWaitTime";
        private const string StrLeakTestTestTime = "LeakTestTestTime";

        protected int DisplayResolution;
        protected int DefaultDisplayResolution = 7;
        protected int LeakTestWaitTime;
        protected int DefaultLeakTestWaitTime = 0;
        protected int LeakTestTestTime;
        protected int DefaultLeakTestTestTime = 60;

        /// <summary>
        /// Settings kept in the calibrator settings file.
        /// </summary>
        public MeasurePressureFunctionData(int WinId, E_FUNCTION_TYPE eFunctionType, string DefaultDescription)
            : base(WinId)
        {
            DefaultCaption = DefaultDescription;
            SetFunctionType(eFunctionType);
            m_eUnitsType = E_UNITS_TYPE.UT_PRESSURE;
        }

        /// <summary>
        /// Settings kept in a sensor's own settings file.
        /// </summary>
        public MeasurePressureFunctionData(int WinId, E_FUNCTION_TYPE eFunctionType, SettingsFileData.PressureFileData SensorFileData, string DefaultDescription)
            : base(WinId, SensorFileData)
        {
            DefaultCaption = DefaultDescription;
            SetFunctionType(eFunctionType);
            m_eUnitsType = E_UNITS_TYPE.UT_PRESSURE;
            MyDataTable = SensorFileData.SensorData;
        }

        /// <summary>
        /// Number of digits shown (4 to 7).
        /// </summary>
        public int GetDisplayResolution()
        {
            return DisplayResolution;
        }

        /// <summary>
        /// Sets the number of digits shown.
        /// </summary>
        public void SetDisplayResolution(int iNumDigits)
        {
            DisplayResolution = iNumDigits;
        }

        /// <summary>
        /// Reads the display resolution from the settings file.
        /// </summary>
        public void DisplayResolution_ReadFromFile()
        {
            DisplayResolution = MyFileData.Get(ref MyDataTable, StrDisplayResolution, DefaultDisplayResolution);
        }

        /// <summary>
        /// Saves the display resolution to the settings file.
        /// </summary>
        public void DisplayResolution_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrDisplayResolution, DisplayResolution);
        }

        /// <summary>
        /// Leak test wait time in seconds.
        /// </summary>
        public int GetLeakTestWaitTime()
        {
            return LeakTestWaitTime;
        }

        /// <summary>
        /// Sets the leak test wait time in seconds.
        /// </summary>
        public void SetLeakTestWaitTime(int iSeconds)
        {
            LeakTestWaitTime = iSeconds;
        }

        /// <summary>
        /// Reads the leak test wait time from the settings file.
        /// </summary>
        public void LeakTestWaitTime_ReadFromFile()
        {
            LeakTestWaitTime = MyFileData.Get(ref MyDataTable, StrLeakTestWaitTime, DefaultLeakTestWaitTime);
        }

        /// <summary>
        /// Saves the leak test wait time to the settings file.
        /// </summary>
        public void LeakTestWaitTime_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrLeakTestWaitTime, LeakTestWaitTime);
        }

        /// <summary>
        /// Leak test duration in seconds.
        /// </summary>
        public int GetLeakTestTestTime()
        {
            return LeakTestTestTime;
        }

        /// <summary>
        /// Sets the leak test duration in seconds.
        /// </summary>
        public void SetLeakTestTestTime(int iSeconds)
        {
            LeakTestTestTime = iSeconds;
        }

        /// <summary>
        /// Reads the leak test duration from the settings file.
        /// </summary>
        public void LeakTestTestTime_ReadFromFile()
        {
            LeakTestTestTime = MyFileData.Get(ref MyDataTable, StrLeakTestTestTime, DefaultLeakTestTestTime);
        }

        /// <summary>
        /// Saves the leak test duration to the settings file.
        /// </summary>
        public void LeakTestTestTime_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrLeakTestTestTime, LeakTestTestTime);
        }

        /// <summary>
        /// Reads (true) or writes (false) all settings.
        /// </summary>
        public override void Serialise(bool bDirection)
        {
            base.Serialise(bDirection);
            if (bDirection)
            {
                DisplayResolution_ReadFromFile();
                LeakTestWaitTime_ReadFromFile();
                LeakTestTestTime_ReadFromFile();
            }
            else
            {
                DisplayResolution_WriteToFile();
                LeakTestWaitTime_WriteToFile();
                LeakTestTestTime_WriteToFile();
            }
        }

        /// <summary>
        /// Restores the default settings.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            DisplayResolution = DefaultDisplayResolution;
            LeakTestWaitTime = DefaultLeakTestWaitTime;
            LeakTestTestTime = DefaultLeakTestTestTime;
        }
    }
}
