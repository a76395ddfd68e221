/*
 * Cleaning routines for browser caches, browser history files and registry most-recently-used
 * lists, plus the cleaner tab's button and setting handlers. Each cleaner takes three things: the
 * row index of its entry in the lCleaner list view, a running byte total passed by ref, and an
 * analyze flag. With the flag set, file cleaners only sum the sizes of matching files and registry
 * cleaners change nothing. File cleaners find profiles from the parent of HOMEPATH, and some also
 * from the first two segments of the local application data path. They append that path's last two
 * segments to each profile. Every cleaner ends by logging and writing a bracketed result,
 * formatted by GetFlexFilesize, into its row's second column.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Security.Principal;

namespace WindowsDynamicRegistryTweaker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sums and, unless analyzing, deletes every file whose full path contains Thumbnails under
        /// each profile's Chrome Default folder, in two passes over two profile roots. The local
        /// bytes total drives the log and the list row. cleanedBytes gets the same sizes in analyze
        /// mode, but in clean mode only those of files that were actually deleted.
        /// </summary>
        private void ClearThumbnailsChrome(int index, ref long cleanedBytes, bool analyze)
        {
            // bytes is this cleaner's own total and starts at zero on each call; cleanedBytes
            // belongs to the caller and keeps growing across every cleaner it passes it to.
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            // Stripping the last segment, the profile folder, from HOMEPATH leaves the parent
            // folder that holds all profiles. For example, "C:" plus "\Users\bob" minus "\bob"
            // gives "C:\Users".
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            // Every folder under the parent is taken as a candidate profile; folders lacking the
            // browser path fail the Directory.Exists check below and are passed over without a log
            // entry.
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The last two segments of the current user's local data path are reused for every
            // profile. For example, C:\Users\A\AppData\Local gives AppData and Local, so profile
            // C:\Users\B maps to C:\Users\B\AppData\Local.
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            for (int k = 0; k < profileFolders.Length; k++)
            {
                // With those segments, profile C:\Users\B yields
                // C:\Users\B\AppData\Local\Google\Chrome\User Data\Default.
                string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Google\Chrome\User Data\Default";

                if (Directory.Exists(strLocal))
                {
                    try
                    {
                        // The recursive listing sits inside the outer try, so one unreadable
                        // subfolder makes GetFiles throw and the whole profile is logged and
                        // skipped, not only that subfolder.
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            // The test is a case-sensitive substring match on the whole path, so
                            // it catches files inside a folder named Thumbnails as well as files
                            // whose own names contain the word.
                            if (AllFiles[i].Contains("Thumbnails"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                // bytes grows before deletion is tried, so the logged and
                                // displayed size covers every matching file found, including any
                                // whose deletion then fails.
                                bytes = bytes + fi.Length;
                                // The length is read while the file still exists, so the amount
                                // added to cleanedBytes is its size before deletion.
                                long len = fi.Length;
                                // In analyze mode the file is left alone and its size goes into
                                // cleanedBytes as if it had been removed, giving a preview of what
                                // a clean would free.
                                if (!analyze)
                                {
                                    try
                                    {
                                        // cleanedBytes is only raised after Delete returns; a
                                        // failure is logged and the loop moves on to the next
                                        // file.
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The second root is rebuilt from the first two segments of the local data path. For
            // C:\Users\A\AppData\Local, splitting on backslash gives C: and Users, so profilesRoot
            // is C:\Users.
            string profilesRoot = localData.Split(@"\".ToCharArray())[0] + @"\" + localData.Split(@"\".ToCharArray())[1];
            // Only direct children are listed. When this root is the same folder as the first,
            // every entry equals a path already visited and the loop below does nothing.
            string[] localDataProfileFolders = System.IO.Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            // Recomputed from the same local data path, so it holds the same segments as in the
            // first pass.
            SplittedPath = localData.Split(@"\".ToCharArray());
            foreach (string profileFolder in localDataProfileFolders)
            {
                string strLocal = profileFolder + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Google\Chrome\User Data\Default";

                // A profile already visited from the first root is skipped, so no file is counted
                // twice.
                if (Directory.Exists(strLocal) && !Array.Exists(profileFolders, visited => visited.Equals(profileFolder, StringComparison.OrdinalIgnoreCase)))
                {
                    // A listing error here skips this profile and is logged, just as in the first
                    // pass.
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            if (AllFiles[i].Contains("Thumbnails"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            // The message reports bytes, the size found by this call alone, not the shared
            // cleanedBytes total.
            if (!analyze)
                Log("Cleaned Chrome Thumbnails: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Chrome Thumbnails: [" + GetFlexFilesize(bytes) + "]");

            // A row holding only its label gets a new second column; later runs overwrite that
            // column, and clean mode prefixes it with a dash. For example, an analyze run writes
            // [1.5 KB], and a following clean that finds the same files writes - [1.5 KB].
            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// Sums and, unless analyzing, deletes every file under each profile's Apple
        /// Computer\Safari folder with no name filter. Unlike the two-pass cleaners, it walks only
        /// the profile root derived from HOMEPATH.
        /// </summary>
        private void ClearTempInternetFilesSafari(int index, ref long cleanedBytes, bool analyze)
        {
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            for (int k = 0; k < profileFolders.Length; k++)
            {
                // The whole Safari tree is the target, so the path stops at the Safari folder and
                // no Contains test follows.
                string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Apple Computer\Safari";

                if (Directory.Exists(strLocal))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            // Every listed file counts here, since there is no path filter.
                            FileInfo fi = new FileInfo(AllFiles[i]);
                            bytes = bytes + fi.Length;
                            long len = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(AllFiles[i]);
                                    cleanedBytes = cleanedBytes + len;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                                cleanedBytes = cleanedBytes + len;
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            // The logged size counts every file listed, whether or not its deletion succeeded.
            if (!analyze)
                Log("Cleaned Safari Temporary Internet Files: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Safari Temporary Internet Files: [" + GetFlexFilesize(bytes) + "]");

            // The row is updated by the same rule as in the other file cleaners: add the column on
            // the first run, overwrite it afterwards.
            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// Sums and, unless analyzing, deletes all files under six fixed Opera subfolders in each
        /// profile's local data folder, walking only the HOMEPATH-derived profile root.
        /// </summary>
        private void ClearTempInternetFilesOpera(int index, ref long cleanedBytes, bool analyze)
        {
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            // Each entry starts with a backslash, so it is appended without another separator.
            // Each folder is checked on its own, so a profile missing some of them still has the
            // others cleaned.
            string[] foldernames = new string[] { @"\Opera\Opera\cache", @"\Opera\Opera\icons", @"\Opera\Opera\opcache", @"\Opera\Opera\temporary_downloads", @"\Opera\Opera\thumbnails", @"\Opera\Opera\vps" };

            for (int k = 0; k < profileFolders.Length; k++)
            {
                foreach (string foldername in foldernames)
                {
                    // For profile C:\Users\B with local data segments AppData and Local, the first
                    // entry gives C:\Users\B\AppData\Local\Opera\Opera\cache.
                    string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + foldername;

                    if (Directory.Exists(strLocal))
                    {
                        try
                        {
                            // The try sits inside the loop over folder names, so a failure while
                            // listing one subfolder skips only that subfolder.
                            string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                            for (int i = 0; i < AllFiles.Length; i++)
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                        catch (Exception ex) { Log("Error: " + ex.Message); }
                    }
                }
            }

            // Reports the total across all six folders and all profiles.
            if (!analyze)
                Log("Cleaned Opera Temporary Internet Files: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Opera Temporary Internet Files: [" + GetFlexFilesize(bytes) + "]");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// When not analyzing, deletes five ComDlg32 subkey trees under the current user's Explorer
        /// settings; analyze mode changes nothing. No size is measured, so cleanedBytes is left
        /// untouched and the row shows N/A.
        /// </summary>
        private void ClearOpenSaveFileDialogHistory(int index, ref long cleanedBytes, bool analyze)
        {
            if (!analyze)
            {
                try
                {
                    // Each key gets its own try, so a key that does not exist, for which
                    // DeleteSubKeyTree throws, is logged without stopping the remaining deletions.
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSavePidlMRU");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\LastVisitedPidlMRU");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\LastVisitedPidlMRULegacy");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\CIDSizeMRU");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\FirstFolder");
                }
                catch (Exception ex) { Log(ex.Message); }
            }

            // The success message is written even when some deletions failed and were only logged.
            if (!analyze) Log("Cleaned Open/Save File Dialog History");

            // N/A stands in place of a size in both modes, with the same add-or-overwrite rule as
            // the file cleaners.
            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[N/A]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[N/A]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [N/A]";
        }

        /// <summary>
        /// When not analyzing, removes the LastKey value from the current user's Regedit applet
        /// key.
        /// </summary>
        private void ClearRegEditHistory(int index, ref long cleanedBytes, bool analyze)
        {
            if (!analyze)
            {
                try
                {
                    // The key is opened writable so the value can be deleted. If the key is
                    // missing, OpenSubKey returns null and the call on it throws; if the value is
                    // missing, DeleteValue throws. Either way the catch only logs it.
                    using (RegistryKey regedit = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit", true)) regedit.DeleteValue("LastKey");
                }
                catch (Exception ex) { Log(ex.Message); }
            }

            // Logged in clean mode even if the catch above ran.
            if (!analyze) Log("Cleaned Registry Editor History");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[N/A]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[N/A]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [N/A]";
        }

        /// <summary>
        /// When not analyzing, deletes the current user's Media Player RecentFileList key tree; a
        /// missing key is caught and logged.
        /// </summary>
        private void ClearMediaPlayerHistory(int index, ref long cleanedBytes, bool analyze)
        {
            if (!analyze)
            {
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\MediaPlayer\Player\RecentFileList");
                }
                catch (Exception ex) { Log(ex.Message); }
            }

            if (!analyze) Log("Cleaned Windows Media Player History");

            // Only N/A is shown, since registry cleaners measure no size.
            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[N/A]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[N/A]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [N/A]";
        }

        /// <summary>
        /// When not analyzing, deletes the current user's Explorer Wallpaper MRU key tree,
        /// following the same pattern as the other registry cleaners.
        /// </summary>
        private void ClearWallpaperHistory(int index, ref long cleanedBytes, bool analyze)
        {
            if (!analyze)
            {
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Wallpaper\MRU");
                }
                catch (Exception ex) { Log(ex.Message); }
            }

            if (!analyze) Log("Cleaned Wallpaper History");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[N/A]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[N/A]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [N/A]";
        }

        /// <summary>
        /// When not analyzing, deletes the Storage1 and Storage2 IntelliForms key trees for the
        /// current user. Each is in its own try, so one missing key does not block the other.
        /// </summary>
        private void ClearIEAutoComplete(int index, ref long cleanedBytes, bool analyze)
        {
            if (!analyze)
            {
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Internet Explorer\IntelliForms\Storage1");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Internet Explorer\IntelliForms\Storage2");
                }
                catch (Exception ex) { Log(ex.Message); }
            }

            if (!analyze) Log("Cleaned Internet Explorer Auto Complete");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[N/A]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[N/A]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [N/A]";
        }

        /// <summary>
        /// Sums and, unless analyzing, deletes every file under each profile's Chromium
        /// Default\Cache folder, with no name filter and only the HOMEPATH-derived profile root.
        /// </summary>
        private void ClearTempInternetFilesChromium(int index, ref long cleanedBytes, bool analyze)
        {
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            for (int k = 0; k < profileFolders.Length; k++)
            {
                // Only the Cache folder is walked, so history and cookie files elsewhere in
                // Default are left to the other Chromium cleaners.
                string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default\Cache";

                if (Directory.Exists(strLocal))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            FileInfo fi = new FileInfo(AllFiles[i]);
                            bytes = bytes + fi.Length;
                            long len = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(AllFiles[i]);
                                    cleanedBytes = cleanedBytes + len;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                                cleanedBytes = cleanedBytes + len;
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            // Reports the size found across all profiles under the first root.
            if (!analyze)
                Log("Cleaned Chromium Temporary Internet Files: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Chromium Temporary Internet Files: [" + GetFlexFilesize(bytes) + "]");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// Sums and, unless analyzing, deletes Chromium profile files whose paths contain History,
        /// Thumbnails or Visited Links. It first walks the HOMEPATH-derived profiles, then the
        /// profiles under the local-data-derived root.
        /// </summary>
        private void ClearHistoryChromium(int index, ref long cleanedBytes, bool analyze)
        {
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            for (int k = 0; k < profileFolders.Length; k++)
            {
                string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default";

                if (Directory.Exists(strLocal))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            // A path matches if it contains any one of the three substrings, so
                            // longer names that merely include History also qualify.
                            if (AllFiles[i].Contains("History") || AllFiles[i].Contains("Thumbnails") || AllFiles[i].Contains("Visited Links"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            // Second pass over the profile folders found from the local application data path.
            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // As in the Chrome thumbnail cleaner, C:\Users\A\AppData\Local yields the root
            // C:\Users.
            string profilesRoot = localData.Split(@"\".ToCharArray())[0] + @"\" + localData.Split(@"\".ToCharArray())[1];
            string[] localDataProfileFolders = System.IO.Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            SplittedPath = localData.Split(@"\".ToCharArray());
            foreach (string profileFolder in localDataProfileFolders)
            {
                string strLocal = profileFolder + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default";

                // A profile already visited from the first root is skipped, so no file is counted
                // twice.
                if (Directory.Exists(strLocal) && !Array.Exists(profileFolders, visited => visited.Equals(profileFolder, StringComparison.OrdinalIgnoreCase)))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            // Unlike the first pass, only paths containing History match here, so
                            // Thumbnails and Visited Links files in profiles reached only from
                            // this root are not touched.
                            if (AllFiles[i].Contains("History"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            // bytes combines both passes.
            if (!analyze)
                Log("Cleaned Chromium History: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Chromium History: [" + GetFlexFilesize(bytes) + "]");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// Sums and, unless analyzing, deletes Chromium profile files whose paths contain Cookies.
        /// It walks both profile roots, with the same duplicate check as the other two-pass
        /// cleaners.
        /// </summary>
        private void ClearCookiesChromium(int index, ref long cleanedBytes, bool analyze)
        {
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            for (int k = 0; k < profileFolders.Length; k++)
            {
                string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default";

                if (Directory.Exists(strLocal))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            // Substring match on the full path, so longer names that include
                            // Cookies match as well.
                            if (AllFiles[i].Contains("Cookies"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Same root derivation as the first pass's counterpart: the drive segment plus the
            // next folder.
            string profilesRoot = localData.Split(@"\".ToCharArray())[0] + @"\" + localData.Split(@"\".ToCharArray())[1];
            string[] localDataProfileFolders = System.IO.Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            SplittedPath = localData.Split(@"\".ToCharArray());
            foreach (string profileFolder in localDataProfileFolders)
            {
                string strLocal = profileFolder + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default";

                // A profile already visited from the first root is skipped, so no file is counted
                // twice.
                if (Directory.Exists(strLocal) && !Array.Exists(profileFolders, visited => visited.Equals(profileFolder, StringComparison.OrdinalIgnoreCase)))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            if (AllFiles[i].Contains("Cookies"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            // Reports bytes found in both passes together.
            if (!analyze)
                Log("Cleaned Chromium Cookies: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Chromium Cookies: [" + GetFlexFilesize(bytes) + "]");

            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// The Chromium counterpart of ClearThumbnailsChrome: the same two passes and the same
        /// Thumbnails filter, under Chromium\User Data\Default instead of the Chrome folder.
        /// </summary>
        private void ClearThumbnailsChromium(int index, ref long cleanedBytes, bool analyze)
        {
            long bytes = 0;

            string HomeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");   // e.g. c:
            string HomeFolder = HomeDrive + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] profileFolders = System.IO.Directory.GetDirectories(HomeFolder);
            string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] SplittedPath = LocalApplicationData.Split(@"\".ToCharArray());

            for (int k = 0; k < profileFolders.Length; k++)
            {
                string strLocal = profileFolders[k] + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default";

                if (Directory.Exists(strLocal))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            if (AllFiles[i].Contains("Thumbnails"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string profilesRoot = localData.Split(@"\".ToCharArray())[0] + @"\" + localData.Split(@"\".ToCharArray())[1];
            string[] localDataProfileFolders = System.IO.Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            SplittedPath = localData.Split(@"\".ToCharArray());
            foreach (string profileFolder in localDataProfileFolders)
            {
                // Profiles reached from both roots are skipped by the check below, so each file is
                // counted once.
                string strLocal = profileFolder + @"\" + SplittedPath[SplittedPath.Length - 2] + @"\" + SplittedPath[SplittedPath.Length - 1] + @"\" + @"Chromium\User Data\Default";

                // A profile already visited from the first root is skipped, so no file is counted
                // twice.
                if (Directory.Exists(strLocal) && !Array.Exists(profileFolders, visited => visited.Equals(profileFolder, StringComparison.OrdinalIgnoreCase)))
                {
                    try
                    {
                        string[] AllFiles = Directory.GetFiles(strLocal, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < AllFiles.Length; i++)
                        {
                            if (AllFiles[i].Contains("Thumbnails"))
                            {
                                FileInfo fi = new FileInfo(AllFiles[i]);
                                bytes = bytes + fi.Length;
                                long len = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(AllFiles[i]);
                                        cleanedBytes = cleanedBytes + len;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                    cleanedBytes = cleanedBytes + len;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }

            if (!analyze)
                Log("Cleaned Chromium Thumbnails: [" + GetFlexFilesize(bytes) + "]");
            else
                Log("Analyzed Chromium Thumbnails: [" + GetFlexFilesize(bytes) + "]");

            // Shared row rule: the first run adds the column, and later runs replace its text.
            if (lCleaner.Items[index].SubItems.Count == 1)
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(bytes) + "]");
            else if (analyze)
                lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(bytes) + "]";
            else
                lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(bytes) + "]";
        }

        /// <summary>
        /// Formats a byte count in B, KB, MB or GB by dividing by the matching power of 1024 and
        /// rounding to two decimals. For example, 1536 gives 1.5 KB, and 5000000 / 1048576 = 4.768
        /// is shown as 4.77 MB.
        /// </summary>
        private string GetFlexFilesize(long fileLength)
        {
            string FlexFileSize = "";
            // Values under 1024, including zero and any negative value, are printed as whole
            // bytes, such as 0 B.
            if (fileLength < 1024)
            {
                FlexFileSize = fileLength.ToString() + " B";
            }
            else if ((1024 <= fileLength) && (fileLength < Math.Pow(1024, 2)))
            {
                // Math.Pow returns double, so this is floating-point division, not integer
                // division; 1536 becomes 1.5, not 1.
                double FileKBytes = Math.Round((fileLength / Math.Pow(1024, 1)), 2);
                // ToString uses the current culture, so the decimal separator may be a comma.
                FlexFileSize = FileKBytes.ToString() + " KB";
            }
            else if ((Math.Pow(1024, 2) <= fileLength) && (fileLength < Math.Pow(1024, 3)))
            {
                double FileMBytes = Math.Round((fileLength / Math.Pow(1024, 2)), 2);
                FlexFileSize = FileMBytes.ToString() + " MB";
            }
            else if ((Math.Pow(1024, 3) <= fileLength) && (fileLength < Math.Pow(1024, 4)))
            {
                // A value of 1024^4 or more matches no branch, and the method returns the empty
                // string it started with.
                FlexFileSize = Math.Round((fileLength / Math.Pow(1024, 3)), 2).ToString() + " GB";
            }

            return FlexFileSize;
        }

        /// <summary>
        /// Starts Cleaner on a separate thread, which hands the run to the form's thread (see
        /// Cleaner). The mode flag is set before the thread starts so that Cleaner reads it.
        /// </summary>
        private void btnAnalyze_Click(object sender, EventArgs e)
        {
            // Clears the previous result label before a new analysis; the Clean button leaves it
            // as it is.
            lCleanedSpace.Text = "";
            analyze = true;

            // A new thread is created for each click and stored in thr, replacing the reference to
            // any earlier one.
            thr = new Thread(new ThreadStart(Cleaner));
            thr.Start();
        }

        /// <summary>
        /// Works like the Analyze button but clears the flag first, so Cleaner deletes files
        /// instead of only measuring them.
        /// </summary>
        private void btnClean_Click(object sender, EventArgs e)
        {
            analyze = false;
            
            thr = new Thread(new ThreadStart(Cleaner));
            thr.Start();
        }

        /// <summary>
        /// Checks every row in the cleaner list; no row is ever unchecked here.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lCleaner.Items.Count; i++)
                lCleaner.Items[i].Checked = true;
        }

        /// <summary>
        /// Application.Exit closes all forms and ends the message loop started in Main.
        /// </summary>
        private void btnExit2_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Stores the checkbox state as 1 or 0 in AutoUpdateCheck and saves the settings. Checking
        /// logs only when the value was not already 1, while unchecking always logs; SaveSettings
        /// runs after every change either way.
        /// </summary>
        private void cAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (cAutoUpdate.Checked)
            { if (AutoUpdateCheck != 1) { AutoUpdateCheck = 1; Log("Setting: AutoUpdateCheck changed to 1"); } }
            else { AutoUpdateCheck = 0; Log("Setting: AutoUpdateCheck changed to 0"); }

            SaveSettings();
        }

        /// <summary>
        /// Same pattern for RestorePointCreation: 1 when checked, 0 when not, followed by a save
        /// each time.
        /// </summary>
        private void cRestorePoint_CheckedChanged(object sender, EventArgs e)
        {
            if (cRestorePoint.Checked)
            { if (RestorePointCreation != 1) { RestorePointCreation = 1; Log("Setting: RestorePointCreation changed to 1"); } }
            else { RestorePointCreation = 0; Log("Setting: RestorePointCreation changed to 0"); }

            SaveSettings();
        }
    }
}
