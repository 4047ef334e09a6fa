// Stand-in for the framework's list export (COM.XmlOperate.ExcelHelper): writes the rows of a
// query list to the file as comma-separated text (UTF-8), which Excel opens: the columns of the
// grid's layout (QueryGridSetting) for the function, or every public property when it has none.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using COM.XmlOperate.MyGrid;

namespace COM.XmlOperate
{
    public static partial class ExcelHelper
    {
        public static bool GetExprotLst(int funcNo, string gridName, IList list, string file, out string result)
        {
            try
            {
                var rows = (list ?? new object[0]).Cast<object>().ToList();
                var cols = Config.ReadConfigFile(Config.QueryGridSettingPath(), funcNo, gridName)
                    .OrderBy(c => c.DisplayIndex).Select(c => Tuple.Create(c.Title, c.ColData)).ToList();
                if (cols.Count == 0 && rows.Count > 0)
                    cols = rows[0].GetType().GetProperties().Select(p => Tuple.Create(p.Name, p.Name)).ToList();
                var sb = new StringBuilder();
                sb.AppendLine(string.Join(",", cols.Select(c => Csv(c.Item1))));
                foreach (object r in rows)
                    sb.AppendLine(string.Join(",", cols.Select(c => Csv(Convert.ToString(r.GetType().GetProperty(c.Item2)?.GetValue(r))))));
                File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
                result = file;
                return true;
            }
            catch (Exception e)
            {
                result = e.Message;
                return false;
            }
        }

        /// <summary>The list whose grid is named by the number of its function (016 history deals).</summary>
        public static bool GetExprotLst(int funcNo, int gridNo, IList list, string file, out string result)
        {
            return GetExprotLst(funcNo, gridNo.ToString(), list, file, out result);
        }

        private static string Csv(string s)
        {
            s = s ?? string.Empty;
            return s.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
