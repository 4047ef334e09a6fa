/*
 * Fills the message center from the trade service's notices. A query replaces the shared cache
 * NoticeConsts.OnlyNotice and then calls GetNoticeCallback. Paging reuses the cache when it is not
 * empty, so only the first load or a non-page refresh goes to the server. Messages reuse the
 * notice query, and news has no source and always reports an empty result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM.Consts;
using COM.T2;
using COM.TradeCore;
using TORREBEX.Communication;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 消息中心的查询: 公告与通知来自交易服务的公告 (331201), 放入公告缓存 NoticeConsts.OnlyNotice
    /// </summary>
    public partial class MsgCenter
    {
        /// <summary>查询公告 (isPage: 换页, 缓存已有时不再查询)</summary>
        private void QueryNotice(bool isPage)
        {
            if (isPage && NoticeConsts.OnlyNotice.Count > 0)
            {
                // The callback is called with a null message and a null table; the data is already
                // in the cache.
                GetNoticeCallback(null, null);
                return;
            }
            SendT2Msg.AsyncSendT2(NotificationInfo.QueryNoticeDetailFunc, new List<string>(), new List<object>(), (msg, dt) =>
            {
                // A null table leaves the old cache in place, but the callback still runs.
                if (dt != null)
                    NoticeConsts.OnlyNotice = dt.Rows.Cast<DataRow>().Select(ToNotice).ToList();
                GetNoticeCallback(msg, dt);
            }, "公告查询", false);
        }

        /// <summary>查询消息 (通知类的公告)</summary>
        private void QueryMsg(bool isPage)
        {
            QueryNotice(isPage);
            // The grid is bound to _notifyTitleList when the dispatcher gets to it. That can
            // happen before the asynchronous query answers.
            this.Dispatcher.BeginInvoke(new Action(() => dgMESSAGE.ItemsSource = _notifyTitleList));
        }

        /// <summary>查询资讯 (交易服务没有资讯: 列表为空)</summary>
        private void QueryNews(bool isPage)
        {
            GetNewsCallback(null, null);
        }

        private static NoticeItem ToNotice(DataRow r)
        {
            // A missing column reads as an empty string.
            Func<string, string> f = c => r.Table.Columns.Contains(c) ? r[c].ToString() : string.Empty;
            string date = f("init_date");
            // An 8-character value is split as year-month-day, so 12345678 becomes 1234-56-78. Any
            // other length is kept as is.
            string time = date.Length == 8 ? date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-" + date.Substring(6, 2) : date;
            // notice_id must parse as a long; otherwise long.Parse throws and the whole row
            // mapping fails.
            return new NoticeItem
            {
                Id = long.Parse(f("notice_id")),
                Title = f("notice_title"),
                Content = f("notice_text"),
                Synopsis = f("notice_title"),
                Url = string.Empty,
                CreateUser = f("create_user"),
                CreateTime = time,
                ReleaseTime = time,
                Type = f("notice_type"),
                IsTop = f("top_level") == "1"
            };
        }
    }
}
