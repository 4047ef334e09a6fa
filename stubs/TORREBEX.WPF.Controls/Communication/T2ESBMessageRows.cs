// Stand-in for the T2 message's row readers: IT2ESBMessage.GetJArray<T> (each row of the
// answer as a T, its properties filled from the columns of the same name, any case), GetFieldHead (the
// answer's column names) and GetFieldItem (its rows as texts).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TORREBEX.Communication
{
    public static class T2ESBMessageRows
    {
        public static List<T> GetJArray<T>(this IT2ESBMessage message, DataTable table) where T : new()
        {
            var list = new List<T>();
            if (table == null)
                return list;
            var props = typeof(T).GetProperties().Where(p => p.CanWrite && table.Columns.Contains(p.Name)).ToList();
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (var p in props)
                {
                    object v = row[p.Name];
                    if (v != DBNull.Value)
                        p.SetValue(item, Convert.ChangeType(v, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType));
                }
                list.Add(item);
            }
            return list;
        }

        public static List<string> GetFieldHead(this IT2ESBMessage message)
        {
            DataTable table = message.GetDataTable(0);
            return table == null ? new List<string>() : table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        }

        public static List<List<string>> GetFieldItem(this IT2ESBMessage message)
        {
            DataTable table = message.GetDataTable(0);
            return table == null ? new List<List<string>>() : table.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => Convert.ToString(v)).ToList()).ToList();
        }
    }
}
