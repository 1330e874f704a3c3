namespace Welvirix.UI.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using Resco.UIElements;
    using Microsoft.WindowsCE.Forms;


    using NorleVel.Utilities;

    /// <summary>
    /// Base form that shows its content as horizontally scrolled pages
    /// inside the base grid, with a scroll bar as page indicator.
    /// </summary>
    /// 
    public abstract class GFormPages : GFormBase
    {
        #region page indicators

        protected Resco.UIElements.UIScrollBar ac;
        #endregion


        #region setup

        int pageNo;

        protected Resco.UIElements.UIPagePanel MainPagePanel;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// constructor
        /// </summary>

        public GFormPages()
        {
            pageNo = 0;

            ScrollSnapMode sMode = ScrollSnapMode.Page;
            MainPagePanel.SnapMode = sMode;

            int nSensitivity = 0;
            MainPagePanel.TouchScrollSensitivity = nSensitivity;
        }

        public override void refreshBackground()
        {
            base.refreshBackground();

            SuspendLayout();

            ac.ArrowsColor = NorleVel.Colours.COLOR_CAPTION;
            ac.BackColor = NorleVel.Colours.COLOR_CAPTION;
            ac.BorderColor = NorleVel.Colours.COLOR_CAPTION;


            ResumeLayout();
        }

        /// <summary>
        /// user interface changes
        /// </summary>

        private void MainPagePanel_MouseMove(object sender, UIMouseEventArgs e)
        {
            SuspendLayout();

            // NOTE: this is done this way because it is a Resco control,
            // and the onscroll events are for a CF control - so our resco
            // derived mouse events are the way to go
            //
            System.Drawing.Point mouseUpPoint = e.Location;
            if (this.MainPagePanel.IsScrolling)
            {
                if ( mouseUpPoint.X < e.MouseDownLocation.X )
                    pageNo++;
                else
                    pageNo--;
            }

            if (pageNo > MainPagePanel.Children.Count - 1)
                pageNo = MainPagePanel.Children.Count - 1;
            if (pageNo < 0)
                pageNo = 0;


            if (this.MainPagePanel.IsScrolling)
            {
                MainPagePanel.StopScroll();
                MainPagePanel.ShowPage(pageNo, 0);
            }


            ResumeLayout(false);
        }

        #endregion

        #region designer code

        // designer generated code

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            this.SuspendLayout();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(272, 480);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessageForm";

            //
            // MainPagePanel
            //

            // setup the layout
            this.MainPagePanel = new UIPagePanel();
            this.MainPagePanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 272, 461);
            this.MainPagePanel.Padding = new Thickness(0);

            // add it to our grid
            this.gformBaseGridPanel.Children.Add(this.MainPagePanel, 0, 0);

            // pageIndicator (scroll bar with arrows)
            this.ac = new Resco.UIElements.UIScrollBar();
            ac.ArrowButtonsLayout = ScrollBarArrowButtonsLayout.Standard;
            ac.BorderThickness = 0;
            ac.Padding = new Thickness(0);

            ac.Thumb.BackColor = NorleVel.Colours.COLOR_SCROLL;
            ac.Thumb.GripLines = 0;
            ac.Thumb.BorderThickness = 0;
            ac.Thumb.RoundedCornerRadius = 0;

            this.MainPagePanel.HorizontalScroller = ac;
            this.MainPagePanel.HorizontalScroller.VerticalAlignment = VAlignment.Top;
            this.MainPagePanel.HorizontalScroller.Location = new Point(3, 0);
            this.MainPagePanel.HorizontalScroller.Size = new Size(266, 8);

            MainPagePanel.BorderThickness = 0;

            MainPagePanel.SendToBack();

            this.gformPanelFooter.BringToFront();


            this.ResumeLayout(false);

        }

        #endregion


        #region dispose

        /// <summary>
        ///  clean up any resources
        /// </summary>

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void setupButtonsForUnits(string sUnits)
        {
            // no action for now, but keep framework in place if needed
        }

        public override void setupButtonsForFunctions(string sFunction)
        {
            // no action for now, but keep framework in place if needed
        }

    
        #endregion

    }
}
