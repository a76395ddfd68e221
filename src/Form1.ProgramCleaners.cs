/*
 * Finds leftover files in fixed folders under every user profile, on every logical drive or under
 * the program files folder, and either totals their sizes or deletes them. Every method takes the
 * same three arguments: a row index into the lCleaner list view, a running byte total passed by
 * reference so the caller can add up several cleaners, and an analyze flag that selects measuring
 * instead of deleting. Each method keeps a local size sum, logs it through Log and
 * GetFlexFilesize, and writes it into the size column of its list row. One method also removes
 * several Explorer registry subtrees when not analyzing, and those removals add nothing to any
 * size.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Linq;
using System.Windows.Forms;

namespace WindowsDynamicRegistryTweaker
{
    public partial class Form1 : Form
    {
        #region Cleaner Functions
        /// <summary>
        /// Scans the Recent folder of every profile, the current History folder and a History-named
        /// folder in each profile, then, when not analyzing, deletes Explorer usage registry keys.
        /// Each file's length goes into fileSizes as soon as it is found, so the logged and
        /// displayed figure is everything found, while cleanedBytes only grows for files that are
        /// deleted or, in analyze mode, counted.
        /// </summary>
        private void ClearRecentHistory(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Keeps the first two segments of the roaming folder path, so
            // "C:\Users\<user>\AppData\Roaming" gives "C:\Users", the folder that holds every
            // profile.
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            // This call is outside any try, so an access error on the profiles root leaves the
            // method at once, with no log line and no list view update.
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // userPath still holds the current user's path segments, so its last two are
                // "AppData" and "Roaming", and each sibling profile is probed at
                // "<profile>\AppData\Roaming\Microsoft\Windows\Recent".
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\Microsoft\\Windows\\Recent";
                if (Directory.Exists(foundPath))
                {
                    // One try covers listing and measuring a whole folder, so an exception from
                    // GetFiles or from reading a length skips the files of that folder not yet
                    // reached, but the other profiles are still scanned.
                    try
                    {
                        // AllDirectories takes files from every subfolder, but only files are
                        // deleted further down, so the folder tree itself is left in place.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            // The length is added to fileSizes before any delete is tried, so a
                            // locked file still shows in the reported total even though it stays
                            // on disk.
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            // Clean mode: with two files of 1000 and 500 bytes where the 500-byte
                            // one is locked, fileSizes ends at 1500, cleanedBytes grows by 1000
                            // and one error is logged.
                            if (!analyze)
                            {
                                try
                                {
                                    // The inner try isolates each delete, so one failure is logged
                                    // and the loop goes on to the next file.
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                // Analyze mode counts every file as if it were removed, so the
                                // caller's total is the space a clean would free if all deletes
                                // succeeded.
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // Legacy internet explorer history (XP)
            string historyPath = Environment.GetFolderPath(Environment.SpecialFolder.History);
            // The History special folder is a single path for the current user and is emptied by
            // the same measure-or-delete loop as the Recent folders.
            if (Directory.Exists(historyPath))
            {
                try
                {
                    // Files found here add to the same fileSizes total as the Recent folders, so
                    // the method reports one combined figure.
                    string[] files = Directory.GetFiles(historyPath, "*", SearchOption.AllDirectories);
                    for (int i = 0; i < files.Length; i++)
                    {
                        FileInfo fi = new FileInfo(files[i]);
                        fileSizes += fi.Length;
                        long bytes = fi.Length;
                        if (!analyze)
                        {
                            try
                            {
                                File.Delete(files[i]);
                                cleanedBytes += bytes;
                            }
                            catch (Exception ex)
                            {
                                Log("Error: " + ex.Message);
                            }
                        }
                        else
                        {
                            cleanedBytes += bytes;
                        }
                    }
                }
                catch (Exception ex) { Log("Error: " + ex.Message); }
            }
            // With HOMEDRIVE "C:" and HOMEPATH "\Users\<profile folder>", removing the last
            // segment leaves "C:\Users", whatever the profile folder is named. If HOMEPATH is
            // unset, Remove is called on null and throws, so the method exits before the registry
            // step and the list view update.
            string profilesFolder = Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            // Like the profiles root above, this listing is not guarded, so a failure here ends
            // the method before the per-profile pass, the registry step and the list view update.
            string[] homePaths = Directory.GetDirectories(profilesFolder);
            string[] historyPathParts = historyPath.Split("\\".ToCharArray());
            // historyFolderName is the last segment of the History path. appDataFolderName is the
            // segment above the last one in LocalApplicationData, which is "AppData" for
            // "C:\Users\<user>\AppData\Local". Each profile is therefore probed at
            // "<profile>\AppData\<historyFolderName>".
            string historyFolderName = historyPathParts[historyPathParts.Length - 1];
            string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            userPath = localApplicationData.Split("\\".ToCharArray());
            string appDataFolderName = userPath[userPath.Length - 2];
            // Every profile directory is tried, whether or not it belongs to a real account, and
            // paths that do not exist are skipped by the Exists check.
            for (int r = 0; r < homePaths.Length; r++)
            {
                string foundPath = homePaths[r] + "\\" + appDataFolderName + "\\" + historyFolderName;
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // A profile that yields no files adds nothing; an exception while listing
                        // one profile is logged and the loop moves to the next profile.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // The registry keys are removed only in clean mode, after all files have been handled,
            // and their contents are not measured, so analyze mode reports file sizes alone.
            if (!analyze)
            {
                try
                {
                    // DeleteSubKeyTree throws when the key does not exist, so a user whose key is
                    // already gone just gets a logged message; each key has its own try so one
                    // missing key does not stop the others.
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\UserAssist");
                }
                catch (Exception ex) { Log(ex.Message); }
                // The loop over HKEY_USERS sits in one try, so an exception on any hive, such as a
                // denied open or delete, ends the loop and leaves the remaining hives untouched.
                try
                {
                    string[] userHives = Registry.Users.GetSubKeyNames();
                    foreach (string key in userHives)
                    {
                        // OpenSubKey with no write flag opens read-only and returns null when the
                        // path is missing, which is common for hives without a Software branch.
                        RegistryKey explorerKey = Registry.Users.OpenSubKey(key + "\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer");
                        if (explorerKey == null)
                        {
                            continue;
                        }
                        string[] explorerSubKeys = explorerKey.GetSubKeyNames();
                        // The handle is closed before the tree under it is deleted, and only the
                        // list of subkey names is kept for the check below.
                        explorerKey.Close();
                        // Checking the name first avoids the exception DeleteSubKeyTree throws for
                        // a missing key, so hives without this subkey are passed over quietly.
                        if (explorerSubKeys.Contains("UserAssist"))
                        {
                            Registry.Users.DeleteSubKeyTree(key + "\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\UserAssist");
                        }
                    }
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    // The remaining keys are removed only from the current user's hive, not from
                    // every hive under HKEY_USERS.
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\RecentDocs");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\RunMRU");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\Shell\\MuiCache");
                }
                catch (Exception ex) { Log(ex.Message); }
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\TypedPaths");
                }
                catch (Exception ex) { Log(ex.Message); }
            }
            // The log shows fileSizes, the size of everything found, in both modes, not the
            // cleanedBytes share that was actually deleted.
            if (!analyze) { Log("Cleaned Recent History: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed Recent History: [" + GetFlexFilesize(fileSizes) + "]"); }
            // A row that holds only its label gets a new size column; a row already showing a size
            // from an earlier call has that column overwritten.
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                // The first call writes the bracketed size with no prefix, even in clean mode,
                // because the prefix is set only in the overwrite branch below.
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                // On a later call the column is replaced: analyze writes "[size]" and clean writes
                // " - [size]", so after an analyze and then a clean the row shows the dash form.
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Applies the per-profile roaming folder scan from ClearRecentHistory to one crash report
        /// folder per profile, with no registry step.
        /// </summary>
        private void ClearFFCrashReports(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // For a roaming path "C:\Users\<user>\AppData\Roaming" this gives "C:\Users"; the
            // unguarded listing below ends the method on an access error.
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // Each profile is probed at "<profile>\AppData\Roaming" plus the fixed suffix;
                // profiles without it are skipped by the Exists check.
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\Mozilla\\Firefox\\Crash Reports";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // Files are removed at any depth, but their subfolders remain, so a repeat
                        // scan after a clean can report zero while empty folders are still there.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // cleanedBytes grows only after the delete returns, so files
                                    // that fail add to fileSizes but not to the caller's total.
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // The logged figure is the found total, computed the same way in both modes.
            if (!analyze) { Log("Cleaned Firefox Crash Reports: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed Firefox Crash Reports: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                // Same list view rule as in ClearRecentHistory: add the size column on first use,
                // then overwrite it with or without the dash prefix.
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else 
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Measures or deletes a fixed temporary folder inside each profile's roaming data, using
        /// the same profile walk and per-file delete loop as the other roaming cleaners.
        /// </summary>
        private void ClearOpenOfficeTemporaryFiles(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // The suffix holds a fixed numbered subfolder, so only that exact folder name is
                // found; any other folder beside it is not scanned.
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\OpenOffice.org\\3\\user\\temp";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // A failure listing this folder or reading one file's length skips the
                        // rest of that profile's files, and the error is logged.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            if (!analyze) { Log("Cleaned OpenOffice Temporary Files: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed OpenOffice Temporary Files: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                // fileSizes can be zero when no profile has the folder, and the row is still
                // updated with that zero size.
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Clears every file in one program folder inside each profile's roaming data except files
        /// named Options.ini, which are neither counted nor deleted.
        /// </summary>
        private void ClearTeraCopyHistory(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // The whole program folder is scanned, not a history subfolder, so every file
                // under it apart from the excluded name is taken.
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\TeraCopy";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            // fi.Name is the bare file name, so an Options.ini in any subfolder is
                            // also kept; the != test is ordinal and case-sensitive, so a
                            // differently cased name such as options.ini is still deleted.
                            if (fi.Name != "Options.ini")
                            {
                                fileSizes += fi.Length;
                                long bytes = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        // Only files that pass the name test reach here, so the
                                        // excluded file never affects fileSizes or cleanedBytes.
                                        File.Delete(files[i]);
                                        cleanedBytes += bytes;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                {
                                    cleanedBytes += bytes;
                                }

                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // The totals logged and shown cover only the files that were not excluded.
            if (!analyze) { Log("Cleaned TeraCopy History: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed TeraCopyHistory: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Cleans one folder under the program files directory instead of walking user profiles, so
        /// it runs once per call regardless of how many accounts exist.
        /// </summary>
        private void ClearAdobeUpdateCache(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            // For a 32-bit process on 64-bit Windows this special folder resolves to the x86
            // program files folder, so the 64-bit folder is not searched.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string foundPath = path + "\\Adobe\\AdobePatchFiles";
            // A missing folder skips straight to logging, leaving fileSizes at zero for the list
            // row.
            if (Directory.Exists(foundPath))
            {
                try
                {
                    string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                    for (int i = 0; i < files.Length; i++)
                    {
                        FileInfo fi = new FileInfo(files[i]);
                        fileSizes += fi.Length;
                        long bytes = fi.Length;
                        if (!analyze)
                        {
                            try
                            {
                                // Files under program files often need elevated rights to delete,
                                // and each refused delete is logged and left out of cleanedBytes.
                                File.Delete(files[i]);
                                cleanedBytes += bytes;
                            }
                            catch (Exception ex)
                            {
                                Log("Error: " + ex.Message);
                            }
                        }
                        else
                        {
                            cleanedBytes += bytes;
                        }
                    }
                }
                catch (Exception ex) { Log("Error: " + ex.Message); }
            }
            if (!analyze) { Log("Cleaned Adobe Update Cache: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed Adobe Update Cache: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Works like the roaming cleaners but starts from the local application data folder,
        /// probing a reports folder in each profile.
        /// </summary>
        private void ClearOODefragReports(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // For "C:\Users\<user>\AppData\Local" this gives "C:\Users", and the last two segments
            // below become "AppData" and "Local".
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // The probed path is "<profile>\AppData\Local" plus the fixed reports suffix.
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\O&O\\O&O Defrag\\reports";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // Reports in nested folders are included because of AllDirectories.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            if (!analyze) { Log("Cleaned OODefrag Reports: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed OODefrag Reports: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Walks each profile's local data to a folder of browser profile directories and clears
        /// the Cache subfolder of every one of them, leaving the rest of each browser profile
        /// untouched.
        /// </summary>
        private void ClearFFUserCache(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // The suffix leads to the folder whose subdirectories are the individual browser
                // profiles, one level above the caches.
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\Mozilla\\Firefox\\Profiles";
                if (Directory.Exists(foundPath))
                {
                    // This try wraps the whole loop over browser profiles, so an exception in one
                    // profile's cache ends the loop and the later profiles of that user are not
                    // scanned.
                    try
                    {
                        string[] profiles = Directory.GetDirectories(foundPath);
                        foreach (string profile in profiles)
                        {
                            // Browser profiles without a Cache folder are passed over without
                            // touching fileSizes.
                            if (!Directory.Exists(profile + "\\Cache"))
                            {
                                continue;
                            }
                            // Each cache is listed at every depth, and its sizes add to the same
                            // fileSizes shared by all profiles and users.
                            string[] files = Directory.GetFiles(profile + "\\Cache", "*", SearchOption.AllDirectories);
                            for (int i = 0; i < files.Length; i++)
                            {
                                FileInfo fi = new FileInfo(files[i]);
                                fileSizes += fi.Length;
                                long bytes = fi.Length;
                                if (!analyze)
                                {
                                    try
                                    {
                                        File.Delete(files[i]);
                                        cleanedBytes += bytes;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("Error: " + ex.Message);
                                    }
                                }
                                else
                                {
                                    cleanedBytes += bytes;
                                }
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // A single figure is logged for all caches of all users combined.
            if (!analyze) { Log("Cleaned Firefox User Cache: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed Firefox User Cache: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Clears one update download folder per profile under the local data folder, using the
        /// same profile walk and measure-or-delete loop.
        /// </summary>
        private void ClearFFUpdateCache(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\Mozilla\\Firefox\\Mozilla Firefox\\updates";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // Every file under the updates folder, at any depth, is measured and in
                        // clean mode deleted.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // The logged size is the total found in all profiles, whether or not each delete
            // succeeded.
            if (!analyze) { Log("Cleaned Firefox Update Cache: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed Firefox Update Cache: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Checks the root of every logical drive for both recycle folder names and measures or
        /// deletes every file in them, including other users' items where access allows.
        /// </summary>
        private void ClearRecycler(int index, ref long cleanedBytes, bool analyze)
        {
            // GetLogicalDrives returns root strings such as "C:\", and drives that are not ready
            // fail the Exists check below and are skipped.
            string[] allDrives = Environment.GetLogicalDrives();
            long fileSizes = 0;
            foreach (string drive in allDrives)
            {
                string pathNew = drive + "\\$Recycle.Bin";
                // A drive can have the newer folder, the older one, both or neither; both are
                // checked on every drive and their sizes add to the same fileSizes.
                if (Directory.Exists(pathNew))
                {
                    try
                    {
                        // Recycle folders hold per-user subfolders that are often unreadable to
                        // other accounts, so GetFiles may throw here; the error is logged and the
                        // older folder on the same drive is still checked.
                        string[] files = Directory.GetFiles(pathNew, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
                // The older folder name is checked on every drive as well; when neither name
                // exists the drive contributes nothing.
                string pathOld = drive + "\\Recycler";
                if (Directory.Exists(pathOld))
                {
                    try
                    {
                        string[] files = Directory.GetFiles(pathOld, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Each removed item counts toward cleanedBytes individually,
                                    // and an undeletable one leaves its size in fileSizes only.
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // The figure shown covers all drives together.
            if (!analyze) { Log("Cleaned Recycler: [" + GetFlexFilesize(fileSizes) + "]"); } else { Log("Analyzed Recycler: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if (analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        /// <summary>
        /// Scans each profile's local data for a temporary internet files folder, then runs a
        /// second pass that probes the same folder name directly under each profile's AppData
        /// folder, adding both passes to one total.
        /// </summary>
        private void ClearTempInternetFiles(int index, ref long cleanedBytes, bool analyze)
        {
            long fileSizes = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string rootPath = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            string[] subDirectories = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            string[] userPath = path.Split("\\".ToCharArray());
            foreach (string sd in subDirectories)
            {
                // First pass: "<profile>\AppData\Local\Microsoft\Windows\Temporary Internet Files"
                // for every sibling profile of the current user.
                string foundPath = sd + "\\" + userPath[userPath.Length - 2] + "\\" + userPath[userPath.Length - 1] + "\\Microsoft\\Windows\\Temporary Internet Files";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // Cache folders can contain entries the process cannot read; an exception
                        // here skips the rest of that folder and is logged.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // appDataFolderName is the segment above the last one in LocalApplicationData, which is
            // "AppData" for "C:\Users\<user>\AppData\Local". Each profile is therefore probed at
            // "<profile>\AppData\Temporary Internet Files".
            string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            userPath = localApplicationData.Split("\\".ToCharArray());
            string appDataFolderName = userPath[userPath.Length - 2];
            // Derived as in ClearRecentHistory, so "C:" and "\Users\<user>" give "C:\Users", and
            // an unset HOMEPATH throws here before the second pass, the log line and the list view
            // update.
            string profilesFolder = Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            string[] homePaths = Directory.GetDirectories(profilesFolder);
            // Both passes run, and where both paths exist for a profile their files are added
            // separately to fileSizes.
            foreach (string hPath in homePaths)
            {
                string foundPath = hPath + "\\" + appDataFolderName + "\\Temporary Internet Files";
                if (Directory.Exists(foundPath))
                {
                    try
                    {
                        // Files found in the second pass are measured and deleted exactly as in
                        // the first.
                        string[] files = Directory.GetFiles(foundPath, "*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo fi = new FileInfo(files[i]);
                            fileSizes += fi.Length;
                            long bytes = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    File.Delete(files[i]);
                                    cleanedBytes += bytes;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes += bytes;
                            }
                        }
                    }
                    catch (Exception ex) { Log("Error: " + ex.Message); }
                }
            }
            // One figure for both passes is logged, using the found total rather than the deleted
            // share.
            if (!analyze) { Log("Cleaned Temporary Internet Files: [" + GetFlexFilesize(fileSizes) + "]");} else { Log("Analyzed Temporary Internet Files: [" + GetFlexFilesize(fileSizes) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1)
            {
                // As with every cleaner here, the first call adds the size column and later calls
                // overwrite it, with the dash prefix only in clean mode.
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(fileSizes) + "]");
            }
            else
            {
                if(analyze) { this.lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(fileSizes) + "]"; } else { this.lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(fileSizes) + "]"; }
            }
        }
        #endregion
    }
}
