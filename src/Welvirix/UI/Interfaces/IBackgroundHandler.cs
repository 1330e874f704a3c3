namespace Welvirix.UI.Interfaces
{
    /// <summary>
    /// A form or panel that redraws itself when the theme or the language changes.
    /// </summary>
    public interface IBackgroundHandler
    {
        /// <summary>
        /// Reloads the background images and colours of the current theme.
        /// </summary>
        void refreshBackground();

        /// <summary>
        /// Reloads the texts in the current language.
        /// </summary>
        void refreshLanguage();
    }
}
