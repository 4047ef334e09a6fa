// Stand-in for the framework's notice-list row (COM.Model.NewsList): a notice too, so a selected
// row opens as one; its read flag, period and kind, the notice number and title 013's notice window
// (Welcome) reads, and the message centre's (MsgCenter) row fields.
namespace COM.Model
{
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

        public string NoticeNo { get; set; }
        public string NoticeTitle { get; set; }

        public NewsList()
        {
        }

        public NewsInfo MsgInfo { get; set; }
        public string IsReadImg { get; set; }
        public string HotImg { get; set; }
        public string Summary { get; set; }
        public string Time { get; set; }
    }
}
