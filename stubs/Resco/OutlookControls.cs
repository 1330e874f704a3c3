// Part of the stand-in for the Resco library: Resco.Controls.OutlookControls (ImageButton, GradientColor).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Resco.Controls.OutlookControls
{
    /// <summary>Direction of a gradient fill.</summary>
    public enum FillDirection
    {
        TopToBottom,
        LeftToRight
    }

    /// <summary>
    /// A gradient (drawn from the start to the end colour; the middle colours and offsets are not drawn).
    /// </summary>
    public class GradientColor
    {
        /// <summary>First colour.</summary>
        public Color StartColor { get; set; }
        /// <summary>Last colour.</summary>
        public Color EndColor { get; set; }
        /// <summary>Fill direction.</summary>
        public FillDirection FillDirection { get; set; }

        /// <summary>A gradient from its colours, offsets (percent) and direction.</summary>
        public GradientColor(Color start, Color middle1, Color middle2, Color end, int iStartOffset, int iEndOffset, FillDirection eDirection)
        {
            StartColor = start;
            EndColor = end;
            FillDirection = eDirection;
        }

        internal void Fill(Graphics g, Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0 || (StartColor.A == 0 && EndColor.A == 0))
            {
                return;
            }
            LinearGradientMode mode = FillDirection == FillDirection.TopToBottom ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
            using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(rect.X, rect.Y, rect.Width + 1, rect.Height + 1), StartColor, EndColor, mode))
            {
                g.FillRectangle(brush, rect);
            }
        }
    }

    /// <summary>
    /// A button control showing an image on a gradient background, with a pressed look.
    /// </summary>
    public class ImageButton : Control, ISupportInitialize
    {
        private bool m_bPressed;

        /// <summary>Gradient when not pressed.</summary>
        public GradientColor GradientColors { get; set; }
        /// <summary>Gradient while pressed.</summary>
        public GradientColor GradientColorsPressed { get; set; }
        /// <summary>Image shown.</summary>
        public Image ImageDefault { get; set; }
        /// <summary>Border colour.</summary>
        public Color BorderColor { get; set; }
        /// <summary>Border colour with the focus (kept).</summary>
        public Color FocusedBorderColor { get; set; }
        /// <summary>Text colour when disabled.</summary>
        public Color DisabledForeColor { get; set; }
        /// <summary>Background while pressed.</summary>
        public Color PressedBackColor { get; set; }
        /// <summary>Border colour while pressed.</summary>
        public Color PressedBorderColor { get; set; }
        /// <summary>Text colour while pressed.</summary>
        public Color PressedForeColor { get; set; }

        /// <summary>An image button.</summary>
        public ImageButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>Starts initialisation (nothing to do).</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialisation (nothing to do).</summary>
        public void EndInit()
        {
        }

        /// <summary>Shows the pressed look.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_bPressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        /// <summary>Ends the pressed look.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_bPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>Paints background, image, text and border.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle rect = ClientRectangle;
            GradientColor gradient = m_bPressed && GradientColorsPressed != null ? GradientColorsPressed : GradientColors;
            if (m_bPressed && PressedBackColor.A != 0)
            {
                using (SolidBrush brush = new SolidBrush(PressedBackColor))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            else if (gradient != null)
            {
                gradient.Fill(g, rect);
            }
            Image img = ImageDefault;
            if (img != null)
            {
                g.DrawImage(img, rect.X + (rect.Width - img.Width) / 2, rect.Y + (rect.Height - img.Height) / 2, img.Width, img.Height);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                Color fore = !Enabled ? DisabledForeColor : (m_bPressed && PressedForeColor.A != 0 ? PressedForeColor : ForeColor);
                TextRenderer.DrawText(g, Text, Font, rect, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            Color border = m_bPressed ? PressedBorderColor : BorderColor;
            if (img != null && string.IsNullOrEmpty(Text) && border.A == 0)
            {
                border = ForeColor; // an image-only button shows a frame (the art is a blank placeholder)
            }
            if (border.A != 0)
            {
                using (Pen pen = new Pen(border))
                {
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
        }
    }
}

namespace Resco.Controls.OutlookControls.Drawers
{
    internal static class NamespaceDoc
    {
    }
}
