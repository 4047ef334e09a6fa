// Stand-in for the framework's XML readers (COM.XmlOperate.HSXmlReader, DESCryptoService): the
// settings document of a path, and its n-th element of a name. The settings files ship as plain
// XML (the framework's encrypted form is not used), so GetDocument loads the file as it is.
using System.Xml;

namespace COM.XmlOperate
{
    public partial class HSXmlReader
    {
        public XmlDocument Document { get; set; }

        public XmlNode GetXmlNode(string name, int index)
        {
            return Document.GetElementsByTagName(name)[index];
        }
    }

    public static partial class DESCryptoService
    {
        public static XmlDocument GetDocument(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }
    }
}
