namespace Welvirix
{
    /// <summary>
    /// Entry of the menu navigation stack (Menus.MenuStack).
    /// </summary>
    public class MenuInfo
    {
        public E_MENU_ID MenuId;

        /// <summary>
        /// Entry for the given menu.
        /// </summary>
        public MenuInfo(E_MENU_ID eMenuId)
        {
            MenuId = eMenuId;
        }
    }
}
