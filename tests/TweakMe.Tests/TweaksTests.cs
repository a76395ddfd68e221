/*
 * Exercises Form1's tweak tree: selecting nodes for descriptions, ticking tweaks, pressing Save,
 * and checking the registry values, log lines and tree read back. A tweak starts checked when its
 * registry values already hold the applied data. Save writes the applied data for tweaks switched
 * on and the reverted data for tweaks switched off, and leaves an unchanged tweak alone, as tweak
 * 1 shows. Colour highlighting and the tree's rules for categories and dependent tweaks are
 * covered too. Their prompts are answered through Ui.Answering.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsDynamicRegistryTweaker;
using Xunit;

namespace TweakMe.Tests
{
    public class TweaksTests
    {
        const string Advanced = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced";
        const string Dwm = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\DWM";
        const string BitBucket = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\BitBucket";

        /// <summary>
        /// Null selects the first category node instead of a tweak.
        /// </summary>
        static void Select(Form1 form, string name)
        {
            TreeView tree = Ui.Find<TreeView>(form, "treeView1");
            tree.SelectedNode = name == null ? tree.Nodes[0] : Ui.Node(form, name);
        }

        [Fact]
        public void SelectingATweakShowsItsNameAndDescription()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-7");
                RichTextBox description = Ui.Find<RichTextBox>(form, "txtdescription");

                Select(form, "0");
                // The description starts with the tweak's name and ends with its text.
                Assert.StartsWith("Disable Balloon Tips", description.Text);
                Assert.EndsWith("Balloon tips are shown in the notification area above the clock and can be very annoying", description.Text);

                // A record of two values, with (newline) markers in its description.
                Select(form, "124");
                // Tweak 124 holds two registry values.
                Assert.StartsWith("Enable Aero (also on Home Basic)", description.Text);
                // Each (newline) marker becomes Environment.NewLine, and two in a row give the
                // blank line.
                Assert.Contains("requirements: " + System.Environment.NewLine + System.Environment.NewLine + "-DirectX 9 acceleration", description.Text);
                Assert.DoesNotContain("(newline)", description.Text);

                Select(form, null);
                // A category has no description, so the box is emptied.
                Assert.Equal("", description.Text);
            });
        }

        [Fact]
        public void SaveAppliesCheckedAndRevertsUncheckedTweaksOnly()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                // Starting state: tweak 0 applied (0), tweak 2 not (1), tweak 1's value 7 matching
                // neither, and tweak 140 not applied (0).
                Registry.SetValue(Advanced, "EnableBalloonTips", 0, RegistryValueKind.DWord);
                Registry.SetValue(Advanced, "HideFileExt", 1, RegistryValueKind.DWord);
                Registry.SetValue(Advanced, "DisableThumbnailCache", 7, RegistryValueKind.DWord);
                Registry.SetValue(BitBucket, "NukeOnDelete", 0, RegistryValueKind.DWord);
                Form1 form = Ui.Start("-7");

                // Tweak 0 is switched off and tweaks 2 and 140 switched on.
                Ui.Node(form, "0").Checked = false;
                Ui.Node(form, "2").Checked = true;
                // Disable Recycle Bin writes the value that Windows reads.
                Ui.Node(form, "140").Checked = true;
                // Save raises no dialog for these tweaks.
                var captions = Ui.Answering(() => Ui.Click(form, "btnSave"));

                Assert.Empty(captions);
                // Tweak 0 is reverted from 0 to 1, tweak 2 applied from 1 to 0, and tweak 140 from
                // 0 to 1.
                Assert.Equal(1, Registry.GetValue(Advanced, "EnableBalloonTips", null));
                Assert.Equal(0, Registry.GetValue(Advanced, "HideFileExt", null));
                Assert.Equal(1, Registry.GetValue(BitBucket, "NukeOnDelete", null));
                // Tweak 1 stayed unchecked, so its value is not touched.
                Assert.Equal(7, Registry.GetValue(Advanced, "DisableThumbnailCache", null));
                // The log names the direction and the tweak id of each change.
                Assert.Contains("Tweak: Disable - 0", Ui.Log(form));
                Assert.Contains("Tweak: Enable - 2", Ui.Log(form));
                Assert.DoesNotContain("Tweak: Disable - 1", Ui.Log(form));
                // The tree is read again from the registry.
                Assert.True(Ui.Node(form, "2").Checked);
                Assert.False(Ui.Node(form, "0").Checked);
            });
        }

        [Fact]
        public void BinaryTweakIsWrittenAsBytesAndReadBackChecked()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                const string preferences = "HKEY_CURRENT_USER\\Software\\Microsoft\\MediaPlayer\\Preferences";
                // One byte 1 means tweak 54 is not applied.
                Registry.SetValue(preferences, "SendUserGUID", new byte[] { 1 }, RegistryValueKind.Binary);
                Form1 form = Ui.Start("-7");
                // The stored byte differs from the applied data, so the tweak starts unchecked.
                Assert.False(Ui.Node(form, "54").Checked);

                Ui.Node(form, "54").Checked = true;
                Ui.Click(form, "btnSave");
                // Applied as a single zero byte, still binary.
                Assert.Equal(new byte[] { 0 }, Registry.GetValue(preferences, "SendUserGUID", null));
                Assert.True(Ui.Node(form, "54").Checked);

                Ui.Node(form, "54").Checked = false;
                Ui.Click(form, "btnSave");
                // Unchecking and saving writes the single byte 1 back.
                Assert.Equal(new byte[] { 1 }, Registry.GetValue(preferences, "SendUserGUID", null));
                Assert.False(Ui.Node(form, "54").Checked);
            });
        }

        [Fact]
        public void AeroTweakWritesEveryValueAndRestartsTheServiceOnYes()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                // Restarting the service writes "running" into this file; it is deleted first so
                // an old run can't pass the test.
                string service = Path.Combine(Ui.Drive, "services", "uxsms");
                File.Delete(service);
                // Only the last value holds its target; the first is a binary value longer than
                // its target data.
                Registry.SetValue(Dwm, "Composition", new byte[] { 1, 0 }, RegistryValueKind.Binary);
                // CompositionPolicy already holds its target value of 2.
                Registry.SetValue(Dwm, "CompositionPolicy", 2, RegistryValueKind.DWord);
                Form1 form = Ui.Start("-7");
                Assert.Equal("Enable Aero (also on Home Basic)", Ui.Node(form, "124").Text);
                // Composition's two bytes don't match, so the tweak starts unchecked.
                Assert.False(Ui.Node(form, "124").Checked);

                Ui.Node(form, "124").Checked = true;
                // "Yes" answers the restart prompt that a change to this tweak raises.
                var captions = Ui.Answering(() => Ui.Click(form, "btnSave"), "Yes");

                Assert.Equal(new[] { "Restart Aero service?" }, captions);
                // GetValue returns the int 1, so Composition was written as a DWORD over the old
                // binary value.
                Assert.Equal(1, Registry.GetValue(Dwm, "Composition", null));
                // The value already at its target stays 2.
                Assert.Equal(2, Registry.GetValue(Dwm, "CompositionPolicy", null));
                Assert.Equal("running", File.ReadAllText(service).Trim());
                Assert.True(Ui.Node(form, "124").Checked);
            });
        }

        [Fact]
        public void RevertingAeroOnNoRunsNoService()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                string service = Path.Combine(Ui.Drive, "services", "uxsms");
                File.Delete(service);
                // Both values at their targets, so the tweak starts checked.
                Registry.SetValue(Dwm, "Composition", 1, RegistryValueKind.DWord);
                Registry.SetValue(Dwm, "CompositionPolicy", 2, RegistryValueKind.DWord);
                Form1 form = Ui.Start("-7");
                Assert.True(Ui.Node(form, "124").Checked);

                Ui.Node(form, "124").Checked = false;
                var captions = Ui.Answering(() => Ui.Click(form, "btnSave"), "No");

                Assert.Equal(new[] { "Restart Aero service?" }, captions);
                // Reverting writes 0 to both values.
                Assert.Equal(0, Registry.GetValue(Dwm, "Composition", null));
                Assert.Equal(0, Registry.GetValue(Dwm, "CompositionPolicy", null));
                // "No" leaves the service alone, so no file is written.
                Assert.False(File.Exists(service));
            });
        }

        [Fact]
        public void CategoriesNeverStayCheckedAndUncheckingTweak83UnchecksTweak89()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-7");
                TreeView tree = Ui.Find<TreeView>(form, "treeView1");

                tree.Nodes[0].Checked = true;
                // A category node doesn't keep its check.
                Assert.False(tree.Nodes[0].Checked);

                Ui.Node(form, "83").Checked = true;
                Ui.Node(form, "89").Checked = true;
                Ui.Node(form, "83").Checked = false;
                // Unchecking tweak 83 also unchecks tweak 89.
                Assert.False(Ui.Node(form, "89").Checked);
            });
        }

        [Fact]
        public void ColoursAreTurnedOffAndOnAgainAndSaved()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-7");
                CheckBox colours = Ui.Find<CheckBox>(form, "cbUseColours");
                // With colours on, tweak 0 is drawn green.
                Assert.Equal(Color.Green, Ui.Node(form, "0").ForeColor);

                // Turning colours off asks to dismiss changes; "Yes" goes ahead.
                var captions = Ui.Answering(() => colours.Checked = false, "Yes");
                Assert.Equal(new[] { "Dismiss changes?" }, captions);
                Assert.NotEqual(Color.Green, Ui.Node(form, "0").ForeColor);
                // The setting is written at once, before any Save.
                Assert.Equal(0, Registry.GetValue(Ui.SettingsKey, "UseColorHighlighting", null));

                Ui.Answering(() => colours.Checked = true, "Yes");
                Assert.Equal(Color.Green, Ui.Node(form, "0").ForeColor);
                // Tweaks 0, 1 and 89 come back green, dark orange and red.
                Assert.Equal(Color.DarkOrange, Ui.Node(form, "1").ForeColor);
                Assert.Equal(Color.Red, Ui.Node(form, "89").ForeColor);
                Assert.Equal(1, Registry.GetValue(Ui.SettingsKey, "UseColorHighlighting", null));
            });
        }

        [Fact]
        public void DecliningToTurnColoursOffKeepsThem()
        {
            Ui.Run(() =>
            {
                Ui.Settings(0, 0, 1);
                Form1 form = Ui.Start("-7");
                CheckBox colours = Ui.Find<CheckBox>(form, "cbUseColours");

                // "No" to the prompt keeps colours on.
                var captions = Ui.Answering(() => colours.Checked = false, "No");

                Assert.Equal(new[] { "Dismiss changes?" }, captions);
                // The check box is set back, the colours stay, and the setting remains 1.
                Assert.True(colours.Checked);
                Assert.Equal(Color.Green, Ui.Node(form, "0").ForeColor);
                Assert.Equal(1, Registry.GetValue(Ui.SettingsKey, "UseColorHighlighting", null));
            });
        }
    }
}
