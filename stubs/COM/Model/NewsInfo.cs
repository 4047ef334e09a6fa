// Stand-in for the framework's notice model (COM.Model.NewsInfo): a notice's code, title, content,
// publisher and time, its text as 013's notice window (Welcome) reads it (the trading stand-in
// answers it on 331201), and the lower-case fields 013's message centre (MsgCenter) fills and shows.
using System;

namespace COM.Model
{
    public partial class NewsInfo
    {
        public string NoticeCode { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string PublishOrg { get; set; }
        public string Updatetime { get; set; }

        public string NoticeText { get; set; }

        public long id { get; set; }
        public string title { get; set; }
        public string urL { get; set; }
        public string synopsis { get; set; }
        public string content { get; set; }
        public string createUser { get; set; }
        public DateTime createTime { get; set; }
        public string readStatus { get; set; }
        public string releaseTime { get; set; }
        public string popupStatus { get; set; }
        public string topLevel { get; set; }
    }
}
