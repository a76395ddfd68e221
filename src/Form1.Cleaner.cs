/*
 * Measures or deletes cache, history and temporary files for the rows the user has checked in the
 * lCleaner list. Cleaner walks every row and, for each checked one, picks a clearing method by the
 * row's English or German label; rows whose label several browsers share are also picked by their
 * group's Tag. Each clearing method looks for one folder in every user profile. It either only
 * measures the files there or deletes them, depending on the analyze flag, and adds their sizes to
 * a running total passed by reference. It also logs its own figure and writes it into its row's
 * second column. When the walk ends, Cleaner shows the total in one of two labels, chosen by
 * analyze, in the language chosen by german.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Principal;
using System.Threading;

namespace WindowsDynamicRegistryTweaker
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		 /// <summary>
		 /// Takes no arguments: the mode comes from the analyze field and the language from the
		 /// german field, both read at the time of the run. Rows are handled in list order, so log
		 /// lines and size columns are filled in that order.
		 /// </summary>
		 private void Cleaner()
        {
            // Under Mono, drawing is not thread-safe: a run that touches the controls from its
            // own thread while the form paints crashes the process. The thread therefore hands the
            // run to the form's thread and waits for it.
            if (InvokeRequired) { Invoke(new ThreadStart(Cleaner)); return; }
            // Running total for the whole run, which each handler extends through its ref
            // parameter. In analyze mode it sums every file found. In clean mode it sums only the
            // files whose deletion succeeded.
            long cleanedBytes = 0;
            // Only the analyze label is blanked at the start. In clean mode lCleanedSpace keeps
            // its previous text until the new total replaces it after the loop.
            if (analyze) { lCleanSpace.Text = null; }
            // One step per row, checked or not, so the bar reaches Maximum exactly when the last
            // row is visited: with 40 rows, Maximum is 40 and Value reaches 40 at i = 39.
            pbCleaner.Maximum = lCleaner.Items.Count;
            for (int i = 0; i < lCleaner.Items.Count; i++)
            {
                // This assumes Value starts at 0. A Value pushed above Maximum throws
                // ArgumentOutOfRangeException, which is why it is reset after the loop.
                pbCleaner.Value += 1;
                // Unchecked rows only advance the bar: no folder is read and their size column
                // keeps whatever it showed before.
                if (lCleaner.Items[i].Checked == true)
                {
                    #region MicrosoftStuff
                    // The chain compares the row's display text, so each item is matched under
                    // both its English and its German label. The first matching branch wins. A
                    // checked row whose text matches no branch calls nothing and only triggers the
                    // column resize below. Changing a row's label means changing the matching
                    // string here as well.
                    if (lCleaner.Items[i].Text == "Terminal Server Cache")
                    {
                        // Each handler gets the row index so it can write its own size into that
                        // row, the run total by reference, and the analyze field passed on as an
                        // argument.
                        ClearTerminalServerCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Website Cache" || lCleaner.Items[i].Text == "Webseiten Cache")
                    {
                        ClearWebsiteCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Burning Cache" || lCleaner.Items[i].Text == "Brenn-Cache")
                    {
                        ClearBurningCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "General Cache" || lCleaner.Items[i].Text == "Allgemeiner Cache")
                    {
                        ClearGeneralCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Temporary User Files" || lCleaner.Items[i].Text == "Temporäre Benutzerdateien")
                    {
                        ClearUserTemp(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Flash Player Cache")
                    {
                        ClearFlashPlayerChache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Apple Cookies")
                    {
                        ClearAppleCookies(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Flash Player Cookies")
                    {
                        ClearFlashCookies(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Office History" || lCleaner.Items[i].Text == "Office Verlauf")
                    {
                        ClearOfficeHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Sticky Notes" || lCleaner.Items[i].Text == "Kurznotizen")
                    {
                        ClearStickyNotes(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Compatibility Cache" || lCleaner.Items[i].Text == "Kompatibilitätscache")
                    {
                        ClearIECompatCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "DAEMON Tools Cache (+History)" || lCleaner.Items[i].Text == "DAEMON Tools Cache (+Verlauf)")
                    {
                        ClearDaemonToolsCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Temporary Windows Files" || lCleaner.Items[i].Text == "Temporäre Windowsdateien")
                    {
                        ClearWindowsTemp(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Logs")
                    {
                        ClearWindowsLogs(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Prefetch")
                    {
                        ClearWindowsPrefetch(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Downloaded Program Files" || lCleaner.Items[i].Text == "Heruntergeladene Programmdateien")
                    {
                        ClearDownloadedProgFiles(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Downloaded Installations" || lCleaner.Items[i].Text == "Heruntergeladene Installationen")
                    {
                        ClearDownloadedInstallations(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "ATI Driver Cache" || lCleaner.Items[i].Text == "ATI Treiber-Cache")
                    {
                        ClearATIDriverCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "NVIDIA Driver Cache" || lCleaner.Items[i].Text == "NVIDIA Treiber-Cache")
                    {
                        ClearNVIDIADriverCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Windows Update Cache")
                    {
                        ClearWindowsUpdate(i, ref cleanedBytes, analyze);

                    }
                    #endregion
                    #region ChromiumStuff
                    else if ((lCleaner.Items[i].Text == "History" || lCleaner.Items[i].Text == "Verlauf") && lCleaner.Items[i].Group.Tag.ToString() == "cr")
                    {
                        // History, Verlauf, Cookies and Temporary Internet Files are shared by
                        // several browser groups, so the group's Tag separates them: cr, chromium,
                        // win, ie, op and sa each lead to a different handler. Because &&
                        // short-circuits, Group.Tag is read only for a row whose text already
                        // matches. Such a row must belong to a group with a non-null Tag, or
                        // ToString throws.
                        ClearHistoryChrome(i, ref cleanedBytes, analyze);
                    }
                    else if ((lCleaner.Items[i].Text == "History" || lCleaner.Items[i].Text == "Verlauf") && lCleaner.Items[i].Group.Tag.ToString() == "chromium")
                    {
                        ClearHistoryChromium(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Thumbnails" && lCleaner.Items[i].Group.Tag.ToString() == "cr")
                    {
                        ClearThumbnailsChrome(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Thumbnails" && lCleaner.Items[i].Group.Tag.ToString() == "chromium")
                    {
                        ClearThumbnailsChromium(i, ref cleanedBytes, analyze);
                    }
                    else if ((lCleaner.Items[i].Text == "Recent History" || lCleaner.Items[i].Text == "Verlauf") && lCleaner.Items[i].Group.Tag.ToString() == "win")
                    {
                        // Verlauf is accepted here too, but only with tag win. A Verlauf row
                        // tagged cr or chromium has already been taken by the two History branches
                        // above.
                        ClearRecentHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Cookies" && lCleaner.Items[i].Group.Tag.ToString() == "ie")
                    {
                        // A Cookies row with a tag other than ie, cr or chromium matches none of
                        // these three branches. No later branch compares against Cookies, so
                        // nothing runs for it. Apple Cookies and Flash Player Cookies are separate
                        // texts and were matched earlier by exact comparison.
                        ClearIECookies(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Cookies" && lCleaner.Items[i].Group.Tag.ToString() == "cr")
                    {
                        ClearCookiesChrome(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Cookies" && lCleaner.Items[i].Group.Tag.ToString() == "chromium")
                    {
                        ClearCookiesChromium(i, ref cleanedBytes, analyze);
                    }
                    #endregion
                    #region ThirdPartiesStuff
                    else if (lCleaner.Items[i].Text == "Firefox Crash Reports" || lCleaner.Items[i].Text == "Firefox Fehlerberichte")
                    {
                        ClearFFCrashReports(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "OpenOffice Temporary Files" || lCleaner.Items[i].Text == "OpenOffice temporäre Dateien")
                    {
                        ClearOpenOfficeTemporaryFiles(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "TeraCopy History" || lCleaner.Items[i].Text == "TeraCopy Verlauf")
                    {
                        ClearTeraCopyHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Adobe Update Cache")
                    {
                        ClearAdobeUpdateCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "O&O Defrag Reports" || lCleaner.Items[i].Text == "O&O Defrag Berichte")
                    {
                        ClearOODefragReports(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Firefox User Cache" || lCleaner.Items[i].Text == "Firefox Benutzer Cache")
                    {
                        ClearFFUserCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Firefox Update Cache")
                    {
                        ClearFFUpdateCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Recycle Bin" || lCleaner.Items[i].Text == "Papierkorb")
                    {
                        ClearRecycler(i, ref cleanedBytes, analyze);
                    }
                    #endregion
                    #region InternetExplorer
                    else if ((lCleaner.Items[i].Text == "Temporary Internet Files" || lCleaner.Items[i].Text == "Temporäre Internetdateien") && lCleaner.Items[i].Group.Tag.ToString() == "ie")
                    {
                        ClearTempInternetFiles(i, ref cleanedBytes, analyze);
                    }
                    else if ((lCleaner.Items[i].Text == "Temporary Internet Files" || lCleaner.Items[i].Text == "Temporäre Internetdateien") && lCleaner.Items[i].Group.Tag.ToString() == "cr")
                    {
                        // Temporary Internet Files is shared by five groups: ie, cr, chromium, op
                        // and sa. None of the earlier third-party branches test this text, so
                        // placing these branches after them changes nothing.
                        ClearTempInternetFilesChrome(i, ref cleanedBytes, analyze);
                    }
                    else if ((lCleaner.Items[i].Text == "Temporary Internet Files" || lCleaner.Items[i].Text == "Temporäre Internetdateien") && lCleaner.Items[i].Group.Tag.ToString() == "chromium")
                    {
                        ClearTempInternetFilesChromium(i, ref cleanedBytes, analyze);
                    }
                    else if ((lCleaner.Items[i].Text == "Temporary Internet Files" || lCleaner.Items[i].Text == "Temporäre Internetdateien") && lCleaner.Items[i].Group.Tag.ToString() == "op")
                    {
                        ClearTempInternetFilesOpera(i, ref cleanedBytes, analyze);
                    }
                    else if ((lCleaner.Items[i].Text == "Temporary Internet Files" || lCleaner.Items[i].Text == "Temporäre Internetdateien") && lCleaner.Items[i].Group.Tag.ToString() == "sa")
                    {
                        ClearTempInternetFilesSafari(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Internet History" || lCleaner.Items[i].Text == "Internet Verlauf")
                    {
                        ClearIEHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Apple Installer Cache")
                    {
                        ClearAppleInstallerCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Antivir Logs")
                    {
                        ClearAntivirLogs(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Antivir Reports" || lCleaner.Items[i].Text == "Antivir Berichte")
                    {
                        ClearAntivirReports(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Antivir Temporary Files" || lCleaner.Items[i].Text == "Antivir temporäre Dateien")
                    {
                        ClearAntivirTemp(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "DVD Shrink Analysis Results" || lCleaner.Items[i].Text == "DVD Shrink Analyseergebnisse")
                    {
                        ClearDVDShrinkAnalysisResults(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "3DMark Vantage Cache")
                    {
                        Clear3DMarkVantageCache(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Ad-Aware Logs")
                    {
                        ClearAdAwareLogs(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Visual Studio 2008 Verlauf" || lCleaner.Items[i].Text == "Visual Studio 2008 History")
                    {
                        // Several branches here list the German label first. The order inside the
                        // || makes no difference, since either text matches.
                        ClearVisualStudioHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Datei öffnen-/speichern Dialog Verlauf" || lCleaner.Items[i].Text == "Open-/Save Dialogs' History")
                    {
                        ClearOpenSaveFileDialogHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Registry Editor Verlauf" || lCleaner.Items[i].Text == "Registry Editor History")
                    {
                        ClearRegEditHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Windows Media Player Verlauf" || lCleaner.Items[i].Text == "Windows Media Player History")
                    {
                        ClearMediaPlayerHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Hintergrundbilder Verlauf" || lCleaner.Items[i].Text == "Wallpaper History")
                    {
                        ClearWallpaperHistory(i, ref cleanedBytes, analyze);
                    }
                    else if (lCleaner.Items[i].Text == "Autovervollständigung" || lCleaner.Items[i].Text == "Autocomplete")
                    {
                        ClearIEAutoComplete(i, ref cleanedBytes, analyze);
                    }
                    #endregion
                    // Resizing after every checked row lets the size text the handler just added
                    // or changed fit its column while the run is still going.
                    lCleaner.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                }
            }
            // Resetting to 0 lets the next run start from an empty bar. Otherwise its first +=
            // would push Value past Maximum.
            pbCleaner.Value = 0;
            // Analyze writes to lCleanSpace and clean writes to lCleanedSpace. Clean mode does not
            // blank lCleanSpace, so after an analyze followed by a clean both labels hold a
            // figure.
            if (analyze)
            {
                // The byte count is formatted once here and reused for whichever language is
                // shown.
                string thisMuch = GetFlexFilesize(cleanedBytes);
                if (german)
                {
                    lCleanSpace.Text = "Müll: " + thisMuch;
                }
                else
                {
                    lCleanSpace.Text = "Garbage: " + thisMuch;
                }
            }
            else
            {
                // The total counts only successful deletions, so it can be lower than the Garbage
                // figure of a preceding analyze even when nothing else changed on disk.
                if (german) { lCleanedSpace.Text = "Gelöscht: " + GetFlexFilesize(cleanedBytes); }
                else { lCleanedSpace.Text = "Cleaned: " + GetFlexFilesize(cleanedBytes); }
            }
        }



        #region IECleans
        /// <summary>
        /// Measures or deletes every file below Microsoft\Terminal Server Client\Cache in the local
        /// application data folder of every profile, not only the current user's. Files at every
        /// depth are removed, but the folders themselves stay in place.
        /// </summary>
        void ClearTerminalServerCache(int index, ref long cleanedBytes, bool analyze)
        {
            // Size found for this item alone across all profiles. It feeds the log line and the
            // row's column, while cleanedBytes carries the total for the whole run.
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // With C:\Users\name\AppData\Local, splitting on backslash gives C:, Users, name,
            // AppData, Local, so profilesRoot becomes C:\Users, the folder holding the profiles.
            // On the layout C:\Documents and Settings\name\Local Settings\Application Data it
            // becomes C:\Documents and Settings.
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            // Every top-level folder under the root is treated as a profile. Folders that lack the
            // target path are skipped by the Exists check below. This call sits outside any try,
            // so if the root cannot be listed the exception leaves this method and Cleaner.
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            // Only the last two parts of the current user's path are reused, for example AppData
            // and Local. The code therefore expects the special folder to sit exactly two levels
            // below the profile. For C:\Users\name\X\AppData\Local the part X would not be carried
            // over.
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // For the profile folder C:\Users\other this gives
                // C:\Users\other\AppData\Local\Microsoft\Terminal Server Client\Cache.
                string localApplicationPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Microsoft\\Terminal Server Client\\Cache";
                // A profile without the folder is skipped and adds nothing to tempSize.
                if (Directory.Exists(localApplicationPath))
                {
                    try
                    {
                        // AllDirectories includes the files of every subfolder. The list is taken
                        // once, so files created during the loop are not seen.
                        String[] allfiles = Directory.GetFiles(localApplicationPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            // If a listed file vanished after the listing, reading Length throws
                            // FileNotFoundException. The outer catch takes it, which also skips
                            // the remaining files of this profile.
                            FileInfo fi = new FileInfo(allfiles[j]);
                            // The size is read before the delete. tempSize grows for every listed
                            // file in either mode, while in clean mode cleanedBytes grows only
                            // after a delete succeeds. Example: files of 100 and 50 bytes with the
                            // 50-byte one locked give tempSize 150 but add only 100 to
                            // cleanedBytes.
                            tempSize += fi.Length;
                            long size = fi.Length;
                            // In analyze mode nothing on disk is touched, and each file counts
                            // toward the total as if it had been deleted.
                            if (!analyze)
                            {
                                // The inner try limits a failed delete, such as a file still in
                                // use, to that one file: the error is logged and the loop moves
                                // on.
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            // One log line per item, after all profiles, carrying the combined size rather than a
            // line per profile.
            if (!analyze) { Log("Cleaned Terminal Server Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Terminal Server Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            // A SubItems.Count of 1 means the row has only its label, so the size column is
            // created, and later runs overwrite it. Analyze writes [size] and clean writes -
            // [size]. The first run on a row always writes the plain [size] form, whatever the
            // mode.
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Same profile walk and counting as the terminal server cache, aimed at
        /// Microsoft\WebsiteCache under local application data; only files are removed.
        /// </summary>
        void ClearWebsiteCache(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // For C:\Users\other this gives
                // C:\Users\other\AppData\Local\Microsoft\WebsiteCache.
                string localApplicationPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Microsoft\\WebsiteCache";
                if (Directory.Exists(localApplicationPath))
                {
                    try
                    {
                        String[] allfiles = Directory.GetFiles(localApplicationPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    // Adding only after File.Delete returns keeps a failed delete
                                    // out of the run total, while this item's own figure in
                                    // tempSize still includes that file.
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            if (!analyze) { Log("Cleaned Website Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Website Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Measures or deletes the files under Microsoft\Windows\Burn in every profile's local
        /// application data folder. The subfolder tree is kept.
        /// </summary>
        void ClearBurningCache(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // For C:\Users\other this gives
                // C:\Users\other\AppData\Local\Microsoft\Windows\Burn.
                string localApplicationPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Microsoft\\Windows\\Burn";
                if (Directory.Exists(localApplicationPath))
                {
                    try
                    {
                        // A listing failure, for example a subfolder without read access, is
                        // caught by the outer catch. In that case none of this profile's files are
                        // counted, because GetFiles returns nothing partial.
                        String[] allfiles = Directory.GetFiles(localApplicationPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            if (!analyze) { Log("Cleaned Burning Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Burning Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Measures or deletes the files under Microsoft\Windows\Caches in every profile's local
        /// application data folder, using the same walk and counting as the methods above.
        /// </summary>
        void ClearGeneralCache(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // For C:\Users\other this gives
                // C:\Users\other\AppData\Local\Microsoft\Windows\Caches.
                string localApplicationPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Microsoft\\Windows\\Caches";
                if (Directory.Exists(localApplicationPath))
                {
                    try
                    {
                        String[] allfiles = Directory.GetFiles(localApplicationPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            if (!analyze) { Log("Cleaned General Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed General Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Covers two temp folders per profile, Local\Temp and LocalLow\Temp, and sums both into
        /// one tempSize, so the log and the row show a single combined figure.
        /// </summary>
        void ClearUserTemp(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // For C:\Users\other this gives C:\Users\other\AppData\Local\Temp, the first of
                // the two folders.
                string localApplicationPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Temp";
                if (Directory.Exists(localApplicationPath))
                {
                    try
                    {
                        String[] allfiles = Directory.GetFiles(localApplicationPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
                // pathParts[pathParts.Length - 2] is the AppData part, so this reaches the
                // LocalLow sibling of Local, for example C:\Users\name\AppData\LocalLow\Temp.
                string localLowPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\LocalLow\\Temp";
                // Checked independently of the first folder: a profile may have either, both or
                // neither.
                if (Directory.Exists(localLowPath))
                {
                    try
                    {
                        String[] allfiles = Directory.GetFiles(localLowPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            // Keeps adding to the same tempSize as the Local\Temp loop rather than
                            // starting a new count. Example: 3000 bytes in Local\Temp and 500 in
                            // LocalLow\Temp give 3500 for the profile.
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            // The logged size covers both temp folders of every profile.
            if (!analyze) { Log("Cleaned Temporary User Files: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Temporary User Files: [" + GetFlexFilesize(tempSize) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Unlike the methods above, this one starts from ApplicationData, the roaming folder, so
        /// the two reused parts are AppData and Roaming on the newer layout.
        /// </summary>
        void ClearFlashPlayerChache(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // C:\Users\name\AppData\Roaming splits into C:, Users, name, AppData, Roaming, so the
            // root is again C:\Users and the walk again covers every profile.
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // For C:\Users\other this gives C:\Users\other\AppData\Roaming\Adobe\Flash
                // Player\AssetCache.
                string flashPlayerPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Adobe\\Flash Player\\AssetCache";
                if (Directory.Exists(flashPlayerPath))
                {
                    try
                    {
                        String[] allfiles = Directory.GetFiles(flashPlayerPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            // The label in this log line differs from the method name; only the log text and the
            // row column show the result.
            if (!analyze) { Log("Cleaned Flash Player Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Flash Player Cache: [" + GetFlexFilesize(tempSize) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Also starts from the roaming folder and targets Apple Computer\Cookies in every profile.
        /// Every file under that folder counts, whatever its type.
        /// </summary>
        void ClearAppleCookies(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // pathParts is split before profilesRoot here. The order has no effect, since both
            // read the same path.
            string[] pathParts = path.Split("\\".ToCharArray());
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            foreach (string folder in allFolders)
            {
                // For C:\Users\other this gives C:\Users\other\AppData\Roaming\Apple
                // Computer\Cookies.
                string cookiesPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Apple Computer\\Cookies";
                if (Directory.Exists(cookiesPath))
                {
                    try
                    {

                        String[] allfiles = Directory.GetFiles(cookiesPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            // tempSize grows for every listed file, so in clean mode a locked file
                            // still appears in this row's figure even though it stays on disk.
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            if (!analyze) { Log("Cleaned Apple Cookies: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Apple Cookies: [" + GetFlexFilesize(tempSize) + "]"); }
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }

        /// <summary>
        /// Starts from the roaming folder and walks Macromedia\Flash Player in every profile.
        /// </summary>
        void ClearFlashCookies(int index, ref long cleanedBytes, bool analyze)
        {
            long tempSize = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string profilesRoot = path.Split("\\".ToCharArray())[0] + "\\" + path.Split("\\".ToCharArray())[1];
            String[] allFolders = Directory.GetDirectories(profilesRoot, "*", SearchOption.TopDirectoryOnly);
            string[] pathParts = path.Split("\\".ToCharArray());
            foreach (string folder in allFolders)
            {
                // The whole Flash Player folder is walked with all its subfolders, so every file
                // it holds is measured or deleted, not only a subset.
                string cookiesPath = folder + "\\" + pathParts[pathParts.Length - 2] + "\\" + pathParts[pathParts.Length - 1] + "\\Macromedia\\Flash Player";
                if (Directory.Exists(cookiesPath))
                {
                    try
                    {

                        String[] allfiles = Directory.GetFiles(cookiesPath, "*", SearchOption.AllDirectories);
                        for (int j = 0; j < allfiles.Length; j++)
                        {
                            FileInfo fi = new FileInfo(allfiles[j]);
                            // Sizes add up across all profiles, so a machine with three profiles
                            // holding 200 bytes each reports 600 for this row.
                            tempSize += fi.Length;
                            long size = fi.Length;
                            if (!analyze)
                            {
                                try
                                {
                                    System.IO.File.Delete(allfiles[j]);
                                    cleanedBytes = cleanedBytes + size;
                                }
                                catch (Exception exe)
                                { Log("Error: " + exe.Message); }
                            }
                            else { cleanedBytes = cleanedBytes + size; }
                        }
                    }
                    catch (Exception exe)
                    { Log("Error: " + exe.Message); }
                }
            }
            if (!analyze) { Log("Cleaned Flash Player Cookies: [" + GetFlexFilesize(tempSize) + "]"); }
            else { Log("Analyzed Flash Player Cookies: [" + GetFlexFilesize(tempSize) + "]"); }
            // The row is matched by index, so this handler writes its figure only into the Flash
            // Player Cookies row it was called for.
            if (lCleaner.Items[index].SubItems.Count == 1) { lCleaner.Items[index].SubItems.Add("[" + GetFlexFilesize(tempSize) + "]"); }
            else if (analyze) { lCleaner.Items[index].SubItems[1].Text = "[" + GetFlexFilesize(tempSize) + "]"; }
            else { lCleaner.Items[index].SubItems[1].Text = " - [" + GetFlexFilesize(tempSize) + "]"; }
        }
        #endregion
    }
}
