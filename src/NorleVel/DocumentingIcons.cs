/*
 * Keeps one cached image per documenting icon, chosen by the current Dark or Light theme and
 * loaded from resources the first time it is asked for. SetResourcePath must run before any Get
 * method, because every getter calls through IconResource, which stays null until then.
 * SetResourcePath first empties all cached images and then points the single shared ResourceImage
 * at the chosen theme's prefix. After that, each Get method loads its own image once through that
 * loader and returns the same cached Image on later calls. A theme switch works by calling
 * SetResourcePath again, so the next Get call reloads from the new theme.
 */
using NorleVel.Utilities;
using NorleVel;
using System.Drawing;


namespace NorleVel
{
    /// <summary>
    /// Stores the bitmap and keeps a static reference to it during object lifetime
    /// Images can either be in Dark or Light Themes
    /// </summary>
    public static class DocumentingIcons
    {
        #region Members

        // Dynamic icons need to be reloaded if the theme is changed
        private static ResourceImage IconResource;
        /// <summary>
        /// These public fields are the cache: null means not yet loaded for the current theme.
        /// Reading a field directly skips the loading that its Get method does, so it can give
        /// null.
        /// </summary>
        public static Image AnalysisParameter;
        public static Image ChannelErrorType;
        public static Image ChannelLinearity;
        public static Image ChannelScaling;
        public static Image ChannelTolerance;
        public static Image Escape;
        public static Image ReferenceHigh;
        public static Image ReferenceLow;
        public static Image ResultsAsFound;
        public static Image ResultsAsLeft;
        public static Image Start;
        public static Image StoreReading;
        public static Image TextEntry;
        public static Image CalErrorBar;
        public static Image CalErrorArrowRed;
        public static Image CalErrorArrowGreen;
        public static Image CalErrorArrowWhite;
        public static Image CalErrorArrowYellow;
        public static Image DocDivider;
        public static Image DividerVertical;     
        public static Image RampPanelDown;
        public static Image RampPanelUp;
        public static Image RampCursor;
        public static Image ToleranceMarker;

        #endregion

        #region Static Methods

        // Sets the path of the images base on which theme is passed in
        private static string GetImagePath(E_THEME eTheme)
        {
            // Only E_THEME.Dark chooses "Images.Dark.DocumentingIcons."; every other value, Light
            // included, falls through to the Light prefix.
            if (eTheme == E_THEME.Dark)
            {
                return "Images.Dark.DocumentingIcons.";
            }
            else
            {
                return "Images.Light.DocumentingIcons.";
            }
        }


        // Sets the resources images' paths and clears the old ones
        public static void SetResourcePath(E_THEME eTheme)
        {
            // Clearing must come first: the getters load only when a field is null, so any image
            // left in a field would keep being returned in the old theme.
            Clear();

            // Set the new theme colour for any images that may change on theme switch
            string imagePath = GetImagePath(eTheme);

            // Resource bmp's so need to reset the resource path if the theme has changed 
            if (IconResource == null)
            {
                // The loader is built once, with the theme prefix and the ".png" extension, and
                // later theme changes re-point this same instance through ChangeResBase.
                IconResource = new ResourceImage(imagePath, ".png");
            }
            else
            {
                IconResource.ChangeResBase(imagePath, ".png");
            }
        }
       

        // Clear out the old theme's iamges
        public static void Clear()
        {
            // Only the references are dropped here; each image is loaded again by its getter on
            // the next request, from whatever prefix IconResource holds then.
            AnalysisParameter = null;
            ChannelErrorType = null;
            ChannelLinearity = null;
            ChannelScaling = null;
            ChannelTolerance = null;
            Escape = null;
            ReferenceHigh = null;
            ReferenceLow = null;
            ResultsAsFound = null;
            ResultsAsLeft = null;
            Start = null;
            StoreReading = null;
            TextEntry = null;
            CalErrorBar = null;
            CalErrorArrowRed = null;
            CalErrorArrowGreen = null;
            CalErrorArrowWhite = null;
            CalErrorArrowYellow = null;
            DocDivider = null;
            DividerVertical = null;
            RampPanelDown = null;
            RampPanelUp = null;
            RampCursor = null;
            ToleranceMarker = null;
        }


        #endregion

        /// <summary>
        /// Each getter follows the same lazy pattern: load on the first call after a Clear, then
        /// return the cached instance, so repeated calls give the same Image object until the theme
        /// changes.
        /// </summary>
        public static Image GetAnalysisParameter()
        {
            if (AnalysisParameter == null)
            {
                // The string passed here is the icon's resource name, and IconResource turns it
                // into a load under the current theme prefix; this throws if SetResourcePath has
                // not yet run.
                AnalysisParameter = IconResource.LoadBitmapResource("AnalysisParameter");
            }
            return AnalysisParameter;
        }

        public static Image GetCalErrorBar()
        {
            if (CalErrorBar == null)
            {
                CalErrorBar = IconResource.LoadBitmapResource("CalErrorBar");
            }
            return CalErrorBar;
        }

        /// <summary>
        /// The four CalErrorArrow getters differ only in field and resource name, and each colour
        /// is cached on its own.
        /// </summary>
        public static Image GetCalErrorArrowRed()
        {
            if (CalErrorArrowRed == null)
            {
                CalErrorArrowRed = IconResource.LoadBitmapResource("CalErrorArrowRed");
            }
            return CalErrorArrowRed;
        }

        public static Image GetCalErrorArrowGreen()
        {
            if (CalErrorArrowGreen == null)
            {
                CalErrorArrowGreen = IconResource.LoadBitmapResource("CalErrorArrowGreen");
            }
            return CalErrorArrowGreen;
        }

        public static Image GetCalErrorArrowWhite()
        {
            if (CalErrorArrowWhite == null)
            {
                CalErrorArrowWhite = IconResource.LoadBitmapResource("CalErrorArrowWhite");
            }
            return CalErrorArrowWhite;
        }

        public static Image GetCalErrorArrowYellow()
        {
            if (CalErrorArrowYellow == null)
            {
                CalErrorArrowYellow = IconResource.LoadBitmapResource("CalErrorArrowYellow");
            }
            return CalErrorArrowYellow;
        }

        public static Image GetChannelErrorType()
        {
            if (ChannelErrorType == null)
            {
                ChannelErrorType = IconResource.LoadBitmapResource("ChannelErrorType");
            }
            return ChannelErrorType;
        }

        public static Image GetChannelLinearity()
        {
            if (ChannelLinearity == null)
            {
                ChannelLinearity = IconResource.LoadBitmapResource("ChannelLinearity");
            }
            return ChannelLinearity;
        }

        public static Image GetChannelScaling()
        {
            if (ChannelScaling == null)
            {
                ChannelScaling = IconResource.LoadBitmapResource("ChannelScaling");
            }
            return ChannelScaling;
        }

        public static Image GetChannelTolerance()
        {
            if (ChannelTolerance == null)
            {
                ChannelTolerance = IconResource.LoadBitmapResource("ChannelTolerance");
            }
            return ChannelTolerance;
        }

        /// <summary>
        /// Like every getter, this returns the shared cached Image, so a caller that changes or
        /// disposes it affects every other user until the next Clear.
        /// </summary>
        public static Image GetDividerVertical()
        {
            if (DividerVertical == null)
            {
                DividerVertical = IconResource.LoadBitmapResource("DividerVertical");
            }
            return DividerVertical;
        }
        /// <summary>
        /// Once loaded, the cached value is returned without IconResource being touched again.
        /// </summary>
        public static Image GetDocDivider()
        {
            if (DocDivider == null)
            {
                DocDivider = IconResource.LoadBitmapResource("DocDivider");
            }
            return DocDivider;
        }

        public static Image GetEscape()
        {
            if (Escape == null)
            {
                Escape = IconResource.LoadBitmapResource("Escape");
            }
            return Escape;
        }

        /// <summary>
        /// RampPanelDown and RampPanelUp are separate resources with separate cache fields, so
        /// loading one does not load the other.
        /// </summary>
        public static Image GetRampPanelDown()
        {
            if (RampPanelDown == null)
            {
                RampPanelDown = IconResource.LoadBitmapResource("RampPanelDown");
            }
            return RampPanelDown;
        }

        public static Image GetRampPanelUp()
        {
            if (RampPanelUp == null)
            {
                RampPanelUp = IconResource.LoadBitmapResource("RampPanelUp");
            }
            return RampPanelUp;
        }

        public static Image GetRampCursor()
        {
            if (RampCursor == null)
            {
                RampCursor = IconResource.LoadBitmapResource("RampCursor");
            }
            return RampCursor;
        }

        /// <summary>
        /// A theme switch between two calls makes the second call return the new theme's image,
        /// because Clear has nulled this field.
        /// </summary>
        public static Image GetReferenceHigh()
        {
            if (ReferenceHigh == null)
            {
                ReferenceHigh = IconResource.LoadBitmapResource("ReferenceHigh");
            }
            return ReferenceHigh;
        }

        public static Image GetReferenceLow()
        {
            if (ReferenceLow == null)
            {
                ReferenceLow = IconResource.LoadBitmapResource("ReferenceLow");
            }
            return ReferenceLow;
        }

        public static Image GetResultsAsFound()
        {
            if (ResultsAsFound == null)
            {
                ResultsAsFound = IconResource.LoadBitmapResource("ResultsAsFound");
            }
            return ResultsAsFound;
        }

        public static Image GetResultsAsLeft()
        {
            if (ResultsAsLeft == null)
            {
                ResultsAsLeft = IconResource.LoadBitmapResource("ResultsAsLeft");
            }
            return ResultsAsLeft;
        }

        public static Image GetStart()
        {
            if (Start == null)
            {
                Start = IconResource.LoadBitmapResource("Start");
            }
            return Start;
        }

        public static Image GetStoreReading()
        {
            if (StoreReading == null)
            {
                StoreReading = IconResource.LoadBitmapResource("StoreReading");
            }
            return StoreReading;
        }

        public static Image GetTextEntry()
        {
            if (TextEntry == null)
            {
                TextEntry = IconResource.LoadBitmapResource("TextEntry");
            }
            return TextEntry;
        }

        /// <summary>
        /// Like the others, this getter is not in Clear's reach until its field is set, and it is
        /// nulled again on the next SetResourcePath.
        /// </summary>
        public static Image GetToleranceMarker()
        {
            if (ToleranceMarker == null)
            {
                ToleranceMarker = IconResource.LoadBitmapResource("ToleranceMarker");
            }
            return ToleranceMarker;
        }
    }
}
