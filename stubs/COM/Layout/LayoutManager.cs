// Stand-ins for the framework's desktop cache and plate layout that 013's
// welcome page (WelcomeInfo) uses: HsCache (key=value files under a folder), LayoutManager (the
// system plates of Config/sys/SysConfigPlate.xml: <Plate Name Text>inner text</Plate>, nested).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using COM.Model;

namespace COM.Layout
{
    public class HsCache
    {
        private static readonly HsCache cache = new HsCache();

        public static HsCache GetHsCache()
        {
            return cache;
        }

        public void SaveToDesktop(string path, string file, Dictionary<string, object> values)
        {
            Directory.CreateDirectory(path);
            File.WriteAllLines(Path.Combine(path, file), values.Select(v => v.Key + "=" + v.Value));
        }

        /// <summary>文件的键值; 文件不在时为 null</summary>
        public Dictionary<string, object> ReadFromDesktop(string path, string file)
        {
            string f = Path.Combine(path, file);
            if (!File.Exists(f))
                return null;
            return File.ReadAllLines(f).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => (object)l.Substring(l.IndexOf('=') + 1));
        }
    }

    public class PlateElement
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string InnerText { get; set; }
        public List<PlateElement> Plates { get; set; } = new List<PlateElement>();
    }

    public class LayoutManager
    {
        private static readonly LayoutManager manager = new LayoutManager();

        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "sys", "SysConfigPlate.xml");

        public static LayoutManager Instance()
        {
            return manager;
        }

        /// <summary>名为 name 的系统版面 (没有时为无子版面的空版面)</summary>
        public PlateElement GetSysConfigPlateElement(string name)
        {
            XElement e = File.Exists(FilePath) ? XDocument.Load(FilePath).Root.Elements("Plate").FirstOrDefault(p => (string)p.Attribute("Name") == name) : null;
            return e == null ? new PlateElement { Name = name } : ToPlate(e);
        }

        private static PlateElement ToPlate(XElement e)
        {
            return new PlateElement
            {
                Name = (string)e.Attribute("Name"),
                Text = (string)e.Attribute("Text"),
                InnerText = string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value)).Trim(),
                Plates = e.Elements("Plate").Select(ToPlate).ToList()
            };
        }
    }
}
