// Stand-ins for the framework's notice models (COM.Model): a notice, a notice-list row (which is a
// notice too, so a selected row opens as one) and the table the notice list is built from.
using System.Data;

namespace COM.Model
{
    public partial class NewsInfo
    {
        public string NoticeCode { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string PublishOrg { get; set; }
        public string Updatetime { get; set; }
    }

    public partial class NewsList : NewsInfo
    {
        public NewsList(bool isRead, string title, string date, string tPeriod, string business)
        {
            IsRead = isRead;
            Title = title;
            Updatetime = date;
            TPeriod = tPeriod;
            Business = business;
        }

        public bool IsRead { get; set; }
        public string TPeriod { get; set; }
        public string Business { get; set; }
    }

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
