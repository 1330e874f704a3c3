/*
 * Shows pressure readings from a TERPS sensor in window 4, and drops to a "disconnected" display
 * whenever no TERPS is attached and no playback is running. LoadFunctionData creates the pressure
 * function data once, calls Serialise(true) on it once per initialisation, and stamps it with the
 * connected sensor's serial number before the base class loads it. InitialiseView decides between
 * the live and disconnected states. In the disconnected state it clears the data and bInitialised,
 * so the next LoadFunctionData rebuilds and re-serialises. Settings upload and value updates reach
 * the base class only while a TERPS is connected.
 */
using System;
using System.Windows.Forms;
using Resco.UIElements;
using Resco.Drawing;
using NorleVel.Setup;
using NorleVel.Controls;
using SettingsFileData;
using Welvirix.UI;
using Welvirix.UI.Controls;
using Welvirix.UI.Forms;
using Welvirix.Utilities;
using Welvirix;

namespace NorleVel.FunctionViews
{
	class MeasureTERPSFunctionView : MeasureFunctionView
	{
		private PressureFileData IdosSensorData;
		public enum E_COPY_DIRECTION
		{
			FromPersistentStorage,
			ToPersistentStorage
		}

		/// <summary>
		/// Window id 4 is also cast to E_FUNCTION_AREA by later methods, so this view always
		/// addresses function area 4.
		/// </summary>
		public MeasureTERPSFunctionView(System.Windows.Forms.Form form, UIPanel ParentContainer)
			: base(form, ParentContainer)
		{
			this.MyFunction = E_FUNCTION_TYPE.FUNCTION_TERPS;
			this.Description = DInstrument.TranslateTrim("TERPS");
			this.m_bLeakTestAllowed = true;
			m_bZeroAllowed = true;
			this.SetWindowId(4);
		}
    
		/// <summary>
		/// Reads the translated description again, so a language change shows in the caption.
		/// </summary>
		public override void Refresh()
		{
			this.Description = DInstrument.TranslateTrim("TERPS");
			this.SetCaption(Description);
		}
    
		public override void LoadFunctionData()
		{
			// The data object is created only when none exists, so later calls keep the same
			// instance.
			if (this.MyFunctionData == null)
			{
				this.MyFunctionData = new MeasurePressureFunctionData(GetWindowId(), MyFunction, Description);
			}
			if (this.MyFunctionData != null)
			{
				UInt32 uiSerailNo = Program.formCalibrator.GetConnectedSensorSerialNumber(MyFunction);
				// Widening the unsigned 32-bit serial into Int64 keeps every possible value
				// positive.
				Int64 iSerialNo = uiSerailNo;
				MeasureFunctionData measData = (MeasureFunctionData)MyFunctionData;
				// Serialise(true) runs only on the first load after initialisation, because the
				// disconnected branch of InitialiseView sets bInitialised back to false.
				if (!bInitialised)
				{
					measData.Serialise(true);
					bInitialised = true;
				}

				measData.SetSensorSerialNo(iSerialNo);
			}
			// The base load runs last, so it sees data that already carries the current serial
			// number.
			base.LoadFunctionData();
		}

		public override void InitialiseView()
		{
			// Playback lets the live layout come up with no TERPS hardware attached.
			if (Program.formCalibrator.GetTerpsConnected() || Program.formCalibrator.PlayBack)
			{
				base.InitialiseView();
				// If the DLL call leaves type unchanged, sensor type 0 is what gets looked up.
				UInt16 type = 0;
				DLL.AmcGetSensorType((int)MyFunction,ref type);    
				MyChannelWindow.SetSensorType(FunctionData.GetSensorTypeString((E_PRESSURE_SENSOR_TYPE)type));
			}
			else
			{
				// Clearing the data makes the next LoadFunctionData build a fresh object.
				MyFunctionData =  null;
				MyChannelWindow.Caption = DInstrument.GetLanguageString("ID_DISCONNECTED");
				MyChannelWindow.Tare = false;
				MyChannelWindow.Filter = false;
				MyChannelWindow.Flow = false;
				MyChannelWindow.Alarm = false; 
				MyChannelWindow.Direction = E_IO_TYPE.IO_MEASURE;
				MyChannelWindow.FunctionArea = (E_FUNCTION_AREA)this.WindowId;
				MyChannelWindow.SecondaryReadingEnabled = false;
				MyChannelWindow.Fullscale = "";
				MyChannelWindow.SetMainReadingString("-----------");
				MyChannelWindow.Units = "";
				MyChannelWindow.SetSensorType("");
				this.bInitialised = false;
			}
		}
    
		public override void FunctionSettings()
		{
			// While a process runs, the base class handles the settings request.
			if (ProcessActive)
			{
				base.FunctionSettings();
			}
			else
			{
				double min = 0;
				double max = 0;
				int noDecs = 0;

				MeasureFunctionData meaFuncData = (MeasureFunctionData)MyFunctionData;
				// With scaling on, the full scale is read in base units and converted into the
				// data's user units. With scaling off, the channel full scale is read directly.
				if (meaFuncData.GetScalingState())
				{
					double fsMinimum = 0, fsMaximum = 0;
					DLL.AmcGetChannelBaseFullScale((int)this.MyFunction, (int)this.MyType, 0, ref fsMinimum, ref fsMaximum);

					DLL.BaseToUserUnits((int)meaFuncData.GetUnitsType(), meaFuncData.GetUnits(), fsMinimum, ref min);
					DLL.BaseToUserUnits((int)meaFuncData.GetUnitsType(), meaFuncData.GetUnits(), fsMaximum, ref max);
				}
				else
				{
					DLL.AmcGetChannelFullScale((int)this.MyFunction, (int)this.MyType, 0, ref min, ref max);
				}
				// The resolution is passed to the menu context together with the min and max
				// range.
				DLL.AmcGetChannelBestRealResolution(meaFuncData.GetWindowId(),0,ref noDecs);
				Menus.SetContext((E_FUNCTION_AREA)this.WindowId, this.MyFunction, this.MyType, ref this.MyFunctionData, noDecs, min, max);        
                
                // Leak test takes precedence over relief valve when the utility type is checked.
                bool LkTest = false;
                bool ReliefValvePressRelief = false;
                if (this.MyFunctionData != null)
                {
                    E_UTILITY_TYPE utilityType = (E_UTILITY_TYPE)MyFunctionData.GetUtility();
                    if (utilityType == E_UTILITY_TYPE.LeakTest)
                        LkTest = true;
                    else if (utilityType == E_UTILITY_TYPE.ReliefValve)
                        ReliefValvePressRelief = true;
                }
                
                E_MENU_ID menuID;
                // The menu depends on two things: whether zeroing is allowed, and the utility. For
                // example, zero allowed with a relief valve gives PRESSURE_ZERO_PRV, while zero
                // not allowed with no utility gives PRESSURE_MEASURE_PROCESS.
                if (QueryZeroAllowed())
                {
                    if (LkTest)
                        menuID = E_MENU_ID.PRESSURE_ZERO_LKT;
                    else if (ReliefValvePressRelief)
                        menuID = E_MENU_ID.PRESSURE_ZERO_PRV;
                    else
                        menuID = E_MENU_ID.PRESSURE_ZERO;
                }
                else
                {
                    if (LkTest)
                        menuID = E_MENU_ID.PRESSURE_LKT;
                    else if (ReliefValvePressRelief)
                        menuID = E_MENU_ID.PRESSURE_MEASURE_PROCESS_PRV;
                    else
                        menuID = E_MENU_ID.PRESSURE_MEASURE_PROCESS;

                }
				Program.navigationAddToTop(menuID);
			}
		}    

		public override void UploadFunctionSettings()
		{
			// Units are applied before the base upload, and only when data exists and a TERPS is
			// connected.
			if (MyFunctionData != null && Program.formCalibrator.GetTerpsConnected())
			{
				SetUnits(MyFunctionData.GetUnits());
				base.UploadFunctionSettings();
			}
		}
    
		public override void StartLeakTest()
		{
            // The wait and test times are copied to the calibrator, and the test time also into
            // LeakTestData, before the test starts. A running process blocks the start.
            if (!ProcessActive)
            {
                MeasurePressureFunctionData measPressData = (MeasurePressureFunctionData)MyFunctionData;
                Program.formCalibrator.SetLeakTestWaitTime(measPressData.GetLeakTestWaitTime());
                Program.formCalibrator.SetLeakTestTestTime(measPressData.GetLeakTestTestTime());
                LeakTestData.TestTime = measPressData.GetLeakTestTestTime();
                Program.formCalibrator.StartLeakTest(this.WindowId);
            }
		}

        public override void UpdateValue(double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState)
        {
            // Readings are ignored while disconnected, so the placeholder dashes stay on screen.
            if (Program.formCalibrator.GetTerpsConnected())
            {
                base.UpdateValue(dReading, iChannelIndex, eChannelState);
            }
            
        }
	}
}
