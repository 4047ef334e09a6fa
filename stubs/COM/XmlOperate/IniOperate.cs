// Stand-in for the framework's display texts (COM.XmlOperate.IniOperate): texts of the UI by
// section and key from config\DisplaySetting.ini; the key itself when there is none.
using System;
using System.Collections.Generic;
using System.IO;

namespace COM.XmlOperate
{
    public static partial class IniOperate
    {
        private static Dictionary<string, string> texts;

        public static string GetDisplaySetting(string section, string key)
        {
            if (texts == null)
            {
                var all = new Dictionary<string, string>();
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "DisplaySetting.ini");
                string current = string.Empty;
                if (File.Exists(path))
                {
                    foreach (var raw in File.ReadAllLines(path))
                    {
                        string line = raw.Trim();
                        if (line.StartsWith("[") && line.EndsWith("]"))
                            current = line.Substring(1, line.Length - 2);
                        else if (line.Contains("=") && !line.StartsWith(";"))
                            all[current + "/" + line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                    }
                }
                texts = all;
            }
            string text;
            return texts.TryGetValue(section + "/" + key, out text) ? text : key;
        }
    }
}
