/*
 * A menu list panel whose arrow shows the nudge-down icon, and which stores a string-array
 * delegate passed through setOptionViewMenuItem.
 */
using Welvirix.UI.Forms;

namespace Welvirix.UI.Panels
{
    public class GPanelMenuItemOptionViewList : GPanelMenuItemList
    {
        private GetStringArrayDelegate OptionsFunction;

        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            OptionsFunction = ofunction;
        }

        public GPanelMenuItemOptionViewList(GFormMenu parentMenu)
            : base(parentMenu)
        {
            SuspendLayout();


            imageArrow.Image = NorleVel.ButtonIcons.NudgeDown;

            ResumeLayout();
        }
    }
}
