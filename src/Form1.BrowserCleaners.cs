/*
 * Measures or deletes leftover files for a set of cleaner rows, one method per kind of data. The
 * kinds are history, cookie and cache folders inside each user profile, and fixed cache, log,
 * report and temp folders under ProgramData on the system drive. Every method builds its folder
 * paths, lists every file beneath them recursively, and adds each file's length to a local total
 * and to the caller's running cleanedBytes. Unless analyze is true, it then deletes the file.
 * Errors on one file or folder are logged through Log and the walk continues. Each method ends by
 * logging a summary and writing the GetFlexFilesize text of its total into the second column of
 * row index of lCleaner, so index must name an existing row.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;

namespace WindowsDynamicRegistryTweaker {
    public partial class Form1 : Form {
        #region Cleanup

        //<summary>
        //Clears IE History
        //</summary>
        private void ClearIEHistory(int index, ref long cleanedBytes, bool analyze) {
            // Sum of every file length found in all scanned folders; it feeds the log line and the
            // list row. Unlike cleanedBytes, it also counts files whose deletion failed.
            long totalFilesize = 0;
            // The local data folder of the current user, for example
            // C:\Users\someone\AppData\Local; both the profile root and the relative path inside
            // each profile are derived from it.
            string strUsers = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Keeps the first two segments only: splitting C:\Users\someone\AppData\Local on
            // backslash gives C:, Users, someone, AppData, Local, so the result is C:\Users, the
            // parent of all profile folders.
            string modifiedUsersPath = strUsers.Split("\\".ToCharArray())[0] + "\\" +
                                       strUsers.Split("\\".ToCharArray())[1];

            // Every top-level folder under the root is treated as a profile, including ones that
            // are not; the Exists check below filters them. This listing sits outside every try,
            // so an exception here reaches the caller.
            string[] directories = Directory.GetDirectories(modifiedUsersPath, "*",
                                                            SearchOption.TopDirectoryOnly);
            // Its last two segments, AppData and Local in the example, are reused as the relative
            // path inside every other profile.
            string[] dirPath = strUsers.Split("\\".ToCharArray());

            foreach (string userDir in directories) {
                // For the folder C:\Users\other this yields
                // C:\Users\other\AppData\Local\Microsoft\Windows\History.
                string path = userDir + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Microsoft\\Windows\\History";

                // Folders without this subpath are skipped without a log line.
                if (Directory.Exists(path)) {
                    try {
                        // If any subfolder cannot be read, GetFiles throws before returning
                        // anything, so the outer catch skips this whole profile and none of its
                        // files are counted.
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        for (int i = 0; i < files.Length; i++) {
                            var info = new FileInfo(files[i]);
                            totalFilesize += info.Length;

                            // The size is taken before the delete so it can still be credited
                            // after the file is gone.
                            long fSize = info.Length;

                            // Analyze mode credits the size to the caller's total and leaves the
                            // file in place, so a preview reports every byte a clean would try to
                            // free.
                            if (analyze) {
                                cleanedBytes += fSize;
                                continue;
                            }

                            // A failed delete, such as a locked file, is logged and its size is
                            // not added to cleanedBytes, though it already sits in totalFilesize.
                            try {
                                File.Delete(files[i]);
                                cleanedBytes += fSize;
                            } catch (Exception e) {
                                Log("Error: " + e.Message);
                            }
                        }
                    } catch (Exception e) {
                        // Reached when the listing or a size read fails; the loop moves on to the
                        // next profile.
                        Log("Error: " + e.Message);
                    }
                }
            }

            // Only in clean mode is the current user's typed-URL key removed with its whole
            // subtree; its size is never measured, so it adds nothing to either total.
            if (!analyze) {
                try {
                    // DeleteSubKeyTree throws when the key does not exist, for example on a second
                    // clean; that lands in the catch below and is logged without the Error prefix.
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Internet Explorer\TypedURLs");
                } catch (Exception e) {
                    Log(e.Message);
                }
            }

            // The verb follows the mode, while the figure is totalFilesize in both cases.
            if (!analyze) {
                Log("Cleaned IE History: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed IE History: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // A row holding only its label has one subitem, so the first run, in either mode, adds
            // a plain [size] column. Later runs overwrite that column: [size] after an analysis,
            // and the same text prefixed with " - " after a clean.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears IE Cookies
        //</summary>
        private void ClearIECookies(int index, ref long cleanedBytes, bool analyze) {
            // Gathers files from two roots into one total: profile folders under the roaming data
            // root, and cookie folders directly inside each folder next to the home directory.
            long totalFilesize = 0;
            // Uses the roaming data path rather than the local one, so for
            // C:\Users\someone\AppData\Roaming the root is still C:\Users but the relative part
            // becomes AppData\Roaming.
            string strUsers = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string modifiedUsersPath = strUsers.Split("\\".ToCharArray())[0] + "\\" +
                                       strUsers.Split("\\".ToCharArray())[1];

            // Listed outside any try, so a failure here ends the method with an exception for the
            // caller.
            string[] directories = Directory.GetDirectories(modifiedUsersPath, "*",
                                                            SearchOption.TopDirectoryOnly);
            string[] dirPath = strUsers.Split("\\".ToCharArray());

            // Vista + 7: C:\Users\***\AppData\Roaming\Microsoft\Windows\Cookies
            foreach (string userDir in directories) {
                // For the folder C:\Users\other this builds
                // C:\Users\other\AppData\Roaming\Microsoft\Windows\Cookies.
                string path = userDir + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Microsoft\\Windows\\Cookies";

                if (Directory.Exists(path)) {
                    try {
                        // A single unreadable subfolder makes this call throw, which abandons the
                        // whole cookie folder of this profile.
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        for (int i = 0; i < files.Length; i++) {
                            var info = new FileInfo(files[i]);
                            totalFilesize += info.Length;

                            long fSize = info.Length;

                            // In analyze mode each size goes to both totals and nothing is
                            // removed.
                            if (analyze) {
                                cleanedBytes += fSize;
                                continue;
                            }

                            // Only successful deletes raise cleanedBytes; failures are logged per
                            // file and the loop continues.
                            try {
                                File.Delete(files[i]);
                                cleanedBytes += fSize;
                            } catch (Exception e) {
                                Log("Error: " + e.Message);
                            }
                        }
                    } catch (Exception e) {
                        // Covers listing and size-read failures for this profile; the remaining
                        // profiles are still processed.
                        Log("Error: " + e.Message);
                    }
                }
            }

            // XP: C:\Documents and Settings\***\Cookies.
            string path2 = Environment.GetEnvironmentVariable("HOMEDRIVE") +
                           Environment.GetEnvironmentVariable("HOMEPATH").Remove(Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            // path2 above is the parent of the home directory: HOMEDRIVE C: and HOMEPATH
            // \Users\someone give C:\Users once Remove cuts at the last backslash. Every folder
            // under it is listed here, again outside any try.
            string[] directories2 = Directory.GetDirectories(path2);

            foreach (string userDir in directories2) {
                // In this pass the cookie folder sits directly inside the profile folder, not
                // under an AppData path.
                string path3 = userDir + "\\" + "Cookies";

                if (Directory.Exists(path3)) {
                    try {
                        string[] files = Directory.GetFiles(path3, "*", SearchOption.AllDirectories);

                        for (int i = 0; i < files.Length; i++) {
                            var info = new FileInfo(files[i]);
                            // Files from this second root are added to the same totalFilesize as
                            // those from the first.
                            totalFilesize += info.Length;

                            long fSize = info.Length;

                            // The analyze branch matches the first root: count both totals and
                            // skip deletion.
                            if (analyze) {
                                cleanedBytes += fSize;
                                continue;
                            }

                            // The delete is attempted per file, so one locked cookie does not stop
                            // the rest.
                            try {
                                File.Delete(files[i]);
                                cleanedBytes += fSize;
                            } catch (Exception e) {
                                Log("Error: " + e.Message);
                            }
                        }
                    } catch (Exception e) {
                        // An unreadable cookie folder is logged and skipped as a whole.
                        Log("Error: " + e.Message);
                    }
                }
            }

            // One summary line covers both roots together.
            if (!analyze) {
                Log("Cleaned IE Cookies: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed IE Cookies: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Same row update as the history cleaner: add the size column on the first run and
            // overwrite it later, with " - " only when cleaning.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Apple Installer's Cache
        //</summary>
        private void ClearAppleInstallerCache(int index, ref long cleanedBytes, bool analyze) {
            // Sums two fixed folders under ProgramData on the system drive into one total; there
            // is no per-profile walk.
            long totalFilesize = 0;
            // The drive is derived from the windir variable; for C:\Windows, GetPathRoot gives
            // C:\.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = Path.GetPathRoot(windows);

            #region appleInstallerCache

            // Vista + 7: C:\ProgramData\Apple\Installer Cache
            string appleInstallerCache = drive + @"\ProgramData\Apple\Installer Cache";

            // A missing folder is skipped silently, so the total stays zero when neither folder
            // exists.
            if (Directory.Exists(appleInstallerCache)) {
                try {
                    // All files at any depth are taken, with no name filter.
                    string[] files = Directory.GetFiles(appleInstallerCache, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < files.Length; i++) {
                        var info = new FileInfo(files[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Analyze mode counts without deleting.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // A file that cannot be deleted is logged and left out of cleanedBytes.
                        try {
                            File.Delete(files[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // An unreadable subfolder aborts this folder's listing, but the second folder
                    // below is still tried.
                    Log("Error: " + e.Message);
                }
            }

            // Checked on its own; files found in both folders add to the same totalFilesize.
            string appleComputerInstallerCache = drive + @"\ProgramData\Apple Computer\Installer Cache";

            if (Directory.Exists(appleComputerInstallerCache)) {
                try {
                    // Recursive listing again; it fails as a whole if any subfolder is unreadable.
                    string[] files = Directory.GetFiles(appleComputerInstallerCache, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < files.Length; i++) {
                        var info = new FileInfo(files[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Same analyze rule as the first folder.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Per-file delete, so one failure does not end the loop.
                        try {
                            File.Delete(files[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // Logged and skipped; the summary below still runs.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Covers both folders in one figure.
            if (!analyze) {
                Log("Cleaned Apple Installer Cache: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Apple Installer Cache: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // First run adds the size column, later runs overwrite it, with " - " only after a
            // clean.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Antivir's Log Files
        //</summary>
        private void ClearAntivirLogs(int index, ref long cleanedBytes, bool analyze) {
            // Handles one fixed log folder under ProgramData on the system drive.
            long totalFilesize = 0;
            // The system drive root comes from windir, for example C:\ for C:\Windows.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = Path.GetPathRoot(windows);

            // XP: C:\Documents and Settings\All Users\Application Data
            // Vista + 7: C:\ProgramData\

            #region antivirLogFile

            // Vista + 7: C:\ProgramData\Avira\AntiVir Desktop\LOGFILES
            string antivirLogFile = drive + @"\ProgramData\Avira\AntiVir Desktop\LOGFILES";

            // Without the folder, the method still logs and writes a zero total to the row.
            if (Directory.Exists(antivirLogFile)) {
                try {
                    // Every file below the folder is included regardless of extension.
                    string[] logFiles = Directory.GetFiles(antivirLogFile, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < logFiles.Length; i++) {
                        var info = new FileInfo(logFiles[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Preview mode adds the size to both totals and keeps the file.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Failed deletes are logged and excluded from cleanedBytes only.
                        try {
                            File.Delete(logFiles[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // If listing fails, no file from this folder is counted at all.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Mode decides the verb; the number is the total found.
            if (!analyze) {
                Log("Cleaned Antivir Logs: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Antivir Logs: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Adds the size column on the first run, otherwise rewrites it, prefixed with " - "
            // after a clean.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Antivir's Reports
        //</summary>
        private void ClearAntivirReports(int index, ref long cleanedBytes, bool analyze) {
            // Same pattern as the log cleaner, applied to the reports folder next to it.
            long totalFilesize = 0;
            // Drive root from windir, as in the other ProgramData cleaners.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = Path.GetPathRoot(windows);

            // XP: C:\Documents and Settings\All Users\Application Data
            // Vista + 7: C:\ProgramData\

            #region antivirReports

            // Vista + 7: C:\ProgramData\Avira\AntiVir Desktop\REPORTS
            string antivirReport = drive + @"\ProgramData\Avira\AntiVir Desktop\REPORTS";

            // A missing folder leaves the total at zero without a log entry.
            if (Directory.Exists(antivirReport)) {
                try {
                    // Recursive listing of the reports folder; any unreadable subfolder throws
                    // here.
                    string[] reportFiles = Directory.GetFiles(antivirReport, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < reportFiles.Length; i++) {
                        var info = new FileInfo(reportFiles[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Analyze counts only.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Each delete is isolated so the loop survives locked files.
                        try {
                            File.Delete(reportFiles[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // Listing failure skips the folder; the summary is still logged.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Summary for the reports folder.
            if (!analyze) {
                Log("Cleaned Antivir Reports: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Antivir Reports: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Row update as in the other cleaners.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Antivir's Temporary Files
        //</summary>
        private void ClearAntivirTemp(int index, ref long cleanedBytes, bool analyze) {
            // Same single-folder pattern, applied to the temp folder.
            long totalFilesize = 0;
            // Drive root from windir, such as C:\.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = Path.GetPathRoot(windows);

            // XP: C:\Documents and Settings\All Users\Application Data
            // Vista + 7: C:\ProgramData\

            #region antivirTempFolder

            // Vista + 7: C:\ProgramData\Avira\AntiVir Desktop\TEMP
            string antivirTemp = drive + @"ProgramData\Avira\AntiVir Desktop\TEMP";

            // The folder string here has no leading backslash and is joined straight onto the
            // root; with C:\ this gives C:\ProgramData\... as the checked path.
            if (Directory.Exists(antivirTemp)) {
                try {
                    // Temp files currently in use are likely to fail the delete below, which is
                    // handled per file.
                    string[] antivirTempFiles = Directory.GetFiles(antivirTemp, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < antivirTempFiles.Length; i++) {
                        var info = new FileInfo(antivirTempFiles[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Analyze counts without deleting.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Locked files are logged and skipped; their size stays out of
                        // cleanedBytes.
                        try {
                            File.Delete(antivirTempFiles[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // Listing failure skips the whole temp folder.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Summary for the temp folder.
            if (!analyze) {
                Log("Cleaned Antivir Temporary Files: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Antivir Temporary Files: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // First run adds the column, later runs overwrite it.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears DVDShrink's Analysis Result(s)
        //</summary>
        private void ClearDVDShrinkAnalysisResults(int index, ref long cleanedBytes, bool analyze) {
            // Clears a single fixed folder under ProgramData; every file at any depth below it is
            // taken.
            long totalFilesize = 0;
            // Drive root from windir, as in the other ProgramData cleaners.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = System.IO.Path.GetPathRoot(windows);

            // XP: C:\Documents and Settings\All Users\Application Data
            // Vista + 7: C:\ProgramData\

            #region dvdShrink

            // Vista + 7: C:\ProgramData\DVD Shrink
            string dvdShrink = drive + @"\ProgramData\DVD Shrink";

            // Skipped silently when absent, leaving a zero total.
            if (Directory.Exists(dvdShrink)) {
                try {
                    // Everything below the folder is listed, with no name or extension filter.
                    string[] files = Directory.GetFiles(dvdShrink, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < files.Length; i++) {
                        var info = new FileInfo(files[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Analyze adds to both totals and keeps the file.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Per-file delete with the failure logged.
                        try {
                            File.Delete(files[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // A listing failure skips the folder.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Summary line for this folder.
            if (!analyze) {
                Log("Cleaned DVDShrink Analysis Results: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed DVDShrink Analysis Results: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Row update: add the column on the first run, overwrite it after that.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears 3DMark Vantage's Cache
        //</summary>
        private void Clear3DMarkVantageCache(int index, ref long cleanedBytes, bool analyze) {
            // Single fixed folder under ProgramData; the whole folder content is counted or
            // deleted.
            long totalFilesize = 0;
            // Drive root from windir.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = Path.GetPathRoot(windows);

            // XP: C:\Documents and Settings\All Users\Application Data
            // Vista + 7: C:\ProgramData\

            #region 3dmarkVantage

            // Vista + 7: C:\ProgramData\Futuremark\3DMark Vantage
            string vantage = drive + @"\ProgramData\Futuremark\3DMark Vantage";

            // A missing folder gives a zero total.
            if (Directory.Exists(vantage)) {
                try {
                    // Includes all subfolders' files.
                    string[] files = Directory.GetFiles(vantage, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < files.Length; i++) {
                        var info = new FileInfo(files[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Analyze only counts.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Failed deletes are logged and not credited.
                        try {
                            File.Delete(files[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // An unreadable subfolder aborts this folder.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Summary for this folder.
            if (!analyze) {
                Log("Cleaned 3DMark Vantage Cache: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed 3DMark Vantage Cache: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Same row update rule as the other cleaners.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears AdAware's Log(s)
        //</summary>
        private void ClearAdAwareLogs(int index, ref long cleanedBytes, bool analyze) {
            // Single fixed log folder under ProgramData on the system drive.
            long totalFilesize = 0;
            // Drive root from windir.
            string windows = Environment.GetEnvironmentVariable("windir");
            string drive = Path.GetPathRoot(windows);

            // XP: C:\Documents and Settings\All Users\Application Data
            // Vista + 7: C:\ProgramData\

            #region adawareLogs

            // Vista + 7: C:\ProgramData\Lavasoft\Ad-Aware\Logs
            string adaware = drive + @"\ProgramData\Lavasoft\Ad-Aware\Logs";

            // Absent folder means nothing to count.
            if (Directory.Exists(adaware)) {
                try {
                    // Every file under the log folder, at any depth.
                    string[] logFiles = Directory.GetFiles(adaware, "*", SearchOption.AllDirectories);

                    for (int i = 0; i < logFiles.Length; i++) {
                        var info = new FileInfo(logFiles[i]);
                        totalFilesize += info.Length;

                        long fSize = info.Length;

                        // Analyze only counts.
                        if (analyze) {
                            cleanedBytes += fSize;
                            continue;
                        }

                        // Per-file delete; errors are logged and the loop goes on.
                        try {
                            File.Delete(logFiles[i]);
                            cleanedBytes += fSize;
                        } catch (Exception e) {
                            Log("Error: " + e.Message);
                        }
                    }
                } catch (Exception e) {
                    // Listing failure skips the folder.
                    Log("Error: " + e.Message);
                }
            }

            #endregion

            // Summary for this folder.
            if (!analyze) {
                Log("Cleaned AdAware Logs: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed AdAware Logs: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Row update: add or overwrite the size column.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Chrome's Temporary Internet Files
        //</summary>
        private void ClearTempInternetFilesChrome(int index, ref long cleanedBytes, bool analyze) {
            #region chromeTII

            // Walks every folder beside the home directory and takes the whole Cache folder of the
            // Default browser profile in each.
            long totalFilesize = 0;
            // HOMEDRIVE C: plus HOMEPATH \Users\someone, cut at the last backslash by Remove,
            // gives C:\Users.
            string strUsers = System.Environment.GetEnvironmentVariable("HOMEDRIVE") +
                              System.Environment.GetEnvironmentVariable("HOMEPATH")
                                                .Remove(System.Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            // Every subfolder is a candidate profile; the listing is outside any try, so a failure
            // propagates to the caller.
            string[] directories = System.IO.Directory.GetDirectories(strUsers);
            // Only the last two segments of the local data path are used, such as AppData and
            // Local, as the relative path inside each profile.
            string w = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] dirPath = w.Split("\\".ToCharArray());

            for (int i = 0; i < directories.Length; i++) {
                // For the folder C:\Users\other this gives
                // ...\other\AppData\Local\Google\Chrome\User Data\Default\Cache; other browser
                // profiles are not covered.
                string path = directories[i] + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Google\\Chrome\\User Data\\Default\\Cache";

                // Folders lacking the cache path, including non-profile folders, are skipped.
                if (Directory.Exists(path)) {
                    try {
                        // Recursive listing of the cache; an unreadable subfolder abandons this
                        // profile's cache.
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        // The inner index is c because i already counts profiles.
                        for (int c = 0; c < files.Length; c++) {
                            var info = new FileInfo(files[c]);
                            totalFilesize += info.Length;

                            long fSize = info.Length;

                            // Analyze counts without deleting.
                            if (analyze) {
                                cleanedBytes += fSize;
                                continue;
                            }

                            // Cache files held open by a running browser will fail here; they are
                            // logged and not credited to cleanedBytes.
                            try {
                                File.Delete(files[c]);
                                cleanedBytes += fSize;
                            } catch (Exception e) {
                                Log("Error: " + e.Message);
                            }
                        }
                    } catch (Exception e) {
                        // Listing failure skips this profile only.
                        Log("Error: " + e.Message);
                    }
                }
            }

            #endregion

            // One figure for all profiles.
            if (!analyze) {
                Log("Cleaned Chrome Temporary Internet Files: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Chrome Temporary Internet Files: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Row update as in the other cleaners.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Chrome's History
        //</summary>
        private void ClearHistoryChrome(int index, ref long cleanedBytes, bool analyze) {
            // Runs two passes over profile folders. The first uses the home directory's parent and
            // matches three name fragments; the second uses the local data root, matches only
            // History, and skips folders the first pass already listed.
            long totalFilesize = 0;
            // Same C:\Users derivation from HOMEDRIVE and HOMEPATH as the cache cleaner.
            string strUsers = System.Environment.GetEnvironmentVariable("HOMEDRIVE") +
                               System.Environment.GetEnvironmentVariable("HOMEPATH")
                                                .Remove(System.Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            // This array is kept for the duplicate check in the second pass.
            string[] directories = System.IO.Directory.GetDirectories(strUsers);
            // Supplies the AppData\Local relative part.
            string w = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] dirPath = w.Split("\\".ToCharArray());

            for (int i = 0; i < directories.Length; i++) {
                // Targets the whole Default profile folder; the name filter below picks the files.
                string path = directories[i] + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Google\\Chrome\\User Data\\Default";

                // Skipped when the profile has no such folder.
                if (Directory.Exists(path)) {
                    try {
                        // Lists the entire profile folder, so every file is visited even though
                        // only name matches are counted.
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        for (int c = 0; c < files.Length; c++) {
                            // Contains tests the full path, case-sensitively, so a file also
                            // matches when one of the three fragments appears in any folder name
                            // above it.
                            if (files[c].Contains("History") || files[c].Contains("Thumbnails") || 
								files[c].Contains("Visited Links")) {
                                var info = new FileInfo(files[c]);
                                totalFilesize += info.Length;

                                long fSize = info.Length;

                                // continue only skips this file's deletion; the loop carries on
                                // with the next file.
                                if (analyze) {
                                    cleanedBytes += fSize;
                                    continue;
                                }

                                // A history database held by a running browser fails here and is
                                // logged, not credited.
                                try {
                                    File.Delete(files[c]);
                                    cleanedBytes += fSize;
                                } catch (Exception e) {
                                    Log("Error: " + e.Message);
                                }
                            }
                        }
                    } catch (Exception e) {
                        // Listing failure skips this profile in the first pass.
                        Log("Error: " + e.Message);
                    }
                }
            }

            #region chromeHistory

            // Vista + 7
            string users = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // A second enumeration from the local data path, for profiles that the first root
            // does not hold.
            string modifiedUsersPath = users.Split("\\".ToCharArray())[0] + "\\" +
                                       users.Split("\\".ToCharArray())[1];

            // When both roots resolve to C:\Users, this lists the same folders as the first pass,
            // which the check below filters out.
            string[] d = System.IO.Directory.GetDirectories(modifiedUsersPath, "*",
                                                            SearchOption.TopDirectoryOnly);
            // Recomputed from the same local data path as before, so its last two segments are
            // unchanged.
            dirPath = users.Split("\\".ToCharArray());

            // Each folder under the local data root is treated as a candidate profile.
            foreach (string userDir in d) {
                string path = userDir + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Google\\Chrome\\User Data\\Default";

                // A profile already visited from the first root is skipped, so no file is counted
                // twice.
                if (Directory.Exists(path) && !Array.Exists(directories, dir => dir.Equals(userDir, StringComparison.OrdinalIgnoreCase))) {
                    // Listing failures are caught per profile.
                    try {
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        for (int i = 0; i < files.Length; i++) {
                            // This pass matches only "History".
                            if (files[i].Contains("History")) {
                                // The size is read before the delete so it can be credited
                                // afterwards.
                                var info = new FileInfo(files[i]);
                                totalFilesize += info.Length;

                                long fSize = info.Length;

                                // Analyze counts without deleting.
                                if (analyze) {
                                    cleanedBytes += fSize;
                                    continue;
                                }

                                // Per-file delete; a failure is logged and the loop continues.
                                try {
                                    File.Delete(files[i]);
                                    cleanedBytes += fSize;
                                } catch (Exception e) {
                                    Log("Error: " + e.Message);
                                }
                            }
                        }
                    } catch (Exception e) {
                        // Logged and skipped; other profiles continue.
                        Log("Error: " + e.Message);
                    }
                }
            }

            #endregion

            // totalFilesize spans both passes.
            if (!analyze) {
                Log("Cleaned Chrome History: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Chrome History: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Adds the size column on the first run, otherwise rewrites it, with " - " after a
            // clean.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        //<summary>
        //Clears Chrome's Cookies
        //</summary>
        private void ClearCookiesChrome(int index, ref long cleanedBytes, bool analyze) {
            // Mirrors the history cleaner's two passes, but both passes keep only paths containing
            // Cookies. That includes any file or folder whose name merely contains the word.
            long totalFilesize = 0;
            // C:\Users style root from HOMEDRIVE and HOMEPATH, cut at the last backslash.
            string strUsers = System.Environment.GetEnvironmentVariable("HOMEDRIVE") +
                               System.Environment.GetEnvironmentVariable("HOMEPATH")
                                                .Remove(System.Environment.GetEnvironmentVariable("HOMEPATH").LastIndexOf('\\'));
            // Kept for the duplicate check in the second pass.
            string[] directories = System.IO.Directory.GetDirectories(strUsers);
            // Supplies the AppData\Local relative part.
            string w = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string[] dirPath = w.Split("\\".ToCharArray());

            for (int i = 0; i < directories.Length; i++) {
                // Whole Default profile folder; the filter below selects the files.
                string path = directories[i] + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Google\\Chrome\\User Data\\Default";

                if (Directory.Exists(path)) {
                    try {
                        // Recursive listing of the profile; one unreadable subfolder abandons it.
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        for (int c = 0; c < files.Length; c++) {
                            // Case-sensitive substring test on the full path.
                            if (files[c].Contains("Cookies")) {
                                var info = new FileInfo(files[c]);
                                totalFilesize += info.Length;

                                long fSize = info.Length;

                                // Analyze counts without deleting.
                                if (analyze) {
                                    cleanedBytes += fSize;
                                    continue;
                                }

                                // A cookie store held open fails here and is logged without
                                // credit.
                                try {
                                    File.Delete(files[c]);
                                    cleanedBytes += fSize;
                                } catch (Exception e) {
                                    Log("Error: " + e.Message);
                                }
                            }
                        }
                    } catch (Exception e) {
                        // Listing failure skips this profile.
                        Log("Error: " + e.Message);
                    }
                }
            }

            #region chromeCookies

            // Vista + 7
            string users = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Rebuilds the C:\Users style root from the local data path.
            string modifiedUsersPath = users.Split("\\".ToCharArray())[0] + "\\" +
                                       users.Split("\\".ToCharArray())[1];

            // Usually the same folders as the first pass; the check below keeps each profile from
            // being counted twice.
            string[] d = System.IO.Directory.GetDirectories(modifiedUsersPath, "*",
                                                            SearchOption.TopDirectoryOnly);
            // Same relative segments as the first pass.
            dirPath = users.Split("\\".ToCharArray());

            // Candidate profiles under the local data root.
            foreach (string userDir in d) {
                string path = userDir + "\\" + dirPath[dirPath.Length - 2] + "\\" + dirPath[dirPath.Length - 1] +
                              "\\Google\\Chrome\\User Data\\Default";

                // A profile already visited from the first root is skipped, so no file is counted
                // twice.
                if (Directory.Exists(path) && !Array.Exists(directories, dir => dir.Equals(userDir, StringComparison.OrdinalIgnoreCase))) {
                    // Errors are caught per profile.
                    try {
                        string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);

                        for (int i = 0; i < files.Length; i++) {
                            // Same Cookies substring rule as the first pass.
                            if (files[i].Contains("Cookies")) {
                                var info = new FileInfo(files[i]);
                                totalFilesize += info.Length;

                                long fSize = info.Length;

                                // Analyze counts only.
                                if (analyze) {
                                    cleanedBytes += fSize;
                                    continue;
                                }

                                // Per-file delete, logged on failure.
                                try {
                                    File.Delete(files[i]);
                                    cleanedBytes += fSize;
                                } catch (Exception e) {
                                    Log("Error: " + e.Message);
                                }
                            }
                        }
                    } catch (Exception e) {
                        // Listing failure skips this profile.
                        Log("Error: " + e.Message);
                    }
                }
            }

            #endregion

            // One total for both passes.
            if (!analyze) {
                Log("Cleaned Chrome Cookies: [" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                Log("Analyzed Chrome Cookies: [" + GetFlexFilesize(totalFilesize) + "]");
            }

            // Row update: add the size column on the first run, overwrite it afterwards.
            if (lCleaner.Items[index].SubItems.Count == 1) {
                lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(totalFilesize) + "]");
            } else {
                if (analyze) {
                    lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(totalFilesize) + "]";
                } else {
                    lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(totalFilesize) + "]";
                }
            }
        }

        #endregion
    }
}
