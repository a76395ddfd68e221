/*
 * Entry point enables visual styles, then runs Form1 with the command-line arguments on an STA
 * thread.
 */
using System;
using System.Windows.Forms;

namespace WindowsDynamicRegistryTweaker
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(args));
        }
    }
}
