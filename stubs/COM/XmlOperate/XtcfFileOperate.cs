// Stand-in for the framework's module settings file (COM.XmlOperate.XtcfFileOperate,
// MARKETCONST): setChildNodeValue(module, node) makes sure the dotted node path exists under the
// dotted module path in config/Xtcf.xml (a new node has no value; an existing one keeps its value).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COM.XmlOperate
{
    public class XtcfFileOperate
    {
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "Xtcf.xml");

        public void setChildNodeValue(string modulePath, string nodePath)
        {
            XDocument doc = File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("Xtcf"));
            XElement node = doc.Root;
            foreach (string name in modulePath.Split('.').Concat(nodePath.Split('.')))
            {
                XElement child = node.Element(name);
                if (child == null)
                    node.Add(child = new XElement(name));
                node = child;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            doc.Save(FilePath);
        }
    }

    /// <summary>证券市场编号</summary>
    public static class MARKETCONST
    {
        public const int K_MARKET_SHANGHAI = 1;
        public const int K_MARKET_SHENZHEN = 2;
    }
}
