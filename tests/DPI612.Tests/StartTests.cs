/*
 * Tests the start-up of the running calibrator program through the shared ProgramFixture. The main
 * screen loads, and its electrical channel window follows the device's reading. When the language,
 * brand or calibrator settings file is missing, each one has a fallback. Tests in the "Program"
 * collection run one after another, not in parallel. Each test that removes or changes a file
 * restores and reloads it in a finally block, so the next test starts from the usual setup.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleVel;
using NorleVel.Controls;
using Welvirix;
using Welvirix.UI.Forms;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// The start: Program.Main brings up the calibrator's main screen with live readings from the device,
    /// and the files the start reads are handled when missing.
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        private const string LANGUAGE_FILE = "/NANDFlash/AMC/Languages/LanguageEnglish.lng";
        private readonly ProgramFixture p;

        public StartTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        [Fact]
        public void StartShowsTheDevicesLiveReadingInAChannelWindow()
        {
            Assert.True(p.Run(() => Program.formCalibrator.IsLoaded));
            ChannelWindow cw = p.Run(() => Program.formCalibrator.GetFunctionView(E_FUNCTION_AREA.ELEC_FUNC_AREA).GetChannelWindow());
            Assert.NotEqual(string.Empty, p.Run(() => cw.Units));
            // The window must show exactly the value AmcGetReading gives for channel 0 of the
            // electrical area, with a non-empty string. The comparison is exact equality, not a
            // tolerance.
            bool bSame = p.WaitFor(() =>
            {
                double dValue = 0;
                DLL.AmcGetReading((int)E_FUNCTION_AREA.ELEC_FUNC_AREA, 0, ref dValue);
                return dValue == cw.GetMainReading() && cw.GetMainReadingString() != string.Empty;
            }, 5000);
            Assert.True(bSame, "the window shows the device's reading");
            // A later reading that differs from this first one shows the window keeps updating.
            double dFirst = p.Run(() => cw.GetMainReading());
            Assert.True(p.WaitFor(() => cw.GetMainReading() != dFirst, 5000), "the reading is live");
        }

        [Fact]
        public void MissingLanguageFileIsReportedAndIdsStayUntranslated()
        {
            // Renaming with ".off" keeps the contents, so the finally block can move the file
            // back.
            File.Move(LANGUAGE_FILE, LANGUAGE_FILE + ".off");
            try
            {
                // Clearing the table first means Translate cannot fall back on a table loaded
                // earlier.
                p.Run(() => DInstrument.CurrentLanguageTable = null);
                // LanguageLoad is posted, not run, so the test can find the "User Interface"
                // dialog it raises and close it by setting DialogResult.
                p.Post(DInstrument.LanguageLoad);
                Assert.True(p.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "User Interface"), 5000));
                p.Run(() => Application.OpenForms.Cast<Form>().First(f => f.Text == "User Interface").DialogResult = DialogResult.OK);
                // With no table loaded, Translate returns the id unchanged.
                Assert.Equal("ID_DISCONNECTED", p.Run(() => DInstrument.Translate("ID_DISCONNECTED")));
            }
            finally
            {
                File.Move(LANGUAGE_FILE + ".off", LANGUAGE_FILE);
                p.Run(DInstrument.LanguageLoad);
            }
            // Once the file is back and reloaded, the same id must translate to different text.
            Assert.NotEqual("ID_DISCONNECTED", p.Run(() => DInstrument.Translate("ID_DISCONNECTED")));
        }

        [Fact]
        public void MissingBrandFileFallsBackToTheDefaultBrand()
        {
            try
            {
                p.Run(() =>
                {
                    // Writing BRAND_USER_2 out makes the next BrandLoad look for that brand's
                    // file, which the test expects to be missing, so a GMessageBox appears.
                    Program.Instrument.SetBrand(E_BRAND.BRAND_USER_2);
                    Program.Instrument.Brand_WriteToFile();
                });
                p.Post(DInstrument.BrandLoad);
                Assert.True(p.WaitFor(() => Application.OpenForms.OfType<GMessageBox>().Any(), 5000));
                p.Run(() => Application.OpenForms.OfType<GMessageBox>().First().DialogResult = DialogResult.OK);
                Assert.True(p.WaitFor(() => !Application.OpenForms.OfType<GMessageBox>().Any(), 5000));
                Assert.Equal(E_BRAND.BRAND_DPI611, p.Run(() => Program.Instrument.GetBrand()));
                // The first line of the DPI611 brand file splits into a key and its text.
                // GetCheckedBrandString for that key must return the text, which shows the
                // fallback brand's strings were loaded.
                string[] line = File.ReadAllLines("/NANDFlash/AMC/Brands/BrandDPI611.lng")[0].Split(',');
                Assert.Equal(line[1], p.Run(() => DInstrument.GetCheckedBrandString(line[0])));
            }
            finally
            {
                p.Run(() =>
                {
                    // Puts BRAND_DPI612 back and reloads it directly, with no dialog expected.
                    Program.Instrument.SetBrand(E_BRAND.BRAND_DPI612);
                    Program.Instrument.Brand_WriteToFile();
                    DInstrument.BrandLoad();
                });
            }
        }

        [Fact]
        public void MissingSettingsFileIsMadeFromTheDefaultTask()
        {
            // Backslashes are turned into forward slashes, the form the other paths in these tests
            // use.
            string sFile = Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR).Replace('\\', '/');
            // The file's text is kept so the finally block can write it back.
            string sSaved = File.ReadAllText(sFile);
            try
            {
                File.Delete(sFile);
                // With no file present, SelectSettingsFile must create one. Window indexes 0 and 2
                // then hold the mA and P1 functions.
                p.Run(() => Program.Instrument.SelectSettingsFile());
                Assert.True(File.Exists(sFile));
                E_FUNCTION_TYPE eWindow1 = E_FUNCTION_TYPE.FUNCTION_NULL, eWindow3 = E_FUNCTION_TYPE.FUNCTION_NULL;
                p.Run(() =>
                {
                    Program.Instrument.UserFunction.GetSelectedFunction(0, out eWindow1);
                    Program.Instrument.UserFunction.GetSelectedFunction(2, out eWindow3);
                });
                Assert.Equal(E_FUNCTION_TYPE.FUNCTION_MA, eWindow1);
                Assert.Equal(E_FUNCTION_TYPE.FUNCTION_P1, eWindow3);
            }
            finally
            {
                File.WriteAllText(sFile, sSaved);
                p.Run(() => Program.Instrument.SelectSettingsFile());
                // The result of WaitFor is ignored here, but waiting on Settled lets the reloaded
                // setup finish before the next test.
                p.WaitFor(ProgramFixture.Settled, 5000);
            }
        }
    }
}
