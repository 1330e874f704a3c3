/*
 * Runs one calibration on the engine. ShowDialog reads MD.CalContext and switches the area to the
 * context's function if a different one is running. It then enters cal mode, lets the user pick a
 * point count and spreads the points across the cal range. For each point the action button sends
 * the value and starts sampling. The engine's completion reaches CalSampleDone through the static
 * ActiveView and advances to the next point, and after the last point the button accepts. Each
 * return from ShowDialog goes through EndCalMode, which also restarts the function that ran
 * before.
 */
using System;
using System.Windows.Forms;
using Resco.UIElements;
using NorleVel;
using Welvirix.Controls;
using Welvirix.MenuDelegates;
using Welvirix.UI.Controls;
using Welvirix.UI.Panels;

namespace Welvirix.UI.Forms
{
    /// <summary>
    /// The calibration screen: puts the engine in cal mode for MD.CalContext and walks the user through its cal points.
    /// </summary>
    public class GFormCalView : GForm
    {
        private GFormCalibrator m_ParentView;
        private GPanelCaption caption;
        private GUILabel labelFunction;
        private GUILabel labelRange;
        private GUILabel labelPoint;
        private GUILabel labelValue;
        private GUILabel labelStatus;
        private GUIButton buttonAction;

        /// <summary>
        /// Every DLL call in this form takes its area, function, direction and range from this
        /// context, which is read at the start of ShowDialog.
        /// </summary>
        private MD.CalContextStruct m_Context;
        /// <summary>
        /// These hold the function and direction that ran in the area before calibration.
        /// EndCalMode puts them back when m_bFunctionChanged is set.
        /// </summary>
        private E_FUNCTION_TYPE m_eRunningType;
        private E_IO_TYPE m_eRunningDir;
        private bool m_bFunctionChanged;
        /// <summary>
        /// The array starts empty, so ShowPoint and TakeSample see zero points instead of null.
        /// </summary>
        private double[] m_adCalPoints = new double[0];
        /// <summary>
        /// This is the index of the next point to sample. When it equals the array length, all
        /// points are done and the button accepts.
        /// </summary>
        private int m_iCalPoint;
        /// <summary>
        /// This is true from a successful AmcStartCalSampling until CalSampleDone, and the button
        /// stays hidden meanwhile.
        /// </summary>
        private bool m_bSampling;
        private string m_sFormat = "F3";

        /// <summary>
        /// The calibration screen being shown; the engine's sample-done message is handed to it.
        /// </summary>
        public static GFormCalView ActiveView;

        public GFormCalView(GFormCalibrator parent)
            : base()
        {
            m_ParentView = parent;
        }

        /// <summary>
        /// Enters cal mode for MD.CalContext, shows the points and returns OK once the calibration is accepted.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            m_Context = MD.CalContext;
            int iArea = (int)m_Context.FunctionArea;
            NorleVel.FunctionViews.FunctionView fv = m_ParentView.GetFunctionView(m_Context.FunctionArea);
            // With no function view, the type counts as FUNCTION_NULL and the direction as the
            // context's own, so only the type decides whether the function is switched.
            m_eRunningType = (fv == null) ? E_FUNCTION_TYPE.FUNCTION_NULL : fv.GetFunctionType();
            m_eRunningDir = (fv == null) ? m_Context.FunctionDirection : fv.GetFunctionDirection();
            m_bFunctionChanged = (m_eRunningType != m_Context.FunctionType) || (m_eRunningDir != m_Context.FunctionDirection);
            if (m_bFunctionChanged)
            {
                DLL.AmcRunFunction(iArea, (int)m_Context.FunctionType, (int)m_Context.FunctionDirection);
            }

            double dMin = 0, dMax = 0;
            int iMinPoints = 0, iMaxPoints = 0, iDecPlaces = 3;
            // The calls short-circuit in this order: read the range, set cal mode, confirm it,
            // then read the point limits. The first nonzero status stops the chain, and a maximum
            // below one also fails.
            if ((DLL.AmcGetCalRange(iArea, (int)m_Context.FunctionType, (int)m_Context.FunctionDirection, m_Context.CalRange, ref dMin, ref dMax) != 0) ||
                (DLL.AmcSetCalMode(iArea, m_Context.CalType, m_Context.CalRange) != 0) || (DLL.AmcGetCalMode() == 0) ||
                (DLL.AmcQueryNumCalPoints(ref iMinPoints, ref iMaxPoints) != 0) || (iMaxPoints < 1))
            {
                // This is called even if cal mode was never entered, so a switched function is
                // still restored.
                EndCalMode();
                GMessageBox.ShowDialog("ID_CALIBRATION", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                return DialogResult.Abort;
            }

            // The count is at least one point, even when the engine reports a minimum of zero.
            int iNumPoints = Math.Max(iMinPoints, 1);
            if (iMaxPoints > iNumPoints)
            {
                // The choices run from the minimum up to the maximum. For example, min 2 and max 5
                // give "2" to "5", and choosing index 1 yields 3 points.
                string[] asPoints = new string[iMaxPoints - iNumPoints + 1];
                for (int i = 0; i < asPoints.Length; i++)
                {
                    asPoints[i] = (iNumPoints + i).ToString();
                }
                if (NorleVel.Program.formSelectionList.ShowDialog(DInstrument.Translate("ID_CAL_POINTS"), asPoints, 0) != DialogResult.OK)
                {
                    EndCalMode();
                    return DialogResult.Cancel;
                }
                iNumPoints += NorleVel.Program.formSelectionList.getSelectedIndex();
            }

            m_adCalPoints = new double[iNumPoints];
            for (int i = 0; i < iNumPoints; i++)
            {
                // The points are evenly spaced from dMin to dMax inclusive. For example, range 0
                // to 10 with 3 points gives 0, 5 and 10, while a single point sits at dMin.
                m_adCalPoints[i] = dMin + ((iNumPoints > 1) ? (dMax - dMin) * i / (iNumPoints - 1) : 0);
            }
            // The default of 3 stands if the engine leaves the ref value unwritten. A negative
            // count is clamped to 0, so 2 gives "F2".
            DLL.AmcGetChannelResolution((int)m_Context.FunctionType, (int)m_Context.FunctionDirection, ref iDecPlaces);
            m_sFormat = "F" + Math.Max(iDecPlaces, 0);
            m_iCalPoint = 0;
            m_bSampling = false;
            caption.setCaption(DInstrument.Translate("ID_CALIBRATION"));
            labelFunction.Text = m_Context.Description;
            // The minimum is shown without units and the maximum with them, e.g. "0.000 - 10.000
            // V".
            labelRange.Text = DInstrument.Translate("ID_RANGE") + ": " + dMin.ToString(m_sFormat) + " - " + FormatValue(dMax);
            ShowPoint();

            // ActiveView is set only while the modal dialog is up, and it is cleared before cal
            // mode ends.
            ActiveView = this;
            TopMost = true;
            // This blocks until AcceptCal, GoBack or GoHome sets DialogResult.
            DialogResult eResult = base.ShowDialog();
            ActiveView = null;
            EndCalMode();
            return eResult;
        }

        /// <summary>
        /// The engine has taken the sample of the current cal point: go on to the next one.
        /// </summary>
        public void CalSampleDone()
        {
            // The engine's message may arrive on another thread. BeginInvoke re-enters on the UI
            // thread without blocking the sender.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CalSampleDone));
                return;
            }
            // A completion with no pending sample is ignored, so a repeated message cannot skip a
            // point.
            if (m_bSampling)
            {
                m_bSampling = false;
                m_iCalPoint++;
                ShowPoint();
            }
        }

        private void TakeSample()
        {
            if (m_bSampling || (m_iCalPoint >= m_adCalPoints.Length))
            {
                return;
            }
            // On failure the point stays the same and m_bSampling stays false, so the user can
            // press the button again.
            if ((DLL.AmcSetCalpoint(m_iCalPoint, m_adCalPoints[m_iCalPoint]) != 0) || (DLL.AmcStartCalSampling() != 0))
            {
                GMessageBox.ShowDialog("ID_CALIBRATION", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                return;
            }
            m_bSampling = true;
            ShowPoint();
        }

        private void ActionButton()
        {
            if (m_iCalPoint < m_adCalPoints.Length)
            {
                TakeSample();
            }
            else
            {
                AcceptCal();
            }
        }

        private void AcceptCal()
        {
            if (DLL.AmcAcceptCal() != 0)
            {
                GMessageBox.ShowDialog("ID_CALIBRATION", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                // Abort closes the dialog, and ShowDialog then ends cal mode without accepting.
                DialogResult = DialogResult.Abort;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void EndCalMode()
        {
            // Cal mode ends first, then the previous function restarts. Clearing the flag means a
            // second call only ends cal mode again.
            DLL.AmcEndCalMode();
            if (m_bFunctionChanged)
            {
                DLL.AmcRunFunction((int)m_Context.FunctionArea, (int)m_eRunningType, (int)m_eRunningDir);
                m_bFunctionChanged = false;
            }
        }

        private void ShowPoint()
        {
            int iNumPoints = m_adCalPoints.Length;
            bool bDone = m_iCalPoint >= iNumPoints;
            // The point number is clamped to the count, so after the last of 4 points it reads "4
            // / 4", not "5 / 4".
            labelPoint.Text = DInstrument.Translate("ID_CAL_POINT") + " " + Math.Min(m_iCalPoint + 1, iNumPoints) + " / " + iNumPoints;
            labelValue.Text = bDone ? "" : FormatValue(m_adCalPoints[m_iCalPoint]);
            labelStatus.Text = DInstrument.Translate(bDone ? "ID_CAL_COMPLETE_ACCEPT" : (m_bSampling ? "ID_CAL_SAMPLING" : "ID_CAL_APPLY_VALUE_TAKE_SAMPLE"));
            buttonAction.Text = DInstrument.Translate(bDone ? "ID_ACCEPT" : "ID_TAKE_SAMPLE");
            // Hiding the button during sampling stops a second sample or an early accept.
            buttonAction.Visible = !m_bSampling;
        }

        private string FormatValue(double dValue)
        {
            return dValue.ToString(m_sFormat) + " " + m_Context.UnitsStr;
        }

        /// <summary>
        /// Back cancels: cal mode ends without accepting.
        /// </summary>
        public override void GoBack(object sender, UIMouseEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Home cancels the calibration and returns to the calibrator.
        /// </summary>
        public override void GoHome(object sender, UIMouseEventArgs e)
        {
            // DialogResult is set to Cancel before base.GoHome, so ShowDialog returns Cancel and
            // still calls EndCalMode.
            DialogResult = DialogResult.Cancel;
            base.GoHome(sender, e);
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            caption = new GPanelCaption(this);
            caption.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, 8, 0, 0, 266, 70);
            labelFunction = NewLabel(84, 40, Fonts.getInstance().aa20Bold);
            labelRange = NewLabel(126, 40, Fonts.getInstance().aaDateEntry);
            labelPoint = NewLabel(168, 40, Fonts.getInstance().aa20Bold);
            labelValue = NewLabel(210, 60, Fonts.getInstance().aa28Bold);
            labelStatus = NewLabel(272, 80, Fonts.getInstance().aa20Bold);
            buttonAction = new GUIButton();
            buttonAction.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, 356, 0, 0, 266, 54);
            buttonAction.Font = Fonts.getInstance().aa22Bold;
            buttonAction.BorderThickness = 0;
            buttonAction.TouchFunction = ActionButton;
            UIPanel body = new UIPanel();
            body.Children.Add(caption);
            body.Children.Add(labelFunction);
            body.Children.Add(labelRange);
            body.Children.Add(labelPoint);
            body.Children.Add(labelValue);
            body.Children.Add(labelStatus);
            body.Children.Add(buttonAction);
            gformPanelFooter.Location = new System.Drawing.Point(0, 414);
            body.Children.Add(gformPanelFooter);
            gformGridPanel.Children.Add(body, 0, ROW_GFORM_BODY);
        }

        private static GUILabel NewLabel(int iTop, int iHeight, System.Drawing.Font font)
        {
            GUILabel label = new GUILabel();
            // All the labels share left 3, width 266, centring and wrapping, and differ only in
            // top, height and font.
            label.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, iTop, 0, 0, 266, iHeight);
            label.Font = font;
            label.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            label.WordWrap = true;
            return label;
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            // This skips recolouring until InitializeComponent has created the labels.
            if (labelStatus != null)
            {
                foreach (GUILabel label in new GUILabel[] { labelFunction, labelRange, labelPoint, labelValue, labelStatus })
                {
                    label.BackColor = Colours.COLOR_BUTTON;
                    label.ForeColor = Colours.COLOR_CAPTION_TEXT;
                }
                buttonAction.BackColor = Colours.COLOR_HIGHLIGHT;
                buttonAction.PressedBackground.BackColor = Colours.COLOR_BUTTON_PRESSED;
                buttonAction.ForeColor = Colours.COLOR_CAPTION_TEXT;
            }
        }
    }
}
