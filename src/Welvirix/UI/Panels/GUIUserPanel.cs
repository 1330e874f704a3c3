/*
 * Base panel that debounces touches. OnMouseDown records the press tick, reloads the debounce time
 * from the instrument and starts TouchTimer. Each tick measures how long the touch has been held,
 * and once that passes debounceTime it calls ShowPressed and stops the timer. OnMouseUp and
 * OnLostFocus stop the timer and call ShowUnpressed. OnClick forwards the click only if Pressed()
 * allows it and the pointer stayed within 20 pixels on each axis.
 */
namespace Welvirix.UI.Panels
{
    using System;
    using Resco.UIElements;
    using System.Windows.Forms;
    using System.Drawing;

    public class GUIUserPanel : UIUserPanel
    {
        public Timer TouchTimer = new Timer();
        protected int debounceTime = 200;
        protected int touch_ms;
        private bool bSeenIt;
        private int m_iMouseDownTickCount;

        public GUIUserPanel() : base()
        {
            // A 1 ms interval lets touch_ms follow the hold time closely while the timer runs.
            TouchTimer.Interval = 1;
            TouchTimer.Enabled = false;

            debounceTime = NorleVel.Program.Instrument.GetDebounceTime();
            this.TouchTimer.Tick += new System.EventHandler(this.TouchTimer_Tick);
        }

        protected virtual void ShowPressed()
        {
        }

        protected virtual void ShowUnpressed()
        {
        }

        public bool Pressed()
        {
            bool bRetVal = true;

            // With debouncing off, every click counts. With it on and debounceTime 200, a touch_ms
            // of 150 is rejected and 250 is accepted.
            if (NorleVel.Program.Instrument.GetDebounceState())
            {
                bRetVal = (touch_ms > debounceTime);
            }
            return bRetVal;
        }

        public int TimePressed()
        {
            return touch_ms;
        }

        private void TouchTimer_Tick(object sender, EventArgs e)
        {
            // touch_ms changes only on ticks and stops growing once it passes debounceTime and the
            // timer is disabled.
            touch_ms = System.Environment.TickCount - m_iMouseDownTickCount;

            if (touch_ms > debounceTime)
            {
                if (!bSeenIt)
                {
                    bSeenIt = true;
                }
                ShowPressed();
                TouchTimer.Enabled = false;
            }
        }

        protected override void OnClick(UIMouseEventArgs e)
        {
            if (Pressed())
            {
                Point pClick = e.Location;
                // Both axes must move fewer than 20 pixels: a press at (10,10) released at (25,40)
                // fails the Y test, because it moved 30.
                if (Math.Abs(pClick.X - e.MouseDownLocation.X) < 20)
                {
                    pClick = e.Location;
                    if (Math.Abs(pClick.Y - e.MouseDownLocation.Y) < 20)
                    {
                        base.OnClick(e);
                    }
                }
            }

        }

        protected override void OnMouseDown(UIMouseEventArgs e)
        {
            // Per-press state is reset here so that a previous touch's elapsed time cannot satisfy
            // Pressed().
            m_iMouseDownTickCount = e.MouseDownTickCount;
            bSeenIt = false;
            debounceTime = NorleVel.Program.Instrument.GetDebounceTime();
            touch_ms = 0;
            TouchTimer.Enabled = true;

        }

        protected override void OnMouseUp(UIMouseEventArgs e)
        {
            TouchTimer.Enabled = false;
            ShowUnpressed();
        }

        protected override void OnLostFocus()
        {
            TouchTimer.Enabled = false;
            ShowUnpressed();
            base.OnLostFocus();
        }
    } 
}
