/*
 * Drives the one running program through ProgramFixture as a user would, running UI work on the
 * program's thread. The tests tap captions, page and go back with footer buttons, type on keypads
 * and answer message boxes. They then check the screen, the settings XML files under CFiles, and
 * the instrument or stub state. The "Program" collection keeps these tests from running in
 * parallel with others sharing the fixture. The constructor clears navigation so each test starts
 * at the dashboard, and Dispose returns home. Tests that change persistent settings toggle
 * relative to the current value and put it back.
 */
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
using static DPI612.Tests.ProgramFixture;

namespace DPI612.Tests
{
    /// <summary>
    /// Menus and navigation: the dashboard and the menus GFormMenu builds from Menus, their items calling the
    /// MD delegates, the PIN gate and the keypads, driven as a user does on the started program.
    /// </summary>
    [Collection("Program")]
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// This folder holds the settings files that Saved reads back.
        /// </summary>
        private const string CFILES = "/NANDFlash/AMC/CFiles/";
        private readonly ProgramFixture p;

        public MenuTests(ProgramFixture fixture)
        {
            p = fixture;
            // Emptying the navigation stack leaves the dashboard on top, which the first asserts
            // of a test rely on.
            p.Run(() => Program.navigationRemoveAll());
        }

        /// <summary>Closes what a failed test left open (message boxes, keypads, menus) and shows the main screen again.</summary>
        public void Dispose()
        {
            p.Home();
        }

        #region Driving the screens
        private GFormMenu Top
        {
            // The cast gives null when the top screen is not a menu, such as the dashboard.
            get { return p.Run(() => Program.navigationGetTop() as GFormMenu); }
        }

        /// <summary>Chooses an entry of the list on the menu's second page.</summary>
        private void Choose(string sText)
        {
            // Clicks the radio button inside the item with this caption. First throws, and so
            // fails the test, when no item has that caption.
            p.Run(() => Elements(Program.navigationGetTop()).OfType<GPanelMenuItemRadio>().First(r => r.Caption.Text == sText)
                .Children.OfType<UIRadioButton>().First().PerformClick());
        }

        private string[] Choices()
        {
            // The radio item captions, in the order the page shows them.
            return p.Run(() => Elements(Program.navigationGetTop()).OfType<GPanelMenuItemRadio>().Select(r => r.Caption.Text).ToArray());
        }

        /// <summary>A setting as the start reads it from the file.</summary>
        private static string Saved(string sFile, string sTable, string sKey)
        {
            // A new AmcSettingsData reads the file from disk, so the asserts check what was
            // written rather than what is held in memory. A missing key reads as "".
            AmcSettingsData data = new AmcSettingsData(CFILES + sFile, sTable);
            return data.Get(ref data.SettingsTable, sKey, "");
        }

        /// <summary>The value shown by the menu item with this caption.</summary>
        private string Value(string sCaption)
        {
            return p.Run(() => MenuItems().OfType<GPanelMenuItemList>().First(i => i.Caption.Text == sCaption).ValueCaption.Text);
        }

        /// <summary>Touches the check box of the menu item with this caption.</summary>
        private void Check(string sCaption)
        {
            // The check box is found by name anywhere in the item's element tree.
            p.Run(() => Tree(MenuItems().First(i => i.Caption.Text == sCaption)).First(e => e.Name == "checkPanel").PerformClick());
        }

        /// <summary>Sets the rollers of the time keypad that is open and presses OK.</summary>
        private void TimeKeypad(string sHour, string sMin, string sSec)
        {
            // Waits up to 5 s for the keypad before touching it. The rollers are hour, minute and
            // second in that order.
            Assert.True(p.WaitFor(() => Program.TimeKeypad.Visible, 5000), "time keypad shown");
            p.Run(() =>
            {
                List<UIRoller> rollers = Elements(Program.TimeKeypad).OfType<UIRollerPanel>().First().Rollers.Cast<UIRoller>().ToList();
                rollers[0].SelectedItem = sHour;
                rollers[1].SelectedItem = sMin;
                rollers[2].SelectedItem = sSec;
            });
            p.Keypad<TimeEntryForm>();
        }

        /// <summary>Settings, Advanced, then the PIN typed on the PIN keypad.</summary>
        private void EnterPin(string sPin)
        {
            p.Tap("SETTINGS");
            p.Tap("ADVANCED");
            // Each digit of the PIN is pressed as its own key.
            p.Keypad<PINEntryForm>(sPin.Select(c => c.ToString()).ToArray());
        }

        private static string UserPin()
        {
            string sPin;
            Program.Instrument.GetUserCalPIN(out sPin);
            return sPin;
        }

        private void CloseMessageBox()
        {
            // Waits for a message box, closes the newest one, then pumps for 200 ms so the close
            // is processed before the next step.
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<GMessageBox>().Any(), 5000), "message box shown");
            p.Run(() => Application.OpenForms.OfType<GMessageBox>().Last().Close());
            p.Pump(200);
        }
        #endregion

        [Fact]
        public void DashboardOpensMenusThatPageAndGoBackAndHome()
        {
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));
            Assert.Equal(new[] { "CALIBRATOR", "DATA LOGGING", "FILES", "DOCUMENTING", "SETTINGS", "HELP" }, p.Items());

            p.Tap("SETTINGS");
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));
            Assert.Equal(new[] { "DATE", "TIME", "LANGUAGE", "INTENSITY" }, p.Items());
            // Footer button 4 moves to the next page of four items. Here SETTINGS goes from
            // DATE…INTENSITY to THEME…, then to STATUS….
            p.Footer(4);
            Assert.Equal("THEME", p.Items()[0]);
            p.Footer(4);
            Assert.Equal(new[] { "STATUS", "DEVICES", "FILES", "ENABLE HOLD BUTTON" }, p.Items());
            p.Tap("STATUS");
            Assert.Equal("STATUS", p.Run(() => Top.Name));
            // Footer 1 goes back one level, from STATUS to SETTINGS, and footer 3 then goes back a
            // page to THEME…TOUCH SCREEN.
            p.Footer(1);
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));
            p.Footer(3);
            Assert.Equal(new[] { "THEME", "BACKLIGHT", "AUTO SHUTDOWN", "TOUCH SCREEN" }, p.Items());
            p.Tap("BACKLIGHT");
            Assert.Equal(E_MENU_ID.BACKLIGHT, p.Run(() => Top.theMenuID));
            // Footer 2 goes straight home from a nested menu.
            p.Footer(2);
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));

            p.Tap("SETTINGS");
            p.Footer(1);
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));
            // Removing from the top with only the dashboard left keeps the dashboard.
            p.Run(() => Program.navigationRemoveFromTop(true));
            Assert.Same(Program.dashboard, p.Run(() => Program.navigationGetTop()));
        }
        [Fact]
        public void LanguageListsTheFilesPresentAndTheChoiceHoldsAfterARestart()
        {
            string sEnglish = "/NANDFlash/AMC/Languages/LanguageEnglish.lng";
            string sFrench = "/NANDFlash/AMC/Languages/LanguageFrench.lng";
            // Copies the English file as French, changing the settings caption and marking the two
            // area names. The test can then see which table is in use.
            File.WriteAllLines(sFrench, File.ReadAllLines(sEnglish).Select(l => l.StartsWith("ID_SETTINGS,") ? "ID_SETTINGS,Reglages"
                : l.StartsWith("ID_EUROPE,") || l.StartsWith("ID_NORTH_AMERICA,") ? l + " (fr)" : l));
            try
            {
                p.Tap("SETTINGS");
                p.Tap("LANGUAGE");
                // The list is built from the language files present, so the copy adds its entry.
                Assert.Equal(new[] { "Language english", "Language french" }, Choices());
                Choose("Language french");
                Assert.Equal(((int)E_LANGUAGE.LANGUAGE_FRENCH).ToString(), Saved("UserSettings.xml", "UserSettings", "SelectedLanguage"));
                Assert.Equal("Language french", Value("LANGUAGE"));
                Assert.EndsWith("(fr)", p.Run(() => MD.GetAreaOfUse()));
                p.Footer(4);
                Assert.Equal("THEME", p.Items()[0]);
                p.Footer(1);
                // Captions are shown upper-cased, so "Reglages" appears as REGLAGES.
                Assert.Contains("REGLAGES", p.Items());
            }
            finally
            {
                // Restores English through the same delegate the menu uses, even when an assert
                // failed, before the file is removed.
                p.Run(() => MD.SetLanguage(DInstrument.Translate("ID_LANGUAGE_ENGLISH")));
                File.Delete(sFrench);
            }
            Assert.Equal(((int)E_LANGUAGE.LANGUAGE_ENGLISH).ToString(), Saved("UserSettings.xml", "UserSettings", "SelectedLanguage"));
        }

        [Fact]
        public void ThemeIsSavedAndReadBack()
        {
            p.Tap("SETTINGS");
            p.Tap("THEME");
            Assert.Equal(new[] { "Dark", "Light" }, Choices());
            Choose("Light");
            Assert.Equal(((int)E_THEME.Light).ToString(), Saved("UserSettings.xml", "UserSettings", "InstrumentTheme"));
            Assert.Equal(E_THEME.Light, p.Run(() => Program.Instrument.ReadInstrumentTheme()));
            p.Footer(4);
            Assert.Equal("Light", Value("THEME"));
            p.Tap("THEME");
            Choose("Dark");
            Assert.Equal(E_THEME.Dark, p.Run(() => Program.Instrument.ReadInstrumentTheme()));
        }

        [Fact]
        public void BacklightIntensityAndTimeoutAreSetAndSaved()
        {
            p.Tap("SETTINGS");
            // Picks a value different from the current one, so the choice is always a change.
            string sNew = Value("INTENSITY") == "25%" ? "75%" : "25%";
            p.Tap("INTENSITY");
            Assert.Equal(new[] { "25%", "50%", "75%", "100%" }, Choices());
            Choose(sNew);
            Assert.Equal(sNew, Value("INTENSITY"));
            // The list index is saved: 25 % gives 0 and 75 % gives 2.
            Assert.Equal((sNew == "25%" ? 0 : 2).ToString(), Saved("UserSettings.xml", "UserSettings", "BacklightIntensity"));
            int iPercent = 0;
            // Reads the backlight level back from the device through the DLL, so the setting is
            // checked as applied.
            DLL.AmcGetBacklight(ref iPercent);
            Assert.Equal(sNew, iPercent + "%");

            p.Footer(4);
            p.Tap("BACKLIGHT");
            string sMinutes = Value("TIMEOUT") == "00:03:00" ? "04" : "03";
            p.Tap("TIMEOUT");
            TimeKeypad("00", sMinutes, "00");
            Assert.Equal("00:" + sMinutes + ":00", Value("TIMEOUT"));
            // The timeout is saved in seconds, so 3 minutes gives 180.
            Assert.Equal((int.Parse(sMinutes) * 60).ToString(), Saved("UserSettings.xml", "UserSettings", "BacklightTimeout"));
        }

        [Fact]
        public void AutoPowerDownStateAndTimeAreSaved()
        {
            p.Tap("SETTINGS");
            p.Tap("AUTO SHUTDOWN");
            bool bWas = p.Run(() => Program.Instrument.GetAutoPowerdownState());
            Check("ENABLE AUTO SHUTDOWN");
            // Touching the check box toggles the state, which is saved as the bool's text, "True"
            // or "False".
            Assert.Equal((!bWas).ToString(), Saved("UserSettings.xml", "UserSettings", "AutoPowerdownState"));
            string sMinutes = Value("SHUTDOWN TIME") == "00:05:00" ? "06" : "05";
            p.Tap("SHUTDOWN TIME");
            TimeKeypad("00", sMinutes, "00");
            Assert.Equal("00:" + sMinutes + ":00", Value("SHUTDOWN TIME"));
            Assert.Equal((int.Parse(sMinutes) * 60).ToString(), Saved("UserSettings.xml", "UserSettings", "AutoPowerdownTimeout"));
            Check("ENABLE AUTO SHUTDOWN");      // put back: the other tests run without a shutdown pending
            Assert.Equal(bWas, p.Run(() => Program.Instrument.GetAutoPowerdownState()));
        }

        [Fact]
        public void DateAndTimeAreSetOnTheKeypad()
        {
            General.SYSTEMTIME before = new General.SYSTEMTIME();
            DLL.GetTimeAndDate(ref before);
            try
            {
                p.Tap("SETTINGS");
                string sShown = Value("DATE");
                p.Tap("DATE");
                Assert.True(p.WaitFor(() => Program.QwertyKeypad.Visible, 5000));
                Assert.Equal(sShown, p.Run(() => Elements(Program.QwertyKeypad).OfType<UITextBox>().First().Text));
                // These keys type the date that the next asserts read as 2 January 2027, shown as
                // 02/01/27.
                p.Keypad<QwertyEntryForm>("123", "0", "2", "state", "/", "state", "0", "1", "state", "/", "state", "2", "7");
                General.SYSTEMTIME now = new General.SYSTEMTIME();
                DLL.GetTimeAndDate(ref now);
                Assert.Equal(new[] { 2027, 2, 1 }, new int[] { now.wYear, now.wMonth, now.wDay });
                Assert.Equal("02/01/27", Value("DATE"));

                p.Tap("TIME");
                p.Keypad<QwertyEntryForm>("123", "1", "0", ":", "3", "0", ":", "0", "0");
                DLL.GetTimeAndDate(ref now);
                Assert.Equal(new[] { 10, 30 }, new int[] { now.wHour, now.wMinute });

                int iPeriod = DataLogging.m_Period;
                p.Tap("TIME");
                // Hour 25 is refused. After OK the time keypad asks again, and going back leaves
                // the clock at 10 and the logging period unchanged.
                p.Keypad<QwertyEntryForm>("123", "2", "5", ":", "0", "0", ":", "0", "0");
                p.Answer("ID_OK");
                Assert.True(p.WaitFor(() => Program.QwertyKeypad.Visible, 5000), "asked again");
                Assert.Contains(DInstrument.Translate("ID_TIME").ToUpper(), p.Run(() => Elements(Program.QwertyKeypad).OfType<UILabel>().Select(l => l.Text).ToList()));
                p.Footer(1);
                DLL.GetTimeAndDate(ref now);
                Assert.Equal(10, now.wHour);
                Assert.Equal(iPeriod, DataLogging.m_Period);
            }
            finally
            {
                // Sets the device clock from the host's current DateTime.
                General.SYSTEMTIME sys = new General.SYSTEMTIME();
                DateTime dt = DateTime.Now;
                sys.wYear = (ushort)dt.Year; sys.wMonth = (ushort)dt.Month; sys.wDay = (ushort)dt.Day;
                sys.wHour = (ushort)dt.Hour; sys.wMinute = (ushort)dt.Minute; sys.wSecond = (ushort)dt.Second;
                DLL.SetTimeAndDate(ref sys);
                p.Run(() =>     // the QWERTY keypad keeps its page: back to the letters for the other tests
                {
                    // Reads the keypad's kbType field through the fixture's field helper.
                    if (Field(Program.QwertyKeypad, "kbType").ToString() == "NUMBER")
                    {
                        Elements(Program.QwertyKeypad).OfType<UIButton>().First(b => b.Name == "type").PerformClick();
                    }
                });
            }
        }

        [Fact]
        public void UsbModeHoldButtonAndTouchCalibration()
        {
            p.Tap("SETTINGS");
            p.Tap("DEVICES");
            string sNew = Value("USB CLIENT USAGE") == "Serial comms" ? "Storage device" : "Serial comms";
            p.Tap("USB CLIENT USAGE");
            Choose(sNew);
            // Serial comms is saved as 1 and Storage device as 0.
            Assert.Equal((sNew == "Serial comms" ? 1 : 0).ToString(), Saved("UserSettings.xml", "UserSettings", "USBClientPortMode"));
            p.Footer(1);

            bool bHold = DInstrument.HoldEnabled;
            Check("ENABLE HOLD BUTTON");
            Assert.NotEqual(bHold, DInstrument.HoldEnabled);
            // Toggles the hold button back to its starting state.
            Check("ENABLE HOLD BUTTON");

            p.Footer(3);
            p.Tap("TOUCH SCREEN");
            p.Tap("CALIBRATE");
            // Confirms the calibration, and the OK box that follows carries the completion text.
            p.Answer("ID_YES");
            Assert.Contains(DInstrument.Translate("ID_TOUCH_CALIBRATION_COMPLETE"), p.Answer("ID_OK"));
        }

        [Fact]
        public void StatusShowsVersionsSerialNumberBatteryAndSensor()
        {
            // Sends a P1 connected event through the stub, then waits until the calibrator reports
            // a base sensor.
            AmcStubSendEvent("WM_MESG_SENSOR_CONNECTED", 0, (int)E_SENSOR_ID.SENSOR_ID_P1);
            Assert.True(p.WaitFor(() => Program.formCalibrator.GetBaseAvailable() != 0, 5000), "P1 connected");
            p.Tap("SETTINGS");
            p.Tap("STATUS");
            Assert.Equal(p.Run(() => Program.Instrument.GetSerialNumber().ToString()), Value("SERIAL NUMBER"));
            p.Tap("SOFTWARE BUILD");
            Assert.Equal("DK455 V 3.02.02", Value("APPLICATION"));
            Assert.NotEqual(string.Empty, Value("OPERATING SYSTEM"));
            p.Footer(1);
            p.Tap("BATTERY STATUS");
            Assert.EndsWith("V", Value("BATTERY VOLTAGE"));
            Assert.NotEqual(string.Empty, Value("BATTERY LIFE PERCENT"));
            p.Footer(1);
            p.Tap("SENSOR STATUS");
            // The connected P1 makes SENSOR STATUS open the P1 status menu.
            Assert.Equal(E_MENU_ID.SENSOR_P1_STATUS, p.Run(() => Top.theMenuID));
            Assert.NotEqual(string.Empty, Value("SERIAL NUMBER"));
            Assert.NotEqual(string.Empty, Value("APPLICATION"));
        }

        [Fact]
        public void WrongPinIsRefusedAndTheStoredPinOpensCalibration()
        {
            // Picks a PIN that differs from the stored one.
            string sWrong = UserPin() == "1234" ? "4321" : "1234";
            EnterPin(sWrong);
            p.Answer("ID_CANCEL");
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));

            DInstrument instrument = p.Run(() => Program.Instrument);
            // Changes the stored service PIN to 2580 so that 7777 is refused, and puts 7777 back
            // after the refusal.
            p.Run(() => instrument.Config.Save(ref instrument.Config.SettingsTable, "SKELETON PIN", "2580"));
            p.Tap("ADVANCED");
            p.Keypad<PINEntryForm>("7", "7", "7", "7");     // a service PIN is the one this instrument's Config.xml holds
            p.Answer("ID_CANCEL");
            p.Run(() => instrument.Config.Save(ref instrument.Config.SettingsTable, "SKELETON PIN", "7777"));
            Assert.Equal(E_MENU_ID.SETTINGS, p.Run(() => Top.theMenuID));

            p.Tap("ADVANCED");
            // The stored user PIN opens the CALIBRATION menu.
            p.Keypad<PINEntryForm>(UserPin().Select(c => c.ToString()).ToArray());
            Assert.Equal(E_MENU_ID.CALIBRATION, p.Run(() => Top.theMenuID));
            Assert.Contains("CHANGE CAL PIN", p.Items());
        }

        [Fact]
        public void ChangingTheCalPinAsksTwice()
        {
            string sOld = UserPin();
            string sNew = sOld == "2468" ? "1357" : "2468";
            EnterPin(sOld);
            p.Tap("CHANGE CAL PIN");
            p.Keypad<PINEntryForm>(sNew.Select(c => c.ToString()).ToArray());
            // A second entry that differs is refused, and the PIN stays as it was.
            p.Keypad<PINEntryForm>("9", "9", "9", "9");
            p.Answer("ID_OK");
            Assert.Equal(sOld, p.Run(() => UserPin()));

            p.Tap("CHANGE CAL PIN");
            p.Keypad<PINEntryForm>();
            p.Keypad<PINEntryForm>();                   // OK twice with no digits: not set
            Assert.Contains(DInstrument.Translate("ID_PINS_ARE_DIFFERENT"), p.Answer("ID_OK"));
            Assert.Equal(sOld, p.Run(() => UserPin()));

            // Two matching entries set the new PIN, and the CALIBRATION menu stays open. The PIN
            // is left at the new value, which UserPin reads afresh.
            p.Tap("CHANGE CAL PIN");
            p.Keypad<PINEntryForm>(sNew.Select(c => c.ToString()).ToArray());
            p.Keypad<PINEntryForm>(sNew.Select(c => c.ToString()).ToArray());
            p.Answer("ID_OK");
            Assert.Equal(sNew, p.Run(() => UserPin()));
            Assert.Equal(E_MENU_ID.CALIBRATION, p.Run(() => Top.theMenuID));


            bool bNotify = p.Run(() => Program.Instrument.GetCalDueNotificationState());
            Check("NOTIFICATION");
            Assert.Equal((!bNotify).ToString(), Saved("UserSettings.xml", "UserSettings", "Notify Cal Due"));
        }

        [Fact]
        public void ConfigurationPinSetsAreaOfUseAndTheDateFormatFollows()
        {
            // PIN 1129 opens the CUSTOMISE menu.
            EnterPin("1129");
            Assert.Equal(E_MENU_ID.CUSTOMISE, p.Run(() => Top.theMenuID));
            string sWas = Value("AREA OF USE");
            p.Tap("AREA OF USE");
            Assert.Equal(new[] { "Europe", "North america", "Japan", "Asia" }, Choices());
            Choose("Europe");
            Assert.Equal(((int)E_AREA_OF_USE.AREA_EUROPE).ToString(), Saved("Config.xml", "Config", "SelectedAreaOfUse"));
            Assert.Equal("Europe", Value("AREA OF USE"));
            string sEuropean = p.Run(() => MD.GetClockDate());
            p.Tap("AREA OF USE");
            Choose("North america");
            Assert.Equal("North america", Value("AREA OF USE"));
            string sUs = p.Run(() => MD.GetClockDate());
            // The US date swaps the first two fields. For example, "01/02/27" gives "02/" + "01/"
            // + "27" = "02/01/27".
            Assert.Equal(sEuropean.Substring(3, 3) + sEuropean.Substring(0, 3) + sEuropean.Substring(6), sUs);
            p.Tap("AREA OF USE");
            Choose(sWas);                       // the date format the other tests read
        }

        [Fact]
        public void EngineeringPinSetsHoldDebounceWithinTheKeypadsLimits()
        {
            // PIN 1875 opens the ENGINEERING menu.
            EnterPin("1875");
            Assert.Equal(E_MENU_ID.ENGINEERING, p.Run(() => Top.theMenuID));
            p.Tap("TOUCH SCREEN");
            int iWas = p.Run(() => Program.Instrument.GetDebounceTime());
            p.Tap("VALUE");
            // 600 is refused with an invalid-value message, and the debounce time is unchanged.
            p.Keypad<NumericEntryForm>("6", "0", "0");
            Assert.Contains(DInstrument.Translate("ID_INVALID_VALUE"), p.Answer("ID_CANCEL"));
            Assert.Equal(iWas, p.Run(() => Program.Instrument.GetDebounceTime()));

            int iNew = iWas == 80 ? 60 : 80;
            p.Tap("VALUE");
            p.Keypad<NumericEntryForm>(iNew.ToString().Select(c => c.ToString()).ToArray());
            // The value is shown with an " ms" suffix and saved as the bare number.
            Assert.Equal(iNew + " ms", Value("VALUE"));
            Assert.Equal((iNew).ToString(), Saved("UserSettings.xml", "UserSettings", "DebounceTime"));
            // Restores the debounce time both in memory and in the file.
            p.Run(() => { Program.Instrument.SetDebounceTime(iWas); Program.Instrument.DebounceTime_WriteToFile(); });
        }

        [Fact]
        public void UpgradeWritesTheMarkerFilesAndIsRefusedOnLowBattery()
        {
            // The markers are deleted first, so the final Exists check reflects only this run.
            string[] markers = { "/NANDFlash/AMC/AppUpgrade", "/NANDFlash/AMC/OSUpgrade", "/NANDFlash/AMC/FpgaUpgrade" };
            foreach (string f in markers)
            {
                File.Delete(f);
            }
            try
            {
                EnterPin("5487");
                Assert.Equal(E_MENU_ID.UPGRADE, p.Run(() => Top.theMenuID));
                // With the stub's battery set by "BATTERY 20 0" the upgrade is refused. "BATTERY
                // 20 1", at the same level, lets it through.
                AmcStubCommand("BATTERY 20 0");
                p.Tap("APPLICATION");
                Assert.Contains(DInstrument.Translate("ID_BATTERY_LEVEL_TOO_LOW_FOR_UPGRADE"), p.Answer("ID_OK"));
                Assert.False(File.Exists(markers[0]));

                AmcStubCommand("BATTERY 20 1");
                p.Tap("APPLICATION");
                p.Answer("ID_YES");
                CloseMessageBox();
                p.Tap("OPERATING SYSTEM");
                p.Answer("ID_YES");
                CloseMessageBox();
                // The FPGA upgrade is posted straight to its delegate, then answers Yes and OK
                // before its message box.
                p.Post(MD.UpgradeFPGAFirmware);
                p.Answer("ID_YES");
                p.Answer("ID_OK");
                CloseMessageBox();
                Assert.True(markers.All(File.Exists), "AppUpgrade, OSUpgrade and FpgaUpgrade written");
            }
            finally
            {
                // Resets the stub battery and removes the markers even when an assert failed.
                AmcStubCommand("BATTERY 80 1");
                foreach (string f in markers)
                {
                    File.Delete(f);
                }
            }
        }
    }
}
