// Stand-in for the framework's start-up actions (COM.XmlOperate.GlobalAction): loads the quote
// grid's style files (colours, grid lines, per-column fonts and alignment) into the resources the
// grids use. Each file holds <Item Key="…" Value="#AARRGGBB"/> for colours and
// <Item Key="…">text</Item> for the rest.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using COM.Model;

namespace COM.XmlOperate
{
    public static partial class GlobalAction
    {
        public static void InitDataGridSryle()
        {
            Load("Style/DataGridStyle/" + GlobalData.CurrentThemeStr + "StyleSetting.xml", GlobalData.G_OldColorStyleDict);
            Load(GlobalData.StyleSrttingPath, GlobalData.G_OldDataGridDict);
            var app = Application.Current;
            if (app == null)
                return;
            if (!app.Resources.MergedDictionaries.Contains(GlobalData.G_OldColorStyleDict))
                app.Resources.MergedDictionaries.Add(GlobalData.G_OldColorStyleDict);
            if (!app.Resources.MergedDictionaries.Contains(GlobalData.G_OldDataGridDict))
                app.Resources.MergedDictionaries.Add(GlobalData.G_OldDataGridDict);
        }

        private static void Load(string file, ResourceDictionary dict)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (!File.Exists(path))
                return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                string key = (string)e.Attribute("Key");
                string value = (string)e.Attribute("Value");
                if (key == null)
                    continue;
                if (value != null)
                    dict[key] = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
                else
                    dict[key] = Convert(key, e.Value);
            }
        }

        private static object Convert(string key, string text)
        {
            if (key == "BorderThickness")
                return new ThicknessConverter().ConvertFromInvariantString(text);
            if (key.EndsWith("Alignment"))
                return Enum.Parse(typeof(HorizontalAlignment), text);
            if (key.EndsWith("FontFamily"))
                return new FontFamily(text);
            if (key.EndsWith("FontSize"))
                return double.Parse(text);
            if (key.EndsWith("FontWeight"))
                return new FontWeightConverter().ConvertFromString(text);
            return text;
        }
    }
}
