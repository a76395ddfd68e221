using System.Collections.Generic;
using Microsoft.Win32;

namespace WindowsDynamicRegistryTweaker
{
    /// <summary>
    /// Lists the installed .NET Framework versions ("2.0", "3.0", "3.5", "4.0") from the setup keys
    /// under NDP. A version counts when its Install value is 1.
    /// </summary>
    class FrameWorkDetector
    {
        public static string[] GetExistingFrameworks()
        {
            List<string> frameworks = new List<string>();
            RegistryKey ndp = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
            if (ndp == null) return frameworks.ToArray();
            foreach (string name in ndp.GetSubKeyNames())
            {
                if (!name.StartsWith("v")) continue;
                RegistryKey version = ndp.OpenSubKey(name);
                // Version 4 keeps its Install value in the Full or Client subkey.
                if (IsInstalled(version) || IsInstalled(version.OpenSubKey("Full")) || IsInstalled(version.OpenSubKey("Client")))
                {
                    // "v2.0.50727" gives "2.0", "v4" gives "4.0".
                    string[] parts = name.Substring(1).Split('.');
                    frameworks.Add(parts[0] + "." + (parts.Length > 1 ? parts[1] : "0"));
                }
            }
            return frameworks.ToArray();
        }

        static bool IsInstalled(RegistryKey key)
        {
            return key != null && 1.Equals(key.GetValue("Install"));
        }
    }
}
