/*
 * Drives one pressure measurement channel window. It loads the channel's function data with the
 * connected sensor's serial number. It fills the window through DLL calls, or blanks it when no
 * sensor is connected, and it picks the settings menu from the zero, leak test and relief valve
 * state. Absolute sensors can be run as sealed gauge through the offset: when an absolute sensor
 * is first seen, InitialiseView hooks a one-shot OnCreateViews handler that asks the user. The
 * offset state then changes the shown sensor type and the full scale. Connection state and leak
 * test timing are held by Program.formCalibrator.
 */
using System;
using System.Windows.Forms;
using Resco.UIElements;

using Welvirix;
using Welvirix.UI.Forms;

using NorleVel.Main;
using NorleVel.Setup;

namespace NorleVel.FunctionViews
{
    class MeasurePressureFunctionView : MeasureFunctionView
    {
        /// <summary>
        /// Selects which side CopySensorSettingsFile reads from: FromPersistentStorage copies the
        /// per-sensor file data into the live function data, and ToPersistentStorage copies the
        /// other way.
        /// </summary>
        public enum E_COPY_DIRECTION
        {
            FromPersistentStorage,
            ToPersistentStorage
        }
        /// <summary>
        /// Backing file data for the per-sensor settings file, created once by
        /// OpenSensorSettingsFile and reused until CloseSensorSettingsFile drops the reference.
        /// </summary>
        SettingsFileData.PressureFileData PressureSensorData;

        /// <summary>
        /// Set once an absolute sensor has been seen and the sealed gauge question queued; cleared
        /// on disconnect so the question comes again on the next connection.
        /// </summary>
        private bool m_bConnectionSeen = false;

        /// <summary>
        /// Per-sensor settings built by OpenSensorSettingsFile, kept apart from MyFunctionData,
        /// which holds the live channel settings.
        /// </summary>
        private MeasurePressureFunctionData MyPressureFunctionData = null;

        /// <summary>
        /// Always takes the first pressure function and, unlike the other constructor, does not set
        /// a window id.
        /// </summary>
        public MeasurePressureFunctionView(Form form, UIPanel ParentContainer)
            : base(form, ParentContainer)
        {
            this.MyFunction = E_FUNCTION_TYPE.FUNCTION_P1;
            this.Description = DInstrument.TranslateTrim("ID_DESC_MEAS_PRESSURE_1");

            this.m_bCanChangeUnits = true;
            this.m_bLeakTestAllowed = true;
            this.m_bZeroAllowed = true;

            this.m_bSwitchTestAllowed = true;
        }

        /// <summary>
        /// Update name if language has changed
        /// </summary>
        public override void Refresh()
        {
            // Only the P1 description has a translation key here; other function types keep the
            // description they already have.
            if (this.MyFunction == E_FUNCTION_TYPE.FUNCTION_P1)
            {
                this.Description = DInstrument.TranslateTrim("ID_DESC_MEAS_PRESSURE_1");
            }
            SetCaption(this.Description);
        }

        /// <summary>
        /// Window id 2 and the description are set only for FUNCTION_P1; for other types both stay
        /// as the base class leaves them.
        /// </summary>
        public MeasurePressureFunctionView(E_FUNCTION_TYPE eFunctionType, Form form, UIPanel ParentContainer)
            :base(form, ParentContainer)
        {
            this.MyFunction = eFunctionType;

            if (eFunctionType == E_FUNCTION_TYPE.FUNCTION_P1)
            {
                this.Description = DInstrument.TranslateTrim("ID_DESC_MEAS_PRESSURE_1");
                SetWindowId(2);
            }
            this.m_bCanChangeUnits = true;
            this.m_bLeakTestAllowed = true;
            this.m_bZeroAllowed = true;

            this.m_bSwitchTestAllowed = true;
        }

        public override void LoadFunctionData()
        {
            // Function data is built once and then reused; InitialiseView sets it back to null on
            // disconnect so the next load builds it fresh.
            if (this.MyFunctionData == null)
            {
                this.MyFunctionData = new MeasurePressureFunctionData(GetWindowId(), this.MyFunction, this.Description);
            }

            if (this.MyFunctionData != null)
            {
                // The unsigned serial number is widened to long, so every UInt32 value fits
                // without a change of sign.
                UInt32 serialNumber = Program.formCalibrator.GetConnectedSensorSerialNumber(this.MyFunction);

                long lSerialNumber = serialNumber;
                // This local has the same name as the field but is a separate variable, so the
                // field is not touched here.
                MeasureFunctionData MyPressureFunctionData = (MeasureFunctionData)this.MyFunctionData;
                // Serialise(true) runs only on the first load after construction or after a
                // disconnect, which resets bInitialised; later loads only refresh the serial
                // number.
                if (this.bInitialised == false)
                {
                    MyPressureFunctionData.Serialise(true);
                    this.bInitialised = true;
                }
                MyPressureFunctionData.SetSensorSerialNo(lSerialNumber);
            }

            base.LoadFunctionData();
        }

        public override void InitialiseView()
        {
            // Playback mode fills the view even with no sensor connected, but the sealed gauge
            // question below is only queued for a live sensor.
            if (Program.formCalibrator.GetSensorConnected(this.MyFunction)
                || Program.formCalibrator.PlayBack)
            {
                base.InitialiseView();
                SetSensorType();

                if (Program.formCalibrator.PlayBack == false)
                {
                    if (this.m_bConnectionSeen == false)
                    {
                        // Test if sensor is absolute
                        if (IsAbsoluteSensor())
                        {
                            // Give user chance to set sealed gauge or not
                            Program.formCalibrator.OnCreateViews -= new Welvirix.UI.Forms.GFormCalibrator.VoidFunctionDelegate(
                                OfferAbsoluteOrSealedGaugeOption);
                            // Removing the handler just before adding it keeps at most one
                            // subscription if this runs again before the handler fires; removing a
                            // handler that is not subscribed does nothing.
                            Program.formCalibrator.OnCreateViews += new Welvirix.UI.Forms.GFormCalibrator.VoidFunctionDelegate(
                                OfferAbsoluteOrSealedGaugeOption);

                            // Marking the connection seen stops the question from being queued
                            // again on each InitialiseView while the sensor stays connected.
                            this.m_bConnectionSeen = true;
                            Program.navigationShowCalibrator();
                        }
                    }
                }
            }
            else
            {
                // Dropping the data here makes LoadFunctionData rebuild it from scratch when a
                // sensor is connected again.
                this.MyFunctionData = null;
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

                // Both flags are reset so a reconnected sensor is serialised again and, if it is
                // absolute, the sealed gauge question is asked again.
                this.bInitialised = false;
                this.m_bConnectionSeen = false;
            }
        }

        public override void UploadProcessFunctionSettings()
        {
            base.UploadProcessFunctionSettings();

            // With no function data nothing past the base call happens.
            if (MyFunctionData != null)
            {
                MeasureFunctionData MyPressureFunctionData = (MeasureFunctionData)this.MyFunctionData;

                if (MyPressureFunctionData.GetOffsetState() == true)
                {
                    // Offset values are sent before the offset is switched on (1); when the offset
                    // is off, only the switch-off (0) is sent.
                    Program.formCalibrator.SendOffsetData(this.WindowId, ref MyPressureFunctionData);
                    DLL.AmcSetOffsetOn(this.WindowId, 1);
                }
                else
                {
                    DLL.AmcSetOffsetOn(this.WindowId, 0);
                }
            }
        }

        public override void SetProcessOffset(bool bProcessState)
        {
            Program.formCalibrator.SetOffsetState(this.WindowId, bProcessState);
        }

        public override bool SetOffset(bool bState)
        {
            bool success = false;

            // All three objects must exist; otherwise nothing changes and false is returned.
            if ((this.MyChannelWindow != null) && (this.MyContainer != null) && (this.MyFunctionData != null))
            {
                MyChannelWindow.SetOffset(bState);

                // Sensor type and full scale are redrawn because, in this class, both depend on
                // the offset state: SetSensorType relabels absolute sensors as sealed gauge, and
                // GetChannelFullScale shifts the range.
                SetSensorType();
                SetFullScale();

                success = true;
            }
            return(success);
        }

        private void SetSensorType()
        {
            // The DLL writes the raw type number into setting, which is then cast straight to the
            // enum.
            UInt16 setting = 0;
            DLL.AmcGetSensorType((int)this.MyFunction, ref setting);
            E_PRESSURE_SENSOR_TYPE sensorType = (E_PRESSURE_SENSOR_TYPE)setting;

            MeasureFunctionData data = (MeasureFunctionData)this.MyFunctionData;
            // An absolute sensor with the offset on is shown as the matching sealed gauge type;
            // for example TerpsAbsolute becomes TerpsSealedGauge. With no function data the raw
            // type is shown.
            if ((data != null) && (sensorType == E_PRESSURE_SENSOR_TYPE.Absolute) && (data.GetOffsetState() == true))
            {
                sensorType = E_PRESSURE_SENSOR_TYPE.SealedGauge;
            }
            else if ((data != null) && (sensorType == E_PRESSURE_SENSOR_TYPE.TerpsAbsolute) && (data.GetOffsetState() == true))
            {
                sensorType = E_PRESSURE_SENSOR_TYPE.TerpsSealedGauge;
            }

            MyChannelWindow.SetSensorType(FunctionData.GetSensorTypeString(sensorType));
        }

        public override int GetChannelFullScale(int iFunctionType, int iIoType, int iChannel,
            ref double dMinimum, ref double dMaximum)
        {
            // The DLL's return code is passed back unchanged; only the range may be adjusted.
            int retVal = DLL.AmcGetChannelFullScale(iFunctionType, iIoType, iChannel, ref dMinimum, ref dMaximum);

            MeasureFunctionData data = (MeasureFunctionData)this.MyFunctionData;

            // For absolute sensors with the offset on, the offset is converted from base to user
            // units and taken off both ends. For example, a 0 to 2000 range with an offset of 1000
            // in user units becomes -1000 to 1000.
            if (IsAbsoluteSensor() && (data != null) && (data.GetOffsetState() == true))
            {
                double dOffsetInUnits = 0.0;
                DLL.BaseToUserUnits((int)data.GetUnitsType(), data.GetUnits(), data.GetOffsetValue(), ref dOffsetInUnits);
                dMinimum -= dOffsetInUnits;
                dMaximum -= dOffsetInUnits;
            }
            return retVal;
        }
        
        /// <summary>
        /// Mode is the pressure sensor type as an int, and GetMode casts it back.
        /// </summary>
        public override void SetMode(int iMode)
        {
            this.MySensorType = (E_PRESSURE_SENSOR_TYPE)iMode;
        }

        public override int GetMode()
        {
            return (int)this.MySensorType;
        }

        private delegate void voidDelegate();

        private void VentToAtmosphere()
        {
            // Invoke re-runs this method on the window's UI thread, where the else branch does the
            // work.
            if (this.MyChannelWindow.InvokeRequired == true)
            {
                this.MyChannelWindow.Invoke(new voidDelegate(VentToAtmosphere));
            }
            else
            {
                // The menu context is refreshed first, so the PROCESS_OFFSET menu opens with the
                // current full scale and resolution.
                UpdateMenuContext();

                Program.navigationAddToTop(Welvirix.E_MENU_ID.PROCESS_OFFSET);
            }
        }

        /// <summary>
        /// Let user select between absolute or sealed gauge
        /// Sets context
        /// </summary>
        private void OfferAbsoluteOrSealedGaugeOption()
        {
            // Runs from OnCreateViews. If the offset is already on, the user confirms sealed gauge
            // use and may then reset the offset. Otherwise the user may switch to sealed gauge and
            // is asked to vent before an offset is taken. Each refusal or cancel turns the offset
            // state off, except declining the reset, which keeps the existing offset.
            MeasureFunctionData data = (MeasureFunctionData)this.MyFunctionData;

            DialogResult answer;
            if ((data != null) && (data.GetOffsetState() == true))
            {
                answer = GMessageBox.ShowDialog("ID_PRESSURE", "ID_ABS_SENSOR_USED_AS_SG_CONTINUE?",
                    GMessageBoxButtons.YesNo, GMessageBoxIcon.Question);

                if (answer == DialogResult.Yes)
                {
                    // Sealed gauge is set before the follow-up question and is not undone here,
                    // whatever the user answers next.
                    DLL.AmcSetSealedGauge(this.WindowId, true);
                    answer = GMessageBox.ShowDialog("ID_PRESSURE", "ID_RESET_PRESSURE_OFFSET?",
                        GMessageBoxButtons.YesNo, GMessageBoxIcon.Question);

                    if (answer == DialogResult.Yes)
                    {
                        // Yes opens the process offset menu so that a new offset can be taken.
                        VentToAtmosphere();
                    }
                }
                else
                {
                    Program.formCalibrator.SetOffsetState(this.WindowId, false);
                }
            }
            else
            {
                answer = GMessageBox.ShowDialog("ID_PRESSURE", "ID_QUERY_USE_AS_SEALED_GAUGE",
                    GMessageBoxButtons.YesNo, GMessageBoxIcon.Question);

                if (answer == DialogResult.Yes)
                {
                    DLL.AmcSetSealedGauge(this.WindowId, true);
                    answer = GMessageBox.ShowDialog("ID_PRESSURE", "ID_VENT_TO_ATMOSPHERE_THEN_OK",
                        GMessageBoxButtons.OKCancel, GMessageBoxIcon.Wait);

                    if (answer == DialogResult.OK)
                    {
                        VentToAtmosphere();
                    }
                    else
                    {
                        // Cancelling the vent step switches the offset state off, while sealed
                        // gauge stays as set just above.
                        Program.formCalibrator.SetOffsetState(this.WindowId, false);
                    }
                }
                else
                {
                    Program.formCalibrator.SetOffsetState(this.WindowId, false);
                }
            }

            // Remove event handler - it should only need to be done once
            Program.formCalibrator.OnCreateViews -= new Welvirix.UI.Forms.GFormCalibrator.VoidFunctionDelegate(OfferAbsoluteOrSealedGaugeOption);
        }

        /// <summary>
        /// Needs MyFunctionData to be set, because it is cast and used without a null check. With
        /// scaling on, the range is the base full scale converted to user units; otherwise it comes
        /// straight from the DLL full scale, without the offset shift that GetChannelFullScale
        /// applies.
        /// </summary>
        public override void UpdateMenuContext()
        {
            double dFullScaleMinimum = 0.0;
            double dFullScaleMaximum = 0.0;
            int displayRes = 0;

            MeasureFunctionData MyPressureFunctionData = (MeasureFunctionData)this.MyFunctionData;

            if (MyPressureFunctionData.GetScalingState() == true)
            {
                double dBaseFullScaleMinimum = 0.0;
                double dBaseFullScaleMaximum = 0.0;

                DLL.AmcGetChannelBaseFullScale((int)this.MyFunction, (int)this.MyType, 0,
                    ref dBaseFullScaleMinimum, ref dBaseFullScaleMaximum);
                DLL.BaseToUserUnits((int)MyPressureFunctionData.GetUnitsType(), MyPressureFunctionData.GetUnits(),
                    dBaseFullScaleMinimum, ref dFullScaleMinimum);
                DLL.BaseToUserUnits((int)MyPressureFunctionData.GetUnitsType(), MyPressureFunctionData.GetUnits(),
                    dBaseFullScaleMaximum, ref dFullScaleMaximum);
            }
            else
            {
                DLL.AmcGetChannelFullScale((int)this.MyFunction, (int)this.MyType, 0, ref dFullScaleMinimum,
                    ref dFullScaleMaximum);
            }

            // use actual display resolution
            DLL.AmcGetChannelBestRealResolution(MyPressureFunctionData.GetWindowId(), 0, ref displayRes);
            // Menus receives this view's function data by ref, together with the best real
            // resolution and the range just read.
            Menus.SetContext((E_FUNCTION_AREA)this.WindowId, this.MyFunction, this.MyType, ref this.MyFunctionData, displayRes, dFullScaleMinimum,
                dFullScaleMaximum);
        }

        public override void FunctionSettings()
        {
            // No menu options available if process overlay is on.
            if (ProcessActive == true)
            {
                // While the process overlay is on, only the base settings handling runs and no
                // pressure menu is pushed.
                base.FunctionSettings();
                return;                
            }

            UpdateMenuContext();

            double dFullScaleMinimum = 0.0;
            double dFullScaleMaximum = 0.0;
            int displayRes = 0;

            MeasureFunctionData MyPressureFunctionData = (MeasureFunctionData)this.MyFunctionData;

            if (MyPressureFunctionData.GetScalingState() == true)
            {
                double dBaseFullScaleMinimum = 0.0;
                double dBaseFullScaleMaximum = 0.0;

                DLL.AmcGetChannelBaseFullScale((int)this.MyFunction, (int)this.MyType, 0,
                    ref dBaseFullScaleMinimum, ref dBaseFullScaleMaximum);
                DLL.BaseToUserUnits((int)MyPressureFunctionData.GetUnitsType(), MyPressureFunctionData.GetUnits(),
                    dBaseFullScaleMinimum, ref dFullScaleMinimum);
                DLL.BaseToUserUnits((int)MyPressureFunctionData.GetUnitsType(), MyPressureFunctionData.GetUnits(),
                    dBaseFullScaleMaximum, ref dFullScaleMaximum);
            }
            else
            {
                DLL.AmcGetChannelFullScale((int)this.MyFunction, (int)this.MyType, 0, ref dFullScaleMinimum,
                    ref dFullScaleMaximum);
            }

            // use actual display resolution
            DLL.AmcGetChannelBestRealResolution(MyPressureFunctionData.GetWindowId(), 0, ref displayRes);
            Menus.SetContext((E_FUNCTION_AREA)this.WindowId, this.MyFunction, this.MyType, ref this.MyFunctionData, displayRes, dFullScaleMinimum,
                dFullScaleMaximum);

            // The utility decides the menu variant: leak test, relief valve or neither. With no
            // function data, neither is chosen.
            bool leakTest = false;
            bool reliefValve = false;
            E_UTILITY_TYPE utility;
            if (this.MyFunctionData != null)
            {
                utility = (E_UTILITY_TYPE)this.MyFunctionData.GetUtility();

                if (utility == E_UTILITY_TYPE.LeakTest)
                {
                    leakTest = true;
                }
                else if (utility == E_UTILITY_TYPE.ReliefValve)
                {
                    reliefValve = true;
                }
            }

            Welvirix.E_MENU_ID menu;
            // Zero allowed selects the ZERO menus. For example, zero allowed with a relief valve
            // utility gives PRESSURE_ZERO_PRV, no zero with a leak test gives PRESSURE_LKT, and no
            // zero with no utility gives PRESSURE_MEASURE_PROCESS.
            if (QueryZeroAllowed())
            {
                if (leakTest)
                {
                    menu = Welvirix.E_MENU_ID.PRESSURE_ZERO_LKT;
                }
                else if (reliefValve)
                {
                    menu = Welvirix.E_MENU_ID.PRESSURE_ZERO_PRV;
                }
                else
                {
                    menu = Welvirix.E_MENU_ID.PRESSURE_ZERO;
                }
            }
            else if (leakTest)
            {
                menu = Welvirix.E_MENU_ID.PRESSURE_LKT;
            }
            else if (reliefValve)
            {
                menu = Welvirix.E_MENU_ID.PRESSURE_MEASURE_PROCESS_PRV;
            }
            else
            {
                menu = Welvirix.E_MENU_ID.PRESSURE_MEASURE_PROCESS;
            }

            Program.navigationAddToTop(menu);
        }

        /// <summary>
        /// Reads the sensor type from the DLL on each call, with no cached state; Absolute and
        /// TerpsAbsolute both count as absolute.
        /// </summary>
        private bool IsAbsoluteSensor()
        {
            UInt16 type = 0;
            DLL.AmcGetSensorType((int)MyFunction, ref type);
            E_PRESSURE_SENSOR_TYPE eSensorType = (E_PRESSURE_SENSOR_TYPE)type;
            return ((eSensorType == E_PRESSURE_SENSOR_TYPE.Absolute)
                || (eSensorType == E_PRESSURE_SENSOR_TYPE.TerpsAbsolute));
        }

        public override void UploadFunctionSettings()
        {
            // Settings go to the channel only when function data exists and a sensor is connected;
            // the base upload runs after the units and display resolution are set.
            if (this.MyFunctionData != null)
            {
                if (Program.formCalibrator.GetSensorConnected(this.MyFunction) == true)
                {
                    SetUnits(this.MyFunctionData.GetUnits());

                    // The cast matches the MeasurePressureFunctionData type that LoadFunctionData
                    // creates.
                    int displayRes = ((MeasurePressureFunctionData)this.MyFunctionData).GetDisplayResolution();
                    DLL.AmcSetDisplayResolution(this.GetWindowId(), displayRes);

                    base.UploadFunctionSettings();
                }
            }
        }

        public override void StartLeakTest()
        {
            // Does nothing while the process overlay is active. The wait and test times are pushed
            // to the calibrator and to LeakTestData before the test starts.
            if (this.ProcessActive == false)
            {
                // Set wait time
                MeasurePressureFunctionData MyPressureFunctionData = (MeasurePressureFunctionData)this.MyFunctionData;

                Program.formCalibrator.SetLeakTestWaitTime(MyPressureFunctionData.GetLeakTestWaitTime());
                Program.formCalibrator.SetLeakTestTestTime(MyPressureFunctionData.GetLeakTestTestTime());
                LeakTestData.TestTime = MyPressureFunctionData.GetLeakTestTestTime();

                Program.formCalibrator.StartLeakTest(this.WindowId);
            }
        }

        private void OpenSensorSettingsFile(long lSerialNumber)
        {
            // Window id 2 maps to a .P1 suffix and any other id to .P2; for example, serial 123456
            // in window 2 gives the file name 123456.P1 in the sensors folder.
            string window = (this.GetWindowId() == 2) ? ".P1" : ".P2";

            string strFile = @"\NANDFlash\AMC\Sensors\" + lSerialNumber.ToString() + window;

            // The file data object is kept across calls, while the function data that wraps it is
            // rebuilt and serialised on each call.
            if (this.PressureSensorData == null)
            {
                this.PressureSensorData = new SettingsFileData.PressureFileData(strFile);
            }
            this.MyPressureFunctionData = new MeasurePressureFunctionData(this.GetWindowId(), this.MyFunction,
                this.PressureSensorData, this.Description);

            this.MyPressureFunctionData.Serialise(true);
        }
        private void CopySensorSettingsFile(long lSerialNumber, E_COPY_DIRECTION eDirection)
        {
            MeasurePressureFunctionData SourceData;
            MeasurePressureFunctionData DestinationData;
            // Needs both MyPressureFunctionData, from OpenSensorSettingsFile, and MyFunctionData.
            // When reading from storage, the source is serialised first; the destination is
            // serialised last, after all values are set.
            if (eDirection == E_COPY_DIRECTION.FromPersistentStorage)
            {
                SourceData = this.MyPressureFunctionData;
                SourceData.Serialise(true);
                DestinationData = (MeasurePressureFunctionData)this.MyFunctionData;
            }
            else
            {
                SourceData = (MeasurePressureFunctionData)this.MyFunctionData;
                DestinationData = this.MyPressureFunctionData;
            }

            DestinationData.SetAlarmHi(SourceData.GetAlarmHi());
            DestinationData.SetAlarmLo(SourceData.GetAlarmLo());
            DestinationData.SetAlarmState(SourceData.GetAlarmState());
            DestinationData.SetCaption(SourceData.GetCaption());
            DestinationData.SetFilterBand(SourceData.GetFilterBand());
            DestinationData.SetFilterState(SourceData.GetFilterState());
            DestinationData.SetFilterTimeConstant(SourceData.GetFilterTimeConstant());
            DestinationData.SetFlowState(SourceData.GetFlowState());
            DestinationData.SetScalingLabel(SourceData.GetScalingLabel());
            DestinationData.SetScalingState(SourceData.GetScalingState());
            DestinationData.SetScalingX1(SourceData.GetScalingX1());
            DestinationData.SetScalingX2(SourceData.GetScalingX2());
            DestinationData.SetScalingY1(SourceData.GetScalingY1());
            DestinationData.SetScalingY2(SourceData.GetScalingY2());
            // The serial number comes from the argument, not from the source data.
            DestinationData.SetSensorSerialNo(lSerialNumber);
            DestinationData.SetTareState(SourceData.GetTareState());
            DestinationData.SetTareValue(SourceData.GetTareValue());
            DestinationData.SetUnits(SourceData.GetUnits());
            DestinationData.SetUtility(SourceData.GetUtility());
            DestinationData.SetDisplayResolution(SourceData.GetDisplayResolution());
            DestinationData.SetOffsetState(SourceData.GetOffsetState());
            DestinationData.SetOffsetValue(SourceData.GetOffsetValue());

            DestinationData.Serialise(false);
        }
        /// <summary>
        /// Only drops the references; CopySensorSettingsFile needs OpenSensorSettingsFile to run
        /// again after this.
        /// </summary>
        private void CloseSensorSettingsFile()
        {
            if (this.PressureSensorData != null)
            {
                this.PressureSensorData = null;
            }
            if (this.MyPressureFunctionData != null)
            {
                this.MyPressureFunctionData = null;
            }
        }

        public override void UpdateValue(double dReading, int iChannelIndex, E_CHANNEL_STATE eChannelState)
        {
            // Readings are ignored while no sensor is connected, so this call does not overwrite
            // the disconnected display that InitialiseView sets up.
            if (Program.formCalibrator.GetSensorConnected(this.MyFunction))
            {
                base.UpdateValue(dReading, iChannelIndex, eChannelState);
            }
        }
    }
}
