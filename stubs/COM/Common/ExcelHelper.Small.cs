// Stand-in for the framework's list exporter (COM.Common.ExcelHelper<T>): the list's public
// properties as columns of a comma-separated file, through ExcelHelper.
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace COM.Common
{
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
