// Stand-in for the framework's notice table (COM.Model.NoticeTable): the table the notice list is
// built from.
using System.Data;

namespace COM.Model
{
    /// <summary>Notice rows: Business (the kind), Title, Updatetime, T-period.</summary>
    public partial class NoticeTable : DataTable
    {
        public NoticeTable(int capacity)
        {
            foreach (var name in new[] { "Business", "Title", "Updatetime", "T-period" })
                Columns.Add(name, typeof(string)).DefaultValue = string.Empty;
            MinimumCapacity = capacity;
        }

        /// <summary>Adds an empty row at the given place and returns it.</summary>
        public DataRow NewNoticeRow(int index)
        {
            DataRow row = NewRow();
            Rows.InsertAt(row, index);
            return row;
        }
    }
}
