// Stand-in for the framework's global dictionaries (COM.XmlOperate.XmlGrobal): the order
// settings flags by section, read from config\OrdRansact.xml beside the program
// (<OrdRansact><Section Name="…"><Item Key="…" Value="True|False"/></Section></OrdRansact>);
// XMLOperate.SaveTemParam writes them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COM.XmlOperate
{
    public static partial class XmlGrobal
    {
        public static string OrdRansactPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "OrdRansact.xml");

        public static Dictionary<string, Dictionary<string, bool>> OrdRansact { get; } = LoadOrdRansact();

        private static Dictionary<string, Dictionary<string, bool>> LoadOrdRansact()
        {
            if (!File.Exists(OrdRansactPath))
                return new Dictionary<string, Dictionary<string, bool>>();
            return XDocument.Load(OrdRansactPath).Root.Elements("Section").ToDictionary(
                s => (string)s.Attribute("Name"), s => s.Elements("Item").ToDictionary(i => (string)i.Attribute("Key"), i => (bool)i.Attribute("Value")));
        }
    }

    public partial class XMLOperate
    {
        /// <summary>Writes the order settings flags (XmlGrobal.OrdRansact) to their file.</summary>
        public void SaveTemParam()
        {
            var root = new XElement("OrdRansact", XmlGrobal.OrdRansact.Select(s => new XElement("Section", new XAttribute("Name", s.Key),
                s.Value.Select(i => new XElement("Item", new XAttribute("Key", i.Key), new XAttribute("Value", i.Value))))));
            Directory.CreateDirectory(Path.GetDirectoryName(XmlGrobal.OrdRansactPath));
            root.Save(XmlGrobal.OrdRansactPath);
        }
    }
}
