using System;

namespace Welvirix
{
    /// <summary>
    /// List item of a results table; laid out without a gap below it.
    /// </summary>
    public class ListOptionResultsTable : ListOption
    {
        /// <summary>
        /// Item with the given caption and functions.
        /// </summary>
        public ListOptionResultsTable(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, E_MENU_ID eNextMenu)
            : base(caption, tfunction, hfunction, gfunction, eNextMenu)
        { }
    }
}
