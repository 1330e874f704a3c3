using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleVel;
using NorleVel.Main;
using Resco.UIElements;
using Resco.UIElements.Controls;
using SettingsFileData;
using Welvirix;
using Welvirix.Logging;
using Welvirix.MenuDelegates;
using Welvirix.UI.Controls;
using Welvirix.UI.Forms;
using Welvirix.UI.Panels;
using Welvirix.Utilities.Keypads;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// Menus and navigation: the dashboard and the menus GFormMenu builds from Menus, their items calling the
    /// MD delegates, the PIN gate and the keypads, driven as a user does on the started program.
    /// </summary>
    [Collection("Program")]
    public class MenuTests : IDisposable
    {
        private const string CFILES = "/NANDFlash/AMC/CFiles/";
        private readonly ProgramFixture p;

        public MenuTests(ProgramFixture fixture)
        {
            p = fixture;
            p.Run(() => Program.navigationRemoveAll());
        }

        /// <summary>Closes what a failed test left open (message boxes, keypads, menus) and shows the main screen again.</summary>
        public void Dispose()
        {
            p.Run(() =>
            {
                foreach (GMessageBox box in Application.OpenForms.OfType<GMessageBox>().ToList())
                {
                    box.Close();
                }
                Program.navigationRemoveAll();
                Program.navigationShowCalibrator();
            });
            p.Pump(300);
        }

        #region Driving the screens
        private static IEnumerable<UIElement> Tree(UIElement e)
        {
            yield return e;
            UIScrollView view = e as UIScrollView;
            if (view != null)
            {
                foreach (UIElement child in view.Children.Cast<UIElement>().ToList())
                {
                    foreach (UIElement d in Tree(child))
                    {
                        yield return d;
                    }
                }
            }
        }

        private static IEnumerable<UIElement> Elements(Form form)
        {
            return form.Controls.OfType<UIElementPanelControl>().SelectMany(c => c.Children.Cast<UIElement>()).SelectMany(Tree);
        }

        private GFormMenu Top
        {
            get { return p.Run(() => Program.navigationGetTop() as GFormMenu); }
        }

        /// <summary>Captions of the items on the menu's first page.</summary>
        private string[] Items()
        {
            return p.Run(() => ((GFormMenu)Program.navigationGetTop()).panelPageOne.Children.OfType<GPanelMenuItem>()
                .OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X).Select(i => i.Caption.Text).ToArray());
        }

        /// <summary>Touches the menu item with this caption (after the touch debounce).</summary>
        private void Tap(string sCaption)
        {
            for (int i = 0; i < 8 && !Items().Contains(sCaption); i++)
            {
                Footer(4);
            }
            p.Post(() =>
            {
                GPanelMenuItem item = ((GFormMenu)Program.navigationGetTop()).panelPageOne.Children.OfType<GPanelMenuItem>().First(i => i.Caption.Text == sCaption);
                item.GPanelMenuItem_Click(item, null);
            });
            p.Pump(300);
        }

        /// <summary>Chooses an entry of the list on the menu's second page.</summary>
        private void Choose(string sText)
        {
            p.Run(() => Elements(Program.navigationGetTop()).OfType<GPanelMenuItemRadio>().First(r => r.Caption.Text == sText)
                .Children.OfType<UIRadioButton>().First().PerformClick());
        }

        private string[] Choices()
        {
            return p.Run(() => Elements(Program.navigationGetTop()).OfType<GPanelMenuItemRadio>().Select(r => r.Caption.Text).ToArray());
        }

        /// <summary>Presses footer button n (1 Back, 2 Home, 3 and 4 the menu's own) of the top form.</summary>
        private void Footer(int n)
        {
            p.Run(() =>
            {
                GPanelFooter footer = Elements(Program.navigationGetTop()).OfType<GPanelFooter>().First();
                GUIButton button = n == 1 ? footer.getButton1() : n == 2 ? footer.getButton2() : n == 3 ? footer.getButton3() : footer.getButton4();
                Assert.True(button.Visible, "footer button " + n + " shown");
            });
            p.Post(() =>
            {
                GPanelFooter footer = Elements(Program.navigationGetTop()).OfType<GPanelFooter>().First();
                (n == 1 ? footer.getButton1() : n == 2 ? footer.getButton2() : n == 3 ? footer.getButton3() : footer.getButton4()).PerformClick();
            });
            p.Pump(300);
        }

        /// <summary>Types keys on the keypad that is open and presses OK.</summary>
        private void Keypad<T>(params string[] keys) where T : GForm
        {
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<T>().Any(f => f.Visible), 5000), typeof(T).Name + " shown");
            foreach (string key in keys)
            {
                if (key == "123")
                {
                    // the QWERTY keypad keeps its letters/digits page: go to the digits if they aren't shown
                    if (p.Run(() => Elements(Application.OpenForms.OfType<T>().First(f => f.Visible)).OfType<UIButton>().Any(b => b.Visible && b.Text == "0")))
                    {
                        continue;
                    }
                }
                UIButton button = p.Run(() => Elements(Application.OpenForms.OfType<T>().First(f => f.Visible)).OfType<UIButton>()
                    .FirstOrDefault(b => b.Visible && (b.Text == key || b.Name == key || (key == "123" && b.Name == "type")) && !(b is GUIButton)));
                Assert.True(button != null, "key " + key);
                p.Run(() => button.PerformClick());
            }
            p.Post(() => Elements(Application.OpenForms.OfType<T>().First(f => f.Visible)).OfType<GPanelFooter>().First().getButton3().PerformClick());
            p.Pump(300);
        }

        /// <summary>Answers the message box that is open with the button of this text id; returns its message.</summary>
        private string Answer(string sButtonId)
        {
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<GMessageBox>().Any(), 5000), "message box shown");
            string sBody = p.Run(() => string.Join(" ", Elements(Application.OpenForms.OfType<GMessageBox>().Last()).OfType<UILabel>().Select(l => l.Text)));
            UIButton button = p.Run(() => Elements(Application.OpenForms.OfType<GMessageBox>().Last()).OfType<UIButton>()
                .First(b => b.Text == DInstrument.Translate(sButtonId)));
            p.Post(() => button.PerformClick());
            p.Pump(300);
            return sBody;
        }

        /// <summary>A setting as the start reads it from the file.</summary>
        private static string Saved(string sFile, string sTable, string sKey)
        {
            AmcSettingsData data = new AmcSettingsData(CFILES + sFile, sTable);
            return data.Get(ref data.SettingsTable, sKey, "");
        }

        /// <summary>The value shown by the menu item with this caption.</summary>
        private string Value(string sCaption)
        {
            return p.Run(() => ((GFormMenu)Program.navigationGetTop()).panelPageOne.Children.OfType<GPanelMenuItemList>()
                .First(i => i.Caption.Text == sCaption).ValueCaption.Text);
        }

        /// <summary>Touches the check box of the menu item with this caption.</summary>
        private void Check(string sCaption)
        {
            p.Run(() => Tree(((GFormMenu)Program.navigationGetTop()).panelPageOne.Children.OfType<GPanelMenuItem>()
                .First(i => i.Caption.Text == sCaption)).First(e => e.Name == "checkPanel").PerformClick());
        }

        /// <summary>Sets the rollers of the time keypad that is open and presses OK.</summary>
        private void TimeKeypad(string sHour, string sMin, string sSec)
        {
            Assert.True(p.WaitFor(() => Program.TimeKeypad.Visible, 5000), "time keypad shown");
            p.Run(() =>
            {
                List<UIRoller> rollers = Elements(Program.TimeKeypad).OfType<UIRollerPanel>().First().Rollers.Cast<UIRoller>().ToList();
                rollers[0].SelectedItem = sHour;
                rollers[1].SelectedItem = sMin;
                rollers[2].SelectedItem = sSec;
            });
            Keypad<TimeEntryForm>();
        }

        /// <summary>Settings, Advanced, then the PIN typed on the PIN keypad.</summary>
        private void EnterPin(string sPin)
        {
            Tap("SETTINGS");
            Tap("ADVANCED");
            Keypad<PINEntryForm>(sPin.Select(c => c.ToString()).ToArray());
        }

        private static string UserPin()
        {
            string sPin;
            Program.Instrument.GetUserCalPIN(out sPin);
            return sPin;
        }

        private void CloseMessageBox()
        {
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<GMessageBox>().Any(), 5000), "message box shown");
            p.Run(() => Application.OpenForms.OfType<GMessageBox>().Last().Close());
            p.Pump(200);
        }

        [DllImport("AmcFunction")]
        private static extern int AmcStubCommand(string sLine);

        [DllImport("AmcFunction")]
        private static extern int AmcStubSendEvent(string sName, int w, int l);
        #endregion

        [Fact]
        public void DashboardOpensMenusThatPageAndGoBackAndHome()
        {
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));
            Assert.Equal(new[] { "CALIBRATOR", "DATA LOGGING", "FILES", "DOCUMENTING", "SETTINGS", "HELP" }, Items());

            Tap("SETTINGS");
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));
            Assert.Equal(new[] { "DATE", "TIME", "LANGUAGE", "INTENSITY" }, Items());
            Footer(4);
            Assert.Equal("THEME", Items()[0]);
            Footer(4);
            Assert.Equal(new[] { "STATUS", "DEVICES", "FILES", "ENABLE HOLD BUTTON" }, Items());
            Tap("STATUS");
            Assert.Equal("STATUS", p.Run(() => Top.Name));
            Footer(1);
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));
            Footer(3);
            Assert.Equal(new[] { "THEME", "BACKLIGHT", "AUTO SHUTDOWN", "TOUCH SCREEN" }, Items());
            Tap("BACKLIGHT");
            Assert.Equal(E_MENU_ID.BACKLIGHT, p.Run(() => Top.theMenuID));
            Footer(2);
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));

            Tap("SETTINGS");
            Footer(1);
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));
            p.Run(() => Program.navigationRemoveFromTop(true));
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));
        }
        [Fact]
        public void LanguageListsTheFilesPresentAndTheChoiceHoldsAfterARestart()
        {
            string sEnglish = "/NANDFlash/AMC/Languages/LanguageEnglish.lng";
            string sFrench = "/NANDFlash/AMC/Languages/LanguageFrench.lng";
            File.WriteAllLines(sFrench, File.ReadAllLines(sEnglish).Select(l => l.StartsWith("ID_SETTINGS,") ? "ID_SETTINGS,Reglages"
                : l.StartsWith("ID_EUROPE,") || l.StartsWith("ID_NORTH_AMERICA,") ? l + " (fr)" : l));
            try
            {
                Tap("SETTINGS");
                Tap("LANGUAGE");
                Assert.Equal(new[] { "Language english", "Language french" }, Choices());
                Choose("Language french");
                Assert.Equal(((int)E_LANGUAGE.LANGUAGE_FRENCH).ToString(), Saved("UserSettings.xml", "UserSettings", "SelectedLanguage"));
                Assert.Equal("Language french", Value("LANGUAGE"));
                Assert.EndsWith("(fr)", p.Run(() => MD.GetAreaOfUse()));
                Footer(1);
                Assert.Contains("REGLAGES", Items());
            }
            finally
            {
                p.Run(() => MD.SetLanguage(DInstrument.Translate("ID_LANGUAGE_ENGLISH")));
                File.Delete(sFrench);
            }
            Assert.Equal(((int)E_LANGUAGE.LANGUAGE_ENGLISH).ToString(), Saved("UserSettings.xml", "UserSettings", "SelectedLanguage"));
        }

        [Fact]
        public void ThemeIsSavedAndReadBack()
        {
            Tap("SETTINGS");
            Tap("THEME");
            Assert.Equal(new[] { "Dark", "Light" }, Choices());
            Choose("Light");
            Assert.Equal(((int)E_THEME.Light).ToString(), Saved("UserSettings.xml", "UserSettings", "InstrumentTheme"));
            Assert.Equal(E_THEME.Light, p.Run(() => Program.Instrument.ReadInstrumentTheme()));
            Assert.Equal("Light", Value("THEME"));
            Tap("THEME");
            Choose("Dark");
            Assert.Equal(E_THEME.Dark, p.Run(() => Program.Instrument.ReadInstrumentTheme()));
        }

        [Fact]
        public void BacklightIntensityAndTimeoutAreSetAndSaved()
        {
            Tap("SETTINGS");
            string sNew = Value("INTENSITY") == "25%" ? "75%" : "25%";
            Tap("INTENSITY");
            Assert.Equal(new[] { "25%", "50%", "75%", "100%" }, Choices());
            Choose(sNew);
            Assert.Equal(sNew, Value("INTENSITY"));
            Assert.Equal((sNew == "25%" ? 0 : 2).ToString(), Saved("UserSettings.xml", "UserSettings", "BacklightIntensity"));
            int iPercent = 0;
            DLL.AmcGetBacklight(ref iPercent);
            Assert.Equal(sNew, iPercent + "%");

            Footer(4);
            Tap("BACKLIGHT");
            string sMinutes = Value("TIMEOUT") == "00:03:00" ? "04" : "03";
            Tap("TIMEOUT");
            TimeKeypad("00", sMinutes, "00");
            Assert.Equal("00:" + sMinutes + ":00", Value("TIMEOUT"));
            Assert.Equal((int.Parse(sMinutes) * 60).ToString(), Saved("UserSettings.xml", "UserSettings", "BacklightTimeout"));
        }

        [Fact]
        public void AutoPowerDownStateAndTimeAreSaved()
        {
            Tap("SETTINGS");
            Tap("AUTO SHUTDOWN");
            bool bWas = p.Run(() => Program.Instrument.GetAutoPowerdownState());
            Check("ENABLE AUTO SHUTDOWN");
            Assert.Equal((!bWas).ToString(), Saved("UserSettings.xml", "UserSettings", "AutoPowerdownState"));
            string sMinutes = Value("SHUTDOWN TIME") == "00:05:00" ? "06" : "05";
            Tap("SHUTDOWN TIME");
            TimeKeypad("00", sMinutes, "00");
            Assert.Equal("00:" + sMinutes + ":00", Value("SHUTDOWN TIME"));
            Assert.Equal((int.Parse(sMinutes) * 60).ToString(), Saved("UserSettings.xml", "UserSettings", "AutoPowerdownTimeout"));
        }

        [Fact]
        public void DateAndTimeAreSetOnTheKeypad()
        {
            General.SYSTEMTIME before = new General.SYSTEMTIME();
            DLL.GetTimeAndDate(ref before);
            try
            {
                Tap("SETTINGS");
                string sShown = Value("DATE");
                Tap("DATE");
                Assert.True(p.WaitFor(() => Program.QwertyKeypad.Visible, 5000));
                Assert.Equal(sShown, p.Run(() => Elements(Program.QwertyKeypad).OfType<UITextBox>().First().Text));
                Keypad<QwertyEntryForm>("123", "0", "2", "state", "/", "state", "0", "1", "state", "/", "state", "2", "7");
                General.SYSTEMTIME now = new General.SYSTEMTIME();
                DLL.GetTimeAndDate(ref now);
                Assert.Equal(new[] { 2027, 2, 1 }, new int[] { now.wYear, now.wMonth, now.wDay });
                Assert.Equal("02/01/27", Value("DATE"));

                Tap("TIME");
                Keypad<QwertyEntryForm>("123", "1", "0", ":", "3", "0", ":", "0", "0");
                DLL.GetTimeAndDate(ref now);
                Assert.Equal(new[] { 10, 30 }, new int[] { now.wHour, now.wMinute });

                int iPeriod = DataLogging.m_Period;
                Tap("TIME");
                Keypad<QwertyEntryForm>("123", "2", "5", ":", "0", "0", ":", "0", "0");
                Answer("ID_OK");
                Assert.True(p.WaitFor(() => Program.QwertyKeypad.Visible, 5000), "asked again");
                Assert.Contains(DInstrument.Translate("ID_TIME").ToUpper(), p.Run(() => Elements(Program.QwertyKeypad).OfType<UILabel>().Select(l => l.Text).ToList()));
                Footer(1);
                DLL.GetTimeAndDate(ref now);
                Assert.Equal(10, now.wHour);
                Assert.Equal(iPeriod, DataLogging.m_Period);
            }
            finally
            {
                General.SYSTEMTIME sys = new General.SYSTEMTIME();
                DateTime dt = DateTime.Now;
                sys.wYear = (ushort)dt.Year; sys.wMonth = (ushort)dt.Month; sys.wDay = (ushort)dt.Day;
                sys.wHour = (ushort)dt.Hour; sys.wMinute = (ushort)dt.Minute; sys.wSecond = (ushort)dt.Second;
                DLL.SetTimeAndDate(ref sys);
            }
        }

        [Fact]
        public void UsbModeHoldButtonAndTouchCalibration()
        {
            Tap("SETTINGS");
            Tap("DEVICES");
            string sNew = Value("USB CLIENT USAGE") == "Serial comms" ? "Storage device" : "Serial comms";
            Tap("USB CLIENT USAGE");
            Choose(sNew);
            Assert.Equal((sNew == "Serial comms" ? 1 : 0).ToString(), Saved("UserSettings.xml", "UserSettings", "USBClientPortMode"));
            Footer(1);

            bool bHold = DInstrument.HoldEnabled;
            Check("ENABLE HOLD BUTTON");
            Assert.NotEqual(bHold, DInstrument.HoldEnabled);
            Check("ENABLE HOLD BUTTON");

            Footer(3);
            Tap("TOUCH SCREEN");
            Tap("CALIBRATE");
            Answer("ID_YES");
            Assert.Contains(DInstrument.Translate("ID_TOUCH_CALIBRATION_COMPLETE"), Answer("ID_OK"));
        }

        [Fact]
        public void StatusShowsVersionsSerialNumberBatteryAndSensor()
        {
            AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_P1);
            Assert.True(p.WaitFor(() => Program.formCalibrator.GetBaseAvailable() != 0, 5000), "P1 connected");
            Tap("SETTINGS");
            Tap("STATUS");
            Assert.Equal(p.Run(() => Program.Instrument.GetSerialNumber().ToString()), Value("SERIAL NUMBER"));
            Tap("SOFTWARE BUILD");
            Assert.Equal("DK455 V 3.02.02", Value("APPLICATION"));
            Assert.NotEqual(string.Empty, Value("OPERATING SYSTEM"));
            Footer(1);
            Tap("BATTERY STATUS");
            Assert.EndsWith("V", Value("BATTERY VOLTAGE"));
            Assert.NotEqual(string.Empty, Value("BATTERY LIFE PERCENT"));
            Footer(1);
            Tap("SENSOR STATUS");
            Assert.Equal(E_MENU_ID.SENSOR_P1_STATUS, p.Run(() => Top.theMenuID));
            Assert.NotEqual(string.Empty, Value("SERIAL NUMBER"));
            Assert.NotEqual(string.Empty, Value("APPLICATION"));
        }

        [Fact]
        public void WrongPinIsRefusedAndTheStoredPinOpensCalibration()
        {
            string sWrong = UserPin() == "1234" ? "4321" : "1234";
            EnterPin(sWrong);
            Answer("ID_CANCEL");
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));

            Tap("ADVANCED");
            Keypad<PINEntryForm>(UserPin().Select(c => c.ToString()).ToArray());
            Assert.Equal(E_MENU_ID.CALIBRATION, p.Run(() => Top.theMenuID));
            Assert.Contains("CHANGE CAL PIN", Items());
        }

        [Fact]
        public void ChangingTheCalPinAsksTwice()
        {
            string sOld = UserPin();
            string sNew = sOld == "2468" ? "1357" : "2468";
            EnterPin(sOld);
            Tap("CHANGE CAL PIN");
            Keypad<PINEntryForm>(sNew.Select(c => c.ToString()).ToArray());
            Keypad<PINEntryForm>("9", "9", "9", "9");
            Answer("ID_OK");
            Assert.Equal(sOld, p.Run(() => UserPin()));

            Tap("CHANGE CAL PIN");
            Keypad<PINEntryForm>(sNew.Select(c => c.ToString()).ToArray());
            Keypad<PINEntryForm>(sNew.Select(c => c.ToString()).ToArray());
            Answer("ID_OK");
            Assert.Equal(sNew, p.Run(() => UserPin()));
            Assert.Equal(E_MENU_ID.CALIBRATION, p.Run(() => Top.theMenuID));


            bool bNotify = p.Run(() => Program.Instrument.GetCalDueNotificationState());
            Check("NOTIFICATION");
            Assert.Equal((!bNotify).ToString(), Saved("UserSettings.xml", "UserSettings", "Notify Cal Due"));
        }

        [Fact]
        public void ConfigurationPinSetsAreaOfUseAndTheDateFormatFollows()
        {
            EnterPin("1129");
            Assert.Equal(E_MENU_ID.CUSTOMISE, p.Run(() => Top.theMenuID));
            Tap("AREA OF USE");
            Assert.Equal(new[] { "Europe", "North america", "Japan", "Asia" }, Choices());
            Choose("Europe");
            Assert.Equal(((int)E_AREA_OF_USE.AREA_EUROPE).ToString(), Saved("Config.xml", "Config", "SelectedAreaOfUse"));
            Assert.Equal("Europe", Value("AREA OF USE"));
            string sEuropean = p.Run(() => MD.GetClockDate());
            Tap("AREA OF USE");
            Choose("North america");
            Assert.Equal("North america", Value("AREA OF USE"));
            string sUs = p.Run(() => MD.GetClockDate());
            Assert.Equal(sEuropean.Substring(3, 3) + sEuropean.Substring(0, 3) + sEuropean.Substring(6), sUs);
        }

        [Fact]
        public void EngineeringPinSetsHoldDebounceWithinTheKeypadsLimits()
        {
            EnterPin("1875");
            Assert.Equal(E_MENU_ID.ENGINEERING, p.Run(() => Top.theMenuID));
            Tap("TOUCH SCREEN");
            int iWas = p.Run(() => Program.Instrument.GetDebounceTime());
            Tap("VALUE");
            Keypad<NumericEntryForm>("6", "0", "0");
            Assert.Contains(DInstrument.Translate("ID_INVALID_VALUE"), Answer("ID_CANCEL"));
            Assert.Equal(iWas, p.Run(() => Program.Instrument.GetDebounceTime()));

            int iNew = iWas == 80 ? 60 : 80;
            Tap("VALUE");
            Keypad<NumericEntryForm>(iNew.ToString().Select(c => c.ToString()).ToArray());
            Assert.Equal(iNew + " ms", Value("VALUE"));
            Assert.Equal((iNew).ToString(), Saved("UserSettings.xml", "UserSettings", "DebounceTime"));
        }

        [Fact]
        public void UpgradeWritesTheMarkerFilesAndIsRefusedOnLowBattery()
        {
            string[] markers = { "/NANDFlash/AMC/AppUpgrade", "/NANDFlash/AMC/OSUpgrade", "/NANDFlash/AMC/FpgaUpgrade" };
            foreach (string f in markers)
            {
                File.Delete(f);
            }
            try
            {
                EnterPin("5487");
                Assert.Equal(E_MENU_ID.UPGRADE, p.Run(() => Top.theMenuID));
                AmcStubCommand("BATTERY 20 0");
                Tap("APPLICATION");
                Assert.Contains(DInstrument.Translate("ID_BATTERY_LEVEL_TOO_LOW_FOR_UPGRADE"), Answer("ID_OK"));
                Assert.False(File.Exists(markers[0]));

                AmcStubCommand("BATTERY 20 1");
                Tap("APPLICATION");
                Answer("ID_YES");
                CloseMessageBox();
                Tap("OPERATING SYSTEM");
                Answer("ID_YES");
                CloseMessageBox();
                p.Post(MD.UpgradeFPGAFirmware);
                Answer("ID_YES");
                Answer("ID_OK");
                CloseMessageBox();
                Assert.True(markers.All(File.Exists), "AppUpgrade, OSUpgrade and FpgaUpgrade written");
            }
            finally
            {
                AmcStubCommand("BATTERY 80 1");
                foreach (string f in markers)
                {
                    File.Delete(f);
                }
            }
        }
    }
}
