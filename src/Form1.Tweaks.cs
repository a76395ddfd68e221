/*
 * Backs the tweak tree and the cleaner list of the main form. It shows the selected tweak's text,
 * keeps check states consistent, writes tweak values to the registry, switches colour highlighting
 * and builds the cleaner list. Each tweak is a semicolon-separated record in `tweaks`, found
 * through the tree node's Name. ShowDescription and EnableRegTweak both read its fields by
 * position. Records of 12 fields or fewer are single-level; longer ones are multi-level, with a
 * level count in field 0 and five fields per level. The `german` flag picks between parallel
 * English and German fields and messages throughout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace WindowsDynamicRegistryTweaker
{
    /// <summary>
    /// The TweakMe! main form
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Fills the description box for the selected tree node. It shows the tweak's heading in
        /// red underlined type, two line breaks, then the description body in blue regular type.
        /// Root nodes get an empty box, and so do nodes whose text is listed in `categories`. Any
        /// exception, such as a non-numeric node Name or a record with too few fields, is swallowed
        /// and leaves the box as it was.
        /// </summary>
        private void ShowDescription(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Only child nodes carry a tweak index in their Name. Top-level nodes have no
                // Parent and just clear the box.
                if (e.Node.Parent != null)
                {
                    txtdescription.Text = null;
                    // The record is looked up through the tree's SelectedNode rather than e.Node.
                    // Both are the same node only when this runs for a selection change.
                    string[] split = tweaks[Int32.Parse(treeView1.SelectedNode.Name)].Split(";".ToCharArray());
                    int index = 0;
                    // A child node whose text matches a category name is treated as a grouping
                    // node with no description.
                    if (!categories.Contains(treeView1.SelectedNode.Text))
                    {
                        // Single-level layout: 2 key, 3 value name, 4 disable data, 5 enable data,
                        // 6 English heading, 7 value kind, 8 English body, 9 German heading, 10
                        // German body.
                        if (split.Length <= 12)
                        {
                            if (!german)
                            {
                                txtdescription.Text = split[6] + System.Environment.NewLine + System.Environment.NewLine;
                            }
                            else
                            {
                                txtdescription.Text = split[9] + System.Environment.NewLine + System.Environment.NewLine;
                            }
                        }
                        else
                        {
                            // Multi-level layout: field 0 holds the level count n, and levels take
                            // fields 3 to 2+5n in blocks of five. The text fields follow at 3+5n
                            // onward. For n = 2 the English heading is field 13, the English body
                            // 14, the German heading 15 and the German body 16.
                            index = Int32.Parse(split[0]);
                            if (!german)
                            {
                                // 8 + (n-1)*5 equals 3+5n, the first field after the last level
                                // block; for n = 3 that is field 18.
                                txtdescription.Text = split[8 + ((index - 1) * 5)] + System.Environment.NewLine + System.Environment.NewLine;
                            }
                            else
                            {
                                txtdescription.Text = split[10 + ((index - 1) * 5)] + System.Environment.NewLine + System.Environment.NewLine;
                            }
                        }
                        // Selecting the whole text, which so far is only the heading and its two
                        // line breaks, lets the font and colour below apply to it alone.
                        txtdescription.Select(0, txtdescription.Text.Length);
                        txtdescription.SelectionFont = new Font("Microsoft Sans Serif", 9, FontStyle.Underline);
                        txtdescription.SelectionColor = Color.Red;
                        // The same single-level or multi-level test as above picks which field
                        // holds the description body.
                        if (split.Length <= 12)
                        {

                            if (!german)
                            {
                                // Field 8 is the English body of a single-level record. Its
                                // literal "(newline)" markers stand for line breaks.
                                string s = split[8];
                                int newlines = 0;
                                int a = 0, b = -1;
                                // Counts the markers. Each IndexOf starts one past the previous
                                // hit, and the loop stops once IndexOf returns -1, which is not
                                // greater than b. For "A(newline)B(newline)C" the hits are at 1
                                // and 11, so newlines = 2.
                                a = s.IndexOf("(newline)", 0);
                                if (a >= 0)
                                    while (a > b)
                                    {
                                        ++newlines;
                                        b = a;
                                        a = s.IndexOf("(newline)", b + 1);
                                    }
                                // Every marker becomes Environment.NewLine, which is two
                                // characters on Windows.
                                s = s.Replace("(newline)", System.Environment.NewLine);
                                txtdescription.Text = txtdescription.Text + s;
                                // Selects just the body at the end of the text. The rich text box
                                // keeps each line break as a single character, so s.Length is
                                // reduced by one per marker. For the example, s is 7 characters
                                // long and the selection covers the last 5.
                                txtdescription.Select(txtdescription.Text.Length - (s.Length - newlines), s.Length - newlines);
                            }
                            else
                            {
                                // Field 10 is the German body of a single-level record. It gets
                                // the same marker counting and selection as the English branch.
                                string s = split[10];
                                int newlines = 0;
                                int a = 0, b = -1;
                                a = s.IndexOf("(newline)", 0);
                                if (a >= 0)
                                    while (a > b)
                                    {
                                        ++newlines;
                                        b = a;
                                        a = s.IndexOf("(newline)", b + 1);
                                    }
                                s = s.Replace("(newline)", System.Environment.NewLine);
                                txtdescription.Text = txtdescription.Text + s;
                                txtdescription.Select(txtdescription.Text.Length - (s.Length - newlines), s.Length - newlines);
                            }
                        }
                        else
                        {
                            if (!german)
                            {
                                // Multi-level English body at 9 + (index-1)*5, one past the
                                // English heading. For two levels that is field 14.
                                string s = split[9 + ((index - 1) * 5)];
                                int newlines = 0;
                                int a = 0, b = -1;
                                a = s.IndexOf("(newline)", 0);
                                if (a >= 0)
                                    while (a > b)
                                    {
                                        ++newlines;
                                        b = a;
                                        a = s.IndexOf("(newline)", b + 1);
                                    }
                                s = s.Replace("(newline)", System.Environment.NewLine);
                                txtdescription.Text = txtdescription.Text + s;
                                txtdescription.Select(txtdescription.Text.Length - (s.Length - newlines), s.Length - newlines);
                            }
                            else
                            {
                                // Multi-level German body at 11 + (index-1)*5, one past the German
                                // heading. For two levels that is field 16.
                                string s = split[11 + ((index - 1) * 5)];
                                int newlines = 0;
                                int a = 0, b = -1;
                                a = s.IndexOf("(newline)", 0);
                                if (a >= 0)
                                    while (a > b)
                                    {
                                        ++newlines;
                                        b = a;
                                        a = s.IndexOf("(newline)", b + 1);
                                    }
                                s = s.Replace("(newline)", System.Environment.NewLine);
                                txtdescription.Text = txtdescription.Text + s;
                                txtdescription.Select(txtdescription.Text.Length - (s.Length - newlines), s.Length - newlines);
                            }
                        }
                        // Applies to the body selection made just above, leaving the heading
                        // styled as set earlier.
                        txtdescription.SelectionFont = new Font("Microsoft Sans Serif", 9, FontStyle.Regular);
                        txtdescription.SelectionColor = Color.Blue;
                    }
                    else
                        txtdescription.Text = "";
                }
                else
                    txtdescription.Text = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs after a node's check box changes and enforces two rules on check states.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Top-level nodes can never stay checked. Unchecking here raises AfterCheck again, but
            // the node is then unchecked, so the recursion ends after one step.
            if ((e.Node.Level == 0) && (e.Node.Checked))
            {
                e.Node.Checked = false;
            }
            // Unchecking the node named "83" also unchecks any node named "89". Only direct
            // children of top-level nodes are searched.
            if (e.Node.Name == "83" && (!e.Node.Checked))
            {
                for (int i = 0; i < treeView1.Nodes.Count; i++)
                {
                    for (int j = 0; j < treeView1.Nodes[i].Nodes.Count; j++)
                    {
                        if (treeView1.Nodes[i].Nodes[j].Name == "89")
                        {
                            treeView1.Nodes[i].Nodes[j].Checked = false;
                        }
                    }
                }
            }
            // Processes pending window messages so the tree repaints right after the check change.
            Application.DoEvents();
        }

        /// <summary>
        /// Writes one tweak's registry values. A false `disable` writes the enable data and a true
        /// `disable` writes the disable data. `index` selects the record in `tweaks`.
        /// Registry.SetValue takes a full key path that starts with a root hive name, and creates
        /// the key when it is missing.
        /// </summary>
        private void EnableRegTweak(int index, bool disable)
        {
            // Splitting happens outside the try, so an index outside `tweaks` throws to the caller
            // instead of reaching the message handling below.
            string[] split = tweaks[index].Split(";".ToCharArray());
            try
            {
                // Multi-level records write every level in turn. Each level i uses key 3+5i, value
                // name 4+5i, disable data 5+5i, enable data 6+5i and kind 7+5i.
                if (split.Length > 12) // there are multi level tweaks
                {
                    // Field 0 gives the number of levels. A value larger than the record holds
                    // makes a field lookup throw inside the try.
                    int maxlvl = Int32.Parse(split[0]);
                    for (int i = 0; i < maxlvl; i++)
                    {
                        // The heading is logged only once per call, on the first level, even
                        // though every level is written.
                        if (i == 0) // first itteration // log in file
                        {
                            if (!disable) // write this in the log file
                            {
                                // 8 + 5*(maxlvl-1) is the English heading field that follows the
                                // last level block, the same field ShowDescription underlines.
                                Log("Enabled Tweak: " + split[8 + (5 * (maxlvl - 1))]);
                            }
                            else // write this in the log file
                            {
                                Log("Disabled Tweak: " + split[8 + (5 * (maxlvl - 1))]);
                            }
                        }
                        string data = "";
                        if (!disable)
                        {
                            data = split[6 + (5 * i)];
                        }
                        else
                        {
                            data = split[5 + (5 * i)];
                        }
                        // Kind codes: 1 binary, 2 DWORD, 3 expandable string, 4 multi-string, 5
                        // QWORD and 6 string. Any other code writes nothing for that level.
                        if (split[7 + (5 * i)] == "1")
                        {
                            // Binary tweaks store exactly one byte. Data outside 0 to 255, or
                            // non-numeric data, makes Convert.ToByte throw, and the catch handles
                            // it.
                            byte[] reg = { Convert.ToByte(data) };
                            Registry.SetValue(split[3 + (5 * i)], split[4 + (5 * i)], reg, RegistryValueKind.Binary);
                        }
                        else if (split[7 + (5 * i)] == "2")
                        {
                            // The string data is passed as is, and the registry API converts it to
                            // the numeric kind. Text that does not parse as a number throws into
                            // the catch.
                            Registry.SetValue(split[3 + (5 * i)], split[4 + (5 * i)], data, RegistryValueKind.DWord);
                        }
                        else if (split[7 + (5 * i)] == "3")
                        {
                            Registry.SetValue(split[3 + (5 * i)], split[4 + (5 * i)], data, RegistryValueKind.ExpandString);
                        }
                        else if (split[7 + (5 * i)] == "4")
                        {
                            // A multi-string value is written with a single entry holding the
                            // whole data field.
                            Registry.SetValue(split[3 + (5 * i)], split[4 + (5 * i)], new string[] { data }, RegistryValueKind.MultiString);
                        }
                        else if (split[7 + (5 * i)] == "5")
                        {
                            Registry.SetValue(split[3 + (5 * i)], split[4 + (5 * i)], data, RegistryValueKind.QWord);
                        }
                        else if (split[7 + (5 * i)] == "6")
                        {
                            Registry.SetValue(split[3 + (5 * i)], split[4 + (5 * i)], data, RegistryValueKind.String);
                        }
                    }
                }
                else //single-level tweak!
                {
                    // Single-level records use key 2, value name 3, disable data 4, enable data 5,
                    // heading 6 and kind 7.
                    string data = "";
                    if (!disable)
                    {
                        // The heading is logged before the write, so the log records the attempt
                        // even when SetValue then fails.
                        data = split[5];
                        Log("Enabled Tweak: " + split[6]);
                    }
                    else
                    {
                        data = split[4];
                        Log("Disabled Tweak: " + split[6]);
                    }
                    // The same kind codes as the multi-level branch, read from field 7.
                    if (split[7] == "1")
                    {
                        byte[] reg = { Convert.ToByte(data) };
                        Registry.SetValue(split[2], split[3], reg, RegistryValueKind.Binary);
                    }
                    else if (split[7] == "2")
                    {
                        Registry.SetValue(split[2], split[3], data, RegistryValueKind.DWord);
                    }
                    else if (split[7] == "3")
                    {
                        Registry.SetValue(split[2], split[3], data, RegistryValueKind.ExpandString);
                    }
                    else if (split[7] == "4")
                    {
                        Registry.SetValue(split[2], split[3], new string[] { data }, RegistryValueKind.MultiString);
                    }
                    else if (split[7] == "5")
                    {
                        Registry.SetValue(split[2], split[3], data, RegistryValueKind.QWord);
                    }
                    else if (split[7] == "6")
                    {
                        Registry.SetValue(split[2], split[3], data, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception type is matched by its full name. Missing rights get a friendly
                // message, and everything else is shown and logged.
                if (ex.GetType().ToString() == "System.UnauthorizedAccessException")
                {
                    // missingRightsErrorShown keeps a run of tweak writes from raising the rights
                    // warning once per tweak. After it is set, later access failures pass silently
                    // and are not logged.
                    if (!missingRightsErrorShown)
                    {
                        if (!german)
                        {
                            MessageBox.Show("You need administrator rights to apply the chosen tweak(s)!");
                        }
                        else
                        {
                            MessageBox.Show("Sie benötigen Administratorrechte um die gewählten Tweaks zu speichern");
                        }
                        missingRightsErrorShown = true;
                    }
                }
                else
                {
                    // Other failures, such as a bad byte value or an unreadable DWORD, are shown
                    // to the user and also written to the log with their source.
                    MessageBox.Show(ex.Message);
                    Log("Error: " + ex.Message + " Source: " + ex.Source);
                }
            }
        }

        /// <summary>
        /// Opens the donation web page with the shell's default handler.
        /// </summary>
        private void toolStripStatusLabel4_Click(object sender, EventArgs e)
        {
            // donation-link
            System.Diagnostics.Process.Start("http://www.tweakvendor.example/p/donations-spenden.html");
        }

        /// <summary>
        /// Switches colour highlighting of recommendations after the user confirms, because
        /// reloading the tweak tree discards any unapplied check changes.
        /// showRecommendationsInColour and UseColorHighlighting are updated together before
        /// LoadTweakerUI runs.
        /// </summary>
        private void cbUseColours_CheckedChanged(object sender, EventArgs e)
        {
            bool reload = true;
            // The ! binds before ==, so the body runs only when the checkbox state differs from
            // showRecommendationsInColour. When a "No" answer resets the checkbox, the re-raised
            // event finds the two equal again and does nothing, so the user is not asked twice.
            if (!cbUseColours.Checked == showRecommendationsInColour)
            {
                // UseColorHighlighting is the stored 1 or 0 form of the setting. If it already
                // matches the requested state, no prompt or reload happens, and the settings are
                // still saved below.
                if ((cbUseColours.Checked) && (UseColorHighlighting != 1))
                {
                    if (!german)
                    {
                        DialogResult result = MessageBox.Show("Once the list reloads using colours, all changes you have commited so far will be lost. Are you sure?",
                            "Dismiss changes?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        switch (result)
                        {
                            case DialogResult.Yes:
                                Log("Setting: UseColorHighlighting changed to 1");
                                showRecommendationsInColour = true;
                                UseColorHighlighting = 1;
                                LoadTweakerUI(reload);
                                break;
                            case DialogResult.No:
                                // Declining resets the checkbox. The event raised by that reset is
                                // stopped by the outer equality test.
                                cbUseColours.Checked = false;
                                break;
                        }
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show("Alle bisherigen Änderungen werden verworfen, wenn die Liste farbig neu geladen wird, sind Sie sicher?",
                            "Änderungen verwerfen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        switch (result)
                        {
                            case DialogResult.Yes:
                                Log("Setting: UseColorHighlighting changed to 1");
                                showRecommendationsInColour = true;
                                UseColorHighlighting = 1;
                                LoadTweakerUI(reload);
                                break;
                            case DialogResult.No:
                                cbUseColours.Checked = false;
                                break;
                        }
                    }
                }
                else if ((!cbUseColours.Checked) && (UseColorHighlighting != 0))
                {
                    if (!german)
                    {
                        DialogResult result = MessageBox.Show("Once the list reloads without colours, all changes you have commited so far will be lost. Are you sure?",
                            "Dismiss changes?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        switch (result)
                        {
                            case DialogResult.Yes:
                                Log("Setting: UseColorHighlighting changed to 0");
                                showRecommendationsInColour = false;
                                UseColorHighlighting = 0;
                                LoadTweakerUI(reload);
                                break;
                            case DialogResult.No:
                                // Declining to turn colours off re-checks the box, leaving both
                                // settings unchanged.
                                cbUseColours.Checked = true;
                                break;
                        }
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show("Alle bisherigen Änderungen werden verworfen, wenn die Liste ohne Farben neu geladen wird, sind Sie sicher?",
                            "Änderungen verwerfen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        switch (result)
                        {
                            case DialogResult.Yes:
                                Log("Setting: UseColorHighlighting changed to 0");
                                showRecommendationsInColour = false;
                                UseColorHighlighting = 0;
                                LoadTweakerUI(reload);
                                break;
                            case DialogResult.No:
                                cbUseColours.Checked = true;
                                break;
                        }
                    }
                }
                // Runs for each state change that gets past the outer test, including a declined
                // prompt, so the current values are persisted either way.
                SaveSettings();
            }
        }

		/// <summary>
		/// Opens the program's home page with the shell's default handler.
		/// </summary>
		void toolStripStatusLabel5_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.tweakvendor.example");
		}
        
        /// <summary>
        /// Rebuilds the cleaner list view. It creates the nine groups keyed by a short tag, adds
        /// every cleanable entry to its group with labels in the chosen language, then assigns each
        /// entry an icon from its group's tag. Any exception is logged instead of shown.
        /// </summary>
        private void LoadCleaner()
        {
            try
            {
                // Clear empties the items and columns, so repeated calls do not duplicate entries.
                lCleaner.Clear();
                // Two columns: the entry text and a size column.
                lCleaner.Columns.Add("column");
                lCleaner.Columns.Add("size");
                if (!german)
                {
                    // Each group's Tag equals its key. The icon loop at the end reads the Tag to
                    // choose an image, so a new group needs both a key here and a branch there.
                    lCleaner.Groups.Add("apps", "Applications").Tag = "apps";
                    lCleaner.Groups.Add("cr", "Chrome").Tag = "cr";
                    lCleaner.Groups.Add("chromium", "Chromium based browsers").Tag = "chromium";
                    lCleaner.Groups.Add("ff", "Firefox").Tag = "ff";
                    lCleaner.Groups.Add("ie", "Internet Explorer").Tag = "ie";
                    lCleaner.Groups.Add("op", "Opera").Tag = "op";
                    lCleaner.Groups.Add("sa", "Safari").Tag = "sa";
                    lCleaner.Groups.Add("var", "Various").Tag = "var";
                    lCleaner.Groups.Add("win", "Windows").Tag = "win";

                    // Groups are found through the key indexer. The same label can appear in
                    // several groups, such as the temporary internet files entry, so an entry is
                    // identified by its group and text together.
                    lCleaner.Items.Add("Terminal Server Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Website Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Burning Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("General Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Temporary User Files").Group = lCleaner.Groups["win"];
                    
                    lCleaner.Items.Add("Flash Player Cache").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Flash Player Cookies").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Apple Cookies").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Office History").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("Sticky Notes").Group = lCleaner.Groups["win"];
                    
                    lCleaner.Items.Add("Compatibility Cache").Group = lCleaner.Groups["ie"];
                    lCleaner.Items.Add("Cookies").Group = lCleaner.Groups["ie"];
                    lCleaner.Items.Add("Temporary Internet Files").Group = lCleaner.Groups["ie"];
                    // This entry belongs to the "sa" group even though it sits among the "ie"
                    // entries.
                    lCleaner.Items.Add("Temporary Internet Files").Group = lCleaner.Groups["sa"];
                    lCleaner.Items.Add("Internet History").Group = lCleaner.Groups["ie"];
                    
                    lCleaner.Items.Add("DAEMON Tools Cache (+History)").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("Temporary Windows Files").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Logs").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Prefetch").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Downloaded Program Files").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Downloaded Installations").Group = lCleaner.Groups["win"];
                    
                    lCleaner.Items.Add("ATI Driver Cache").Group = lCleaner.Groups["var"];
                    lCleaner.Items.Add("NVIDIA Driver Cache").Group = lCleaner.Groups["var"];
                    
                    lCleaner.Items.Add("Windows Update Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Recent History").Group = lCleaner.Groups["win"];
                    
                    lCleaner.Items.Add("Firefox Crash Reports").Group = lCleaner.Groups["ff"];
                    
                    lCleaner.Items.Add("OpenOffice Temporary Files").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Apple Installer Cache").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("TeraCopy History").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Adobe Update Cache").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("O&O Defrag Reports").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("Firefox User Cache").Group = lCleaner.Groups["ff"];
                    lCleaner.Items.Add("Firefox Update Cache").Group = lCleaner.Groups["ff"];
                    
                    lCleaner.Items.Add("Recycle Bin").Group = lCleaner.Groups["win"];
                    
                    lCleaner.Items.Add("Antivir Logs").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Antivir Reports").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Antivir Temporary Files").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("DVD Shrink Analysis Results").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("3DMark Vantage Cache").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("Ad-Aware Logs").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("Visual Studio 2008 History").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("Temporary Internet Files").Group = lCleaner.Groups["cr"];
                    lCleaner.Items.Add("History").Group = lCleaner.Groups["cr"];
                    lCleaner.Items.Add("Cookies").Group = lCleaner.Groups["cr"];
                    lCleaner.Items.Add("Thumbnails").Group = lCleaner.Groups["cr"];
                    
                    lCleaner.Items.Add("Temporary Internet Files").Group = lCleaner.Groups["op"];
                    
                    lCleaner.Items.Add("Open-/Save Dialogs' History").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Registry Editor History").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Windows Media Player History").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Wallpaper History").Group = lCleaner.Groups["win"];
                    
                    lCleaner.Items.Add("Autocomplete").Group = lCleaner.Groups["ie"]; //strange but true

                    lCleaner.Items.Add("History").Group = lCleaner.Groups["chromium"];
                    lCleaner.Items.Add("Cookies").Group = lCleaner.Groups["chromium"];
                    lCleaner.Items.Add("Thumbnails").Group = lCleaner.Groups["chromium"];
                    lCleaner.Items.Add("Temporary Internet Files").Group = lCleaner.Groups["chromium"];
                }
                else
                {
                    // The German branch builds the same nine groups with the same keys and tags,
                    // so the icon mapping below applies unchanged.
                    lCleaner.Groups.Add("apps", "Anwendungen").Tag = "apps";
                    lCleaner.Groups.Add("cr", "Chrome").Tag = "cr";
                    lCleaner.Groups.Add("chromium", "Chromium basierende Browser").Tag = "chromium";
                    lCleaner.Groups.Add("ff", "Firefox").Tag = "ff";
                    lCleaner.Groups.Add("ie", "Internet Explorer").Tag = "ie";
                    lCleaner.Groups.Add("op", "Opera").Tag = "op";
                    lCleaner.Groups.Add("sa", "Safari").Tag = "sa";
                    lCleaner.Groups.Add("var", "Sonstiges").Tag = "var";
                    lCleaner.Groups.Add("win", "Windows").Tag = "win";

                    lCleaner.Items.Add("Terminal Server Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Webseiten Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Brenn-Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Allgemeiner Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Temporäre Benutzerdateien").Group = lCleaner.Groups["win"];

                    lCleaner.Items.Add("Flash Player Cache").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Apple Installer Cache").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Flash Player Cookies").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Apple Cookies").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Office Verlauf").Group = lCleaner.Groups["apps"];
                    
                    lCleaner.Items.Add("Kurznotizen").Group = lCleaner.Groups["win"];

                    lCleaner.Items.Add("Kompatibilitätscache").Group = lCleaner.Groups["ie"];
                    lCleaner.Items.Add("Cookies").Group = lCleaner.Groups["ie"];
                    lCleaner.Items.Add("Temporäre Internetdateien").Group = lCleaner.Groups["ie"];
                    lCleaner.Items.Add("Temporäre Internetdateien").Group = lCleaner.Groups["sa"];
                    lCleaner.Items.Add("Internet Verlauf").Group = lCleaner.Groups["ie"];

                    lCleaner.Items.Add("DAEMON Tools Cache (+Verlauf)").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("Temporäre Windowsdateien").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Logs").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Prefetch").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Heruntergeladene Programmdateien").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Heruntergeladene Installationen").Group = lCleaner.Groups["win"];

                    lCleaner.Items.Add("ATI Treiber-Cache").Group = lCleaner.Groups["var"];
                    lCleaner.Items.Add("NVIDIA Treiber-Cache").Group = lCleaner.Groups["var"];

                    lCleaner.Items.Add("Windows Update Cache").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Verlauf").Group = lCleaner.Groups["win"];

                    lCleaner.Items.Add("Firefox Fehlerberichte").Group = lCleaner.Groups["ff"];

                    lCleaner.Items.Add("OpenOffice temporäre Dateien").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("TeraCopy Verlauf").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Adobe Update Cache").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("O&O Defrag Berichte").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("Firefox Benutzer Cache").Group = lCleaner.Groups["ff"];
                    lCleaner.Items.Add("Firefox Update Cache").Group = lCleaner.Groups["ff"];

                    lCleaner.Items.Add("Papierkorb").Group = lCleaner.Groups["win"];

                    lCleaner.Items.Add("Antivir Logs").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Antivir Berichte").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Antivir temporäre Dateien").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("DVD Shrink Analyseergebnisse").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("3DMark Vantage Cache").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("Ad-Aware Logs").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("Visual Studio 2008 Verlauf").Group = lCleaner.Groups["apps"];

                    lCleaner.Items.Add("Temporäre Internetdateien").Group = lCleaner.Groups["cr"];
                    lCleaner.Items.Add("Verlauf").Group = lCleaner.Groups["cr"];
                    lCleaner.Items.Add("Cookies").Group = lCleaner.Groups["cr"];
                    lCleaner.Items.Add("Thumbnails").Group = lCleaner.Groups["cr"];

                    lCleaner.Items.Add("Temporäre Internetdateien").Group = lCleaner.Groups["op"];

                    lCleaner.Items.Add("Datei öffnen-/speichern Dialog Verlauf").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Registry Editor Verlauf").Group = lCleaner.Groups["win"];
                    lCleaner.Items.Add("Windows Media Player Verlauf").Group = lCleaner.Groups["apps"];
                    lCleaner.Items.Add("Hintergrundbilder Verlauf").Group = lCleaner.Groups["win"];

                    lCleaner.Items.Add("Autovervollständigung").Group = lCleaner.Groups["ie"]; //strange but true

                    lCleaner.Items.Add("Verlauf").Group = lCleaner.Groups["chromium"];
                    lCleaner.Items.Add("Cookies").Group = lCleaner.Groups["chromium"];
                    lCleaner.Items.Add("Thumbnails").Group = lCleaner.Groups["chromium"];
                    lCleaner.Items.Add("Temporäre Internetdateien").Group = lCleaner.Groups["chromium"];
                }
                // Walks every group and gives its entries the image for that group's tag: ie 0, ff
                // 1, win 2, apps 3, var 4, cr 5, op 6, sa 7, chromium 8. A group with any other
                // tag would leave its entries at the default image.
                for (int i = 0; i < lCleaner.Groups.Count; i++)
                {
                    for (int j = 0; j < lCleaner.Groups[i].Items.Count; j++)
                    {
                        if (lCleaner.Groups[i].Tag.ToString() == "ie")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 0;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "ff")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 1;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "win")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 2;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "apps")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 3;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "var")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 4;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "cr")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 5;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "op")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 6;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "sa")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 7;
                        }
                        else if (lCleaner.Groups[i].Tag.ToString() == "chromium")
                        {
                            lCleaner.Groups[i].Items[j].ImageIndex = 8;
                        }
                    }
                }
                // Column widths are fitted to the content after all entries exist.
                lCleaner.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                // Sorts the entries according to the list view's Sorting setting, so their
                // on-screen order can differ from the order they were added in.
                lCleaner.Sort();
            }
            catch (Exception ex)
            {
                // Failures while building the list are only logged, which can leave it partly
                // filled.
                Log("Error: " + ex.Message);
            }
        }
    }
}
