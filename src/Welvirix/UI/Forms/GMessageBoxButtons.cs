namespace Welvirix.UI.Forms
{
    /// <summary>
    /// Buttons of a GMessageBox.
    /// </summary>
    public enum GMessageBoxButtons
    {
        None = 0,
        OK,
        YesNo,
        OKCancel,
        RetryCancel,
        RetryIgnore,
        YesNoCancel,
        AbortRetryIgnore
    }
}
