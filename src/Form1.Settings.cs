using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WindowsDynamicRegistryTweaker
{
    public partial class Form1 : Form
    {
        //Sprache: -en / -deu, sonst entscheidet LoadTweakerUI nach der Kultur
        bool german = false;
        bool langParEn = false;
        bool langParDeu = false;

        //Erkanntes OS: 1=windows xp, 2=windows vista, 3=windows 7
        int OSid;

        /// <summary>
        /// One entry per index of tweaks: 1 where the tree showed the tweak as applied when it was
        /// loaded, otherwise 0. btnSave_Click writes only the tweaks whose check differs.
        /// </summary>
        int[] tweaksStatusOnLoad;

        //Cleaner: der Thread und ob nur analysiert wird
        Thread thr;
        bool analyze;

        //Einstellungen (1 = an, 0 = aus)
        int AutoUpdateCheck;
        int RestorePointCreation;
        int UseColorHighlighting;
        bool showRecommendationsInColour = false;
        bool missingRightsErrorShown = false;

        /// <summary>
        /// The program's own key; the three settings are DWORD values named like their fields.
        /// </summary>
        const string settingsKey = "HKEY_CURRENT_USER\\Software\\TweakMe";

        private void LoadSettings()
        {
            AutoUpdateCheck = ReadSetting("AutoUpdateCheck", defaultAutoUpdateCheck);
            RestorePointCreation = ReadSetting("RestorePointCreation", defaultRestorePointCreation);
            UseColorHighlighting = ReadSetting("UseColorHighlighting", defaultUseColorHighlighting);
        }

        private int ReadSetting(string name, int defaultValue)
        {
            // GetValue returns null when the key is missing and defaultValue when only the value
            // is.
            object value = Registry.GetValue(settingsKey, name, defaultValue);
            if (value == null) return defaultValue;
            return (int)value;
        }

        private void SaveSettings()
        {
            Registry.SetValue(settingsKey, "AutoUpdateCheck", AutoUpdateCheck, RegistryValueKind.DWord);
            Registry.SetValue(settingsKey, "RestorePointCreation", RestorePointCreation, RegistryValueKind.DWord);
            Registry.SetValue(settingsKey, "UseColorHighlighting", UseColorHighlighting, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Writes one line "index:state" for each tweak node, the format LoadTreeView reads.
        /// </summary>
        private void btnSaveProfile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = german ? "Profil speichern" : "Save profile";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    List<string> lines = new List<string>();
                    foreach (TreeNode category in treeView1.Nodes)
                    {
                        foreach (TreeNode tweak in category.Nodes)
                        {
                            lines.Add(tweak.Name + ":" + (tweak.Checked ? 1 : 0));
                        }
                    }
                    File.WriteAllLines(dialog.FileName, lines.ToArray());
                    Log("Profile saved: " + dialog.FileName);
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
        }

        private void btnLoadProfile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = german ? "Profil laden" : "Load profile";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    LoadProfile(File.ReadAllLines(dialog.FileName));
                    Log("Profile loaded: " + dialog.FileName);
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The default profile checks every tweak that its record recommends (last field 0, shown
        /// green); LoadTreeView shows only those of the detected OS.
        /// </summary>
        private void btnLoadDefaultProfile_Click(object sender, EventArgs e)
        {
            List<string> lines = new List<string>();
            for (int j = 0; j < tweaks.Length; j++)
            {
                if (tweaks[j].EndsWith(";0")) lines.Add(j + ":1");
            }
            LoadProfile(lines.ToArray());
            Log("Profile loaded: " + btnLoadDefaultProfile.Text);
        }

        /// <summary>
        /// LoadTreeView overwrites tweaksStatusOnLoad with the profile, but btnSave_Click has to
        /// compare the checks with the registry, so the states read from it are kept.
        /// </summary>
        private void LoadProfile(string[] lines)
        {
            int[] statusInRegistry = tweaksStatusOnLoad;
            bool errorLoadingProfile = false;
            LoadTreeView(OSid, true, lines, ref errorLoadingProfile);
            tweaksStatusOnLoad = statusInRegistry;
            if (errorLoadingProfile)
            {
                if (german)
                {
                    MessageBox.Show("Einige Zeilen des Profils konnten nicht gelesen werden, die übrigen wurden geladen.", "Profil laden", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("Some lines of the profile could not be read, the others were loaded.", "Load profile", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void cMenuLogStripSaveItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = german ? "Log speichern" : "Save log";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    File.WriteAllText(dialog.FileName, rtbLog.Text);
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.Message);
                }
            }
        }
    }
}
