/*
 * Shows a calibration error as a horizontal bar with a colored arrow and a percentage label that
 * move along it. The constructor creates the bar, three arrows and five labels, all hidden, then
 * loads the images; CalErrorMeterVisible shows them and the layout properties let a host
 * reposition them. DisplayCalError scales a value onto the bar, places the label and the one arrow
 * whose color marks the value's tolerance band, and rewrites the tolerance labels; it does nothing
 * while disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Resco.UIElements;
using Resco.UIElements.Controls;
using Welvirix.Controls;
using Welvirix.UI;
using Resco.OutlookControls;

namespace Welvirix.UI.Panels
{
    public class GPanelDocErrorIndicator : UIUserPanel
    {
        private IContainer components;
        private UIImage uiImageIndicatorBar;
        private UIImage uiImageIndicatorArrowRed;
        private UIImage uiImageIndicatorArrowGreen;
        private UIImage uiImageIndicatorArrowYellow;
        private GUILabel PercentSpanLabel;
        private GUILabel LowerSpanTolerance;
        private GUILabel UpperSpanTolerance;
        private GUILabel ZeroSpanTolerance;
        private GUILabel IndicatorNameText;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every label starts invisible and the three arrows share one layout; the panel is 0x72 by
        /// 0x48, that is 114 by 72.
        /// </summary>
        private void InitializeComponent()
        {
            this.uiImageIndicatorBar = new UIImage();
            this.uiImageIndicatorArrowRed = new UIImage();
            this.uiImageIndicatorArrowGreen = new UIImage();
            this.uiImageIndicatorArrowYellow = new UIImage();
            this.PercentSpanLabel = new GUILabel();
            this.LowerSpanTolerance = new GUILabel();
            this.UpperSpanTolerance = new GUILabel();
            this.ZeroSpanTolerance = new GUILabel();
            this.IndicatorNameText = new GUILabel();
            base.SuspendLayout();
            this.uiImageIndicatorBar.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 8, 0, 0, 114, 29);
            this.uiImageIndicatorBar.Name = "uiImageEffortMeter";
            this.uiImageIndicatorArrowGreen.Layout = new ElementLayout(HAlignment.Left, VAlignment.Bottom, 265, 0, 0, 6, 15, 15);
            this.uiImageIndicatorArrowGreen.Name = "uiImageIndicatorArrowGreen";
            this.uiImageIndicatorArrowGreen.TabIndex = 1;
            this.uiImageIndicatorArrowYellow.Layout = new ElementLayout(HAlignment.Left, VAlignment.Bottom, 265, 0, 0, 6, 15, 15);
            this.uiImageIndicatorArrowYellow.Name = "uiImageIndicatorArrowYellow";
            this.uiImageIndicatorArrowYellow.TabIndex = 1;
            this.uiImageIndicatorArrowRed.Layout = new ElementLayout(HAlignment.Left, VAlignment.Bottom, 265, 0, 0, 6, 15, 15);
            this.uiImageIndicatorArrowRed.Name = "uiImageEffortArrowRed";
            this.uiImageIndicatorArrowRed.TabIndex = 1;
            this.PercentSpanLabel.Name = "PercentSpanLabel";
            this.PercentSpanLabel.Font = new Font("Arial Unicode MS", 12f, FontStyle.Bold);
            this.PercentSpanLabel.Text = "-1.9";
            this.PercentSpanLabel.Visible = false;
            this.UpperSpanTolerance.Name = "UpperSpanTolerance";
            this.UpperSpanTolerance.Font = new Font("Arial Unicode MS", 10f, FontStyle.Bold);
            this.UpperSpanTolerance.Text = "+0.05";
            this.UpperSpanTolerance.Location = new Point(0, 0);
            this.UpperSpanTolerance.Visible = false;
            this.LowerSpanTolerance.Name = "LowerSpanTolerance";
            this.LowerSpanTolerance.Font = new Font("Arial Unicode MS", 10f, FontStyle.Bold);
            this.LowerSpanTolerance.Text = "-0.05";
            this.LowerSpanTolerance.Visible = false;
            this.ZeroSpanTolerance.Name = "ZeroSpanTolerance";
            this.ZeroSpanTolerance.Font = new Font("Arial Unicode MS", 10f, FontStyle.Bold);
            this.ZeroSpanTolerance.Text = "-0.0";
            this.ZeroSpanTolerance.Visible = false;
            this.IndicatorNameText.Name = "IndicatorNameText";
            this.IndicatorNameText.Font = new Font("Arial Unicode MS", 12f, FontStyle.Bold);
            this.IndicatorNameText.Text = "";
            this.IndicatorNameText.Visible = false;
            base.AllowedScrollDirection = ScrollDirection.None;
            base.AutoScaleMode = AutoScaleMode.Inherit;
            base.Children.Add(this.uiImageIndicatorBar);
            base.Children.Add(this.uiImageIndicatorArrowRed);
            base.Children.Add(this.uiImageIndicatorArrowGreen);
            base.Children.Add(this.uiImageIndicatorArrowYellow);
            base.Children.Add(this.PercentSpanLabel);
            base.Children.Add(this.LowerSpanTolerance);
            base.Children.Add(this.UpperSpanTolerance);
            base.Children.Add(this.ZeroSpanTolerance);
            base.Children.Add(this.IndicatorNameText);
            base.EnableScroll = false;
            base.Size = new Size(0x72, 0x48);
            base.ResumeLayout();
        }

        /// <summary>
        /// Write-only; while false, DisplayCalError returns without touching the display, so the
        /// last reading stays shown.
        /// </summary>
        public bool SetEnabled
        {
            set
            {
                this.m_enabled = value;
            }
        }

        /// <summary>
        /// Multiplier on the tolerance that gives the bar's half-span: with the default 3 the bar
        /// runs from -3 to +3 tolerances.
        /// </summary>
        public int IndicatorMinMaxScale
        {
            get
            {
                return this.m_IndicatorMinMaxScale;
            }
            set
            {
                this.m_IndicatorMinMaxScale = value;
            }
        }

        public ElementLayout CalErrorBarLayout
        {
            get
            {
                return this.uiImageIndicatorBar.Layout;
            }
            set
            {
                this.uiImageIndicatorBar.Layout = value;
            }
        }

        /// <summary>
        /// Layout of the red arrow; DisplayCalError uses its width and height to place whichever
        /// arrow it shows.
        /// </summary>
        public ElementLayout CalErrorArrowLayout
        {
            get
            {
                return this.uiImageIndicatorArrowRed.Layout;
            }
            set
            {
                this.uiImageIndicatorArrowRed.Layout = value;
            }
        }

        public ElementLayout CalErrorValueLayout
        {
            get
            {
                return this.PercentSpanLabel.Layout;
            }
            set
            {
                this.PercentSpanLabel.Layout = value;
            }
        }

        public ElementLayout PosTolLabelLayout
        {
            get
            {
                return this.UpperSpanTolerance.Layout;
            }
            set
            {
                this.UpperSpanTolerance.Layout = value;
            }
        }

        public ElementLayout NegTolLabelLayout
        {
            get
            {
                return this.LowerSpanTolerance.Layout;
            }
            set
            {
                this.LowerSpanTolerance.Layout = value;
            }
        }

        public ElementLayout ZeroTolLabelLayout
        {
            get
            {
                return this.ZeroSpanTolerance.Layout;
            }
            set
            {
                this.ZeroSpanTolerance.Layout = value;
            }
        }

        public ElementLayout IndicatorNameLayout
        {
            get
            {
                return this.IndicatorNameText.Layout;
            }
            set
            {
                this.IndicatorNameText.Layout = value;
            }
        }

        public Size IndicatorArrowSize
        {
            get
            {
                return this.uiImageIndicatorArrowGreen.Size;
            }
            set
            {
                this.uiImageIndicatorArrowGreen.Size = value;
            }
        }

        public Size PercentSpanLabelSize
        {
            get
            {
                return this.PercentSpanLabel.Size;
            }
            set
            {
                this.PercentSpanLabel.Size = value;
            }
        }

        /// <summary>
        /// Sets the visibility of all nine elements, so after showing, every arrow stays visible
        /// until DisplayCalError hides the two it does not pick.
        /// </summary>
        public bool CalErrorMeterVisible
        {
            set
            {
                this.uiImageIndicatorBar.Visible = value;
                this.PercentSpanLabel.Visible = value;
                this.UpperSpanTolerance.Visible = value;
                this.LowerSpanTolerance.Visible = value;
                this.ZeroSpanTolerance.Visible = value;
                this.IndicatorNameText.Visible = value;
                this.uiImageIndicatorArrowRed.Visible = value;
                this.uiImageIndicatorArrowGreen.Visible = value;
                this.uiImageIndicatorArrowYellow.Visible = value;
            }
        }

        public bool CalErrorMeterHidden
        {
            set
            {
                this.uiImageIndicatorBar.Visible = value;
                this.PercentSpanLabel.Visible = value;
                this.UpperSpanTolerance.Visible = value;
                this.LowerSpanTolerance.Visible = value;
                this.ZeroSpanTolerance.Visible = value;
                this.IndicatorNameText.Visible = value;
                this.uiImageIndicatorArrowRed.Visible = value;
                this.uiImageIndicatorArrowGreen.Visible = value;
                this.uiImageIndicatorArrowYellow.Visible = value;
            }
        }

        public string IndicatorName
        {
            set
            {
                this.IndicatorNameText.Text = value;
            }
        }

        /// <summary>
        /// Scratch position shared by the label and arrow placement in DisplayCalError; Point is a
        /// value type, so each Location assignment takes a copy before it is reused.
        /// </summary>
        private Point pNewLocation = new Point(0, 0);
        /// <summary>
        /// Format for values within the bar's range; the truncated format is used for out-of-range
        /// values and for the tolerance labels.
        /// </summary>
        private string m_FormatString = "0.00";
        private string m_TruncatedFormatString = "0.00";
        private int m_IndicatorMinMaxScale = 3;
        private bool m_enabled = true;

        public GPanelDocErrorIndicator()
        {
            this.InitializeComponent();
            this.Setup();
        }

        /// <summary>
        /// Runs after InitializeComponent because it assigns images to the elements created there.
        /// </summary>
        private void Setup()
        {
            this.uiImageIndicatorBar.Image = NorleVel.DocumentingIcons.GetCalErrorBar();
            this.uiImageIndicatorArrowRed.Image = NorleVel.DocumentingIcons.GetCalErrorArrowRed();
            this.uiImageIndicatorArrowGreen.Image = NorleVel.DocumentingIcons.GetCalErrorArrowGreen();
            this.uiImageIndicatorArrowYellow.Image = NorleVel.DocumentingIcons.GetCalErrorArrowYellow();
            this.ZeroSpanTolerance.Text = "0%";
            this.IndicatorNameText.Text = "";
        }

        public void RefreshBackground()
        {

        }

        /// <summary>
        /// The bar spans plus or minus IndicatorMinMaxScale times tolerance around zero; the value
        /// is clamped into that span for positioning but printed unclamped.
        /// </summary>
        public void DisplayCalError(double dValue, double tolerance, double AdjustTolerance)
        {
            if (this.m_enabled == true)
            {
                Double maximumRange = this.m_IndicatorMinMaxScale * tolerance;
                Double textPositionPercentage = 0.8;
                Int16 newPosition = 0;
                Double textPosition = dValue;
                String strValue = String.Empty;

                // Rewritten on every call; tolerance 0.5 gives "-0.50%" and "+0.50%" with the
                // default format.
                LowerSpanTolerance.Text = "-" + tolerance.ToString(m_TruncatedFormatString) + "%";
                UpperSpanTolerance.Text = "+" + tolerance.ToString(m_TruncatedFormatString) + "%";

                // Constrain textPosition within bounds then liner scale between -maximum range and +maximum range
                if (dValue < -maximumRange)
                {
                    textPosition = -maximumRange;
                }
                else
                    if (dValue > maximumRange)
                {
                    textPosition = maximumRange;
                }

                // Maps the clamped value linearly onto 0 to bar width: -maximumRange gives 0 and
                // zero gives half the width. Example: tolerance 0.5 and scale 3 give range 1.5;
                // with bar width 114 and value 0.75, (0.75 + 1.5) × 114 / 1.5 / 2 = 85.5, which
                // the cast truncates to 85.
                newPosition = (Int16)((textPosition + maximumRange) * CalErrorBarLayout.Width / maximumRange / 2);

                // Determine if still within bounds of display, but near the edge, then scroll display 
                // towards center of bar indicator
                if (dValue > (textPositionPercentage * maximumRange))
                {
                    // Above 80 percent of the range the label is pinned to the bar's right end,
                    // between the two 80 percent marks it is centred on the value's position, and
                    // below that it is pinned to the bar's left end, so it stays over the bar;
                    // with range 1.5 the switch points are ±1.2.
                    pNewLocation.X = (CalErrorBarLayout.Location.X + CalErrorBarLayout.Width)
                        - PercentSpanLabel.Width;
                }
                else
                    if (dValue > (textPositionPercentage * -maximumRange))
                    {
                        pNewLocation.X = (CalErrorBarLayout.Location.X)
                            - (PercentSpanLabel.Width / 2) + newPosition;
                    }
                    else
                    {
                        pNewLocation.X = CalErrorBarLayout.Location.X;
                    }

                // Keeps the label 2 pixels above the panel's bottom edge.
                pNewLocation.Y = this.Height - PercentSpanLabel.Size.Height - 2;
                PercentSpanLabel.Location = pNewLocation;


                // Values past the bar's range use the truncated format; a plus sign is added only
                // for positive values, since ToString already supplies the minus and zero gets no
                // sign. Example: 0.75 gives "+0.75%".
                if ((dValue > maximumRange) || (dValue < -maximumRange))
                {
                    strValue = dValue.ToString(m_TruncatedFormatString) + "%";
                }
                else
                {
                    strValue = dValue.ToString(m_FormatString) + "%";
                }
                if (dValue > 0)
                {
                    strValue = "+" + strValue;
                }
                PercentSpanLabel.Text = strValue;

                // Position indicator arrow within bounds of bar indicator
                pNewLocation.X = (CalErrorBarLayout.Location.X) - (CalErrorArrowLayout.Width / 2) + newPosition;
                // With the X just set, centres the arrow on the value's position and puts its
                // bottom edge at the bar's vertical middle.
                pNewLocation.Y = (CalErrorBarLayout.Location.Y) + (CalErrorBarLayout.Height / 2) - CalErrorArrowLayout.Height;

                // A non-zero AdjustTolerance gives three bands: green strictly inside
                // ±AdjustTolerance, yellow strictly inside ±tolerance, red elsewhere, so a value
                // exactly on a limit falls into the outer band. Example: tolerance 0.5,
                // AdjustTolerance 0.2 and value 0.3 show yellow. Only the chosen arrow is moved
                // and shown, the other two are hidden, and the label takes the matching color.
                if (AdjustTolerance != 0)
                {
                    if (dValue > (-AdjustTolerance) && dValue < AdjustTolerance)
                    {
                        uiImageIndicatorArrowGreen.Location = this.pNewLocation;
                        uiImageIndicatorArrowGreen.Visible = true;
                        uiImageIndicatorArrowYellow.Visible = false;
                        uiImageIndicatorArrowRed.Visible = false;
                        PercentSpanLabel.ForeColor = Color.FromArgb(0, 248, 0);
                    }
                    else
                        if (dValue > (-tolerance) && dValue < tolerance)
                        {
                            uiImageIndicatorArrowYellow.Location = this.pNewLocation;
                            uiImageIndicatorArrowYellow.Visible = true;
                            uiImageIndicatorArrowGreen.Visible = false;
                            uiImageIndicatorArrowRed.Visible = false;
                            PercentSpanLabel.ForeColor = Color.Yellow;
                        }
                        else
                        {
                            uiImageIndicatorArrowRed.Location = this.pNewLocation;
                            uiImageIndicatorArrowRed.Visible = true;
                            uiImageIndicatorArrowYellow.Visible = false;
                            uiImageIndicatorArrowGreen.Visible = false;
                            PercentSpanLabel.ForeColor = Color.FromArgb(255, 0, 0);
                        }
                }
                else
                {
                    // With AdjustTolerance zero there is no yellow band: strictly inside
                    // ±tolerance is green and anything else is red.
                    if (dValue > (-tolerance) && dValue < tolerance)
                    {
                        uiImageIndicatorArrowGreen.Location = this.pNewLocation;
                        uiImageIndicatorArrowGreen.Visible = true;
                        uiImageIndicatorArrowRed.Visible = false;
                        uiImageIndicatorArrowYellow.Visible = false;
                        PercentSpanLabel.ForeColor = Color.FromArgb(0, 248, 0);
                    }
                    else
                    {
                        uiImageIndicatorArrowRed.Location = this.pNewLocation;
                        uiImageIndicatorArrowRed.Visible = true;
                        uiImageIndicatorArrowGreen.Visible = false;
                        uiImageIndicatorArrowYellow.Visible = false;
                        PercentSpanLabel.ForeColor = Color.FromArgb(255, 0, 0);
                    }
                }
            }
        }
    }
}
