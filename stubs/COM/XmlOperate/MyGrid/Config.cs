// Stand-in for the framework's grid-layout settings (COM.XmlOperate.MyGrid): the columns of each
// query grid, read from QueryGridSetting(_User).xml in the config folder:
//   <QueryGridSetting><Grid FuncId="…" Name="…"><Column Title="…" ColData="…" Width="80"
//     DisplayIndex="0" ColsNum="0" Alignment="Left"/></Grid></QueryGridSetting>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace COM.XmlOperate.MyGrid
{
    public partial class GlobalConfig
    {
        public static GlobalConfig Instance { get; } = new GlobalConfig();

        public string ConfigDirectory { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");
    }

    public static partial class Config
    {
        /// <summary>Columns of the grid named gridName of function funcId; none when the file or grid is missing.</summary>
        public static List<Column> ReadConfigFile(string path, int funcId, string gridName)
        {
            var list = new List<Column>();
            if (!File.Exists(path))
                return list;
            var grid = XDocument.Load(path).Root.Elements("Grid")
                .FirstOrDefault(g => (string)g.Attribute("Name") == gridName && (int?)g.Attribute("FuncId") == funcId);
            if (grid == null)
                return list;
            foreach (var c in grid.Elements("Column"))
            {
                var col = new Column
                {
                    Title = (string)c.Attribute("Title"),
                    ColData = (string)c.Attribute("ColData"),
                    Width = (double?)c.Attribute("Width") ?? 80,
                    DisplayIndex = (int?)c.Attribute("DisplayIndex") ?? list.Count,
                    ColsNum = (int?)c.Attribute("ColsNum") ?? 0
                };
                col.alignment = (string)c.Attribute("Alignment");
                list.Add(col);
            }
            return list;
        }

        /// <summary>The user's layout file if there is one, else the shipped one.</summary>
        public static string QueryGridSettingPath()
        {
            string path = Path.Combine(GlobalConfig.Instance.ConfigDirectory, "QueryGridSetting_User.xml");
            return File.Exists(path) ? path : Path.Combine(GlobalConfig.Instance.ConfigDirectory, "QueryGridSetting.xml");
        }
    }
}
