namespace NorleVel.Utilities
{
    using System;
    using Welvirix.UI.Forms;
    using System.IO;

    /// <summary>
    /// class to hepl view manage loading, copying, etc
    /// of settings files.
    /// </summary>
    public class FileSetup
    {
        /// <summary>
        /// The parent view is told to clear its functions before settings are reloaded or copied,
        /// and it applies them after a reload.
        /// </summary>
        private GFormCalibrator m_ParentView;
        private string m_SettingsFilename;
        /// <summary>
        /// Xml settings file extension.
        /// </summary>
        public static string m_SettingsFileExt = ".xml";
        /// <summary>
        /// folder name only for the Settings File
        /// interpreted in combination with the m_StorageDevice
        /// in this class.
        /// </summary>
        public string m_DataPath;
        /// <summary>
        /// device letter drive only for the Settings File
        /// interpreted in combination with the m_DataPath
        /// in this class.
        /// </summary>
        public string m_StorageDevice;

        /// <summary>
        /// Set the current settings filename in this sub-view.
        /// </summary>
        /// <param name="parentView">Owning calibrator view</param>
        /// <param name="settingsFile">Full filename</param>
        public FileSetup(GFormCalibrator parentView, string settingsFile)
        {
            m_ParentView = parentView;
            m_SettingsFilename = settingsFile;
        }

        /// <summary>
        /// Copies the current settings file to the backup
        /// replacing current backup if it exists.
        /// </summary>
        /// <param name="filename">Backup name (without extension)</param>
        /// <returns>0 success, otherwise file i/o failure</returns>
        public int CopyCurrentSettings(string filename)
        {
            string srcFilename = m_SettingsFilename;
            // The backup keeps the source's extension: "backup" with a source of "settings.xml"
            // gives "backup.xml".
            string destFilename = filename + Path.GetExtension(srcFilename);
            try
            {
                // An existing backup is overwritten. If this copy throws, the storage card copy is
                // not attempted and -1 is returned.
                File.Copy(srcFilename, destFilename, true);
                if (AmcFileTools.IsDirMassStorageAndPresent(AmcFileTools.SdCardRoot))
                {
                    // The card copy uses only the backup's file name, and its source is the
                    // current settings file rather than the backup just written. No separator is
                    // added after ExternalSettingsDataPath.
                    destFilename = GFormCalibrator.ExternalSettingsDataPath() + Path.GetFileName(destFilename);
                    AmcFileTools.CopyFile(m_SettingsFilename, destFilename);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Loads a supplied settings file as the current one
        /// and applies it.
        /// </summary>
        /// <param name="filename">Settings file to load</param>
        /// <returns>0</returns>
        public int LoadSettingsFile(string filename)
        {
            // Functions are cleared before the new file is read, and settings are applied only
            // after the reload. The return value is always 0.
            m_ParentView.ClearAllFunctions();
            // Any extension on the given name is replaced, so "cal.bak" becomes "cal.xml". A name
            // with no extension gets ".xml" added.
            filename = Path.ChangeExtension(filename, m_SettingsFileExt);
            m_ParentView.ReloadSettingsFile(filename);
            m_ParentView.ApplySettings();
            return 0;

        }

        /// <summary>
        /// Returns false when srcfile does not exist or the copy throws, and destfile is
        /// overwritten. Functions are cleared even when nothing is copied.
        /// </summary>
        public bool CopySettingsFile(string srcfile, string destfile)
        {
            bool bRetVal = false;
            m_ParentView.ClearAllFunctions();
            try
            {
                if (File.Exists(srcfile))
                {
                    System.IO.File.Copy( srcfile, destfile, true );
                    bRetVal = true;
                }
            }
            catch (Exception)
            {
            }
            return bRetVal;
        }

        /// <summary>
        /// creates a directory on storage card location specified
        /// </summary>
        internal void CreateStorageDir()
        {
            // A separator is always placed between device and folder. A null field adds nothing to
            // the string.
            string path = m_StorageDevice + Path.DirectorySeparatorChar + m_DataPath;
            AmcFileTools.CreateStorageDir(path);
        }
    }
}
