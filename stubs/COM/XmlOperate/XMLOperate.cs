// Stand-in for the framework's user-data store (COM.XmlOperate.XMLOperate): saves the watchlists
// to config\OptionalStock.xml beside the program and loads them from it:
//   <OptionalStock><List Name="…"><Stock Code="…" HqTypeCode="…"/></List></OptionalStock>;
// and writes the order settings flags back.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using COM.Model;

namespace COM.XmlOperate
{
    public partial class XMLOperate
    {
        public static XMLOperate Instance { get; } = new XMLOperate();

        public string OptionalStockPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "OptionalStock.xml");

        public void SaveOptionalStock(Dictionary<string, ObservableCollection<Stock>> lists)
        {
            var root = new XElement("OptionalStock", lists.Select(l => new XElement("List", new XAttribute("Name", l.Key),
                l.Value.Select(s => new XElement("Stock", new XAttribute("Code", s.ProdCode ?? ""), new XAttribute("HqTypeCode", s.HqTypeCode ?? ""))))));
            Directory.CreateDirectory(Path.GetDirectoryName(OptionalStockPath));
            root.Save(OptionalStockPath);
        }

        /// <summary>
        /// Puts the saved watchlists into lists, each code as the product of that code in the
        /// product list (Database.AllStockList), else a bare one.
        /// </summary>
        public void LoadOptionalStock(Dictionary<string, ObservableCollection<Stock>> lists)
        {
            if (!File.Exists(OptionalStockPath))
                return;
            foreach (XElement list in XDocument.Load(OptionalStockPath).Root.Elements("List"))
                lists[(string)list.Attribute("Name")] = new ObservableCollection<Stock>(list.Elements("Stock").Select(s =>
                    DB.Database.Database.AllStockList?.FirstOrDefault(p => p.ProdCode == (string)s.Attribute("Code"))
                    ?? new Stock { ProdCode = (string)s.Attribute("Code"), HqTypeCode = (string)s.Attribute("HqTypeCode") }));
        }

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
