/*
 * Lazily loads and caches the blue, gray, green and red window button images from embedded PNG
 * resources in a theme-specific folder, using the same pattern as the background images.
 * SetResourcePath must be called before any getter, because each getter calls IconResource
 * directly. Switching theme clears the cache, so images reload from the new folder on the next
 * request.
 */
using System.Drawing;

namespace NorleVel
{
    public static class WindowIcons
    {
        /// <summary>
        /// Created on the first SetResourcePath call, then repointed with ChangeResBase instead of
        /// being created again.
        /// </summary>
        private static NorleVel.Utilities.ResourceImage IconResource = null;

        public static Image ButtonBlue;
        public static Image ButtonGray;
        public static Image ButtonGreen;
        public static Image ButtonRed;

        public static Image GetToDo()
        {
            return null;
        }

        private static string GetImagePath(E_THEME eTheme)
        {
            string strPath;

            // Only Dark selects the dark folder; every other theme value falls back to Light.
            if (eTheme == E_THEME.Dark)
            {
                strPath = "Images.Dark.WinButtons.";
            }
            else
            {
                strPath = "Images.Light.WinButtons.";
            }

            return strPath;
        }

        public static void SetResourcePath(E_THEME eTheme)
        {
            Clear();

            string strFolder = GetImagePath(eTheme);

            if (IconResource == null)
            {
                IconResource = new NorleVel.Utilities.ResourceImage(strFolder, ".png");
            }
            else
            {
                IconResource.ChangeResBase(strFolder, ".png");
            }
        }

        public static void Clear()
        {
            ButtonBlue = null;
            ButtonGray = null;
            ButtonGreen = null;
            ButtonRed = null;
        }


        public static Image GetButtonBlue()
        {
            // A null field means the image is not yet loaded or was cleared by a theme change; a
            // loaded image is kept until the next Clear.
            if (ButtonBlue == null)
            {
                ButtonBlue = IconResource.LoadBitmapResource("button_blue");
            }

            return ButtonBlue;
        }

        public static Image GetButtonGray()
        {
            if (ButtonGray == null)
            {
                ButtonGray = IconResource.LoadBitmapResource("button_gray");
            }

            return ButtonGray;
        }

        public static Image GetButtonGreen()
        {
            if (ButtonGreen == null)
            {
                ButtonGreen = IconResource.LoadBitmapResource("button_green");
            }

            return ButtonGreen;
        }

        public static Image GetButtonRed()
        {
            if (ButtonRed == null)
            {
                ButtonRed = IconResource.LoadBitmapResource("button_red");
            }

            return ButtonRed;
        }


    }
}
