// Stand-in for the framework's display formatting (COM.XmlOperate.FormatterHelper): T2 times and
// the columns of a query grid from its layout settings.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using COM.XmlOperate.MyGrid;

namespace COM.XmlOperate
{
    public static partial class FormatterHelper
    {
        /// <summary>T2 time "93015" or "093015" → "09:30:15"; other text is returned as it is.</summary>
        public static string DealTime(string time)
        {
            if (string.IsNullOrEmpty(time) || time.Length > 6 || !time.All(char.IsDigit))
                return time;
            time = time.PadLeft(6, '0');
            return time.Substring(0, 2) + ":" + time.Substring(2, 2) + ":" + time.Substring(4, 2);
        }

        /// <summary>Fills the grid's columns from the layout of gridName for function funcId.</summary>
        public static void DisplayDatagrid(this ObservableCollection<DataGridColumn> columns, string gridName, int funcId)
        {
            columns.Clear();
            foreach (var c in Config.ReadConfigFile(Config.QueryGridSettingPath(), funcId, gridName).OrderBy(c => c.DisplayIndex))
            {
                columns.Add(new DataGridTextColumn
                {
                    Header = c.Title,
                    Binding = new Binding(c.ColData) { Mode = BindingMode.OneWay },
                    Width = new DataGridLength(c.Width)
                });
            }
        }
    }
}
