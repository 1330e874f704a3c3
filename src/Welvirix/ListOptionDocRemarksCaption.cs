using System;

namespace Welvirix
{
    /// <summary>
    /// Documenting caption line shown above the remarks.
    /// </summary>
    public class ListOptionDocRemarksCaption : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;

        /// <summary>
        /// Creates the caption option.
        /// </summary>
        public ListOptionDocRemarksCaption(String caption, SetDelegate tfunction, HoldDelegate hfunction,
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
            return new ListOptionDocRemarksCaption(Caption, TouchFunction, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
        }
    }
}
