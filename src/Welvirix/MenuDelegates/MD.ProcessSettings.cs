/*
 * Backs the measure-options menus for the channel in Menus.CurrentContext. Getters read the
 * channel's FunctionSettings, cast to MeasureFunctionData, MeasurePressureFunctionData or
 * FunctionData, and build display strings. Setters open a keypad, text field, picker or
 * confirmation box, compare the result with the stored value, and pass only real changes to
 * Program.formCalibrator or DLL, indexed by the context's FunctionArea. Values are stored
 * unscaled: they are shown through ScalingCalculate and, for alarms, entries go back through
 * ScalingReverse. The rotating summary getters advance shared cycle counters, and the scaling
 * getters write ScaledNumberFormat into the context.
 */
using System;
using System.Collections.Generic;
using NorleVel;
using NorleVel.Controls;
using NorleVel.Main;
using NorleVel.Setup;
using Resco.Controls.OutlookControls;
using Welvirix.UI.Controls;
using Welvirix.UI.Forms;
using System.Windows.Forms;

namespace Welvirix.MenuDelegates
{
    public static partial class MD
    {
        /*#####################################################
         *
         *     Tare Menu
         *
         *#####################################################*/

        public static String GetTareValue()
        {
            // Stays empty when the current context has no function settings, so the menu shows a
            // blank value rather than failing.
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)Menus.CurrentContext.FunctionSettings;

                //Apply Scaling
                String sUnitsLabel = functionData.GetUnitsString();
                double dTareValue = functionData.GetTareValue();
                if (functionData.GetScalingState())
                {
                    // The tare is a shift, not an absolute point, so the scaled value at zero is
                    // subtracted to drop any fixed intercept. For a mapping of 2x + 5, a tare of 3
                    // shows as 11 - 5 = 6.
                    dTareValue = functionData.ScalingCalculate(dTareValue) - functionData.ScalingCalculate(0);
                    sUnitsLabel = functionData.GetScalingLabel();
                }

                // The number uses the context's NumberFormat, and the label switches to the
                // scaling label only when scaling is on.
                s = dTareValue.ToString(Menus.CurrentContext.NumberFormat);
                s += " " + sUnitsLabel;
            }
            return s;
        }

        public static void SetTareValue()
        {
            // There is no null check here, unlike GetTareValue, so the menu must only call this
            // while the settings are MeasureFunctionData.
            MeasureFunctionData fd = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

            // The limits are symmetric about zero and built from the magnitude of the positive
            // full scale. A PositiveFS of 20 gives a range of -20 to 20.
            double dMax = Math.Abs(Menus.CurrentContext.PositiveFS);
            double dMin = -(dMax);
            double dVal = fd.GetTareValue();
            if (fd.GetScalingState() == true)
            {
                //In the case of custom pressure units, could get multiple values 
                //after scaling conversion therefore needs to get the max and min
                dMax = fd.ScalingCalculate(dMax);
                dMin = fd.ScalingCalculate(dMin);
                // A mapping with a negative slope turns the bounds around. Under y = -x, 20 and
                // -20 become -20 and 20, so the swap restores dMax >= dMin before the keypad
                // receives them.
                if (dMax < dMin)
                {
                    double dSwap = dMax;
                    dMax = dMin;
                    dMin = dSwap;
                }

                // The starting value is the same intercept-free scaled tare that GetTareValue
                // displays, so the keypad opens on what the user sees.
                dVal = fd.ScalingCalculate(dVal) - fd.ScalingCalculate(0);
            }

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_TARE"), dVal, dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();

                // Confirming the unchanged number, or cancelling the keypad, sends nothing to the
                // calibrator.
                if (dNewVal != dVal)
                {
                    // The value is passed as returned by the keypad. FunctionArea is cast to int
                    // because it serves as the channel index.
                    Program.formCalibrator.SetTareValue((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        /// <summary>
        /// Turns the present reading into the tare, so after this the main reading shows about
        /// zero.
        /// </summary>
        public static void SetTareReadingValue()
        {
            string sCurrentReading = GetCurrentReading();
            // A reading whose text starts with ">>" or "<<" has no usable number, so the tare is
            // left unchanged.
            if (sCurrentReading.StartsWith(">>"))
            {
                return;
            }
            if (sCurrentReading.StartsWith("<<"))
            {
                return;
            }
            MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
            // The number comes straight from GetReading rather than from the formatted text above,
            // so it keeps full precision.
            double dNewVal = Program.formCalibrator.GetReading(Menus.CurrentContext.FunctionArea, E_DISPLAY_WINDOW_FIELD.DWF_MAIN);
            // The displayed reading already has the active tare taken off, so that tare is added
            // back. A reading of 2 with a tare of 3 stores a new tare of 5.
            if (functionData.GetTareState() == true)
            {
                double dTareValue = functionData.GetTareValue();
                if (functionData.GetScalingState())
                {
                    // This uses the same intercept-free scaling as GetTareValue, so both numbers
                    // sit in the same units before they are added.
                    dTareValue = functionData.ScalingCalculate(dTareValue) - functionData.ScalingCalculate(0);
                }
                dNewVal += dTareValue;
            }
            Program.formCalibrator.SetTareValue((int)Menus.CurrentContext.FunctionArea, dNewVal);
        }

        /// <summary>
        /// Builds the text of the main reading plus units, and it is also the source that
        /// SetTareReadingValue checks for the "&gt;&gt;" and "&lt;&lt;" markers.
        /// </summary>
        public static String GetCurrentReading()
        {
            MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
            // The numeric reading is formatted as GetReading returns it, and scaling only changes
            // which label follows it.
            double dReading = Program.formCalibrator.GetReading(Menus.CurrentContext.FunctionArea, E_DISPLAY_WINDOW_FIELD.DWF_MAIN);
            //Apply Scaling
            String sUnitsLabel = functionData.GetUnitsString();
            if (functionData.GetScalingState())
            {
                sUnitsLabel = functionData.GetScalingLabel();
            }

            string sReading = Program.formCalibrator.GetReadingString(Menus.CurrentContext.FunctionArea);
            // When the reading string carries a ">>" or "<<" marker, that string is shown instead
            // of a number, with the units still appended.
            if (sReading.StartsWith(">>") || sReading.StartsWith("<<"))
            {
                return sReading + " " + sUnitsLabel;
            }

            return dReading.ToString(Menus.CurrentContext.NumberFormat) + " " + sUnitsLabel;
        }

        //Measure Options -> Offset

        public static void SetOffsetState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
                // The calibrator is only called when the state actually changes, so a menu that
                // re-sends the current state does nothing.
                if (bNewState != functionData.GetOffsetState())
                {
                    Program.formCalibrator.SetOffsetState((int)Menus.CurrentContext.FunctionArea, bNewState);
                }
            }
        }

        public static bool GetOffsetState()
        {
            // Returns false when no function settings exist, so the toggle shows as off.
            bool bOffsetState = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                bOffsetState = ((MeasureFunctionData)Menus.CurrentContext.FunctionSettings).GetOffsetState();
            }
            return bOffsetState;
        }

        public static String GetPressureOffset()
        {
            String s = String.Empty;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

                // The stored offset is in base units and is converted with the channel's unit type
                // and units before display. Scaling is not applied here, unlike tare and alarms.
                double offsetVal = functionData.GetOffsetValue();
                // Starts as the stored value and is passed by ref so BaseToUserUnits can write the
                // converted value into it.
                double localOffsetVal = offsetVal;
                DLL.BaseToUserUnits((int)functionData.GetUnitsType(), functionData.GetUnits(), offsetVal, ref localOffsetVal);

                // Produces text of the form "<translated Offset> = <value> <units>".
                s = DInstrument.Translate("ID_OFFSET") + " = " + localOffsetVal.ToString(Menus.CurrentContext.NumberFormat);
                s += " " + functionData.GetUnitsString();
            }

            return s;
        }

        public static String GetPressureOfTheDay()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                double val = 0;
                // Reads the uncorrected raw value for this channel, which is the same quantity
                // SetPressureOfTheDay stores as the offset. The two screens therefore agree.
                DLL.AmcGetReading((int)Menus.CurrentContext.FunctionArea, (int)E_SENSOR_RAW_DATA.SRD_UNCORRECTED_VALUE, ref val);
                double dTempVal = val;

                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

                // The raw reading is converted from base units to the user's units, with the plain
                // units label and no scaling.
                DLL.BaseToUserUnits((int)functionData.GetUnitsType(), functionData.GetUnits(), val, ref dTempVal);
                s = dTempVal.ToString(Menus.CurrentContext.NumberFormat);
                s += " " + functionData.GetUnitsString();
            }

            return s;
        }

        /// <summary>
        /// Stores the new offset first and then removes the top navigation page, returning the user
        /// to the previous screen.
        /// </summary>
        public static void SetPressureOfTheDayAndBack()
        {
            SetPressureOfTheDay();
            Program.navigationRemoveFromTop(true);
        }

        /// <summary>
        /// Captures the current uncorrected reading as the channel's offset, in base units, with no
        /// confirmation and no change check.
        /// </summary>
        public static void SetPressureOfTheDay()
        {
            double val = 0;
            DLL.AmcGetReading((int)Menus.CurrentContext.FunctionArea, (int)E_SENSOR_RAW_DATA.SRD_UNCORRECTED_VALUE, ref val);
            Program.formCalibrator.SetOffsetValue((int)Menus.CurrentContext.FunctionArea, val);
        }

        //Measure Options -> Alarms

        public static void SetAlarmState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
                // As with offset, the alarm state is only written when it differs from the stored
                // one.
                if (bNewState != functionData.GetAlarmState())
                {
                    Program.formCalibrator.SetAlarmState((int)Menus.CurrentContext.FunctionArea, bNewState);
                }
            }
        }

        public static bool GetAlarmState()
        {
            // Defaults to off when the context has no function settings.
            bool bAlarmState = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                bAlarmState = ((MeasureFunctionData)Menus.CurrentContext.FunctionSettings).GetAlarmState();
            }
            return bAlarmState;
        }

        /// <summary>
        /// Opens the keypad for the high alarm in scaled units, then converts the entry back to
        /// stored units before checking and saving it.
        /// </summary>
        public static void SetAlarmHigh()
        {
            MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

            // Unlike tare, the limits come from both full-scale ends, so an asymmetric range such
            // as -1 to 20 is kept.
            double dMax = Menus.CurrentContext.PositiveFS;
            double dMin = Menus.CurrentContext.NegativeFS;
            double dVal = functionData.GetAlarmHi();
            if (functionData.GetScalingState() == true)
            {
                dMax = functionData.ScalingCalculate(dMax);
                dMin = functionData.ScalingCalculate(dMin);
                // The whole value is scaled here, intercept included, because an alarm is an
                // absolute level rather than a shift.
                dVal = functionData.ScalingCalculate(dVal);
            }

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_HIGH_ALARM"), dVal, dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (functionData.GetScalingState() == true)
                {
                    // ScalingReverse brings the entry back to stored units so it can be compared
                    // with the stored low alarm.
                    dNewVal = functionData.ScalingReverse(dNewVal);
                }
                // The high alarm must be strictly above the low alarm. With a low alarm of 5, an
                // entry of 5 is rejected with an error box and nothing is saved.
                if (dNewVal <= functionData.GetAlarmLo())
                {
                    GMessageBox.ShowDialog("ID_ERROR", "ID_INVALID_VALUE", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                    return;
                }
                if (dNewVal != functionData.GetAlarmHi())
                {
                    Program.formCalibrator.SetAlarmHigh((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        /// <summary>
        /// Returns a rotating summary for a display that is refreshed by repeated calls.
        /// </summary>
        public static String GetAlarmSettings()
        {
            String s = String.Empty;
            // The counter steps through 0 to 19. Calls landing on 0-8 show the high alarm and
            // 10-18 show the low alarm. Values 9 and 19 fall between the branches and return an
            // empty string, which briefly blanks the line between the two.
            iAlarmCycle = (iAlarmCycle + 1) % 20;
            if (iAlarmCycle >= 0 && iAlarmCycle < 9)
            {
                s = DInstrument.Translate("ID_HIGH") + ": " + GetAlarmHigh();
            }
            else if (iAlarmCycle > 9 && iAlarmCycle < 19)
            {
                s = DInstrument.Translate("ID_LOW") + ": " + GetAlarmLow();
            }
            return s;
        }

        

        /// <summary>
        /// A fixed version of the rotating summary that shows only the high alarm and leaves
        /// iAlarmCycle untouched.
        /// </summary>
        public static String GetHighAlarmSettings()
        {
            return DInstrument.Translate("ID_HIGH") + ": " + GetAlarmHigh();
        }

        public static String GetAlarmHigh()
        {
            String s = String.Empty;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

                //Apply Scaling
                String sUnitsLabel = functionData.GetUnitsString();
                double dAlarmHighValue = functionData.GetAlarmHi();
                if (functionData.GetScalingState())
                {
                    // Uses the full scaling and the scaling label, matching the value that
                    // SetAlarmHigh puts in the keypad.
                    dAlarmHighValue = functionData.ScalingCalculate(dAlarmHighValue);
                    sUnitsLabel = functionData.GetScalingLabel();
                }

                s = dAlarmHighValue.ToString(Menus.CurrentContext.NumberFormat);
                s += " " + sUnitsLabel;
            }
            return s;
        }

        

        /// <summary>
        /// Mirrors SetAlarmHigh. It uses the same full-scale limits and scaling round trip, but the
        /// check runs against the stored high alarm.
        /// </summary>
        public static void SetAlarmLow()
        {
            MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

            double dMax = Menus.CurrentContext.PositiveFS;
            double dMin = Menus.CurrentContext.NegativeFS;
            double dVal = functionData.GetAlarmLo();
            if (functionData.GetScalingState() == true)
            {
                dMax = functionData.ScalingCalculate(dMax);
                dMin = functionData.ScalingCalculate(dMin);
                dVal = functionData.ScalingCalculate(dVal);
            }

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_LOW_ALARM"), dVal, dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();

                if (functionData.GetScalingState() == true)
                {
                    dNewVal = functionData.ScalingReverse(dNewVal);
                }

                // The low alarm must be strictly below the high alarm. With a high alarm of 20,
                // entries of 20 or more are refused.
                if (dNewVal >= functionData.GetAlarmHi())
                {
                    GMessageBox.ShowDialog("ID_ERROR", "ID_INVALID_VALUE", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                    return;
                }
                if (dNewVal != functionData.GetAlarmLo())
                {
                    Program.formCalibrator.SetAlarmLow((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        

        public static String GetAlarmLow()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

                //Apply Scaling
                String sUnitsLabel = functionData.GetUnitsString();
                double dAlarmLowValue = functionData.GetAlarmLo();
                if (functionData.GetScalingState())
                {
                    // Same scaling as the high alarm, so both ends of the alarm band are shown in
                    // the same units.
                    dAlarmLowValue = functionData.ScalingCalculate(dAlarmLowValue);
                    sUnitsLabel = functionData.GetScalingLabel();
                }

                s = dAlarmLowValue.ToString(Menus.CurrentContext.NumberFormat);
                s += " " + sUnitsLabel;
            }
            return s;
        }


        //Measure Options -> Filter

        public static void SetFilterState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
                // The filter state is only written on a change.
                if (bNewState != functionData.GetFilterState())
                {
                    Program.formCalibrator.SetFilterState((int)Menus.CurrentContext.FunctionArea, bNewState);
                }
            }
        }

        public static bool GetFilterState()
        {
            bool bFilterState = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                bFilterState = ((MeasureFunctionData)Menus.CurrentContext.FunctionSettings).GetFilterState();
            }
            return bFilterState;
        }

        /// <summary>
        /// Rotates between time constant and filter band using the same 20-step cycle as
        /// GetAlarmSettings, with blank strings at counts 9 and 19.
        /// </summary>
        public static String GetFilterSettings()
        {
            String s = String.Empty;
            // iFilterCycle is separate from the alarm and scaling counters, so each rotating line
            // keeps its own phase.
            iFilterCycle = (iFilterCycle + 1) % 20;
            if (iFilterCycle >= 0 && iFilterCycle < 9)
            {
                s = DInstrument.Translate("ID_TIME_CONSTANT") + ": " + GetFilterTimeConst();
            }
            else if (iFilterCycle > 9 && iFilterCycle < 19)
            {
                s = DInstrument.Translate("ID_FILTER_BAND") + ": " + GetFilterBand();
            }
            return s;
        }

        /// <summary>
        /// The time constant is entered unscaled within 0 to 10, and only a different value is
        /// sent.
        /// </summary>
        public static void SetFilterTimeConst()
        {
            MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
            double dVal = functionData.GetFilterTimeConstant();

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_TIME_CONSTANT"), dVal, 10, 0) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (dNewVal != dVal)
                {
                    Program.formCalibrator.SetFilterTimeConstant((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

       
        public static String GetFilterTimeConst()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

                // Shown with one decimal place and a seconds suffix, so 2 appears as "2.0 s".
                s = functionData.GetFilterTimeConstant().ToString("0.0");
                s += " s";
            }
            return s;
        }

        /// <summary>
        /// The filter band is entered within 0 to 100 and shown as a percentage by GetFilterBand.
        /// </summary>
        public static void SetFilterBand()
        {
            MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
            double dVal = functionData.GetFilterBand();

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_FILTER_BAND"), dVal, 100, 0) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (dNewVal != dVal)
                {
                    Program.formCalibrator.SetFilterBand((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        public static String GetFilterBand()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);

                // Uses no decimals, so a band of 12.6 appears as "13 %".
                s = functionData.GetFilterBand().ToString("0");
                s += " %";
            }
            return s;
        }

        //Measure Options -> Flow

        public static void SetFlowState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                MeasureFunctionData functionData = (MeasureFunctionData)(Menus.CurrentContext.FunctionSettings);
                // Flow is a plain toggle, written only when the requested state differs from the
                // stored one.
                if (bNewState != functionData.GetFlowState())
                {
                    Program.formCalibrator.SetFlowState((int)Menus.CurrentContext.FunctionArea, bNewState);
                }
            }
        }

        public static bool GetFlowState()
        {
            bool bFlowState = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                bFlowState = ((MeasureFunctionData)Menus.CurrentContext.FunctionSettings).GetFlowState();
            }
            return bFlowState;
        }

        //Measure Options -> Scaling

        public static void SetScalingState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                // The cast is to the more general FunctionData, so scaling can be toggled for any
                // function type, not only measure functions.
                FunctionData functionData = (FunctionData)(Menus.CurrentContext.FunctionSettings);
                if (bNewState != functionData.GetScalingState())
                {
                    Program.formCalibrator.SetScalingState((int)Menus.CurrentContext.FunctionArea, bNewState);
                }
            }
        }

        public static bool GetScalingState()
        {
            bool bScalingState = false;
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                bScalingState = ((FunctionData)Menus.CurrentContext.FunctionSettings).GetScalingState();
            }
            return bScalingState;
        }

        /// <summary>
        /// Alternates between the two calibration points with its own counter, on the same 20-step
        /// pattern as the alarm and filter summaries.
        /// </summary>
        public static String GetScalingSettings()
        {
            String s = String.Empty;
            iScalingCycle = (iScalingCycle + 1) % 20;
            if (iScalingCycle >= 0 && iScalingCycle < 9)
            {
                s = GetScalingPoint1();
            }
            else if (iScalingCycle > 9 && iScalingCycle < 19)
            {
                s = GetScalingPoint2();
            }
            return s;
        }

        /// <summary>
        /// X points are entered in unscaled sensor units and kept within the channel's full-scale
        /// range.
        /// </summary>
        public static void SetScalingX1()
        {
            double dMax = Menus.CurrentContext.PositiveFS;
            double dMin = Menus.CurrentContext.NegativeFS;
            FunctionData functionData = (FunctionData)(Menus.CurrentContext.FunctionSettings);

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_SCALING_X1"), functionData.GetScalingX1(), dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (dNewVal != functionData.GetScalingX1())
                {
                    Program.formCalibrator.SetScalingX1((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        /// <summary>
        /// Same as SetScalingX1, applied to the second input point.
        /// </summary>
        public static void SetScalingX2()
        {
            double dMax = Menus.CurrentContext.PositiveFS;
            double dMin = Menus.CurrentContext.NegativeFS;
            FunctionData functionData = (FunctionData)(Menus.CurrentContext.FunctionSettings);

            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_SCALING_X2"), functionData.GetScalingX2(), dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (dNewVal != functionData.GetScalingX2())
                {
                    Program.formCalibrator.SetScalingX2((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        /// <summary>
        /// Y points are the scaled outputs, so they are limited by fixed bounds of ±9.999999e+06
        /// rather than the sensor's full scale. The entry is saved as typed, with no reverse
        /// scaling.
        /// </summary>
        public static void SetScalingY1()
        {
            double dMax = 9.999999e+06;
            double dMin = -9.999999e+06;

            // FunctionSettings is used without a cast, so GetScalingY1 is available on its
            // declared type.
            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_SCALING_Y1"), Menus.CurrentContext.FunctionSettings.GetScalingY1(), dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (dNewVal != Menus.CurrentContext.FunctionSettings.GetScalingY1())
                {
                    Program.formCalibrator.SetScalingY1((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        /// <summary>
        /// Same as SetScalingY1, applied to the second output point.
        /// </summary>
        public static void SetScalingY2()
        {
            double dMax = 9.999999e+06;
            double dMin = -9.999999e+06;
            if (Program.NumericKeypadNew.ShowForDoubleWithLimit(DInstrument.Translate("ID_SCALING_Y2"), Menus.CurrentContext.FunctionSettings.GetScalingY2(), dMax, dMin) == DialogResult.OK)
            {
                double dNewVal = Program.NumericKeypadNew.GetResultDouble();
                if (dNewVal != Menus.CurrentContext.FunctionSettings.GetScalingY2())
                {
                    Program.formCalibrator.SetScalingY2((int)Menus.CurrentContext.FunctionArea, dNewVal);
                }
            }
        }

        public static String GetScalingX1()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                s = Menus.CurrentContext.FunctionSettings.GetScalingX1().ToString(Menus.CurrentContext.NumberFormat);
                //Will always be using the units label
                s += " " + Menus.CurrentContext.FunctionSettings.GetUnitsString();
            }
            return s;
        }

        public static String GetScalingX2()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                s = Menus.CurrentContext.FunctionSettings.GetScalingX2().ToString(Menus.CurrentContext.NumberFormat);
                //Will always be using the untis label 
                s += " " + Menus.CurrentContext.FunctionSettings.GetUnitsString();
            }
            return s;
        }

        /// <summary>
        /// Picks decimal places so that the larger of the two magnitudes is shown with about seven
        /// digits in total. Integer digits are counted and taken from seven, and the result is kept
        /// between 0 and 6.
        /// </summary>
        public static String GetScaledNumberFormat(double dValue1, double dValue2)
        {
            double dVal = Math.Abs(dValue1);
            double dTempVal = Math.Abs(dValue2);
            if (dVal < dTempVal)
            {
                dVal = dTempVal;
            }

            int iCount = 0;
            // Each pass divides by ten. The loop stops once the value drops below 1, or after
            // seven passes.
            for (iCount = 0; iCount < 7; iCount++)
            {
                dVal *= 0.1;
                if (dVal < 1)
                {
                    break;
                }
            }
            // After the increment, iCount is the number of integer digits. For 123, the loop
            // breaks at iCount 2, which becomes 3 and gives 7 - 3 = 4 places. For 0.5, it breaks
            // at 0, giving 1 digit and 6 places.
            iCount++;

            int iDecPlaces = 0;

            // A value that never drops below 1 leaves iCount at 8, so 7 - 8 is negative and no
            // decimals are used.
            if (7 - iCount < 0)
            {
                iDecPlaces = 0;
            }
            else
            {
                // Because iCount is at least 1 at this point, this branch cannot produce more than
                // 6 places. The else branch covers every reachable case from 0 to 6.
                if (7 - iCount >= 7)
                {
                    iDecPlaces = 6;
                }
                else
                {
                    iDecPlaces = 7 - iCount;
                }
            }
            return ChannelWindow.DecimalPlacesToFormatString(iDecPlaces);
        }

        public static String GetScalingY1()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                // ScaledNumberFormat is written into the shared context as a side effect. Both Y
                // getters derive it from Y1 and Y2 together, so the two points share one
                // precision.
                Menus.CurrentContext.ScaledNumberFormat = GetScaledNumberFormat(Menus.CurrentContext.FunctionSettings.GetScalingY1(), Menus.CurrentContext.FunctionSettings.GetScalingY2());
                s = Menus.CurrentContext.FunctionSettings.GetScalingY1().ToString(Menus.CurrentContext.ScaledNumberFormat);
                s += " " + Menus.CurrentContext.FunctionSettings.GetScalingLabel();
            }
            return s;
        }

        public static String GetScalingY2()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                Menus.CurrentContext.ScaledNumberFormat = GetScaledNumberFormat(Menus.CurrentContext.FunctionSettings.GetScalingY1(), Menus.CurrentContext.FunctionSettings.GetScalingY2());
                s = Menus.CurrentContext.FunctionSettings.GetScalingY2().ToString(Menus.CurrentContext.ScaledNumberFormat);
                s += " " + Menus.CurrentContext.FunctionSettings.GetScalingLabel();
            }
            return s;
        }

        /// <summary>
        /// Builds the first calibration pair as "&lt;X1&gt; &lt;units&gt; = &lt;Y1&gt; &lt;scaling
        /// label&gt;", formatting the X side and the Y side separately.
        /// </summary>
        public static String GetScalingPoint1()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                s = Menus.CurrentContext.FunctionSettings.GetScalingX1().ToString(Menus.CurrentContext.NumberFormat);
                s += " " + Menus.CurrentContext.FunctionSettings.GetUnitsString() + " = ";
                // Recomputes the shared scaled format from both Y values before use, so the text
                // does not depend on another getter having run first.
                Menus.CurrentContext.ScaledNumberFormat = GetScaledNumberFormat(Menus.CurrentContext.FunctionSettings.GetScalingY1(), Menus.CurrentContext.FunctionSettings.GetScalingY2());
                s += Menus.CurrentContext.FunctionSettings.GetScalingY1().ToString(Menus.CurrentContext.ScaledNumberFormat);
                s += " " + Menus.CurrentContext.FunctionSettings.GetScalingLabel();
            }
            return s;
        }

        /// <summary>
        /// Same layout as GetScalingPoint1, for the second calibration pair.
        /// </summary>
        public static String GetScalingPoint2()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                s = Menus.CurrentContext.FunctionSettings.GetScalingX2().ToString(Menus.CurrentContext.NumberFormat);
                s += " " + Menus.CurrentContext.FunctionSettings.GetUnitsString() + " = ";
                Menus.CurrentContext.ScaledNumberFormat = GetScaledNumberFormat(Menus.CurrentContext.FunctionSettings.GetScalingY1(), Menus.CurrentContext.FunctionSettings.GetScalingY2());
                s += Menus.CurrentContext.FunctionSettings.GetScalingY2().ToString(Menus.CurrentContext.ScaledNumberFormat);
                s += " " + Menus.CurrentContext.FunctionSettings.GetScalingLabel();
            }
            return s;
        }

        /// <summary>
        /// Edits the scaling label in a text field and sends it only if the user confirms and the
        /// text actually changed.
        /// </summary>
        public static void SetScalingLabel()
        {
            String NewLabel = Menus.CurrentContext.FunctionSettings.GetScalingLabel();
            if (GFormCalibrator.SetTextField(DInstrument.Translate("ID_EDIT_LABEL"), ref NewLabel, 10, false) == true)
            {
                if (NewLabel != Menus.CurrentContext.FunctionSettings.GetScalingLabel())
                {
                    Program.formCalibrator.SetScalingLabel((int)Menus.CurrentContext.FunctionArea, NewLabel);
                }
            }
        }

        /// <summary>
        /// Returns false when the proposed label matches any built-in units name, ignoring case.
        /// </summary>
        private static bool CheckValidLabel(String NewLabel)
        {
            List<string> Labels = new List<string>();
            // Covers unit types 0 to 4. A type with no string array falls back to its single
            // English units string.
            for (int i = 0; i < 5; i++)
            {
                string[] s = FunctionData.GetUnitsStringArray((E_UNITS_TYPE)i);
            if (null != s)
                {
                    Labels.AddRange(s);
                }
                else
                {
                    Labels.Add(FunctionData.GetUnitsString((int)E_LANGUAGE.LANGUAGE_ENGLISH, (E_UNITS_TYPE)i));
                }
            }
            foreach (string l in Labels)
            {
                // String.Compare with ignoreCase true, so "BAR" and "bar" count as the same name.
                if (0 == String.Compare(l,NewLabel, true))
                {
                    return false;
                }
            }
            return true;
        }

        public static String GetScalingLabel()
        {
            String s = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                s = Menus.CurrentContext.FunctionSettings.GetScalingLabel();
            }
            return s;
        }

        //Meaure Options -> Relief Valve

        public static String[] GetReliefValveTypeArray()
        {
            String[] s = new String[] { DInstrument.Translate("ID_RISING"), DInstrument.Translate("ID_FALLING") };
            return s;
        }

        /// <summary>
        /// Anything other than the translated Falling text maps to Rising, including empty or
        /// unknown strings.
        /// </summary>
        static E_RELIEF_VALVE_TYPE RVTypeStringToEnum(String sType)
        {
            E_RELIEF_VALVE_TYPE eType = E_RELIEF_VALVE_TYPE.Rising;
            if (sType == DInstrument.Translate("ID_FALLING"))
            {
                eType = E_RELIEF_VALVE_TYPE.Falling;
            }

            return eType;
        }

        public static String GetReliefValveType()
        {
            int iType = (int)((MeasureFunctionData)Menus.CurrentContext.FunctionSettings).GetReliefValveTestType();
            // The type's display string comes from FunctionData, while SetReliefValveType reads
            // the old type back from that string. A falling test is only recognised if this text
            // equals Translate("ID_FALLING").
            return FunctionData.GetReliefValveTestTypeString(iType);
        }

        public static void ChooseReliefValveType()
        {
            String val = GetReliefValveType();
            String[] items = GetReliefValveTypeArray();

            // Opens a picker on the top navigation page, preselected with the current type. The
            // choice is then passed to SetReliefValveType through the delegate.
            Program.navigationGetTop().getVal("", val, items, new SetStringDelegate(SetReliefValveType));
        }

        public static void SetReliefValveType(String SelectedString)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                E_RELIEF_VALVE_TYPE NewType = RVTypeStringToEnum(SelectedString);
                // The stored type is recovered from its display string, so both old and new go
                // through the same mapping before they are compared.
                E_RELIEF_VALVE_TYPE OldType = RVTypeStringToEnum(GetReliefValveType());

                if (OldType != NewType)
                {
                    Program.formCalibrator.SetReliefValveType((int)Menus.CurrentContext.FunctionArea, NewType);
                }
            }
            // This runs even when nothing changed or no settings exist, returning the picker to
            // its first page.
            Program.navigationGetTop().showFirstPage();
        }

       //Meaure Options -> Leak

        public static void SetLeakWaitTime()
        {
            // Leak times are held as total seconds on MeasurePressureFunctionData and edited as
            // hh:mm:ss text.
            MeasurePressureFunctionData functionData = (MeasurePressureFunctionData)(Menus.CurrentContext.FunctionSettings);
            UInt32 time = (UInt32)functionData.GetLeakTestWaitTime();

            String field = DInstrument.Translate("ID_WAIT_TIME");
            String s = string.Empty;

            General.SYSTEMTIME st = General.ConvertULToTime(time);

            UInt16 hour = 0;
            UInt16 minute = 0;
            UInt16 second = 0;

            // Shows the current time as two-digit fields, for example 01:02:03.
            s = String.Format("{0:d2}:{1:d2}:{2:d2}", st.wHour, st.wMinute, st.wSecond);
            // The text is only parsed when the field was confirmed and DoTimeCheck accepts it.
            // Otherwise the stored time stays as it was.
            if (GFormCalibrator.SetTextField(field, ref s, 8, false) == true && true == DoTimeCheck(s, false))
            {
                GetResultTime(s, ref hour, ref minute, ref second);
                // The parts are folded back into seconds, so 01:02:03 becomes (1 * 60 + 2) * 60 +
                // 3 = 3723.
                int i = (hour * 60 + minute) * 60 + second;
                if (i != time)
                {
                    Program.formCalibrator.LeakTestWaitTime((int)Menus.CurrentContext.FunctionArea, i);
                }
            }

        }

        public static String GetLeakWaitTime()
        {
            MeasurePressureFunctionData functionData = (MeasurePressureFunctionData)(Menus.CurrentContext.FunctionSettings);
            General.SYSTEMTIME st = General.ConvertULToTime((UInt64)functionData.GetLeakTestWaitTime());

            // Each part is padded to two digits, matching the format used in the editor.
            return st.wHour.ToString("00") + ":" + st.wMinute.ToString("00") + ":" + st.wSecond.ToString("00");
        }

       

        /// <summary>
        /// Same flow as SetLeakWaitTime, applied to the leak test duration.
        /// </summary>
        public static void SetLeakTestTime()
        {
            MeasurePressureFunctionData functionData = (MeasurePressureFunctionData)(Menus.CurrentContext.FunctionSettings);
            UInt32 time = (UInt32)functionData.GetLeakTestTestTime();

            String field = DInstrument.Translate("ID_TEST_TIME");
            String s = string.Empty;

            General.SYSTEMTIME st = General.ConvertULToTime(time);

            UInt16 hour = 0;
            UInt16 minute = 0;
            UInt16 second = 0;

            s = String.Format("{0:d2}:{1:d2}:{2:d2}", st.wHour, st.wMinute, st.wSecond);
            if (GFormCalibrator.SetTextField(field, ref s, 8, false) == true && true == DoTimeCheck(s, false))
            {
                GetResultTime(s, ref hour, ref minute, ref second);
                // The same seconds conversion as for the wait time, and again the value is only
                // sent when it changed.
                int i = (hour * 60 + minute) * 60 + second;
                if (i != time)
                {
                    Program.formCalibrator.LeakTestTestTime((int)Menus.CurrentContext.FunctionArea, i);
                }
            }
        }

        public static String GetLeakTestTime()
        {
            MeasurePressureFunctionData functionData = (MeasurePressureFunctionData)(Menus.CurrentContext.FunctionSettings);
            General.SYSTEMTIME st = General.ConvertULToTime((UInt64)functionData.GetLeakTestTestTime());

            return st.wHour.ToString("00") + ":" + st.wMinute.ToString("00") + ":" + st.wSecond.ToString("00");
        }

        //Measure Options -> Zero
        public static void SetZero()
        {
            // Zeroing needs a Yes in the confirmation box. Any other answer leaves the sensor
            // alone.
            if (GMessageBox.ShowDialog("ID_ZERO", "ID_ARE_YOU_SURE_ZERO_SENSOR_READING", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                DLL.AmcZeroReading((int)Menus.CurrentContext.FunctionArea);
            }
        }

        //Output setup -> Resolution
        public static String[] GetDisplayResolutionArray()
        {
            return DisplayResolutionStringArray;
        }

        /// <summary>
        /// Maps a resolution string to decimal places by position, with entry i giving i + 4
        /// places. A string not found in the array gives 0.
        /// </summary>
        static int DisplayResolutionStringToEnum(String sDisplayResolution)
        {
            int iDecimalPlaces = 0;
            for (int i = 0; i < DisplayResolutionStringArray.Length; ++i)
            {
                if (DisplayResolutionStringArray[i] == sDisplayResolution)
                {
                    iDecimalPlaces = i + 4;
                    break;
                }
            }
            return iDecimalPlaces;
        }
        /// <summary>
        /// No null check is made on the settings here. The picker in ChooseDisplayResolution is the
        /// intended caller.
        /// </summary>
        public static void SetDisplayResolution(String SelectedString)
        {
            int NewRes = DisplayResolutionStringToEnum(SelectedString);
            if (NewRes != ((MeasurePressureFunctionData)(Menus.CurrentContext.FunctionSettings)).GetDisplayResolution())
            {
                Program.formCalibrator.SetDisplayResolution((int)Menus.CurrentContext.FunctionArea, NewRes);
            }
        }

        public static String GetDisplayResolution()
        {
            String sDisplayResolution = "";
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                int decimalPlaces = ((MeasurePressureFunctionData)(Menus.CurrentContext.FunctionSettings)).GetDisplayResolution();
                // A stored resolution outside 4 to 7 is shown as 7 places, which keeps the array
                // index within 0 to 3.
                if (decimalPlaces < 4 || decimalPlaces > 7)
                {
                    decimalPlaces = 7;
                }
                // For example, 5 places gives index 1 in DisplayResolutionStringArray.
                int decimalPlacesIndex = decimalPlaces - 4;
                sDisplayResolution = DisplayResolutionStringArray[decimalPlacesIndex];
            }
            return sDisplayResolution;
        }
        public static void ChooseDisplayResolution()
        {
            string sSelectedString = GetDisplayResolution();
            string[] stringArray = GetDisplayResolutionArray();
            // The current resolution is preselected, and SetDisplayResolution receives the chosen
            // string.
            Program.navigationGetTop().getVal("", sSelectedString, stringArray, new SetStringDelegate(SetDisplayResolution));
        }

        //Sensor break detection
        public static void SetBurnoutDetectionState(bool bNewState)
        {
            if (Menus.CurrentContext.FunctionSettings != null)
            {
                int iChannelNumber = (int)Menus.CurrentContext.FunctionArea;
                // The DLL reports break detection as an int, where any non-zero value means
                // enabled.
                bool bFormerValue = (DLL.AmcGetSensorBreakDetection(iChannelNumber) == 0) ? false : true;
                if (bNewState != bFormerValue)
                {
                    // The flag is written back as 1 or 0, and only when it differs from the
                    // current hardware state.
                    DLL.AmcSetSensorBreakDetection(iChannelNumber, bNewState ? 1 : 0);
                }
            }
        }
        public static bool GetBurnoutDetectionState()
        {
            // This reads the DLL directly without checking for function settings, so it reflects
            // the channel's current hardware setting.
            int iChannelNumber = (int)Menus.CurrentContext.FunctionArea;
            bool bState = (DLL.AmcGetSensorBreakDetection(iChannelNumber) == 0) ? false : true;
            return bState;
        }
    }
}
