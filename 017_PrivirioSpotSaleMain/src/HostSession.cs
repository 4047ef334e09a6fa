/*
 * Logs a user in to the trading service and starts the quote client, leaving the session state
 * that the hosted panels read. Login checks the credentials, queries the user's related accounts
 * and takes the first fund account per market id, then fills GlobalData and the session lists.
 * StartQuote must come after a successful Login: it connects to the quote servers and waits for
 * their initialized event. It then loads the code table and the saved optional-stock groups into
 * Database. Both methods return false with the reason in msg, and the login button runs them one
 * after the other on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Common.Events;
using Alnonex.Service.H5Sdk;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 终端的会话部分: 登录交易服务器, 设置插件读取的会话全局量, 启动行情客户端.
    /// </summary>
    public static partial class HostSession
    {
        /// <summary>现货账户 (市场 1)</summary>
        public static string SpotAccount { get; private set; }

        /// <summary>连续交易账户 (市场 2)</summary>
        public static string ContinuousAccount { get; private set; }

        /// <summary>
        /// 登录: 校验账号密码, 取用户的交易账户, 设置会话全局量; 失败时 msg 为原因
        /// </summary>
        public static bool Login(string userId, string pwd, out string msg)
        {
            // A failed credential check returns at once with the reason MembershipBiz put in msg,
            // before any session state is set.
            if (!MembershipBiz.CheckLogin(userId, pwd, "", "", out msg))
                return false;
            T2Exception ex = null;
            // The accounts are queried by user_id, and msg is passed by ref so the call's reason
            // reaches the caller; a null table means the query failed.
            DataTable dt = T2Operate.SyncSendT2(Privirio.Continuous.T2.T2FuncCons.GetRelationAccount, "关联账户获取", new List<string> { "user_id" }, new List<object> { userId }, ref ex, ref msg);
            if (dt == null)
                return false;
            var rows = dt.Rows.Cast<DataRow>().ToList();
            // Rows with market id "1" give the spot account and rows with "2" the continuous
            // account; only the first row of each is used, and a market with no row leaves its
            // account null.
            SpotAccount = rows.Where(r => r["market_id"].ToString() == "1").Select(r => r["fund_account"].ToString()).FirstOrDefault();
            ContinuousAccount = rows.Where(r => r["market_id"].ToString() == "2").Select(r => r["fund_account"].ToString()).FirstOrDefault();
            // Example: rows only for market 2 leave SpotAccount null and set ContinuousAccount,
            // which still passes; login fails here only when neither market has a row.
            if (SpotAccount == null && ContinuousAccount == null)
            {
                msg = "用户[" + userId + "]没有交易账户";
                return false;
            }
            GlobalData.UserId = userId;
            // The spot account is preferred as the session account, and the continuous account is
            // used only when there is no spot account.
            GlobalData.Account = SpotAccount ?? ContinuousAccount;
            GlobalData.CurrentUser = new Operator { UserID = userId, Account = GlobalData.Account, RootUserAccount = GlobalData.Account };
            // One LoginMarket is made per distinct market id among the rows, so several rows for
            // one market collapse to one entry.
            GlobalData.LoginMarkets = rows.Select(r => r["market_id"].ToString()).Distinct().Select(m => new LoginMarket { MarketID = m }).ToList();
            GlobalData.IpAddress = "127.0.0.1";
            // FillSessionLists runs after the globals are set; if it fails, login fails with its
            // msg while the globals above stay set.
            if (!FillSessionLists(userId, rows, out msg))
                return false;
            UcfContext.LogInfo("登录成功: " + userId + " 账户 " + GlobalData.Account, null);
            // Success leaves msg empty rather than null.
            msg = string.Empty;
            return true;
        }

        /// <summary>
        /// 启动行情: 读服务器列表, 测速, 登录, 取市场信息, 再把各市场的代码表放入 Database.AllStockList, 载入自选股分组
        /// </summary>
        public static bool StartQuote(out string msg)
        {
            // These are the configured server sessions; sessions[0] supplies the app key and
            // secret, so at least one session is expected.
            List<H5Session> sessions = H5SdkConfigManager.GetH5Server();
            // The server-initialized event sets this; the handler is attached before InitEndpoint
            // and SDK login so that an early event is not lost.
            var initialized = new ManualResetEventSlim();
            EventHandler<ServerInitializedEvent> onInit = (s, e) => initialized.Set();
            QuoteService.OnServerInitialized += onInit;
            QuoteService.InitEndpoint(sessions);
            // The wait is skipped if SDK login fails; otherwise it waits at most 10000 ms for
            // initialization, and a timeout counts as failure.
            bool ok = QuoteService.SDKLogin(sessions, sessions[0].Appkey ?? "", sessions[0].Appsecret ?? "") && initialized.Wait(10000);
            // The handler is detached on both paths, so a later initialization never sets this
            // finished wait handle.
            QuoteService.OnServerInitialized -= onInit;
            if (!ok)
            {
                msg = "行情登录失败";
                return false;
            }
            // Market codes are taken as distinct across all sessions, so a market listed by two
            // servers is loaded once.
            List<string> mics = sessions.SelectMany(s => s.Markets).Select(m => m.Mic).Distinct().ToList();
            QuoteService.GetMarketInfos(mics);
            // The whole code table is replaced with every market's securities, each mapped to a
            // Stock by code, name and quote type code.
            Database.AllStockList = mics.SelectMany(QuoteService.GetMarketDataList)
                .Select(s => new Stock { StockCode = s.SecuCode, StockName = s.ProdName, HqTypeCode = s.HqTypeCode }).ToList();
            // 保存的自选股分组 (自选股窗口所存), 其商品取自代码表; 行情面板的自选分组 (设置 StrOptional) 没有保存时为空
            XMLOperate.Instance.LoadOptionalStock(Database.OptionStockList);
            string optional = ConfigurationManager.AppSettings["StrOptional"];
            // When the StrOptional group is not among the saved groups, an empty one is added, so
            // the group can always be looked up by that key.
            if (!Database.OptionStockList.ContainsKey(optional))
                Database.OptionStockList[optional] = new ObservableCollection<Stock>();
            msg = string.Empty;
            return true;
        }
    }
}
