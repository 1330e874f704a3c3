using System;

namespace Welvirix
{
    /// <summary>
    /// List item with a second text line below the value (GPanelMenuItemListSubImage).
    /// </summary>
    public class ListOptionSubImage : ListOption
    {
        public GetDelegate TextFunction;

        /// <summary>
        /// Item whose textfunction gives the second line.
        /// </summary>
        public ListOptionSubImage(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetDelegate textfunction, E_MENU_ID eNextMenu)
            : base(caption, tfunction, hfunction, gfunction, eNextMenu)
        {
            TextFunction = textfunction;
        }

        public override object Clone()
        {
            return new ListOptionSubImage(Caption, TouchFunction, HoldFunction, UpdateFunction, TextFunction, NextMenu);
        }
    }
}
