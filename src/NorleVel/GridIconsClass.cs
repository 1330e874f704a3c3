/*
 * Theme-dependent cache of grid icon images. SetResourcePath empties every cached field and points
 * one shared ResourceImage at the Dark or Light grid-icon prefix with a .png extension. Each Get
 * method loads its bitmap through that loader on the first request after a Clear and returns the
 * cached image on later calls. SetResourcePath must run before any getter, because IconResource
 * starts null and the getters use it without a check. A theme switch keeps the same loader through
 * ChangeResBase, and because the fields were emptied, the next getter call reloads from the new
 * prefix.
 */
using System.Windows.Forms;

using System.Drawing;

namespace NorleVel
{
	public static class GridIcons
	{

		/// <summary>
		/// Single loader for this class. It is created on the first SetResourcePath call and
		/// retargeted on later calls.
		/// </summary>
		static NorleVel.Utilities.ResourceImage IconResource = null;

		/// <summary>
		/// Only Dark selects the dark folder; every other theme value falls back to the light
		/// prefix.
		/// </summary>
		static string GetImagePath(E_THEME eTheme)
		{
			string resBase = string.Empty;
			if (eTheme == E_THEME.Dark)
			{
				resBase = "Images.Dark.GridIcons.";
			}
			else
			{
				resBase = "Images.Light.GridIcons.";
			}
			return resBase;
		}
		public static void SetResourcePath(E_THEME eTheme)
		{
			// Clearing comes first so no image loaded under the previous theme is returned after
			// the switch.
			GridIcons.Clear();
			string resBase = GetImagePath(eTheme);

			if (IconResource == null)
			{
				IconResource = new NorleVel.Utilities.ResourceImage(resBase, ".png");
			}
			else
			{
				IconResource.ChangeResBase(resBase, ".png");
			}
		}


		/// <summary>
		/// Public cache slots; null means not loaded since the last Clear. Reading a field directly
		/// instead of through its getter can therefore give null.
		/// </summary>
		static public Image Calibrator;
		static public Image DataLogging;
		static public Image Documenting;
		static public Image Files;
		static public Image Help;
		static public Image LED;
		static public Image redLED;
		static public Image greenLED;
		static public Image Settings;
		static public Image SettingsDisabled;
		static public Image DocumentingDisabled;
		static public Image FilesDisabled;
		static public Image HelpDisabled;

		/// <summary>
		/// Only drops the references; nothing is disposed here, and Images already handed to
		/// callers stay with them.
		/// </summary>
		public static void Clear()
		{
			Calibrator = null;
			DataLogging = null;
			Documenting = null;
			Files = null;
			Help = null;
			LED = null;
			redLED = null;
			greenLED = null;
			Settings = null;
			SettingsDisabled = null;
			DocumentingDisabled = null;
			FilesDisabled = null;
			HelpDisabled = null;

		}

		public static Image GetCalibrator()
		{
			if (Calibrator == null)
			{
				// Every getter below follows this pattern: load only while the field is null, then
				// return the cached image. If the loader gives back null, the next call tries
				// again.
				Calibrator = IconResource.LoadBitmapResource("Calibrator");
			}
			return Calibrator;
		}
		public static Image GetDataLogging()
		{
			if (DataLogging == null)
			{
				DataLogging = IconResource.LoadBitmapResource("DataLogging");
			}
			return DataLogging;
		}
		public static Image GetDocumenting()
		{
			if (Documenting == null)
			{
				Documenting = IconResource.LoadBitmapResource("Documenting");
			}
			return Documenting;
		}
		public static Image GetDocumentingDisabled()
		{
			if (DocumentingDisabled == null)
			{
				DocumentingDisabled = IconResource.LoadBitmapResource("DocumentingDisabled");
			}
			return DocumentingDisabled;
		}
		public static Image GetFiles()
		{
			if (Files == null)
			{
				Files = IconResource.LoadBitmapResource("Files");
			}
			return Files;
		}
		public static Image GetFilesDisabled()
		{
			if (FilesDisabled == null)
			{
				FilesDisabled = IconResource.LoadBitmapResource("FilesDisabled");
			}
			return FilesDisabled;
		}
		public static Image GetHelp()
		{
			if (Help == null)
			{
				Help = IconResource.LoadBitmapResource("Help");
			}
			return Help;
		}
		public static Image GetHelpDisabled()
		{
			if (HelpDisabled == null)
			{
				HelpDisabled = IconResource.LoadBitmapResource("HelpDisabled");
			}
			return HelpDisabled;
		}
		public static Image GetLED()
		{
			if (LED == null)
			{
				LED = IconResource.LoadBitmapResource("LED");
			}
			return LED;
		}
		public static Image GetRedLED()
		{
			if (redLED == null)
			{
				redLED = IconResource.LoadBitmapResource("redLED");
			}
			return redLED;
		}
		public static Image GetGreenLED()
		{
			if (greenLED == null)
			{
				greenLED = IconResource.LoadBitmapResource("greenLED");
			}
			return greenLED;
		}
		public static Image GetSettings()
		{
			if (Settings == null)
			{
				Settings = IconResource.LoadBitmapResource("Settings");
			}
			return Settings;
		}
		public static Image GetSettingsDisabled()
		{
			if (SettingsDisabled == null)
			{
				SettingsDisabled = IconResource.LoadBitmapResource("SettingsDisabled");
			}
			return SettingsDisabled;
		}
	}
}
