// Stand-in for the framework's display texts (COM.XmlOperate.IniOperate): texts of the UI by
// section and key from config\DisplaySetting.ini; the key itself when there is none.
// One text set serves every business area.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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

        // The spot-sale query pages (015, 016): a text of a business area, the texts of a section as
        // a list, and a text out of such a list (the key itself when it has none).
        public static string GetDisplaySetting(string section, string key, enumBizType bizType)
        {
            return GetDisplaySetting(section, key);
        }

        public static List<Tuple<string, string>> GetSectionList(string section)
        {
            GetDisplaySetting(section, string.Empty);
            return texts.Where(t => t.Key.StartsWith(section + "/")).Select(t => Tuple.Create(t.Key.Substring(section.Length + 1), t.Value)).ToList();
        }

        /// <summary>Texts of a page part (a section) of a business area, as key/text pairs: section
        /// "area.part" where the area has its own, else "part".</summary>
        public static List<Tuple<string, string>> GetPagePartList(enumBizType bizType, string section)
        {
            var own = GetSectionList(bizType + "." + section);
            return own.Count > 0 ? own : GetSectionList(section);
        }

        public static string GetContentStr(List<Tuple<string, string>> list, string key)
        {
            var item = list?.FirstOrDefault(t => t.Item1 == key);
            return item != null ? item.Item2 : key;
        }
    }
}
