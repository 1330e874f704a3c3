using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleVel;
using Resco.UIElements;
using Resco.UIElements.Controls;
using Welvirix;
using Welvirix.Doc;
using Welvirix.UI.Controls;
using Welvirix.UI.Forms;
using Welvirix.UI.Forms.Table;
using Welvirix.UI.Panels;
using Welvirix.Utilities.Keypads;
using Xunit;
using static DPI612.Tests.ProgramFixture;

namespace DPI612.Tests
{
    /// <summary>
    /// Documenting on the started program, driven from the dashboard's documenting menu as a user does:
    /// procedures (.ITP written by the tests into \Hard Disk\DocData) listed, overview, a proportional run as
    /// found then as left against the device stand-in (readings pinned through its READING input), results
    /// saved and read back, the results table, details and remarks typed on the keypads, analysis mode.
    /// </summary>
    [Collection("Program")]
    public class DocumentingTests : IDisposable
    {
        /// <summary>
        /// The folder that WriteProcedure writes to, and the one the tests read saved .asfound and
        /// .asleft files from.
        /// </summary>
        private const string DOCDATA = "/Hard Disk/DocData/";
        /// <summary>
        /// Zero-based window index, so this is the first window. It is also the channel number in
        /// the "TA0=" line, which makes the mA channel the one under test.
        /// </summary>
        private const int ELEC = 0;     // window and area of the mA channel
        /// <summary>
        /// Zero-based index of the third window, where the pressure reference sits.
        /// </summary>
        private const int P1 = 2;       // window and area of the P1 pressure channel
        private readonly ProgramFixture p;

        public DocumentingTests(ProgramFixture fixture)
        {
            p = fixture;
            // Every file left in the folder is deleted so that each test sees only the procedures
            // it writes. The procedure list and sorting checks rely on this.
            Directory.CreateDirectory(DOCDATA);
            foreach (string file in Directory.GetFiles(DOCDATA))
            {
                File.Delete(file);
            }
            p.Run(() => Program.navigationRemoveAll());
        }

        public void Dispose()
        {
            p.Run(() =>
            {
                // Only when a test left the program in documenting or analysis mode is the
                // documenting view exited before Home is pressed.
                if (DInstrument.OperatingMode == E_OPERATION_MODE.DOCUMENTING || DInstrument.OperatingMode == E_OPERATION_MODE.ANALYSIS)
                {
                    DInstrument.DocFunction.ExitDocView();
                }
            });
            p.Home();
            // Apply and the other tests pin values on these two channels. A READING command with
            // no value is sent for each of them at the end of every test.
            AmcStubCommand("READING " + ELEC);
            AmcStubCommand("READING " + P1);
        }

        #region Driving the screens
        private E_MENU_ID TopMenu
        {
            // Casts the top navigation form to GFormMenu, so it is only valid while a menu form is
            // on top.
            get { return p.Run(() => ((GFormMenu)Program.navigationGetTop()).theMenuID); }
        }

        /// <summary>Texts shown on the top form (or the given form), in tree order.</summary>
        private string Texts(Form form = null)
        {
            // Visible, non-empty label texts are joined with "|", so a test can assert
            // neighbouring labels together, for example "ZETA|LOCATION|Plant 1".
            return p.Run(() => string.Join("|", Elements(form ?? Program.navigationGetTop()).Where(e => e.Visible).OfType<UILabel>()
                .Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t))));
        }

        private DocChannelWindow DocWindow
        {
            // The channel window of the documenting view; its caption carries the prompts and
            // verdicts the tests check.
            get { return p.Run(() => (DocChannelWindow)DInstrument.DocFunction.m_DocWindow.GetChannelWindow()); }
        }

        /// <summary>Pins the measured values of the two channels and waits for the readings to arrive.</summary>
        private void Apply(double dPressure, double dMilliAmps)
        {
            // Pressure is pinned before current. The 1300 ms pump gives both readings time to
            // arrive before an error or a reading is checked.
            AmcStubCommand("READING " + P1 + " " + dPressure);
            AmcStubCommand("READING " + ELEC + " " + dMilliAmps);
            p.Pump(1300);
        }

        /// <summary>Presses the documenting window's take-reading button.</summary>
        private void TakeReading()
        {
            // Posted rather than run, so any dialog the button opens can be answered afterwards
            // through p.Answer. The 500 ms pump lets the press take effect.
            p.Post(() => DocWindow.Button1.TouchFunction());
            p.Pump(500);
        }

        /// <summary>The text and colour of the error shown for the device under test.</summary>
        private string InputError()
        {
            return p.Run(() =>
            {
                // Takes the last error indicator on the calibrator form. In it, the label is the
                // first one ending in "%" that is not "0%" and sits below y = 20, and its text and
                // colour name are returned together.
                UILabel error = Elements(Program.formCalibrator).OfType<GPanelDocErrorIndicator>().Last()
                    .Children.OfType<UILabel>().First(l => l.Text.EndsWith("%") && l.Text != "0%" && l.Location.Y > 20);
                return error.Text + " " + error.ForeColor.Name;
            });
        }

        /// <summary>A two-point pressure procedure: P1 (window 3) the reference, a 4-20 mA transmitter (window 1) tested.</summary>
        private static void WriteProcedure(string sName, params string[] extra)
        {
            // The header lines are fixed. The TA line tests channel 0, 4-20 mA, against a 0-10 bar
            // reference, with 1 % tolerance and a 0.5 % adjust band.
            List<string> lines = new List<string> { sName, "SF0=1,0", "SF2=15,0", "TI2",
                "TN=ID_USER_ID:J Smith", "TN=ID_SERIAL_NUMBER:TX-42", "TN=ID_LOCATION:Plant 1",
                "TA0=4,20,mA,0,10,bar,0,0,1.0,0.5" };
            // Any extra lines replace the default points at 0 and 10 bar; they are not added to
            // them. "TF" is always the last line written.
            lines.AddRange(extra.Length > 0 ? extra : new[] { "TP=0,1,1", "TP=10,1,1" });
            lines.Add("TF");
            File.WriteAllLines(DOCDATA + sName + ".ITP", lines.ToArray());
        }

        /// <summary>Dashboard, Documenting, Run procedure, the procedure: its overview.</summary>
        private void OpenProcedure(string sName)
        {
            p.Tap("DOCUMENTING");
            p.Tap("RUN PROCEDURE");
            p.Tap(sName);
            // Tapping a listed procedure is expected to open its overview.
            // MissingProcedureFileIsNotOpened checks the case where it does not.
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW, TopMenu);
        }

        /// <summary>From the overview: Next to the notes page, Start; the calibrator shows the procedure running.</summary>
        private void StartFromOverview()
        {
            // Footer button 4 first moves to the notes page and then starts the run. The wait
            // allows up to 8 s for the calibrator to come up in running mode.
            p.Footer(4);
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW2, TopMenu);
            p.Footer(4);
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.RUNNING_PROC
                && Program.navigationGetTop() == Program.formCalibrator, 8000), "procedure running");
        }
        #endregion

        [Fact]
        public void ProceduresAreListedSortedAndShowTheirOverview()
        {
            // Written out of order so the assertion below shows that the list is sorted by name,
            // not by creation.
            WriteProcedure("ZETA");
            WriteProcedure("ALPHA");
            p.Tap("DOCUMENTING");
            p.Tap("RUN PROCEDURE");
            Assert.Equal(E_MENU_ID.DOC_PROC_SUMMARY, TopMenu);
            Assert.Equal(new[] { "ALPHA", "ZETA" }, p.Run(() => MenuItems().Select(i => i.Caption.Text).ToArray()));

            p.Tap("ZETA");
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW, TopMenu);
            string sOverview = Texts();
            // The overview shows the procedure name, the location detail, and each channel's
            // description followed by its range.
            Assert.Contains("ZETA|LOCATION|Plant 1", sOverview);
            Assert.Contains(DInstrument.Translate("ID_DESC_MEAS_PRESSURE_1") + "|0 - 10 bar", sOverview);
            Assert.Contains(DInstrument.Translate("ID_DESC_MEAS_CURRENT") + "|4 - 20 mA", sOverview);
        }

        [Fact]
        public void ProportionalRunAsFoundThenAsLeftIsSavedAndReadBack()
        {
            WriteProcedure("PT100");
            OpenProcedure("PT100");
            StartFromOverview();
            // Starting the procedure puts mA in window 0 and P1 in window 2. The caption asks for
            // the first point, 0.0000.
            Assert.Equal(new[] { E_FUNCTION_TYPE.FUNCTION_MA, E_FUNCTION_TYPE.FUNCTION_P1 },
                p.Run(() => new[] { Program.formCalibrator.GetCurrentFunctionWindowArray()[ELEC].Type, Program.formCalibrator.GetCurrentFunctionWindowArray()[P1].Type }));
            Assert.Equal(DInstrument.Translate("ID_GO_TO") + " 0.0000", p.Run(() => DocWindow.Caption));

            // as found: 0 bar gives 4 mA (0 %), 10 bar gives 20.12 mA (0.75 %: inside 1 %, outside the 0.5 % adjust band)
            Apply(0.0, 4.0);
            // 0 bar at 4 mA has no error and shows in the colour built from RGB (0, 248, 0).
            Assert.Equal("0.00% " + System.Drawing.Color.FromArgb(0, 248, 0).Name, InputError());
            TakeReading();
            Apply(10.0, 20.12);
            // At 10 bar the expected input is 20 mA, so 20.12 mA is 0.12 / 16 = 0.75 %. It shows
            // in yellow because it lies between the adjust band and the tolerance.
            Assert.Equal("+0.75% Yellow", InputError());
            TakeReading();
            // The last point finishes the run, and the caption gives the overall ADJUST verdict.
            Assert.Equal(E_DOC_MODE_TYPE.FINISHED_PROC, p.Run(() => DInstrument.DocFunction.DocMode));
            Assert.Equal(DInstrument.Translate("ID_DOC_RESULT_ADJUST"), p.Run(() => DocWindow.Caption));
            // A further press after the finish moves on to the results overview. Footer 4 there
            // saves the run and opens the summary.
            TakeReading();
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW5, TopMenu);
            p.Footer(4);
            Assert.Equal(E_MENU_ID.DOC_SUMMARY, TopMenu);
            string[] asFound = File.ReadAllLines(DOCDATA + "PT100.asfound");
            // The saved channel line repeats the TA fields after "INPUT" and the two unit names.
            // Each "TP=n" line holds the reference, the reading, the error, the verdict and two
            // further fields.
            Assert.Contains("CHANNEL 000\tINPUT,mA,bar,4,20,mA,0,10,bar,0,0,1.0,0.5", asFound);
            Assert.Contains("TP=0\t0.000000000000,4.000000000000,0.000000000000,PASS,0,0", asFound);
            Assert.Contains("TP=1\t10.000000000000,20.120000000000,0.750000000000,ADJUST,10,0", asFound);

            // adjusted: as left passes
            p.Footer(4);
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.RUNNING_PROC, 8000));
            Apply(0.0, 4.0);
            TakeReading();
            // 20 mA at 10 bar has no error, so the as-left result passes.
            Apply(10.0, 20.0);
            TakeReading();
            TakeReading();
            p.Footer(4);
            // The as-left file is written alongside the as-found one. The summary labels end with
            // the as-found ADJUST, the "DOC AS LEFT" label and the as-left PASS.
            Assert.Contains("TP=1\t10.000000000000,20.000000000000,0.000000000000,PASS,10,0", File.ReadAllLines(DOCDATA + "PT100.asleft"));
            Assert.EndsWith(DInstrument.Translate("ID_DOC_RESULT_ADJUST") + "|DOC AS LEFT|" + DInstrument.Translate("ID_DOC_RESULT_PASS"), Texts());

            // read back as the procedure list does
            Assert.Equal(0, p.Run(() => DInstrument.DocFunction.LoadIntecalFile(DOCDATA + "PT100.ITP")));
            // The result strings read back from the saved files are untranslated text ids.
            Assert.Equal("ID_DOC_RESULT_ADJUST ID_DOC_RESULT_PASS", p.Run(() => DInstrument.DocFunction.GetAsFoundResultStr() + " " + DInstrument.DocFunction.GetAsLeftResultStr()));
        }

        [Fact]
        public void SourcedReferenceIsReadAfterTheDwell()
        {
            // Here the TA line makes the 0-10 bar channel the input and 4-20 mA the reference, and
            // "TW=2" is the dwell line.
            File.WriteAllLines(DOCDATA + "IP100.ITP", new[] { "IP100", "SF0=1,1", "SF2=15,0", "TI0", "TW=2",
                "TA2=0,10,bar,4,20,mA,0,0,1.0,0.5", "TP=4,1,1", "TP=20,1,1", "TF" });
            OpenProcedure("IP100");
            StartFromOverview();
            // The first press starts the run. The caption then shows the 4.000 mA being applied.
            Assert.Equal(DInstrument.Translate("ID_READY_TO_START"), p.Run(() => DocWindow.Caption));
            AmcStubCommand("READING " + P1 + " 0.0");
            p.Pump(1300);
            TakeReading();
            Assert.Equal(DInstrument.Translate("ID_APPLYING") + " 4.000", p.Run(() => DocWindow.Caption));

            // after the dwell the reading is taken and the next point applied: the source follows
            Assert.True(p.WaitFor(() => DocWindow.Caption.EndsWith(" 20.000"), 4000), "second point applied");
            // 10 bar against 20 mA sourced is exact on the 0-10 bar range, so the run finishes
            // with PASSED.
            AmcStubCommand("READING " + P1 + " 10.0");
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.FINISHED_PROC, 4000), "finished after the dwell");
            Assert.Equal(DInstrument.Translate("ID_PASSED"), p.Run(() => DocWindow.Caption));
            // m_LastRdg of channel 0 holds the last sourced reference value, 20 mA.
            Assert.Equal(20.0, p.Run(() => DInstrument.DocFunction.m_ChanData[ELEC].m_LastRdg), 3);
        }

        [Fact]
        public void SwitchTestActuatesAndResetsAndIsSaved()
        {
            // a normally closed pressure switch: opens at 11.5 +/- 0.5 bar rising, closes again at 9.5 +/- 0.5 bar
            File.WriteAllLines(DOCDATA + "PS100.ITP", new[] { "PS100", "SF2=15,0", "TN=ID_USER_ID:J Smith", "TN=ID_SERIAL_NUMBER:PS-7",
                "TR2=0,15,bar", "TT2=11.5,0.5,9.5,0.5,1,1,0,0,0", "TF" });
            OpenProcedure("PS100");
            // Footer 3 shows the overview page that lists the switch's actuate and de-actuate
            // points in bar.
            p.Footer(3);
            Assert.Contains(DInstrument.Translate("ID_DOC_ACTUATE") + "|11.500 bar|" + DInstrument.Translate("ID_DOC_DEACTUATE") + "|9.500 bar|", Texts());
            p.Footer(4);
            p.Footer(4);
            // A switch procedure first waits in the starting mode. The press at 2 bar, below the
            // trip point, moves it to the running mode.
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.STARTING_SWITCH_PROC
                && Program.navigationGetTop() == Program.formCalibrator && Settled(), 8000), "switch test ready");
            AmcStubCommand("READING " + P1 + " 2.0");
            p.Pump(800);
            TakeReading();
            Assert.Equal(E_DOC_MODE_TYPE.RUNNING_SWITCH_PROC, p.Run(() => DInstrument.DocFunction.DocMode));

            // the stand-in's switch opens above 11.6 bar (60 % of its span) and closes below 9.5 bar
            AmcStubCommand("READING " + P1 + " 11.7");
            p.Pump(1300);
            AmcStubCommand("READING " + P1 + " 9.4");
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.FINISHED_SWITCH_PROC, 4000), "switch test finished");
            Assert.Equal(DInstrument.Translate("ID_PASSED"), p.Run(() => DocWindow.Caption));
            // As with the proportional run, a press after the finish opens the results overview,
            // and Footer 4 saves.
            TakeReading();
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW5, TopMenu);
            p.Footer(4);
            // one cycle, units (bar, as its HART code when the language names it so), initial state, actuate, de-actuate
            Assert.Matches(@"^TP=0\t1,(bar|7),PASS,11\.7000,0\.2000,PASS,9\.4000,-0\.1000,PASS", File.ReadAllLines(DOCDATA + "PS100.asfound").First(l => l.StartsWith("TP=")));
        }

        [Fact]
        public void ProcedureAndResultFilesAreErasedOnRequest()
        {
            // This test uses the SD memory folder rather than DOCDATA, so the constructor's
            // clean-up does not cover these files.
            const string STORE = "/SDMemory/DocData/";
            Directory.CreateDirectory(STORE);
            foreach (string ext in new[] { ".ITP", ".asfound", ".asleft" })
            {
                File.WriteAllText(STORE + "PT700" + ext, "PT700");
            }
            File.WriteAllText("/SDMemory/EraseTag.txt", "PT700\r\n");
            // The tag file lists the procedure name, and the DUCI command points the program at it
            // before the erase request is sent.
            AmcStubCommand("DUCI /SDMemory/EraseTag.txt");
            // The request with 6 removes both result files but keeps the .ITP. The tag file is
            // written again before the request with 1, which removes the .ITP.
            AmcStubCommand("WM_MESG_REQUEST_SETTING 6 " + (int)E_REQUEST_SETTING_TYPE.EraseTag);
            Assert.True(p.WaitFor(() => !File.Exists(STORE + "PT700.asleft"), 5000), "results erased");
            Assert.False(File.Exists(STORE + "PT700.asfound"));
            Assert.True(File.Exists(STORE + "PT700.ITP"), "procedure kept: not in the mask");
            File.WriteAllText("/SDMemory/EraseTag.txt", "PT700\r\n");
            AmcStubCommand("WM_MESG_REQUEST_SETTING 1 " + (int)E_REQUEST_SETTING_TYPE.EraseTag);
            Assert.True(p.WaitFor(() => !File.Exists(STORE + "PT700.ITP"), 5000), "procedure erased");
        }

        [Fact]
        public void PointOutsideToleranceIsConfirmedAndFails()
        {
            // One point only, at 10 bar.
            WriteProcedure("PT400", "TP=10,1,1");
            OpenProcedure("PT400");
            StartFromOverview();
            // 20.32 mA against the expected 20 mA is 0.32 / 16 = 2 %. That is over the 1 %
            // tolerance, so it shows red.
            Apply(10.0, 20.32);
            Assert.Equal("+2.00% " + System.Drawing.Color.FromArgb(255, 0, 0).Name, InputError());
            TakeReading();
            // A reading outside tolerance asks for confirmation first. Answering No leaves the run
            // waiting on the same point.
            Assert.Contains(DInstrument.Translate("ID_DOC_ACCEPT_RDG"), p.Answer("ID_NO"));
            Assert.Equal(E_DOC_MODE_TYPE.RUNNING_PROC, p.Run(() => DInstrument.DocFunction.DocMode));
            TakeReading();
            // Accepting the bad reading finishes the run as FAILED, and the as-found result string
            // is FAIL.
            p.Answer("ID_YES");
            Assert.Equal(E_DOC_MODE_TYPE.FINISHED_PROC, p.Run(() => DInstrument.DocFunction.DocMode));
            Assert.Equal(DInstrument.Translate("ID_FAILED"), p.Run(() => DocWindow.Caption));
            Assert.Equal("ID_DOC_RESULT_FAIL", p.Run(() => DInstrument.DocFunction.GetAsFoundResultStr()));
        }

        [Fact]
        public void BadTaLineLeavesTheProcedureWithoutRanges()
        {
            WriteProcedure("PT500");
            // Drops the tolerance and adjust fields from the TA line. ProcedureLinesAreParsed
            // shows that such a short TA line is refused.
            File.WriteAllLines(DOCDATA + "PT500.ITP", File.ReadAllLines(DOCDATA + "PT500.ITP")
                .Select(l => l.StartsWith("TA") ? "TA0=4,20,mA,0,10,bar,0,0" : l).ToArray());
            OpenProcedure("PT500");
            // With the TA line refused, the overview shows no range and the input high value is
            // empty.
            Assert.DoesNotContain("0 - 10 bar", Texts());
            Assert.Equal(string.Empty, p.Run(() => DInstrument.DocFunction.GetProcInputHigh()));
        }

        [Fact]
        public void MissingProcedureFileIsNotOpened()
        {
            WriteProcedure("PT600");
            p.Tap("DOCUMENTING");
            p.Tap("RUN PROCEDURE");
            // The file is deleted after the list is shown. Tapping its entry then leaves the list
            // on top instead of opening an overview.
            File.Delete(DOCDATA + "PT600.ITP");
            p.Tap("PT600");
            Assert.Equal(E_MENU_ID.DOC_PROC_SUMMARY, TopMenu);
        }

        [Fact]
        public void SavedResultsShowInTheTable()
        {
            WriteProcedure("PT200");
            // A hand-written result header: file name, record type, column count, date, time, an
            // empty comment and the two channel lines, shared by both result files.
            string[] head = { "FILENAME\tPT200", "RECORD_TYPE\t1", "DATA_COLUMNS\t6", "DATE\t3 March 2026", "TIME\t10:20:30", "COMMENTS\t",
                "CHANNEL 002\tREFERENCE", "CHANNEL 000\tINPUT,mA,bar,4,20,mA,0,10,bar,0,0,1.0,0.5" };
            File.WriteAllLines(DOCDATA + "PT200.asfound", head.Concat(new[] {
                "TP=0\t0.000000000000,4.000000000000,0.000000000000,PASS,0,0", "TP=1\t10.000000000000,20.320000000000,2.000000000000,FAIL,10,0" }).ToArray());
            // As left, 4.01 mA at 0 bar is 0.01 / 16 = 0.0625 %. The table rounds it to 0.06.
            File.WriteAllLines(DOCDATA + "PT200.asleft", head.Concat(new[] {
                "TP=0\t0.000000000000,4.010000000000,0.062500000000,PASS,0,0", "TP=1\t10.000000000000,20.000000000000,0.000000000000,PASS,10,0" }).ToArray());
            OpenProcedure("PT200");
            p.Footer(3);
            // Footer 3 opens the page whose item leads to the short summary.
            p.Tap(i => i.NextMenu == E_MENU_ID.DOC_SUMMARY_SHORT);
            Assert.Equal(E_MENU_ID.DOC_SUMMARY_SHORT, TopMenu);
            Assert.EndsWith(DInstrument.Translate("ID_DOC_RESULT_FAIL") + "|DOC AS LEFT|" + DInstrument.Translate("ID_DOC_RESULT_PASS"), Texts());

            // The table opens on a separate GFormTable form, so it is found among the open forms
            // rather than through navigation.
            p.Tap("DOC AS LEFT");
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<GFormTable>().Any(f => f.Visible), 5000), "table shown");
            Form table = p.Run(() => (Form)Application.OpenForms.OfType<GFormTable>().First(f => f.Visible));
            Assert.Contains("DOC AS LEFT|" + DInstrument.Translate("ID_DOC_RESULT_PASS").ToUpper() + "|", Texts(table));
            // Each point's row ends with its reference twice, the reading in mA to four places and
            // the error to two places.
            Assert.EndsWith("|0.00|0.00|4.0100|0.06|10.00|10.00|20.0000|0.00", Texts(table));
            // Footer 1 of the table form closes it.
            p.Footer(1, table);
            Assert.False(p.Run(() => table.Visible));
        }

        [Fact]
        public void AnalysisModeShowsTheLiveError()
        {
            p.Run(() =>
            {
                // Both channels are set to measure before analysis so the documenting setup finds
                // mA and pressure. The pump lets the readings start.
                Program.formCalibrator.SetFunction(ELEC, E_FUNCTION_TYPE.FUNCTION_MA, E_IO_TYPE.IO_MEASURE, true);
                Program.formCalibrator.SetFunction(P1, E_FUNCTION_TYPE.FUNCTION_P1, E_IO_TYPE.IO_MEASURE, true);
            });
            p.Pump(1500);
            p.Tap("DOCUMENTING");
            p.Tap("ANALYSIS");
            Assert.Equal(E_MENU_ID.DOC_CHAN_SETUP, TopMenu);
            p.Tap(i => i == MenuItems()[0]);
            Assert.Equal(E_MENU_ID.DOC_CHANNEL, TopMenu);
            p.Tap(i => i.NextMenu == E_MENU_ID.DOC_SCALING);
            // The second scaling item sets reference low to 0 on the numeric keypad.
            p.Tap(i => i == MenuItems()[1]);
            p.Keypad<NumericEntryForm>("0");
            Assert.Contains("|DOC REF LOW|0.0000", Texts());
            p.Footer(1);
            p.Footer(4);
            // The first item of the later page is set to 2 on the keypad; the run below checks an
            // error inside 2 %.
            p.Tap(i => i == MenuItems()[0]);
            p.Keypad<NumericEntryForm>("2");
            p.Footer(1);
            p.Footer(3);
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.ANALYSIS
                && Program.navigationGetTop() == Program.formCalibrator, 5000), "analysis running");

            // reference low 0 bar: 5 bar of 0-20 bar expects 8 mA of 4-20 mA; 8.16 mA is 1 % of span off, inside 2 %
            Apply(5.0, 8.16);
            Assert.Contains("|1.0000|", Texts(Program.formCalibrator));
            Assert.Equal(E_DOC_RESULT_TYPE.PASS, p.Run(() => DInstrument.DocFunction.m_ChanData[ELEC].m_CalcResult));
        }

        [Fact]
        public void DetailsAndRemarksTypedOnKeypadsAreSavedWithTheResults()
        {
            // The user id and serial number are empty, to be typed in. The temperature, pressure
            // and humidity carry values and units.
            File.WriteAllLines(DOCDATA + "PT300.ITP", new[] { "PT300", "SF0=1,0", "SF2=15,0", "TI2",
                "TN=ID_USER_ID:", "TN=ID_SERIAL_NUMBER:", "TN=ID_AMB_TEMP:20,°C", "TN=ID_AMB_PRESS:1013,mbar", "TN=ID_AMB_HUMID:45",
                "TN=ID_LOCATION:Plant 1", "TA0=4,20,mA,0,10,bar,0,0,1.0,0.5", "TP=0,1,1", "TF" });
            OpenProcedure("PT300");
            p.Footer(3);
            p.Tap(i => i.NextMenu == E_MENU_ID.DOC_TEXT_ENTRY_1);
            Assert.Equal(E_MENU_ID.DOC_TEXT_ENTRY_1, TopMenu);
            p.Tap(i => i == MenuItems()[0]);
            // The first two items of the first detail page get "ab" and "cd" on the letter keypad.
            p.Keypad<QwertyEntryForm>("a", "b");
            p.Tap(i => i == MenuItems()[1]);
            p.Keypad<QwertyEntryForm>("c", "d");
            p.Footer(1);
            p.Tap(i => i.NextMenu == E_MENU_ID.DOC_TEXT_ENTRY_2);
            p.Tap(i => i == MenuItems()[0]);
            // "?123" switches the keypad to numbers for "25", and "ABC" switches back before the
            // entry is closed.
            p.Keypad<QwertyEntryForm>("?123", "2", "5", "ABC");
            p.Footer(1);
            Assert.Contains("|ab|", Texts());
            Assert.Contains("|cd|", Texts());
            // The typed temperature replaces the procedure's 20 and keeps its unit.
            Assert.Contains("|25 °C|", Texts());

            p.Footer(4);
            p.Footer(4);
            // Starting from the details page first asks to check the test details. OK returns to
            // the notes page, where Footer 4 starts the run.
            Assert.Contains(DInstrument.Translate("ID_CHECK_TEST_DETAILS"), p.Answer("ID_OK"));
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW2, TopMenu);
            p.Footer(4);
            Assert.True(p.WaitFor(() => DInstrument.DocFunction.DocMode == E_DOC_MODE_TYPE.RUNNING_PROC, 8000), "procedure running");
            Apply(0.0, 4.0);
            TakeReading();
            // One point, so the second press after it opens the results overview.
            TakeReading();
            Assert.Equal(E_MENU_ID.DOC_PROC_OVERVIEW5, TopMenu);
            // The remarks item opens the letter keypad, and the text typed there is saved on the
            // COMMENTS line.
            p.Tap(i => i is GPanelMenuItemDocRemarks);
            p.Keypad<QwertyEntryForm>("o", "k");
            p.Footer(4);
            string[] saved = File.ReadAllLines(DOCDATA + "PT300.asfound");
            // Each detail is saved as "TN=n" with its id, a comma and the typed or given value.
            // The units stay after a further comma.
            Assert.Contains("TN=0\tID_USER_ID:,ab", saved);
            Assert.Contains("TN=1\tID_SERIAL_NUMBER:,cd", saved);
            Assert.Contains("TN=2\tID_AMB_TEMP:,25,°C", saved);
            Assert.Contains("TN=3\tID_AMB_PRESS:,1013,mbar", saved);
            Assert.Contains("COMMENTS\tok", saved);
        }
    }
}
