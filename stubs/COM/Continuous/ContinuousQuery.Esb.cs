// Stand-ins for the trading-client framework's other request channels that the continuous-trading
// query view models (018) use, all routed to the trading server (UcfContext.T2) for the
// continuous-trading account (market 2 of the session's account list, else the user's related
// account of market 2, else the session account):
//   DataAccess (TORREBEX.Pub.DataAccess)  named server queries: the query name picks a function
//        number and the names of its positional parameters from the catalogue below;
//   the ESB agent (TORREBEX.WPF.Library: ESBMessage, ServerTime, EClient.ESBAgent)  the query id
//        of the message (TQuery) is the function number; the fields of its MAP are sent, named
//        as the trading server names them; the ESB carries quantities (fields ending in _VOLUME,
//        _AMOUNT, _INTEREST) as whole numbers (int);
//   TraderInfoModel  the logged-in trader as those messages name it; VipMsgBoxWindow  a short
//        message that closes itself.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using COM.Const;
using COM.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace TORREBEX.Pub.DataAccess
{
    public class DataAccess
    {
        private static readonly DataAccess instance = new DataAccess();

        /// <summary>Named queries: function number and the request fields of the parameters, in order.</summary>
        private static readonly Dictionary<string, KeyValuePair<int, string[]>> catalogue = new Dictionary<string, KeyValuePair<int, string[]>>
        {
            ["Query_DeliveryDetail_Privirio.Continuous.Query"] = new KeyValuePair<int, string[]>(301214, new[] { "prod_code" }),
            ["Query_DeliveryDetailLuck_Privirio.Continuous.Query"] = new KeyValuePair<int, string[]>(301214, new[] { "begin_date", "end_date", "prod_code", "entrust_bs" }),
            ["Query_DeliveryPlace_Privirio.Continuous.Query"] = new KeyValuePair<int, string[]>(301293, new[] { "user_id" }),
        };

        public static DataAccess GetInstance()
        {
            return instance;
        }

        /// <summary>Sends the named query and hands the answer to the callback (before it returns).</summary>
        public void Query(Param param, DataResponsedCallback callback)
        {
            KeyValuePair<int, string[]> q;
            if (!catalogue.TryGetValue(param.QueryNameCode ?? "", out q))
            {
                var err = new T2ESBMessage(0);
                err.SetAnswer(-1, "查询[" + param.QueryNameCode + "]不存在", null);
                callback(err, null);
                return;
            }
            var fields = new Dictionary<string, object>();
            for (int i = 0; i < q.Value.Length && i < param.Values.Count; i++)
                fields[q.Value[i]] = param.Values[i];
            DataTable dt;
            IT2ESBMessage msg = ContinuousChannel.Send(q.Key, fields, out dt);
            callback(msg, dt);
        }
    }
}

namespace TORREBEX.Communication
{
    /// <summary>Sends a request of the continuous-trading queries to the trading server.</summary>
    public static class ContinuousChannel
    {
        private static string account, accountUser;

        /// <summary>The continuous-trading account: market 2 of the session's accounts, else the user's related
        /// account of market 2 (314586), else the session account (as 021's T2Service.Account).</summary>
        public static string Account
        {
            get
            {
                TradeAccountModel a = GlobalData.GetMarketTradeAccount("2").FirstOrDefault(x => !string.IsNullOrEmpty(x.TradeAccount));
                if (a != null)
                    return a.TradeAccount;
                if (accountUser != GlobalData.UserId)
                {
                    DataTable dt;
                    Send(314586, new Dictionary<string, object> { { "fund_account", null }, { "user_id", GlobalData.UserId } }, out dt);
                    DataRow row = dt == null ? null : dt.Rows.Cast<DataRow>().FirstOrDefault(r => r["market_id"].ToString() == "2");
                    account = row == null ? null : row["fund_account"].ToString();
                    accountUser = GlobalData.UserId;
                }
                return account ?? GlobalData.Account;
            }
        }

        /// <summary>Synchronous request; fund_account is the continuous account unless given (null: none is sent).</summary>
        public static IT2ESBMessage Send(int funcNo, IDictionary<string, object> fields, out DataTable table)
        {
            var keys = new List<string>();
            var values = new List<object>();
            object account = fields.ContainsKey("fund_account") ? fields["fund_account"] : "";
            if (account != null)
            {
                keys.Add("fund_account");
                values.Add(Convert.ToString(account) != "" ? account : Account);
            }
            foreach (var kv in fields.Where(f => f.Key != "fund_account"))
            {
                keys.Add(kv.Key);
                values.Add(kv.Value);
            }
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(funcNo, -1, -1, -1, -1);
            table = null;
            try
            {
                table = UcfContext.T2.SyncGetDataTable(msg, keys, values);
            }
            catch (T2Exception)
            {
            }
            return msg;
        }
    }
}

namespace TORREBEX.WPF.Library
{
    public enum TService
    {
        TService_Query = 1,
    }

    /// <summary>ESB query ids: the trading server's function numbers.</summary>
    public enum TQuery
    {
        QUERY_HOLDDETAIL = 305636,
        QUERY_ORDER = 313674,
    }

    public enum EPlatform
    {
        EP_EMS = 1,
    }

    public static class T2Error
    {
        public const int T2_STATUS_OK = 0;
    }

    public interface IServerTime
    {
        string T { get; set; }

        string TN { get; set; }

        Dictionary<string, string> MAP { get; }
    }

    /// <summary>One request of an ESB message: trader, request number and fields.</summary>
    public class ServerTime : IServerTime
    {
        public string T { get; set; }

        public string TN { get; set; }

        public Dictionary<string, string> MAP { get; } = new Dictionary<string, string>();
    }

    public class ESBMessage
    {
        public ESBMessage(MessageType type, int service, int query, int platform)
        {
            Query = query;
        }

        public int Query { get; private set; }

        public List<IServerTime> servertimes { get; } = new List<IServerTime>();

        public string Token { get; set; }

        public string TerminalCode { get; set; }

        public string TraderID { get; set; }
    }

    public static class EClient
    {
        public static class ESBAgent
        {
            /// <summary>ESB field names as the trading server names them.</summary>
            private static readonly Dictionary<string, string> names = new Dictionary<string, string>
            {
                ["tradeAccount"] = "fund_account", ["goodsCode"] = "prod_code", ["marketID"] = "market_id", ["userAccount"] = "user_id",
            };

            /// <summary>Sends each request of the message on a worker thread; the callback gets the answer.</summary>
            public static void AsyncCall(int service, string tn, ESBMessage msg, OnReceivedDataTableDelegate callback)
            {
                Task.Run(() =>
                {
                    foreach (IServerTime st in msg.servertimes)
                    {
                        var fields = st.MAP.ToDictionary(kv => names.ContainsKey(kv.Key) ? names[kv.Key] : kv.Key, kv => (object)kv.Value);
                        DataTable dt;
                        IT2ESBMessage answer = ContinuousChannel.Send(msg.Query, fields, out dt);
                        callback(answer, Typed(dt));
                    }
                });
            }

            private static DataTable Typed(DataTable dt)
            {
                if (dt == null)
                    return null;
                DataTable typed = dt.Clone();
                foreach (DataColumn c in typed.Columns)
                    if (c.DataType == typeof(decimal) && new[] { "_VOLUME", "_AMOUNT", "_INTEREST" }.Any(s => c.ColumnName.EndsWith(s)))
                        c.DataType = typeof(int);
                foreach (DataRow r in dt.Rows)
                    typed.Rows.Add(r.ItemArray.Select((v, i) => v is decimal && typed.Columns[i].DataType == typeof(int) ? (object)(int)(decimal)v : v).ToArray());
                return typed;
            }
        }
    }

    /// <summary>A short message that closes itself after the set time.</summary>
    public class VipMsgBoxWindow
    {
        private readonly string text;
        private int time = 2000;

        public VipMsgBoxWindow(string text)
        {
            this.text = text;
        }

        public void SetTransTime(int milliseconds)
        {
            time = milliseconds;
        }

        public void Show()
        {
            Application app = Application.Current;
            if (app == null)
                return;
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                var w = new Window { Content = text, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen, Topmost = true };
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(time) };
                timer.Tick += (s, e) => { timer.Stop(); w.Close(); };
                w.Show();
                timer.Start();
            }));
        }
    }
}

namespace COM.Model
{
    /// <summary>The logged-in trader as the ESB messages name it.</summary>
    public static class TraderInfoModel
    {
        public static string TraderID
        {
            get { return GlobalData.UserId; }
        }

        public static string UserAccount
        {
            get { return GlobalData.UserId; }
        }

        public static string TradeAccount
        {
            get { return ContinuousChannel.Account; }
        }

        public static string MarketID
        {
            get { return "2"; }
        }

        public static string TerminalCode { get; set; } = "";

        public static string RequestNo { get; set; } = "";

        /// <summary>The goods the plan pages show.</summary>
        public static string GoodsID { get; set; } = "";

        public static string GetMarketName(string marketId)
        {
            string name;
            return marketId != null && StaticInfo.DicMarket.TryGetValue(marketId, out name) ? name : marketId;
        }
    }
}
