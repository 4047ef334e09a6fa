// Stand-ins for the framework's notice services that 013's notice window (Welcome)
// calls: NotificationInfo.GetNoticeDetail (asks the trading stand-in for a notice's text, function
// 331201, and hands the answer to the registered NoticeDetailCallback), the notice display settings
// (T1Business/T1BusinessSimple with COM.Model.NoticeSet, kept in config/NoticeSet.xml) and the
// screen size helper WWUtil.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using COM.Model;
using COM.T2;
using TORREBEX.Communication;

namespace COM.TradeCore
{
    public static class NotificationInfo
    {
        public const int QueryNoticeDetailFunc = 331201;

        /// <summary>公告明细应答的接收者 (公告窗口登记)</summary>
        public static OnReceivedDataTableDelegate NoticeDetailCallback { get; set; }

        public static void GetNoticeDetail(string code)
        {
            SendT2Msg.AsyncSendT2(QueryNoticeDetailFunc, new List<string> { "notice_no" }, new List<object> { code },
                (msg, dt) => NoticeDetailCallback?.Invoke(msg, dt), "公告明细查询", false);
        }
    }

    public static class T1Business
    {
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "NoticeSet.xml");

        public static NoticeSet GetNoticeSet()
        {
            if (!File.Exists(FilePath))
                return new NoticeSet();
            using (var fs = File.OpenRead(FilePath))
                return (NoticeSet)new XmlSerializer(typeof(NoticeSet)).Deserialize(fs);
        }

        public static void SetNoticeSet(NoticeSet set)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var fs = File.Create(FilePath))
                new XmlSerializer(typeof(NoticeSet)).Serialize(fs, set);
            T1BusinessSimple.moduleConfigLocal = set;
        }
    }

    public static class T1BusinessSimple
    {
        /// <summary>本地的公告显示设置</summary>
        public static NoticeSet moduleConfigLocal = T1Business.GetNoticeSet();
    }

    public static class WWUtil
    {
        public static double ScreenHeight
        {
            get { return System.Windows.SystemParameters.PrimaryScreenHeight; }
        }
    }
}

namespace COM.Model
{
    /// <summary>公告显示设置</summary>
    public class NoticeSet
    {
        /// <summary>显示当前公告</summary>
        public bool IsShowCur { get; set; } = true;

        /// <summary>登录后显示欢迎公告</summary>
        public bool IsShowWel { get; set; } = true;
    }
}
