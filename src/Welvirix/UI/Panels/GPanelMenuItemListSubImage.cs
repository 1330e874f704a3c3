/*
 * Shows a menu-item list entry with an extra bold label whose text comes from a supplied function;
 * setValue re-reads that function before the base refresh, so the label follows the current value.
 */
using Welvirix.UI.Forms;
using Resco.UIElements;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemListSubImage : GPanelMenuItemList
    {
        private UILabel textEx;
        GetDelegate SubTextFunction =null;
        public GPanelMenuItemListSubImage(GFormMenu parentMenu)
            : base(parentMenu)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textEx = new Resco.UIElements.UILabel();
            this.textEx.AutoEllipsis = true;
            this.textEx.Font = NorleVel.Fonts.getInstance().aa20Bold;
            this.textEx.Layout = new Resco.UIElements.ElementLayout(Resco.UIElements.HAlignment.Left, Resco.UIElements.VAlignment.Top, 18, 45, 0, 0, 28, 28);
            
            this.SuspendLayout();
            this.Children.Add(textEx);

            this.ResumeLayout();
        }
        public void SetTextFunction(GetDelegate tFunction)
        {
            this.SuspendLayout();
            this.SubTextFunction = tFunction;
            // The function is called at once, so it must be non-null here, unlike in setValue,
            // which skips a missing function.
            this.textEx.Text = SubTextFunction();
            this.ResumeLayout();
        }

        public override void setValue()
        {
            if (this.SubTextFunction != null)
                textEx.Text = SubTextFunction();
            base.setValue();
        }
    }
}
