namespace Welvirix.TouchScreenDisplayData
{
    /// <summary>
    /// Display data of a channel view.
    /// </summary>
    public class DViewData
    {
        /// <summary>
        /// Channel indexes of a measure function's readings (as the engine sends them).
        /// </summary>
        public enum E_MEASURE_CHANNEL_VIEW_CHANNELS
        {
            CHANNEL_MAX = (int)E_DISPLAY_WINDOW_FIELD.DWF_MAXIMUM,
            CHANNEL_MIN = (int)E_DISPLAY_WINDOW_FIELD.DWF_MINIMUM,
            CHANNEL_AVERAGE = (int)E_DISPLAY_WINDOW_FIELD.DWF_AVERAGE
        }
    }
}
