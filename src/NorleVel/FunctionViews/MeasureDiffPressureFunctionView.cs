/*
 * Shows one calibrator channel whose caption names a difference or sum of two inputs (P1, IDOS or
 * TERPS), and drives its settings menus and leak test. A constructor picks the function type, the
 * translated caption and the screen area. LoadFunctionData then creates the channel's settings
 * object once per connection. InitialiseView either shows the connected sensor or blanks the
 * window and resets that state, so the next load starts afresh. Readings, settings upload and leak
 * tests reach the base class or calibrator only while allowed. A second, per-serial-number
 * settings object can be opened from a file and have its fields copied to or from the channel's
 * settings.
 */
using System;
using Resco.UIElements;
using Resco.OutlookControls;
using System.Windows.Forms;

namespace NorleVel.FunctionViews
{
	internal class MeasureDiffPressureFunctionView : MeasureFunctionView
	{
        #region enum
        /// <summary>
        /// Chooses the source in CopySensorSettingsFile: FromPersistentStorage copies from the
        /// per-sensor data opened by OpenSensorSettingsFile into MyFunctionData, and
        /// ToPersistentStorage copies the other way.
        /// </summary>
        public enum E_COPY_DIRECTION
        {
            FromPersistentStorage,
            ToPersistentStorage
        };
        #endregion


        #region local objects

			// The sensor settings of the sensor connected to this channel
		private SettingsFileData.PressureFileData DiffPressureSensorData;
        #endregion

        #region constructor

		/// <summary>
		/// Default form of the view, fixed to FUNCTION_P1IDOS; unlike the typed constructor it sets
		/// no window ID here and allows unit changes.
		/// </summary>
		public MeasureDiffPressureFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            MyFunction = E_FUNCTION_TYPE.FUNCTION_P1IDOS;
            Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_DIFF_P1_IDOS");
            m_bCanChangeUnits = true;
            m_bLeakTestAllowed = true;
        }

        /// <summary>
        /// Re-reads the translated caption for the current MyFunction and pushes it to the window.
        /// The P2IDOS and SUM_P2IDOS cases keep whatever Description already holds, so SetCaption
        /// still runs with the earlier text.
        /// </summary>
        public override void Refresh()
        {
            switch (MyFunction)
            {
                case E_FUNCTION_TYPE.FUNCTION_P1IDOS:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_DIFF_P1_IDOS");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_IDOSP1:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_DIFF_IDOS_P1");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_SUM_P1_IDOS");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_SUM_IDOS_P1");
                    break;

                case E_FUNCTION_TYPE.FUNCTION_P1TERPS:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_DIFF_P1_TERPS");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_TERPSP1:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_DIFF_TERPS_P1");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_SUM_P1_TERPS");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1:
                    Description = Welvirix.DInstrument.TranslateTrim("ID_DESC_MEAS_SUM_TERPS_P1");
                    break;
                case E_FUNCTION_TYPE.FUNCTION_P2IDOS:
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_P2IDOS:
                    break;
            }

            SetCaption(Description);
        }

        /// <summary>
        /// The window ID follows the first input named in the type: P1IDOS, SUM_P1IDOS, P1TERPS and
        /// SUM_P1TERPS go to P1_FUNC_AREA, and the IDOS-first and TERPS-first types go to
        /// IDOS_FUNC_AREA. The P2IDOS types set neither caption nor window ID here.
        /// </summary>
        public MeasureDiffPressureFunctionView(E_FUNCTION_TYPE eFunctionType, 
            Form form, UIPanel ParentContainer)
			: base(form, ParentContainer)
		{
            // MyFunction has to be set before the switch and before Refresh, since both branch on
            // it.
            MyFunction = eFunctionType;

            switch (eFunctionType)
            {
                case E_FUNCTION_TYPE.FUNCTION_P1IDOS:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_DIFF_P1_IDOS").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.P1_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_SUM_P1_IDOS").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.P1_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_IDOSP1:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_DIFF_IDOS_P1").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.IDOS_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_SUM_IDOS_P1").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.IDOS_FUNC_AREA);
                    break;

                case E_FUNCTION_TYPE.FUNCTION_P1TERPS:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_DIFF_P1_TERPS").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.P1_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_SUM_P1_TERPS").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.P1_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_TERPSP1:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_DIFF_TERPS_P1").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.IDOS_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1:
                    Description = Welvirix.DInstrument.Translate("ID_DESC_MEAS_SUM_TERPS_P1").Trim();
                    SetWindowId((int)E_FUNCTION_AREA.IDOS_FUNC_AREA);
                    break;
                case E_FUNCTION_TYPE.FUNCTION_P2IDOS:
                    break;
                case E_FUNCTION_TYPE.FUNCTION_SUM_P2IDOS:
                    break;
            }
            // Refresh repeats the caption lookup through TranslateTrim and applies it with
            // SetCaption, which the switch above does not call.
            Refresh();
            m_bLeakTestAllowed = true;
        }

        #endregion

        #region implement abstract methods / overrides

        public override void LoadFunctionData()
        {
            // The settings object is created lazily from the current window ID, function and
            // caption; InitialiseView sets it back to null when the sensor is disconnected, so it
            // is rebuilt here on the next load.
            if (MyFunctionData == null)
            {
                MyFunctionData = new NorleVel.Setup.MeasurePressureFunctionData(GetWindowId(), MyFunction, Description);
            }

            // Deserialise configuration from data settings file, if it exists, else save default configuration
            if (MyFunctionData != null)
            {
                uint ui = Program.formCalibrator.GetConnectedSensorSerialNumber(MyFunction);
                MeasureFunctionData mfd = (MeasureFunctionData)MyFunctionData;
                // bInitialised makes Serialise(true) run once per connection: it is set here and
                // cleared by the disconnected branch of InitialiseView.
                if (bInitialised == false)
                {
                    mfd.Serialise(true);
                    bInitialised = true;
                }
            }
            base.LoadFunctionData();
        }

        public override void InitialiseView()
		{
			// In playback mode the channel is shown even without a connected sensor.
			if( Program.formCalibrator.GetSensorConnected(MyFunction) || Program.formCalibrator.PlayBack )
			{
				base.InitialiseView();

				// Add 'sensor type' to the title bar
				ushort sensorType = 0;
				// sensorType starts at 0 and is filled through the ref argument for this function,
				// then turned into display text for the title bar.
				Welvirix.DLL.AmcGetSensorType((int)MyFunction, ref sensorType);
				MyChannelWindow.SetSensorType(FunctionData.GetSensorTypeString((E_PRESSURE_SENSOR_TYPE)sensorType));
			}
			else
			{
                // Disconnected: the settings object is dropped so LoadFunctionData builds a fresh
                // one, and the window is reset to a blank measuring channel with all flags off,
                // dashes as the reading and no units.
                MyFunctionData = null;

				// Window contents
				MyChannelWindow.Caption = Welvirix.DInstrument.GetLanguageString("ID_DISCONNECTED");
				MyChannelWindow.Tare = false;
				MyChannelWindow.Filter = false;
				MyChannelWindow.Flow = false;
				MyChannelWindow.Alarm = false;
                MyChannelWindow.Direction = E_IO_TYPE.IO_MEASURE;
				MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)WindowId;

                MyChannelWindow.SecondaryReadingEnabled = false;
				MyChannelWindow.Fullscale = "";
				MyChannelWindow.SetMainReadingString("-----------");
				MyChannelWindow.Units = "";
				MyChannelWindow.SetSensorType("");

                bInitialised = false;
              
                // Clearing TouchFunction leaves the settings button without an action while the
                // sensor is absent.
                MyChannelWindow.SettingsButton.TouchFunction = null;
			}
		}

        public override void FunctionSettings()
        {
           // While a process is active the base class handles the settings request instead of this
           // channel's menus.
           if( ProcessActive == true )
           {
               base.FunctionSettings();
               return;
           }

            // Initialise units window with data specific to this sensor and channel
            double MinFullscale = 0;
            double MaxFullscale = 0;
            int nMaxRes = 0;

            MeasureFunctionData dpfd = (MeasureFunctionData)MyFunctionData;

            // With scaling on, the limits given to the menus are the base full-scale converted
            // into the selected user units; otherwise the channel full-scale is used as returned.
            if (dpfd.GetScalingState() == true)
            {
                double BaseMin = 0, BaseMax = 0;
                Welvirix.DLL.AmcGetChannelBaseFullScale((int)MyFunction, (int)MyType, 0, ref BaseMin, ref BaseMax);
                Welvirix.DLL.BaseToUserUnits((int)dpfd.GetUnitsType(), dpfd.GetUnits(), BaseMin, ref MinFullscale);
                Welvirix.DLL.BaseToUserUnits((int)dpfd.GetUnitsType(), dpfd.GetUnits(), BaseMax, ref MaxFullscale);
            }
            else
            {
                Welvirix.DLL.AmcGetChannelFullScale((int)MyFunction, (int)MyType, 0, ref MinFullscale, ref MaxFullscale);
            }
           
            // Best resolution is looked up with the window ID held by the settings object, not the
            // view's own.
            Welvirix.DLL.AmcGetChannelBestRealResolution(dpfd.GetWindowId(), 0, ref nMaxRes);
            // SetContext takes MyFunctionData by reference and may replace it, which is why it is
            // null-checked again below before the utility is read.
            Welvirix.Menus.SetContext((E_FUNCTION_AREA)WindowId, MyFunction, MyType, ref MyFunctionData, nMaxRes, MinFullscale, MaxFullscale);
            
            Welvirix.E_MENU_ID eNextMenu;
            bool bLkt = false;
            bool bPrv = false;
            // Menu choice: a LeakTest utility opens PRESSURE_LKT, ReliefValve opens
            // PRESSURE_MEASURE_PROCESS_PRV, and anything else, or no settings object, opens
            // PRESSURE_MEASURE_PROCESS.
            if (MyFunctionData != null)
            {
                E_UTILITY_TYPE eUtilityType = (E_UTILITY_TYPE)MyFunctionData.GetUtility();
                if (eUtilityType == E_UTILITY_TYPE.LeakTest)
                {
                    bLkt = true;
                }
                else if (eUtilityType == E_UTILITY_TYPE.ReliefValve)
                {
                    bPrv = true;
                }
            }

            if (bLkt)
            {
                eNextMenu = Welvirix.E_MENU_ID.PRESSURE_LKT;
            }
            else if (bPrv)
            {
                eNextMenu = Welvirix.E_MENU_ID.PRESSURE_MEASURE_PROCESS_PRV;
            }
            else
            {
                eNextMenu = Welvirix.E_MENU_ID.PRESSURE_MEASURE_PROCESS;
            }

            // Pushes the chosen menu on top of the navigation stack.
            Program.navigationAddToTop(eNextMenu);
        }

		public override void UploadFunctionSettings()
		{
			// Nothing is sent to the instrument unless settings exist and the sensor for this
			// function is connected.
			if( (MyFunctionData != null) && Program.formCalibrator.GetSensorConnected(MyFunction) )
			{
				SetUnits(MyFunctionData.GetUnits());
                // The cast needs MyFunctionData to be a MeasurePressureFunctionData; display
                // resolution is set for this window before the base class uploads the rest.
                int iDispRes = (((Setup.MeasurePressureFunctionData)MyFunctionData).GetDisplayResolution());
                Welvirix.DLL.AmcSetDisplayResolution(GetWindowId(), iDispRes);
                base.UploadFunctionSettings();
			}
		}

		public override void StartLeakTest()
		{
            // A leak test is not started while another process is running.
            if (ProcessActive == false)
            {
                NorleVel.Setup.MeasurePressureFunctionData pfd = (NorleVel.Setup.MeasurePressureFunctionData)MyFunctionData;
                // Wait and test times are handed to the calibrator before StartLeakTest; the test
                // time is also copied into LeakTestData.TestTime.
                Program.formCalibrator.SetLeakTestWaitTime(pfd.GetLeakTestWaitTime());
                Program.formCalibrator.SetLeakTestTestTime(pfd.GetLeakTestTestTime());
                LeakTestData.TestTime = pfd.GetLeakTestTestTime();
                Program.formCalibrator.StartLeakTest(WindowId);
            }
		}

		private void OpenSensorSettingsFile(long lSerialNumber)
		{
			//
			// DIFFERENTIAL PRESSURE SENSOR
			//
			string extension = ".X";
            // The extension follows the window's area: P1_FUNC_AREA gives .P1D, IDOS_FUNC_AREA
            // gives .IDOSD, and any other area keeps .X. Serial 12345 in the P1 area gives
            // \NANDFlash\AMC\Sensors\12345.P1D.
            switch((E_FUNCTION_AREA)GetWindowId())
			{
				case E_FUNCTION_AREA.P1_FUNC_AREA:
					extension = ".P1D";
					break;
				case E_FUNCTION_AREA.IDOS_FUNC_AREA:
					extension = ".IDOSD";
					break;
			}
			string filepathname = "\\NANDFlash\\AMC\\Sensors\\" + lSerialNumber.ToString() + extension;

			// The file object is created only when none exists, so a later call with another
			// serial number keeps the first one until CloseSensorSettingsFile clears it; the
			// settings object below is replaced on every call.
			if( DiffPressureSensorData == null )
			{
				DiffPressureSensorData = new SettingsFileData.PressureFileData(filepathname);
			}
			/* Initialise the data */
			MyPressureFunctionData = new NorleVel.Setup.MeasurePressureFunctionData(GetWindowId(), MyFunction, DiffPressureSensorData, Description);
            
            MyPressureFunctionData.Serialise(true);
		}

        /// <summary>
        /// Per-sensor settings opened by OpenSensorSettingsFile and used as one side of
        /// CopySensorSettingsFile; null until opened and again after CloseSensorSettingsFile.
        /// </summary>
        NorleVel.Setup.MeasurePressureFunctionData MyPressureFunctionData = null;

		private void CopySensorSettingsFile(long lSerialNumber, E_COPY_DIRECTION eDirection)
		{

            // MaiMemoryData is the source and PersistentStorageData the destination in both
            // branches; eDirection only decides which of MyPressureFunctionData and MyFunctionData
            // takes each role. Both must be non-null MeasurePressureFunctionData objects, since
            // they are dereferenced.
            NorleVel.Setup.MeasurePressureFunctionData MaiMemoryData, PersistentStorageData;

            if (eDirection == E_COPY_DIRECTION.FromPersistentStorage)
            {
                MaiMemoryData = MyPressureFunctionData;
                // In this direction the per-sensor object is serialised with true, as
                // LoadFunctionData does on first load, before its values are read.
                MaiMemoryData.Serialise(true);
                PersistentStorageData = (Setup.MeasurePressureFunctionData)MyFunctionData;
            }
            else
            {
                PersistentStorageData = MyPressureFunctionData;
                MaiMemoryData = (NorleVel.Setup.MeasurePressureFunctionData)MyFunctionData;
            }


            PersistentStorageData.SetAlarmHi(MaiMemoryData.GetAlarmHi());
            PersistentStorageData.SetAlarmLo(MaiMemoryData.GetAlarmLo());
            PersistentStorageData.SetAlarmState(MaiMemoryData.GetAlarmState());
            PersistentStorageData.SetCaption(MaiMemoryData.GetCaption());
            PersistentStorageData.SetFilterBand(MaiMemoryData.GetFilterBand());
            PersistentStorageData.SetFilterState(MaiMemoryData.GetFilterState());
            PersistentStorageData.SetFilterTimeConstant(MaiMemoryData.GetFilterTimeConstant());
            PersistentStorageData.SetFlowState(MaiMemoryData.GetFlowState());
            PersistentStorageData.SetScalingLabel(MaiMemoryData.GetScalingLabel());
            PersistentStorageData.SetScalingState(MaiMemoryData.GetScalingState());
            PersistentStorageData.SetScalingX1(MaiMemoryData.GetScalingX1());
            PersistentStorageData.SetScalingX2(MaiMemoryData.GetScalingX2());
            PersistentStorageData.SetScalingY1(MaiMemoryData.GetScalingY1());
            PersistentStorageData.SetScalingY2(MaiMemoryData.GetScalingY2());
        
          // The stored serial number comes from the argument, not from the source object.
          PersistentStorageData.SetSensorSerialNo(lSerialNumber);
            PersistentStorageData.SetTareState(MaiMemoryData.GetTareState());
            PersistentStorageData.SetTareValue(MaiMemoryData.GetTareValue());
            PersistentStorageData.SetUnits(MaiMemoryData.GetUnits());
            PersistentStorageData.SetUtility(MaiMemoryData.GetUtility());
            PersistentStorageData.SetDisplayResolution(MaiMemoryData.GetDisplayResolution());
            // Only after every field is set is the destination serialised, with false, the
            // opposite flag to the other Serialise calls in this view.
            PersistentStorageData.Serialise(false);
		}



		private void CloseSensorSettingsFile()
		{
			// Dropping both references makes the next OpenSensorSettingsFile create a new file
			// object for its serial number.
			if(DiffPressureSensorData != null)
			{
				DiffPressureSensorData = null;
			}
            if(MyPressureFunctionData !=null)
            {
                MyPressureFunctionData = null;
            }
        }

        public override void UpdateValue(double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState)
		{
			// Readings that arrive while the sensor is disconnected are discarded, so the blank
			// display set by InitialiseView is not overwritten.
			if( Program.formCalibrator.GetSensorConnected(MyFunction) )
			{
				// Send new reading to base class for further processing
				base.UpdateValue(dReading, iChannelIndex, eChannelState);
			}
		}
		#endregion
	}
}
