namespace Welvirix.UI.Interfaces
{
    /// <summary>
    /// A status bar that the status bar controller keeps up to date.
    /// </summary>
    public interface IStatusBarHandler
    {
        /// <summary>
        /// Shows the battery, time and date and the status icons.
        /// </summary>
        void setStatus();

        /// <summary>
        /// Chooses the status icons for the operating mode and the connected sensors.
        /// </summary>
        void updateStatusDisplay();

        /// <summary>
        /// Flashes the "reading taken" icon while logging.
        /// </summary>
        void setReadingTaken();

        /// <summary>
        /// Shows or hides the hold state.
        /// </summary>
        void setHoldMode(bool state);
    }
}
