// Stand-in (stream I17): the notice fields that 013's notice window (Welcome) reads: a notice's
// text, a list row's notice number and title (the trading stand-in answers them on 331201).
namespace COM.Model
{
    public partial class NewsInfo
    {
        public string NoticeText { get; set; }
    }

    public partial class NewsList
    {
        public string NoticeNo { get; set; }
        public string NoticeTitle { get; set; }
    }
}
