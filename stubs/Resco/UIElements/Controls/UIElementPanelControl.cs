// Part of the stand-in for the Resco library: the WinForms control that hosts, lays out, paints and drives an element tree.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Resco.UIElements.Controls
{
    /// <summary>
    /// A double-buffered Control hosting a tree of UIElements: it lays them out, paints them and
    /// routes the mouse to the topmost hit-testable element under the pointer. An event goes on
    /// to the parents until an element handles it (has handlers, or is a button-like element).
    /// </summary>
    public class UIElementPanelControl : Control
    {
        private const int DRAG_THRESHOLD = 10;

        private readonly UIElementCollection m_Children;
        private bool m_bLayoutDirty = true;
        private UIElement m_Capture;
        private UIElement m_Focused;
        private UIScrollView m_DragView;
        private Point m_DragStart;
        private bool m_bDragging;
        private Point m_DownPoint;
        private int m_iDownTick;

        /// <summary>An empty host.</summary>
        public UIElementPanelControl()
        {
            m_Children = new UIElementCollection(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            AllowedScrollDirection = ScrollDirection.None;
        }

        /// <summary>
        /// Background; left to the system it is the window colour of the device's colour scheme
        /// (grey in both of the DPI612's schemes), not the desktop's.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                Color color = base.BackColor;
                return color == DefaultBackColor ? Color.FromArgb(110, 111, 112) : color;
            }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Text colour, which the elements inherit; left to the system it is the window text colour of the
        /// device's colour scheme, the one named in HKCU\ControlPanel\Appearance "Current": black in
        /// "GE Light", white in "GE Dark" (the device's own until the theme is changed).
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                Color color = base.ForeColor;
                if (color != DefaultForeColor)
                {
                    return color;
                }
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Appearance"))
                {
                    return key != null && "GE Light".Equals(key.GetValue("Current")) ? Color.Black : Color.White;
                }
            }
            set { base.ForeColor = value; }
        }

        /// <summary>The root elements, back to front.</summary>
        public UIElementCollection Children
        {
            get { return m_Children; }
        }

        /// <summary>Scroll directions of the host itself (kept; roots are laid out in the client area).</summary>
        public ScrollDirection AllowedScrollDirection { get; set; }

        internal UIElement FocusedElement
        {
            get { return m_Focused; }
        }

        internal void SetFocusedElement(UIElement element)
        {
            if (m_Focused == element)
            {
                return;
            }
            UIElement old = m_Focused;
            m_Focused = element;
            if (old != null)
            {
                old.RaiseLostFocus();
            }
            Invalidate();
        }

        internal void RequestLayout()
        {
            m_bLayoutDirty = true;
            Invalidate();
        }

        internal void ElementRemoved(UIElement element)
        {
            if (IsInSubtree(m_Capture, element))
            {
                m_Capture = null;
                m_DragView = null;
            }
            if (IsInSubtree(m_Focused, element))
            {
                m_Focused = null;
            }
        }

        private static bool IsInSubtree(UIElement e, UIElement root)
        {
            for (; e != null; e = e.Parent)
            {
                if (e == root)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Holds back element layout (it happens at paint time anyway).</summary>
        public void SuspendElementLayout()
        {
        }

        /// <summary>Lays out and repaints the elements.</summary>
        public void ResumeElementLayout()
        {
            RequestLayout();
        }

        /// <summary>Lays out and repaints the elements.</summary>
        public void ResumeElementLayout(bool bPerformLayout)
        {
            RequestLayout();
        }

        private void LayoutElements()
        {
            m_bLayoutDirty = false;
            Rectangle client = ClientRectangle;
            foreach (UIElement root in m_Children.List)
            {
                root.Arrange(client);
            }
        }

        /// <summary>Lays out when the host is resized.</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RequestLayout();
        }

        /// <summary>Lays out if needed and paints the tree.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            LayoutElements();
            Graphics g = e.Graphics;
            foreach (UIElement root in m_Children.List)
            {
                try
                {
                    root.PaintTree(g);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Resco stand-in: painting " + root.GetType().Name + " failed: " + ex.Message);
                }
            }
        }

        private void EnsureLayout()
        {
            if (m_bLayoutDirty)
            {
                LayoutElements();
            }
        }

        private UIElement HitTest(Point p)
        {
            for (int i = m_Children.Count - 1; i >= 0; i--)
            {
                UIElement hit = m_Children[i].HitTest(p);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }

        private delegate void Raise(UIElement element, UIMouseEventArgs e);

        private void Bubble(UIElement start, Point p, Raise raise)
        {
            for (UIElement el = start; el != null; el = el.Parent)
            {
                Point off = el.HostOffset();
                UIMouseEventArgs args = new UIMouseEventArgs(new Point(p.X - off.X, p.Y - off.Y),
                    new Point(m_DownPoint.X - off.X, m_DownPoint.Y - off.Y), m_iDownTick);
                raise(el, args);
                if (args.Handled)
                {
                    break;
                }
            }
        }

        /// <summary>Gives the pointer to the element under it.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            EnsureLayout();
            m_DownPoint = e.Location;
            m_iDownTick = Environment.TickCount;
            m_bDragging = false;
            m_DragView = null;
            m_Capture = HitTest(e.Location);
            if (m_Capture == null)
            {
                return;
            }
            UIElement focus = m_Capture;
            while (focus != null && !focus.IsFocusable)
            {
                focus = focus.Parent;
            }
            if (focus != null)
            {
                SetFocusedElement(focus);
            }
            Bubble(m_Capture, e.Location, delegate (UIElement el, UIMouseEventArgs a) { el.RaiseMouseDown(a); });
            Invalidate();
        }

        /// <summary>Moves the captured element, or scrolls the view being dragged.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_Capture == null || (e.Button & MouseButtons.Left) == 0)
            {
                return;
            }
            int dx = e.X - m_DownPoint.X;
            int dy = e.Y - m_DownPoint.Y;
            if (!m_bDragging && (Math.Abs(dx) > DRAG_THRESHOLD || Math.Abs(dy) > DRAG_THRESHOLD))
            {
                for (UIElement el = m_Capture; el != null; el = el.Parent)
                {
                    UIScrollView view = el as UIScrollView;
                    if (view != null && view.CanDragScroll(dx, dy))
                    {
                        m_DragView = view;
                        m_DragStart = view.ScrollPosition;
                        m_bDragging = true;
                        for (UIElement p = m_Capture; p != null; p = p.Parent)
                        {
                            p.CancelPress();
                        }
                        break;
                    }
                }
            }
            if (m_bDragging && m_DragView != null)
            {
                m_DragView.DragScroll(m_DragStart, dx, dy);
            }
            Bubble(m_Capture, e.Location, delegate (UIElement el, UIMouseEventArgs a) { el.RaiseMouseMove(a); });
        }

        /// <summary>Ends the press: MouseUp, then Click if the pointer is still on the element.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Capture = false; // the press is over: a form opened by the click (a keypad) gets the next touches
            UIElement target = m_Capture;
            m_Capture = null;
            if (target == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            Bubble(target, e.Location, delegate (UIElement el, UIMouseEventArgs a) { el.RaiseMouseUp(a); });
            if (m_bDragging)
            {
                if (m_DragView != null)
                {
                    m_DragView.DragEnd(e.X - m_DownPoint.X, e.Y - m_DownPoint.Y);
                }
            }
            else if (target.Host == this)
            {
                Point off = target.HostOffset();
                Rectangle rect = new Rectangle(off, target.Size);
                if (rect.Contains(e.Location))
                {
                    Bubble(target, e.Location, delegate (UIElement el, UIMouseEventArgs a) { el.RaiseClick(a); });
                }
            }
            m_bDragging = false;
            m_DragView = null;
            Invalidate();
        }

        /// <summary>Types a key into the focused element.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (m_Focused != null)
            {
                m_Focused.KeyTyped(e.KeyChar);
                e.Handled = true;
            }
        }

        /// <summary>Releases the roots.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (UIElement root in m_Children.List.ToArray())
                {
                    root.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
