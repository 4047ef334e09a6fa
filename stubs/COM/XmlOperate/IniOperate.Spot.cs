// IniOperate members the spot-sale query pages (015, 016) call: a display text of a business
// area (the stand-in keeps one text set, DisplaySetting.ini, for every area), the texts of a
// section as a list, and a text out of such a list (the key itself when it has none).
using System;
using System.Collections.Generic;
using System.Linq;

namespace COM.XmlOperate
{
    public static partial class IniOperate
    {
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
