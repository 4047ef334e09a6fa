// Stand-in (stream I17) for the framework's message-centre rows (COM.Model.MsgInfo, and the
// lower-case notice fields of NewsInfo/NewsList that 013's MsgCenter fills and shows).
using System;

namespace COM.Model
{
    public class MsgInfo
    {
        public long id { get; set; }
        public string title { get; set; }
        public string urL { get; set; }
        public string synopsis { get; set; }
        public string content { get; set; }
        public string createUser { get; set; }
        public DateTime createTime { get; set; }
        public bool readStatus { get; set; }
        public bool popupStatus { get; set; }
        public bool openType { get; set; }
        public string receiveUser { get; set; }
        public string releaseTime { get; set; }
        public string remark { get; set; }
        public string type { get; set; }
    }

    public partial class NewsInfo
    {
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

    public partial class NewsList
    {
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
