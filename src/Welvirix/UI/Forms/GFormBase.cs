/*
 * Extends GForm with a second grid, one 272-pixel column, that fills GForm's body row and holds
 * the footer in its second row; concrete forms supply setButton3 and setButton4, which the
 * constructor calls after layout.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Resco.UIElements;

namespace Welvirix.UI.Forms {
    public abstract class GFormBase : GForm {
        #region Static Vars

        protected static int ROW_GFORMBASE_BODY = 0;
        protected static int ROW_GFORMBASE_FOOT = 1;

        #endregion

        #region UI Elements
        protected UIGridPanel gformBaseGridPanel;
        #endregion

        private IContainer components;

        public GFormBase()
            : base() {
            SuspendLayout();
            this.gformBaseGridPanel.Children.Add(gformPanelFooter, 0, ROW_GFORMBASE_FOOT);
            this.gformGridPanel.Children.Add(this.gformBaseGridPanel, 0, GForm.ROW_GFORM_BODY);
            ResumeLayout();
            setButton3();
            setButton4();
        }
        public override void refreshBackground() {
            base.refreshBackground();
        }

        #region button events
        public abstract void setButton3();

        public abstract void setButton4();
        #endregion

        /// <summary>
        /// Runs inside GForm's constructor, before this class's constructor body, so
        /// gformBaseGridPanel must be created here before the base call builds the element panel it
        /// is added to.
        /// </summary>
        protected override void InitializeComponent() {
            this.gformBaseGridPanel = new UIGridPanel();
            base.InitializeComponent();
            base.SuspendLayout();
            this.gformElementPanelControl.Children.Add(this.gformBaseGridPanel);
            this.gformElementPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gformElementPanelControl.Name = "uiElementPanelControl1";
            this.gformBaseGridPanel.Columns.Add(new Resco.UIElements.GridLinePosition((double)272.0, Resco.UIElements.GridLineValueType.Pixcel, true));
            this.gformBaseGridPanel.EnableScroll = false;
            this.gformBaseGridPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 0x110, 0x1d8);
            this.gformBaseGridPanel.Name = "gformBaseGridPanel";
            base.AutoScaleDimensions = new System.Drawing.SizeF(54F, 54F);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ControlBox = false;
            base.Controls.Add(this.gformElementPanelControl);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            base.Name = "FormBase";
            this.Text = "FormBase";
            base.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
