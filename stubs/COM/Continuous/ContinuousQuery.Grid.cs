// Stand-in members of the framework's grid layout and settings (COM.XmlOperate) that the
// continuous holdings and asset queries (018) use: a column's caption state (the column itself in
// XmlOperate/MyGrid/Column.cs) and the named settings
// (config/ConfigurationManage.xml: <Config><Section name=".."><Item key=".." value=".."/>).
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace COM.XmlOperate.MyGrid
{
    /// <summary>列标题的锁定与可见</summary>
    public class ObservableColumn
    {
        public string islock { get; set; } = "False";

        public bool Lock
        {
            get { return islock == "True"; }
        }

        public Visibility Visibility { get; set; }
    }
}

namespace COM.XmlOperate
{
    public class ConfigurationManage
    {
        public static ConfigurationManage GetInstance { get; } = new ConfigurationManage();

        /// <summary>节 section 中 key 的值; 没有时为空</summary>
        public string GetConfig(string section, string key)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "ConfigurationManage.xml");
            if (!File.Exists(file))
                return string.Empty;
            XElement item = XDocument.Load(file).Root.Elements("Section").Where(s => (string)s.Attribute("name") == section)
                .Elements("Item").FirstOrDefault(i => (string)i.Attribute("key") == key);
            return item == null ? string.Empty : (string)item.Attribute("value");
        }
    }
}
