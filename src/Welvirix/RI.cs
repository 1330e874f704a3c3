/*
 * Each constant's value is its own name, so the key passed to translation reads the same as the
 * identifier. A typo in a value would silently look up a different key, and the compiler would not
 * catch it.
 */
namespace Welvirix
{
    /// <summary>
    /// Language string IDs of the channel settings form.
    /// </summary>
    public static class RI
    {
        public const string ID_DIRECTION = "ID_DIRECTION";
        public const string ID_MEASURE = "ID_MEASURE";
        public const string ID_SOURCE = "ID_SOURCE";
        public const string ID_FUNCTION = "ID_FUNCTION";
        public const string ID_UNITS = "ID_UNITS";
        public const string ID_UTILITY = "ID_UTILITY";
        public const string ID_CAPTION = "ID_CAPTION";
        public const string ID_CHANNEL_SETTINGS = "ID_CHANNEL_SETTINGS";
        public const string ID_CHANGE_CAPTION = "ID_CHANGE_CAPTION";
        public const string ID_NONE = "ID_NONE";
        public const string ID_FUNCTION_SELECTION = "ID_FUNCTION_SELECTION";
        public const string ID_INVALID_VALUE = "ID_INVALID_VALUE";
    }
}
