/*
 * Drives the calibration menu from start to finish in the running program, then checks the
 * device's cal file and calibration mode. Each step finds a button by its translated text among
 * the elements a user can touch now and clicks it. Shown walks modal dialogs before the top
 * navigation form, and Touch keeps retrying each lookup through the fixture until the button
 * shows. All tests use the same file on disk, so a calibration accepted in one test is the
 * starting data of the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleVel;
using Resco.UIElements;
using Resco.UIElements.Controls;
using Welvirix;
using Welvirix.MenuDelegates;
using Welvirix.UI.Forms;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// Calibration mode: the calibration menu's job from MD.PerformCalibration through GFormCalView to the
    /// device's AmcAcceptCal, driven by touching what each screen shows; the device keeps its cal data in AmcData.Cal.
    /// </summary>
    [Collection("Program")]
    public class CalibrationTests
    {
        private const string CAL_FILE = "/NANDFlash/AMC/CFiles/AmcData.Cal";
        private const string BACKUP_FILE = "/NANDFlash/AMC/CFiles/AmcDataBackup.Cal";
        private readonly ProgramFixture p;

        public CalibrationTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        /// <summary>
        /// The translation is trimmed before it is compared with button texts in Touch.
        /// </summary>
        private static string T(string sId)
        {
            return DInstrument.Translate(sId).Trim();
        }

        /// <summary>The elements of the screens a user can touch now: the modal dialogs and the top form.</summary>
        private static IEnumerable<UIElement> Shown()
        {
            // VisualChildren is non-public, so it is read by reflection; a null list counts as no
            // children.
            PropertyInfo children = typeof(UIElement).GetProperty("VisualChildren", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<UIElement, IEnumerable<UIElement>> walk = null;
            // Yields an element, then its visible descendants depth first; an invisible element is
            // left out along with everything below it.
            walk = e => new[] { e }.Concat(((IList<UIElement>)children.GetValue(e) ?? new UIElement[0]).Where(c => c.Visible).SelectMany(walk));
            Func<Control, IEnumerable<UIElement>> inControl = null;
            // For a panel control, its visible elements are walked; then the same is done for
            // every nested control.
            inControl = c => (c is UIElementPanelControl ? ((UIElementPanelControl)c).Children.Where(e => e.Visible).SelectMany(walk) : new UIElement[0])
                .Concat(c.Controls.Cast<Control>().SelectMany(inControl));
            // Visible modal forms come first, in reverse Application.OpenForms order, then the top
            // of the navigation stack. FirstOrDefault in Touch therefore picks a dialog's button
            // over a same-text button beneath it.
            return Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).Reverse()
                .Concat(new Form[] { Program.navigationGetTop() }).SelectMany(inControl);
        }

        /// <summary>Touches, in turn, the buttons showing these texts, each once it shows.</summary>
        private void Touch(params string[] asTexts)
        {
            foreach (string sText in asTexts)
            {
                // The lookup and the click run inside the check given to p.WaitFor, so a button
                // that only appears after the previous touch is clicked once a check finds it.
                bool bTouched = p.WaitFor(() =>
                {
                    UIButton button = Shown().OfType<UIButton>().FirstOrDefault(b => b.Text == sText);
                    if (button != null) button.PerformClick();
                    return button != null;
                }, 10000);
                // On failure, the message lists the label texts shown at that moment.
                Assert.True(bTouched, "no '" + sText + "' to touch; shown: " + p.Run(() => string.Join(" | ", Shown().OfType<UILabel>().Select(l => l.Text))));
            }
        }

        [Fact]
        public void CalibratingP1ChangesTheCalDataWhenAcceptedAndNotWhenCancelled()
        {
            // With a backup present, the menu skips the backup offer that the next test expects
            // when none exists, and starts at the sensor choice.
            if (!File.Exists(BACKUP_FILE)) File.Copy(CAL_FILE, BACKUP_FILE);
            p.Post(MD.PerformCalibration);
            // Two sample touches give the two points checked below; ID_ACCEPT writes them to the
            // file.
            Touch(T("ID_PRESSURE_SENSOR"), T("ID_DESC_MEAS_PRESSURE_1"), "2", T("ID_TAKE_SAMPLE"), T("ID_TAKE_SAMPLE"), T("ID_ACCEPT"));
            Assert.True(p.WaitFor(() => GFormCalView.ActiveView == null, 5000));

            string sLine = File.ReadAllLines(CAL_FILE).Single(l => l.StartsWith("2 "));   // P1_FUNC_AREA
            // The first 8 fields are skipped. The rest alternate applied and measured values: with
            // two points, indexes 0 and 2 are applied (-1, 20) and indexes 1 and 3 are measured.
            double[] adPoints = sLine.Split(' ').Skip(8).Select(double.Parse).ToArray(); // applied, measured per point
            Assert.Equal(new[] { -1.0, 20.0 }, new[] { adPoints[0], adPoints[2] });       // the P1 range, ends first
            Assert.InRange(adPoints[1], -1.01, -0.99);
            Assert.InRange(adPoints[3], 19.99, 20.01);
            // 0 shows that the device has left calibration mode.
            Assert.Equal(0, DLL.AmcGetCalMode());

            string sAccepted = File.ReadAllText(CAL_FILE);
            p.Post(MD.PerformCalibration);
            Touch(T("ID_PRESSURE_SENSOR"), T("ID_DESC_MEAS_PRESSURE_1"), "2", T("ID_TAKE_SAMPLE"), T("ID_TAKE_SAMPLE"));
            // Waits until Accept is offered, so both samples are taken before backing out without
            // accepting.
            Assert.True(p.WaitFor(() => GFormCalView.ActiveView != null && Shown().OfType<UIButton>().Any(b => b.Text == T("ID_ACCEPT")), 5000));
            p.Run(() => GFormCalView.ActiveView.GoBack(null, null));
            Assert.True(p.WaitFor(() => GFormCalView.ActiveView == null, 5000));
            Assert.Equal(0, DLL.AmcGetCalMode());
            Assert.Equal(sAccepted, File.ReadAllText(CAL_FILE));
        }

        [Fact]
        public void BackupOfTheCalDataIsOfferedWhenNoneExists()
        {
            // Without a backup, the menu asks first; ID_YES writes one and moves on to
            // formSelectionList.
            File.Delete(BACKUP_FILE);
            p.Post(MD.PerformCalibration);
            Touch(T("ID_YES"));
            Assert.True(p.WaitFor(() => Program.navigationGetTop() == Program.formSelectionList, 5000));
            p.Run(() => Program.formSelectionList.GoBack(null, null));
            Assert.Equal(File.ReadAllText(CAL_FILE), File.ReadAllText(BACKUP_FILE));
        }

        [Fact]
        public void ARangeTheDeviceHasNotIsRefused()
        {
            string sBefore = File.ReadAllText(CAL_FILE);
            MD.CalContext.FunctionArea = E_FUNCTION_AREA.P1_FUNC_AREA;
            MD.CalContext.FunctionType = E_FUNCTION_TYPE.FUNCTION_P1;
            MD.CalContext.FunctionDirection = E_IO_TYPE.IO_MEASURE;
            // The range index is set equal to the number of P1 measure ranges the device reports,
            // a value the test expects to be refused.
            MD.CalContext.CalRange = DLL.AmcGetNumCalRanges((int)E_FUNCTION_AREA.P1_FUNC_AREA, (int)E_FUNCTION_TYPE.FUNCTION_P1, (int)E_IO_TYPE.IO_MEASURE);
            DialogResult eResult = DialogResult.None;
            // ShowDialog blocks, so it is posted; eResult is set when the dialog closes and is
            // polled below.
            p.Post(() => eResult = new GFormCalView(Program.formCalibrator).ShowDialog());
            // OK dismisses the refusal, and the view then closes with Abort, leaving calibration
            // mode off and the file unchanged.
            Touch(T("ID_OK"));
            Assert.True(p.WaitFor(() => eResult == DialogResult.Abort, 5000));
            Assert.Equal(0, DLL.AmcGetCalMode());
            Assert.Equal(sBefore, File.ReadAllText(CAL_FILE));
        }
    }
}
