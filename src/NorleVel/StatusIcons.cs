/*
 * Serves the status bar's battery, charging and mains images for the current theme, loading each
 * one only when it is first asked for. SetResourcePath points a single ResourceImage at the
 * theme's resource prefix and empties the cache. Every public getter goes through GetIcon, which
 * checks the Icons cache before asking that ResourceImage to load the image by name.
 * SetResourcePath must run before any getter, since IconResource stays null until then;
 * Program.setTheme calls it along with the other icon classes.
 */
using System.Collections.Generic;
using System.Drawing;

namespace NorleVel
{
    /// <summary>
    /// Images of the status bar: battery level, charging level and mains power.
    /// </summary>
    public static class StatusIcons
    {
        /// <summary>
        /// Created by the first SetResourcePath call and only rebased after that, so one instance
        /// serves every theme. Before that call it is null, and GetIcon would throw
        /// NullReferenceException on a name that is not cached.
        /// </summary>
        private static NorleVel.Utilities.ResourceImage IconResource = null;

        /// <summary>
        /// Holds the images already loaded, keyed by the name the getters pass, such as "Battery40"
        /// or "MainsPowered". It holds images of one theme at a time, because SetResourcePath
        /// empties it before switching the prefix.
        /// </summary>
        private static Dictionary<string, Image> Icons = new Dictionary<string, Image>();

        /// <summary>
        /// Maps the theme to its resource prefix: Dark gets the dark folder, and any other value,
        /// Light included, gets the light one.
        /// </summary>
        private static string GetImagePath(E_THEME eTheme)
        {
            string strPath;

            if (eTheme == E_THEME.Dark)
            {
                strPath = "Images.Dark.StatusIcons.";
            }
            else
            {
                strPath = "Images.Light.StatusIcons.";
            }

            return strPath;
        }

        /// <summary>
        /// Selects the images of the given theme.
        /// </summary>
        public static void SetResourcePath(E_THEME eTheme)
        {
            // The cache is emptied first, so images of the previous theme stored under the same
            // names are not returned after the switch; each is loaded again from the new prefix on
            // its next request.
            Clear();

            string strFolder = GetImagePath(eTheme);

            // The first call builds the loader; later calls, such as a change from Dark to Light,
            // keep the same object and give it the new prefix.
            if (IconResource == null)
            {
                IconResource = new NorleVel.Utilities.ResourceImage(strFolder, ".png");
            }
            else
            {
                IconResource.ChangeResBase(strFolder, ".png");
            }
        }

        /// <summary>
        /// Forgets the loaded images.
        /// </summary>
        public static void Clear()
        {
            // Only the cache is emptied; the loader keeps its prefix, so the next requests load
            // again from the same theme.
            Icons.Clear();
        }

        /// <summary>
        /// Returns the cached image for sName, or loads it once. For example, the first
        /// GetBattery40 call reads "Battery40" through IconResource and stores it, and later calls
        /// return that same Image until Clear or SetResourcePath empties the cache.
        /// </summary>
        private static Image GetIcon(string sName)
        {
            Image image;
            if (!Icons.TryGetValue(sName, out image))
            {
                image = IconResource.LoadBitmapResource(sName);
                // Whatever the loader returned is stored, so a later request for this name finds
                // the entry and does not load again.
                Icons[sName] = image;
            }

            return image;
        }

        /// <summary>Battery 0-9% full.</summary>
        public static Image GetBattery0() { return GetIcon("Battery0"); }
        /// <summary>Battery 10% full.</summary>
        public static Image GetBattery10() { return GetIcon("Battery10"); }
        /// <summary>Battery 20% full.</summary>
        public static Image GetBattery20() { return GetIcon("Battery20"); }
        /// <summary>Battery 30% full.</summary>
        public static Image GetBattery30() { return GetIcon("Battery30"); }
        /// <summary>Battery 40% full.</summary>
        public static Image GetBattery40() { return GetIcon("Battery40"); }
        /// <summary>Battery 50% full.</summary>
        public static Image GetBattery50() { return GetIcon("Battery50"); }
        /// <summary>Battery 60% full.</summary>
        public static Image GetBattery60() { return GetIcon("Battery60"); }
        /// <summary>Battery 70% full.</summary>
        public static Image GetBattery70() { return GetIcon("Battery70"); }
        /// <summary>Battery 80% full.</summary>
        public static Image GetBattery80() { return GetIcon("Battery80"); }
        /// <summary>Battery 90% full.</summary>
        public static Image GetBattery90() { return GetIcon("Battery90"); }
        /// <summary>Battery full.</summary>
        public static Image GetBattery100() { return GetIcon("Battery100"); }

        /// <summary>Li-ion battery 30% full.</summary>
        public static Image GetBattery30LiION() { return GetIcon("Battery30LiION"); }
        /// <summary>Li-ion battery 40% full.</summary>
        public static Image GetBattery40LiION() { return GetIcon("Battery40LiION"); }
        /// <summary>Li-ion battery 50% full.</summary>
        public static Image GetBattery50LiION() { return GetIcon("Battery50LiION"); }
        /// <summary>Li-ion battery 60% full.</summary>
        public static Image GetBattery60LiION() { return GetIcon("Battery60LiION"); }
        /// <summary>Li-ion battery 70% full.</summary>
        public static Image GetBattery70LiION() { return GetIcon("Battery70LiION"); }
        /// <summary>Li-ion battery 80% full.</summary>
        public static Image GetBattery80LiION() { return GetIcon("Battery80LiION"); }
        /// <summary>Li-ion battery 90% full.</summary>
        public static Image GetBattery90LiION() { return GetIcon("Battery90LiION"); }
        /// <summary>Li-ion battery full.</summary>
        public static Image GetBattery100LiION() { return GetIcon("Battery100LiION"); }

        /// <summary>Charging, 0-9% full.</summary>
        public static Image GetCharging0() { return GetIcon("Charging0"); }
        /// <summary>Charging, 10% full.</summary>
        public static Image GetCharging10() { return GetIcon("Charging10"); }
        /// <summary>Charging, 20% full.</summary>
        public static Image GetCharging20() { return GetIcon("Charging20"); }
        /// <summary>Charging, 30% full.</summary>
        public static Image GetCharging30() { return GetIcon("Charging30"); }
        /// <summary>Charging, 40% full.</summary>
        public static Image GetCharging40() { return GetIcon("Charging40"); }
        /// <summary>Charging, 50% full.</summary>
        public static Image GetCharging50() { return GetIcon("Charging50"); }
        /// <summary>Charging, 60% full.</summary>
        public static Image GetCharging60() { return GetIcon("Charging60"); }
        /// <summary>Charging, 70% full.</summary>
        public static Image GetCharging70() { return GetIcon("Charging70"); }
        /// <summary>Charging, 80% full.</summary>
        public static Image GetCharging80() { return GetIcon("Charging80"); }
        /// <summary>Charging, 90% full.</summary>
        public static Image GetCharging90() { return GetIcon("Charging90"); }
        /// <summary>Charged.</summary>
        public static Image GetCharging100() { return GetIcon("Charging100"); }

        /// <summary>Li-ion charging, 10% full.</summary>
        public static Image GetCharging10LiION() { return GetIcon("Charging10LiION"); }
        /// <summary>Li-ion charging, 20% full.</summary>
        public static Image GetCharging20LiION() { return GetIcon("Charging20LiION"); }
        /// <summary>Li-ion charging, 30% full.</summary>
        public static Image GetCharging30LiION() { return GetIcon("Charging30LiION"); }
        /// <summary>Li-ion charging, 40% full.</summary>
        public static Image GetCharging40LiION() { return GetIcon("Charging40LiION"); }
        /// <summary>Li-ion charging, 50% full.</summary>
        public static Image GetCharging50LiION() { return GetIcon("Charging50LiION"); }
        /// <summary>Li-ion charging, 60% full.</summary>
        public static Image GetCharging60LiION() { return GetIcon("Charging60LiION"); }
        /// <summary>Li-ion charging, 70% full.</summary>
        public static Image GetCharging70LiION() { return GetIcon("Charging70LiION"); }
        /// <summary>Li-ion charging, 80% full.</summary>
        public static Image GetCharging80LiION() { return GetIcon("Charging80LiION"); }
        /// <summary>Li-ion charging, 90% full.</summary>
        public static Image GetCharging90LiION() { return GetIcon("Charging90LiION"); }
        /// <summary>Li-ion charged.</summary>
        public static Image GetCharging100LiION() { return GetIcon("Charging100LiION"); }

        /// <summary>Powered from the mains, no battery.</summary>
        public static Image GetMainsPowered() { return GetIcon("MainsPowered"); }
    }
}
