// Stand-ins for the framework's small settings helpers that 013's statement window calls:
// XmlConfig (items of one settings node in an XML file: <root><node><item name key value/>),
// XTrace (a trace line) and ConfigEntity (the layout in use, from XmlOperator.GetLayout).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COM.XmlOperate
{
    public class XmlConfig
    {
        private readonly string path;
        private readonly string root;
        private readonly string node;

        public XmlConfig(string path, string root, string node)
        {
            this.path = Path.IsPathRooted(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            this.root = root;
            this.node = node;
        }

        public void SetItem(string name, string key, string value)
        {
            XDocument doc = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement(root));
            XElement set = doc.Root.Element(node);
            if (set == null)
                doc.Root.Add(set = new XElement(node));
            XElement item = set.Elements("item").FirstOrDefault(e => (string)e.Attribute("name") == name && (string)e.Attribute("key") == key);
            if (item == null)
                set.Add(item = new XElement("item", new XAttribute("name", name), new XAttribute("key", key)));
            item.SetAttributeValue("value", value);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            doc.Save(path);
        }
    }

    public static class XTrace
    {
        public static void WriteLine(string msg)
        {
            Trace.WriteLine(msg);
        }
    }

    public class ConfigEntity
    {
    }
}
