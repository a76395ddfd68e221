/*
 * Runs the main window's start-up and save flow. Run loads the settings, builds the tweak tree
 * through LoadTweakerUI and LoadTreeView, and checks for the framework. It then may check for
 * updates, fills the cleaner and about tabs, and may offer a restore point. LoadTreeView parses
 * each entry of tweaks, lists the ones that match the detected OS id under their category, and
 * stores each listed tweak's ticked state in tweaksStatusOnLoad, indexed by the same number it
 * puts in the node's Name. btnSave_Click later compares the tree with that array, passes only the
 * changed tweaks to EnableRegTweak, and reloads the tree so the array matches the registry again.
 * The german flag, chosen on the first load, selects German or English for the shown texts and
 * dialogs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Security.Principal;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Linq;

namespace WindowsDynamicRegistryTweaker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Applies the changes the user made in the tree. Each tweak node's checked state is
        /// compared with tweaksStatusOnLoad, the state recorded when the tree was last built, and
        /// only a tweak whose state differs is passed to EnableRegTweak. An unticked node whose
        /// recorded state is not 0 is called with true; a ticked node whose recorded state is not 1
        /// is called with false. For example, a node ticked now but recorded as 0 gives
        /// EnableRegTweak(index, false) and an Enable log entry.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                bool aero = false;

                // Only the second tree level is visited. The roots are category nodes, and their
                // children are the tweaks, whose Name holds the tweak's index into tweaks as set
                // by LoadTreeView.
                for (int i = 0; i < treeView1.Nodes.Count; i++)
                {
                    for (int j = 0; j < treeView1.Nodes[i].Nodes.Count; j++)
                    {
                        TreeNode currentNode = treeView1.Nodes[i].Nodes[j];
                        if (!currentNode.Checked)
                        {
                            // The parsed node name is the tweak index, so it selects both the
                            // recorded state here and the tweak that EnableRegTweak writes.
                            if (this.tweaksStatusOnLoad[int.Parse(currentNode.Name)] != 0)
                            {
                                // Indices 124 and 125 are the only ones that set the aero flag.
                                // Apart from that flag, the call is the same as in the else
                                // branch.
                                if (int.Parse(currentNode.Name) == 124 || int.Parse(currentNode.Name) == 125)
                                {
                                    aero = true;
                                    EnableRegTweak(int.Parse(currentNode.Name), true);
                                }
                                else
                                {
                                    EnableRegTweak(int.Parse(currentNode.Name), true);
                                }
                                // The log entry is written only after EnableRegTweak returns. If a
                                // write throws, that tweak is not logged, the loop stops, and
                                // tweaks written before it stay changed.
                                Log("Tweak: Disable - " + currentNode.Name);
                            }
                        }
                        else if (currentNode.Checked)
                        {
                            if (this.tweaksStatusOnLoad[int.Parse(currentNode.Name)] != 1)
                            {
                                if (int.Parse(currentNode.Name) == 124 || int.Parse(currentNode.Name) == 125)
                                {
                                    aero = true;
                                    EnableRegTweak(int.Parse(currentNode.Name), false);
                                }
                                else
                                {
                                    EnableRegTweak(int.Parse(currentNode.Name), false);
                                }
                                Log("Tweak: Enable - " + currentNode.Name);
                            }
                        }

                    }
                }
                // The German and English branches differ only in the prompt text. Both restart the
                // service only when an aero tweak changed and the user answers Yes.
                if (german)
                {
                    if (aero)
                    {
                        DialogResult dialogResult = MessageBox.Show("Sie haben Aero aktiviert/deaktiviert, wollen sie den Service neustarten um die Aero Einstellungen ohne einen Neustart des Systems zu übernehmen?", "Aero Service neustarten?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dialogResult == DialogResult.Yes)
                        {
                            // The service is stopped and then started with the net command through
                            // the shell. WaitForExit blocks the UI thread until each command ends,
                            // so the start is not issued while the stop is still running.
                            Process p = new Process();
                            p.StartInfo.FileName = "net";
                            p.StartInfo.Arguments = "stop uxsms";
                            p.StartInfo.UseShellExecute = true;
                            p.Start();
                            p.WaitForExit();

                            // The same Process object is started a second time. Start launches a
                            // new process from the StartInfo as it is now, with the new arguments.
                            p.StartInfo.FileName = "net";
                            p.StartInfo.Arguments = "start uxsms";
                            p.StartInfo.UseShellExecute = true;

                            p.Start();
                            p.WaitForExit();
                        }
                    }
                }
                else
                {
                    if (aero)
                    {
                        DialogResult dialogResult = MessageBox.Show("You enabled/disabled Aero, do you want to restart the service now to apply the new Aero settings without rebooting your machine?", "Restart Aero service?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dialogResult == DialogResult.Yes)
                        {
                            Process p = new Process();
                            p.StartInfo.FileName = "net";
                            p.StartInfo.Arguments = "stop uxsms";
                            p.StartInfo.UseShellExecute = true;
                            p.Start();
                            p.WaitForExit();

                            p.StartInfo.FileName = "net";
                            p.StartInfo.Arguments = "start uxsms";
                            p.StartInfo.UseShellExecute = true;

                            p.Start();
                            p.WaitForExit();
                        }
                    }
                }
                // The applied picture is shown, and DoEvents lets the form paint it before the
                // reload below blocks the UI thread.
                this.picTweaksApplied.Visible = true;
                Application.DoEvents();
                // The reload rebuilds the tree from the registry and refills tweaksStatusOnLoad.
                // The next save therefore compares against the values just written, not the
                // snapshot taken before this save.
                LoadTweakerUI(true);
                this.picTweaksApplied.Visible = false;
            }
            catch (Exception ex)
            {
                // A failure in EnableRegTweak or in the service restart ends the save here and is
                // only logged. The reload is skipped, so tweaksStatusOnLoad keeps the state from
                // the last tree build.
                Log("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Application.Exit closes all forms, which raises Form1_FormClosing with
        /// ApplicationExitCall as the close reason.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Opens the update web page through the shell, which uses the default browser.
        /// </summary>
        private void toolStripStatusLabel3_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://tweaker-home.example/p/tweak-me.html");
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Aborts the thread held in thr. Any exception here, for instance from a null thr,
                // is ignored so that closing goes on.
                thr.Abort();
            }
            catch (Exception exc)
            {
            }
            // Application.Exit closes every form again with this reason; calling it once more
            // from there never ends.
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();
        }

        /// <summary>
        /// The start-up sequence. The order matters. Settings are loaded first because the colour,
        /// update and restore-point options read below come from them. LoadTweakerUI runs before
        /// CheckFramework because it sets german, which chooses the language of the framework
        /// dialog.
        /// </summary>
        private void Run(object sender, EventArgs e)
        {
            // Turns off the WinForms check that throws when a control is used from a thread other
            // than the one that created it. With this off, such access no longer raises that
            // exception.
            Control.CheckForIllegalCrossThreadCalls = false;
            LoadSettings();
            // Only the value 1 turns colour highlighting on; any other stored value turns it off.
            // showRecommendationsInColour has to be set before LoadTweakerUI builds the tree,
            // because LoadTreeView reads it for every node.
            if (this.UseColorHighlighting == 1)
            {
                this.cbUseColours.Checked = true;
                this.showRecommendationsInColour = true;
            }
            else
            {
                this.cbUseColours.Checked = false;
                this.showRecommendationsInColour = false;
            }
            Log("Settings: UpdateCheck " + this.AutoUpdateCheck.ToString());
            Log("Settings: RestorePointCreation " + this.RestorePointCreation.ToString());
            Log("Settings: ColorHighlighting " + this.UseColorHighlighting.ToString());
            // The first, full load. It picks the language, detects the OS, builds the tree, sets
            // the control texts and may offer a restart with administrator rights.
            LoadTweakerUI(false);
            DialogResult dialogResult;
            try
            {
                // CheckFramework catches its own errors. This catch takes failures raised while
                // the call itself is being prepared, such as an assembly the method needs failing
                // to load. .NET reports those at the call site, not inside the method's try.
                CheckFramework();
            }
            catch (Exception exc)
            {
                Log("Error: framework detection failed due to missing references, framework missing");
                if (german)
                {
                    dialogResult = MessageBox.Show("Dieses Programm benötigt .NET Framework 3.5 um zu funktionieren. Wollen Sie .NET Framework 3.5 jetzt herunterladen?", ".NET Framework 3.5 fehlt", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    switch (dialogResult)
                    {
                        case DialogResult.Yes:
                            // Yes opens the download page and exits the application, and No only
                            // exits. In the English branch below, Yes closes this form instead.
                            System.Diagnostics.Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6&displaylang=de");
                            Application.Exit();
                            break;
                        case DialogResult.No:
                            Application.Exit();
                            break;
                    }
                }
                else
                {
                    dialogResult = MessageBox.Show("This application requires .NET Framework 3.5 to work properly. Do you want to download .NET Framework 3.5 now?", ".NET Framework 3.5 missing", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    switch (dialogResult)
                    {
                        case DialogResult.Yes:
                            System.Diagnostics.Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6&displaylang=en");
                            this.Close();
                            break;
                        case DialogResult.No:
                            Application.Exit();
                            break;
                    }
                }
            }
            // Application.Exit above has closed the form; a dialog shown after it would take the
            // quit message away from the main loop, which would then never end.
            if (IsDisposed) return;
            // Each of these start-up options runs only when its setting is exactly 1. The update
            // check is given the language flag.
            if (AutoUpdateCheck == 1)
            {
                Updater.CheckForUpdate(german);
            }
            // LoadCleaner and LoadAbout fill the other tabs. LoadAbout also copies the loaded
            // settings into the option check boxes.
            LoadCleaner();
            LoadAbout();
            // The restore-point prompt comes last, after all tabs are filled.
            if (this.RestorePointCreation == 1)
            {
                RestorePoint();
            }
        }

        /// <summary>
        /// Asks FrameWorkDetector for the installed framework versions. It offers the download page
        /// when no returned element equals "3.5" exactly, or when the detection throws. Contains on
        /// the array compares whole elements, so a longer string that merely includes 3.5 does not
        /// count. In every branch, Yes opens the page and closes the form, and No exits the
        /// application.
        /// </summary>
        private void CheckFramework()
        {
            try
            {
                string[] frameworks = FrameWorkDetector.GetExistingFrameworks();
                if (!frameworks.Contains("3.5"))
                {
                    DialogResult dialogResult;
                    if (german)
                    {
                        dialogResult = MessageBox.Show("Dieses Programm benötigt .NET Framework 3.5 um zu funktionieren. Wollen Sie .NET Framework 3.5 jetzt herunterladen?", ".NET Framework 3.5 fehlt", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        switch (dialogResult)
                        {
                            case DialogResult.Yes:
                                System.Diagnostics.Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6&displaylang=de");
                                Close();
                                break;
                            case DialogResult.No:
                                Application.Exit();
                                break;
                        }
                    }
                    else
                    {
                        dialogResult = MessageBox.Show("This application requires .NET Framework 3.5 to work properly. Do you want to download .NET Framework 3.5 now?", ".NET Framework 3.5 missing", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        switch (dialogResult)
                        {
                            case DialogResult.Yes:
                                System.Diagnostics.Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6&displaylang=en");
                                Close();
                                break;
                            case DialogResult.No:
                                Application.Exit();
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure of the detection is handled the same way as a missing 3.5 entry.
                if (german)
                {
                    DialogResult dialogResult = MessageBox.Show("Dieses Programm benötigt .NET Framework 3.5 um zu funktionieren. Wollen Sie .NET Framework 3.5 jetzt herunterladen?", ".NET Framework 3.5 fehlt", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    switch (dialogResult)
                    {
                        case DialogResult.Yes:
                            System.Diagnostics.Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6&displaylang=de");
                            Close();
                            break;
                        case DialogResult.No:
                            Application.Exit();
                            break;
                    }
                }
                else
                {
                    DialogResult dialogResult = MessageBox.Show("This application requires .NET Framework 3.5 to work properly. Do you want to download .NET Framework 3.5 now?", ".NET Framework 3.5 missing", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    switch (dialogResult)
                    {
                        case DialogResult.Yes:
                            System.Diagnostics.Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6&displaylang=en");
                            Close();
                            break;
                        case DialogResult.No:
                            Application.Exit();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks whether to create a restore point. On Yes it shows frmRestore modally with the
        /// language flag, and Run waits until that dialog closes. No does nothing.
        /// </summary>
        private void RestorePoint()
        {

            if (!german)
            {
                DialogResult dialogResult = MessageBox.Show("Do you want to create a restore point?", "Restore Point?", MessageBoxButtons.YesNo);

                switch (dialogResult)
                {
                    case DialogResult.Yes:
                        frmRestore fr = new frmRestore(german);
                        fr.ShowDialog();
                        break;
                }
            }
            else
            {
                DialogResult dialogResult = MessageBox.Show("Soll ein Wiederherstellungspunkt erstellt werden?", "Wiederherstellungspunkt?", MessageBoxButtons.YesNo);

                switch (dialogResult)
                {
                    case DialogResult.Yes:
                        frmRestore fr = new frmRestore(german);
                        fr.ShowDialog();
                        break;
                }
            }
        }
        /// <summary>
        /// Appends one line to the log box, made of the current time in the current culture's
        /// format and the entry. Text is reassigned with the new line added, so the box keeps the
        /// whole history since start.
        /// </summary>
        private void Log(string entry)
        {
            rtbLog.Text += DateTime.Now + ": " + entry + Environment.NewLine;
        }

        /// <summary>
        /// Fills the about tab from the assembly attributes. It sets the two option check boxes
        /// from the settings, treating only the value 1 as on.
        /// </summary>
        private void LoadAbout()
        {
            this.labelProductName.Text = this.AssemblyProduct;
            this.labelVersion.Text = "Version " + this.AssemblyVersion;
            this.labelCopyright.Text = this.AssemblyCopyright;
            if (AutoUpdateCheck == 1)
            {
                this.cAutoUpdate.Checked = true;
            }
            else
            {
                this.cAutoUpdate.Checked = false;
            }
            if (this.RestorePointCreation == 1)
            {
                this.cRestorePoint.Checked = true;
            }
            else
            {
                this.cRestorePoint.Checked = false;
            }
        }

        #region Assemblyattribute

        /// <summary>
        /// Falls back to the executable's name when the title attribute is missing or empty.
        /// CodeBase is a file URI, and GetFileNameWithoutExtension keeps only the part after the
        /// last slash. For an assembly whose path ends in Tool.exe, this returns Tool.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If at least one Title attribute is found
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Version.ToString returns all four parts, for example 1.2.0.0. The title bar, the log and
        /// the about tab show this value.
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyDescription
        {
            get
            {
                // Get all Description attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                // Get all Company attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion
        /// <summary>
        /// Launches whatever the link label's text holds through the shell, so the label's text
        /// must be something the shell can open.
        /// </summary>
        private void linkURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(this.linkURL.Text);
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://icon-artist.example/");
        }

        /// <summary>
        /// Builds the tweaks tab. With reload false it does the one-time setup: window title,
        /// language choice, German category names, OS detection with the tree build, control texts
        /// and the administrator check. With reload true, as after a save, it only repeats the OS
        /// detection and rebuilds the tree. Any exception is logged, and the rest of the setup is
        /// skipped.
        /// </summary>
        private void LoadTweakerUI(bool reload)
        {
            try
            {
                if (!reload)
                {
                    this.Text = this.AssemblyTitle + " " + this.AssemblyVersion;
                    Log("Loading: " + this.AssemblyTitle + " Version: " + this.AssemblyVersion);
                    // InstalledUICulture is the UI language the OS was installed with, not the
                    // user's current UI culture. Its name, such as de-DE or de-AT, is matched by
                    // substring.
                    string ci = System.Globalization.CultureInfo.InstalledUICulture.ToString();
                    // Without a language option the installed culture decides. When both langParEn
                    // and langParDeu are set, German wins because it is tested first.
                    if (!langParEn && !langParDeu)
                    {
                        if (ci.Contains("de")) german = true;
                        else german = false;
                    }
                    else
                    {
                        if (langParDeu) german = true;
                        else if (langParEn) german = false;
                    }
                    if (german)
                    {
                        // Only these category indices get German names. The rest keep their
                        // original text in both languages. They are set before the tree is
                        // built, so its category nodes show them from the first load on.
                        this.categories[3] = "Geschwindigkeit";
                        this.categories[4] = "Sicherheit";
                        this.categories[5] = "Benutzerkontensteuerung";
                        this.categories[8] = "Sicherheitscenter";
                    }

                    // Maps the OS version to OSid: 5.1 gives 1, 6.0 gives 2 and 6.1 gives 3.
                    // overrideOSID forces an id, but each branch tests the real version first. So
                    // on a 5.1 system an override of 3 still gives 1, while on a 6.1 system an
                    // override of 2 gives 2. Any other version without an override builds no tree
                    // and leaves OSid unchanged.
                    int version = Environment.OSVersion.Version.Major;
                    int minVersion = Environment.OSVersion.Version.Minor;
                    if ((version == 5 && minVersion == 1) || overrideOSID == 1)
                    {
                        this.OSid = 1;
                        bool errorLoadingProfile = false;
                        LoadTreeView(1, false, null, ref errorLoadingProfile);
                        // reload is false throughout this branch, so the OS suffix is added to the
                        // title set above.
                        if (!reload) this.Text += " - [Windows XP]";
                        Log("OS: Windows XP");
                    }
                    else if ((version == 6 && minVersion == 0) || overrideOSID == 2)
                    {
                        this.OSid = 2;
                        bool errorLoadingProfile = false;
                        LoadTreeView(2, false, null, ref errorLoadingProfile);
                        if (!reload) this.Text += " - [Windows Vista]";
                        Log("OS: Windows Vista");
                    }
                    else if ((version == 6 && minVersion == 1) || overrideOSID == 3)
                    {
                        this.OSid = 3;
                        bool errorLoadingProfile = false;
                        LoadTreeView(3, false, null, ref errorLoadingProfile);
                        if (!reload) this.Text += " - [Windows 7]";
                        Log("OS: Windows 7");
                    }
                    else
                    {
                        if (!reload) this.Text += " - [Unsupported OS]";
                        Log("OS: Unsupported OS");
                    }
                    Log("Loading finished");

                    // The control texts are set after the tree build, so btnLoadDefaultProfile
                    // gets the label for the OSid just chosen. For an unsupported OS it keeps its
                    // previous text.
                    if (german)
                    {
                        Log("Loading GUI: German");
                        this.btnSave.Text = "Speichern";
                        this.btnExit.Text = "Beenden";
                        this.toolStripStatusLabel3.Text = "Nach Updates suchen...";
                        this.toolStripStatusLabel4.Text = "Spenden";
                        this.toolStripStatusLabel5.Text = "Homepage";
                        // This line, and the same line in the English branch, overwrites the
                        // compatible-tweak count that LoadTreeView just wrote with the total
                        // number of entries in tweaks. A reload skips this part, so afterwards the
                        // compatible count stays visible.
                        this.toolStripStatusLabel2.Text = "Tweaks (alle OS): " + this.tweaks.Length;
                        this.cMenuLogStripSaveItem.Text = "Speichern";
                        this.cbUseColours.Text = "Benutze Farben um die Empfehlungen der Tweaks zu zeigen";

                        this.tabControl.TabPages["tbTweaks"].Text = "Tweaks";
                        this.tabControl.TabPages["tbOptions"].Text = "Einstellungen";
                        this.tabControl.TabPages["tbCleaner"].Text = "Cleaner";
                        this.tabControl.TabPages["tbAbout"].Text = "Über";
                        this.tabControl.TabPages["tbProfiles"].Text = "Profile";
                        this.btnAnalyze.Text = "Analysieren";
                        this.btnClean.Text = "Aufräumen";
                        this.btnSelectAll.Text = "Alle wählen";
                        this.btnExit2.Text = "Beenden";
                        this.btnSaveProfile.Text = "Speichern";
                        this.btnLoadProfile.Text = "Laden";
                        this.cRestorePoint.Text = "Beim Start fragen, ob ein Wiederherstellungspunkt erstellt werden soll";
                        this.cAutoUpdate.Text = "Beim Start nach Updates suchen";
                        this.lCleanedSpace.Text = "";
                        this.lCleanSpace.Text = "";
                        this.gDefaultProfiles.Text = "Standardprofil laden";
                        this.gProfileFiles.Text = "Profildateien";
                        if (OSid == 1)
                            this.btnLoadDefaultProfile.Text = "Laden - Windows XP";
                        else if (OSid == 2)
                            this.btnLoadDefaultProfile.Text = "Laden - Windows Vista";
                        else if (OSid == 3)
                            this.btnLoadDefaultProfile.Text = "Laden - Windows 7";
                    }
                    else
                    {
                        Log("Loading GUI: English");
                        this.btnSave.Text = "Save";
                        this.btnExit.Text = "Exit";
                        this.toolStripStatusLabel3.Text = "Check for updates...";
                        this.toolStripStatusLabel4.Text = "Donate";
                        this.toolStripStatusLabel5.Text = "Homepage";
                        this.toolStripStatusLabel2.Text = "Tweaks (all OS): " + this.tweaks.Length;
                        this.cbUseColours.Text = "Show colours to indicate the recommendations";
                        this.lCleanedSpace.Text = "";
                        this.lCleanSpace.Text = "";
                        this.cRestorePoint.Text = "Ask if a Restore Point should be created at start";
                        this.cAutoUpdate.Text = "Automatically check for updates at start";
                        if (OSid == 1)
                            this.btnLoadDefaultProfile.Text = "Load - Windows XP";
                        else if (OSid == 2)
                            this.btnLoadDefaultProfile.Text = "Load - Windows Vista";
                        else if (OSid == 3)
                            this.btnLoadDefaultProfile.Text = "Load - Windows 7";
                    }

                    // Checks whether the current token is in the Administrators role. With UAC on,
                    // a process that was not elevated reports false even for an administrator
                    // account.
                    WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                    if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
                    {
                        Log("Admin Rights: false");
                        if (!german)
                        {
                            DialogResult dialogResult = MessageBox.Show("Some tweaks might need administrator rights. Do you want to restart Tweak Me! with administrator rights?", "Restart?", MessageBoxButtons.YesNo);
                            switch (dialogResult)
                            {
                                case DialogResult.Yes:
                                    var processInfo = new ProcessStartInfo();
                                    var process = new Process();
                                    // The runas verb asks the shell to start an elevated copy of
                                    // this executable, and then this instance exits. If the
                                    // elevation prompt is refused, Start throws, Exit is not
                                    // reached, and the outer catch logs the error while this
                                    // instance keeps running.
                                    processInfo.Verb = "runas";
                                    processInfo.FileName = Application.ExecutablePath;
                                    process.StartInfo = processInfo;
                                    process.Start();
                                    Application.Exit();
                                    break;
                                case DialogResult.No:
                                    break;
                            }
                        }
                        else
                        {
                            DialogResult dialogResult = MessageBox.Show("Manche Tweaks können Administratorrechte benötigen. Wollen Sie Tweak Me! mit Administratorrechten neustarten?", "Neustarten?", MessageBoxButtons.YesNo);
                            switch (dialogResult)
                            {
                                case DialogResult.Yes:
                                    var processInfo = new ProcessStartInfo();
                                    var process = new Process();
                                    processInfo.Verb = "runas";
                                    processInfo.FileName = Application.ExecutablePath;
                                    process.StartInfo = processInfo;
                                    process.Start();
                                    Application.Exit();
                                    break;
                                case DialogResult.No:
                                    break;
                            }
                        }
                    }
                    else Log("Admin Rights: true");

                }
                else
                {
                    // The reload path repeats only the OS mapping and the tree build. The
                    // language, title and control texts from the first load stay as they are.
                    int version = Environment.OSVersion.Version.Major;
                    int minVersion = Environment.OSVersion.Version.Minor;
                    if ((version == 5 && minVersion == 1) || overrideOSID == 1)
                    {
                        this.OSid = 1;
                        bool errorLoadingProfile = false;
                        LoadTreeView(1, false, null, ref errorLoadingProfile);
                        if (!reload) this.Text += " - [Windows XP]";
                        Log("OS: Windows XP");
                    }
                    else if ((version == 6 && minVersion == 0) || overrideOSID == 2)
                    {
                        this.OSid = 2;
                        bool errorLoadingProfile = false;
                        LoadTreeView(2, false, null, ref errorLoadingProfile);
                        if (!reload) this.Text += " - [Windows Vista]";
                        Log("OS: Windows Vista");
                    }
                    else if ((version == 6 && minVersion == 1) || overrideOSID == 3)
                    {
                        this.OSid = 3;
                        bool errorLoadingProfile = false;
                        LoadTreeView(3, false, null, ref errorLoadingProfile);
                        if (!reload) this.Text += " - [Windows 7]";
                        Log("OS: Windows 7");
                    }
                    else
                    {
                        if (!reload) this.Text += " - [Unsupported OS]";
                        Log("OS: Unsupported OS");
                    }
                    Log("Loading finished");
                }
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the tree for OS id OS. Each entry of tweaks is a ';'-separated string in one of
        /// two layouts, chosen by its field count. An entry is listed when its OS field contains
        /// the id and its category field equals the category's index. The checked state comes from
        /// the registry when loadProfile is false, and from profileData when it is true. An
        /// exception outside the per-tweak try shows a message box and stops the build, leaving the
        /// categories added so far.
        /// </summary>
        private void LoadTreeView(int OS, bool loadProfile, string[] profileData, ref bool errorLoadingProfile)
        {
            try
            {
                treeView1.Nodes.Clear();
                // A new array of zeros sized to tweaks. A tweak not listed for this OS, or one
                // whose state cannot be read, therefore counts as 0.
                this.tweaksStatusOnLoad = new int[this.tweaks.Length];

                // profileData is read only when loadProfile is true. LoadTweakerUI passes false
                // and null.
                if (loadProfile)
                {
                    for (int profNr = 0; profNr < profileData.Length; profNr++)
                    {
                        try
                        {
                            // Each profile line has the form index:state; for example "12:1" sets
                            // tweaksStatusOnLoad[12] to 1. A line that fails to parse, has no
                            // colon or names an index outside the array sets errorLoadingProfile
                            // and is skipped, and the other lines still apply.
                            int tweakIndex = int.Parse(profileData[profNr].Split(":".ToCharArray())[0]);
                            int tweakState = int.Parse(profileData[profNr].Split(":".ToCharArray())[1]);
                            this.tweaksStatusOnLoad[tweakIndex] = tweakState;
                        }
                        catch (Exception exc)
                        {
                            errorLoadingProfile = true;
                        }
                    }
                }
                int tweaksCount = 0;
                treeView1.Nodes.Clear();
                string[] shownCategories;
                if (OS == 1)
                {
                    // On XP two categories are dropped: User Account Control (under its English or
                    // German name) and Aero. That is why the array is exactly two shorter. Both
                    // languages are checked because categories is translated in place when the
                    // German texts are chosen.
                    shownCategories = new string[this.categories.Length - 2];
                    int k = 0;
                    for (int i = 0; i < this.categories.Length; i++)
                    {
                        if (this.categories[i] != "User Account Control" && this.categories[i] != "Benutzerkontensteuerung" && this.categories[i] != "Aero")
                        {
                            shownCategories[k] = this.categories[i] + ";" + i;
                            k++;
                        }

                    }
                }
                else
                {
                    // Every category is kept. As in the filtered case, each entry carries its
                    // original index after ';', so the German entry for index 4 becomes
                    // "Sicherheit;4" and the tweak lookup still matches after filtering.
                    shownCategories = new string[this.categories.Length];
                    for (int i = 0; i < this.categories.Length; i++)
                    {
                        shownCategories[i] = this.categories[i] + ";" + i;
                    }
                }
                for (int i = 0; i < shownCategories.Length; i++)
                {
                    // The text before ';' becomes the node label. A category with no matching
                    // tweak is still added, as an empty node.
                    TreeNode tn = new TreeNode(shownCategories[i].Split(";".ToCharArray())[0]);
                    for (int j = 0; j < this.tweaks.Length; j++)
                    {
                        string[] curTweakString = this.tweaks[j].Split(";".ToCharArray());
                        // More than 12 fields marks the multi-value layout. Field 0 is the value
                        // count n, field 1 the OS ids and field 2 the category index. Then come
                        // five fields per value, where for value z field 3+5z is the key, 4+5z the
                        // value name and 6+5z the target data. After the last value, the English
                        // label is at 8+5(n-1), the German label at 10+5(n-1) and the rating at
                        // 12+5(n-1); for n = 2 those are fields 13, 15 and 17.
                        if (curTweakString.Length > 12)
                        {
                            // The OS test is a substring match, so an OS field of "23" lists the
                            // tweak for both Vista (2) and Windows 7 (3). The category field is
                            // compared with the original category index kept after ';' in
                            // shownCategories.
                            if (curTweakString[1].Contains(OS.ToString())
                            &&
                            curTweakString[2] == shownCategories[i].Split(";".ToCharArray())[1])
                            {
                                tweaksCount++;
                                TreeNode tn2 = new TreeNode();
                                // Same index rule as in the single-value branch, set before the
                                // try so that a node whose values fail to read keeps it.
                                // btnSave_Click relies on this name being a valid index into
                                // tweaks.
                                tn2.Name = j.ToString();
                                try
                                {
                                    bool toCheck = true;
                                    // If field 0 is not a number, the catch below leaves the node
                                    // unticked, with state 0 and no text, and the node is still
                                    // added.
                                    int valueCount = int.Parse(curTweakString[0]);
                                    // The values are read in order, and toCheck can only change
                                    // from true to false. The tweak counts as applied only if
                                    // every value holds its target.
                                    if (!loadProfile)
                                    {
                                        for (int z = 0; z < valueCount; z++)
                                        {
                                            // Registry.GetValue returns null when the key does not
                                            // exist, and the default 99 when the key exists but
                                            // the value does not. Non-binary data is compared as
                                            // text, so a DWORD of 1 matches the target "1", and a
                                            // missing value is compared as "99".
                                            object tweakStatus = Registry.GetValue(curTweakString[3 + 5 * z], curTweakString[4 + 5 * z], 99);
                                            // A binary value comes back as a byte array, which is
                                            // recognised here by its type name.
                                            if (tweakStatus != null && tweakStatus.ToString() == "System.Byte[]")
                                            {
                                                byte[] tweakstatusBytes = (byte[])tweakStatus;
                                                // The target text is read as one digit per byte, so
                                                // "0100" means the four bytes 0, 1, 0, 0. A target
                                                // that contains a character other than a digit
                                                // throws, and the catch leaves the tweak unticked.
                                                byte[] valueBytes = new byte[curTweakString[6 + 5 * z].Length];
                                                for (int m = 0; m < curTweakString[6 + 5 * z].Length; m++)
                                                {
                                                    valueBytes[m] = Convert.ToByte(curTweakString[6 + 5 * z].Substring(m, 1));
                                                }
                                                // The lengths must match and every byte must equal
                                                // its digit. The first difference clears toCheck.
                                                if (tweakstatusBytes.Length != valueBytes.Length) toCheck = false;
                                                else for (int a = 0; a < tweakstatusBytes.Length; a++)
                                                {
                                                    if (tweakstatusBytes[a] != valueBytes[a])
                                                    {
                                                        toCheck = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            // Every value must hold its target data; one that
                                            // does not leaves the tweak unchecked.
                                            else if (tweakStatus == null || tweakStatus.ToString() != curTweakString[6 + 5 * z]) toCheck = false;
                                        }
                                    }
                                    else
                                    {
                                        // With a profile, the state parsed from profileData
                                        // decides, and any value other than 1 counts as unticked.
                                        if (this.tweaksStatusOnLoad[j] == 1) toCheck = true;
                                        else toCheck = false;
                                    }
                                    // tweaksStatusOnLoad is rewritten to exactly 0 or 1 here, so a
                                    // profile state such as 2 is stored as 0.
                                    if (toCheck)
                                    {
                                        tn2.Checked = true;
                                        this.tweaksStatusOnLoad[j] = 1;
                                    }
                                    else
                                    {
                                        this.tweaksStatusOnLoad[j] = 0;
                                    }
                                    if (!german)
                                    {
                                        // The label is set only after the state. A failure before
                                        // this point adds a node with empty text.
                                        tn2.Text = curTweakString[8 + (valueCount - 1) * 5];
                                    }
                                    else
                                    {
                                        tn2.Text = curTweakString[10 + (valueCount - 1) * 5];
                                    }
                                    if (this.showRecommendationsInColour)
                                    {
                                        // Rating 0 shows green, 1 dark orange and 2 red. Any other
                                        // rating keeps the default colour.
                                        if (curTweakString[12 + (valueCount - 1) * 5] == "0") tn2.ForeColor = Color.Green;
                                        else if (curTweakString[12 + (valueCount - 1) * 5] == "1") tn2.ForeColor = Color.DarkOrange;
                                        else if (curTweakString[12 + (valueCount - 1) * 5] == "2") tn2.ForeColor = Color.Red;
                                    }

                                }
                                catch (Exception ex)
                                {
                                }
                                // The node is added even when reading its state failed, so every
                                // matching multi-value tweak appears in the tree.
                                tn.Nodes.Add(tn2);
                            }
                        }
                        else
                        {
                            // Single-value layout with at most 12 fields. Field 0 holds the OS
                            // ids, 1 the category index, 2 the key, 3 the value name, 5 the target
                            // data, 6 the English label, 9 the German label and 11 the rating. The
                            // label and rating reads happen outside the try, so an entry too short
                            // for the field needed throws to the outer catch.
                            if (curTweakString[0].Contains(OS.ToString())
                            &&
                            curTweakString[1] == shownCategories[i].Split(";".ToCharArray())[1])
                            {
                                tweaksCount++;
                                TreeNode tn2;
                                if (!german)
                                {
                                    tn2 = new TreeNode(curTweakString[6]);
                                }
                                else
                                {
                                    tn2 = new TreeNode(curTweakString[9]);
                                }
                                if (this.showRecommendationsInColour)
                                {
                                    if (curTweakString[11] == "0") tn2.ForeColor = Color.Green;
                                    else if (curTweakString[11] == "1") tn2.ForeColor = Color.DarkOrange;
                                    else if (curTweakString[11] == "2") tn2.ForeColor = Color.Red;
                                }
                                // The node name is the tweak's index into tweaks. btnSave_Click
                                // parses it back to look up tweaksStatusOnLoad and to choose the
                                // tweak it writes.
                                tn2.Name = j.ToString();
                                try
                                {
                                    bool toCheck = true;
                                    if (!loadProfile)
                                    {


                                        // A missing value gives 99 and a missing key gives null.
                                        // With null no branch below runs, and the tweak stays
                                        // unticked with state 0.
                                        object tweakStatus = Registry.GetValue(curTweakString[2], curTweakString[3], 99);
                                        if (tweakStatus != null)
                                        {
                                            if (tweakStatus.ToString() == "System.Byte[]")
                                            {
                                                byte[] tweakstatusBytes = (byte[])tweakStatus;
                                                // Same one-digit-per-byte reading as in the
                                                // multi-value layout. A non-digit throws into the
                                                // empty catch and leaves state 0.
                                                byte[] valueBytes = new byte[curTweakString[5].Length];
                                                for (int k = 0; k < curTweakString[5].Length; k++)
                                                {
                                                    valueBytes[k] = Convert.ToByte(curTweakString[5].Substring(k, 1));
                                                }
                                                // On a length mismatch the state is set to 0. On
                                                // equal lengths it becomes 1 only when all bytes
                                                // match; otherwise it keeps the 0 it had when the
                                                // array was created.
                                                if (tweakstatusBytes.Length != valueBytes.Length)
                                                {
                                                    toCheck = false;
                                                    this.tweaksStatusOnLoad[j] = 0;
                                                }
                                                else
                                                {
                                                    for (int k = 0; k < tweakstatusBytes.Length; k++)
                                                    {
                                                        if (tweakstatusBytes[k] != valueBytes[k])
                                                        {
                                                            toCheck = false;
                                                            break;
                                                        }

                                                    }
                                                    if (toCheck)
                                                    {
                                                        tn2.Checked = true;
                                                        this.tweaksStatusOnLoad[j] = 1;
                                                    }
                                                }
                                            }
                                            else if (tweakStatus.ToString() == curTweakString[5])
                                            {
                                                tn2.Checked = true;
                                                this.tweaksStatusOnLoad[j] = 1;
                                            }
                                            else
                                            {
                                                // Any other text, including 99 for a missing value,
                                                // leaves the tweak unticked.
                                                tn2.Checked = false;
                                                this.tweaksStatusOnLoad[j] = 0;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // With a profile, only state 1 ticks the node. Unlike the
                                        // multi-value layout, the array keeps whatever number the
                                        // profile gave.
                                        if (this.tweaksStatusOnLoad[j] == 1)
                                        {
                                            tn2.Checked = true;
                                            toCheck = true;
                                        }
                                        else toCheck = false;
                                    }

                                }
                                catch (Exception exc)
                                {

                                }
                                tn.Nodes.Add(tn2);
                            }
                        }
                    }
                    // The category node is added after its tweaks. The count label is updated
                    // after each category, so it ends with the total for all shown categories.
                    treeView1.Nodes.Add(tn);
                    // Sort orders the nodes at every level alphabetically by text and runs again
                    // after each category. btnSave_Click does not depend on this order, because it
                    // finds each tweak by its node Name.
                    treeView1.Sort();
                    if (german)
                    {
                        // The backslash is a literal separator; for example, 40 listed entries out
                        // of 120 reads 40\120.
                        this.toolStripStatusLabel2.Text = "Passende Tweaks: " + tweaksCount.ToString() + "\\" + this.tweaks.Length;
                    }
                    else
                    {
                        this.toolStripStatusLabel2.Text = "Compatible tweaks: " + tweaksCount.ToString() + "\\" + this.tweaks.Length;
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors outside the per-tweak try, such as an entry too short for its label or
                // rating, end the build here. The message is shown in a box, not logged.
                MessageBox.Show(exc.Message);
            }
        }
    }
}
