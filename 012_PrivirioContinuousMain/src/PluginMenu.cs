using System;
using System.Collections.Generic;
using System.Linq;

namespace Privirio.Continuous.Main
{
    /// <summary>
    /// 插件菜单串: 每个插件的 GetMenuString 返回一项或多项 (以 ';' 分隔), 每项 "文件.dll|页面类型[|菜单键]";
    /// 项可带菜单键, 因一个插件文件可给出多个页面, 其键无法由页面类型名得出
    /// </summary>
    public static class PluginMenu
    {
        public static IEnumerable<string> Entries(IEnumerable<string> menuStrings)
        {
            return menuStrings.SelectMany(s => s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>菜单键: 第三段, 没有时为页面类型名的第二段</summary>
        public static string Key(string entry)
        {
            string[] fields = entry.Split('|');
            return fields.Length > 2 ? fields[2] : fields[1].Split('.')[1];
        }
    }
}
