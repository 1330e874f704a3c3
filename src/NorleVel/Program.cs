using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Welvirix;
using Welvirix.UI.Forms;
using Welvirix.UI.Forms.Calibrator;
using Welvirix.UI.Forms.Utils;
using Welvirix.Utilities;
using Welvirix.Utilities.Keypads;

namespace NorleVel
{
    /// <summary>
    /// The program's start and the state it shares: the instrument, the main forms, the keypads
    /// and the navigation stack of forms above the dashboard.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// What the start found that the user must be told about.
        /// </summary>
        public struct StartState
        {
            public bool isCalibrationOverdue;
            public string calibrationOverdueDate;
            public bool isClockNotSet;
            public bool isOutOfCalibration;
            public bool isSWOSUpgradable;
            public bool isSWBootLoaderUpgradable;
        }

        #region Shared state
        public static DInstrument Instrument;
        public static GFormCalibrator formCalibrator;
        public static GFormCalibratorTasks formCalibratorTasks;
        public static GFormCalibratorChannel ChannelSettingsForm;
        public static GFormMenu dashboard;
        public static GFormHelp formHelp;
        public static NumericEntryForm NumericKeypadNew;
        public static QwertyEntryForm QwertyKeypad;
        public static PINEntryForm PINKeypad;
        public static TimeEntryForm TimeKeypad;
        public static DateEntryForm DateKeypad;
        public static SelectionListForm formSelectionList;
        public static SystemPowerStatusEx2 batteryStatus = new SystemPowerStatusEx2();
        public static BatteryStatusEx batteryStatusExtended;
        public static int powerIOStatus;
        public static StartState startState;
        public static bool isInitializing = true;
        public static bool isChangingFunctions;
        public static bool remoteMode;
        public static string selectedCaption = string.Empty;
        public static int ObjectCount;
        public static List<object> WelvirixTrash = new List<object>();
        private static GFormBanner banner;
        private static readonly List<GForm> navigationStack = new List<GForm>();
        private static bool nextMenuCancelled;
        #endregion

        /// <summary>
        /// The start: loads the instrument's settings, language, brand and theme, creates the forms
        /// and keypads and runs the calibrator's main screen.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Start();
            Application.Run(formCalibrator);
        }

        /// <summary>
        /// Creates the instrument and every form the code reaches through Program, then starts the calibrator.
        /// </summary>
        public static void Start()
        {
            Paths.SetDefaultCriticalFilesPath();
            Instrument = new DInstrument();
            DInstrument.LanguageLoad();
            DInstrument.BrandLoad();
            setTheme(Instrument.ReadInstrumentTheme());
            banner = new GFormBanner();
            NumericKeypadNew = new NumericEntryForm();
            QwertyKeypad = new QwertyEntryForm();
            PINKeypad = new PINEntryForm();
            TimeKeypad = new TimeEntryForm();
            DateKeypad = new DateEntryForm();
            formSelectionList = new SelectionListForm();
            formCalibrator = new GFormCalibrator();
            formCalibratorTasks = new GFormCalibratorTasks();
            ChannelSettingsForm = new GFormCalibratorChannel();
            formHelp = new GFormHelp();
            dashboard = new GFormMenu(formCalibrator);
            formCalibrator.StartUp();
            navigationAddToTop(formCalibrator);
        }

        #region Navigation
        /// <summary>
        /// Opens the menu with the given id on top of the stack, unless the next menu was cancelled.
        /// </summary>
        public static void navigationAddToTop(E_MENU_ID eMenuId)
        {
            if (navigationIsNextMenuCancelled())
            {
                navigationCancelNextMenu(false);
                return;
            }
            GFormMenu menu = new GFormMenu(eMenuId);
            if (!menu.isPinOK())
            {
                menu.removeFromStack();
                return;
            }
            navigationAddToTop(menu);
        }

        /// <summary>
        /// Puts a form on top of the stack and shows it.
        /// </summary>
        public static void navigationAddToTop(GForm form)
        {
            navigationStack.Remove(form);
            navigationStack.Add(form);
            navigationRaise(form);
        }

        /// <summary>
        /// Takes the top form off the stack and shows the one below it (refreshed if bRefresh).
        /// </summary>
        public static void navigationRemoveFromTop(bool bRefresh)
        {
            if (navigationStack.Count > 0)
            {
                GForm top = navigationStack[navigationStack.Count - 1];
                navigationStack.RemoveAt(navigationStack.Count - 1);
                top.removeFromStack();
            }
            GForm form = navigationGetTop();
            if (bRefresh && form != dashboard)
            {
                form.refreshLanguage();
            }
            navigationRaise(form);
        }

        /// <summary>
        /// Shows a form over the others, keeping the TopMost forms that are shown above it, as CE does.
        /// </summary>
        private static void navigationRaise(GForm form)
        {
            form.Show();
            form.BringToFront();
            foreach (Form topMost in Application.OpenForms)
            {
                if (topMost.TopMost && topMost.Visible)
                {
                    topMost.BringToFront();
                }
            }
        }

        /// <summary>
        /// The form on top: the dashboard when the stack is empty.
        /// </summary>
        public static GForm navigationGetTop()
        {
            return navigationStack.Count > 0 ? navigationStack[navigationStack.Count - 1] : dashboard;
        }

        /// <summary>
        /// Takes every form off the stack and shows the dashboard (home).
        /// </summary>
        public static void navigationRemoveAll()
        {
            while (navigationStack.Count > 0)
            {
                navigationRemoveFromTop(false);
            }
        }

        /// <summary>
        /// Takes the menus off the stack and shows the calibrator's main screen.
        /// </summary>
        public static void navigationShowCalibrator()
        {
            while (navigationStack.Count > 0 && navigationGetTop() != formCalibrator)
            {
                navigationRemoveFromTop(false);
            }
            navigationAddToTop(formCalibrator);
        }

        /// <summary>
        /// Shows the calibrator's first page (remote mode).
        /// </summary>
        public static void CalibratorSetPage()
        {
            navigationShowCalibrator();
            formCalibrator.SetPage();
        }

        /// <summary>
        /// Hides every form on the stack.
        /// </summary>
        public static void navigationHideAll()
        {
            foreach (GForm form in navigationStack)
            {
                form.Hide();
            }
            dashboard.Hide();
        }

        /// <summary>
        /// Enables or disables the user's input on every form.
        /// </summary>
        public static void navigationSetEnabled(bool bEnabled)
        {
            foreach (GForm form in navigationStack)
            {
                form.Enabled = bEnabled;
            }
            dashboard.Enabled = bEnabled;
        }

        /// <summary>
        /// The next menu that a menu item asks for is not opened.
        /// </summary>
        public static void navigationCancelNextMenu(bool bCancel)
        {
            nextMenuCancelled = bCancel;
        }

        public static bool navigationIsNextMenuCancelled()
        {
            return nextMenuCancelled;
        }

        /// <summary>
        /// Shows every open form's text in the language just loaded.
        /// </summary>
        public static void navigationResetLanguage()
        {
            dashboard.refreshLanguage();
            foreach (GForm form in navigationStack)
            {
                form.refreshLanguage();
            }
        }

        /// <summary>
        /// Shows the help form for the given context.
        /// </summary>
        public static void navigationShowHelp(int iContext)
        {
            formHelp.ShowHelp(iContext);
            navigationAddToTop(formHelp);
        }

        /// <summary>
        /// Builds the dashboard again for the current operating mode.
        /// </summary>
        public static void RegenerateDashboard()
        {
            GFormMenu old = dashboard;
            dashboard = new GFormMenu(formCalibrator);
            if (old != null)
            {
                old.removeFromStack();
            }
        }
        #endregion

        #region Banner
        public static void ShowBanner(bool bDisableControls, string sText, bool bCloseMe, Color color, int iTimeoutMillis)
        {
            banner.showBanner(bDisableControls, sText, bCloseMe, color, iTimeoutMillis);
        }

        public static void HideBanner()
        {
            banner.hideBanner();
        }

        public static void CloseBanner()
        {
            banner.hideBanner();
        }
        #endregion

        #region Theme and state
        /// <summary>
        /// Loads the colours and images of a theme and redraws the forms.
        /// </summary>
        public static void setTheme(E_THEME eTheme)
        {
            Colours.Setup(eTheme);
            ButtonIcons.SetResourcePath(eTheme);
            ListIcons.SetResourcePath(eTheme);
            GridIcons.SetResourcePath(eTheme);
            WindowIcons.SetResourcePath(eTheme);
            Backgrounds.SetResourcePath(eTheme);
            MessageBoxIcons.SetResourcePath(eTheme);
            DocumentingIcons.SetResourcePath(eTheme);
            StatusIcons.SetResourcePath(eTheme);
            if (formCalibrator != null)
            {
                SetBackground();
            }
        }

        /// <summary>
        /// Redraws the background of every form.
        /// </summary>
        public static void SetBackground()
        {
            formCalibrator.refreshBackground();
            dashboard.refreshBackground();
            foreach (GForm form in navigationStack)
            {
                form.refreshBackground();
            }
        }

        /// <summary>
        /// True when the start found something the user must be told about.
        /// </summary>
        public static bool isStartStateSet()
        {
            return startState.isCalibrationOverdue || startState.isClockNotSet || startState.isOutOfCalibration || isSWStateSet();
        }

        public static bool isSWStateSet()
        {
            return startState.isSWOSUpgradable || startState.isSWBootLoaderUpgradable;
        }
        #endregion

        /// <summary>
        /// Copies every file of a folder, and its subfolders, into another.
        /// </summary>
        public static void CopyFolderContents(string sSource, string sDestination)
        {
            Directory.CreateDirectory(sDestination);
            foreach (string file in Directory.GetFiles(sSource))
            {
                File.Copy(file, Path.Combine(sDestination, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(sSource))
            {
                CopyFolderContents(dir, Path.Combine(sDestination, Path.GetFileName(dir)));
            }
        }
    }
}
