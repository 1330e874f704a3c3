/*
 * Lazily loads and caches the footer and two divider images from embedded PNG resources in a
 * theme-specific folder. SetResourcePath must run before any getter, because the getters use
 * IconResource without a null check. It also empties the cache, so the next getter call loads from
 * the new folder.
 */
using System.Drawing;

namespace NorleVel
{
    public static class Backgrounds
    {
        /// <summary>
        /// One loader is created on the first SetResourcePath call and is then repointed with
        /// ChangeResBase on later theme switches.
        /// </summary>
        private static NorleVel.Utilities.ResourceImage IconResource = null;

        public static Image Footer;
        public static Image Divider1;
        public static Image Divider2;


        private static string GetImagePath(E_THEME eTheme)
        {
            string strPath;

            // Any theme other than Dark uses the Light folder.
            if (eTheme == E_THEME.Dark)
            {
                strPath = "Images.Dark.Background.";
            }
            else
            {
                strPath = "Images.Light.Background.";
            }

            return strPath;
        }

        public static void SetResourcePath(E_THEME eTheme)
        {
            // Cleared first so that images cached under the old theme are not returned after the
            // switch.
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
            Footer = null;
            Divider1 = null;
            Divider2 = null;
        }

        public static Image GetFooter()
        {
            if (Footer == null)
            {
                Footer = IconResource.LoadBitmapResource("Footer");
            }

            return Footer;
        }

        public static Image GetDivider1()
        {
            if (Divider1 == null)
            {
                Divider1 = IconResource.LoadBitmapResource("divider_1");
            }

            return Divider1;
        }

        public static Image GetDivider2()
        {
            if (Divider2 == null)
            {
                Divider2 = IconResource.LoadBitmapResource("divider_2");
            }

            return Divider2;
        }
    }
}
