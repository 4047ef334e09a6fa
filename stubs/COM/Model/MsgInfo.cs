// Stand-in for the framework's message-centre row (COM.Model.MsgInfo) that 013's MsgCenter fills
// and shows.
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
}
