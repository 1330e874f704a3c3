using System;
using System.Windows.Forms;
using Resco.UIElements;
using NorleVel;
using Welvirix.Controls;
using Welvirix.MenuDelegates;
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

        private MD.CalContextStruct m_Context;
        private E_FUNCTION_TYPE m_eRunningType;
        private E_IO_TYPE m_eRunningDir;
        private bool m_bFunctionChanged;
        private double[] m_adCalPoints = new double[0];
        private int m_iCalPoint;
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
            m_eRunningType = (fv == null) ? E_FUNCTION_TYPE.FUNCTION_NULL : fv.GetFunctionType();
            m_eRunningDir = (fv == null) ? m_Context.FunctionDirection : fv.GetFunctionDirection();
            m_bFunctionChanged = (m_eRunningType != m_Context.FunctionType) || (m_eRunningDir != m_Context.FunctionDirection);
            if (m_bFunctionChanged)
            {
                DLL.AmcRunFunction(iArea, (int)m_Context.FunctionType, (int)m_Context.FunctionDirection);
            }

            double dMin = 0, dMax = 0;
            int iMinPoints = 0, iMaxPoints = 0, iDecPlaces = 3;
            if ((DLL.AmcGetCalRange(iArea, (int)m_Context.FunctionType, (int)m_Context.FunctionDirection, m_Context.CalRange, ref dMin, ref dMax) != 0) ||
                (DLL.AmcSetCalMode(iArea, m_Context.CalType, m_Context.CalRange) != 0) || (DLL.AmcGetCalMode() == 0) ||
                (DLL.AmcQueryNumCalPoints(ref iMinPoints, ref iMaxPoints) != 0) || (iMaxPoints < 1))
            {
                EndCalMode();
                GMessageBox.ShowDialog("ID_CALIBRATION", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                return DialogResult.Abort;
            }

            int iNumPoints = Math.Max(iMinPoints, 1);
            if (iMaxPoints > iNumPoints)
            {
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
                m_adCalPoints[i] = dMin + ((iNumPoints > 1) ? (dMax - dMin) * i / (iNumPoints - 1) : 0);
            }
            DLL.AmcGetChannelResolution((int)m_Context.FunctionType, (int)m_Context.FunctionDirection, ref iDecPlaces);
            m_sFormat = "F" + Math.Max(iDecPlaces, 0);
            m_iCalPoint = 0;
            m_bSampling = false;
            caption.setCaption(DInstrument.Translate("ID_CALIBRATION"));
            labelFunction.Text = m_Context.Description;
            labelRange.Text = DInstrument.Translate("ID_RANGE") + ": " + dMin.ToString(m_sFormat) + " - " + FormatValue(dMax);
            ShowPoint();

            ActiveView = this;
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
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CalSampleDone));
                return;
            }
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
            if ((DLL.AmcSetCalpoint(m_iCalPoint, m_adCalPoints[m_iCalPoint]) != 0) || (DLL.AmcStartCalSampling() != 0))
            {
                GMessageBox.ShowDialog("ID_CALIBRATION", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                return;
            }
            m_bSampling = true;
            ShowPoint();
        }

        private void AcceptCal()
        {
            if (DLL.AmcAcceptCal() != 0)
            {
                GMessageBox.ShowDialog("ID_CALIBRATION", "ID_FAILED", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                DialogResult = DialogResult.Abort;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void EndCalMode()
        {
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
            labelPoint.Text = DInstrument.Translate("ID_CAL_POINT") + " " + Math.Min(m_iCalPoint + 1, iNumPoints) + " / " + iNumPoints;
            labelValue.Text = bDone ? "" : FormatValue(m_adCalPoints[m_iCalPoint]);
            labelStatus.Text = DInstrument.Translate(bDone ? "ID_CAL_COMPLETE_ACCEPT" : (m_bSampling ? "ID_CAL_SAMPLING" : "ID_CAL_APPLY_VALUE_TAKE_SAMPLE"));
            gformPanelFooter.getButton3().Visible = !bDone && !m_bSampling;
            gformPanelFooter.getButton4().Visible = bDone;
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
            DialogResult = DialogResult.Cancel;
            base.GoHome(sender, e);
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            caption = new GPanelCaption(this);
            caption.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 3, 8, 0, 0, 266, 70);
            labelFunction = NewLabel(90, 30, Fonts.getInstance().aaMenu);
            labelRange = NewLabel(124, 30, Fonts.getInstance().aaMenu);
            labelPoint = NewLabel(170, 30, Fonts.getInstance().aaMenu);
            labelValue = NewLabel(206, 50, Fonts.getInstance().aa28Bold);
            labelStatus = NewLabel(270, 120, Fonts.getInstance().aaMenu);
            UIPanel body = new UIPanel();
            body.Children.Add(caption);
            body.Children.Add(labelFunction);
            body.Children.Add(labelRange);
            body.Children.Add(labelPoint);
            body.Children.Add(labelValue);
            body.Children.Add(labelStatus);
            gformPanelFooter.Location = new System.Drawing.Point(0, 414);
            gformPanelFooter.getButton3().TouchFunction = TakeSample;
            gformPanelFooter.getButton4().TouchFunction = AcceptCal;
            body.Children.Add(gformPanelFooter);
            gformGridPanel.Children.Add(body, 0, ROW_GFORM_BODY);
        }

        private static GUILabel NewLabel(int iTop, int iHeight, System.Drawing.Font font)
        {
            GUILabel label = new GUILabel();
            label.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 6, iTop, 0, 0, 260, iHeight);
            label.Font = font;
            label.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            return label;
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            if (labelStatus != null)
            {
                foreach (GUILabel label in new GUILabel[] { labelFunction, labelRange, labelPoint, labelValue, labelStatus })
                {
                    label.ForeColor = Colours.COLOR_CAPTION_TEXT;
                }
                gformPanelFooter.getButton3().Image = ButtonIcons.GetStart();
                gformPanelFooter.getButton4().Image = ButtonIcons.GetTick();
            }
        }
    }
}
