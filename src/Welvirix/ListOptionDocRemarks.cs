using System;

namespace Welvirix
{
    /// <summary>
    /// Documenting item showing the user's remarks; touching it edits them.
    /// </summary>
    public class ListOptionDocRemarks : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;

        /// <summary>
        /// Creates the option with the edit function and the function that supplies the remark lines.
        /// </summary>
        public ListOptionDocRemarks(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
        }

        /// <summary>
        /// Copies the option.
        /// </summary>
        public override object Clone()
        {
            return new ListOptionDocRemarks(Caption, TouchFunction, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
        }
    }
}
