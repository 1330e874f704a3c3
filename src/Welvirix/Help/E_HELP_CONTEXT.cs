namespace Welvirix.Help
{
    /// <summary>
    /// Help page shown for a menu item.
    /// </summary>
    public enum E_HELP_CONTEXT
    {
        None = 0
    }
}
