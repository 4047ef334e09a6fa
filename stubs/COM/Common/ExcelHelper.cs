// Stand-in for the framework's Excel writers (COM.Common.ExcelHelper, ExcelHelper<T>): writes a table
// to the file as comma-separated text (UTF-8), which Excel opens; ExcelHelper<T> writes a list with
// its public properties as columns.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace COM.Common
{
    public partial class ExcelHelper
    {
        private readonly string file;

        public ExcelHelper(string file)
        {
            this.file = file;
        }

        public void DatatableToExcel(DataTable table)
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => Csv(c.ColumnName))));
            foreach (DataRow row in table.Rows)
                sb.AppendLine(string.Join(",", row.ItemArray.Select(v => Csv(v?.ToString()))));
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }

        private static string Csv(string s)
        {
            s = s ?? string.Empty;
            return s.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }

    public partial class ExcelHelper<T>
    {
        private readonly List<T> list;

        public ExcelHelper(List<T> list)
        {
            this.list = list;
        }

        public bool Export2Excel(string file, out string result, bool isChangeAccount)
        {
            var props = typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            var table = new DataTable();
            foreach (var p in props)
                table.Columns.Add(p.Name);
            foreach (T item in list)
                table.Rows.Add(props.Select(p => p.GetValue(item)?.ToString()).ToArray<object>());
            new ExcelHelper(file).DatatableToExcel(table);
            result = "导出成功";
            return true;
        }
    }
}
