/*
 * Extends a touch button so a tap runs TouchFunction and, in Repeat hold mode, holding it down
 * runs TouchFunction again on a timer that speeds up. Mouse-down starts the timer at 500 ms; each
 * tick calls TouchFunction and shortens the interval by 25 ms until it reaches 200 ms, and
 * mouse-up or a click stops it. Click handlers are added through AddClickEventHandler, so one
 * handler is never subscribed twice.
 */
using System;
using System.Windows.Forms;

namespace Welvirix.UI.Controls
{
    /// <summary>
    /// Touch button that can repeat its action while held
    /// </summary>
    public class GUIButton : Resco.UIElements.UIButton
    {
        #region Variables

        int m_RepeatTime;
        /// <summary>
        /// True while a repeat hold is active; it stops a second mouse-down from restarting the
        /// timer and lets a stray tick turn the timer off.
        /// </summary>
        bool m_bBtnDown = false;
        E_BTN_HOLD_MODE m_BtnHoldMode;

        System.Windows.Forms.Timer HeldTimer;

        #endregion

        #region Hold constants
        public enum E_BTN_HOLD_MODE
        {
            Normal,
            Repeat,
            HitButton
        };

        public delegate void HeldHandler(object sender, EventArgs e);

        #endregion

        public GUIButtonDelegate TouchFunction { get; set; }
        public GUIButtonDelegate HoldFunction { get; set; }

        #region Properties

        public int RepeatTime { get; set; }

        public E_BTN_HOLD_MODE HoldMode
        {
            get { return m_BtnHoldMode; }
            set { m_BtnHoldMode = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Button object constructor
        /// </summary>
        public GUIButton()
        {
            HeldTimer = new System.Windows.Forms.Timer();
            this.Click += new Resco.UIElements.UIMouseEventHandler(GUIButton_Click); 
            HeldTimer.Tick += new System.EventHandler(HeldTimer_Tick);
            HeldTimer.Enabled = false;
            m_BtnHoldMode = E_BTN_HOLD_MODE.Normal;
            m_bBtnDown = false;
        }


        public void UnscribeDefaultHandler()
        {
            // Removing a fresh delegate works because delegates compare equal by target and
            // method; afterwards clicks no longer stop a hold or call TouchFunction.
            this.Click -= new Resco.UIElements.UIMouseEventHandler(GUIButton_Click);
        }

        #endregion

        #region Touch and Hold button handling
        void GUIButton_Click(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            StopHold();
            if (TouchFunction != null) TouchFunction();
        }

        public void GUIButton_Hold(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            if (HoldFunction != null) HoldFunction();
        }

        /// <summary>
        /// Adds the click handler, making sure it is subscribed only once
        /// </summary>
        public void AddClickEventHandler(Resco.UIElements.UIMouseEventHandler eHandler)
        {
            // Removing first is a no-op when the handler is not subscribed, so calling this
            // repeatedly leaves it attached once.
            this.Click -= eHandler;
            this.Click += eHandler;
        }

        protected override void OnMouseDown(Resco.UIElements.UIMouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only Repeat mode uses the timer; Normal and HitButton presses just pass through to
            // the base handler.
            if(!m_bBtnDown && (m_BtnHoldMode == E_BTN_HOLD_MODE.Repeat))
            {
                // When mouse down occurs start the FKey repeat time
                m_RepeatTime = 500;
                HeldTimer.Interval = m_RepeatTime;
                HeldTimer.Enabled = true;
                m_bBtnDown = true;
            }
        }

        protected override void OnMouseUp(Resco.UIElements.UIMouseEventArgs e)
        {
            base.OnMouseUp(e);
            StopHold();
        }

        private void StopHold()
        {
            HeldTimer.Enabled = false;
            m_bBtnDown = false;
        }

        private void HeldTimer_Tick(object sender, EventArgs e)
        {
            if(m_bBtnDown)
            {
                if(TouchFunction != null)
                    TouchFunction();

                // Speed up the repeat timer after each time it fires
                if(m_RepeatTime > 200)
                {
                    // From 500 ms the interval goes 475, 450 and so on, reaching 200 after 12
                    // ticks; at 200 the test fails, so it stays there.
                    m_RepeatTime -= 25;
                    HeldTimer.Interval = m_RepeatTime;
                }
            }
            else
                HeldTimer.Enabled = false;
        }
        #endregion
    }
}
