/*
 * Builds and holds the instrument's menu definitions. Each Create method appends MenuStruct
 * entries to the shared static MenuList; every entry is keyed by an E_MENU_ID and made of
 * GridOption or ListOption rows wired to MD delegates. Each group of menus has its own static
 * flag, so Create can be called again and again and only adds groups not yet added. Reload resets
 * every flag, empties MenuList and builds all groups again. Menus name their follow-on menus by
 * E_MENU_ID, and many of those targets are added by a different Create method, so the whole menu
 * graph is in the list only after Create has run every group. SetContext stores function details
 * and rounded full-scale limits in CurrentContext, and the GetContext methods read them back.
 */
using System;
using System.Collections.Generic;
using Welvirix.MenuDelegates;
using Welvirix.Help;

namespace Welvirix
{
    /// <summary>
    /// Every member is static, so callers share one menu list, one context and one set of creation
    /// flags. State written here by one caller is seen by every other caller at once.
    /// </summary>
    public static class Menus
    {
        /// <summary>
        /// Entries are appended in the order the Create methods run. Nothing in this class removes
        /// single entries; only Reload's Clear empties the list. The per-group flags stop a
        /// repeated Create from appending the same group twice, so each group appears once between
        /// reloads.
        /// </summary>
        public static List<MenuStruct> MenuList = new List<MenuStruct>();

        // used so only one menu item can be used at a time up stack
        public static Stack<MenuInfo> MenuStack = new Stack<MenuInfo>();

        // Function Data used by certain menus (analysis process file setup etc)
        public struct MenuContext
        {
            /// <summary>
            /// Written by SetContext from eFuncType and returned unchanged by
            /// GetContextFunctionType.
            /// </summary>
            public E_FUNCTION_TYPE FunctionType;
            /// <summary>
            /// Written by SetContext from eFuncArea and returned by GetContextFunctionArea.
            /// </summary>
            public E_FUNCTION_AREA FunctionArea;
            /// <summary>
            /// Written by SetContext from eDir, the E_IO_TYPE argument, and returned by
            /// GetContextFunctionDirection.
            /// </summary>
            public E_IO_TYPE FunctionDirection;
            /// <summary>
            /// Assigned from FuncData in SetContext. SetContext only reads that ref parameter and
            /// never writes back to the caller's variable.
            /// </summary>
            public NorleVel.FunctionData FunctionSettings;
            /// <summary>
            /// Holds whatever string NorleVel.Controls.ChannelWindow.DecimalPlacesToFormatString
            /// returns for the iDecimalPlaces last passed to SetContext.
            /// </summary>
            public string NumberFormat;
            /// <summary>
            /// Rounded in SetContext to one more decimal place than iDecimalPlaces, so it can carry
            /// one digit beyond NumberFormat's precision.
            /// </summary>
            public double NegativeFS;
            /// <summary>
            /// Rounded the same way as NegativeFS, to iDecimalPlaces + 1 digits.
            /// </summary>
            public double PositiveFS;
            /// <summary>
            /// SetContext does not write this field, so it keeps null or whatever value was last
            /// assigned to CurrentContext.ScaledNumberFormat directly.
            /// </summary>
            public string ScaledNumberFormat;
        }

        /// <summary>
        /// MenuContext is a struct kept in a static field, so SetContext updates its fields in
        /// place. A caller that copies CurrentContext into a local gets a snapshot that later
        /// SetContext calls do not change. Before the first SetContext, every field holds its
        /// default: enums at zero, strings null, doubles 0.
        /// </summary>
        public static MenuContext CurrentContext;

        /// <summary>
        /// A public static menu id shared with other code. Until something assigns it, it holds the
        /// default E_MENU_ID value, which is zero.
        /// </summary>
        public static E_MENU_ID m_NextMenu;

        /// <summary>
        /// Overwrites every CurrentContext field except ScaledNumberFormat. The steps run in order
        /// with no rollback: area, type, direction and settings are stored first, then the format
        /// string, then the two rounded limits. If a later step throws, the earlier fields already
        /// hold the new values while the rest keep the old ones.
        /// </summary>
        public static void SetContext( E_FUNCTION_AREA eFuncArea, E_FUNCTION_TYPE eFuncType, E_IO_TYPE eDir, ref NorleVel.FunctionData FuncData, int iDecimalPlaces, double NegativeFS,double PositiveFS )
        {
            // The three enum values are stored as given; nothing here checks that they fit
            // together.
            CurrentContext.FunctionArea = eFuncArea;
            CurrentContext.FunctionType = eFuncType;
            CurrentContext.FunctionDirection = eDir;
            // The settings are stored before the number format is computed, so a throw inside
            // DecimalPlacesToFormatString still leaves the new settings in CurrentContext.
            CurrentContext.FunctionSettings = FuncData;
            // Built from the same iDecimalPlaces that sets the rounding of the full-scale limits
            // below, so the format and the limits always come from one SetContext call.
            CurrentContext.NumberFormat = NorleVel.Controls.ChannelWindow.DecimalPlacesToFormatString(iDecimalPlaces);

            // Uses Math.Round with its default to-even midpoint rule and iDecimalPlaces + 1
            // digits. Example: iDecimalPlaces = 3 and NegativeFS = -1.23456 give
            // Math.Round(-1.23456, 4) = -1.2346. Math.Round throws ArgumentOutOfRangeException for
            // a digit count below 0 or above 15, so iDecimalPlaces must be between -1 and 14 for
            // this line to succeed.
            CurrentContext.NegativeFS = Math.Round(NegativeFS, iDecimalPlaces + 1);
            // Same rounding as the negative limit. Example: iDecimalPlaces = 2 and PositiveFS =
            // 10.0049 give Math.Round(10.0049, 3) = 10.005. Because the negative limit is rounded
            // first, a throw here leaves NegativeFS already updated.
            CurrentContext.PositiveFS = Math.Round(PositiveFS, iDecimalPlaces + 1);
        }

        /// <summary>
        /// Returns the value last stored by SetContext. Before any call it returns the zero value
        /// of E_FUNCTION_TYPE.
        /// </summary>
        public static E_FUNCTION_TYPE GetContextFunctionType()
        {
            return CurrentContext.FunctionType;
        }

        /// <summary>
        /// Reads CurrentContext.FunctionArea directly. A new SetContext call is seen by the next
        /// read, with no caching in between.
        /// </summary>
        public static E_FUNCTION_AREA GetContextFunctionArea()
        {
            return CurrentContext.FunctionArea;
        }

        /// <summary>
        /// Returns the E_IO_TYPE given as eDir in the latest SetContext call, or the enum's zero
        /// value if SetContext has not run.
        /// </summary>
        public static E_IO_TYPE GetContextFunctionDirection()
        {
            return CurrentContext.FunctionDirection;
        }

        /// <summary>
        /// Starts at E_PIN.NULL, the pin value most menus below are built with. No method in this
        /// class reads or changes it.
        /// </summary>
        public static E_PIN CurrentPinMode = E_PIN.NULL;


        /// <summary>
        /// This flag and the ten below, one per Create method, all start false. Each method sets
        /// its own flag, and after that it returns at once. Reload resets all eleven so the next
        /// Create rebuilds everything.
        /// </summary>
        private static bool DashboardMenusCreated;
        /// <summary>
        /// CreateHelpMenus sets this flag only after its MenuList.Add succeeds, so a throw during
        /// that Add leaves the flag false.
        /// </summary>
        private static bool HelpMenusCreated;
        private static bool ConfigurationMenusCreated;
        private static bool MeasureChannelMenusCreated;
        private static bool SourceChannelMenusCreated;
        private static bool DataLogMenusCreated;
        private static bool ObservedChannelMenusCreated;
        private static bool FileSetupMenusCreated;
        private static bool DocumentingMenusCreated;
        private static bool TextEntryMenuCreated;
        private static bool DevicesMenusCreated;


        // called externally to force a recreate of some of the menus for language changes
        public static void Reload()
        {
            // All flags must be false before Create runs. A flag left true would make its Create
            // method return at once, and after the Clear below that group would vanish from
            // MenuList.
            DashboardMenusCreated = false;
            ConfigurationMenusCreated = false;
            MeasureChannelMenusCreated = false;
            SourceChannelMenusCreated = false;
            DataLogMenusCreated = false;
            HelpMenusCreated = false;
            ObservedChannelMenusCreated = false;
            FileSetupMenusCreated = false;
            DocumentingMenusCreated = false;
            TextEntryMenuCreated = false;
            DevicesMenusCreated = false;
            // Drops every entry built before the reload. Without this, Create would append a
            // second copy of every group. MenuStack, CurrentContext and CurrentPinMode are not
            // touched.
            MenuList.Clear();
            // Rebuilds all eleven groups in Create's fixed order. The dashboard layout is chosen
            // again from the current DInstrument.OperatingMode.
            Create();
        }

        // Smart create - only creates those menus that have not already been created
        // Call it often !
        public static void Create()
        {
            // Each call returns at once when its group's flag is set. So once every group exists,
            // Create adds nothing and costs only eleven flag checks. The call order fixes where
            // each group's entries sit in MenuList.
            CreateDashboardMenus();            
            CreateConfigurationMenus();
            CreateMeasureChannelMenus();
            CreateSourceChannelMenus();
            CreateDataLogMenus();
            // CreateHelpMenus is private, so this call and Reload's call to Create are the only
            // ways the HELP menu gets built.
            CreateHelpMenus();   
            CreateObservedChannelMenus();
            CreateFileSetupMenus();
            CreateDocumentingMenus();
            CreateTextEntryMenu();
            // Devices are built last. The SETTINGS row that targets DEVICES only stores the id, so
            // that row exists before DEVICES does.
            CreateDevicesMenus();            
        } 

        /// <summary>
        /// Adds the DASHBOARD grid, choosing one of two six-icon layouts from
        /// DInstrument.OperatingMode at the time of the first call. Because the flag is then set, a
        /// later mode change keeps the old layout until Reload clears the flag. Both layouts share
        /// the Calibrator and Data Logging options. In ANALYSIS mode, the Files, Documenting,
        /// Settings and Help options use the Disabled icon getters, call MD.FunctionNotAvailable
        /// and name NO_MENU_NEXT. In any other mode those four have no delegate and point at
        /// ADVANCED_FILES, DOCUMENTING, SETTINGS and HELP.
        /// </summary>
        public static void CreateDashboardMenus()
        {
            // A second call returns here without reading the operating mode again.
            if (DashboardMenusCreated) return;

            // The flag is set before the grid is built. If building throws, the flag stays true
            // and Create will not try the dashboard again until Reload.
            DashboardMenusCreated = true;

            // Only ANALYSIS picks the restricted layout. Every other E_OPERATION_MODE value falls
            // to the else branch.
            if (DInstrument.OperatingMode == E_OPERATION_MODE.ANALYSIS)
            {
                // One row of six GridOptions. The Data Logging option passes CreateDataLogMenus as
                // its delegate and DATALOG as its next menu, so invoking the delegate makes sure
                // the DATALOG group exists. Thanks to that method's flag, repeated invocations add
                // nothing.
                MenuList.Add( new MenuStruct(   E_MENU_ID.DASHBOARD, "ID_DASHBOARD", null, E_PIN.NULL, E_NAVIGATION.None, 
                                                new GridOption[][]
                                                { 
                                                    new GridOption[]
                                                    {
                                                         new GridOption(NorleVel.GridIcons.GetCalibrator, "ID_CALIBRATOR", MD.SetCalibratorMode,E_MENU_ID.NO_MENU_NEXT, E_HELP_CONTEXT.None),
                                                         new GridOption(NorleVel.GridIcons.GetDataLogging,"ID_DATA_LOGGING", CreateDataLogMenus,E_MENU_ID.DATALOG, E_HELP_CONTEXT.None),
                                                         new GridOption(NorleVel.GridIcons.GetFilesDisabled,"ID_FILES", MD.FunctionNotAvailable,E_MENU_ID.NO_MENU_NEXT, E_HELP_CONTEXT.None),
                                                         new GridOption(NorleVel.GridIcons.GetDocumentingDisabled, "ID_DOCUMENTING", MD.FunctionNotAvailable, E_MENU_ID.NO_MENU_NEXT, E_HELP_CONTEXT.None),
                                                         new GridOption(NorleVel.GridIcons.GetSettingsDisabled, "ID_SETTINGS", MD.FunctionNotAvailable, E_MENU_ID.NO_MENU_NEXT, E_HELP_CONTEXT.None),
                                                         new GridOption(NorleVel.GridIcons.GetHelpDisabled,"ID_HELP", MD.FunctionNotAvailable,E_MENU_ID.NO_MENU_NEXT,E_HELP_CONTEXT.None),
                                                    }
                                                }
                                            ));
            }
            else // measurement mode menu
            {
                // Same first two options as the analysis layout. Settings alone takes an extra
                // argument, DInstrument.isStateSet. The Files, Documenting, Settings and Help
                // targets are added by CreateFileSetupMenus, CreateDocumentingMenus,
                // CreateConfigurationMenus and CreateHelpMenus, so those menus are in MenuList
                // only after Create has run those methods too.
                MenuList.Add(new MenuStruct(E_MENU_ID.DASHBOARD, "ID_DASHBOARD", null, E_PIN.NULL, E_NAVIGATION.None,
                                                new GridOption[][]
                                                { 
                                                    new GridOption[]
                                                    {
                                                        new GridOption(NorleVel.GridIcons.GetCalibrator, "ID_CALIBRATOR", MD.SetCalibratorMode,E_MENU_ID.NO_MENU_NEXT, E_HELP_CONTEXT.None),
                                                        new GridOption(NorleVel.GridIcons.GetDataLogging,"ID_DATA_LOGGING", CreateDataLogMenus,E_MENU_ID.DATALOG, E_HELP_CONTEXT.None),
                                                        new GridOption(NorleVel.GridIcons.GetFiles, "ID_FILES", null,E_MENU_ID.ADVANCED_FILES, E_HELP_CONTEXT.None),           
                                                        new GridOption(NorleVel.GridIcons.GetDocumenting, "ID_DOCUMENTING", null, E_MENU_ID.DOCUMENTING, E_HELP_CONTEXT.None),
                                                        new GridOption(NorleVel.GridIcons.GetSettings, "ID_SETTINGS", null, E_MENU_ID.SETTINGS, E_HELP_CONTEXT.None, DInstrument.isStateSet),
                                                        new GridOption(NorleVel.GridIcons.GetHelp,"ID_HELP", null,E_MENU_ID.HELP,E_HELP_CONTEXT.None),
                                                    }
                                                }
                                            ));
            }
        }

        /// <summary>
        /// Adds the HELP list with a single ID_CONNECTIONS row that calls MD.SetHelpMode. Unlike
        /// the other Create methods, it sets its flag after the Add. If the Add throws, the flag
        /// stays false and the next Create call tries again.
        /// </summary>
        private static void CreateHelpMenus()
        {
            if (HelpMenusCreated) return;
             MenuList.Add(new MenuStruct(   E_MENU_ID.HELP, "ID_HELP", null, E_PIN.NULL, E_NAVIGATION.None,
                                            new ListOption[][]
                                            { 
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CONNECTIONS",MD.SetHelpMode)
                                                }
                                            }
                                        ));
             HelpMenusCreated = true; 
        }

        /// <summary>
        /// Adds the whole settings tree in one pass behind one flag, so no single menu here can be
        /// rebuilt alone. The tree has SETTINGS; four STATUS variants; battery and calibration
        /// status; seven STARTUP_ALARM variants; three sensor-status lists and per-sensor detail
        /// lists; software build; auto shutdown; backlight; touch screen; the PIN-tagged
        /// CALIBRATION, CUSTOMISE and ENGINEERING menus; the debounce and rechargeable-battery
        /// menus; battery flags; and UPGRADE.
        /// </summary>
        public static void CreateConfigurationMenus()
        {
             if (ConfigurationMenusCreated) return;

             // As with the dashboard, the flag is set before any Add. A throw partway through
             // therefore leaves only the menus added so far, and Create will not retry them before
             // Reload.
             ConfigurationMenusCreated = true;

             // SETTINGS uses E_MENU_BUTTONS.Back and has thirteen rows. Date and time pair
             // MD.SetClockDate/MD.GetClockDate and MD.SetClockTime/MD.GetClockTime and pass
             // trailing values 1000 and 500, which no other row here has. Language, intensity and
             // theme are ListOptionViews that each add an array getter. The backlight, shutdown,
             // touch screen, status, devices, files and advanced rows name only a target menu. The
             // status row targets the plain STATUS menu and also passes
             // MD.getHasAlarmButtonStatus. DEVICES and ADVANCED_FILES come from other Create
             // methods; CALIBRATION is added below.
             MenuList.Add(new MenuStruct(E_MENU_ID.SETTINGS, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.Back, null,
                                            new ListOption[][]
                                            { 
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_DATE",           MD.SetClockDate,                MD.GetClockDate, E_MENU_ID.NO_MENU_NEXT, 1000),
                                                    new ListOption("ID_TIME",           MD.SetClockTime,                MD.GetClockTime, E_MENU_ID.NO_MENU_NEXT, 500),
                                                    new ListOptionView("ID_LANGUAGE",   MD.chooseLanguage,    null,             MD.GetLanguage,MD.GetLanguageArray ,                        E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionView("ID_INTENSITY",  MD.chooseIntenTheme,  null,              MD.GetIntenTheme,MD.GetIntenThemeArray,                                    E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionView("ID_THEME",      MD.chooseTheme,            null,              MD.GetTheme,MD.GetThemeArray,                                    E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BACKLIGHT",      null,    null,                                                              E_MENU_ID.BACKLIGHT),
                                                    new ListOption("ID_AUTO_SHUTDOWN",  null,    null,                                                              E_MENU_ID.AUTOPOWERDOWN),

                                                    new ListOption("ID_TOUCH_SCREEN",   null,    null,                                                              E_MENU_ID.TOUCH_SCREEN),
                                                    new ListOption("ID_STATUS",         null,    null,                                                              E_MENU_ID.STATUS,
                                                                   0,null,MD.getHasAlarmButtonStatus),
                                                    new ListOption("ID_DEVICES",        null,    null,                                                              E_MENU_ID.DEVICES),
                                                    new ListOption("ID_FILES",          null,    null,                                                              E_MENU_ID.ADVANCED_FILES),
                                                    new ListOptionCheckbox("ID_ENABLE_HOLD_BUTTON",     null,   null, null, MD.GetHoldButtonEnabledState,MD.SetHoldButtonEnabledState,  E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_ADVANCED",        null,   null,                                                              E_MENU_ID.CALIBRATION),
                                                }
                                            }
                                        ));


             // Five rows. Software build and calibration lead to their detail menus. The serial
             // number row shows MD.GetInstrumentSerialNo with no target. The battery row calls
             // MD.SetStandardBatteryStatus and leads to BATTERY_STATUS. The memory row leads to
             // MEMORY_STATUS, which CreateDataLogMenus adds. The three other STATUS variants
             // repeat these rows and add an alarm row first, a sensor row last, or both.
             MenuList.Add(new MenuStruct(   E_MENU_ID.STATUS, "ID_STATUS",null, E_PIN.NULL, E_MENU_BUTTONS.LastNext,null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_SOFTWARE_BUILD",null,null,null,                                                                      E_MENU_ID.SOFTWARE_BUILD),
                                                    new ListOption("ID_CALIBRATION",null,null,null,                                                                         E_MENU_ID.CALIBRATION_STATUS),
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetInstrumentSerialNo,                                                   E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_STATUS",MD.SetStandardBatteryStatus,null,null,                                                E_MENU_ID.BATTERY_STATUS),
                                                    new ListOption("ID_MEMORY_STATUS",null,null,null,                                                                       E_MENU_ID.MEMORY_STATUS),
                                                }
                                            }
                                        ));


             // STATUS with an ID_ALARM_STATE row in front. That row passes MD.getAckGeneral,
             // targets STARTUP_ALARM, and after a 0 adds MD.hasAlarm and
             // MD.getHasAlarmButtonStatus, the same argument shape the STARTUP_ALARM rows below
             // use.
             MenuList.Add(new MenuStruct(   E_MENU_ID.STATUS_WITH_ALARM, "ID_STATUS", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_ALARM_STATE",null,                                      MD.getAckGeneral,               E_MENU_ID.STARTUP_ALARM, 0, MD.hasAlarm, MD.getHasAlarmButtonStatus),
                                                    new ListOption("ID_SOFTWARE_BUILD",null,null,null,                                                                      E_MENU_ID.SOFTWARE_BUILD),
                                                    new ListOption("ID_CALIBRATION",null,null,null,                                                                         E_MENU_ID.CALIBRATION_STATUS),
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetInstrumentSerialNo,                                                   E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_STATUS",MD.SetStandardBatteryStatus,null,null,                                                E_MENU_ID.BATTERY_STATUS),
                                                    new ListOption("ID_MEMORY_STATUS",null,null,null,                                                                       E_MENU_ID.MEMORY_STATUS),
                                                }
                                            }
                                        ));

            // Four rows, each with only a getter in the fourth position and NO_MENU_NEXT. This
            // uses the five-argument MenuStruct constructor, so no button set is passed.
            MenuList.Add(new MenuStruct(E_MENU_ID.BATTERY_STATUS, "ID_BATTERY", null, E_PIN.NULL,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_BATTERY_VOLTAGE",null,null,MD.GetBatteryVoltage,                                                   E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_CHEMISTRY",null,null,MD.GetBatteryChemistry,                                               E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_STATUS",null,null,MD.GetBatteryFlag,                                                     E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_LIFE_PERCENT",null,null,MD.GetBatteryLifePercent,                                          E_MENU_ID.NO_MENU_NEXT),
                                                }
                                            }
                                        ));


            // Shows MD.GetNextCalDate and MD.GetLastCalDate only. The CALIBRATION menu below pairs
            // the same getters with MD.SetNextCalDate and MD.SetLastCalDate under
            // E_PIN.CALIBRATION.
            MenuList.Add(new MenuStruct(E_MENU_ID.CALIBRATION_STATUS, "ID_CALIBRATION", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_NEXT_DUE_ON",null,null,MD.GetNextCalDate ,                                                           E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_SET_LAST_CAL_DATE",null,null,MD.GetLastCalDate ,                                                  E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // STATUS plus a final ID_SENSOR_STATUS row that leads to SENSOR_STATUS. The first five
            // rows are separate objects from STATUS's rows, so editing one menu's rows does not
            // change the other's.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STATUS_WITH_SENSORS, "ID_STATUS", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_SOFTWARE_BUILD",null,null,null,                                                                      E_MENU_ID.SOFTWARE_BUILD),
                                                    new ListOption("ID_CALIBRATION",null,null,null,                                                                         E_MENU_ID.CALIBRATION_STATUS),
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetInstrumentSerialNo,                                                   E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_STATUS",MD.SetStandardBatteryStatus,null,null,                                                E_MENU_ID.BATTERY_STATUS),
                                                    new ListOption("ID_MEMORY_STATUS",null,null,null,                                                                       E_MENU_ID.MEMORY_STATUS),
                                                    new ListOption("ID_SENSOR_STATUS",null,null,null,                                                                       E_MENU_ID.SENSOR_STATUS),
                                                }
                                            }
                                        ));

            // Combines both additions: the alarm row first and the sensor row last, seven rows in
            // all. The alarm row is built exactly as in STATUS_WITH_ALARM.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STATUS_WITH_SENSORS_WITH_ALARM, "ID_STATUS", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_ALARM_STATE",null,                                      MD.getAckGeneral,               E_MENU_ID.STARTUP_ALARM, 0, MD.hasAlarm, MD.getHasAlarmButtonStatus),
                                                    new ListOption("ID_SOFTWARE_BUILD",null,null,null,                                                                      E_MENU_ID.SOFTWARE_BUILD),
                                                    new ListOption("ID_CALIBRATION",null,null,null,                                                                         E_MENU_ID.CALIBRATION_STATUS),
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetInstrumentSerialNo,                                                   E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BATTERY_STATUS",MD.SetStandardBatteryStatus,null,null,                                                E_MENU_ID.BATTERY_STATUS),
                                                    new ListOption("ID_MEMORY_STATUS",null,null,null,                                                                       E_MENU_ID.MEMORY_STATUS),
                                                    new ListOption("ID_SENSOR_STATUS",null,null,null,                                                                       E_MENU_ID.SENSOR_STATUS),
                                                }
                                            }
                                        ));

            // The seven STARTUP_ALARM menus each list a different mix of three alarm rows, always
            // in this order: calibration due, clock not set, functions uncalibrated. The mixes
            // are: _1 calibration only; _2 calibration and clock; _3 calibration and uncalibrated;
            // _4 clock only; _5 clock and uncalibrated; _6 uncalibrated only; _7 all three. Each
            // row passes a clear delegate, a display getter, NO_MENU_NEXT, 0, a state test and a
            // button-status delegate.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_1, "ID_ALARM_STATE", null, E_PIN.NULL,
					                        new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CALIBRATION_DUE_ON",    MD.clearCalibrationOverdue,  MD.getCalibrationOverdueDate,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isCalibrationOverdue, MD.getCalibrationOverdueButtonStatus),
                                                }
                                            }
                                        ));

            // Calibration-due and clock-not-set rows. Both rows are fresh copies of the ones used
            // in the other variants, so an edit here stays local to this menu.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_2, "ID_ALARM_STATE", null, E_PIN.NULL,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CALIBRATION_DUE_ON",    MD.clearCalibrationOverdue,  MD.getCalibrationOverdueDate,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isCalibrationOverdue, MD.getCalibrationOverdueButtonStatus),
                                                    new ListOption("ID_CLOCK_NOT_SET",    MD.clearClockNotSet,  MD.getAckClockNotSet,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isClockNotSet, MD.getIsClockNotSetButtonStatus),
                                                }
                                            }
                                        ));

            // Calibration-due followed by functions-uncalibrated. The clock row is left out, so
            // this menu holds two rows.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_3, "ID_ALARM_STATE", null, E_PIN.NULL,
                                            new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CALIBRATION_DUE_ON",    MD.clearCalibrationOverdue,  MD.getCalibrationOverdueDate,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isCalibrationOverdue, MD.getCalibrationOverdueButtonStatus),
                                                    new ListOption("ID_FUNCTIONS_UNCALIBRATED",    MD.clearOutOfCalibration,  MD.getAckOutOfCalibration,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isOutOfCalibration, MD.getOutOfCalibrationButtonStatus),
                                                }
                                            }
                                        ));

            // Clock-not-set alone, with the same clear, getter, state and button delegates as in
            // _2, _5 and _7.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_4, "ID_ALARM_STATE", null, E_PIN.NULL,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CLOCK_NOT_SET",    MD.clearClockNotSet,  MD.getAckClockNotSet,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isClockNotSet, MD.getIsClockNotSetButtonStatus),
                                                }
                                            }
                                        ));

            // Clock-not-set then functions-uncalibrated. The clock row keeps its place before the
            // uncalibrated row, as in every variant.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_5, "ID_ALARM_STATE", null, E_PIN.NULL,
                                            new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CLOCK_NOT_SET",    MD.clearClockNotSet,  MD.getAckClockNotSet,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isClockNotSet, MD.getIsClockNotSetButtonStatus),
                                                    new ListOption("ID_FUNCTIONS_UNCALIBRATED",    MD.clearOutOfCalibration,  MD.getAckOutOfCalibration,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isOutOfCalibration, MD.getOutOfCalibrationButtonStatus),
                                                }
                                            }
                                        ));

            // Functions-uncalibrated alone. Its delegates are MD.clearOutOfCalibration,
            // MD.getAckOutOfCalibration, MD.isOutOfCalibration and
            // MD.getOutOfCalibrationButtonStatus.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_6, "ID_ALARM_STATE", null, E_PIN.NULL,
                                            new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_FUNCTIONS_UNCALIBRATED",    MD.clearOutOfCalibration,  MD.getAckOutOfCalibration,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isOutOfCalibration, MD.getOutOfCalibrationButtonStatus),
                                                }
                                            }
                                        ));

            // All three alarm rows, the only variant holding three. Its rows are separate copies
            // of those in _1 to _6, so an edit to one copy does not reach the others.
            MenuList.Add(new MenuStruct(   E_MENU_ID.STARTUP_ALARM_7, "ID_ALARM_STATE", null, E_PIN.NULL,
                                            new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_CALIBRATION_DUE_ON",    MD.clearCalibrationOverdue,  MD.getCalibrationOverdueDate,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isCalibrationOverdue, MD.getCalibrationOverdueButtonStatus),
                                                    new ListOption("ID_CLOCK_NOT_SET",    MD.clearClockNotSet,  MD.getAckClockNotSet,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isClockNotSet, MD.getIsClockNotSetButtonStatus),
                                                    new ListOption("ID_FUNCTIONS_UNCALIBRATED",    MD.clearOutOfCalibration,  MD.getAckOutOfCalibration,   E_MENU_ID.NO_MENU_NEXT, 0, MD.isOutOfCalibration, MD.getOutOfCalibrationButtonStatus),
                                                }
                                            }
                                        ));

            // SENSOR_STATUS and SENSOR_P1IDOS_STATUS hold the same two rows, P1 and IDOS;
            // SENSOR_P1TERPS_STATUS swaps IDOS for TERPS. Every row here only leads to a sensor's
            // detail menu, with no delegates.
            MenuList.Add(new MenuStruct(E_MENU_ID.SENSOR_STATUS, "ID_SENSOR_STATUS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_P1_STATUS",null,null,null ,                                                                         E_MENU_ID.SENSOR_P1_STATUS),
                                                    new ListOption("ID_IDOS_STATUS",null,null,null ,                                                                       E_MENU_ID.SENSOR_IDOS_STATUS),
                                                }
                                             }
                                        ));

            // Row for row the same as SENSOR_STATUS, but under its own menu id and with its own
            // row objects.
            MenuList.Add(new MenuStruct(E_MENU_ID.SENSOR_P1IDOS_STATUS, "ID_SENSOR_STATUS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_P1_STATUS",null,null,null ,                                                                         E_MENU_ID.SENSOR_P1_STATUS),
                                                    new ListOption("ID_IDOS_STATUS",null,null,null ,                                                                       E_MENU_ID.SENSOR_IDOS_STATUS),
                                                }
                                             }
                                        ));

            // P1 row as in the other two sensor lists, with the second row leading to
            // SENSOR_TERPS_STATUS instead of the IDOS detail menu.
            MenuList.Add(new MenuStruct(E_MENU_ID.SENSOR_P1TERPS_STATUS, "ID_SENSOR_STATUS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_P1_STATUS",null,null,null ,                                                                         E_MENU_ID.SENSOR_P1_STATUS),
                                                    new ListOption("ID_TERPS_STATUS",null,null,null ,                                                                       E_MENU_ID.SENSOR_TERPS_STATUS),
                                                }
                                             }
                                        ));


            // Unlike the IDOS and TERPS detail menus, this one uses E_MENU_BUTTONS.LastNext. It
            // also adds boot-loader and range rows, five rows in all. Every row is a getter with
            // NO_MENU_NEXT.
            MenuList.Add(new MenuStruct(E_MENU_ID.SENSOR_P1_STATUS, "ID_P1_STATUS", null, E_PIN.NULL,E_MENU_BUTTONS.LastNext,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetSensorP1SerialNumber,                                                  E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_APPLICATION",null,null,MD.GetSensorP1ApplicationVersion,                                                   E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BOOT_LOADER",null,null,MD.GetSensorP1BooterVersion,                                                         E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_CALIBRATION_DATE", null, null, MD.GetSensorP1CalibrationDate, E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_PROC_RANGE", null, null, MD.GetSensorP1Range, E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Three getter rows: serial number, application version and calibration date for the
            // IDOS sensor. Built with the five-argument constructor, so no button set is passed.
            MenuList.Add(new MenuStruct(E_MENU_ID.SENSOR_IDOS_STATUS, "ID_IDOS_STATUS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetSensorIDOSSerialNumber,                                               E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_APPLICATION",null,null,MD.GetSensorIDOSApplicationVersion,                                          E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_CALIBRATION_DATE", null, null, MD.GetSensorIDOSCalibrationDate, E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Same three-row layout as the IDOS menu, with the TERPS getters.
            MenuList.Add(new MenuStruct(E_MENU_ID.SENSOR_TERPS_STATUS, "ID_TERPS_STATUS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_SERIAL_NUMBER",null,null,MD.GetSensorTERPSSerialNumber,                                               E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_APPLICATION",null,null,MD.GetSensorTERPSApplicationVersion,                                          E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_CALIBRATION_DATE", null, null, MD.GetSensorTERPSCalibrationDate, E_MENU_ID.NO_MENU_NEXT)
                                                }
                                             }
                                        ));

            // All three rows pass 0 followed by a status delegate and a button-status delegate.
            // The application row uses MD.GetDummyStatus and MD.GetDummyButtonStatus. The OS and
            // boot-loader rows each pair a clear delegate with a build getter and lead to
            // CALIBRATION, the menu tagged E_PIN.CALIBRATION.
            MenuList.Add(new MenuStruct(   E_MENU_ID.SOFTWARE_BUILD, "ID_SOFTWARE_BUILD", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_APPLICATION",null,null,MD.GetSoftwareBuild,                                                          E_MENU_ID.NO_MENU_NEXT,0,MD.GetDummyStatus,MD.GetDummyButtonStatus),
                                                    new ListOption("ID_OPERATING_SYSTEM",MD.clearSWOSUpgradable,null,MD.GetOsBuild,                                             E_MENU_ID.CALIBRATION,0,MD.GetOSVerStatus,MD.GetOSVerButtonStatus),
                                                    new ListOption("ID_BOOT_LOADER",MD.clearSWBootLoaderUpgradable,null,MD.GetBooterBuild,                                 E_MENU_ID.CALIBRATION,0,MD.GetBootVerStatus,MD.GetBootVerButtonStatus),
                                                }
                                             }
                                        ));

            // A checkbox row that passes MD.GetAutoPowerDownStatus and MD.SetAutoPowerDownStatus
            // as its last two delegates, then a timeout row pairing MD.SetAutoPowerDownTimeout
            // with MD.GetAutoPowerDownTimeout.
            MenuList.Add(new MenuStruct(   E_MENU_ID.AUTOPOWERDOWN, "ID_AUTO_SHUTDOWN", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_ENABLE_AUTO_SHUTDOWN",null,null,null,MD.GetAutoPowerDownStatus,MD.SetAutoPowerDownStatus,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_SHUTDOWN_TIME",MD.SetAutoPowerDownTimeout,MD.GetAutoPowerDownTimeout,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Reached from SETTINGS' ID_BACKLIGHT row. The timeout row pairs
            // MD.SetBacklightTimeout with MD.GetBacklightTimeout and names NO_MENU_NEXT.
            MenuList.Add(new MenuStruct(   E_MENU_ID.BACKLIGHT, "ID_BACKLIGHT", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_STATUS",null,null,null,null,null,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_TIMEOUT",MD.SetBacklightTimeout,MD.GetBacklightTimeout,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // A single row that calls MD.CalTouchScreen, with no getter and NO_MENU_NEXT.
            MenuList.Add(new MenuStruct(   E_MENU_ID.TOUCH_SCREEN, "ID_TOUCH_SCREEN", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_CALIBRATE",MD.CalTouchScreen,null,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Tagged E_PIN.CALIBRATION. It is reached from SETTINGS' ID_ADVANCED row and from the
            // OS and boot-loader rows of SOFTWARE_BUILD. It has seven rows: perform calibration,
            // change PIN, next-due date, the notification checkbox, last-cal date, and backup and
            // restore of cal data.
            MenuList.Add(new MenuStruct(E_MENU_ID.CALIBRATION, "ID_CALIBRATION", null, E_PIN.CALIBRATION,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_PERFORM_CALIBRATION",MD.PerformCalibration,null,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_CHANGE_CAL_PIN",MD.SetNewCalPIN,null,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_NEXT_DUE_ON",MD.SetNextCalDate ,MD.GetNextCalDate ,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionCheckbox("ID_NOTIFICATION",null,null,null,MD.GetCalDateNotificationState,MD.SetCalDateNotificationState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_SET_LAST_CAL_DATE",MD.SetLastCalDate  ,MD.GetLastCalDate ,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BACKUP_CAL_DATA",MD.BackupCalDataFile,null,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_RESTORE_CAL_DATA",MD.RestoreLastGoodCal  ,null ,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));


            // Tagged E_PIN.CONFIGURATION. It holds a serial-number row pairing
            // MD.SetInstrumentSerialNo with MD.GetInstrumentSerialNo, and an area-of-use view with
            // choose, value and array delegates.
            MenuList.Add(new MenuStruct(   E_MENU_ID.CUSTOMISE, "ID_CUSTOMISE", null, E_PIN.CONFIGURATION,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_SERIAL_NUMBER", MD.SetInstrumentSerialNo, MD.GetInstrumentSerialNo, E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionView("ID_AREA_OF_USE", MD.chooseAreaOfUse, null, MD.GetAreaOfUse, MD.GetAreaOfUseArray, E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));



            // The title is the literal text "Debounce" rather than an ID_ key. It is reached from
            // ENGINEERING's "Touch Screen" row. Its checkbox uses the six-argument
            // ListOptionCheckbox form, which names no target menu id.
            MenuList.Add(new MenuStruct(E_MENU_ID.DEBOUNCE_TIME, "Debounce", null, E_PIN.NULL,E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_STATE",null,null,null,MD.GetDebounceState ,MD.SetDebounceState),
                                                    new ListOption("ID_VALUE", MD.SetDebounceValue,MD.GetDebounceValue,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Tagged E_PIN.ENGINEERING and labelled mostly with literal English text rather than
            // ID_ keys; only the exit and minimise rows use keys. Several rows use the
            // two-argument form (label and delegate) with no getter or target. The "Rechargeable
            // Battery" row both calls MD.SetExtendedBatteryStatus and targets
            // RECHARGEABLE_BATTERY_STATUS.
            MenuList.Add(new MenuStruct(E_MENU_ID.ENGINEERING, "ID_ENGINEERING", null, E_PIN.ENGINEERING,E_MENU_BUTTONS.LastNext,null,
                                             new ListOption[][]
                                             {
                                                    new ListOption[]
                                                    {                                                    
                                                        new ListOption("Touch Screen",null,null,null, E_MENU_ID.DEBOUNCE_TIME),
                                                        new ListOption("Copy Data folder", MD.CopyDataFolder),
                                                        new ListOption("Copy Tasks folder", MD.CopyTasksFolder),
                                                        new ListOption("Copy CFiles folder", MD.CopyCFilesFolder),
                                                        new ListOption("Transfer Cal Data", MD.TransferCalData),
                                                        new ListOption("Reset Pressure Zero", MD.ResetPressureZero),
                                                        new ListOption("Rechargeable Battery", MD.SetExtendedBatteryStatus, null, null, E_MENU_ID.RECHARGEABLE_BATTERY_STATUS),
                                                        new ListOption("ID_EXIT_APPLICATION", MD.SetDiagnosticsMode),
                                                        new ListOption("ID_MINIMISE_APPLICATION", MD.SetMinimiseApp),
                                                    }
                                             }
                                        ));
            // Also tagged E_PIN.ENGINEERING, with the literal title "STATUS". It holds thirty
            // getter rows in the three-argument form with a null first delegate, then a "Save to
            // USB" action row. The "Flags" row leads to BATTERY_FLAGS.
            MenuList.Add(new MenuStruct(E_MENU_ID.RECHARGEABLE_BATTERY_STATUS, "STATUS", null, E_PIN.ENGINEERING, E_MENU_BUTTONS.LastNext, null,
                                             new ListOption[][]
                                             {
                                                    new ListOption[]
                                                    {                                                    
                                                        new ListOption("IO Signal", null, MD.GetIOSignalStatus),
                                                        new ListOption("ControlStatus", null, MD.GetBatteryControlStatus),
                                                        new ListOption("Device Type", null, MD.GetBatteryDeviceType),
                                                        new ListOption("FW Version", null, MD.GetBatteryFWVersion),
                                                        new ListOption("HW Version", null, MD.GetBatteryHWVersion),
                                                        new ListOption("At Rate", null, MD.GetBatteryAtRate),
                                                        new ListOption("Unfiltered SOC", null, MD.GetBatteryUnfilteredSOC),
                                                        new ListOption("Temperature", null, MD.GetBatteryTemperature, E_MENU_ID.RECHARGEABLE_BATTERY_STATUS),
                                                        new ListOption("Voltage", null, MD.GetBatteryVoltageEx),
                                                        new ListOption("Flags", null, MD.GetBatteryFlags,E_MENU_ID.BATTERY_FLAGS),
                                                        new ListOption("Nom Available Capacity", null, MD.GetBatteryNomAvailableCapacity),
                                                        new ListOption("Full Available Capacity", null, MD.GetBatteryFullAvailableCapacity),
                                                        new ListOption("Remaining Capacity", null, MD.GetBatteryRemainingCapacity),
                                                        new ListOption("Full Charge Capacity",null, MD.GetBatteryFullChargeCapacity),
                                                        new ListOption("Average Current", null, MD.GetBatteryAverageCurrent),
                                                        new ListOption("Time To Empty", null, MD.GetBatteryTimeToEmpty),
                                                        new ListOption("Filtered FCC", null, MD.GetBatteryFilteredFCC),
                                                        new ListOption("Standby Current", null, MD.GetBatteryStandbyCurrent),
                                                        new ListOption("Unfiltered FCC", null, MD.GetBatteryUnfilteredFCC),
                                                        new ListOption("Max Load Current", null, MD.GetBatteryMaxLoadCurrent),
                                                        new ListOption("Unfiltered RM", null, MD.GetBatteryUnfilteredRM),
                                                        new ListOption("Filtered RM", null, MD.GetBatteryFilteredRM),
                                                        new ListOption("Average Power", null, MD.GetBatteryAveragePower),
                                                        new ListOption("Internal Temp", null, MD.GetBatteryInternalTemperature),
                                                        new ListOption("Cycle Count", null, MD.GetBatteryCycleCount),
                                                        new ListOption("State Of Charge", null, MD.GetBatteryStateOfCharge),
                                                        new ListOption("State Of Health", null, MD.GetBatteryStateOfHealth),
                                                        new ListOption("Passed Charge", null, MD.GetBatteryPassedCharge),
                                                        new ListOption("DOD0", null, MD.GetBatteryDOD0),
                                                        new ListOption("Self Discharge Current", null, MD.GetBatterySelfDischargeCurrent),
                                                        new ListOption("Save to USB", MD.SaveRechargeableToUSB),
                                                    }
                                             }
                                        ));
            // Sixteen rows, one getter per label, none with a target menu. Unlike the
            // ENGINEERING-tagged menu that leads here, this one carries E_PIN.NULL.
            MenuList.Add(new MenuStruct(E_MENU_ID.BATTERY_FLAGS, "BATTERY FLAGS", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                             new ListOption[][]
                                             {
                                                    new ListOption[]
                                                    {                                                    
                                                        new ListOption("DSG", null, MD.GetBatteryDSG),
                                                        new ListOption("SOCF", null, MD.GetBatterySOCF),
                                                        new ListOption("SOC1", null, MD.GetBatterySOC1),
                                                        new ListOption("HW0", null, MD.GetBatteryHW0),
                                                        new ListOption("HW1", null, MD.GetBatteryHW1),
                                                        new ListOption("TDD", null, MD.GetBatteryTDD),
                                                        new ListOption("ISD", null, MD.GetBatteryISD),
                                                        new ListOption("OCVTAKEN", null, MD.GetBatteryOCVTAKEN),
                                                        new ListOption("CHG", null, MD.GetBatteryCHG),
                                                        new ListOption("FC", null, MD.GetBatteryFC),
                                                        new ListOption("RSVD", null, MD.GetBatteryRSVD),
                                                        new ListOption("CHG_INH", null, MD.GetBatteryCHG_INH),
                                                        new ListOption("BATLOW", null, MD.GetBatteryBATLOW),
                                                        new ListOption("BATHI", null, MD.GetBatteryBATHI),
                                                        new ListOption("OTD",null, MD.GetBatteryOTD),
                                                        new ListOption("OTC", null, MD.GetBatteryOTC)
                                                    }
                                             }
                                        ));


            // Four rows. The application, OS and boot-loader rows each pair an action delegate
            // with a version getter; the P1 sensor firmware row has an action but no getter.
            MenuList.Add(new MenuStruct(E_MENU_ID.UPGRADE, "ID_UPGRADE", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_APPLICATION",MD.UpgradeFirmware,MD.GetApplicationVersioNo,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_OPERATING_SYSTEM",MD.OSUpgradeFunction,MD.GetOsBuild,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BOOT_LOADER",MD.InstallWithOS,MD.GetBooterBuild,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_P1_SENSOR_FIRMWARE",MD.UpgradeP1Firmware,null ,E_MENU_ID.NO_MENU_NEXT), 
                                                  
                                                }
                                             }
                                        ));
        }
        /// <summary>
        /// Adds the measure-channel menus: PRV options with and without units, the process list
        /// with and without units, six pressure settings variants, and the leak test, zero, tare,
        /// offset, alarm, filter, scaling and high-alarm detail menus. Four row objects are built
        /// once at the start and placed into several menus, so those menus share the very same
        /// ListOption instances rather than copies.
        /// </summary>
        public static void CreateMeasureChannelMenus()
        {
             // When the flag is already set, the four shared rows below are not built again, so
             // the existing menus keep the instances made on the first call.
             if (MeasureChannelMenusCreated) return;

             MeasureChannelMenusCreated = true;

             // ListOptionView is stored in ListOption arrays, so it derives from the ListOption
             // class. TempList is therefore one object held by PRV_FUNCTION_OPTIONS,
             // MEASURE_PROCESS and all six pressure menus, and any state kept on it is seen by all
             // of them. It has no array getter, unlike TempType and TempResolution.
             ListOptionView TempList = new ListOptionView("ID_UNITS",MD.ChooseUnits,null,MD.GetUnitsString);
             // Leads to MEASURE_PROCESS and has no delegates. The same instance sits in both PRV
             // option menus and in all six pressure menus.
             ListOption TempItem = new ListOption("ID_PROCESS",null,null,null,E_MENU_ID.MEASURE_PROCESS);
             // A relief-valve type view shared by PRV_FUNCTION_OPTIONS,
             // PRV_FUNCTION_OPTIONS_NO_UNITS and the two _PRV pressure menus.
             ListOptionView TempType = new ListOptionView("ID_RELIEFVALVE_TYPE", MD.ChooseReliefValveType,null,MD.GetReliefValveType,MD.GetReliefValveTypeArray);
             // Present in all six pressure menus. It sits just before the sealed-gauge checkbox,
             // or just before TempType in the two _PRV menus.
             ListOptionView TempResolution = new ListOptionView("ID_RESOLUTION",MD.ChooseDisplayResolution,null,MD.GetDisplayResolution,MD.GetDisplayResolutionArray);           
             
            // Units, the process link and relief-valve type, with an Ok button. The _NO_UNITS
            // variant below is the same except that TempList is left out.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRV_FUNCTION_OPTIONS, "ID_MEASURE_OPTIONS", null, E_PIN.NULL,E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,
                                                    TempType
                                                }
                                             }
                                        ));

            // Same buttons and rows as PRV_FUNCTION_OPTIONS minus TempList, using the shared
            // TempItem and TempType instances.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRV_FUNCTION_OPTIONS_NO_UNITS, "ID_MEASURE_OPTIONS", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    TempItem,
                                                    TempType
                                                }
                                             }
                                        ));

            // Tare, alarm, filter and scaling are checkbox rows. Each takes a settings getter, a
            // state getter and setter, and a detail menu; alarm, filter and scaling also pass a
            // trailing 400 that tare does not. Each detail menu repeats the same state getter and
            // setter on its ID_STATE row, so both checkboxes are bound to the same delegates.
            MenuList.Add(new MenuStruct(E_MENU_ID.MEASURE_PROCESS, "ID_PROCESS",null, E_PIN.NULL,E_MENU_BUTTONS.LastNext,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    TempList,
                                                    new ListOptionCheckbox("ID_TARE",null,null,MD.GetTareValue,MD.GetTareState,MD.SetTareState,E_MENU_ID.PROCESS_TARE),
                                                    new ListOptionCheckbox("ID_ALARM",null,null,MD.GetAlarmSettings,MD.GetAlarmState,MD.SetAlarmState,E_MENU_ID.PROCESS_ALARM,400),
                                                    new ListOptionCheckbox("ID_FILTER",null,null,MD.GetFilterSettings,MD.GetFilterState,MD.SetFilterState,E_MENU_ID.PROCESS_FILTER,400),
                                                    new ListOptionCheckbox("ID_SCALING", null, null, MD.GetScalingSettings, MD.GetScalingState, MD.SetScalingState, E_MENU_ID.PROCESS_SCALING, 400)
                                                }
                                             }
                                        ));

            // The same four checkbox rows without TempList. It is built with the five-argument
            // constructor, so unlike MEASURE_PROCESS no button set is passed.
            MenuList.Add(new MenuStruct(E_MENU_ID.MEASURE_PROCESS_NO_UNITS, "ID_PROCESS",null, E_PIN.NULL,
                                         new ListOption[][]
                                     {
                                        new ListOption[]
                                        {                                                    

                                            new ListOptionCheckbox("ID_TARE",null,null,MD.GetTareValue,MD.GetTareState,MD.SetTareState,E_MENU_ID.PROCESS_TARE),
                                            new ListOptionCheckbox("ID_ALARM",null,null,MD.GetAlarmSettings,MD.GetAlarmState,MD.SetAlarmState,E_MENU_ID.PROCESS_ALARM,400),
                                            new ListOptionCheckbox("ID_FILTER",null,null,MD.GetFilterSettings,MD.GetFilterState,MD.SetFilterState,E_MENU_ID.PROCESS_FILTER,400),
                                            new ListOptionCheckbox("ID_SCALING", null, null, MD.GetScalingSettings, MD.GetScalingState, MD.SetScalingState, E_MENU_ID.PROCESS_SCALING, 400)
                                        }
                                     }
                                ));


            // The six pressure menus differ only in the rows added after TempItem, whether
            // TempType is included, and the button set. LKT adds leak test; ZERO adds zero;
            // ZERO_LKT adds leak test then zero; the two MEASURE_PROCESS menus add neither. The
            // two _PRV menus add TempType after TempResolution. Only PRESSURE_MEASURE_PROCESS uses
            // Ok; the rest use LastNext. Every one ends with its own new sealed-gauge checkbox
            // leading to PROCESS_OFFSET.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRESSURE_LKT, "ID_SETTINGS", null, E_PIN.NULL,E_MENU_BUTTONS.LastNext,null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,
                                                    new ListOption("ID_LEAK_TEST",null,null,null,E_MENU_ID.LEAK_TEST),   
                                                    TempResolution,
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,MD.GetPressureOffset,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.PROCESS_OFFSET)
                                                }
                                            }));

            // No leak-test or zero row, and an Ok button instead of LastNext. It keeps the shared
            // units, process and resolution rows.
            MenuList.Add(new MenuStruct(   E_MENU_ID.PRESSURE_MEASURE_PROCESS, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,    
                                                    TempResolution,
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,MD.GetPressureOffset,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.PROCESS_OFFSET)
                                                }
                                            }));

            

            // Adds a zero row leading to the ZERO menu between TempItem and TempResolution.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRESSURE_ZERO, "ID_SETTINGS", null, E_PIN.NULL,E_MENU_BUTTONS.LastNext,null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,
                                                    new ListOption("ID_ZERO",null,null,null,E_MENU_ID.ZERO),   
                                                    TempResolution,
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,MD.GetPressureOffset,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.PROCESS_OFFSET)
                                                }
                                            }));

            // Leak test comes before zero; both are new row objects here, not the ones in
            // PRESSURE_LKT or PRESSURE_ZERO.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRESSURE_ZERO_LKT, "ID_SETTINGS", null, E_PIN.NULL,E_MENU_BUTTONS.LastNext,null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,
                                                    new ListOption("ID_LEAK_TEST",null,null,null,E_MENU_ID.LEAK_TEST),
                                                    new ListOption("ID_ZERO",null,null,null,E_MENU_ID.ZERO),   
                                                    TempResolution,
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,MD.GetPressureOffset,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.PROCESS_OFFSET)
                                                }
                                            }));

            // Like PRESSURE_MEASURE_PROCESS but with LastNext buttons and the shared TempType
            // inserted after TempResolution.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRESSURE_MEASURE_PROCESS_PRV, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,
                                                    TempResolution,
                                                    TempType,
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,MD.GetPressureOffset,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.PROCESS_OFFSET)
                                                    
                                                }
                                            }));

            // Combines the zero row of PRESSURE_ZERO with the TempType row of the PRV variant, six
            // rows in all.
            MenuList.Add(new MenuStruct(E_MENU_ID.PRESSURE_ZERO_PRV, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    TempList,
                                                    TempItem,
                                                    new ListOption("ID_ZERO",null,null,null,E_MENU_ID.ZERO),
                                                    TempResolution,
                                                    TempType,
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,MD.GetPressureOffset,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.PROCESS_OFFSET)
                                                }
                                            }));


            // Wait and test times, each a set/get pair with NO_MENU_NEXT, under an Ok button.
            MenuList.Add(new MenuStruct(   E_MENU_ID.LEAK_TEST, "ID_LEAK_TEST", null, E_PIN.NULL,E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_WAIT_TIME",MD.SetLeakWaitTime,MD.GetLeakWaitTime,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_TEST_TIME",MD.SetLeakTestTime,MD.GetLeakTestTime,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // The title key is ID_DISPLAY. Its one row calls MD.SetZero and shows
            // MD.GetCurrentReading, with a trailing 500 that the tare reading row also passes.
            MenuList.Add(new MenuStruct(   E_MENU_ID.ZERO, "ID_DISPLAY", null, E_PIN.NULL,E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOption("ID_ZERO",MD.SetZero,MD.GetCurrentReading,E_MENU_ID.NO_MENU_NEXT,500)
                                                }
                                             }
                                        ));

                // A state checkbox, then a reading row pairing MD.SetTareReadingValue with
                // MD.GetCurrentReading, then a value row pairing MD.SetTareValue with
                // MD.GetTareValue. MEASURE_PROCESS's tare row shows that same getter.
                MenuList.Add(new MenuStruct(E_MENU_ID.PROCESS_TARE, "ID_TARE", null, E_PIN.NULL, E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_STATE",null,null,null,MD.GetTareState,MD.SetTareState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_READING", MD.SetTareReadingValue, MD.GetCurrentReading, E_MENU_ID.NO_MENU_NEXT, 500),
                                                    new ListOption("ID_VALUE",MD.SetTareValue,MD.GetTareValue ,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));


            // Passes MD.SetPressureOfTheDayAndBack in the delegate slot after the Ok button set,
            // where most menus pass null. Its sealed-gauge checkbox uses the same
            // MD.GetOffsetState and MD.SetOffsetState pair as the pressure menus that lead here.
            MenuList.Add(new MenuStruct(   E_MENU_ID.PROCESS_OFFSET, "ID_ABS_OR_SG_MODE", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, MD.SetPressureOfTheDayAndBack,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_SEALED_GAUGE",null,null,null,MD.GetOffsetState,MD.SetOffsetState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_PRESSURE_OF_THE_DAY",MD.SetPressureOfTheDay,MD.GetPressureOfTheDay,E_MENU_ID.NO_MENU_NEXT,500)
                                                }
                                             }
                                        ));

            // State checkbox plus low and high limits. PROCESS_HIGH_ALARM below reuses the state
            // and high-limit delegates but drops the low row.
            MenuList.Add(new MenuStruct(   E_MENU_ID.PROCESS_ALARM, "ID_ALARM", null, E_PIN.NULL,E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_STATE",null,null,null,MD.GetAlarmState,MD.SetAlarmState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_LOW_ALARM",MD.SetAlarmLow,MD.GetAlarmLow,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_HIGH_ALARM",MD.SetAlarmHigh,MD.GetAlarmHigh,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));


            // State checkbox, band and time constant, each with a set/get pair. This menu uses
            // LastNext, while the tare and alarm detail menus use Ok.
            MenuList.Add(new MenuStruct(E_MENU_ID.PROCESS_FILTER, "ID_FILTER", null, E_PIN.NULL,E_MENU_BUTTONS.LastNext,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_STATE",null,null,null,MD.GetFilterState,MD.SetFilterState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_BAND",MD.SetFilterBand,MD.GetFilterBand ,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_TIME_CONSTANT",MD.SetFilterTimeConst,MD.GetFilterTimeConst ,E_MENU_ID.NO_MENU_NEXT)
                                                }
                                             }
                                        ));

            // A state checkbox, two measured/displayed point pairs (X1 and Y1, X2 and Y2) and a
            // label, all set/get pairs. SOURCE_FUNCTION_SETTINGS also leads here, so source and
            // measure channels share this one menu.
            MenuList.Add(new MenuStruct(E_MENU_ID.PROCESS_SCALING, "ID_SCALING", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOptionCheckbox("ID_STATE",null,null,null,MD.GetScalingState,MD.SetScalingState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_MEASURED_X1",MD.SetScalingX1,MD.GetScalingX1,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DISPLAYED_Y1",MD.SetScalingY1,MD.GetScalingY1,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_MEASURED_X2",MD.SetScalingX2,MD.GetScalingX2,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DISPLAYED_Y2",MD.SetScalingY2,MD.GetScalingY2,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_LABEL", MD.SetScalingLabel, MD.GetScalingLabel,E_MENU_ID.NO_MENU_NEXT)
                                                }
                                             }
                                        ));

            // A state checkbox and high limit only, with the same delegates as the matching rows
            // of PROCESS_ALARM.
            MenuList.Add(new MenuStruct(   E_MENU_ID.PROCESS_HIGH_ALARM, "ID_ALARM", null, E_PIN.NULL,E_MENU_BUTTONS.Ok,null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {                                                    
                                                    new ListOptionCheckbox("ID_STATE",null,null,null,MD.GetAlarmState,MD.SetAlarmState,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_HIGH_ALARM",MD.SetAlarmHigh,MD.GetAlarmHigh,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

        }

        /// <summary>
        /// Adds the source-channel menus. These are the function settings; an AUTOMATION_PROCESS
        /// entry with an empty title and no rows; five automation setups (nudge, ramp, PC step,
        /// defined step, span check); and two loop and output power menus that pass
        /// MD.ApplyLoopPowerSettings.
        /// </summary>
        public static void CreateSourceChannelMenus()
        {
            if (SourceChannelMenusCreated) return;
            SourceChannelMenusCreated = true;


            // The automation row shows MD.GetSourceProcess and leads to AUTOMATION_PROCESS. The
            // scaling checkbox is built exactly as in MEASURE_PROCESS and leads to
            // PROCESS_SCALING, a menu CreateMeasureChannelMenus adds.
            MenuList.Add(new MenuStruct(E_MENU_ID.SOURCE_FUNCTION_SETTINGS, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOption("ID_AUTOMATION",null,MD.GetSourceProcess,E_MENU_ID.AUTOMATION_PROCESS),
                                                    new ListOptionCheckbox("ID_SCALING", null, null, MD.GetScalingSettings, MD.GetScalingState, MD.SetScalingState, E_MENU_ID.PROCESS_SCALING, 400)
                                                }
                                             }
                                        ));
            // The cast gives the null a type, so overload resolution picks the constructor whose
            // last parameter is ListOption[][]. A bare null converts to any reference type and
            // could match more than one overload.
            MenuList.Add(new MenuStruct(E_MENU_ID.AUTOMATION_PROCESS, "",null, E_PIN.NULL,(ListOption[][])null));

            // Each automation menu starts with an ID_PROCESS view wired to MD.ChooseSourceProcess,
            // MD.GetSourceProcess and MD.GetSourceProcessArray. It is built as a new object in
            // every menu, not shared as in the measure menus. The rows after it hold that setup's
            // values; nudge has only a step size.
            MenuList.Add(new MenuStruct(   E_MENU_ID.AUTOMATION_NUDGE, "ID_AUTOMATION", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_PROCESS",MD.ChooseSourceProcess,null,MD.GetSourceProcess,MD.GetSourceProcessArray,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_STEP_SIZE",MD.SetNudgeStepSize,MD.GetNudgeStepSize,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Start, end, travel and dwell set/get pairs, then an auto-repeat checkbox in the
            // six-argument form, which names no target menu.
            MenuList.Add(new MenuStruct(   E_MENU_ID.AUTOMATION_RAMP, "ID_AUTOMATION", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_PROCESS",MD.ChooseSourceProcess,null,MD.GetSourceProcess,MD.GetSourceProcessArray,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_START",MD.SetRampLow,MD.GetRampLow,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_END",MD.SetRampHigh,MD.GetRampHigh,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_TRAVEL",MD.SetRampTravel,MD.GetRampTravel,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DWELL",MD.SetRampDwell,MD.GetRampDwell,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionCheckbox("ID_AUTO_REPEAT",null,null,null,MD.GetRampRepeat,MD.SetRampRepeat)
                                                }
                                             }
                                        ));

            // Low, high, step size and dwell rows, then auto-repeat. Defined step below has the
            // same layout with its own MD.*DefStep* delegates.
            MenuList.Add(new MenuStruct(E_MENU_ID.AUTOMATION_PCSTEP, "ID_AUTOMATION", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_PROCESS",MD.ChooseSourceProcess,null,MD.GetSourceProcess,MD.GetSourceProcessArray,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_LOW",MD.SetPCStepLow,MD.GetPCStepLow,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_HIGH",MD.SetPCStepHigh,MD.GetPCStepHigh,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_STEP_SIZE",MD.SetPCStepSize,MD.GetPCStepSize,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DWELL",MD.SetPCStepDwell,MD.GetPCStepDwell,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionCheckbox("ID_AUTO_REPEAT",null,null,null,MD.GetPCStepRepeat,MD.SetPCStepRepeat)
                                                }
                                             }
                                        ));


            MenuList.Add(new MenuStruct(   E_MENU_ID.AUTOMATION_DEFSTEP, "ID_AUTOMATION", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_PROCESS",MD.ChooseSourceProcess,null,MD.GetSourceProcess,MD.GetSourceProcessArray,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_LOW",MD.SetDefStepLow,MD.GetDefStepLow,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_HIGH",MD.SetDefStepHigh,MD.GetDefStepHigh,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_STEP_SIZE",MD.SetDefStepSize,MD.GetDefStepSize,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DWELL",MD.SetDefStepDwell,MD.GetDefStepDwell,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOptionCheckbox("ID_AUTO_REPEAT",null,null,null,MD.GetDefStepRepeat,MD.SetDefStepRepeat)
                                                }
                                             }
                                        ));

            // Low, high and dwell only. There is no step size or auto-repeat row, unlike the two
            // step menus.
            MenuList.Add(new MenuStruct(   E_MENU_ID.AUTOMATION_SPANCHECK, "ID_AUTOMATION", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, null,
                                             new ListOption[][]
                                             {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_PROCESS",MD.ChooseSourceProcess,null,MD.GetSourceProcess,MD.GetSourceProcessArray,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_LOW",MD.SetSpanCheckLow,MD.GetSpanCheckLow,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_HIGH",MD.SetSpanCheckHigh,MD.GetSpanCheckHigh,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DWELL",MD.SetSpanCheckDwell,MD.GetSpanCheckDwell,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                             }
                                        ));

            // Uses the eight-argument overload: Ok button, MD.ApplyLoopPowerSettings in the
            // delegate slot, a null, then the rows. Its single view row has a choose delegate and
            // a display getter but no array getter.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_24V_LOOP, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, MD.ApplyLoopPowerSettings, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_INTERNAL_LOOP_POWER", MD.ChooseCH2Volts, null, MD.GetLoopPowerSelectionString)                                                 
                                                }
                                            }
                ));

            // Same shape as DOC_24V_LOOP, including MD.ApplyLoopPowerSettings, but its one row
            // uses MD.ChooseCH1Volts and MD.GetCH1VoltsSelectionString.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_10V_24V_OUTPUT, "ID_SETTINGS", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, MD.ApplyLoopPowerSettings, null,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOptionView("ID_VOLTS_OUTPUT", MD.ChooseCH1Volts, null, MD.GetCH1VoltsSelectionString)                                                 
                                                }
                                            }
                ));
        }
   
        /// <summary>
        /// Adds the data log tree. It contains the DATALOG root; setup and LOG_ANALYSIS, which have
        /// the same rows and different start delegates and share DATALOG_SETUP_STORAGE; transfer;
        /// memory status; playback with its storage and file details; and erase with its storage
        /// choice. This method is also the delegate of the dashboard's Data Logging option, so it
        /// can run from there as well as from Create. Its flag makes either path add the group only
        /// once.
        /// </summary>
        static private void CreateDataLogMenus()
        {
            if (DataLogMenusCreated) return;
            DataLogMenusCreated = true;
            // Setup and recall call MD.ClearLogFilename; transfer, erase and memory status call
            // MD.SetupStorageArea. Each row also names the menu it leads to, so every row pairs
            // one action with one navigation.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DATALOG, "ID_DATA_LOGGING", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_SETUP", MD.ClearLogFilename, null, E_MENU_ID.DATALOG_SETUP),
                                                    new ListOption("ID_RECALL", MD.ClearLogFilename, null, E_MENU_ID.DATALOG_PLAYBACK),
                                                    new ListOption("ID_TRANSFER", MD.SetupStorageArea, null,  E_MENU_ID.DATALOG_TRANSFER),
                                                    new ListOption("ID_ERASE", MD.SetupStorageArea, null, E_MENU_ID.DATALOG_ERASE),
                                                    new ListOption("ID_MEMORY_STATUS", MD.SetupStorageArea, null, E_MENU_ID.MEMORY_STATUS)
                                                 }
                                             }
                                        ));


            // Ok button with MD.StartDataLogging in the delegate slot. The filename row is a
            // ListOptionSubImage with MD.GetDataLogFilename and MD.GetFileStoreText, leading to
            // DATALOG_SETUP_STORAGE. The trigger is a view with choose, value and array delegates,
            // and the period is a set/get pair.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DATALOG_SETUP, "ID_SETUP", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, MD.StartDataLogging,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOptionSubImage("ID_LOG_FILENAME", null, null, MD.GetDataLogFilename,MD.GetFileStoreText,E_MENU_ID.DATALOG_SETUP_STORAGE),
                                                    new ListOptionView("ID_TRIGGER",MD.ChooseDataLogTrigger,null,MD.GetDataLogTrigger,MD.GetDataLogTriggerArray),
                                                    new ListOption("ID_PERIOD",MD.SetDataLogPeriod,MD.GetDataLogPeriod,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));
            #region ------------------------------------ Log Analysis
            // Row for row the same as DATALOG_SETUP, including the link to DATALOG_SETUP_STORAGE,
            // but with MD.StartLogAnalysis in the delegate slot. The rows are separate objects, so
            // editing one menu's rows leaves the other's unchanged.
            MenuList.Add(new MenuStruct(E_MENU_ID.LOG_ANALYSIS, "ID_SETUP", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, MD.StartLogAnalysis,
                                            new ListOption[][]
                                            {
                                                new ListOption[]
                                                {
                                                    new ListOptionSubImage("ID_LOG_FILENAME", null, null, MD.GetDataLogFilename,MD.GetFileStoreText,E_MENU_ID.DATALOG_SETUP_STORAGE),
                                                    new ListOptionView("ID_TRIGGER",MD.ChooseDataLogTrigger,null,MD.GetDataLogTrigger,MD.GetDataLogTriggerArray),
                                                    new ListOption("ID_PERIOD",MD.SetDataLogPeriod,MD.GetDataLogPeriod,E_MENU_ID.NO_MENU_NEXT),
                                                }
                                            }
                                        ));
            #endregion
            // Two storage rows. USB calls MD.SetDataLogFilenameUSB and shows
            // MD.GetUsbStickPresent; internal calls MD.SetDataLogFilenameInternal and has no
            // getter. DATALOG_PLAYBACK_STORAGE and DATALOG_ERASE_STORAGE follow the same
            // USB-then-internal pattern.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DATALOG_SETUP_STORAGE, "ID_SETUP", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_USB_STICK", MD.SetDataLogFilenameUSB,MD.GetUsbStickPresent,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_INTERNAL", MD.SetDataLogFilenameInternal,null, E_MENU_ID.NO_MENU_NEXT)
                                                 }
                                             }
                                        ));


            // USB and serial rows. Each pairs a transfer delegate with a readiness getter,
            // MD.GetUsbStickPresent or MD.GetRS232Ready.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DATALOG_TRANSFER, "ID_TRANSFER", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_USB_STICK",MD.TransferUsbStick,MD.GetUsbStickPresent,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_SERIAL_PORT",MD.TransferRS232,MD.GetRS232Ready,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));


            // Reached from DATALOG and from all four STATUS variants in CreateConfigurationMenus.
            // Both rows are getters only: internal space and USB stick space.
            MenuList.Add(new MenuStruct(E_MENU_ID.MEMORY_STATUS, "ID_MEMORY_STATUS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_INTERNAL", null, MD.GetInternalSpace,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_USB_STICK", null, MD.GetUsbStickSpace,E_MENU_ID.NO_MENU_NEXT)
                                                 }
                                             }
                                        ));

            // MD.StartPlayback sits in the delegate slot after the Ok button set. The filename row
            // leads to DATALOG_PLAYBACK_STORAGE, and the details row leads to FILE_DETAILS.
            MenuList.Add(new MenuStruct(E_MENU_ID.DATALOG_PLAYBACK, "ID_LOG_PLAYBACK", null, E_PIN.NULL, E_MENU_BUTTONS.Ok, MD.StartPlayback,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOptionSubImage("ID_LOG_FILENAME", null, null, MD.GetDataLogFilename,MD.GetFileStoreText,E_MENU_ID.DATALOG_PLAYBACK_STORAGE),
                                                    new ListOption("ID_LOG_FILE_DETAILS", null, null, E_MENU_ID.FILE_DETAILS),
                                                 }
                                             }
                                        ));


            // Same USB and internal layout as DATALOG_SETUP_STORAGE, wired to
            // MD.SetPlaybackFilenameUSB and MD.SetPlaybackFilenameInternal.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DATALOG_PLAYBACK_STORAGE, "ID_LOG_PLAYBACK", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_USB_STICK", MD.SetPlaybackFilenameUSB,MD.GetUsbStickPresent,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_INTERNAL", MD.SetPlaybackFilenameInternal,null, E_MENU_ID.NO_MENU_NEXT)
                                                 }
                                             }
                                        ));

            // The filename row uses the same getters as in setup but names NO_MENU_NEXT. The start
            // time and point count come from MD.GetPlaybackStart and MD.GetPlaybackPoints.
            MenuList.Add(new MenuStruct(   E_MENU_ID.FILE_DETAILS, "ID_LOG_FILE_DETAILS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOptionSubImage("ID_LOG_FILENAME", null, null, MD.GetDataLogFilename,MD.GetFileStoreText, E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_LOG_START_TIME", null, MD.GetPlaybackStart, E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_LOG_NUM_POINTS", null, MD.GetPlaybackPoints, E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));

            // Erase-single leads to DATALOG_ERASE_STORAGE. Erase-internal calls MD.EraseInternal
            // and, being built with the three-argument form, names no target menu.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DATALOG_ERASE, "ID_LOG_ERASE_MENU", null, E_PIN.NULL, 
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_ERASE_SINGLE", null, null, E_MENU_ID.DATALOG_ERASE_STORAGE),
                                                    new ListOption("ID_ERASE_INTERNAL", MD.EraseInternal, null)
                                                 }
                                             }
                                        ));


            // USB and internal rows calling MD.EraseSingleLogFilesUSB and
            // MD.EraseSingleLogFilesInternal; only the USB row has a getter.
            MenuList.Add(new MenuStruct(E_MENU_ID.DATALOG_ERASE_STORAGE, "ID_LOG_ERASE_MENU", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                    new ListOption("ID_USB_STICK", MD.EraseSingleLogFilesUSB,MD.GetUsbStickPresent,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_INTERNAL", MD.EraseSingleLogFilesInternal, null, E_MENU_ID.NO_MENU_NEXT)
                                                 }
                                             }
                                        ));



        }

        /// <summary>
        /// Adds OBSERVED_SETTINGS with two views. The units view has a label setter and getter but
        /// no array getter; the resolution view also has an array getter.
        /// </summary>
        static private void CreateObservedChannelMenus()
        {
            if (ObservedChannelMenusCreated) return;
            ObservedChannelMenusCreated = true;
            MenuList.Add(new MenuStruct(E_MENU_ID.OBSERVED_SETTINGS, "ID_OBSERVED_SETTINGS", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOptionView("ID_UNITS",MD.SetObservedFunctionLabel,null,MD.GetObservedFunctionLabel),
                                                     new ListOptionView("ID_RESOLUTION",MD.ChooseObservedDisplayResolution,null,MD.GetObservedFunctionResolution,MD.GetObservedDisplayResolutionArray),                                                     
                                                 }
                                             }
                                        ));


        }

        /// <summary>
        /// Adds ADVANCED_FILES: save, recall, clear and delete settings, each a single action with
        /// NO_MENU_NEXT. The dashboard outside ANALYSIS mode and the SETTINGS list both point here.
        /// </summary>
        private static void CreateFileSetupMenus()
        {
           if (FileSetupMenusCreated) return;
           FileSetupMenusCreated = true;
            MenuList.Add(new MenuStruct(E_MENU_ID.ADVANCED_FILES,"ID_FILES",null,E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_SAVE_SETTINGS",MD.SaveSettings,null,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_RECALL_SETTINGS",MD.RecallSettings,null,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_CLEAR_SETTINGS",MD.ClearCurrentSettings,null,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DELETE_SETTINGS",MD.DeleteSettingsFile,null,E_MENU_ID.NO_MENU_NEXT)
                                                 }
                                             }
                                        ));
        }

        /// <summary>
        /// Adds the documenting flow. It contains the DOCUMENTING root, DOC_CHAN_SETUP, the shared
        /// DOC_CHANNEL and DOC_SCALING editors, the DOC_SUMMARY and DOC_SUMMARY_SHORT results
        /// menus, four switch-test detail variants and DOC_PROC_RANGE. The summary's details row
        /// leads to DOC_TEXT_ENTRY_1, which CreateTextEntryMenu adds.
        /// </summary>
        private static void CreateDocumentingMenus()
        {
            if (DocumentingMenusCreated) return;
            DocumentingMenusCreated = true;

            // Two rows. Analysis calls MD.RunAnalysis and leads to DOC_CHAN_SETUP; run-procedure
            // calls MD.ShowProcListMenu with NO_MENU_NEXT.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOCUMENTING, "ID_DOCUMENTING", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_ANALYSIS",MD.RunAnalysis,null,E_MENU_ID.DOC_CHAN_SETUP),
                                                     new ListOption("ID_RUN_PROCEDURE",MD.ShowProcListMenu,null,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));

            // Start button with MD.StartAnalysis in the delegate slot. The six rows alternate: the
            // first, third and fifth carry channel labels 1, 3 and 5 with their own set/get
            // delegates. The second, fourth and sixth carry string.Empty as the label and no
            // delegates. All six lead to DOC_CHANNEL.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_CHAN_SETUP, "ID_DOC_CHAN_SETUP", null, E_PIN.NULL, E_MENU_BUTTONS.Start, MD.StartAnalysis,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_CHANNEL_1",MD.Ch1SetDel,MD.Ch1GetDel,E_MENU_ID.DOC_CHANNEL),
                                                     new ListOption(string.Empty,null,null,null,E_MENU_ID.DOC_CHANNEL),
                                                     new ListOption("ID_CHANNEL_3",MD.Ch3SetDel,MD.Ch3GetDel,E_MENU_ID.DOC_CHANNEL),
                                                     new ListOption(string.Empty,null,null,null,E_MENU_ID.DOC_CHANNEL),
                                                     new ListOption("ID_CHANNEL_5",MD.Ch5SetDel,MD.Ch5GetDel,E_MENU_ID.DOC_CHANNEL),
                                                     new ListOption(string.Empty,null,null,null,E_MENU_ID.DOC_CHANNEL),

                                                 }
                                             }
                                        ));


            // The one menu that every row of DOC_CHAN_SETUP, and the last two rows of
            // DOC_PROC_RANGE, lead to. Its rows name no channel, so the same delegates run
            // whichever row led here. The type, error and linearity views each have an array
            // getter.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_CHANNEL, "ID_DOC_CHAN_MENU", null, E_PIN.NULL, E_MENU_BUTTONS.LastNext, null,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOptionView("ID_DOC_CHAN_TYPE",MD.ChooseChanType,null,MD.GetChanType ,MD.GetChanTypeArray),
                                                     new ListOption("ID_DOC_CHAN_SCALING",null,MD.GetScalingInfo,E_MENU_ID.DOC_SCALING),
                                                     new ListOptionView("ID_DOC_CHAN_ERR_TYPE",MD.ChooseCalcType,null,MD.GetCalcType,MD.GetCalcTypeArray),
                                                     new ListOptionView("ID_DOC_CHAN_LIN_TYPE",MD.ChooseLinearity,null,MD.GetLinearity,MD.GetLinearityArray),
                                                     new ListOption("ID_DOC_CHAN_TOLERANCE",MD.SetTolerance,MD.GetTolerance,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));


            // Reference high and low, and input high and low. Each pairs a setter with a getter
            // whose result includes units.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SCALING, "ID_DOC_SCALE_MENU", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_REF_HIGH",MD.SetRefHigh,MD.GetRefHighWithUnits,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_REF_LOW",MD.SetRefLow,MD.GetRefLowWithUnits,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_INP_HIGH",MD.SetInputHigh,MD.GetInputHighWithUnits,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_INP_LOW",MD.SetInputLow,MD.GetInputLowWithUnits,E_MENU_ID.NO_MENU_NEXT)
                                                 }
                                             }
                                        ));

            // Start button with MD.StartTestProc in the delegate slot. The results row shows
            // MD.GetDocResult; the details row leads to DOC_TEXT_ENTRY_1. The exit row pairs
            // MD.ExitDoc with MD.GetExitDocString and names no target.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SUMMARY, "ID_DOC_RESULTS_MENU", null, E_PIN.NULL, E_MENU_BUTTONS.Start, MD.StartTestProc,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_VIEW_RESULTS",null,MD.GetDocResult,E_MENU_ID.DOC_PROC_RESULTS),
                                                     new ListOption("ID_DOC_VIEW_PROC",null,null,E_MENU_ID.DOC_PROC_OVERVIEW),
                                                     new ListOption("ID_ENTER_DETAILS",null, null, E_MENU_ID.DOC_TEXT_ENTRY_1),
                                                     new ListOption("ID_DOC_EXIT_PROC",MD.ExitDoc,MD.GetExitDocString)
                                                 }
                                             }
                                        ));

            // Built with buttons None and two nulls before the rows. Its two ListOptionDocColour
            // rows pair MD.ShowAsFoundResultsTable and MD.ShowAsLeftResultsTable with their
            // matching result getters.
            MenuList.Add(new MenuStruct(   E_MENU_ID.DOC_SUMMARY_SHORT, "ID_SUMMARY", null, E_PIN.NULL,E_MENU_BUTTONS.None,
                                         null,null,
                                         new ListOption[][]
                                         {
                                             new ListOption[]
                                             {
                                                 new ListOptionDocColour("ID_DOC_AS_FOUND",MD.ShowAsFoundResultsTable, MD.GetAsFoundResultWithNotPresent),
                                                 new ListOptionDocColour("ID_DOC_AS_LEFT",MD.ShowAsLeftResultsTable, MD.GetAsLeftResultWithNotPresent),
                                             }
                                         }
                                        ));


            // The four switch-test menus share their first four rows: start, end, initial state
            // and actuate. This one then adds actuate tolerance, hysteresis and hysteresis
            // tolerance. _CUSTOM adds actuate tolerance, de-actuate, its tolerance and repeat
            // cycles. _NO_RESET stops after actuate tolerance. _LEGACY adds de-actuate and shows
            // MD.GetSwActuateTol under the ID_DOC_CHAN_TOLERANCE label. All rows are getters with
            // NO_MENU_NEXT.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SWITCH_DETAILS, "ID_DOC_SWITCH_TEST", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_PROC_SW_START",null,MD.GetSwLow,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_PROC_SW_END",null,MD.GetSwHigh,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_INITIAL_STATE",null,MD.GetSwIntiialState,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE",null,MD.GetSwActuate,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE_TOL",null,MD.GetSwActuateTol,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_HYSTERESIS" ,null ,MD.GetSwHysteresis  ,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_HYST_TOL" ,null ,MD.GetSwHysteresisTol  ,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));

            // Eight rows. After actuate tolerance it adds de-actuate, de-actuate tolerance and
            // repeat cycles, instead of the hysteresis pair.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SWITCH_DETAILS_CUSTOM, "ID_DOC_SWITCH_TEST", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_PROC_SW_START",null,MD.GetSwLow,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_PROC_SW_END",null,MD.GetSwHigh,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_INITIAL_STATE",null,MD.GetSwIntiialState,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE",null,MD.GetSwActuate,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE_TOL",null,MD.GetSwActuateTol,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_DEACTUATE" ,null ,MD.GetSwDeActuate ,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_DEACTUATE_TOL" ,null ,MD.GetSwDeActuateTol ,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_REPEAT_TEST" ,null ,MD.GetSwRepeatCycles ,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));

            // The five rows every switch variant but _LEGACY starts with, and nothing more.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SWITCH_DETAILS_NO_RESET, "ID_DOC_SWITCH_TEST", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_PROC_SW_START",null,MD.GetSwLow,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_PROC_SW_END",null,MD.GetSwHigh,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_INITIAL_STATE",null,MD.GetSwIntiialState,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE",null,MD.GetSwActuate,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE_TOL",null,MD.GetSwActuateTol,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));

            // Six rows. There is no ID_DOC_ACTUATE_TOL row; the actuate tolerance getter appears
            // last, under the ID_DOC_CHAN_TOLERANCE label.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SWITCH_DETAILS_LEGACY, "ID_DOC_SWITCH_TEST", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_PROC_SW_START",null,MD.GetSwLow,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_PROC_SW_END",null,MD.GetSwHigh,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_INITIAL_STATE",null,MD.GetSwIntiialState,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_ACTUATE",null,MD.GetSwActuate,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_DEACTUATE" ,null ,MD.GetSwDeActuate ,E_MENU_ID.NO_MENU_NEXT),
                                                    new ListOption("ID_DOC_CHAN_TOLERANCE" ,null ,MD.GetSwActuateTol ,E_MENU_ID.NO_MENU_NEXT),
                                                 }
                                             }
                                        ));
            // Six getter rows. The first four have no target; the linearity and tolerance rows
            // lead to DOC_CHANNEL.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_RANGE, "ID_DEVIDE_UNDER_TEST", null, E_PIN.NULL,
                                             new ListOption[][]
                                             {
                                                 new ListOption[]
                                                 {
                                                     new ListOption("ID_DOC_OUT_HIGH",null, MD.GetProcRefHigh,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_OUT_LOW",null, MD.GetProcRefLow,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_INP_HIGH",null,MD.GetProcInputHigh,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_INP_LOW",null,MD.GetProcInputLow,E_MENU_ID.NO_MENU_NEXT),
                                                     new ListOption("ID_DOC_CHAN_LIN_TYPE" ,null ,MD.GetProcLinearity ,E_MENU_ID.DOC_CHANNEL),
                                                     new ListOption("ID_DOC_CHAN_TOLERANCE" ,null ,MD.GetProcError ,E_MENU_ID.DOC_CHANNEL),
                                                 }
                                             }
                                        ));

        }
      


        /// <summary>
        /// Adds five text rows labelled "1" to "5", split two, two and one over DOC_TEXT_ENTRY_1 to
        /// _3. Each row has its own set/get delegate pair and NO_MENU_NEXT. DOC_TEXT_ENTRY_1 is the
        /// one that DOC_SUMMARY's details row leads to.
        /// </summary>
        private static void CreateTextEntryMenu()
        {
            if (TextEntryMenuCreated) return;
            TextEntryMenuCreated = true;


            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_TEXT_ENTRY_1, "ID_DOC_TEXT_ENTRY", null, E_PIN.NULL,
                                         new ListOption[][]
                                         {
                                             new ListOption[]
                                             {
                                                new ListOption("1",MD.TextEntryCh1SetDel, MD.TextEntryCh1GetDel, E_MENU_ID.NO_MENU_NEXT),
                                                new ListOption("2",MD.TextEntryCh2SetDel, MD.TextEntryCh2GetDel, E_MENU_ID.NO_MENU_NEXT)
                                             }
                                         }
                                    ));

            // Rows "3" and "4", wired to MD.TextEntryCh3SetDel/GetDel and
            // MD.TextEntryCh4SetDel/GetDel.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_TEXT_ENTRY_2, "ID_DOC_TEXT_ENTRY", null, E_PIN.NULL,
                                         new ListOption[][]
                                         {
                                             new ListOption[]
                                             {
                                                new ListOption("3",MD.TextEntryCh3SetDel, MD.TextEntryCh3GetDel, E_MENU_ID.NO_MENU_NEXT),
                                                new ListOption("4",MD.TextEntryCh4SetDel, MD.TextEntryCh4GetDel, E_MENU_ID.NO_MENU_NEXT)
                                             }
                                         }
                                    ));

            // Holds only row "5", so this last page has one row where the other two have two.
            MenuList.Add(new MenuStruct(E_MENU_ID.DOC_TEXT_ENTRY_3, "ID_DOC_TEXT_ENTRY", null, E_PIN.NULL,
                                        new ListOption[][]
                                        {
                                             new ListOption[]
                                             {
                                                new ListOption("5",MD.TextEntryCh5SetDel, MD.TextEntryCh5GetDel, E_MENU_ID.NO_MENU_NEXT),
                                             }
                                        }
                                    ));

        }

        /// <summary>
        /// Adds DEVICES, the target of SETTINGS' ID_DEVICES row. It has one view row for USB client
        /// usage with choose, value and string-array delegates.
        /// </summary>
        private static void CreateDevicesMenus()
        {
            if (DevicesMenusCreated) return;
            DevicesMenusCreated = true;


            MenuList.Add(new MenuStruct(E_MENU_ID.DEVICES, "ID_DEVICES", null, E_PIN.NULL,
                                         new ListOption[][]
                                         {
                                             new ListOption[]
                                             {
                                                new ListOptionView("ID_USB_CLIENT_USAGE",MD.chooseUsbClientUsage,null,MD.GetUsbClientUsage,MD.GetUSBClientUsageStringArray),
                                             }
                                         }
                                    ));

        }

    }
}
