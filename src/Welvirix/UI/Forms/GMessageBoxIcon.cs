namespace Welvirix.UI.Forms
{
    /// <summary>
    /// Icon of a GMessageBox.
    /// </summary>
    public enum GMessageBoxIcon
    {
        None = 0,
        Error,
        Information,
        Question,
        Warning,
        Asterisk,
        Exclamation,
        Hand,
        Stop,
        Wait
    }
}
