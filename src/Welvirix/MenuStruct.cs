using System;
using System.Drawing;
using Welvirix.UI.Forms;

namespace Welvirix
{
    /// <summary>
    /// One menu: its id, caption, PIN, footer buttons, apply functions and its grid or list pages.
    /// </summary>
    public class MenuStruct
    {
        public E_MENU_ID MenuId;
        public string Caption;
        public E_PIN PinMode;
        public E_MENU_BUTTONS MenuButtons;
        public GridOption[][] GridOptions;
        public ListOption[][] ListOptions;
        public ApplyDelegate ApplyFunction;
        public ApplyDelegate2 ApplyFunction2;

        /// <summary>
        /// List menu with footer buttons and the functions the buttons apply.
        /// </summary>
        public MenuStruct(E_MENU_ID eMenuId, string sCaption, Image icon, E_PIN ePinMode, E_MENU_BUTTONS eMenuButtons,
            ApplyDelegate applyFunction, ApplyDelegate2 applyFunction2, ListOption[][] listOptions)
        {
            MenuId = eMenuId;
            Caption = sCaption;
            PinMode = ePinMode;
            MenuButtons = eMenuButtons;
            ApplyFunction = applyFunction;
            ApplyFunction2 = applyFunction2;
            ListOptions = listOptions;
        }

        /// <summary>
        /// Documenting overview page; bFirstPage marks the first page of a procedure.
        /// </summary>
        public MenuStruct(E_MENU_ID eMenuId, string sCaption, Image icon, E_PIN ePinMode, E_MENU_BUTTONS eMenuButtons,
            ApplyDelegate applyFunction, ApplyDelegate2 applyFunction2, ListOption[][] listOptions, bool bFirstPage)
            : this(eMenuId, sCaption, icon, ePinMode, eMenuButtons, applyFunction, applyFunction2, listOptions)
        { }

        /// <summary>
        /// List menu with footer buttons and one apply function.
        /// </summary>
        public MenuStruct(E_MENU_ID eMenuId, string sCaption, Image icon, E_PIN ePinMode, E_MENU_BUTTONS eMenuButtons,
            ApplyDelegate applyFunction, ListOption[][] listOptions)
            : this(eMenuId, sCaption, icon, ePinMode, eMenuButtons, applyFunction, null, listOptions)
        { }

        /// <summary>
        /// List menu without apply buttons: Last/Next show only when the list is longer than a screen.
        /// </summary>
        public MenuStruct(E_MENU_ID eMenuId, string sCaption, Image icon, E_PIN ePinMode, ListOption[][] listOptions)
            : this(eMenuId, sCaption, icon, ePinMode, E_MENU_BUTTONS.LastNext, null, null, listOptions)
        { }

        /// <summary>
        /// List menu with navigation only.
        /// </summary>
        public MenuStruct(E_MENU_ID eMenuId, string sCaption, Image icon, E_PIN ePinMode, E_NAVIGATION eNavigation, ListOption[][] listOptions)
            : this(eMenuId, sCaption, icon, ePinMode, listOptions)
        { }

        /// <summary>
        /// Grid (dashboard) menu with navigation only.
        /// </summary>
        public MenuStruct(E_MENU_ID eMenuId, string sCaption, Image icon, E_PIN ePinMode, E_NAVIGATION eNavigation, GridOption[][] gridOptions)
            : this(eMenuId, sCaption, icon, ePinMode, (ListOption[][])null)
        {
            GridOptions = gridOptions;
        }

        /// <summary>
        /// Copy of the menu with copies of its options, so that changes to the options leave the copy as it was.
        /// </summary>
        public MenuStruct DeepCopy()
        {
            MenuStruct copy = (MenuStruct)MemberwiseClone();
            copy.GridOptions = CopyOptions(GridOptions);
            copy.ListOptions = CopyOptions(ListOptions);
            return copy;
        }

        private static T[][] CopyOptions<T>(T[][] aOptions) where T : class, ICloneable
        {
            if (aOptions == null)
                return null;
            T[][] aCopy = new T[aOptions.Length][];
            for (int i = 0; i < aOptions.Length; i++)
                aCopy[i] = (aOptions[i] == null) ? null : Array.ConvertAll(aOptions[i], o => (o == null) ? null : (T)o.Clone());
            return aCopy;
        }
    }
}
