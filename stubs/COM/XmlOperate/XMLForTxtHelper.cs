// Stand-in for the framework's display settings (COM.XmlOperate.XMLForTxtHelper), read from
// config\MainDisplay.xml: the Key/Value attributes of the elements at a path such as
// "MainDisplay/MarketUc/QuotePanel/IndexStock/Display".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COM.XmlOperate
{
    public static partial class XMLForTxtHelper
    {
        public static Dictionary<string, string> GetMainDictionary(string path)
        {
            var dict = new Dictionary<string, string>();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "MainDisplay.xml");
            if (!File.Exists(file))
                return dict;
            var names = path.Split('/');
            IEnumerable<XElement> level = new[] { XDocument.Load(file).Root }.Where(r => r.Name.LocalName == names[0]);
            foreach (var name in names.Skip(1))
                level = level.Elements(name);
            foreach (var e in level)
                dict[(string)e.Attribute("Key")] = (string)e.Attribute("Value");
            return dict;
        }
    }
}
