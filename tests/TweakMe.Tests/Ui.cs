using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsDynamicRegistryTweaker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TweakMe.Tests
{
    /// <summary>
    /// Drives Form1 as Program.Main joins it (the constructor with the switches, then Load runs
    /// Run) through its controls, on a thread of its own for each test, and answers the modal
    /// dialogs that come up.
    /// </summary>
    static class Ui
    {
        public const string SettingsKey = "HKEY_CURRENT_USER\\Software\\TweakMe";
        public static readonly string Drive = Environment.GetEnvironmentVariable("TWEAKME_DRIVE");

        /// <summary>
        /// Runs a test's body on its own STA thread, so that the message queue and any quit
        /// message that Application.Exit leaves behind end with it.
        /// </summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { failure = ex; }
                finally
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null) throw new Exception(failure.Message, failure);
        }

        public static void Settings(int autoUpdate, int restorePoint, int colours)
        {
            Registry.SetValue(SettingsKey, "AutoUpdateCheck", autoUpdate, RegistryValueKind.DWord);
            Registry.SetValue(SettingsKey, "RestorePointCreation", restorePoint, RegistryValueKind.DWord);
            Registry.SetValue(SettingsKey, "UseColorHighlighting", colours, RegistryValueKind.DWord);
        }

        public static Form1 Start(params string[] switches)
        {
            Form1 form = new Form1(switches);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Runs Form1 in Application.Run as Program.Main does. Returns false where nothing had
        /// ended the message loop after ten seconds; the loop is then ended here, through the
        /// thread's own window, as the form may be gone.
        /// </summary>
        public static bool RunMain(params string[] switches)
        {
            bool ended = true;
            ApplicationContext context = new ApplicationContext(new Form1(switches));
            System.Windows.Forms.Timer watchdog = new System.Windows.Forms.Timer();
            watchdog.Interval = 10000;
            watchdog.Tick += (sender, e) => { ended = false; context.MainForm = null; Application.ExitThread(); };
            watchdog.Start();
            try { Application.Run(context); }
            finally { watchdog.Dispose(); }
            return ended;
        }

        public static T Find<T>(Control parent, string name) where T : class
        {
            return parent.Controls.Find(name, true).Single() as T;
        }

        /// <summary>
        /// Clicks a button as a user does: its tab page first comes to the front.
        /// </summary>
        public static void Click(Form1 form, string name)
        {
            Button button = Find<Button>(form, name);
            for (Control parent = button.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is TabPage) ((TabControl)parent.Parent).SelectedTab = (TabPage)parent;
            }
            button.PerformClick();
        }

        public static TreeNode Node(Form1 form, string name)
        {
            return Find<TreeView>(form, "treeView1").Nodes.Find(name, true).Single();
        }

        public static string Log(Form1 form)
        {
            return Find<RichTextBox>(form, "rtbLog").Text;
        }

        /// <summary>
        /// Runs action and answers each modal dialog that opens meanwhile with the next answer: a
        /// button's text, or for a file dialog the file name to give it. A dialog beyond the
        /// answers is cancelled. Returns the captions of the dialogs in the order they came.
        /// </summary>
        public static List<string> Answering(Action action, params string[] answers)
        {
            List<string> captions = new List<string>();
            Queue<string> queue = new Queue<string>(answers);
            HashSet<Form> answered = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                if (dialog == null) return;
                answered.Add(dialog);
                captions.Add(dialog.Text);
                List<Button> buttons = dialog.Controls.OfType<Button>().ToList();
                string answer = queue.Count > 0 ? queue.Dequeue() : null;
                Button button = buttons.FirstOrDefault(b => b.Text == answer);
                if (button == null && answer != null && dialog.Controls.OfType<ComboBox>().Any())
                {
                    // Mono's file dialog: the file name box is the upper of its two plain combo boxes.
                    dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = answer;
                    button = buttons.First(b => b.Text == "Save" || b.Text == "Open");
                }
                if (button == null) button = buttons.First(b => b.Text == "Cancel" || b.Text == "No" || b.Text == "OK");
                // Clicked after the tick, so that the dialogs the click opens get their ticks.
                dialog.BeginInvoke(new MethodInvoker(button.PerformClick));
            };
            timer.Start();
            try { action(); Application.DoEvents(); }
            finally { timer.Dispose(); }
            return captions;
        }

        /// <summary>
        /// Pumps messages until done is true, for the cleaner's thread.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
