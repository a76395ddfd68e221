/*
 * Drives Form1's cleaner tab end to end. Each test lays out sized files and a registry value,
 * starts the form and ticks list rows by group tag and row text. It then presses Analyze or Clean,
 * waits for the result label and checks the sizes shown per row, the totals, the log and what is
 * left on disk. StartWithFiles is the shared setup. Run is the only wait for the background work:
 * it blanks a label and waits for the form to fill it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsDynamicRegistryTweaker;
using Xunit;

namespace TweakMe.Tests
{
    /// <summary>
    /// The cleaner runs over the stand-in drive of stubs/windows-env.sh, whose folder names hold
    /// the backslashes of the Windows paths.
    /// </summary>
    public class CleanerTests
    {
        /// <summary>
        /// The Registry Editor History row clears this key's LastKey value; StartWithFiles sets it
        /// on every start and the clean test expects it gone.
        /// </summary>
        const string Regedit = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Applets\\Regedit";
        static readonly string Users = Path.Combine(Ui.Drive, "C:\\Users");
        /// <summary>
        /// The backslash-joined relative path of the user's local app-data folder, under a profile
        /// folder named after Environment.UserName.
        /// </summary>
        static readonly string Local = Environment.UserName + "\\AppData\\Local\\";
        /// <summary>
        /// Path.Combine puts its own separator between Ui.Drive and a Windows-style name such as
        /// "C:\Windows\Temp". That name stays a single folder, so GetDirectoryName later returns it
        /// whole.
        /// </summary>
        static readonly string WindowsTemp = Path.Combine(Ui.Drive, "C:\\Windows\\Temp", "setup.tmp");
        static readonly string WindowsLog = Path.Combine(Ui.Drive, "C:\\Windows\\Logs", "setup.log");
        /// <summary>
        /// The Chrome Cache folder and the Chrome Default folder are sibling names here, not parent
        /// and child, so Place on one leaves the other's files alone.
        /// </summary>
        static readonly string WebsiteCache = Path.Combine(Users, Local + "Microsoft\\WebsiteCache", "site.dat");
        static readonly string ChromeCache = Path.Combine(Users, Local + "Google\\Chrome\\User Data\\Default\\Cache", "data_1");
        static readonly string ChromeHistory = Path.Combine(Users, Local + "Google\\Chrome\\User Data\\Default", "History");
        static readonly string ChromiumCache = Path.Combine(Users, Local + "Chromium\\User Data\\Default\\Cache", "data_1");
        static readonly string ChromiumHistory = Path.Combine(Users, Local + "Chromium\\User Data\\Default", "History");

        /// <summary>
        /// Deletes and recreates the file's folder before writing size zero bytes, so files left by
        /// earlier tests never add to the measured sizes. Any file written into that folder before
        /// calling Place is lost, which is why the extra Cookies and Thumbnails files are written
        /// after it.
        /// </summary>
        static void Place(string file, int size)
        {
            string folder = Path.GetDirectoryName(file);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(file, new byte[size]);
        }

        /// <summary>
        /// The group tag is needed because several browsers share row texts such as History; Single
        /// throws if no row or more than one matches.
        /// </summary>
        static ListViewItem Row(Form1 form, string group, string text)
        {
            return Ui.Find<ListView>(form, "lCleaner").Items.Cast<ListViewItem>().Single(i => (string)i.Group.Tag == group && i.Text == text);
        }

        /// <summary>
        /// Blanking the label first makes a non-empty text mean that this click has finished.
        /// Without it, the text from an earlier run would end the wait at once, as it would for the
        /// second clean in CleanDeletesWhatTheTickedRowsHoldOnly.
        /// </summary>
        static void Run(Form1 form, string button, string label)
        {
            Ui.Find<Label>(form, label).Text = "";
            Ui.Click(form, button);
            Ui.WaitFor(() => Ui.Find<Label>(form, label).Text != "");
        }

        /// <summary>
        /// Rows come in pairs of group tag and row text, and an odd count indexes past the end. The
        /// zeros in Ui.Settings keep out the update-check and restore-point prompts that StartTests
        /// turns on with a 1 in those places.
        /// </summary>
        static Form1 StartWithFiles(string language, params string[] rows)
        {
            Ui.Settings(0, 0, 1);
            // 1024, 2048 and 3072 bytes show as [1 KB], [2 KB] and [3 KB]; the 500-byte log is
            // only ever left unticked.
            Place(WindowsTemp, 1024);
            Place(WindowsLog, 500);
            Place(WebsiteCache, 2048);
            Place(ChromeCache, 3072);
            Registry.SetValue(Regedit, "LastKey", "HKEY_CURRENT_USER\\Software", RegistryValueKind.String);
            Form1 form = Ui.Start(language);
            // Ticking happens after the form starts, so the rows exist and Row finds them.
            for (int i = 0; i < rows.Length; i += 2) Row(form, rows[i], rows[i + 1]).Checked = true;
            return form;
        }

        [Fact]
        public void AnalyzeMeasuresTheTickedRowsAndDeletesNothing()
        {
            Ui.Run(() =>
            {
                // "-7" starts the form as Windows 7. Logs is left unticked, which keeps the
                // 500-byte log out of every total.
                Form1 form = StartWithFiles("-7", "win", "Temporary Windows Files", "win", "Website Cache",
                    "cr", "Temporary Internet Files", "win", "Registry Editor History");

                Run(form, "btnAnalyze", "lCleanSpace");

                // 1024 + 2048 + 3072 = 6144 bytes, shown as 6 KB; the registry row adds nothing.
                Assert.Equal("Garbage: 6 KB", Ui.Find<Label>(form, "lCleanSpace").Text);
                Assert.Equal("[1 KB]", Row(form, "win", "Temporary Windows Files").SubItems[1].Text);
                Assert.Equal("[2 KB]", Row(form, "win", "Website Cache").SubItems[1].Text);
                Assert.Equal("[3 KB]", Row(form, "cr", "Temporary Internet Files").SubItems[1].Text);
                // The registry row has no file size to report, so it shows N/A rather than a byte
                // count.
                Assert.Equal("[N/A]", Row(form, "win", "Registry Editor History").SubItems[1].Text);
                // An unticked row gets no size sub-item, only its own text.
                Assert.Single(Row(form, "win", "Logs").SubItems);
                // The progress bar is back at zero once the analysis has ended.
                Assert.Equal(0, Ui.Find<ProgressBar>(form, "pbCleaner").Value);
                Assert.Contains("Analyzed Chrome Temporary Internet Files: [3 KB]", Ui.Log(form));
                // Analyze only measures: every file and the registry value are still there.
                Assert.True(File.Exists(WindowsTemp) && File.Exists(WebsiteCache) && File.Exists(ChromeCache));
                Assert.NotNull(Registry.GetValue(Regedit, "LastKey", null));
            });
        }

        [Fact]
        public void CleanDeletesWhatTheTickedRowsHoldOnly()
        {
            Ui.Run(() =>
            {
                Form1 form = StartWithFiles("-7", "win", "Temporary Windows Files", "win", "Website Cache",
                    "cr", "Temporary Internet Files", "win", "Registry Editor History");

                Run(form, "btnClean", "lCleanedSpace");

                // Clean reports the same 6144 bytes as analysis would, this time as removed.
                Assert.Equal("Cleaned: 6 KB", Ui.Find<Label>(form, "lCleanedSpace").Text);
                Assert.Equal("[3 KB]", Row(form, "cr", "Temporary Internet Files").SubItems[1].Text);
                Assert.False(File.Exists(WindowsTemp) || File.Exists(WebsiteCache) || File.Exists(ChromeCache));
                Assert.Null(Registry.GetValue(Regedit, "LastKey", null));
                // The unticked Logs row keeps its file.
                Assert.True(File.Exists(WindowsLog));

                // A second run marks the rows as cleaned.
                Run(form, "btnClean", "lCleanedSpace");
                // The files are already gone, so the second clean measures nothing and marks the
                // row with 0 B.
                Assert.Equal(" - [0 B]", Row(form, "cr", "Temporary Internet Files").SubItems[1].Text);
            });
        }

        [Fact]
        public void EnglishChromeAndChromiumRowsReachTheirBrowsersCleanersAndCountEachFileOnce()
        {
            Ui.Run(() =>
            {
                // Place empties the Chrome Default folder first, so the Cookies and Thumbnails
                // files have to be written after this call.
                Place(ChromeHistory, 100);
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(ChromeHistory), "Cookies"), new byte[400]);
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(ChromeHistory), "Thumbnails"), new byte[500]);
                Place(ChromiumCache, 200);
                Place(ChromiumHistory, 300);
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(ChromiumHistory), "Cookies"), new byte[600]);
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(ChromiumHistory), "Thumbnails"), new byte[700]);
                // StartWithFiles only places files in other folders (Temp, Logs, WebsiteCache and
                // the Cache sibling), so the History, Cookies and Thumbnails files above survive
                // it.
                Form1 form = StartWithFiles("-7", "cr", "History", "cr", "Cookies", "cr", "Thumbnails",
                    "chromium", "History", "chromium", "Cookies", "chromium", "Thumbnails", "chromium", "Temporary Internet Files");

                Run(form, "btnAnalyze", "lCleanSpace");

                // Both roots that these cleaners visit are one folder here. History takes the
                // thumbnails too.
                Assert.Equal("[600 B]", Row(form, "cr", "History").SubItems[1].Text);
                // Chrome's 600 B is the 100-byte History plus the 500-byte Thumbnails, and
                // Chromium's 1000 B is 300 plus 700. Cookies and Thumbnails still show their own
                // 400 and 500, and 600 and 700 bytes.
                Assert.Equal("[400 B]", Row(form, "cr", "Cookies").SubItems[1].Text);
                Assert.Equal("[500 B]", Row(form, "cr", "Thumbnails").SubItems[1].Text);
                Assert.Equal("[1000 B]", Row(form, "chromium", "History").SubItems[1].Text);
                Assert.Equal("[600 B]", Row(form, "chromium", "Cookies").SubItems[1].Text);
                Assert.Equal("[700 B]", Row(form, "chromium", "Thumbnails").SubItems[1].Text);
                Assert.Equal("[200 B]", Row(form, "chromium", "Temporary Internet Files").SubItems[1].Text);
                // Temporary User Files is only listed in the win group, never under a browser.
                Assert.DoesNotContain(Ui.Find<ListView>(form, "lCleaner").Items.Cast<ListViewItem>(), i => i.Text == "Temporary User Files" && (string)i.Group.Tag != "win");
            });
        }

        [Fact]
        public void AnalyzeFindsTheProfilesWhereTheProfileFolderIsNotNamedAfterTheUser()
        {
            Ui.Run(() =>
            {
                // The real HOMEPATH is kept so the finally block can restore it for later tests.
                string homePath = Environment.GetEnvironmentVariable("HOMEPATH");
                // HOMEDRIVE and HOMEPATH name the user's own profile folder, here a renamed one.
                Environment.SetEnvironmentVariable("HOMEPATH", "\\Users\\Owner");
                // The Owner folder is created empty, while the Chrome cache still lies under the
                // folder named after Environment.UserName.
                Directory.CreateDirectory(Path.Combine(Ui.Drive, "C:\\Users\\Owner"));
                try
                {
                    Form1 form = StartWithFiles("-7", "cr", "Temporary Internet Files");

                    Run(form, "btnAnalyze", "lCleanSpace");

                    // The 3072-byte cache is still found although HOMEPATH points at Owner.
                    Assert.Equal("[3 KB]", Row(form, "cr", "Temporary Internet Files").SubItems[1].Text);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("HOMEPATH", homePath);
                }
            });
        }

        [Fact]
        public void GermanSelectAllAnalyzesEveryRow()
        {
            Ui.Run(() =>
            {
                Place(ChromeHistory, 100);
                Place(ChromiumCache, 200);
                // No rows are passed, so nothing is ticked until Select All.
                Form1 form = StartWithFiles("-deu");
                ListView list = Ui.Find<ListView>(form, "lCleaner");
                // The group keeps its "apps" key while its header is translated.
                Assert.Equal("Anwendungen", list.Groups["apps"].Header);

                Ui.Click(form, "btnSelectAll");
                Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));
                Run(form, "btnAnalyze", "lCleanSpace");

                // Only the German prefix is checked, because Select All also measures rows whose
                // size depends on the rest of the folder tree.
                Assert.StartsWith("Müll: ", Ui.Find<Label>(form, "lCleanSpace").Text);
                // The German History row got a size sub-item from the 100-byte History file.
                Assert.Equal(2, Row(form, "cr", "Verlauf").SubItems.Count);
                Assert.Equal("[3 KB]", Row(form, "cr", "Temporäre Internetdateien").SubItems[1].Text);
                Assert.Equal("[200 B]", Row(form, "chromium", "Temporäre Internetdateien").SubItems[1].Text);
                // The same 1024-byte file as in English, under the German row name.
                Assert.Equal("[1 KB]", Row(form, "win", "Temporäre Windowsdateien").SubItems[1].Text);
            });
        }
    }
}
