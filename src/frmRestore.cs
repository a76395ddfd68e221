/*
 * Runs wmic with the typed description, waits for it to finish, reports success or failure in
 * German or English, and closes only on success. The constructor's flag picks the language for
 * both the captions and the result messages.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace WindowsDynamicRegistryTweaker
{
    /// <summary>
    /// Takes a description and creates a system restore point with it through wmic.
    /// </summary>
    public partial class frmRestore : Form
    {
        /// <summary>
        /// Kept so that btnCreate_Click shows its message in the same language as the captions.
        /// </summary>
        bool german;

        public frmRestore(bool german)
        {
            InitializeComponent();
            this.german = german;
            // Runs after InitializeComponent, which sets the English captions that these lines
            // replace.
            if (german)
            {
                this.Text = "Wiederherstellungspunkt erstellen";
                this.lDescription.Text = "Beschreibung:";
                this.btnCreate.Text = "Erstellen";
                this.btnCancel.Text = "Abbrechen";
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            bool created = false;
            try
            {
                // 100 = BEGIN_SYSTEM_CHANGE, 12 = MODIFY_SETTINGS
                Process p = new Process();
                p.StartInfo.FileName = "wmic";
                p.StartInfo.Arguments = "/Namespace:\\\\root\\default Path SystemRestore Call CreateRestorePoint \"" + txtDescription.Text + "\", 100, 12";
                p.StartInfo.UseShellExecute = true;
                p.Start();
                // Blocks the form until wmic ends, so that ExitCode can be read.
                p.WaitForExit();
                // Only exit code 0 counts; any exception leaves created false.
                created = p.ExitCode == 0;
            }
            catch (Exception)
            {
            }
            if (german)
            {
                MessageBox.Show(created ? "Der Wiederherstellungspunkt wurde erstellt." : "Der Wiederherstellungspunkt konnte nicht erstellt werden.", this.Text);
            }
            else
            {
                MessageBox.Show(created ? "The restore point was created." : "The restore point could not be created.", this.Text);
            }
            // On failure the dialog stays open so the user can retry.
            if (created) Close();
        }
    }
}
