// Stand-in for the framework's display formatting (COM.XmlOperate.FormatterHelper): T2 times and
// the columns of a query grid from its layout settings; for the spot-sale query pages (015, 016)
// the T2 answer's column of each field they read, cell values by column, and T2 dates.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using COM.XmlOperate.MyGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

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

        /// <summary>Column of the answer of funcNo that carries each field: the trading server
        /// answers under the field names themselves.</summary>
        public static Dictionary<string, string> GetT2OutParaDic(int funcNo, string gridName, List<string> fields)
        {
            var dic = new Dictionary<string, string>();
            foreach (string f in fields)
                dic[f] = f;
            return dic;
        }

        /// <summary>The same, for a grid named by the number of its function.</summary>
        public static Dictionary<string, string> GetT2OutParaDic(int funcNo, int gridNo, List<string> fields)
        {
            return GetT2OutParaDic(funcNo, gridNo.ToString(), fields);
        }

        /// <summary>The cell as text; "" when the table has no such column or the cell is empty.</summary>
        public static string GetColStringValue(DataTable dt, DataRow row, string col)
        {
            if (dt == null || row == null || col == null || !dt.Columns.Contains(col) || row[col] == DBNull.Value)
                return string.Empty;
            return Convert.ToString(row[col], CultureInfo.InvariantCulture);
        }

        /// <summary>The cell as a number; 0 when it is missing or not a number.</summary>
        public static decimal GetColDecimalValue(DataTable dt, DataRow row, string col)
        {
            decimal d;
            return decimal.TryParse(GetColStringValue(dt, row, col), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        /// <summary>The cell as a whole number; defaultValue when it is missing or not a number.
        /// With fromDecimal a decimal text ("100.00") gives its whole part.</summary>
        public static int GetColIntValue(DataTable dt, DataRow row, string col, int defaultValue = 0, bool fromDecimal = true)
        {
            string s = GetColStringValue(dt, row, col);
            int i;
            decimal d;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return i;
            if (fromDecimal && decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                return (int)decimal.Truncate(d);
            return defaultValue;
        }

        /// <summary>T2 date "20240105" → "2024-01-05"; other text is returned as it is.</summary>
        public static string DealDate(string date)
        {
            DateTime d;
            return DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                ? d.ToString("yyyy-MM-dd") : date;
        }
    }
}
