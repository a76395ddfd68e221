/*
 * Checks a web page for the program's released version and, when that text differs from this
 * assembly's version, asks the user in German or English whether to open the homepage.
 * CheckForUpdate downloads the page, takes the dotted number after the "Current Version:" label
 * and compares it with AssemblyVersion. Answering Yes opens the page and exits the application.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Text.RegularExpressions;

namespace WindowsDynamicRegistryTweaker
{
    class Updater
    {
        public static void CheckForUpdate(bool german)
        {
            // Any failure here, such as no network or a failed download, is swallowed by the
            // closing catch, so the check ends without a message.
            try
            {
                string source;
                using (WebClient client = new WebClient())
                {
                    // With no proxy, the request goes out directly and skips automatic proxy
                    // lookup.
                    client.Proxy = null;
                    client.UseDefaultCredentials = false;
                    while (client.IsBusy)
                    {
                        Application.DoEvents();
                    }
                    source = client.DownloadString("http://www.softwarehub.example/p/tweak-me-updater.html");
                }
                int index = source.IndexOf("Current Version:");
                // A page without the label tells nothing of a new version.
                if (index < 0) return;
                // The skip assumes one space after the colon, so the index lands on the first
                // digit, which the anchored pattern needs.
                index = index + "Current Version: ".Length;
                // The version is every dotted number after the label, whatever its length.
                string newVersion = Regex.Match(source.Substring(index), @"^\d+(\.\d+)*").Value;
                if (AssemblyVersion != newVersion)
                {
                    if (german)
                    {
                        DialogResult res = MessageBox.Show("Ein neues Update ist auf www.softwarehub.example verfügbar, wollen Sie die Seite jetzt besuchen?", "Neue Version verfügbar!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        // Only Yes acts, opening the homepage and then exiting; No or closing the
                        // box leaves the program running.
                        switch (res)
                        {
                            case DialogResult.Yes:
                                System.Diagnostics.Process.Start("http://www.softwarehub.example/p/tweak-me.html");
                                System.Windows.Forms.Application.Exit();
                                break;
                        }
                    }
                    else
                    {
                        DialogResult res = MessageBox.Show("A new update is available at www.softwarehub.example,do you want to visit the homepage now?", "New version available!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        switch (res)
                        {
                            case DialogResult.Yes:
                                System.Diagnostics.Process.Start("http://www.softwarehub.example/p/tweak-me.html");
                                System.Windows.Forms.Application.Exit();
                                break;
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        public static string AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
    }
}
