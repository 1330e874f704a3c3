/*
 * Drives a measurement channel view for a sensor whose presence is checked at run time. The
 * constructor fixes the function type and the features the base view allows. LoadFunctionData
 * creates the pressure function data when it is missing, reads stored settings on the first load
 * and stamps the connected sensor's serial number before handing on to the base view.
 * InitialiseView either sets up the live channel with its sensor type or, with no sensor and no
 * playback, drops the data, blanks the window and clears bInitialised so the next load reads
 * storage again. FunctionSettings picks a settings menu from the zero permission and the utility
 * mode, and the private helpers copy settings between the live data and a per-sensor settings
 * file.
 */
using System.Windows.Forms;
using NorleVel;
using Resco.Controls.OutlookControls;

namespace NorleVel.FunctionViews {
	class MeasureIDOSFunctionView : MeasureFunctionView {

        /// <summary>
        /// Sets the feature flags the base view consults and the window id that LoadFunctionData
        /// and UploadFunctionSettings later read back through GetWindowId().
        /// </summary>
        public MeasureIDOSFunctionView( Form form, Resco.UIElements.UIPanel ParentContainer )
            : base( form, ParentContainer ) {
            this.MyFunction = E_FUNCTION_TYPE.FUNCTION_IDOS;
            this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_IDOS");
            this.m_bCanChangeUnits = true;
            this.m_bSwitchTestAllowed = true;
            this.m_bLeakTestAllowed = true;
            this.m_bZeroAllowed = true;
            SetWindowId( 4 );
        }

        /// <summary>
        /// Re-reads the translated description so a language change reaches the caption;
        /// Description is also passed into new function data in LoadFunctionData.
        /// </summary>
        public override void Refresh()
        {
            this.Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_IDOS");
            base.SetCaption( this.Description );
        }

        public override void LoadFunctionData()
        {

            // The data is built only when absent; InitialiseView sets it back to null when the
            // sensor is gone, so a later load builds it afresh.
            if( MyFunctionData == null ) {
                MyFunctionData = new NorleVel.Setup.MeasurePressureFunctionData( GetWindowId(), MyFunction, Description );
            }

            if( MyFunctionData != null ) {
                uint unSensorSerialNo = Program.formCalibrator.GetConnectedSensorSerialNumber( MyFunction );
                // Widens the unsigned serial number to the long that SetSensorSerialNo takes;
                // every uint value fits, so no number changes.
                long lSensorSerialNo = unSensorSerialNo;
                MeasureFunctionData pMeasureFunctionData = (MeasureFunctionData)MyFunctionData;
                // Serialise(true) reads stored settings, as the "Load from file first" step in
                // CopySensorSettingsFile shows, and runs only on the first load after start or
                // reconnect so later loads keep edits held in memory. The serial number is set
                // after the read, so stored data cannot replace the connected sensor's number.
                if (!this.bInitialised)
                {
                    pMeasureFunctionData.Serialise(true);
                    this.bInitialised = true;
                }
                pMeasureFunctionData.SetSensorSerialNo(lSensorSerialNo);
            }
            base.LoadFunctionData();
        }


        public override void InitialiseView()
        {
            // Playback lets the view come up from recorded data even when no sensor is attached.
            if( Program.formCalibrator.GetIdosConnected() || Program.formCalibrator.PlayBack ) {
                base.InitialiseView();
                ushort nSensorType = 0;
                // nSensorType stays 0 if the call does not set it; the raw number is cast to the
                // pressure sensor enum only to get its display string.
                Welvirix.DLL.AmcGetSensorType((int)MyFunction, ref nSensorType);
                this.MyChannelWindow.SetSensorType(FunctionData.GetSensorTypeString((E_PRESSURE_SENSOR_TYPE)nSensorType));
            }
            else
            {
                // Show empty screen
                MyFunctionData = null;
                MyChannelWindow.Caption = Welvirix.DInstrument.GetLanguageString( "ID_DISCONNECTED" ); // "Disconnected";
                MyChannelWindow.Tare = false;
                MyChannelWindow.Filter = false;
                MyChannelWindow.Flow = false;
                MyChannelWindow.Alarm = false;
                MyChannelWindow.Direction = E_IO_TYPE.IO_MEASURE;
                MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)this.WindowId;
                MyChannelWindow.SecondaryReadingEnabled = false;
                MyChannelWindow.Fullscale = "";
                MyChannelWindow.SetMainReadingString( "-----------" );
                MyChannelWindow.Units = "";
                MyChannelWindow.SetSensorType("");
                // Clearing this makes the next LoadFunctionData read stored settings again, so a
                // reconnected sensor starts from storage.
                bInitialised = false;
            }
        }

        public override void FunctionSettings()
        {
            // While a process runs, the base class handles settings instead of opening the
            // pressure menu.
            if (!ProcessActive)
            {
                double nMin = 0;
                double nMax = 0;
                int nDecPl = 0;
                MeasureFunctionData pMeasureFunctionData = (MeasureFunctionData)MyFunctionData;

                // With scaling on, the full scale is read in base units and each end is converted
                // through the channel's unit type and units, so nMin and nMax reach the menu in
                // the units the user sees; without scaling the channel full scale is taken as it
                // is.
                if (pMeasureFunctionData.GetScalingState())
                {
                    double nMinBase, nMaxBase;
                    nMinBase = 0.0;
                    nMaxBase = 0.0;
                    Welvirix.DLL.AmcGetChannelBaseFullScale((int)this.MyFunction, (int)MyType, 0, ref nMinBase, ref nMaxBase);
                    Welvirix.DLL.BaseToUserUnits((int)pMeasureFunctionData.GetUnitsType(), pMeasureFunctionData.GetUnits(), nMinBase, ref nMin);
                    Welvirix.DLL.BaseToUserUnits((int)pMeasureFunctionData.GetUnitsType(), pMeasureFunctionData.GetUnits(), nMaxBase, ref nMax);
                }
                else
                {
                    Welvirix.DLL.AmcGetChannelFullScale((int)MyFunction, (int)MyType, 0, ref nMin, ref nMax);
                }
                Welvirix.DLL.AmcGetChannelBestRealResolution(pMeasureFunctionData.GetWindowId(), 0, ref nDecPl);
                // MyFunctionData is passed by ref, so the following null check reads whatever
                // reference the call leaves there.
                Welvirix.Menus.SetContext((E_FUNCTION_AREA)this.WindowId, MyFunction, MyType, ref MyFunctionData, nDecPl, nMin, nMax);

                bool bIsLeakTest = false;
                bool bIsReliefValve = false;

                if (MyFunctionData != null)
                {
                    E_UTILITY_TYPE nUtility = (E_UTILITY_TYPE)MyFunctionData.GetUtility();
                    if (nUtility == E_UTILITY_TYPE.LeakTest)
                    {
                        bIsLeakTest = true;
                    }
                    else if (nUtility == E_UTILITY_TYPE.ReliefValve)
                    {
                        bIsReliefValve = true;
                    }
                }


                Welvirix.E_MENU_ID menuId;
                // Six menus come from two choices: zero allowed or not, crossed with leak test,
                // relief valve or neither. For example zero allowed with a relief-valve utility
                // gives PRESSURE_ZERO_PRV, and zero not allowed with no utility gives
                // PRESSURE_MEASURE_PROCESS.
                if (this.QueryZeroAllowed())
                {
                    if (bIsLeakTest)
                    {
                        menuId = Welvirix.E_MENU_ID.PRESSURE_ZERO_LKT;
                    }
                    else if (bIsReliefValve)
                    {
                        menuId = Welvirix.E_MENU_ID.PRESSURE_ZERO_PRV;
                    }
                    else
                    {
                        menuId = Welvirix.E_MENU_ID.PRESSURE_ZERO;
                    }
                }
                else
                {
                    if (bIsLeakTest)
                    {
                        menuId = Welvirix.E_MENU_ID.PRESSURE_LKT;
                    }
                    else if (bIsReliefValve)
                    {
                        menuId = Welvirix.E_MENU_ID.PRESSURE_MEASURE_PROCESS_PRV;
                    }
                    else
                    {
                        menuId = Welvirix.E_MENU_ID.PRESSURE_MEASURE_PROCESS;
                    }
                }
                Program.navigationAddToTop(menuId);
            }
            else
            {
                base.FunctionSettings();
            }
        }

        public override void UploadFunctionSettings()
        {
            // Settings reach the device only when data exists and the sensor is connected;
            // otherwise nothing happens, including the base upload.
            if( (MyFunctionData != null) && Program.formCalibrator.GetIdosConnected() ) {
                this.SetUnits( MyFunctionData.GetUnits() );


                // Display resolution is read through the pressure-specific data type, so
                // MyFunctionData must be of that type here.
                int decimalPlaces = ((NorleVel.Setup.MeasurePressureFunctionData)MyFunctionData).GetDisplayResolution();
                Welvirix.DLL.AmcSetDisplayResolution(this.GetWindowId(),  decimalPlaces );
                base.UploadFunctionSettings();
            }
        }

        public override void StartLeakTest()
        {
            if (!this.ProcessActive)
            {
                NorleVel.Setup.MeasurePressureFunctionData pFunctionData = (NorleVel.Setup.MeasurePressureFunctionData)this.MyFunctionData;

                // Wait and test times go to the calibrator before StartLeakTest is called, and the
                // test time is also kept in LeakTestData.
                Program.formCalibrator.SetLeakTestWaitTime(pFunctionData.GetLeakTestWaitTime());
                Program.formCalibrator.SetLeakTestTestTime(pFunctionData.GetLeakTestTestTime());
                LeakTestData.TestTime = pFunctionData.GetLeakTestTestTime();
                Program.formCalibrator.StartLeakTest(WindowId);
            }
        }

        public override void UpdateValue( double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState ) {
            // Readings reach the base view only while the sensor is connected.
            if( Program.formCalibrator.GetIdosConnected() ) {
                base.UpdateValue( dReading, iChannelIndex, eChannelState );
            }
        }

        /// <summary>
        /// Direction for CopySensorSettingsFile: from the per-sensor file data into the live data,
        /// or the reverse.
        /// </summary>
        public enum E_COPY_DIRECTION
        {
            FromPersistentStorage = 0,
            ToPersistentStorage,
        }

        /// <summary>
        /// Both are filled by OpenSensorSettingsFile and cleared by CloseSensorSettingsFile.
        /// </summary>
        private SettingsFileData.PressureFileData IdosSensorData = null;
        private NorleVel.Setup.MeasurePressureFunctionData MyIdosFunctionData;

        /// <summary>
        /// The file path is built from the serial number. An existing file object is reused, while
        /// the function data wrapping it is rebuilt and read from the file on every call.
        /// </summary>
        private void OpenSensorSettingsFile(long lSerialNumber)
        {
            string path = "\\NANDFlash\\AMC\\Sensors\\" + lSerialNumber.ToString() + ".idos";

            if (IdosSensorData == null)
            {
                IdosSensorData = new SettingsFileData.PressureFileData(path);
            }
            MyIdosFunctionData = new NorleVel.Setup.MeasurePressureFunctionData( this.GetWindowId(), E_FUNCTION_TYPE.FUNCTION_IDOS, IdosSensorData, this.Description );
            MyIdosFunctionData.Serialise(true);
        }

        /// <summary>
        /// Needs OpenSensorSettingsFile first so MyIdosFunctionData is set. Copying from storage
        /// re-reads the file data before copying. In both directions the serial number written is
        /// the argument rather than the source's, and the target is then saved with
        /// Serialise(false).
        /// </summary>
        private void CopySensorSettingsFile(long lSerialNumber, E_COPY_DIRECTION eDirection)
        {
            NorleVel.Setup.MeasurePressureFunctionData pFunctionDataFrom, pFunctionDataTo;

            if (eDirection == E_COPY_DIRECTION.FromPersistentStorage)
            {
                pFunctionDataFrom = this.MyIdosFunctionData;
                // Load from file first
                pFunctionDataFrom.Serialise(true);

                pFunctionDataTo = (NorleVel.Setup.MeasurePressureFunctionData)this.MyFunctionData;
            }
            else
            {
                pFunctionDataTo = this.MyIdosFunctionData;

                pFunctionDataFrom = (NorleVel.Setup.MeasurePressureFunctionData)this.MyFunctionData;
            }

            // Copy Sensor settings
            pFunctionDataTo.SetAlarmHi(pFunctionDataFrom.GetAlarmHi());
            pFunctionDataTo.SetAlarmLo(pFunctionDataFrom.GetAlarmLo());
            pFunctionDataTo.SetAlarmState(pFunctionDataFrom.GetAlarmState());
            pFunctionDataTo.SetCaption(pFunctionDataFrom.GetCaption());
            pFunctionDataTo.SetFilterBand(pFunctionDataFrom.GetFilterBand());
            pFunctionDataTo.SetFilterState(pFunctionDataFrom.GetFilterState());
            pFunctionDataTo.SetFilterTimeConstant(pFunctionDataFrom.GetFilterTimeConstant());
            pFunctionDataTo.SetFlowState(pFunctionDataFrom.GetFlowState());
            pFunctionDataTo.SetScalingLabel(pFunctionDataFrom.GetScalingLabel());
            pFunctionDataTo.SetScalingState(pFunctionDataFrom.GetScalingState());
            pFunctionDataTo.SetScalingX1(pFunctionDataFrom.GetScalingX1());
            pFunctionDataTo.SetScalingX2(pFunctionDataFrom.GetScalingX2());
            pFunctionDataTo.SetScalingY1(pFunctionDataFrom.GetScalingY1());
            pFunctionDataTo.SetScalingY2(pFunctionDataFrom.GetScalingY2());
            pFunctionDataTo.SetSensorSerialNo(lSerialNumber);
            pFunctionDataTo.SetTareState(pFunctionDataFrom.GetTareState());
            pFunctionDataTo.SetTareValue(pFunctionDataFrom.GetTareValue());
            pFunctionDataTo.SetUnits(pFunctionDataFrom.GetUnits());
            pFunctionDataTo.SetUtility(pFunctionDataFrom.GetUtility());
            pFunctionDataTo.SetDisplayResolution(pFunctionDataFrom.GetDisplayResolution());

            pFunctionDataTo.Serialise(false);
        }

        /// <summary>
        /// Drops both references so the next open builds new file data.
        /// </summary>
        private void CloseSensorSettingsFile()
        {
            if (IdosSensorData != null)
            {
                IdosSensorData = null;
            }
            if (MyIdosFunctionData != null)
            {
                MyIdosFunctionData = null;
            }
        }
    }
}
