// Stand-in for the framework's code → text dictionaries (COM.XmlOperate.TradeKeyValues), read from
// config\TradeKeyValues.xml: <TradeKeyValues><Dict Name="…"><Item Key="…" Value="…"/></Dict></TradeKeyValues>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace COM.XmlOperate
{
    public static partial class TradeKeyValues
    {
        private static Dictionary<string, Dictionary<string, string>> dicts;

        /// <summary>Text of code key in dictionary name; the code itself when it has none.</summary>
        public static string GetDictionryValue(string name, string key)
        {
            if (dicts == null)
            {
                var all = new Dictionary<string, Dictionary<string, string>>();
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "TradeKeyValues.xml");
                if (File.Exists(path))
                {
                    foreach (var d in XDocument.Load(path).Root.Elements("Dict"))
                    {
                        var items = new Dictionary<string, string>();
                        foreach (var i in d.Elements("Item"))
                            items[(string)i.Attribute("Key")] = (string)i.Attribute("Value");
                        all[(string)d.Attribute("Name")] = items;
                    }
                }
                dicts = all;
            }
            Dictionary<string, string> dict;
            string value;
            return key != null && dicts.TryGetValue(name, out dict) && dict.TryGetValue(key, out value) ? value : key;
        }

        // The query pages (015, 016) name the same dictionaries by text or by KVType.
        public enum KVType
        {
            EntrustBs
        }

        public static string GetDictionValue(string name, string key)
        {
            return GetDictionryValue(name, key);
        }

        public static string GetDictionValue(KVType type, string key)
        {
            return GetDictionryValue(type.ToString(), key);
        }
    }
}
