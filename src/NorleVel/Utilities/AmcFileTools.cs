/*
 * Gathers file and folder lookups, copying, erasing, free-space checks and message-box prompts for
 * storage split across three fixed roots: internal flash data, the SD card and the "Hard Disk"
 * root used for USB. Most lookups walk the same relative directory under each root in turn and
 * merge or overwrite results, so the order of the roots decides which path is returned. Erasing is
 * a two-step flow. EraseFiles or EraseDirectories stores the list in a shared static field, then a
 * Yes/No dialog triggers the delete and a completion dialog. Free space comes from the native
 * GetDiskFreeSpaceEx call, which feeds percentage strings and the minimum-space checks made before
 * writes to external storage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using Resco.Controls.AdvancedTree;
using Resco.Controls.CommonControls;
using System.IO;
using Welvirix;
using Welvirix.UI.Forms;

namespace NorleVel.Utilities
{
    class AmcFileTools
    {

        /// <summary>
        /// Native free-space query; on a false return GetStorageInfo ignores the out values and
        /// reports zeros instead.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetDiskFreeSpaceEx")]
        static extern bool GetDiskFreeSpaceEx(
                                string lpDirectoryName,
                                out ulong lpFreeBytesAvailableToCaller,
                                out ulong lpTotalNumberOfBytes,
                                out ulong lpTotalNumberOfFreeBytes); 

        /// <summary>
        /// Carries the list of paths from EraseFiles or EraseDirectories to the confirm dialog that
        /// deletes them; each new erase request replaces it.
        /// </summary>
        static string[] m_EraseFilenames;


        public static string DefaultRoot
        {
            get
            {
                return System.IO.Path.DirectorySeparatorChar + "Hard Disk" + System.IO.Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Resolves to the same string as DefaultRoot, so USB lookups and the default root address
        /// the same directory.
        /// </summary>
        public static string UsbStickRoot
        {
            get
            {
                return System.IO.Path.DirectorySeparatorChar + "Hard Disk" + System.IO.Path.DirectorySeparatorChar;
            }
        }
        public static string InternalFlashDataRoot
        {
            get
            {
                return System.IO.Path.DirectorySeparatorChar + "NANDFlash" + System.IO.Path.DirectorySeparatorChar + "AMC" + System.IO.Path.DirectorySeparatorChar + "Data" + System.IO.Path.DirectorySeparatorChar;
            }
        }

        public static string SdCardRoot
        {
            get
            {
                return System.IO.Path.DirectorySeparatorChar + "SDMemory" + System.IO.Path.DirectorySeparatorChar;
            }
        }
        /// <summary>
        /// Relative and without a leading separator, so it is appended to a root, e.g. SdCardRoot +
        /// ExternalDirectory gives "\SDMemory\External\".
        /// </summary>
        public static string ExternalDirectory
        {
            get
            {
                return "External" + System.IO.Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Searches dir under internal flash, then SD, then USB, concatenating the matches for
        /// every extension. Any exception stops the search but keeps what was found so far, and
        /// both out arrays are still filled. Overlapping extension patterns can add the same file
        /// twice. Returns the number of full names.
        /// </summary>
        public static int GetFiles(string dir, string[] extList, out string[] fullName, out string[] shortName, bool bRemoveShortExt)
        {
            string path;
            List<string> fList = new List<string>();
            try
            {
                path = InternalFlashDataRoot + dir;
                if (Directory.Exists(path))
                {
                    foreach (string ext in extList)
                    {
                        // Each extension only gets "*" in front, so entries must carry their dot,
                        // e.g. ".txt" becomes "*.txt".
                        fList.AddRange(Directory.GetFiles(path, "*" + ext));
                    }
                }
                path = SdCardRoot + dir;
                if (Directory.Exists(path))
                {
                    foreach (string ext in extList)
                    {
                        fList.AddRange(Directory.GetFiles(path, "*" + ext));
                    }
                }
                path = UsbStickRoot + dir;
                if (Directory.Exists(path))
                {
                    foreach (string ext in extList)
                    {
                        fList.AddRange(Directory.GetFiles(path, "*" + ext));
                    }
                }

            }
            catch (Exception)
            {
            }
            
            fullName = fList.ToArray();
            // shortName is parallel to fullName by index; with bRemoveShortExt,
            // "\SDMemory\Jobs\a.txt" yields "a" instead of "a.txt".
            shortName = new string[fList.Count];
            for (int i = 0; i < fList.Count; i++)
            {
                if (bRemoveShortExt)
                    shortName[i] = Path.GetFileNameWithoutExtension(fullName[i]);
                else
                    shortName[i] = Path.GetFileName(fullName[i]);
            }
            return fList.Count;
        }

        /// <summary>
        /// Passes a null area, so all three roots are searched.
        /// </summary>
        public static int GetFolders(string dir, out string[] foldersFullName, out string[] foldersShortName)
        {
            return GetFoldersEx(dir, out foldersFullName, out foldersShortName, null);
        }

        public static int GetFolders(string dir, out string[] foldersFullName, out string[] foldersShortName, string area)
        {
            return GetFoldersEx(dir, out foldersFullName, out foldersShortName, area);
        }

        /// <summary>
        /// A null or empty area searches all three roots; otherwise area is used as a raw prefix to
        /// dir, so it needs a trailing separator like the root properties. Exceptions are swallowed
        /// and the folders found before the failure are returned.
        /// </summary>
        public static int GetFoldersEx(string dir, out string[] foldersFullName, out string[] foldersShortName, string area)
        {
            List<string> paths = new List<string>();
            string path = "";
            try
            {
                if ((area == null) || (area == ""))
                {
                    path = InternalFlashDataRoot + dir;
                    if (Directory.Exists(path))
                    {
                        paths.AddRange(Directory.GetDirectories(path));
                    }
                    path = SdCardRoot + dir;
                    if (Directory.Exists(path))
                    {
                        paths.AddRange(Directory.GetDirectories(path));
                    }
                    path = UsbStickRoot + dir;
                    if (Directory.Exists(path))
                    {
                        paths.AddRange(Directory.GetDirectories(path));
                    }
                }
                else
                {
                    path = area + dir;
                    if (Directory.Exists(path))
                    {
                        paths.AddRange(Directory.GetDirectories(path));
                    }
                }
            }
            catch (Exception)
            {
            }

            foldersFullName = paths.ToArray();
            foldersShortName = new string[paths.Count];
            for (int i = 0; i < paths.Count; i++)
            {
                // Path.GetFileName on a directory path gives its last segment, e.g.
                // "\SDMemory\Jobs\Site1" gives "Site1".
                foldersShortName[i] = Path.GetFileName(foldersFullName[i]);
            }
            return paths.Count;
        }
        

        /// <summary>
        /// Searches a single caller-given area with the same "*" + ext patterns as GetFiles. There
        /// is no try/catch here, so a failing Directory.GetFiles reaches the caller.
        /// </summary>
        public static int GetFilesInArea(string area, string dir, string[] extList, out string[] fullName)
        {
            string path;
            
            List<string> fList = new List<string>();
            
                path = area + dir;
                if (Directory.Exists(path))
                {
                    foreach (string ext in extList)
                    {
                        fList.AddRange(Directory.GetFiles(path, "*" + ext));
                    }
                }

            fullName = fList.ToArray();

            return fullName.Length;
        }


        // Search for string in list of files, return fullname if found
        // Strings are unique, so fullName has one entry per name in the list of file names, empty if not found.
        // ie.(filename1,"","",filename4,"")
        public static int FindFiles(string dir, string[] fileList, out string[] fullName)
        {
            string fPath, path;
            // Pre-filling with empty strings keeps result indices aligned with fileList, so a name
            // that is not found stays empty at its own position.
            List<string> fList = new List<string>(fileList.Length);
            foreach (string name in fileList)
                fList.Add(string.Empty);

            // Roots are checked USB, then SD, then internal flash, and each later hit overwrites
            // the earlier one. Internal flash therefore wins: "a.cfg" present on USB and in flash
            // is returned as the flash path.
            path = UsbStickRoot + dir;
            if (Directory.Exists(path))
            {
                for (int i = 0; i < fileList.Length; i++)
                {
                    fPath = path + @"\" + fileList[i];
                    if (File.Exists(fPath))
                    {
                        fList[i] = fPath ;
                    }
                }
            }
            path = SdCardRoot + dir;
            if (Directory.Exists(path))
            {
                for (int i = 0; i < fileList.Length; i++)
                {
                    fPath = path + @"\" + fileList[i];
                    if (File.Exists(fPath))
                    {
                        fList[i] = fPath;
                    }
                }
            }
            path = InternalFlashDataRoot + dir;
            if (Directory.Exists(path))
            {
                for (int i = 0; i < fileList.Length; i++)
                {
                    fPath = path + @"\" + fileList[i];
                    if (File.Exists(fPath))
                    {
                        fList[i] = fPath;
                    }
                }
            }
            
            

            fullName = fList.ToArray();
            // The return value counts only the non-empty entries, i.e. names found on at least one
            // root, not the length of fullName.
            int n = 0;
            foreach (string file in fullName)
            {
                if (file != string.Empty)
                    n++;
            }
            return n;
        }


        // creates or appends to File
        public static void WriteToFile(string filename, string line)
        {
            // The filename is relative to the internal flash data root, and each line is prefixed
            // with the local time string and a tab. IO exceptions, such as a missing directory,
            // are not caught and reach the caller.
            string path = InternalFlashDataRoot + filename;
            string strDT = DateTime.Now.ToString();
            if (!File.Exists(path))
            {
                // Create a file to write to.	
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.WriteLine(strDT + '\t' + line);
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.WriteLine(strDT + '\t' + line);
                }
            }
        }
        
        /// <summary>
        /// Failures are swallowed, so callers get no sign that the directory could not be created.
        /// </summary>
        internal static void CreateStorageDir(string dir)
        {
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
            }
            catch (Exception)
            {
            }
        }

        public static bool GetStorageInfo(string storagePath, out ulong totalBytes, out ulong availBytes)
        {
            ulong FreeBytesAvailable;
            ulong TotalNumberOfBytes;
            ulong TotalNumberOfFreeBytes;
            
            // availBytes takes the bytes available to the caller rather than the total free bytes.
            bool bStat = GetDiskFreeSpaceEx(storagePath, out FreeBytesAvailable, out TotalNumberOfBytes, out TotalNumberOfFreeBytes);
            if (bStat)
            {
                totalBytes = TotalNumberOfBytes;
                availBytes = FreeBytesAvailable;
            }
            else
            {
                totalBytes = 0;
                availBytes = 0;
            }

            return bStat;
        }

        /// <summary>
        /// Formats free space as a percentage with one decimal and free megabytes. Example: total
        /// 1,000,000,000 and free 250,000,000 give "25.0% (238.4MB)", since 250,000,000 / 1,048,576
        /// ≈ 238.4. Returns an empty string when the query fails.
        /// </summary>
        public static string GetStorageSpaceStr(string root)
        {
            double spacePercent = 0.0;
            ulong bytesAvail = 0;
            if (GetStorageSpace(root, ref spacePercent, ref bytesAvail))
            {
                // scale bytes to MB
                double bytesAvailInMB = (double)bytesAvail / (double)0x100000;
                return String.Format("{0:f1}% ({1:f1}MB)", spacePercent, bytesAvailInMB);
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Both ref values are reset to zero first, so a failed query leaves zeros rather than the
        /// caller's old values.
        /// </summary>
        static bool GetStorageSpace(string root, ref double space, ref ulong bytes)
        {
            // get space avail from hard disk, return space
            space = 0.0;
            bytes = 0;

            ulong bytesFree;
            ulong totalBtyes;
            if (GetStorageInfo(root, out totalBtyes, out bytesFree))
            {
                // Percentage of the capacity that is still free, e.g. 250 of 1000 bytes free gives
                // 25.
                space = ((double)bytesFree / (double)totalBtyes) * 100;
                bytes = bytesFree;

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// These helpers pass fixed ID_ keys as the title and text to GMessageBox and ignore the
        /// result, except for the two confirm dialogs.
        /// </summary>
        public static void ShowMbNoFiles()
        {
            GMessageBox.ShowDialog("ID_FILE_ERROR", "ID_NO_FILES_FOUND", GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
        }

        public static void ShowFileCopyError()
        {
            GMessageBox.ShowDialog("ID_FILE_ERROR", "ID_FILE_TRANSFER_ERROR", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
        }

        public static void ShowFileCopyComplete()
        {
            GMessageBox.ShowDialog("ID_FILE_COPY", "ID_FILE_TRANSFER_COMPLETE", GMessageBoxButtons.OK, GMessageBoxIcon.Information);
        }

        /// <summary>
        /// Deletes only on Yes; any other answer leaves the stored list untouched and shows nothing
        /// further.
        /// </summary>
        static void MbConfirmErase(string prompt)
        {
            if (GMessageBox.ShowDialog("ID_ERASE_FILES", prompt, GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {               
                DoFileErase(m_EraseFilenames);
            }
        }
        
        static void MbEraseComplete()
        {
            GMessageBox.ShowDialog("ID_ERASE_FILES", "ID_ERASE_COMPLETE", GMessageBoxButtons.OK, GMessageBoxIcon.Information);
        }

        public static void MbFileExists()
        {
            GMessageBox.ShowDialog("ID_ERROR", "ID_FILE_ALREADY_EXISTS", GMessageBoxButtons.OK, GMessageBoxIcon.Hand);
        }

        static void MbFileInvalidChars()
        {
            GMessageBox.ShowDialog("ID_ERROR", "ID_FILE_INVALID_CHARS", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
        }

        static void MbNoStorageSpace()
        {
            GMessageBox.ShowDialog("ID_ERROR", "ID_NOT_ENOUGH_STORAGE", GMessageBoxButtons.OK, GMessageBoxIcon.Stop);
        }

        internal static void EraseFiles(int num, List<string> FileList)
        {
            m_EraseFilenames = FileList.ToArray();
            // The prompt is the count followed by the translated ID_FILES text, e.g. "3 " +
            // translation. num comes from the caller and is not checked against FileList.Count.
            MbConfirmErase(num.ToString() + " " + DInstrument.Translate("ID_FILES"));
        }
        internal static void EraseDirectories(int num, List<string> FileList)
        {
            m_EraseFilenames = FileList.ToArray();
            // Uses the same ID_FILES prompt text as the file erase, but the confirm branch deletes
            // whole directory trees.
            MbConfirmDirErase(num.ToString() + " " + DInstrument.Translate("ID_FILES"));
        }

        static void MbConfirmDirErase(string prompt)
        {
            if (GMessageBox.ShowDialog("ID_ERASE_FILES", prompt, GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
            {
                DoDirectoryErase(m_EraseFilenames);
            }
        }

        /// <summary>
        /// Each directory is handled in its own try, so a failure partway through one tree stops
        /// only that tree and can leave part of it behind. The completion dialog is shown
        /// regardless of failures.
        /// </summary>
        static void DoDirectoryErase(string[] FileList)
        {
            foreach (string name in FileList)
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(name);
                    DeleteRecursiveFolder(dirInfo);
                }
                catch (Exception)
                {
                }
            }


            // The short pause and DoEvents let pending window messages, such as those of the
            // just-closed confirm dialog, be processed before the completion box opens.
            System.Threading.Thread.Sleep(100);
            Application.DoEvents();
            MbEraseComplete();
        }

        /// <summary>
        /// Depth-first: subfolders and files are removed before the folder itself, because
        /// DirectoryInfo.Delete without the recursive flag fails on a non-empty directory.
        /// </summary>
        static void DeleteRecursiveFolder(DirectoryInfo dirInfo)
        {
            // delete all child folders
            foreach (DirectoryInfo info in dirInfo.GetDirectories())
            {
                DeleteRecursiveFolder(info);
            }
            // delete all child files
            foreach (FileInfo info in dirInfo.GetFiles())
            {
                // Resetting attributes to Normal clears read-only, which would otherwise make
                // Delete throw.
                info.Attributes = FileAttributes.Normal;
                info.Delete();
            }
            // delete folder itself
            dirInfo.Delete();
        }

        static void DoFileErase(string[] FileList)
        {
            foreach (string name in FileList)
            {
                try
                {
                    // Paths that no longer exist are skipped silently, and a failed delete moves
                    // on to the next name.
                    if (File.Exists(name))
                    {
                        File.Delete(name);
                    }
                }
                catch (Exception)
                {
                }
            }
            System.Threading.Thread.Sleep(100);
            Application.DoEvents();
            MbEraseComplete();
        }

        /// <summary>
        /// Accepts only letters, digits and separator characters such as space. The first character
        /// must be a letter or digit, and there must be no trailing space. Examples: "Job 1"
        /// passes, "Job_1" fails on the underscore, " Job" fails on its first character and "Job1 "
        /// fails on its end. An empty string skips the loop and fails the second check. Every
        /// rejection shows the invalid-characters dialog.
        /// </summary>
        public static bool CheckValidFilename(string filename)
        {
            // valid names: no space as first or last in InputTxtBox, no special chars
            foreach (char c in filename)
            {
                if (!Char.IsLetterOrDigit(c) && !Char.IsSeparator(c))
                {
                    // show error message
                    MbFileInvalidChars();
                    return false;
                }
            }
            if (string.IsNullOrEmpty(filename) || !Char.IsLetterOrDigit(filename[0]) || filename.EndsWith(" "))
            {
                // show error message
                MbFileInvalidChars();
                return false;
            }

            return true;
        }

        internal static bool CheckAdequateStorageSpace(string root)
        {
            // Default minimum of 500000 bytes, compared against the bytes available to the caller.
            return AmcFileTools.CheckAdequateStorageSpace(root, 500000.0);
        }

        internal static bool CheckAdequateStorageSpace(string root, double reqSpace)
        {
            double spacePercent = 0.0;
            ulong bytesAvail = 0;
            // If the space query itself fails, this returns false without a dialog; only an actual
            // shortage shows MbNoStorageSpace.
            if (GetStorageSpace(root, ref spacePercent, ref bytesAvail))
            {
                if ((double)bytesAvail < reqSpace)
                {
                    AmcFileTools.MbNoStorageSpace();
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Creates the destination directory (no effect if it already exists) and overwrites any
        /// existing file. Any exception, including a missing source, turns into false.
        /// </summary>
        public static bool CopyFile(string srcFile, string destFile)
        {
            string strDestDir = Path.GetDirectoryName(destFile);
            try
            {
                DirectoryInfo diNew = Directory.CreateDirectory(strDestDir);
                File.Copy(srcFile, destFile, true);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Copies, without recursion, the files of srcDir matching each extension into destDir,
        /// overwriting existing ones. Unlike GetFiles, extensions are given without a dot, since
        /// "*." is prepended: "csv" becomes "*.csv". Any exception returns false, possibly after
        /// some files were already copied.
        /// </summary>
        public static bool CopyFiles(string srcDir, string destDir, string[] extArr)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(srcDir);
                List<FileInfo> fileList = new List<FileInfo>();

                FileInfo[] fileInfoArr = di.GetFiles();
                List<string> exts = new List<string>(extArr);
                foreach (string ext in extArr)
                {
                    fileList.AddRange(di.GetFiles("*." + ext));
                }
                foreach (FileInfo file in fileList)
                {
                    long fileSize = file.Length;
                }

                DirectoryInfo diNew = Directory.CreateDirectory(destDir);
                foreach (FileInfo file in fileList)
                {
                    file.CopyTo(destDir + @"\" + file.Name, true);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Copies a tree recursively and overwrites existing files. With bDelSource, each source
        /// file is deleted right after its copy, but folders are left in place. Copy exceptions
        /// reach the caller, while delete failures are swallowed.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder, bool bDelSource, bool bKeepCalFile)
        {
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }
            // Get the files in the folder and copy them to the new location.
            string[] files = Directory.GetFiles(sourceFolder);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                File.Copy(file, dest, true);
                if (bDelSource)
                {
                    bool bDelete = true;
                    try
                    {
                        // && binds tighter than ||, so AmcConfig.xml is always kept, while
                        // AmcData.cal is kept only when bKeepCalFile is set.
                        if (bKeepCalFile && file.EndsWith(@"\AmcData.cal") || file.EndsWith(@"\AmcConfig.xml"))
                        {
                            // keep config file and calibrtaion files
                            bDelete = false;
                        }
                        if (bDelete)
                            File.Delete(file);
                    }
                    catch
                    { }
                }
            }
            // Get folders in the folder and copy them to the new location.
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                string dest = Path.Combine(destFolder, name);
                CopyFolder(folder, dest, bDelSource, bKeepCalFile);
            }
        }

        /// <summary>
        /// |= does not short-circuit, so both roots are always probed; the result is true if either
        /// one passes.
        /// </summary>
        public static bool CheckExternalAreasPresent()
        {
            bool bPresent = false;
            bPresent |= IsDirMassStorageAndPresent(UsbStickRoot);
            bPresent |= IsDirMassStorageAndPresent(SdCardRoot);
            return bPresent ;
        }

        /// <summary>
        /// A root counts as present mass storage only if it exists, is a directory and has the
        /// Temporary attribute set; a plain folder without that attribute returns false.
        /// </summary>
        public static bool IsDirMassStorageAndPresent(string dirname)
        {
            DirectoryInfo dir = new DirectoryInfo(dirname);
            // test for existence and mass storage
            if (!dir.Exists)
                return false;
            if ((dir.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                return false;
            if ((dir.Attributes & FileAttributes.Temporary) != FileAttributes.Temporary)
                return false;
            return true;
        }

        /// <summary>
        /// Writes the same text to every external root that passes the presence and space checks,
        /// USB first, then SD. The result is true if at least one write succeeded. filePrefix is
        /// used as the whole file name, e.g. "\Hard Disk\External\" + filePrefix.
        /// </summary>
        public static bool WriteToExternal(StringBuilder strB, string filePrefix)
        {
            string dirnameForStorageSpace;
            bool bOK = false;
            dirnameForStorageSpace = AmcFileTools.UsbStickRoot;
            if (IsDirMassStorageAndPresent(dirnameForStorageSpace))
            {
                if (CheckAdequateStorageSpace(dirnameForStorageSpace))
                {
                    bOK |= WriteTextFile(strB, dirnameForStorageSpace + ExternalDirectory + filePrefix);
                }
            }
            dirnameForStorageSpace = AmcFileTools.SdCardRoot;
            if (IsDirMassStorageAndPresent(dirnameForStorageSpace))
            {
                if (CheckAdequateStorageSpace(dirnameForStorageSpace))
                {
                    bOK |= WriteTextFile(strB, dirnameForStorageSpace + ExternalDirectory + filePrefix);
                }
            }
            return bOK;
        }

        /// <summary>
        /// Creates the parent directory if needed. CreateText replaces an existing file rather than
        /// appending. Any exception returns false.
        /// </summary>
        private static bool WriteTextFile(StringBuilder strB, string fileName)
        {
            string strDestDir = Path.GetDirectoryName(fileName);
            try
            {
                if (!Directory.Exists(strDestDir))
                {
                    Directory.CreateDirectory(strDestDir);
                }
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.Write(strB);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies files without overwriting, because CopyTo with false throws when the destination
        /// file exists, and that exception reaches the caller. Subdirectories are copied only when
        /// copySubDirs is set. Returns true once this level and its children are done.
        /// </summary>
        public static bool DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {

            // Get the subdirectories for the specified directory.
            bool bStat = false;
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (dir.Exists)
            {
                // If the destination directory doesn't exist, create it.
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                }

                // Get the files in the directory and copy them to the new location.
                FileInfo[] files = dir.GetFiles();
                foreach (FileInfo file in files)
                {
                    string temppath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(temppath, false);
                }

                // If copying subdirectories, copy them and their contents to new location.
                if (copySubDirs)
                {
                    foreach (DirectoryInfo subdir in dirs)
                    {
                        string temppath = Path.Combine(destDirName, subdir.Name);
                        // The flag is passed down, so a recursive copy stays recursive at every
                        // level.
                        DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                    }
                }
                bStat = true;
            }
            return bStat;
        }
    }
}
