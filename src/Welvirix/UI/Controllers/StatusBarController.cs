using System.Collections.Generic;
using Welvirix.UI.Panels;

namespace Welvirix.UI.Controllers
{
    /// <summary>
    /// Keeps the status bars of all forms showing the same instrument state.
    /// </summary>
    public class StatusBarController
    {
        private static StatusBarController instance;

        private List<GPanelStatusBar> statusBars = new List<GPanelStatusBar>();

        private StatusBarController()
        {
        }

        /// <summary>
        /// Returns the one controller.
        /// </summary>
        public static StatusBarController getInstance()
        {
            if (instance == null)
            {
                instance = new StatusBarController();
            }
            return instance;
        }

        /// <summary>
        /// Adds a form's status bar.
        /// </summary>
        public void add(GPanelStatusBar statusBar)
        {
            if (statusBar != null && !statusBars.Contains(statusBar))
            {
                statusBars.Add(statusBar);
            }
        }

        /// <summary>
        /// Removes a form's status bar.
        /// </summary>
        public void remove(GPanelStatusBar statusBar)
        {
            statusBars.Remove(statusBar);
        }

        /// <summary>
        /// Shows the current logging and sensor state on every status bar.
        /// </summary>
        public void updateStatusDisplay()
        {
            foreach (GPanelStatusBar statusBar in statusBars)
            {
                statusBar.updateStatusDisplay();
            }
        }

        /// <summary>
        /// Flags that a data-log reading was taken.
        /// </summary>
        public void setReadingTaken()
        {
            foreach (GPanelStatusBar statusBar in statusBars)
            {
                statusBar.setReadingTaken();
            }
        }

        /// <summary>
        /// Sets the hold mode of every status bar.
        /// </summary>
        public void setHoldMode(bool bState)
        {
            foreach (GPanelStatusBar statusBar in statusBars)
            {
                statusBar.setHoldMode(bState);
            }
        }
    }
}
