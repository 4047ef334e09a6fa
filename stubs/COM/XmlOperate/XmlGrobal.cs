// Stand-in for the framework's global dictionaries (COM.XmlOperate.XmlGrobal), read from
// config\XmlGrobal.xml: <XmlGrobal><MarQuotField><Item Key="…" Value="…"/></MarQuotField>
// <MessageBox>…</MessageBox></XmlGrobal>, the market list, and the order settings flags.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Linq;

namespace COM.XmlOperate
{
    public static partial class XmlGrobal
    {
        /// <summary>Quote fields: key → name.</summary>
        public static Dictionary<string, string> GB_MarQuotField { get; } = Load("MarQuotField");

        /// <summary>Message-box texts by key.</summary>
        public static Dictionary<string, string> GB_MessageBoxDic { get; } = Load("MessageBox");

        private static Dictionary<string, string> Load(string section)
        {
            var dict = new Dictionary<string, string>();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "XmlGrobal.xml");
            if (File.Exists(path))
            {
                var e = XDocument.Load(path).Root.Element(section);
                if (e != null)
                    foreach (var i in e.Elements("Item"))
                        dict[(string)i.Attribute("Key")] = (string)i.Attribute("Value");
            }
            return dict;
        }

        public static List<MarketBelong> marketBelongList = new List<MarketBelong>();

        // The order settings flags by section, read from config\OrdRansact.xml beside the program
        // (<OrdRansact><Section Name="…"><Item Key="…" Value="True|False"/></Section></OrdRansact>);
        // XMLOperate.SaveTemParam writes them back.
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
}
