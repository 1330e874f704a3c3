namespace Welvirix.Utilities
{
    /// <summary>
    /// Kind of text a label or keypad holds.
    /// </summary>
    public enum E_TEXT_TYPE
    {
        AlphaNumeric = 0,
        Numeric,
        AlphaNumericSymbol
    }
}
