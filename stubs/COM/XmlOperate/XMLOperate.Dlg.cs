// Stand-in for the framework's user-data store (COM.XmlOperate.XMLOperate): writes the order
// settings flags (XmlGrobal.OrdRansact) to their file.
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COM.XmlOperate
{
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
