/*
 * Each method scans one known cache, history or log location, adds up the size of every file under
 * it, and either deletes those files or, when analyze is true, only measures them. Per-user
 * locations are found by treating the first two segments of the running user's AppData path as a
 * profiles root, then rebuilding the same AppData tail under every folder found there. System
 * locations hang off the windir environment variable or its drive root. The file cleaners add to
 * the caller's running cleanedBytes total, write one summary through Log, and put the formatted
 * size into sub-item 1 of row index of lCleaner. The update cleaner stops and restarts the update
 * service around deletion, and the Visual Studio cleaner deletes a registry key instead of files.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;
using System.Linq;

namespace WindowsDynamicRegistryTweaker {
    public partial class Form1 : Form {
        // Cleaning Operations: Functions

        /*
        -------------------------------------------------------------------------
        # Clean Office History:
        -------------------------------------------------------------------------
        */

        private void ClearOfficeHistory(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // byteCount totals every file found in this call, deleted or not, and is what the log
            // line and the list row show; cleanedBytes only grows for files actually removed in
            // clean mode, or for every file when analyzing.
            long byteCount = 0;
            // The running user's roaming AppData path is used only as a template: its first two
            // segments give the profiles root and its last two segments give the tail rebuilt
            // under each profile.
            var ADData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Worked example: "C:\Users\name\AppData\Roaming" splits into C:, Users, name, AppData
            // and Roaming, so rootPath becomes "C:\Users". The path is split twice here, and both
            // splits give the same array.
            var rootPath = ADData.Split("\\".ToCharArray())[0] + "\\" + ADData.Split("\\".ToCharArray())[1];
            // This listing sits outside any try, so an exception from it leaves the method without
            // a log line or a row update. Every top-level folder under the root is taken as a
            // candidate profile; folders without the rebuilt path are skipped by the Exists test
            // below.
            var Folders = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            // Kept for the tail: Length - 2 and Length - 1 are the last two segments, "AppData"
            // and "Roaming" in the example above.
            var SplitADPath = ADData.Split("\\".ToCharArray());
            foreach (var folder in Folders)
            {
                // For the example, each profile folder F yields
                // F\AppData\Roaming\Microsoft\Office\Recent. The tail always comes from the
                // running user's own path, so every profile is searched with that same layout.
                var path = folder + "\\" + SplitADPath[SplitADPath.Length - 2] + "\\" + SplitADPath[SplitADPath.Length - 1] + "\\Microsoft\\Office\\Recent";
                // Profiles without this folder are passed over silently; if none has it, byteCount
                // stays 0 and the row shows the size of zero bytes as formatted by
                // GetFlexFilesize.
                if (Directory.Exists(path))
                {
                    try
                    {
                        // All files in the folder and its subfolders are listed up front, and only
                        // files are deleted, so the directory tree itself stays. If listing fails,
                        // the outer catch logs the error and nothing in this profile is counted.
                        string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                        foreach (var filePath in filePaths)
                        {
                            // Length is read before any delete, so the size is still known after
                            // the file is gone. A failure here, for instance on a file removed
                            // since the listing, jumps to the outer catch and ends this profile's
                            // scan; files before it stay counted.
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            // Analyze mode deletes nothing and still adds the full size to
                            // cleanedBytes, so the caller's total is the amount a clean run would
                            // find.
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(filePath);
                                    // This is added only after Delete returns. A file that can't
                                    // be removed stays in byteCount but not in cleanedBytes. For
                                    // example, with files of 100 and 50 bytes where the 50-byte
                                    // one is locked, byteCount ends at 150 and cleanedBytes grows
                                    // by 100.
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    // A per-file failure is logged, and the loop goes on with the
                                    // next file, so one locked file does not stop the rest.
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches listing and length errors for this profile only; the foreach
                        // then moves on to the next profile folder.
                        Log("Error: " + ex.Message);
                    }
                }
            }
            // The summary reports byteCount, the size found, which can be larger than what was
            // actually freed when some deletes failed.
            if (!analyze) Log("Cleaned Office History: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Office History: [" + GetFlexFilesize(byteCount) + "]");
            // A row with one sub-item has only its label, so the size is appended as a second
            // column; later runs overwrite that column. The first run always writes the plain
            // "[size]" form, so clean and analyze text differ only from the second run on, when
            // clean mode prefixes " - ". index must name an existing row of lCleaner.
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Sticky Notes:
        -------------------------------------------------------------------------
        */

        private void ClearStickyNotes(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // This uses the same scan-and-report steps as the Office history cleaner, aimed at the
            // Sticky Notes folder under each profile's roaming AppData.
            long byteCount = 0;
            var ADData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var rootPath = ADData.Split("\\".ToCharArray())[0] + "\\" + ADData.Split("\\".ToCharArray())[1];
            var Folders = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            var SplitADPath = ADData.Split("\\".ToCharArray());
            foreach (var folder in Folders)
            {
                // Everything under this folder is deleted recursively in clean mode, so all note
                // data stored there is removed, not just a history list.
                var path = folder + "\\" + SplitADPath[SplitADPath.Length - 2] + "\\" + SplitADPath[SplitADPath.Length - 1] + "\\Microsoft\\Sticky Notes";
                if (Directory.Exists(path))
                {
                    try
                    {
                        string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                        foreach (var filePath in filePaths)
                        {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            // The size counts toward byteCount before the delete is attempted, so
                            // the row reflects everything found across all profiles.
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(filePath);
                                    // This grows only on a successful delete; a note file held
                                    // open by a running program throws, is logged below, and stays
                                    // on disk.
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A listing or size error here aborts only this profile's Sticky Notes
                        // scan; other profiles are still processed.
                        Log("Error: " + ex.Message);
                    }
                }
            }
            if (!analyze) Log("Cleaned Sticky Notes: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Sticky Notes: [" + GetFlexFilesize(byteCount) + "]");
            // The row update is the same as in the other cleaners: the size is appended on the
            // first run and overwritten afterwards, with " - " in front only when a later run
            // cleans.
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean IE Compat Cache: 
        -------------------------------------------------------------------------
        */

        private void ClearIECompatCache(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // The path is built from the root profile folder, not from the %windir% value
            // directly, so every user's profile is scanned. With ADData =
            // C:\Users\bob\AppData\Local, rootPath is "C:\Users" and each folder gets
            // "\AppData\Local\Microsoft\Windows\IECompatCache" appended.
            long byteCount = 0;
            var ADData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var rootPath = ADData.Split("\\".ToCharArray())[0] + "\\" + ADData.Split("\\".ToCharArray())[1];
            // As in the roaming-based cleaners, this listing is not guarded, so an unreadable
            // profiles root ends the method before any logging.
            var Folders = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            var SplitADPath = ADData.Split("\\".ToCharArray());
            foreach (var folder in Folders)
            {
                var path = folder + "\\" + SplitADPath[SplitADPath.Length - 2] + "\\" + SplitADPath[SplitADPath.Length - 1] + "\\Microsoft\\Windows\\IECompatCache";
                if (Directory.Exists(path))
                {
                    try
                    {
                        string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                        foreach (var filePath in filePaths)
                        {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            // Sizes are summed over every profile that has the folder, so the row
                            // shows the total across all users found, not the running user's
                            // share.
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    // A cache file that cannot be deleted is logged, and the
                                    // remaining files are still attempted.
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("Error: " + ex.Message);
                    }
                }
            }
            // The label here says "IE Compatibility Cache"; the log text and the method name are
            // matched only by their content.
            if (!analyze) Log("Cleaned IE Compatibility Cache: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed IE Compatibility Cache: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean DAEMON Cache: 
        -------------------------------------------------------------------------
        */

        private void ClearDaemonToolsCache(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // Targets the "DAEMON Tools Lite" folder directly under each profile's roaming
            // AppData, and in clean mode deletes every file in it, not only cache files.
            long byteCount = 0;
            var ADData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var rootPath = ADData.Split("\\".ToCharArray())[0] + "\\" + ADData.Split("\\".ToCharArray())[1];
            var Folders = Directory.GetDirectories(rootPath, "*", SearchOption.TopDirectoryOnly);
            var SplitADPath = ADData.Split("\\".ToCharArray());
            foreach (var folder in Folders)
            {
                // With "C:\Users\name\AppData\Roaming" as the template, each profile F is checked
                // at F\AppData\Roaming\DAEMON Tools Lite.
                var path = folder + "\\" + SplitADPath[SplitADPath.Length - 2] + "\\" + SplitADPath[SplitADPath.Length - 1] + "\\DAEMON Tools Lite";
                if (Directory.Exists(path))
                {
                    try
                    {
                        string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                        foreach (var filePath in filePaths)
                        {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // A file opened by a running program throws here; the error is
                                    // logged and that file stays.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error while listing or sizing ends this profile's scan, and the next
                        // profile folder is still checked.
                        Log("Error: " + ex.Message);
                    }
                }
            }
            // Reports the found size, which includes files whose deletion failed.
            if (!analyze) Log("Cleaned DAEMON Tools Cache: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed DAEMON Tools Cache: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Windows Temporary Files: 
        -------------------------------------------------------------------------
        */

        private void ClearWindowsTemp(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // The system-folder cleaners check one fixed location, not one per profile, so no
            // profiles root is computed.
            long byteCount = 0;
            // windir holds the Windows folder, such as C:\Windows, which gives C:\Windows\Temp
            // below.
            var winroot = Environment.GetEnvironmentVariable("windir");
            var path = winroot + @"\Temp";
            if (Directory.Exists(path))
            {
                try
                {
                    // The whole Temp tree is listed once; files created after this call are not
                    // seen, and subfolders are never removed.
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Temp files held open by running processes make Delete throw;
                                    // each is logged by the inner catch, and the loop continues.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    // If the recursive listing fails, for example on a subfolder that can't be
                    // read, nothing in Temp is counted, and the row shows zero.
                    Log("Error: " + ex.Message);
                }
            }
            if (!analyze) Log("Cleaned Temporary Windows Files: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Temporary Windows Files: [" + GetFlexFilesize(byteCount) + "]");
            // The row shows byteCount even when some deletes failed, so it can exceed what this
            // run added to cleanedBytes.
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Windows Logs: 
        -------------------------------------------------------------------------
        */

        private void ClearWindowsLogs(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // This is the same single-folder pattern as the Temp cleaner, pointed at the Logs
            // folder under windir.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            var path = winroot + @"\Logs";
            if (Directory.Exists(path))
            {
                try
                {
                    // Log files in every subfolder are included; a listing error discards the
                    // whole folder's count.
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Logs still being written are usually locked, so Delete
                                    // throws; each failure is logged and skipped.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // Uses the "Windows Logs" label; the size is the total found under the folder.
            if (!analyze) Log("Cleaned Windows Logs: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Windows Logs: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Windows Prefetch Files: 
        -------------------------------------------------------------------------
        */

        private void ClearWindowsPrefetch(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // This is the same single-folder pattern, aimed at the Prefetch folder under windir.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            var path = winroot + @"\Prefetch";
            if (Directory.Exists(path))
            {
                try
                {
                    // Every file in Prefetch and below is listed and, in clean mode, deleted.
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // A Prefetch file that can't be removed is logged and left;
                                    // the others are still deleted.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // Logs the found size, not the freed size.
            if (!analyze) Log("Cleaned Prefetch: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Prefetch: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Downloaded Program Files: 
        -------------------------------------------------------------------------
        */

        private void ClearDownloadedProgFiles(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // This is the same single-folder pattern, aimed at the Downloaded Program Files folder
            // under windir.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            // The space in the folder name is fine here because the path is used as a plain string
            // and never passed to a command line.
            var path = winroot + @"\Downloaded Program Files";
            if (Directory.Exists(path))
            {
                try
                {
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Each file is tried on its own, so one failure does not stop
                                    // the rest.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // The summary uses the found size; cleanedBytes only holds what was actually deleted.
            if (!analyze) Log("Cleaned Downloaded Program Files: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Downloaded Program Files: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Downloaded Installations: 
        -------------------------------------------------------------------------
        */

        private void ClearDownloadedInstallations(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // This is the same single-folder pattern, aimed at the Downloaded Installations folder
            // under windir.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            var path = winroot + @"\Downloaded Installations";
            if (Directory.Exists(path))
            {
                try
                {
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // A file that fails to delete is logged and counted in
                                    // byteCount only.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // Reports the total size found under the folder.
            if (!analyze) Log("Cleaned Downloaded Installations: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Downloaded Installations: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean ATI Catalyst Driver Installation Cache: 
        -------------------------------------------------------------------------
        */

        private void ClearATIDriverCache(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // Looks at a folder on the system drive itself, not inside the Windows folder.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            // GetPathRoot turns "C:\Windows" into "C:\", the root of the drive holding Windows, so
            // a different system drive letter is followed.
            var pathRoot = Path.GetPathRoot(winroot);
            var path = pathRoot + @"\ATI";
            // If the drive has no ATI folder, nothing is scanned and the row shows a size of zero.
            if (Directory.Exists(path))
            {
                try
                {
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Every file under the ATI folder is removed in clean mode,
                                    // whatever program placed it there.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // The size shown covers all files found under the folder.
            if (!analyze) Log("Cleaned ATI Driver Cache: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed ATI Driver Cache: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean NVIDIA Driver Installation Cache: 
        -------------------------------------------------------------------------
        */

        private void ClearNVIDIADriverCache(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // Same drive-root pattern as the ATI cleaner, for an NVIDIA folder.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            // With windir "C:\Windows" the root is "C:\", so the folder is looked for at the top
            // of that drive.
            var pathRoot = Path.GetPathRoot(winroot);
            var path = pathRoot + @"\NVIDIA";
            if (Directory.Exists(path))
            {
                try
                {
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Files under the NVIDIA folder that are in use throw here,
                                    // are logged, and remain.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // Reports the found total, including files that could not be deleted.
            if (!analyze) Log("Cleaned NVIDIA Driver Cache: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed NVIDIA Driver Cache: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Windows Update Cache: 
        -------------------------------------------------------------------------
        */

        private void ClearWindowsUpdate(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // The update service is stopped only when cleaning, so analyzing never touches it.
            // "net stop wuauserv" runs through the shell with a hidden window, and WaitForExit
            // blocks until it returns, so the scan starts only after the stop attempt has
            // finished. Its exit code is not read, so deletion goes ahead even if the stop did not
            // succeed.
            if (!analyze)
            {
                Process stopWU = new Process();
                stopWU.StartInfo.FileName = "net";
                stopWU.StartInfo.Arguments = "stop wuauserv";
                stopWU.StartInfo.UseShellExecute = true;
                stopWU.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                stopWU.Start();
                stopWU.WaitForExit();
                stopWU.Dispose();
            }
            // From here the steps match the other single-folder cleaners, applied to
            // SoftwareDistribution under windir.
            long byteCount = 0;
            var winroot = Environment.GetEnvironmentVariable("windir");
            var path = winroot + @"\SoftwareDistribution";
            if (Directory.Exists(path))
            {
                try
                {
                    // SoftwareDistribution can hold many files in deep subfolders; all of them are
                    // listed before any is deleted.
                    string[] filePaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    foreach (var filePath in filePaths)
                    {
                            System.IO.FileInfo fileInfo = new FileInfo(filePath);
                            byteCount = byteCount + fileInfo.Length;
                            var fileByteCount = fileInfo.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    // Files still held by the service or another process throw
                                    // here, are logged, and stay; the rest are removed.
                                    System.IO.File.Delete(filePath);
                                    cleanedBytes = cleanedBytes + fileByteCount;
                                }
                                catch (Exception ex)
                                {
                                    Log("Error: " + ex.Message);
                                }
                            }
                            else
                            {
                                cleanedBytes = cleanedBytes + fileByteCount;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
            // The size covers everything found under SoftwareDistribution, including files that
            // stayed locked.
            if (!analyze) Log("Cleaned Windows Update Cache: [" + GetFlexFilesize(byteCount) + "]");
            else Log("Analyzed Windows Update Cache: [" + GetFlexFilesize(byteCount) + "]");
            if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(byteCount) + "]");
            else
            {
                if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(byteCount) + "]";
                else lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(byteCount) + "]";
            }

            // The service is started again only after the scan, the log line and the row update,
            // and again only in clean mode. An exception that leaves the method earlier skips this
            // restart.
            if (!analyze)
            {
                // "net start wuauserv" is run the same way as the stop: hidden, and waited on
                // before the method returns.
                Process startWU = new Process();
                startWU.StartInfo.FileName = "net";
                startWU.StartInfo.Arguments = "start wuauserv";
                startWU.StartInfo.UseShellExecute = true;
                startWU.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startWU.Start();
                startWU.WaitForExit();
                startWU.Dispose();
            }
        }

        /*
        -------------------------------------------------------------------------
        # Clean Visual Studio 2008 Backups and History: 
        -------------------------------------------------------------------------
        */

        private void ClearVisualStudioHistory(Int32 index, ref long cleanedBytes, bool analyze)
        {
            // No size is measured here; the entry only deletes a registry key, and cleanedBytes is
            // never changed.
            try
            {
                // OpenSubKey returns null when the 9.0 key is absent. The resulting
                // NullReferenceException is logged by the catch below, and the list row is not
                // updated.
                string[] subKeys;
                // The using block disposes the key right after its subkey names are read, and
                // before any delete happens.
                using (RegistryKey vsKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\VisualStudio\\9.0\\")) subKeys = vsKey.GetSubKeyNames();
                // Contains uses the default string comparison, so only a subkey named exactly
                // "FileMRUList" with this casing is found. In analyze mode the test runs but
                // nothing is deleted. DeleteSubKeyTree removes the key and every subkey under it.
                if (subKeys.Contains<string>("FileMRUList")) if (!analyze) Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\VisualStudio\\9.0\\FileMRUList");
                // Reports "[N/A]" because no byte count applies; the message is the same whether
                // or not the key existed.
                if (!analyze) Log("Cleaned Visual Studio 2008 History: [N/A]");
                else Log("Analyzed Visual Studio 2008 History: [N/A]");
                // The row update uses the same append-then-overwrite rule as the file cleaners,
                // with "[N/A]" instead of a size.
                if (lCleaner.Items[index].SubItems.Count == 1) lCleaner.Items[index].SubItems.Add("[N/A]");
                else
                {
                    if (!analyze) lCleaner.Items[index].SubItems[1].Text = " - [N/A]";
                    else lCleaner.Items[index].SubItems[1].Text = "[N/A]";
                }
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }
    }
}
