/*
 * Builds the calibrator form's channel windows. SetupFunctionArrays fills one lookup table of
 * function views per card, indexed by function type, and CreateWindows binds those tables to seven
 * DisplayWindow slots, indexed by card. WelvirixInitialise and ApplySettings read each card's
 * stored function and direction, pass them to the native layer and count the windows whose
 * function is not null. They hand that count to CreateViews, which destroys every view, builds one
 * full-size window, or shares the height among several windows. SetupFunctionArrays must run
 * before CreateWindows, because the windows keep references to the arrays, and SetFunction and
 * SetUtility change one card at a time.
 */
using System;
using System.Windows.Forms;


using NorleVel.Setup;
using NorleVel;

using NorleVel.Controls;

using Welvirix.UI.Controls;
using Resco.UIElements;

using FunctionViews = NorleVel.FunctionViews;

namespace Welvirix.UI.Forms
{
    public partial class GFormCalibrator : GFormMessages
    {
        /********************************************************************************
        INITIALISATION
        ********************************************************************************/
        private void SetupFunctionArrays()
        {
            // Every view built below gets this same panel as its parent, so all channel windows
            // are drawn into ChannelWindowPanel.
            UIPanel p = ChannelWindowPanel;

            // MAIN MEASURE FUNCTION ARRAY
            int s = (int)E_FUNCTION_TYPE.FUNCTION_INVALID;
            // FUNCTION_INVALID is used as the length, so each enum value below it indexes its own
            // slot, and callers can cast a function type straight to an index.
            MainFunctionMeasureViewArray = new FunctionViews.FunctionView[s];
            // Reference arrays already start as null in C#, so after this loop every slot is null.
            // Only the slots assigned below hold views, and ValidateSettings treats a null slot as
            // a function this card does not offer.
            for (int i = 0; i < s; i++)
            {
                MainFunctionMeasureViewArray[i] = null;
            }
            // Every card table gets a NullFunctionView at FUNCTION_NULL, so a window whose stored
            // function is null still resolves to a view instead of a null slot.
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MA] = new FunctionViews.MeasureMAFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MA_24V] = new FunctionViews.MeasureMA24VFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MV] = new FunctionViews.MeasureMVFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MV_10V] = new FunctionViews.MeasureMV10VFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MV_24V] = new FunctionViews.MeasureMV24VFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_VOLTS] = new FunctionViews.MeasureVoltsFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_VOLTS_10V] = new FunctionViews.MeasureVolts10VFunctionView(this, p);
            MainFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_VOLTS_24V] = new FunctionViews.MeasureVolts24VFunctionView(this, p);

            // MAIN SOURCE FUNCTION ARRAY
            s = (int)E_FUNCTION_TYPE.FUNCTION_INVALID;
            // The source table is built the same way: s is reset to the same length, and each slot
            // starts null before the main card's source views are assigned.
            MainFunctionSourceViewArray = new FunctionViews.FunctionView[s];
            for (int i = 0; i < s; i++)
            {
                MainFunctionSourceViewArray[i] = null;
            }
            MainFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
            MainFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MA] = new FunctionViews.SourceMAFunctionView(this, p);
            MainFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_MA_24V] = new FunctionViews.SourceMA24VFunctionView(this, p);
            // One MeasureObservedFunctionView class serves the OBSERVED1 to OBSERVED4 slots across
            // several tables. Each instance is told its own function type through the first
            // constructor argument.
            MainFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_OBSERVED1] = new FunctionViews.MeasureObservedFunctionView(E_FUNCTION_TYPE.FUNCTION_OBSERVED1, this, p);

            // DUAL MEASURE FUNCTION ARRAY
            s = (int)E_FUNCTION_TYPE.FUNCTION_INVALID;
            // The dual card's measure table holds only the null view, so ValidateSettings rejects
            // every measure function on this card except FUNCTION_NULL.
            DualFunctionMeasureViewArray = new FunctionViews.FunctionView[s];
            for (int i = 0; i < s; i++)
            {
                DualFunctionMeasureViewArray[i] = null;
            }
            DualFunctionMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);

            // DUAL SOURCE FUNCTION ARRAY
            DualFunctionSourceViewArray = new FunctionViews.FunctionView[s];
            // s still holds the FUNCTION_INVALID length set above and is reused for each table
            // that follows.
            for (int i = 0; i < s; i++)
            {
                DualFunctionSourceViewArray[i] = null;
            }
            DualFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
            DualFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_V] = new FunctionViews.SourceDFVoltsFunctionView(this, p);
            DualFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_V24] = new FunctionViews.SourceDFVolts24FunctionView(this, p);
            DualFunctionSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_OBSERVED2] = new FunctionViews.MeasureObservedFunctionView(E_FUNCTION_TYPE.FUNCTION_OBSERVED2, this, p);

            // EXTERNAL MEASURE FUNCTION ARRAY
            ExternalMeasureViewArray = new FunctionViews.FunctionView[s];
            for (int i = 0; i < s; i++)
            {
                ExternalMeasureViewArray[i] = null;
            }
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
            // The pressure view and the differential views take their function type as an
            // argument. This lets one MeasureDiffPressureFunctionView class stand in for all eight
            // P1, IDOS and TERPS pairings, including the SUM variants.
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_P1] = new FunctionViews.MeasurePressureFunctionView(E_FUNCTION_TYPE.FUNCTION_P1, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_IDOS] = new FunctionViews.MeasureIDOSFunctionView(this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_TERPS] = new FunctionViews.MeasureTERPSFunctionView(this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_P1IDOS] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_P1IDOS, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_IDOSP1] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_IDOSP1, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_P1TERPS] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_P1TERPS, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_TERPSP1] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_TERPSP1, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS, this, p);
            ExternalMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1] = new FunctionViews.MeasureDiffPressureFunctionView(E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1, this, p);

            // EXTERNAL SOURCE FUNCTION ARRAY
            ExternalSourceViewArray = new FunctionViews.FunctionView[s];
            for (int i = 0; i < s; i++)
            {
                ExternalSourceViewArray[i] = null;
            }
            ExternalSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
            ExternalSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_OBSERVED3] =
                                new FunctionViews.MeasureObservedFunctionView(E_FUNCTION_TYPE.FUNCTION_OBSERVED3, this, p);
            ExternalSourceViewArray[(int)E_FUNCTION_TYPE.FUNCTION_OBSERVED4] =
                                new FunctionViews.MeasureObservedFunctionView(E_FUNCTION_TYPE.FUNCTION_OBSERVED4, this, p);

            // The generic card's measure table offers only the null view and the documenting view.
            GenericMeasureViewArray = new FunctionViews.FunctionView[s];
            for (int i = 0; i < s; i++)
            {
                GenericMeasureViewArray[i] = null;
            }
            GenericMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
            GenericMeasureViewArray[(int)E_FUNCTION_TYPE.FUNCTION_DOC] =
                                new FunctionViews.DocumentingFunctionView(this, p);

            // This table is referenced by several windows in CreateWindows: the generic source
            // side and both sides of the two unused cards. Those slots share the very same
            // NullFunctionView instance.
            NullFunctionViewArray = new FunctionViews.FunctionView[s];
            for (int i = 0; i < s; i++)
            {
                NullFunctionViewArray[i] = null;
            }
            NullFunctionViewArray[(int)E_FUNCTION_TYPE.FUNCTION_NULL] = new FunctionViews.NullFunctionView(this, p);
        }

        /// <summary>
        /// Returns true only when the card named by the settings has a view for the requested
        /// function and direction, and that view allows the requested utility. A utility outside
        /// the four cases in the switch leaves the result true once a view is found.
        /// </summary>
        public bool ValidateSettings(ref ChannelSettingsData ChannelSettings)
        {
            bool ok = true;

            try
            {
                FunctionViews.FunctionView[] views = null;

                // The function area is used directly as the index into FunctionWindowArray. An
                // area beyond its length throws, the catch below turns that into false.
                int i = (int)ChannelSettings.GetFunctionArea();

                // Any IO type other than IO_MEASURE is looked up in the source table.
                if (ChannelSettings.GetIoType() == E_IO_TYPE.IO_MEASURE)
                {
                    views = FunctionWindowArray[i].MeasureFunctionViews;
                }
                else
                {
                    views = FunctionWindowArray[i].SourceFunctionViews;
                }

                // The window slot itself is dereferenced above, so a null slot throws and ends up
                // in the catch rather than here.
                if (views == null)
                {
                    ok = false;
                }
                else
                {
                    int FunctionType = (int)ChannelSettings.GetFunctionType();

                    // A function type at or beyond FUNCTION_INVALID indexes past the table and
                    // throws, which the catch also turns into false.
                    FunctionViews.FunctionView v = views[FunctionType];

                    if (v == null)
                    {
                        ok = false;
                    }
                    else
                    {
                        switch (ChannelSettings.GetUtilityType())
                        {
                            case E_UTILITY_TYPE.LeakTest:
                                {
                                    ok = v.QueryLeakTestAllowed();
                                    break;
                                }
                            case E_UTILITY_TYPE.MaxMin:
                                {
                                    ok = v.QueryMaxMinAllowed();
                                    break;
                                }
                            case E_UTILITY_TYPE.ReliefValve:
                                {
                                    ok = v.QueryPositiveReliefTestAllowed();
                                    break;
                                }
                            case E_UTILITY_TYPE.SwitchTest:
                                {
                                    ok = v.QuerySwitchTestAllowed();
                                    break;
                                }
                        }
                    }
                }
            }
            catch
            {
                // Every exception from the lookups, including bad indexes and null windows, is
                // reported as a failed validation rather than passed to the caller.
                ok = false;
            }

            return ok;
        }

        /********************************************************************************
        Functions working on multiple windows
        ********************************************************************************/

        // Return the current number of windows displayed, not counting those with the 'null' function
        private int GetNumWindows()
        {
            int i = 0;
            foreach (DisplayWindow dw in FunctionWindowArray)
            {
                if (dw != null && dw.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                {
                    i++;
                }
            }

            // The count is also stored in NumWindows, which MainView_Select and
            // ChannelWindow_ButtonTouch later pass to RedrawWindows.
            NumWindows = i;

            return i;
        }

        private void CreateWindows()
        {
            // Seven slots, one per E_FUNCTION_CARD value used below. Each loop in this form that
            // walks windows bounds itself by 7 or 6 to match this length.
            FunctionWindowArray = new DisplayWindow[7];

            // Main
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_MAIN] = new DisplayWindow();
            // The window keeps a reference to the table, not a copy, so the views built in
            // SetupFunctionArrays are the ones each window shows.
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_MAIN].MeasureFunctionViews = MainFunctionMeasureViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_MAIN].SourceFunctionViews = MainFunctionSourceViewArray;

            // Dual
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_DUAL] = new DisplayWindow();
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_DUAL].MeasureFunctionViews = DualFunctionMeasureViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_DUAL].SourceFunctionViews = DualFunctionSourceViewArray;

            // Ext
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_EXT1] = new DisplayWindow();
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_EXT1].MeasureFunctionViews = ExternalMeasureViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_EXT1].SourceFunctionViews = ExternalSourceViewArray;

            // Ext
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_EXT2] = new DisplayWindow();
            // EXT2 is given the same two tables as EXT1. If both cards select the same function
            // type, both windows resolve to one view object.
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_EXT2].MeasureFunctionViews = ExternalMeasureViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_EXT2].SourceFunctionViews = ExternalSourceViewArray;

            // the generic
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_GENERIC] = new DisplayWindow();
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_GENERIC].MeasureFunctionViews = GenericMeasureViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_GENERIC].SourceFunctionViews = NullFunctionViewArray;

            // Two unused positions
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_UNUSED3] = new DisplayWindow();
            // The unused cards offer only the shared null view on both sides, so ValidateSettings
            // accepts only FUNCTION_NULL for them.
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_UNUSED3].MeasureFunctionViews = NullFunctionViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_UNUSED3].SourceFunctionViews = NullFunctionViewArray;

            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_UNUSED4] = new DisplayWindow();
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_UNUSED4].MeasureFunctionViews = NullFunctionViewArray;
            FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_UNUSED4].SourceFunctionViews = NullFunctionViewArray;
        }

        /// <summary>
        /// Reloads the settings held outside the channel windows, then sets the decimal point
        /// symbol and the P1 and IDOS availability from the instrument. The task list is rebuilt
        /// last, after those availability calls have run.
        /// </summary>
        private void LoadGlobalSettingsFromStorage()
        {
            // Get Backlight settings
            Welvirix.MenuDelegates.MD.UpdateBacklightSettings();

            // Get Auto Power Down settings
            Welvirix.MenuDelegates.MD.UpdateAutoPowerDownSettings();

            // Get Region settings
            Welvirix.MenuDelegates.MD.UpdateAreaOfUseSettings();

            // Update logged on serial number
            Welvirix.MenuDelegates.MD.UpdateSerialNumber();

            // Update logged on assembly ID
            Welvirix.MenuDelegates.MD.UpdateAssemblyId();

            // Update logged on Cal Due Date
            Welvirix.MenuDelegates.MD.UpdateCalDueDate();

            // Update logged on last Cal Date
            Welvirix.MenuDelegates.MD.UpdateLastCalDate();

            // Update USB Mode and Conversion file
            Welvirix.MenuDelegates.MD.UpdateUSBClientPortMode();

            // Runs after the region settings have been reloaded above.
            Program.Instrument.ForceDecimalPointSymbol();

            // Enable functions
            SetBaseAvailable(E_SENSOR_ID.SENSOR_ID_P1, Program.Instrument.GetP1Available(), false);
            // P1 availability goes through the general sensor call, while IDOS has its own setter.
            // Both pass false as the last argument.
            SetIdosAvailable(Program.Instrument.GetIdosAvailable(), false);

            ChannelSelectPanel.CreateTaskList();
        }

        // Initialise each of the windows with its current selection - then set up for display
        public void WelvirixInitialise(bool bRunFunctions)
        {
            // Select the correct settings file
            Program.Instrument.SelectSettingsFile();

            // Global settings are loaded after the settings file has been selected, so they come
            // from that file.
            LoadGlobalSettingsFromStorage();

            // The window count is rebuilt from zero on each call, counting only windows whose
            // stored function is not null.
            NumWindows = 0;

            // loop through the channel windows
            for (int i = 0; i < 6; i++)
            {
                if (FunctionWindowArray[i] != null)
                {
                    // An out argument must be a variable, so Type and Direction are fields written
                    // directly here, without going through DisplayWindow.SetFunction.
                    Program.Instrument.UserFunction.GetSelectedFunction(i, out FunctionWindowArray[i].Type);
                    Program.Instrument.UserFunction.GetFunctionDir(i, out FunctionWindowArray[i].Direction);

                    // With bRunFunctions the stored function is started at once. Otherwise it is
                    // only selected in the native layer, after the EXT2 sensor type has been set.
                    if (bRunFunctions)
                    {
                        DLL.AmcRunFunction((int)i, (int)FunctionWindowArray[i].Type, (int)FunctionWindowArray[i].Direction);
                    }
                    else
                    {
                        // For EXT2 only, the IDOS family sets external sensor type 0 and the TERPS
                        // family sets 1. Any other function leaves the sensor type as it was.
                        if (i == (int)E_FUNCTION_CARD.CARD_EXT2)
                        {
                            if ((FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_IDOS) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_P1IDOS) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_IDOSP1) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1))
                            {
                                DLL.AmcSetExtSensorType(0);
                            }
                            else if ((FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_TERPS) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_P1TERPS) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_TERPSP1) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS) ||
                                (FunctionWindowArray[i].Type == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1))
                            {
                                DLL.AmcSetExtSensorType(1);
                            }
                        }

                        // Selection happens after the sensor type call, so the native layer sees
                        // the sensor type before the function.
                        DLL.AmcSelectFunction((int)i, (int)FunctionWindowArray[i].Type, (int)FunctionWindowArray[i].Direction);
                    }

                    if (FunctionWindowArray[i].Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                    {
                        NumWindows++;
                    }
                }
            }

            // Create the required views
            CreateViews(NumWindows);
        }

        /********************************************************************************
        FUNCTIONS
        ********************************************************************************/

        /********************************************************************************
        ApplySettings
        ********************************************************************************/
        public void ApplySettings()
        {
            // Windows must have been created before this function is called
            if (IsLoaded == true)
            {
                // IsLoaded guards this method because it reads FunctionWindowArray and the views,
                // which exist only after the form has loaded.
                LoadGlobalSettingsFromStorage();

                NumWindows = 0;

                // loop through the channel windows
                for (int i = 0; i < 6; i++)
                {
                    if (FunctionWindowArray[i] != null)
                    {
                        // These defaults are replaced by the out arguments below and only set the
                        // locals' starting values.
                        E_FUNCTION_TYPE selectedFunctionType = E_FUNCTION_TYPE.FUNCTION_NULL;
                        E_IO_TYPE selectedFunctionDir = E_IO_TYPE.IO_MEASURE;

                        Program.Instrument.UserFunction.GetSelectedFunction(i, out selectedFunctionType);
                        Program.Instrument.UserFunction.GetFunctionDir(i, out selectedFunctionDir);

                        // bCreateViews is false so that SetFunction does not rebuild the layout
                        // once per window. A single CreateViews call with the final count follows
                        // the loop. With the four-argument overload a changed function is also
                        // saved back to storage.
                        SetFunction(i, selectedFunctionType, selectedFunctionDir, false);

                        if (FunctionWindowArray[i].Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                        {
                            NumWindows++;
                        }
                    }
                }

                // Create the required views
                CreateViews(NumWindows);
            }
        }

        /// <summary>
        /// Asks every view in the listed tables to refresh its text. It then lays the windows out
        /// again with ShowWindows(false), which does not attach new button handlers.
        /// </summary>
        public void refreshLanguageOnViews()
        {
            // The loop bound equals the length of every table built in SetupFunctionArrays, so i
            // stays in range for each non-null table.
            for (int i = 0; i < (int)E_FUNCTION_TYPE.FUNCTION_INVALID; i++)
            {
                if (MainFunctionMeasureViewArray != null && MainFunctionMeasureViewArray[i] != null)
                {
                    MainFunctionMeasureViewArray[i].Refresh();
                }

                if (MainFunctionSourceViewArray != null && MainFunctionSourceViewArray[i] != null)
                {
                    MainFunctionSourceViewArray[i].Refresh();
                }

                if (DualFunctionSourceViewArray != null && DualFunctionSourceViewArray[i] != null)
                {
                    DualFunctionSourceViewArray[i].Refresh();
                }

                if (ExternalMeasureViewArray != null && ExternalMeasureViewArray[i] != null)
                {
                    ExternalMeasureViewArray[i].Refresh();
                }

                if (ExternalSourceViewArray != null && ExternalSourceViewArray[i] != null)
                {
                    ExternalSourceViewArray[i].Refresh();
                }

                if (GenericMeasureViewArray != null && GenericMeasureViewArray[i] != null)
                {
                    GenericMeasureViewArray[i].Refresh();
                }

                if (NullFunctionViewArray != null && NullFunctionViewArray[i] != null)
                {
                    NullFunctionViewArray[i].Refresh();
                }
            }

            // ShowWindows indexes FunctionWindowArray, so it is skipped until CreateWindows has
            // run.
            if (FunctionWindowArray != null)
            {
                ShowWindows(false);
            }
        }

        /********************************************************************************
        Functions working on multiple windows
        ********************************************************************************/
        /********************************************************************************
        CreateViews - Create the required number of views
        ********************************************************************************/
        private void CreateViews(int iNumWindows)
        {
            // The count picks the layout: zero destroys every view, one gives a single full-size
            // window, and two or more share the height through NegotiateWindowSizes.
            DisplayWindow dw = null;
            int i;

            switch (iNumWindows)
            {
                // there are no windows to display
                case 0:
                    {
                        // All seven slots are walked, including the unused cards, so no view is
                        // left on screen when nothing is selected.
                        for (i = 0; i < 7; i++)
                        {
                            dw = FunctionWindowArray[i];

                            if (dw != null)
                            {
                                dw.DestroyView();
                            }
                        }

                        break;
                    }

                // there  is only one window to display
                case 1:
                    {
                        // look for the window that is set as active and position normally
                        for (i = 0; i < 7; i++)
                        {
                            // Takes the first slot, by index, whose function is not null. With a
                            // count of one, that is the window to show.
                            if (FunctionWindowArray[i] != null && FunctionWindowArray[i].Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                            {
                                CreateSingleWindow(i);
                                break;
                            }
                        }

                        break;
                    }

                default:
                    {
                        // be nice when more that one window is displayed
                        NegotiateWindowSizes(iNumWindows, true);

                        break;
                    }
            }

            // ag is invoked only when it has been set, after every layout path above has finished.
            if (ag != null)
            {
                ag();
            }
        }

        /// <summary>
        /// Shows one window alone at a fixed position. Resizing is turned off and height tier 0 is
        /// used. If the window has no function view, nothing happens at all, including the native
        /// calls.
        /// </summary>
        public void CreateSingleWindow(int iWindowId)
        {
            DisplayWindow w = FunctionWindowArray[iWindowId];

            if (w.GetFunctionView() != null)
            {
                // The id is set before CreateView, so the view is built already knowing its window
                // index.
                w.GetFunctionView().SetWindowId(iWindowId);

                w.CreateView();

                FunctionViews.FunctionView functionView = w.GetFunctionView();
                ChannelWindow cw = functionView.GetChannelWindow();

                cw.Expanded = false;
                cw.CanResize = false;
                cw.Direction = w.Direction;
                // Tier 0 is the same index SetSizesForWindowsWithOneSelected uses for the maximum
                // height.
                cw.SetNormalHeight(0);

                // Add button handler
                if (!cw.ButtonTouchHandlerExists())
                {
                    // The handler is added only when none is attached, so repeated calls do not
                    // make one button touch run ChannelWindow_ButtonTouch twice.
                    cw.ButtonTouch += new ChannelWindow.ButtonTouchHandler(ChannelWindow_ButtonTouch);
                }

                E_FUNCTION_TYPE ft = functionView.GetFunctionType();

                // Direction icons are not required for pressure and IDOS functions
                if ((ft == E_FUNCTION_TYPE.FUNCTION_P1)
                || (ft == E_FUNCTION_TYPE.FUNCTION_IDOS)
                || (ft == E_FUNCTION_TYPE.FUNCTION_P1IDOS)
                || (ft == E_FUNCTION_TYPE.FUNCTION_IDOSP1)
                || (ft == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS)
                || (ft == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1))
                {
                    // These six function types hide the direction icon. The TERPS types are not in
                    // the list, so their windows keep the icon.
                    cw.HideDirectionIcon = true;
                }
                else
                {
                    cw.HideDirectionIcon = false;
                }

                // The window is placed at x 3, y 11, the same origin ShowWindows uses for its
                // first stacked window.
                cw.Show(3, 11);

                // In remote mode the window is disabled twice: here through Enabled, and further
                // down through EnableChannelWindow(false).
                cw.Enabled = !Program.Instrument.GetRemoteMode();

                // Reset alarm to setup a working alarm from the last saved thresholds
                // in case they changed on the last unit when the values were matching
                DLL.AmcResetAlarm((int)iWindowId);

                // Tolerance and calibration status are refreshed together with the alarm, each for
                // this window's index.
                DLL.AmcResetTolerance((int)iWindowId);

                DLL.AmcCheckCalStatus((int)iWindowId);

                if (Program.Instrument.GetRemoteMode())
                {
                    w.EnableChannelWindow(false);
                }

                // The task icon is updated last, after the window is shown and the native state
                // has been reset.
                functionView.UpdateTaskIcon();
            }
        }

        public void NegotiateWindowSizes(int iNumWindows, bool bJustCreated)
        {
            int i;
            int iHeightForNormalSelected;
            DisplayWindow dw = null;

            // The index is one less than the window count. For three windows it is 2, which is
            // also the number of windows other than the selected one.
            int iIndex = iNumWindows - 1;

            // This first pass lays the windows out around the current SelectedWindow. It returns
            // null when that value matches no slot with a view, for example -1.
            dw = SetupViewsWithSelection(bJustCreated, iIndex, out iHeightForNormalSelected);

            if (dw != null)
            {
                SetSizesForWindowsWithOneSelected(iHeightForNormalSelected, iIndex);
            }
            else
            {
                // Without a usable selection, a window flagged AlwaysExpanded becomes the
                // selection, and the layout pass runs again.
                i = FindAlwaysExpandedIndex();

                if (i != -1)
                {
                    // This changes SelectedWindow for later calls too, so the always-expanded
                    // window stays selected until something else calls SelectWindow.
                    SelectedWindow = i;

                    dw = SetupViewsWithSelection(bJustCreated, iIndex, out iHeightForNormalSelected);

                    if (dw != null)
                    {
                        SetSizesForWindowsWithOneSelected(iHeightForNormalSelected, iIndex);
                    }
                    else
                    {
                        MakeAllWindowsSameSize(iIndex);
                    }
                }
                else
                {
                    // With no selection and no always-expanded window, every window gets the same
                    // height tier.
                    MakeAllWindowsSameSize(iIndex);
                }
            }

            // Windows are placed only after every height has been set, because ShowWindows stacks
            // them using each window's Height.
            ShowWindows(bJustCreated);
        }

        /// <summary>
        /// Sizes every window except the selected one using the height left after the selected
        /// window. It picks the first tier, from 1 to 5, whose normal height times the number of
        /// other windows fits.
        /// </summary>
        private void SetSizesForWindowsWithOneSelected(int RequestedHeight, int iWindowsIndex)
        {
            DisplayWindow DispWindow;
            ChannelWindow ch_w;

            // For example, a maximum of 200 and a requested height of 120 leave 80. With two other
            // windows, a tier of 50 needs 100 and is skipped, while a tier of 40 needs exactly 80
            // and is chosen.
            int iMinHeight = ChannelWindow.GetMaxHeight(0) - RequestedHeight;

            // -1 means no tier fits, which sends every other window into the minimised or
            // zero-height branch below.
            int iNormalHeightIndex = -1;

            for (int i = 1; i < 6; i++)
            {
                if (iMinHeight >= (iWindowsIndex * ChannelWindow.GetNormalHeight(i)))
                {
                    iNormalHeightIndex = i;
                    break;
                }
            }

            for (int i = 0; i < 7; i++)
            {
                // The selected window is skipped because SetupViewsWithSelection has already given
                // it its selected height.
                if (i != SelectedWindow)
                {
                    DispWindow = FunctionWindowArray[i];

                    if (DispWindow != null && DispWindow.GetFunctionView() != null)
                    {
                        ch_w = DispWindow.GetFunctionView().GetChannelWindow();

                        if (ch_w != null)
                        {
                            ch_w.Direction = DispWindow.Direction;

                            // Channel windows other than the selected one
                            if ((iNormalHeightIndex < 0) || (iNormalHeightIndex > 7))
                            {
                                // When the generic card is selected, its mode decides how the
                                // others shrink. The direct cast means the generic card's channel
                                // window must be a DocChannelWindow.
                                if (SelectedWindow == (int)E_FUNCTION_CARD.CARD_GENERIC)
                                {
                                    DispWindow = FunctionWindowArray[(int)E_FUNCTION_CARD.CARD_GENERIC];

                                    if (DispWindow != null && DispWindow.GetFunctionView() != null)
                                    {
                                        ChannelWindow selected_w = DispWindow.GetFunctionView().GetChannelWindow();

                                        if (selected_w != null)
                                        {
                                            DocChannelWindow dcw = (DocChannelWindow)selected_w;

                                            // In proportional mode the other windows collapse to
                                            // zero height. The documenting window is flagged
                                            // AlwaysExpanded, so FindAlwaysExpandedIndex picks it
                                            // on later negotiations.
                                            if (dcw.Mode == E_MODE_TYPE.PROPORTIONAL)
                                            {
                                                ch_w.SetZeroHeight();
                                                dcw.AlwaysExpanded = true;
                                            }
                                            else if (dcw.Mode == E_MODE_TYPE.SWITCH_TEST)
                                            {
                                                // Switch test also flags the documenting window
                                                // AlwaysExpanded, but the other windows keep a
                                                // minimised height instead of zero.
                                                dcw.AlwaysExpanded = true;

                                                ch_w.SetMinimisedHeight();
                                            }
                                            else
                                            {
                                                ch_w.SetMinimisedHeight();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ch_w.SetMinimisedHeight();
                                }
                            }
                            else
                            {
                                // When a tier fits, each other window takes that tier's normal
                                // height.
                                ch_w.SetNormalHeight(iNormalHeightIndex);
                            }

                            // Every non-selected window ends this pass collapsed, whatever height
                            // it was given.
                            ch_w.Expanded = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates each view when asked, except views whose process is active. It attaches the
        /// select handler once and hides each window so it can be shown again in place. It returns
        /// the selected DisplayWindow, or null when SelectedWindow names no slot with a channel
        /// window.
        /// </summary>
        private DisplayWindow SetupViewsWithSelection(bool bCreateNew, int iWindowsIndex, out int RequestedHeight)
        {
            // default
            RequestedHeight = 0;

            DisplayWindow DispWindow = null;
            DisplayWindow selectedDispWindow = null;
            ChannelWindow ch_w;

            // look for the window that is set as active and position normally
            for (int i = 0; i < 7; i++)
            {
                DispWindow = FunctionWindowArray[i];

                if (DispWindow != null && DispWindow.GetFunctionView() != null)
                {
                    // A view with an active process keeps its existing window instead of being
                    // rebuilt.
                    if (bCreateNew == true && DispWindow.GetFunctionView().ProcessActive == false)
                    {
                        DispWindow.GetFunctionView().SetWindowId(i);
                        DispWindow.CreateView();
                    }

                    ch_w = DispWindow.GetFunctionView().GetChannelWindow();

                    if (ch_w != null)
                    {
                        if (!ch_w.SelectHandlerExists())
                        {
                            // The handler is added only when missing, so repeated negotiations do
                            // not make one tap call MainView_Select more than once.
                            ch_w.Select += new ChannelWindow.SelectHandler(MainView_Select);
                        }

                        // this is needed when user leaves channel view ie change tab or tasklist then 
                        // goes back into the channel again
                        ch_w.Hide();

                        // Resizing is allowed in the shared layout, unlike in CreateSingleWindow.
                        ch_w.CanResize = true;

                        if (i == SelectedWindow)
                        {
                            selectedDispWindow = DispWindow;
                            ch_w.Expanded = true;
                            ch_w.Direction = DispWindow.Direction;
                            // The height is asked for with the windows index, so the selected
                            // window's requirement can depend on how many others share the screen.
                            RequestedHeight = ch_w.GetHeightRequirement(iWindowsIndex);
                            ch_w.SetSelectedHeight();
                        }
                        else
                        {
                            ch_w.Expanded = false;
                        }
                    }
                }
            }

            return selectedDispWindow;
        }

        /// <summary>
        /// Tapping a window toggles the selection: tapping the selected window clears it to -1, and
        /// tapping any other window selects that one. The layout is then redrawn with the stored
        /// window count.
        /// </summary>
        private void MainView_Select(object sender, ChannelWindow.ChannelWindowEventArgs e)
        {
            // If the window is not already selected then set it to selected
            if (e.WindowId == SelectedWindow)
            {
                SelectWindow(-1);
            }
            else
            {
                SelectWindow(e.WindowId);
            }

            RedrawWindows(NumWindows);
        }

        /// <summary>
        /// Returns the lowest slot index whose channel window is flagged AlwaysExpanded, or -1 when
        /// none is.
        /// </summary>
        private int FindAlwaysExpandedIndex()
        {
            int i;
            DisplayWindow DispWindow;

            // look through the channel windows
            for (i = 0; i < 7; i++)
            {
                DispWindow = FunctionWindowArray[i];

                if (DispWindow != null && DispWindow.GetFunctionView() != null)
                {
                    ChannelWindow cw = DispWindow.GetFunctionView().GetChannelWindow();

                    if (cw != null)
                    {
                        if (cw.AlwaysExpanded == true)
                        {
                            return i;
                        }
                    }
                }
            }

            return -1;
        }


        /// <summary>
        /// Gives every window with a channel window the same normal-height tier and collapses it.
        /// The tier comes from the window count minus one.
        /// </summary>
        private void MakeAllWindowsSameSize(int iIndex)
        {
            DisplayWindow DispWindow;
            ChannelWindow cw;

            for (int i = 0; i < 7; i++)
            {
                DispWindow = FunctionWindowArray[i];

                if (DispWindow != null && DispWindow.GetFunctionView() != null)
                {
                    cw = DispWindow.GetFunctionView().GetChannelWindow();

                    if (cw != null)
                    {
                        cw.Expanded = false;
                        cw.Direction = DispWindow.Direction;
                        cw.SetNormalHeight(iIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Stacks the windows top to bottom, starting at y 11. It attaches button handlers only for
        /// newly created windows, and resets each shown window's alarm, tolerance and calibration
        /// status in the native layer.
        /// </summary>
        private void ShowWindows(bool bJustCreated)
        {
            DisplayWindow DispWindow;
            ChannelWindow cw;
            int DispWindowY = 11;

            for (int i = 0; i < 7; i++)
            {
                DispWindow = FunctionWindowArray[i];

                if (DispWindow != null)
                {
                    FunctionViews.FunctionView functionView = DispWindow.GetFunctionView();

                    if (functionView != null)
                    {
                        cw = functionView.GetChannelWindow();

                        if (cw != null)
                        {
                            // Add button handler - only new Channel Windows come here
                            if(bJustCreated && !cw.ButtonTouchHandlerExists())
                                cw.ButtonTouch += new ChannelWindow.ButtonTouchHandler(ChannelWindow_ButtonTouch);

                            E_FUNCTION_TYPE ft = functionView.GetFunctionType();

                            // Direction icons are not required for pressure and IDOS functions
                            if ((ft == E_FUNCTION_TYPE.FUNCTION_P1)
                            || (ft == E_FUNCTION_TYPE.FUNCTION_IDOS)
                            || (ft == E_FUNCTION_TYPE.FUNCTION_P1IDOS)
                            || (ft == E_FUNCTION_TYPE.FUNCTION_IDOSP1)
                            || (ft == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS)
                            || (ft == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1))
                            {
                                cw.HideDirectionIcon = true;
                            }
                            else
                            {
                                cw.HideDirectionIcon = false;
                            }

                            cw.Show(3, DispWindowY);

                            // Each window starts 3 below the previous one. With heights of 60,
                            // windows land at y 11, 74 and 137.
                            DispWindowY += cw.Height + 3;

                            cw.Enabled = !Program.Instrument.GetRemoteMode();

                            // Button states are refreshed on every call, including the language
                            // refresh that calls this with bJustCreated false.
                            functionView.UpdateButtonStates();

                            // Reset alarm to setup a working alarm from the last saved thresholds
                            // in case they changed on the last unit when the values were matching
                            DLL.AmcResetAlarm((int)i);

                            DLL.AmcResetTolerance((int)i);

                            DLL.AmcCheckCalStatus((int)i);

                            if (Program.Instrument.GetRemoteMode())
                            {
                                DispWindow.EnableChannelWindow(false);
                            }
                        }

                        // The task icon is updated even when the view has no channel window.
                        functionView.UpdateTaskIcon();
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only when the sender is a GUIButton. In that case it clears the selection and
        /// redraws with the stored window count.
        /// </summary>
        private void ChannelWindow_ButtonTouch(object sender, ChannelWindow.ChannelWindowEventArgs e)
        {
            GUIButton gt = sender as GUIButton;

            if (gt != null)
            {
                SelectWindow(-1);

                RedrawWindows(NumWindows);
            }
        }

        /// <summary>
        /// The short form always saves a changed function and direction back to storage.
        /// </summary>
        public bool SetFunction(int WinIndex, E_FUNCTION_TYPE FuncType, E_IO_TYPE Dir, bool bCreateViews)
        {
            return SetFunction(WinIndex, FuncType, Dir, bCreateViews, true);
        }

        /// <summary>
        /// Returns true only when a new view was set up. It returns false when the slot is null, or
        /// when neither the type nor the direction changed in a way that needs a new view.
        /// </summary>
        public bool SetFunction(int WinIndex, E_FUNCTION_TYPE FuncType, E_IO_TYPE Dir, bool bCreateViews, bool bSaveFunction)
        {
            bool bRval = false;
            DisplayWindow dw = FunctionWindowArray[WinIndex];

            if (dw != null)
            {
                bool bSetupNewView = false;

                /*
                    * If the current type is different so set up a new view
                    */
                if (dw.Type != FuncType)
                {
                    // A type change always rebuilds the view. The new type is saved only when
                    // asked, and never for the dual card.
                    bSetupNewView = true;

                    if (bSaveFunction && WinIndex != (int)E_FUNCTION_CARD.CARD_DUAL)
                    {
                        // move to selected function array - index is the window
                        Program.Instrument.UserFunction.SetSelectedFunction(WinIndex, FuncType);
                    }
                }

                /*
                    * If the current direction is different so set up a new view
                    */
                if (dw.Direction != Dir)
                {
                    // A direction change is saved under the same rules as the type.
                    if (bSaveFunction && WinIndex != (int)E_FUNCTION_CARD.CARD_DUAL)
                    {
                        Program.Instrument.UserFunction.SetFunctionDir(WinIndex, Dir);
                    }

                    // A window whose current type is FUNCTION_NULL does not rebuild its view for a
                    // direction change alone.
                    if (dw.Type != E_FUNCTION_TYPE.FUNCTION_NULL)
                    {
                        bSetupNewView = true;
                    }
                }

                // Steps run in this order: deselect, release hold, mark the function as changing,
                // update the window, set the external sensor type, start the function in the
                // native layer, then adjust the main card's voltage and loop power.
                if (bSetupNewView)
                {
                    // Unselect window for now
                    SelectWindow(-1);

                    // if just changed to a sensor function central menu must be active
                    if (DInstrument.HoldOn)
                    {
                        SetHold(false);
                    }

                    // Marked before dw.SetFunction and before the native run, so the changing
                    // state is set for the whole switch.
                    SetFunctionChanging();

                    dw.SetFunction(FuncType, Dir);

                    // setup external function mode
                    if (WinIndex == (int)E_FUNCTION_CARD.CARD_EXT1 || WinIndex == (int)E_FUNCTION_CARD.CARD_EXT2)
                    {
                        // Both external cards set sensor type 0 for the IDOS family, including the
                        // P2 pairings, and 1 for the TERPS family. Other functions leave the
                        // sensor type unchanged.
                        if (FuncType == E_FUNCTION_TYPE.FUNCTION_IDOS ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_P1IDOS ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_P2IDOS ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_IDOSP1 ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_IDOSP2 ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P2IDOS ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1 ||
                            FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP2)
                        {
                            DLL.AmcSetExtSensorType(0);
                        }
                        else if (FuncType == E_FUNCTION_TYPE.FUNCTION_TERPS ||
                                FuncType == E_FUNCTION_TYPE.FUNCTION_P1TERPS ||
                                FuncType == E_FUNCTION_TYPE.FUNCTION_TERPSP1 ||
                                FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_P1TERPS ||
                                FuncType == E_FUNCTION_TYPE.FUNCTION_SUM_TERPSP1)
                        {
                            DLL.AmcSetExtSensorType(1);
                        }
                    }

                    // Unlike WelvirixInitialise without bRunFunctions, a changed function here is
                    // always started in the native layer.
                    DLL.AmcRunFunction(WinIndex, (int)FuncType, (int)Dir);

                    // On the main card, the 24 V variants select source 2, the 10 V variants
                    // select 1, and plain mV or volts select 0. Any other function leaves the
                    // selection as it was.
                    if (WinIndex == (int)E_FUNCTION_CARD.CARD_MAIN)
                    {
                        if (FuncType == E_FUNCTION_TYPE.FUNCTION_MV_24V || FuncType == E_FUNCTION_TYPE.FUNCTION_VOLTS_24V)
                        {
                            Welvirix.MenuDelegates.MD.SetCH1VSourceSelection(2);
                        }
                        else if (FuncType == E_FUNCTION_TYPE.FUNCTION_MV_10V || FuncType == E_FUNCTION_TYPE.FUNCTION_VOLTS_10V)
                        {
                            Welvirix.MenuDelegates.MD.SetCH1VSourceSelection(1);
                        }
                        else if (FuncType == E_FUNCTION_TYPE.FUNCTION_MV || FuncType == E_FUNCTION_TYPE.FUNCTION_VOLTS)
                        {
                            Welvirix.MenuDelegates.MD.SetCH1VSourceSelection(0);
                        }
                    }

                    if (WinIndex == (int)E_FUNCTION_CARD.CARD_MAIN)
                    {
                        // On the main card, every function other than FUNCTION_MA_24V turns
                        // internal loop power off and sets the loop selection to V0.
                        if (FuncType == E_FUNCTION_TYPE.FUNCTION_MA_24V)
                        {
                            Welvirix.MenuDelegates.MD.SetInternalLoopPowerState(true);
                            Program.Instrument.UserFunction.SetLoopSelection(E_CH2_VOLTS.V24);
                        }
                        else
                        {
                            Welvirix.MenuDelegates.MD.SetInternalLoopPowerState(false);
                            Program.Instrument.UserFunction.SetLoopSelection(E_CH2_VOLTS.V0);
                        }
                    }

                    // this function is null when restoring default on range error
                    if (bCreateViews)
                    {
                        // GetNumWindows recounts all seven slots and stores the result in
                        // NumWindows before the layout is rebuilt.
                        CreateViews(GetNumWindows());
                    }

                    //it is a reasonably selection
                    bRval = true;
                }
            }

            return bRval;
        }

        /// <summary>
        /// Returns true only when the window's view and function data exist and the utility differs
        /// from the stored one. An unchanged utility does nothing and returns false.
        /// </summary>
        public bool SetUtility(int WinIndex, E_UTILITY_TYPE Utility)
        {
            bool ReturnVal = false;

            DisplayWindow dw = FunctionWindowArray[WinIndex];

            if (dw != null)
            {
                FunctionViews.FunctionView fv = dw.GetFunctionView();

                if (fv != null)
                {
                    FunctionData fd = fv.GetFunctionData();

                    // different from previous selection
                    if (fd != null && (fd.GetUtility() != (int)Utility))
                    {
                        // The selection is cleared before the utility changes, as SetFunction does
                        // before changing a view.
                        SelectWindow(-1);

                        fd.SetUtility((int)Utility);

                        // The new utility is written to file before the view is told, so the
                        // stored value is already updated when the view switches.
                        fd.Utility_WriteToFile();

                        fv.SetUtility(Utility);

                        ReturnVal = true;
                    }
                }
            }

            return (ReturnVal);
        }
    }
}
