using System;

namespace Welvirix
{
    /// <summary>
    /// Documenting summary item whose value (a result) is shown in the colour of the result.
    /// </summary>
    public class ListOptionDocColour : ListOption
    {
        public GetDelegate GetStringDelegate;
        public GetStringArrayDelegate GetArrayDelegate;

        /// <summary>
        /// Creates the option with its touch function and the function that supplies the result.
        /// </summary>
        public ListOptionDocColour(String caption, SetDelegate tfunction, GetDelegate gfunction)
            : this(caption, tfunction, null, gfunction, null, E_MENU_ID.NO_MENU_NEXT)
        {
        }

        /// <summary>
        /// Creates the option with its touch, hold and result functions.
        /// </summary>
        public ListOptionDocColour(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetStringDelegate = gfunction;
            GetArrayDelegate = ofunction;
        }

        /// <summary>
        /// Copies the option.
        /// </summary>
        public override object Clone()
        {
            return new ListOptionDocColour(Caption, TouchFunction, HoldFunction, GetStringDelegate, GetArrayDelegate, NextMenu);
        }
    }
}
