/*
 * Checks what Form1 shows and asks at startup: the title, the category tree for each OS switch,
 * language texts and settings under Ui.SettingsKey. It also covers the prompts for a missing .NET
 * Framework 3.5, a restore point and a new version. Ui.Answering collects the captions of the
 * dialogs raised while starting and answers them in order, so each expected array is the exact
 * sequence of prompts. Registry and environment changes that later tests rely on are undone in
 * finally blocks. VersionPage serves the update check's page from memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsDynamicRegistryTweaker;
using Xunit;

namespace TweakMe.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The Install value under this key decides whether the start asks for .NET Framework 3.5.
        /// </summary>
        const string Ndp35 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5";

        [Fact]
        public void StartWithWindows7ShowsTheTreeAndChecksAppliedTweaks()
        {
            Ui.Run(() =>
            {
                // No update check and no restore point, so the start raises no dialog.
                Ui.Settings(0, 0, 1);
                // Tweak 0 applied (EnableBalloonTips = 0), tweak 2 not (HideFileExt = 1).
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "EnableBalloonTips", 0, RegistryValueKind.DWord);
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "HideFileExt", 1, RegistryValueKind.DWord);
                Form1 form = null;
                var captions = Ui.Answering(() => form = Ui.Start("-7"));

                Assert.Empty(captions);
                // The title carries the version and the OS named by the switch.
                Assert.Equal("TweakMe! 1.1.0.7 - [Windows 7]", form.Text);
                TreeView tree = Ui.Find<TreeView>(form, "treeView1");
                // Ten categories for Windows 7, with Aero first.
                Assert.Equal(10, tree.Nodes.Count);
                Assert.Equal("Aero", tree.Nodes[0].Text);
                Assert.True(Ui.Node(form, "0").Checked);
                Assert.Equal("Disable Balloon Tips", Ui.Node(form, "0").Text);
                Assert.False(Ui.Node(form, "2").Checked);
                // The status count covers the tweaks of every OS, not only those shown.
                Assert.Equal("Tweaks (all OS): 171", form.Controls.Find("statusStrip1", true).OfType<StatusStrip>().Single().Items["toolStripStatusLabel2"].Text);
                Assert.Contains("OS: Windows 7", Ui.Log(form));
                Assert.Contains("Loading GUI: English", Ui.Log(form));
                Assert.Equal("Version 1.1.0.7", Ui.Find<Label>(form, "labelVersion").Text);
                Assert.Equal("Copyright © Example Author, 2011", Ui.Find<Label>(form, "labelCopyright").Text);
            });
        }

        [Fact]
        public void WindowsXpLeavesOutUserAccountControlAndAero()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-xp");
                TreeView tree = Ui.Find<TreeView>(form, "treeView1");

                Assert.EndsWith("[Windows XP]", form.Text);
                // Eight categories: the ten of Windows 7 without Aero and User Account Control.
                Assert.Equal(8, tree.Nodes.Count);
                Assert.DoesNotContain(tree.Nodes.Cast<TreeNode>(), n => n.Text == "Aero" || n.Text == "User Account Control");
                // Tweak 4 is for Windows XP only.
                Assert.Single(tree.Nodes.Find("4", true));
            });
        }

        [Fact]
        public void GermanSwitchSetsTheGermanTexts()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-deu");

                // One switch only: with the language given, Linux's kernel version is no Windows.
                Assert.EndsWith("[Unsupported OS]", form.Text);
                Assert.Equal("Speichern", Ui.Find<Button>(form, "btnSave").Text);
                Assert.Equal("Einstellungen", Ui.Find<TabPage>(form, "tbOptions").Text);
                Assert.Equal("Alle wählen", Ui.Find<Button>(form, "btnSelectAll").Text);
                // The log names the language in English whatever the GUI language is.
                Assert.Contains("Loading GUI: German", Ui.Log(form));
            });
        }

        [Fact]
        public void WithoutFramework35TheStartOffersTheDownloadAndEnds()
        {
            Ui.Run(() =>
            {
                // Default settings: the update check and the restore point would come next.
                Registry.CurrentUser.DeleteSubKeyTree("Software\\TweakMe", false);
                // The settings key is gone here, so defaults apply; had the start gone on, the
                // update check and restore point prompt would add captions.
                try
                {
                    // First the key is there but not installed, then it is missing.
                    Registry.SetValue(Ndp35, "Install", 0, RegistryValueKind.DWord);
                    // RunMain tells whether the program ended at the Framework check.
                    bool ended = false;
                    // "No" declines the download offer, and the run ends without showing the form.
                    var captions = Ui.Answering(() => ended = Ui.RunMain("-7"), "No");
                    Assert.Equal(new[] { ".NET Framework 3.5 missing" }, captions);
                    Assert.True(ended);

                    // A missing key is treated like Install set to 0.
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5");
                    captions = Ui.Answering(() => ended = Ui.RunMain("-deu"), "No");
                    // The caption follows the language switch.
                    Assert.Equal(new[] { ".NET Framework 3.5 fehlt" }, captions);
                    Assert.True(ended);
                }
                finally
                {
                    // Restores Install = 1 so every later start passes the Framework check.
                    Registry.SetValue(Ndp35, "Install", 1, RegistryValueKind.DWord);
                }
            });
        }

        [Fact]
        public void RestorePointAtStartIsCreatedThroughFrmRestore()
        {
            Ui.Run(() =>
            {
                // Only the restore point option is on.
                Ui.Settings(0, 1, 1);
                // The file where the created restore points are listed.
                string list = Path.Combine(Ui.Drive, "restorepoints.txt");
                File.Delete(list);

                // "Yes" accepts the restore point, "Create" confirms its name, and "OK" closes the
                // final message.
                var captions = Ui.Answering(() => Ui.Start("-7"), "Yes", "Create", "OK");

                Assert.Equal(new[] { "Restore Point?", "Create restore point", "Create restore point" }, captions);
                // Exactly one restore point, named TweakMe!.
                Assert.Equal(new[] { "TweakMe!" }, File.ReadAllLines(list));
            });
        }

        [Fact]
        public void OptionsAreSavedAndReadBackAtTheNextStart()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-7");
                Ui.Find<CheckBox>(form, "cRestorePoint").Checked = true;
                // Switching on and then off checks that each change is written, with the last one
                // kept: 0.
                Ui.Find<CheckBox>(form, "cAutoUpdate").Checked = true;
                Ui.Find<CheckBox>(form, "cAutoUpdate").Checked = false;
                // Disposing ends this form, so the next start reads only what the registry holds.
                form.Dispose();

                Assert.Equal(1, Registry.GetValue(Ui.SettingsKey, "RestorePointCreation", null));
                Assert.Equal(0, Registry.GetValue(Ui.SettingsKey, "AutoUpdateCheck", null));
                // RestorePointCreation is 1, so the start asks for a restore point; "No" skips it.
                var captions = Ui.Answering(() => form = Ui.Start("-7"), "No");
                Assert.Equal(new[] { "Restore Point?" }, captions);
                Assert.True(Ui.Find<CheckBox>(form, "cRestorePoint").Checked);
                Assert.False(Ui.Find<CheckBox>(form, "cAutoUpdate").Checked);
            });
        }

        [Fact]
        public void SettingsDefaultToOneWhereNoneAreSaved()
        {
            Ui.Run(() =>
            {
                // Without a settings key, each setting defaults to 1.
                Registry.CurrentUser.DeleteSubKeyTree("Software\\TweakMe", false);
                Form1 form = null;
                // The update check fails here (no network) and says nothing.
                var captions = Ui.Answering(() => form = Ui.Start("-7"), "No");

                Assert.Equal(new[] { "Restore Point?" }, captions);
                // The log shows the update check defaulting to 1.
                Assert.Contains("Settings: UpdateCheck 1", Ui.Log(form));
                // Colour highlighting also defaults to on.
                Assert.True(Ui.Find<CheckBox>(form, "cbUseColours").Checked);
            });
        }

        /// <summary>
        /// Serves the update check's version page from memory: WebClient asks WebRequest for
        /// the page's address, and this prefix answers it.
        /// </summary>
        class VersionPage : WebRequest, IWebRequestCreate
        {
            /// <summary>
            /// The page text the next request returns; null makes the request fail.
            /// </summary>
            public static string Text;
            /// <summary>
            /// The explicit static constructor runs before the first use of any static member, so
            /// assigning Text in a test registers the prefix, once per process.
            /// </summary>
            static VersionPage() { WebRequest.RegisterPrefix("http://www.softwarehub.example/", new VersionPage()); }
            /// <summary>
            /// Each request gets a fresh instance that reads the shared Text.
            /// </summary>
            public WebRequest Create(Uri uri) { return new VersionPage(); }
            /// <summary>
            /// WebRequest's own Proxy throws NotImplementedException, so a plain property stands in
            /// for it.
            /// </summary>
            public override IWebProxy Proxy { get; set; }
            public override WebResponse GetResponse()
            {
                // With no text the request fails as it would without a network, and the start
                // stays silent.
                if (Text == null) throw new WebException("no page");
                return new Page(Encoding.UTF8.GetBytes(Text));
            }

            class Page : WebResponse
            {
                readonly byte[] data;
                public Page(byte[] data) { this.data = data; }
                /// <summary>
                /// Reports the byte length, which can differ from the text's character count for
                /// non-ASCII UTF-8.
                /// </summary>
                public override long ContentLength { get { return data.Length; } }
                public override Stream GetResponseStream() { return new MemoryStream(data); }
            }
        }

        [Fact]
        public void UpdateCheckAtStartOffersTheHomepageOnlyForAnotherVersion()
        {
            Ui.Run(() =>
            {
                // Only the update check is on.
                Ui.Settings(1, 0, 1);
                try
                {
                    VersionPage.Text = "<p>Current Version: 1.1.0.7</p>";
                    Assert.Empty(Ui.Answering(() => Ui.Start("-7")));

                    VersionPage.Text = "<p>Current Version: 1.1.0.12</p>";
                    Assert.Equal(new[] { "New version available!" }, Ui.Answering(() => Ui.Start("-7"), "No"));

                    // A page without the label tells of no new version.
                    VersionPage.Text = "<html><body><h1>This page has moved</h1></body></html>";
                    Assert.Empty(Ui.Answering(() => Ui.Start("-7")));
                }
                finally
                {
                    // Resets the text so later starts find no page and raise no update prompt.
                    VersionPage.Text = null;
                }
            });
        }

        [Fact]
        public void ClosingTheWindowStopsTheCleanerThread()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-7");
                Ui.Click(form, "btnSelectAll");
                // Analyze is clicked without Run, so the cleaner thread is still working when the
                // form closes.
                Ui.Click(form, "btnAnalyze");
                // The worker thread is read from Form1's private field thr so the test can wait on
                // it.
                var thread = (System.Threading.Thread)typeof(Form1).GetField("thr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                form.Close();

                // The thread must end within 5000 ms of the close.
                Assert.True(thread.Join(5000));
                // The form is either disposed or hidden after Close.
                Assert.True(form.IsDisposed || !form.Visible);
            });
        }
    }
}
