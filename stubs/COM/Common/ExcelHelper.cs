// Stand-in for the framework's Excel writer (COM.Common.ExcelHelper): writes a table to the file
// as comma-separated text (UTF-8), which Excel opens.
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
}
