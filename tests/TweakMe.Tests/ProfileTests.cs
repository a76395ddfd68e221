/*
 * Covers Form1's profile buttons and the log's save item. Profiles are text files with one line
 * per tweak. They are saved and loaded through dialogs that Ui.Answering fills with a path, and it
 * returns the captions it answered. Every test begins with Start, which leaves tweak 0 unapplied
 * in the registry, so its check box state comes only from the test or a profile.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsDynamicRegistryTweaker;
using Xunit;

namespace TweakMe.Tests
{
    public class ProfileTests
    {
        const string Advanced = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced";

        /// <summary>
        /// Deletes any file left by an earlier run, so what is read back is what this test wrote.
        /// </summary>
        static string NewFile(string name)
        {
            string file = Path.Combine(Path.GetTempPath(), name);
            File.Delete(file);
            return file;
        }

        static Form1 Start()
        {
            Ui.Settings(0, 0, 1);
            // Tweak 0 not applied (EnableBalloonTips = 1).
            Registry.SetValue(Advanced, "EnableBalloonTips", 1, RegistryValueKind.DWord);
            // "-7" starts the form as Windows 7, the OS the default-profile button and the log are
            // expected to name.
            return Ui.Start("-7");
        }

        [Fact]
        public void ASavedProfileLoadsBackAndSaveAppliesWhatDiffersFromTheRegistry()
        {
            Ui.Run(() =>
            {
                string profile = NewFile("tweakme-profile.txt");
                Form1 form = Start();
                TreeView tree = Ui.Find<TreeView>(form, "treeView1");
                Ui.Node(form, "0").Checked = true;

                // The path answers the save dialog, whose caption is the only one raised.
                var captions = Ui.Answering(() => Ui.Click(form, "btnSaveProfile"), profile);
                Assert.Equal(new[] { "Save profile" }, captions);
                string[] lines = File.ReadAllLines(profile);
                // One line for every tweak node, counted as the children of each category.
                Assert.Equal(tree.Nodes.Cast<TreeNode>().Sum(n => n.Nodes.Count), lines.Length);
                // Tweak 0 is written with its id and 1 for checked.
                Assert.Contains("0:1", lines);

                Ui.Node(form, "0").Checked = false;
                captions = Ui.Answering(() => Ui.Click(form, "btnLoadProfile"), profile);
                Assert.Equal(new[] { "Load profile" }, captions);
                Assert.True(Ui.Node(form, "0").Checked);

                // Only tweak 0 differs from the registry, so Save writes its applied value alone.
                Ui.Click(form, "btnSave");
                // 0 is tweak 0's applied EnableBalloonTips value; Start had set 1.
                Assert.Equal(0, Registry.GetValue(Advanced, "EnableBalloonTips", null));
                // Every other tweak stands in the profile as the registry holds it.
                Assert.Single(Ui.Log(form).Split('\n'), l => l.Contains("Tweak: Enable - ") || l.Contains("Tweak: Disable - "));
                Assert.Contains("Tweak: Enable - 0", Ui.Log(form));
            });
        }

        [Fact]
        public void AProfileWithABadLineLoadsTheOthersAndSaysSo()
        {
            Ui.Run(() =>
            {
                string profile = NewFile("tweakme-bad-profile.txt");
                // Two good lines, one without an id and value, and one with an id that no tweak
                // has.
                File.WriteAllLines(profile, new[] { "0:1", "not a line", "9999:1", "2:1" });
                Form1 form = Start();

                // The path answers the open dialog and "OK" answers the message about the bad
                // lines.
                var captions = Ui.Answering(() => Ui.Click(form, "btnLoadProfile"), profile, "OK");

                // The second caption is the message about the bad lines, which shares the dialog's
                // caption.
                Assert.Equal(new[] { "Load profile", "Load profile" }, captions);
                Assert.True(Ui.Node(form, "0").Checked);
                Assert.True(Ui.Node(form, "2").Checked);
            });
        }

        [Fact]
        public void TheDefaultProfileChecksTheRecommendedTweaksOfTheOs()
        {
            Ui.Run(() =>
            {
                Form1 form = Start();
                Assert.Equal("Load - Windows 7", Ui.Find<Button>(form, "btnLoadDefaultProfile").Text);

                Ui.Click(form, "btnLoadDefaultProfile");

                TreeNode[] tweaks = Ui.Find<TreeView>(form, "treeView1").Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).ToArray();
                // A tweak is checked exactly when it is drawn green, so the default profile checks
                // precisely the green-marked tweaks.
                Assert.All(tweaks, t => Assert.Equal(t.ForeColor == Color.Green, t.Checked));
                Assert.Contains(tweaks, t => t.Checked);
                Assert.True(Ui.Node(form, "0").Checked);
            });
        }

        [Fact]
        public void TheLogsSaveWritesTheLog()
        {
            Ui.Run(() =>
            {
                string log = NewFile("tweakme-log.txt");
                Form1 form = Start();

                // The save item is reached through the log box's context menu and clicked
                // directly.
                var captions = Ui.Answering(() => ((ContextMenuStrip)Ui.Find<RichTextBox>(form, "rtbLog").ContextMenuStrip).Items["cMenuLogStripSaveItem"].PerformClick(), log);

                Assert.Equal(new[] { "Save log" }, captions);
                // The saved file holds the log's text exactly.
                Assert.Equal(Ui.Log(form), File.ReadAllText(log));
                Assert.Contains("OS: Windows 7", File.ReadAllText(log));
            });
        }
    }
}
