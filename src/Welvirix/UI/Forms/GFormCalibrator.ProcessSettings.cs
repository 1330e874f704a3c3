/*
 * Connects the calibrator form's per-area settings to three places: the function data object for
 * the area, that setting's file copy, and the measurement library reached through DLL. Most
 * setters follow the same path: look up the data through GetMeasureFunctionData or
 * GetFunctionData, store the value, write that one setting to file, push it to DLL only while the
 * matching feature is on, and then refresh the area's FunctionView. Switching a feature on sends
 * its stored parameters before the on switch, so values changed while it was off reach DLL at that
 * point. Hold state lives in DInstrument.HoldOn, which also gates both screen-update entry points
 * and the user lockout. Most getters fall back to false, 0.0 or an empty string when an area has
 * no data.
 */
using System;
using Resco.UIElements;
using Resco.Drawing;
using Welvirix.UI.Controllers;

namespace Welvirix.UI.Forms
{
    public partial class GFormCalibrator : GFormMessages
    {

#region Screen Update

  
    /// <summary>
    /// Forwards a status parameter to the area's FunctionView only when every gate passes: hold
    /// off, m_iFunctionsChanging zero, neither playback mode, not restarting, and iArea below
    /// NUM_FUNC_AREAS. A failing gate drops the update; nothing is queued for later.
    /// </summary>
    override public void ViewUpdateStatus( int iArea, int iParam)
    {
        // UpdateAllowed is false in PLAYBACK_KEYPRESS and PLAYBACK_PERIODIC and true in every
        // other operating mode.
        bool UpdateAllowed = (DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_KEYPRESS || DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_PERIODIC ? false : true);
        // FunctionWindowArray is only indexed inside this block, so an area at or above
        // NUM_FUNC_AREAS never reaches the array lookup.
        if((DInstrument.HoldOn == false) && (m_iFunctionsChanging == 0)  && UpdateAllowed && (m_bRestarting == false) && (iArea < (int)E_FUNCTION_AREA.NUM_FUNC_AREAS))
        {
            NorleVel.DisplayWindow window = FunctionWindowArray[iArea];
            // A window that exists but is not Ready is skipped too, so updates are dropped until
            // Ready becomes true.
            if ((window != null) && window.Ready)
            {
                NorleVel.FunctionViews.FunctionView fwin = FunctionWindowArray[iArea].GetFunctionView();
                if (fwin != null)
                {
                    fwin.UpdateStatus(iParam);
                }
            }
        }
    }

    /// <summary>
    /// Update the specified measure function's display.
    /// </summary>
    /// <param name="iArea">Function area to update</param>
    /// <param name="iChannelIndex">Channel index into function's controls list</param>
    override public void ViewUpdateFunction(int iArea, int iChannelIndex)
    {

        // Uses the same gates as ViewUpdateStatus; keep the two conditions in step if either
        // changes.
        bool UpdateAllowed = (DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_KEYPRESS || DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_PERIODIC ? false : true);

        if (DInstrument.HoldOn == false  && m_iFunctionsChanging == 0 && UpdateAllowed && (m_bRestarting == false) && (iArea < (int)E_FUNCTION_AREA.NUM_FUNC_AREAS))
        {
            NorleVel.DisplayWindow window = FunctionWindowArray[iArea];
            if ((window != null) && window.Ready)
            {
                NorleVel.FunctionViews.FunctionView fwin = FunctionWindowArray[iArea].GetFunctionView();
                if (fwin != null)
                {
                    double readingValue = 0.0;
                    // AmcGetReading fills readingValue by ref and returns an int that is cast to
                    // E_CHANNEL_STATE; if the call leaves the ref untouched, the view is given
                    // 0.0.
                    E_CHANNEL_STATE state = (E_CHANNEL_STATE)DLL.AmcGetReading(iArea, iChannelIndex, ref readingValue);
                    fwin.UpdateValue(readingValue, iChannelIndex, state);
                    // ad is called only after the view has the value, with the same reading, area,
                    // channel index and state.
                    if (ad != null)
                        ad(readingValue, iArea, iChannelIndex, state);
                }
            }
        }
    }
    

#endregion


#region Small Helper Functions

    /// <summary>
    /// Both parameters are ignored; any setting change rebuilds the views for the current
    /// GetNumWindows count.
    /// </summary>
    public override void SettingChangedFunction(int iParam1, int iParam2)
    {
        CreateViews(GetNumWindows());
    }

    private void MenuButton_Click(object sender, System.EventArgs e)
    {

    }

    public void Shutdown()
    {
        // Nothing happens unless the answer is Yes; the form is closed before Application.Exit
        // ends the application's message loops.
        if (GMessageBox.ShowDialog("ID_SHUTDOWN_INSTRUMENT", "ID_ARE_YOU_SURE",
                                    GMessageBoxButtons.YesNo, GMessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Yes)
        {
            // Close and Exit.
            Close();
            System.Windows.Forms.Application.Exit();
        }
    }

    private void MainView_Click(object sender, System.EventArgs e)
    {
    }

    private void MainView_Closed(object sender, System.EventArgs e)
    {
    }

    public string GetAreaUnitsString(E_FUNCTION_AREA eFunctionArea)
    {
        // Starting from an empty string means an area without a channel window yields "" rather
        // than null. SetFunctionLabel writes the label into Units, so after it runs this returns
        // that label.
        string sUnits = "";
        NorleVel.Controls.ChannelWindow cw = GetChannnelWindow((int)eFunctionArea);
        if (cw != null)
            sUnits = cw.Units;
        return sUnits;
    }

    /// <summary>
    /// Returns the measure function data of the view shown in the specified function area.
    /// </summary>
    /// <param name="iArea">Function area</param>
    /// <returns>Measure function data, or null</returns>
    private NorleVel.MeasureFunctionData GetMeasureFunctionData(int iArea)
    {
        // Every measure getter and setter below goes through this lookup; a missing window or view
        // gives null, which callers treat as do nothing or return their default.
        NorleVel.MeasureFunctionData mfd = null;
        NorleVel.DisplayWindow window = FunctionWindowArray[iArea];
        if (window != null)
        {
            NorleVel.FunctionViews.FunctionView fview = window.GetFunctionView();
            if (fview != null)
            {
                // The explicit cast throws InvalidCastException if the view's data is not
                // MeasureFunctionData; a null from GetFunctionData passes the cast.
                mfd = (NorleVel.MeasureFunctionData)fview.GetFunctionData();
            }
        }
        return mfd;
    }

    #endregion

    #region Tare

    /// <summary>
    /// This return the specified function tare offset.
    /// </summary>
    /// <param name="iArea">Function to get tare offset from </param>
    /// <returns>Tare Offset</returns>
    public double GetTareValue(int iArea)  // iArea = E_FUNCTION_AREA
    {
        // 0.0 is returned when the area has no measure data, so a caller cannot tell that case
        // from a real zero tare.
        double dValue = 0.0;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            dValue = mfd.GetTareValue();
        }
        return dValue;
    }


    /// <summary>
    /// This saves new tare offset to the specified function
    /// </summary>
    /// <param name="iArea">Function area to set tare offset into</param>
    /// <param name="dNewValue">New Tare Offset</param>
    public void SetTareValue(int iArea, double dNewValue)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // With scaling on, ScalingReverse(0) is subtracted from ScalingReverse of the entry,
            // so any constant term of the reverse mapping cancels; if it mapped y to (y − 1) / 2,
            // an entry of 5 becomes 2 − (−0.5) = 2.5. The converted value, not the entered one, is
            // stored, written and sent.
            if (mfd.GetScalingState())
                dNewValue = (mfd.ScalingReverse(dNewValue) - mfd.ScalingReverse(0));

            // The value is stored and written whether or not tare is on; DLL only gets it while
            // tare is on, and SetTareState resends the stored value when tare is switched on.
            mfd.SetTareValue(dNewValue);
            mfd.TareValue_WriteToFile();

            if (mfd.GetTareState())
                DLL.AmcSetTareData(iArea, dNewValue);
        }
    }


    public bool GetTareState(int iArea)
    {
        bool bState = false;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            bState = mfd.GetTareState();
        }
        return bState;
    }

    /// <summary>
    /// Sets the tare state for the specified function
    /// </summary>
    /// <param name="bNewState">New Tare State</param>
    /// <param name="iFunction">The function associated with the tare state.</param>
    public void SetTareState(int iArea, bool bNewState)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // Unlike the filter, alarm and flow setters, there is no same-state check here, so
            // setting the current state again still rewrites the file and resends to DLL.
            mfd.SetTareState(bNewState);
            mfd.TareState_WriteToFile();

            // The stored tare goes to DLL before AmcSetTareOn, so the library already holds it
            // when tare turns on; switching off sends only the off switch.
            if (bNewState)
                DLL.AmcSetTareData(iArea, mfd.GetTareValue());

            DLL.AmcSetTareOn(iArea, bNewState ? 1 : 0);

            FunctionWindowArray[iArea].GetFunctionView().SetTare(bNewState);
        }
    }
    #endregion

    #region Relief Valve

    public void SetReliefValveType(int iArea, E_RELIEF_VALVE_TYPE eReliefValveType)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // The type is stored and written for any utility; DLL and the task icon change only
            // when the area's utility is ReliefValve.
            mfd.SetReliefValveTestType(eReliefValveType);
            mfd.ReliefValveType_WriteToFile();

            if (mfd.GetUtility() == (int)E_UTILITY_TYPE.ReliefValve)
            {
                // Rising maps to max/min mode 1; any other type, Falling included, maps to 2.
                DLL.AmcSetMaxMinMode(iArea, eReliefValveType == E_RELIEF_VALVE_TYPE.Rising ? 1 : 2);

                NorleVel.FunctionViews.FunctionView fview = FunctionWindowArray[iArea].GetFunctionView();
                if (fview != null)
                {
                    NorleVel.Controls.ChannelWindow cw = fview.GetChannelWindow();
                    if (cw != null)
                    {
                        // The icon choice reads the type back from mfd rather than from the
                        // parameter, so it shows what SetReliefValveTestType stored.
                        System.Drawing.Image img = mfd.GetReliefValveTestType() == E_RELIEF_VALVE_TYPE.Rising ? NorleVel.ListIcons.GetRisingReliefValveIcon() : NorleVel.ListIcons.GetFallingReliefValveIcon();
                        cw.SetTaskIcon(E_UTILITY_TYPE.ReliefValve, ref img);
                    }
                }
            }
        }
    }

    #endregion

    #region Filter

    public bool GetFilterState(int iArea)
    {
        bool bState = false;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            bState = mfd.GetFilterState();
        }
        return bState;
    }

    /// <summary>
    /// Sets the filter state for a particular function
    /// </summary>
    /// <param name="bNewState">The new state for the filter</param>
    /// <param name="iFunction">The function number</param>
    public void SetFilterState(int iArea, bool bNewState)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // Setting the current state again is a no-op: nothing is written, sent or redrawn.
            if (bNewState != mfd.GetFilterState())
            {
                mfd.SetFilterState(bNewState);
                mfd.FilterState_WriteToFile();

                // Band and time constant go to DLL before AmcSetFilterOn; the time constant is
                // truncated by the int cast, so 2.7 arrives as 2.
                if (bNewState)
                    DLL.AmcSetFilterData(iArea, mfd.GetFilterBand(), (int)mfd.GetFilterTimeConstant());

                DLL.AmcSetFilterOn(iArea, bNewState ? 1 : 0);

                FunctionWindowArray[iArea].GetFunctionView().SetFilter(bNewState);
            }
        }
    }


    /// <summary>
    /// Sets the filter band width for the specified function
    /// </summary>
    /// <param name="dNewValue">The filter band width</param>
    /// <param name="iFunction">The function number</param>
    public void SetFilterBand(int iArea, double dNewValue)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // The band is always stored and written but is only pushed to DLL while the filter is
            // on; SetFilterState sends it when the filter is later enabled.
            mfd.SetFilterBand(dNewValue);
            mfd.FilterBand_WriteToFile();

            if (mfd.GetFilterState())
                DLL.AmcSetFilterData(iArea, dNewValue, (int)mfd.GetFilterTimeConstant());
        }
    }


    /// <summary>
    /// Sets the filter time constant for the specified function
    /// </summary>
    /// <param name="dNewValue">The filter time constant</param>
    /// <param name="iFunction">The function number</param>
    public void SetFilterTimeConstant(int iArea, double dNewValue)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            mfd.SetFilterTimeConstant(dNewValue);
            mfd.FilterTimeConstant_WriteToFile();

            // The int cast truncates toward zero, so a time constant of 0.9 reaches DLL as 0 while
            // the stored value keeps 0.9.
            if (mfd.GetFilterState())
                DLL.AmcSetFilterData(iArea, mfd.GetFilterBand(), (int)dNewValue);
        }
    }

    public double GetFilterBand(int iArea)
    {
        double dValue = 0.0;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            dValue = mfd.GetFilterBand();
        }
        return dValue;
    }

    public double GetFilterTimeConstant(int iArea)
    {
        double dValue = 0.0;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            dValue = mfd.GetFilterTimeConstant();
        }
        return dValue;
    }


    #endregion

    #region Alarm

    /// <summary>
    /// Retrieves the current alarm state for the specified function
    /// </summary>
    /// <param name="iFunction">The function number</param>
    /// <returns>Returns current state of alarms</returns>
    public bool GetAlarmState(int iArea)
    {
        bool bState = false;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            bState = mfd.GetAlarmState();
        }
        return bState;
    }

    /// <summary>
    /// Sets the new alarm state for the specified function
    /// </summary>
    /// <param name="bNewState">True alarms are on, false alarms are off</param>
    public void SetAlarmState(int iArea, bool bNewState)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // A call with the current state returns without writing, sending or redrawing.
            if (bNewState != mfd.GetAlarmState())
            {


                mfd.SetAlarmState(bNewState);
                mfd.AlarmState_WriteToFile();

                // Limits are stored as entered; with scaling on, ScalingCalculate converts both
                // only on their way to DLL. Tare works the other way, converting with
                // ScalingReverse before it stores.
                if (bNewState)
                {
                    double dAlarmLow = mfd.GetAlarmLo();
                    double dAlarmHigh = mfd.GetAlarmHi();

                    if (mfd.GetScalingState())
                    {
                        dAlarmLow = mfd.ScalingCalculate(dAlarmLow);
                        dAlarmHigh = mfd.ScalingCalculate(dAlarmHigh);
                    }

                    // Low and high always travel together, which is why each single-limit setter
                    // below reads the other limit back from mfd.
                    DLL.AmcSetAlarmData(iArea, dAlarmLow, dAlarmHigh);
                }

                DLL.AmcSetAlarmOn(iArea, bNewState ? 1 : 0);

                FunctionWindowArray[iArea].GetFunctionView().SetAlarm(bNewState);
            }
        }
    }


    /// <summary>
    /// Sets a new alarm high for the specified function
    /// </summary>
    /// <param name="dNewValue">New alarm high value</param>
    /// <param name="iFunction">The function number</param>
    public void SetAlarmHigh(int iArea, double dNewValue)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // The new high is always stored and written but reaches DLL only while alarms are on;
            // SetAlarmState sends both limits when alarms are switched on.
            mfd.SetAlarmHi(dNewValue);
            mfd.AlarmHi_WriteToFile();

            if (mfd.GetAlarmState())
            {
                double dAlarmLow = mfd.GetAlarmLo();
                // The high comes from the parameter and the low from mfd; with a stored low of 2
                // and a new high of 9, DLL gets (2, 9) when scaling is off.
                double dAlarmHigh = dNewValue;

                if (mfd.GetScalingState())
                {
                    dAlarmLow = mfd.ScalingCalculate(dAlarmLow);
                    dAlarmHigh = mfd.ScalingCalculate(dAlarmHigh);
                }

                DLL.AmcSetAlarmData(iArea, dAlarmLow, dAlarmHigh);
            }
        }
    }


    /// <summary>
    /// Sets a new alarm low for the specified function
    /// </summary>
    /// <param name="dNewValue">New alarm low value</param>
    /// <param name="iFunction">The function number</param>
    public void SetAlarmLow(int iArea, double dNewValue)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // Mirrors SetAlarmHigh: the new low is stored and written always and sent, paired with
            // the stored high, only while alarms are on.
            mfd.SetAlarmLo(dNewValue);
            mfd.AlarmLo_WriteToFile();

            if (mfd.GetAlarmState())
            {
                double dAlarmLow = dNewValue;
                double dAlarmHigh = mfd.GetAlarmHi();

                if (mfd.GetScalingState())
                {
                    dAlarmLow = mfd.ScalingCalculate(dAlarmLow);
                    dAlarmHigh = mfd.ScalingCalculate(dAlarmHigh);
                }

                DLL.AmcSetAlarmData(iArea, dAlarmLow, dAlarmHigh);
            }
        }
    }
    public double GetAlarmHigh(int iArea)
    {
        double dValue = 0.0;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            dValue = mfd.GetAlarmHi();
        }
        return dValue;
    }

    public double GetAlarmLow(int iArea)
    {
        double dValue = 0.0;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            dValue = mfd.GetAlarmLo();
        }
        return dValue;
    }

    #endregion

    #region Flow

    public bool GetFlowState(int iArea)
    {
        bool bState = false;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            bState = mfd.GetFlowState();
        }
        return bState;
    }

    public void SetFlowState(int iArea, bool bNewState)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // Flow has only an on/off state, so there is no parameter data to send before
            // AmcSetFlowOn; a call with the current state does nothing.
            if (bNewState != mfd.GetFlowState())
            {
                mfd.SetFlowState(bNewState);
                mfd.Flow_WriteToFile();

                DLL.AmcSetFlowOn(iArea, bNewState ? 1 : 0);

                FunctionWindowArray[iArea].GetFunctionView().SetFlow(bNewState);
            }
        }
    }

    #endregion

    #region Scaling

    public bool GetScalingState(int iArea)
    {
        bool bState = false;
        // The scaling methods use GetFunctionData rather than GetMeasureFunctionData, so they are
        // not limited to measure data.
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        if (fd != null)
        {
            bState = fd.GetScalingState();
        }
        return bState;
    }

    /// <summary>
    /// Resets the scaling to off if the parameters are invalid, and alerts the user.
    /// </summary>
    /// <param name="iFunction">Function Number</param>
    public void ScalingDataError(int iArea)
    {
        // Turns scaling off in the data, its file and DLL, then shows the error box; callers
        // update the FunctionView themselves after it returns.
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        fd.SetScalingState(false);
        fd.ScalingState_WriteToFile();
        DLL.AmcSetScalingOn(iArea, 0);
        GMessageBox.ShowDialog("ID_SCALING", "ID_INVALID_PARAMETERS_PROCESS_TURNED_OFF",
                                GMessageBoxButtons.OK, GMessageBoxIcon.Error);
    }


    /// <summary>
    /// Turns on or off scaling for this function
    /// </summary>
    /// <param name="bNewState">New Scaling State</param>
    /// <param name="iFunction">Function Number</param>
    public void SetScalingState(int iArea, bool bNewState)
    {
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        // newState and doWrite let a rejected switch-on fall through to the same DLL and view
        // updates as a switch-off.
        bool newState = bNewState;
        bool doWrite = true;
        if (fd != null)
        {
            if (newState != fd.GetScalingState())
            {
                if (newState)
                {
                    // Any nonzero return from AmcSetScalingData is treated as a rejection of the
                    // four points, and scaling is then forced off.
                    if (DLL.AmcSetScalingData(iArea, fd.GetScalingX1(), fd.GetScalingY1(), fd.GetScalingX2(), fd.GetScalingY2()) != 0)
                    {
                        newState = false;
                        // doWrite is cleared because ScalingDataError has already stored and
                        // written the off state.
                        doWrite = false;
                        ScalingDataError(iArea);
                    }
                }
                if (doWrite)
                {
                    fd.SetScalingState(newState);
                    fd.ScalingState_WriteToFile();
                }

                // Reached in both outcomes; after a rejection AmcSetScalingOn(iArea, 0) is sent
                // twice, once inside ScalingDataError and once here.
                DLL.AmcSetScalingOn(iArea, newState ? 1 : 0);

                FunctionWindowArray[iArea].GetFunctionView().SetScaling(newState);
            }
        }
    }


    public void SetScalingX1(int iArea, double dNewValue)
    {
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        if (fd != null)
        {
            // Equal values return early; this is an exact double comparison, so any change in the
            // last bit counts as a change.
            if (dNewValue != fd.GetScalingX1())
            {
                fd.SetScalingX1(dNewValue);
                fd.ScalingX1_WriteToFile();

                // While scaling is off the new point is only stored and written; SetScalingState
                // sends all four points when scaling is switched on.
                bool newState = fd.GetScalingState();

                if (newState)
                {
                    // The new X1 comes from the parameter and the other three points from fd; on
                    // rejection ScalingDataError has already turned scaling off everywhere but the
                    // view.
                    if (DLL.AmcSetScalingData(iArea, dNewValue, fd.GetScalingY1(), fd.GetScalingX2(), fd.GetScalingY2()) != 0)
                    {
                        newState = false;
                        ScalingDataError(iArea);
                    }

                    // The view is refreshed only when scaling was on: true if the points were
                    // accepted, false if rejected.
                    FunctionWindowArray[iArea].GetFunctionView().SetScaling(newState);
                }

            }
        }
    }


    public void SetScalingY1(int iArea, double dNewValue)
    {
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        if (fd != null)
        {
            if (dNewValue != fd.GetScalingY1())
            {
                fd.SetScalingY1(dNewValue);
                fd.ScalingY1_WriteToFile();

                bool newState = fd.GetScalingState();

                if (newState)
                {
                    // Same flow as SetScalingX1, with Y1 taken from the parameter and the other
                    // points from fd.
                    if (DLL.AmcSetScalingData(iArea, fd.GetScalingX1(), dNewValue, fd.GetScalingX2(), fd.GetScalingY2()) != 0)
                    {
                        newState = false;
                        ScalingDataError(iArea);
                    }

                    FunctionWindowArray[iArea].GetFunctionView().SetScaling(newState);
                }
            }
        }
    }


    public void SetScalingX2(int iArea, double dNewValue)
    {
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        if (fd != null)
        {
            if (dNewValue != fd.GetScalingX2())
            {
                fd.SetScalingX2(dNewValue);
                fd.ScalingX2_WriteToFile();

                bool newState = fd.GetScalingState();

                if (newState)
                {
                    // Same flow as SetScalingX1, with X2 taken from the parameter.
                    if (DLL.AmcSetScalingData(iArea, fd.GetScalingX1(), fd.GetScalingY1(), dNewValue, fd.GetScalingY2()) != 0)
                    {
                        newState = false;
                        ScalingDataError(iArea);
                    }

                    FunctionWindowArray[iArea].GetFunctionView().SetScaling(newState);
                }

            }
        }
    }


    public void SetScalingY2(int iArea, double dNewValue)
    {
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        if (fd != null)
        {
            if (dNewValue != fd.GetScalingY2())
            {
                fd.SetScalingY2(dNewValue);
                fd.ScalingY2_WriteToFile();

                bool newState = fd.GetScalingState();

                if (newState)
                {
                    // Same flow as SetScalingX1, with Y2 taken from the parameter.
                    if (DLL.AmcSetScalingData(iArea, fd.GetScalingX1(), fd.GetScalingY1(), fd.GetScalingX2(), dNewValue) != 0)
                    {
                        newState = false;
                        ScalingDataError(iArea);
                    }

                    FunctionWindowArray[iArea].GetFunctionView().SetScaling(newState);
                }
            }
        }
    }


    public void SetScalingLabel(int iArea, string NewLabel)
    {
        NorleVel.FunctionData fd = GetFunctionData(iArea);
        if (fd != null)
        {
            // The label is stored and written whenever it differs, but the view shows it only
            // while scaling is on.
            if (NewLabel != fd.GetScalingLabel())
            {
                fd.SetScalingLabel(NewLabel);
                fd.ScalingLabel_WriteToFile();

                if (fd.GetScalingState())
                    FunctionWindowArray[iArea].GetFunctionView().SetScalingLabel(NewLabel);
            }
        }
    }

    #endregion

    #region Offset

    /// <summary>
    /// This return the specified function offset offset.
    /// </summary>
    /// <param name="iArea">Function to get Offset offset from </param>
    /// <returns>Offset</returns>
    public double GetOffsetValue(int iArea)  // iArea = E_FUNCTION_AREA
    {
        // 0.0 is returned when the area has no measure data.
        double dValue = 0.0;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            dValue = mfd.GetOffsetValue();
        }
        return dValue;
    }


    /// <summary>
    /// Sends the offset information to the DLL.
    /// </summary>
    /// <param name="iFunction">Function to send offset information from</param>
    public void SendOffsetData(int iArea, ref NorleVel.MeasureFunctionData mfd)
    {
        // The stored offset is treated as base units and converted for the function's units type
        // and units before sending. dUserUnitsValue starts as the base value, so that value is
        // sent if BaseToUserUnits does not assign the ref.
        double dValue = mfd.GetOffsetValue();
        double dUserUnitsValue = dValue;
        DLL.BaseToUserUnits((int)mfd.GetUnitsType(), mfd.GetUnits(), dValue, ref dUserUnitsValue);
        DLL.AmcSetOffsetData(iArea, dUserUnitsValue);
    }


    /// <summary>
    /// This saves new offset to the specified function
    /// </summary>
    /// <param name="iArea">Function area to set offset into</param>
    /// <param name="dNewValue">New Offset</param>
    public void SetOffsetValue(int iArea, double dNewValue)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // The offset is stored and written always but sent only while offset is on;
            // SetOffsetState sends it when offset is switched on.
            mfd.SetOffsetValue(dNewValue);
            mfd.OffsetValue_WriteToFile();

            if (mfd.GetOffsetState())
                SendOffsetData(iArea, ref mfd);

            // GetOffsetState looks the data up again, so the view is redrawn with the stored
            // state; a new value with offset off still shows offset as off.
            FunctionWindowArray[iArea].GetFunctionView().SetOffset(GetOffsetState(iArea));
        }
    }


    public bool GetOffsetState(int iArea)
    {
        bool bState = false;
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            bState = mfd.GetOffsetState();
        }
        return bState;
    }


    public void SetOffsetState(int iArea, bool bNewState)
    {
        NorleVel.MeasureFunctionData mfd = GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // AmcSetSealedGauge gets the new state before anything else, even before it is stored.
            // There is no same-state check, so repeating the current state resends everything.
            DLL.AmcSetSealedGauge(iArea, bNewState);
            mfd.SetOffsetState(bNewState);
            mfd.OffsetState_WriteToFile();

            // The converted offset reaches DLL before AmcSetOffsetOn, the same data-then-switch
            // order as tare, filter and alarm.
            if (bNewState)
                SendOffsetData(iArea, ref mfd);

            DLL.AmcSetOffsetOn(iArea, bNewState ? 1 : 0);

            FunctionWindowArray[iArea].GetFunctionView().SetOffset(bNewState);
        }
    }

    #endregion

    #region Misc

    public string GetMainReadingString(int iArea)
    {
        // Stays empty when the area has no window or no function view.
        string str = string.Empty;
        NorleVel.DisplayWindow window = FunctionWindowArray[iArea];
        if (window != null)
        {
            NorleVel.FunctionViews.FunctionView fview = window.GetFunctionView();
            if (fview != null)
            {
                str = fview.GetChannelWindow().GetMainReadingString();
            }
        }
        return str;
    }


    public int GetDisplayResolution(int iArea)
    {
        // 7 is returned when the area has no measure data.
        int iValue = 7;
        // The cast throws InvalidCastException if the data is not MeasurePressureFunctionData; a
        // null from the lookup passes the cast.
        NorleVel.Setup.MeasurePressureFunctionData mfd = (NorleVel.Setup.MeasurePressureFunctionData)GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            iValue = mfd.GetDisplayResolution();
        }
        return iValue;
    }


    /// <summary>
    /// Updates the Number of Digits to display for the specified function
    /// </summary>
    /// <param name="iNumDigits">New number of Digits</param>
    /// <param name="iFunction">Function area</param>
    public void SetDisplayResolution(int iArea, int iNumDigits)
    {
        NorleVel.Setup.MeasurePressureFunctionData mfd = (NorleVel.Setup.MeasurePressureFunctionData)GetMeasureFunctionData(iArea);
        if (mfd != null)
        {
            // An unchanged count returns early; otherwise the count is stored, written and sent to
            // DLL at once, with no feature switch to wait for.
            if (iNumDigits != mfd.GetDisplayResolution())
            {
                mfd.SetDisplayResolution(iNumDigits);
                mfd.DisplayResolution_WriteToFile();
                DLL.AmcSetDisplayResolution(iArea, iNumDigits);
            }
        }

    }


    public void SetFunctionLabel(int iArea, string NewLabel)
    {
        NorleVel.Setup.MeasureObservedFunctionData fd = (NorleVel.Setup.MeasureObservedFunctionData)GetMeasureFunctionData(iArea);
        if (fd != null)
        {
            // The new label is written into ChannelWindow.Units, so GetAreaUnitsString returns it
            // from then on.
            if (NewLabel != fd.GetLabel())
            {
                fd.SetLabel(NewLabel);
                fd.Label_WriteToFile();
                NorleVel.FunctionViews.FunctionView fview = FunctionWindowArray[iArea].GetFunctionView();
                if (fview != null)
                {
                    NorleVel.Controls.ChannelWindow cwin = fview.GetChannelWindow();
                    if (cwin != null)
                    {
                        cwin.Units = NewLabel;
                    }
                }
            }
        }
    }


    public void SetFunctionResolution(int iArea, int iNumDecimalPlaces)
    {
        NorleVel.Setup.MeasureObservedFunctionData fd = (NorleVel.Setup.MeasureObservedFunctionData)GetMeasureFunctionData(iArea);
        if (fd != null)
        {
            if (iNumDecimalPlaces != fd.GetNumDecimalPlaces())
            {
                fd.SetNumDecimalPlaces(iNumDecimalPlaces);
                fd.NumDecimalPlaces_WriteToFile();
                NorleVel.FunctionViews.FunctionView fview = FunctionWindowArray[iArea].GetFunctionView();
                if (fview != null)
                {
                    NorleVel.Controls.ChannelWindow cwin = fview.GetChannelWindow();
                    if (cwin != null)
                    {
                        cwin.SetDecimalPlaces(iNumDecimalPlaces);

                        // Update the reading
                        double readingValue = 0.0;
                        // Reads channel 0 straight from DLL and pushes it to the view so the new
                        // decimal places show at once; unlike ViewUpdateFunction, no hold or
                        // playback gate is checked here.
                        E_CHANNEL_STATE state = (E_CHANNEL_STATE)DLL.AmcGetReading(iArea, 0, ref readingValue);
                        fview.UpdateValue(readingValue, 0, state);
                    }
                }

            }
        }
    }

    #endregion

    #region Leak Test

    public void LeakTestWaitTime(int iArea, int NewValue)
    {
        // Leak test times are only stored and written; nothing is sent to DLL here. The cast
        // throws InvalidCastException if the function data is not MeasurePressureFunctionData.
        NorleVel.Setup.MeasurePressureFunctionData fd = (NorleVel.Setup.MeasurePressureFunctionData)GetFunctionData(iArea);
        if (fd != null)
        {
            fd.SetLeakTestWaitTime(NewValue);
            fd.LeakTestWaitTime_WriteToFile();
        }
    }

    public void LeakTestTestTime(int iArea, int NewValue)
    {
        NorleVel.Setup.MeasurePressureFunctionData fd = (NorleVel.Setup.MeasurePressureFunctionData)GetFunctionData(iArea);
        if (fd != null)
        {
            fd.SetLeakTestTestTime(NewValue);
            fd.LeakTestTestTime_WriteToFile();
        }
    }

    #endregion
        /// <summary>
        /// Responds to Calibrator's request to enable/disable User Interface input devices.  This will only be
        /// invoked if the user presses to user interface input devices.
        /// </summary>
    private void LockoutUser(bool bState, bool bPauseButtonState)
    {
        // An enable request while hold is on reapplies hold instead, so the channel windows stay
        // disabled until RemoveHold; any other request goes straight to SetUserLockoutState.
        if (DInstrument.HoldOn == true && bState == true)
            SetHold(true);
        else
            SetUserLockoutState(bState, bPauseButtonState);
    }

    /// <summary>
    /// Responds to SetHold's request to enable/disable User Interface if pressed
    /// </summary>
    private void SetUserLockoutState(bool bState, bool bPauseButtonState)
    {  
        // Every window in FunctionWindowArray gets the same flag; true enables the channel
        // windows, false disables them.
        foreach (NorleVel.DisplayWindow window in FunctionWindowArray)
            window.EnableChannelWindow(bState);
    }

    #region Hold

    /// <summary>
    /// Process Views that a state has changed abd it must respond
    /// </summary>
    /// <param name="bHoldState">New Holdstate</param>
    private void SetViewsHoldState(bool bHoldState)
    {
        // Views learn about hold only in NORMAL mode; in other modes HoldOn, DLL and the footer
        // still change but the views are not told.
        if (DInstrument.OperatingMode == E_OPERATION_MODE.NORMAL)
        {
            foreach (NorleVel.DisplayWindow window in FunctionWindowArray)
            {
                if (window != null)
                {
                    NorleVel.FunctionViews.FunctionView fview = window.GetFunctionView();
                    if (fview != null)
                    {
                        fview.SetHoldState(bHoldState);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Common code for setting Hold on and off.
    /// </summary>
    /// <param name="bState">pass true to set hold on, false to set it off</param>
    private void SetHold(bool bState)
    {
        // HoldOn is set first because the next line reads it: hold on disables the channel
        // windows, hold off enables them. HoldOn also blocks ViewUpdateStatus and
        // ViewUpdateFunction while it is set.
        DInstrument.HoldOn = bState;
        SetUserLockoutState(DInstrument.HoldOn == false, true);

        if (DInstrument.HoldOn)
        {
            // Footer button 3 shows the hold state: dark red with the play/pause image while held,
            // transparent with the pause/play image otherwise.
            gformPanelFooter.getButton3().BackColor = System.Drawing.Color.DarkRed;
            ((UILabel)gformPanelFooter.getButton3()).Image = NorleVel.ListIcons.GetPlayPause();
            // DLL hold is set before StartHold records the connection states and blocks function
            // changes.
            DLL.AmcSetHold(1);
            StartHold();
            StatusBarController.getInstance().setHoldMode(true);
            SetViewsHoldState(true);
        }
        else
        {
            gformPanelFooter.getButton3().BackColor = NorleVel.Colours.COLOR_TRANS;
            ((UILabel)gformPanelFooter.getButton3()).Image = NorleVel.ListIcons.GetPausePlay();
            // Release runs in reverse: DLL hold off first, then ClearHold processes stored sensor
            // messages and allows function changes again.
            DLL.AmcSetHold(0);
            ClearHold();
            StatusBarController.getInstance().setHoldMode(false);
            SetViewsHoldState(false);
        }
    }

    /// <summary>
    /// Removes hold by calling SetHold.
    /// </summary>
    public void RemoveHold()
    {
        SetHold(false);
    }



    /// <summary>
    /// Starts the Hold function 
    /// </summary>
    public void StartHold()
    {
        // The connection states at the start of hold are copied into both m_PreHoldState and
        // m_CurrentState, so the two start out equal.
        m_PreHoldState.IdosConnected = GetIdosConnected();
        m_PreHoldState.TerpsConnected = GetTerpsConnected();
        m_PreHoldState.P1Connected = GetSensorConnected(E_FUNCTION_TYPE.FUNCTION_P1);
        m_CurrentState.IdosConnected = m_PreHoldState.IdosConnected;
        m_CurrentState.TerpsConnected = m_PreHoldState.TerpsConnected;
        m_CurrentState.P1Connected = m_PreHoldState.P1Connected;

        // Function changes stay blocked for the HoldOn reason until ClearHold passes true for the
        // same reason.
        NorleVel.Program.formCalibrator.AllowFunctionChange(E_PREVENT_FUNCTION_CHANGE.HoldOn, false);
    }

    /// <summary>
    /// Clears the Hold function and updates sensors
    /// </summary>
    public void ClearHold()
    {
        // DLL hold is cleared before stored sensor messages are processed, and function changes
        // are re-allowed only after both.
        DLL.AmcClearHold();
        ProcessStoredSensorMessages();
        NorleVel.Program.formCalibrator.AllowFunctionChange(E_PREVENT_FUNCTION_CHANGE.HoldOn, true);
    }


    #endregion

    /// <summary>
    /// Checks to see if there is any process on. Will be used when pressing function change button
    /// </summary>
    public bool CheckProcessActive()
    {
        bool bRetVal = false;
        // Uses GetCurrentFunctionWindowArray rather than FunctionWindowArray; only IO_SOURCE
        // windows count, and the loop stops at the first active process.
        NorleVel.DisplayWindow[] win = GetCurrentFunctionWindowArray();
        foreach (NorleVel.DisplayWindow window in win)
        {
            if ((window != null) && (window.Direction == E_IO_TYPE.IO_SOURCE))
            {
                NorleVel.FunctionViews.FunctionView fview = window.GetFunctionView();
                if (fview != null)
                {
                    if (fview.ProcessActive == true)
                    {
                        bRetVal = true;
                        break;
                    }
                }
            }
        }
        return bRetVal;
    }

    /// <summary>
    /// Tells the MessageBox which DisplayWindow was selected in preparation for an i/o function.
    /// </summary>
    /// <param name="iSelectedWindow">Selected DisplayWindow</param>
    private void SelectWindow(int iSelectedWindow)
    {
        // Only the index is stored; nothing else reacts to it here.
        SelectedWindow = iSelectedWindow;
    }
    }
}
