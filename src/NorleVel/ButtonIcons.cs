/*
 * Holds one lazily loaded, cached image per button icon, taken from embedded PNG resources for
 * either a dark or a light theme. SetResourcePath must run first: it empties every cache field
 * through Clear and points the shared ResourceImage at the chosen theme's prefix, creating it on
 * the first call and retargeting it on later ones. Each getter loads its icon by name through that
 * ResourceImage on its first call after a clear, and returns the stored image on later calls. A
 * getter called before SetResourcePath dereferences a null IconResource and throws. The public
 * fields can be read directly, but they stay null until their getter has run.
 */
using System.Drawing;
using NorleVel.Utilities;

namespace NorleVel
{
    /// <summary>
    /// This class is a container for all of the icons names. This is a work in
    /// progress which will evolve to suit the needs of the software. This file
    /// is a full list of all of the icons in the operator platform. Using this
    /// class reduces the number of of custom icon directories to 1.
    /// </summary>
    public static class ButtonIcons
    {
        // Static variables
        static ResourceImage IconResource;
        /// <summary>
        /// Cache fields, one per icon. Null means the icon is not yet loaded for the current theme.
        /// They are public, so outside code can read or overwrite them without going through the
        /// getters.
        /// </summary>
        public static Image AddUser;
        public static Image Back;
        public static Image BackSpace;
        public static Image Down;
        public static Image FileSave;
        public static Image Go;
        public static Image GraphMode;
        public static Image Help;
        public static Image Home;
        public static Image HomeAlarm;
        public static Image FileNew;
        public static Image FileDelete;
        public static Image LogExit;
        public static Image LogLast;
        public static Image LogNext;
        public static Image More;
        public static Image NudgeDown;
        public static Image NudgeUp;
        public static Image PageDown;
        public static Image PageUp;
        public static Image Reset;
        public static Image RotateGraph;
        public static Image Settings;
        public static Image Start;
        public static Image Stop;
        public static Image Tick;
        public static Image Up;

        /// <summary>
        /// Maps the theme to the embedded-resource prefix. Any value other than Dark selects the
        /// light set. The prefix ends in a dot so that an icon name can follow it directly.
        /// </summary>
        private static string GetImagePath(E_THEME eTheme)
        {
            string retVal;
            if (eTheme == E_THEME.Dark)
            {
                retVal = "Images.Dark.ButtonIcons.";
            }
            else
            {
                retVal = "Images.Light.ButtonIcons.";
            }
            return retVal;
        }
        public static void SetResourcePath(E_THEME eTheme)
        {
            // Clearing first is what makes a theme switch take effect. Without it, the getters
            // would keep returning icons cached from the previous theme.
            Clear();

            string currTheme = GetImagePath(eTheme);

            // The ResourceImage is created once and then retargeted with ChangeResBase on later
            // theme changes, so one instance serves every getter.
            if (IconResource == null)
            {
                IconResource = new ResourceImage(currTheme, ".png");
            }
            else
            {
                IconResource.ChangeResBase(currTheme, ".png");
            }
        }

        /// <summary>
        /// Simple function to clear all of our icons. This could be considered
        /// a bad idea, however this should be done on the start screen prior to
        /// the loading of the saved setup.
        /// </summary>
        public static void Clear()
        {
            // Dropping the references forces each getter to reload from the current resource
            // prefix on its next use. The old Image objects are not disposed here.
            AddUser = null;
            Back = null;
            BackSpace = null;
            Down = null;
            FileSave = null;
            Go = null;
            GraphMode = null;
            Help = null;
            Home = null;
            HomeAlarm = null;
            FileNew = null;
            FileDelete = null;
            LogExit = null;
            LogLast = null;
            LogNext = null;
            More = null;
            NudgeDown = null;
            NudgeUp = null;
            PageDown = null;
            PageUp = null;
            Reset = null;
            RotateGraph = null;
            Settings = null;
            Start = null;
            Stop = null;
            Tick = null;
            Up = null;
        }

        #region Icon Getters
        /// <summary>
        /// Every getter below follows one pattern: load on the first call after a Clear, store the
        /// result in the matching field, and return that cached image afterwards. If
        /// LoadBitmapResource returned null, the field would stay null and the next call would try
        /// the load again.
        /// </summary>
        public static Image GetAddUser()
        {
            if (AddUser == null)
            {
                AddUser = IconResource.LoadBitmapResource("AddUser");
            }
            return AddUser;
        }
        public static Image GetBack()
        {
            if (Back == null)
            {
                Back = IconResource.LoadBitmapResource("Back");
            }
            return Back;
        }
        public static Image GetBackSpace()
        {
            if (BackSpace == null)
            {
                BackSpace = IconResource.LoadBitmapResource("BackSpace");
            }
            return BackSpace;
        }
        public static Image GetDown()
        {
            if (Down == null)
            {
                Down = IconResource.LoadBitmapResource("Down");
            }
            return Down;
        }
        public static Image GetFileSave()
        {
            if (FileSave == null)
            {
                FileSave = IconResource.LoadBitmapResource("FileSave");
            }
            return FileSave;
        }
        public static Image GetGo()
        {
            if (Go == null)
            {
                Go = IconResource.LoadBitmapResource("Go");
            }
            return Go;
        }
        public static Image GetGraphMode()
        {
            if (GraphMode == null)
            {
                GraphMode = IconResource.LoadBitmapResource("GraphMode");
            }
            return GraphMode;
        }
        public static Image GetHelp()
        {
            if (Help == null)
            {
                Help = IconResource.LoadBitmapResource("Help");
            }
            return Help;
        }
        public static Image GetHome()
        {
            if (Home == null)
            {
                Home = IconResource.LoadBitmapResource("Home");
            }
            return Home;
        }
        public static Image GetHomeAlarm()
        {
            if (HomeAlarm == null)
            {
                HomeAlarm = IconResource.LoadBitmapResource("HomeAlarm");
            }
            return HomeAlarm;
        }
        public static Image GetFileNew()
        {
            if (FileNew == null)
            {
                FileNew = IconResource.LoadBitmapResource("FileNew");
            }
            return FileNew;
        }
        public static Image GetFileDelete()
        {
            if (FileDelete == null)
            {
                FileDelete = IconResource.LoadBitmapResource("FileDelete");
            }
            return FileDelete;
        }
        public static Image GetLogExit()
        {
            if (LogExit == null)
            {
                LogExit = IconResource.LoadBitmapResource("LogExit");
            }
            return LogExit;
        }
        public static Image GetLogLast()
        {
            if (LogLast == null)
            {
                LogLast = IconResource.LoadBitmapResource("LogLast");
            }
            return LogLast;
        }
        public static Image GetLogNext()
        {
            if (LogNext == null)
            {
                LogNext = IconResource.LoadBitmapResource("LogNext");
            }
            return LogNext;
        }
        public static Image GetMore()
        {
            if (More == null)
            {
                More = IconResource.LoadBitmapResource("More");
            }
            return More;
        }
        public static Image GetNudgeDown()
        {
            if (NudgeDown == null)
            {
                NudgeDown = IconResource.LoadBitmapResource("NudgeDown");
            }
            return NudgeDown;
        }
        public static Image GetNudgeUp()
        {
            if (NudgeUp == null)
            {
                NudgeUp = IconResource.LoadBitmapResource("NudgeUp");
            }
            return NudgeUp;
        }
        public static Image GetPageDown()
        {
            if (PageDown == null)
            {
                PageDown = IconResource.LoadBitmapResource("PageDown");
            }
            return PageDown;
        }
        public static Image GetPageUp()
        {
            if (PageUp == null)
            {
                PageUp = IconResource.LoadBitmapResource("PageUp");
            }
            return PageUp;
        }
        /// <summary>
        /// Caches into the Reset field and loads the resource named Reset, using whichever theme
        /// prefix is current.
        /// </summary>
        public static Image GetResetLight()
        {
            if (Reset == null)
            {
                Reset = IconResource.LoadBitmapResource("Reset");
            }
            return Reset;
        }
        public static Image GetRotateGraph()
        {
            if (RotateGraph == null)
            {
                RotateGraph = IconResource.LoadBitmapResource("RotateGraph");
            }
            return RotateGraph;
        }
        public static Image GetSettings()
        {
            if (Settings == null)
            {
                Settings = IconResource.LoadBitmapResource("Settings");
            }
            return Settings;
        }
        public static Image GetStart()
        {
            if (Start == null)
            {
                Start = IconResource.LoadBitmapResource("Start");
            }
            return Start;
        }
        public static Image GetStop()
        {
            if (Stop == null)
            {
                // The resource name here is StopSmall, not Stop, so the asset for this icon must
                // exist under that name for each theme prefix.
                Stop = IconResource.LoadBitmapResource("StopSmall");
            }
            return Stop;
        }
        public static Image GetTick()
        {
            if (Tick == null)
            {
                Tick = IconResource.LoadBitmapResource("Tick");
            }
            return Tick;
        }
        public static Image GetUp()
        {
            if (Up == null)
            {
                Up = IconResource.LoadBitmapResource("Up");
            }
            return Up;
        }
        #endregion
    }
}
