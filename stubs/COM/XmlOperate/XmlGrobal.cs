// Stand-in for the framework's global dictionaries (COM.XmlOperate.XmlGrobal), read from
// config\XmlGrobal.xml: <XmlGrobal><MarQuotField><Item Key="…" Value="…"/></MarQuotField>
// <MessageBox>…</MessageBox></XmlGrobal>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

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
    }
}
