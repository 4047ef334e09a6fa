// Stand-ins for the framework's notice cache and its helpers that 013's message centre
// (MsgCenter) reads: COM.Consts.NoticeConsts (the notices of the session, NoticeItem, and the unread
// count), ConstDefine (notice kinds and formats), NoticeDefine (the page frame a notice is shown in),
// COM.Tools.StringHelper (notice HTML as stored: entity-escaped, relative links) and DateTimeHelper,
// and the push-message client TORREBEX.Communication.BusinessHelper (a notice marked read in the
// cache; the callback gets the notices still unread).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using COM.Consts;
using TORREBEX.WPF.Controls;

namespace COM.Consts
{
    /// <summary>一条公告</summary>
    public class NoticeItem
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string Synopsis { get; set; }
        public string Content { get; set; }
        public string CreateUser { get; set; }
        public string CreateTime { get; set; }
        public string ReleaseTime { get; set; }
        public string ReceiveUser { get; set; }
        public string Remark { get; set; }
        public bool ReadStatus { get; set; }
        public bool PopupStatus { get; set; }
        public bool IsTop { get; set; }
        public bool OpenType { get; set; }
        /// <summary>类别 (ConstDefine.ANNOUNCE 公告, NOTIFY 通知)</summary>
        public string Type { get; set; }
    }

    public static class NoticeConsts
    {
        /// <summary>公告的格式 (ConstDefine.H5 为网页应用)</summary>
        public static string FormateType { get; set; } = ConstDefine.HTML;

        /// <summary>公告内容是完整页面 (不套公告页框)</summary>
        public static bool CheckInlineNews { get; set; }

        public static int NoticeNoReadCount { get; set; }

        public static List<NoticeItem> OnlyNotice { get; set; } = new List<NoticeItem>();

        public static int OnlyNoticeCount { get { return OnlyNotice.Count; } }
    }

    public static class ConstDefine
    {
        public const string H5 = "H5";
        public const string HTML = "HTML";
        public const string ANNOUNCE = "1";
        public const string NOTIFY = "2";
    }

    public static class NoticeDefine
    {
        public static string Head = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/></head><body>";
        public static string Styles = "<style>body{font-family:sans-serif;margin:12px;}</style>";
        public static string Bottom = "</body>";
        public static string JS = "</html>";
        /// <summary>公告页框, @html 处放公告内容</summary>
        public static string Html = Head + "@html" + Styles + Bottom + JS;
    }
}

namespace COM.Tools
{
    public static class StringHelper
    {
        /// <summary>还原转义的 HTML</summary>
        public static string RawHtmlUroll(string html)
        {
            return WebUtility.HtmlDecode(html ?? string.Empty);
        }

        /// <summary>以 // 开头的链接补上 http:</summary>
        public static string UpgradeUrl(string html)
        {
            return (html ?? string.Empty).Replace("=\"//", "=\"http://");
        }
    }

    public static class DateTimeHelper
    {
        public static string FormatDateTime(string time, DateTimeFormat3 format)
        {
            DateTime t;
            if (!DateTime.TryParse(time, out t))
                return time;
            switch (format)
            {
                case DateTimeFormat3.YYYYMMDD: return t.ToString("yyyy-MM-dd");
                case DateTimeFormat3.HHMMSS: return t.ToString("HH:mm:ss");
                default: return t.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
    }
}

namespace TORREBEX.Communication
{
    public delegate void CCTPMsgPushCallBack(IT2ESBMessage esbmsg, NoticeItem[] msgpush);

    public static class BusinessHelper
    {
        /// <summary>公告标为已读, 回调未读的公告</summary>
        public static void SendCCTPMsgPushWithResult(string id, CCTPMsgPushCallBack callback)
        {
            foreach (NoticeItem item in NoticeConsts.OnlyNotice.Where(n => n.Id.ToString() == id))
                item.ReadStatus = true;
            callback?.Invoke(null, NoticeConsts.OnlyNotice.Where(n => !n.ReadStatus).ToArray());
        }
    }
}
