using System;

namespace Welvirix
{
    /// <summary>
    /// Documenting summary item showing the functions used by the procedure.
    /// </summary>
    public class ListOptionDocFuncsUsed : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;
        public SetStringDelegate setStrDelegate;

        /// <summary>
        /// Creates the option with the function that supplies its lines.
        /// </summary>
        public ListOptionDocFuncsUsed(String caption, SetStringDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
            setStrDelegate = tfunction;
        }

        /// <summary>
        /// Copies the option.
        /// </summary>
        public override object Clone()
        {
            return new ListOptionDocFuncsUsed(Caption, setStrDelegate, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
        }
    }
}
