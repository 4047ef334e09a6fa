// Stand-in for the financing-centre web client (Privirio.Trade.T2.T2Services and its enums) and
// the "jrapi" web service behind it, which the spot financing page (003 FinanceViewModel) calls.
// No such service can be had: each endpoint is answered in process from the trading server
// stand-in (TORREBEX.Communication.T2Server) through the T2 client, with the function numbers of
// COM.XmlOperate.T2FuncPara, and the answer is handed to the callback on a worker thread under
// the field names the page reads. capital_account is the fund account (branch_no is empty);
// commodity_code the goods code; prices of an order (g_price) are in fen (the service's tick
// of 100), other prices in yuan. Endpoints:
//   account.accountqry               funds of the account: cashbalance, available, withdraw… (enable balance)
//   jrapi.buyfundmax                 max buy: fundcanbuy (enable balance), price/g_buyjsj (goods price), fee_rate_list
//   jrapi.commoditytryentrust        an order (g_bsflag, g_price, g_amount); error_info tells the order number
//   jrapi.commoditytryentrustwithdraw cancel entrust_no, or with "*" each order of queue ("no;no;")
//   jrapi.commoditytryentrustquery / commoditytryhisentrustquery   today's / all orders, newest first, num rows
//   jrapi.commodityspotsocket        goods of queue_list ("code+market;…"; empty: all goods)
//   jrapi.commspotonlinecheck        online state of the service (always on line here)
// Errors come back as error number and text on the message, with no table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using COM.XmlOperate;
using Privirio.Trade.T2.Enums;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Privirio.Trade.T2.Enums
{
    public enum NetType
    {
        财经中心
    }

    public enum CommuType
    {
        H5OnLine
    }

    public enum FunctionId
    {
        账户核心账户信息查询服务,
        仓单最大可买查询服务,
        商品现货交易委托客户端撤单,
        商品先货交易委托客户端委托_收盘价模式,
        商品先货交易委托客户端委托_先货电子合同_,
        商品现货交易委托客户端委托_先货电子合同_,
        商品先货交易委托客户端委托查询,
        商品现货交易历史委托查询,
        商品现货交易标签品种轮询查询服务,
        交易在线状态检查服务
    }

    /// <summary>委托状态 (g_wtzt)</summary>
    public enum MyEntrustStatus
    {
        已报 = 0,
        已成 = 1,
        等待超时 = 2,
        部成 = 3,
        已撤 = 4,
        部撤 = 5
    }
}

namespace Privirio.DataBase
{
    /// <summary>web 服务的配置 (服务在本机进程内)</summary>
    public class DBServiceConfig
    {
        public static DBServiceConfig LoadConfiguration()
        {
            return new DBServiceConfig();
        }
    }
}

namespace Privirio.Trade.T2
{
    public static class VMTools
    {
        /// <summary>枚举类型中值为 value 的名称</summary>
        public static string GetKeyStr(Enum type, string value)
        {
            int v;
            return int.TryParse(value, out v) ? Enum.GetName(type.GetType(), v) ?? value : value;
        }
    }

    public class T2Services
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private Dictionary<string, string> request;

        public NetType NetType { get; set; }

        public CommuType CommuType { get; set; }

        public OnReceivedDataTableDelegate Callback { get; set; }

        /// <summary>服务的功能 (应答按 RequestData 的接口名)</summary>
        public void SetFunctionId(FunctionId id)
        {
        }

        public void AddField(string name, string value)
        {
            fields.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>组包</summary>
        public void AssemblingMessage()
        {
            request = new Dictionary<string, string>();
            foreach (var f in fields)
                request[f.Key] = f.Value ?? "";
        }

        /// <summary>向服务 (配置, 接口名) 发送; 应答在工作线程上交给 Callback</summary>
        public void RequestData((Privirio.DataBase.DBServiceConfig config, string api) target, string token, string server)
        {
            Dictionary<string, string> req = request ?? new Dictionary<string, string>();
            Task.Run(() =>
            {
                var msg = new T2ESBMessage(0);
                try
                {
                    msg.SetAnswer(0, "", JrApi.Answer(target.api, req));
                }
                catch (T2Exception e)
                {
                    msg.SetAnswer(e.ErrorNo, e.ErrorInfo, null);
                }
                catch (Exception e)
                {
                    msg.SetAnswer(-1, target.api + ": " + e.Message, null);
                }
                try
                {
                    Callback?.Invoke(msg, msg.GetDataTable(0));
                }
                catch (Exception ex)
                {
                    UcfContext.LogException(ex, "jrapi callback " + target.api);
                }
            });
        }
    }

    /// <summary>jrapi 接口: 转到交易服务端替身</summary>
    internal static class JrApi
    {
        public static DataTable Answer(string api, Dictionary<string, string> req)
        {
            Func<string, string> q = k => req.TryGetValue(k, out string v) ? v : "";
            string account = q("capital_account"), code = q("commodity_code") != "" ? q("commodity_code") : q("g_jrzxm");
            switch (api)
            {
                case "account.accountqry":
                    DataRow fund = T2(T2FuncPara.QueryAsset, "fund_account", account).Rows[0];
                    return Table(new[] { "cashbalance", "withdrawbalance", "withdrawbalance_limit", "buybalance", "available" },
                        Enumerable.Repeat((object)fund["enable_balance"], 5).ToArray());
                case "jrapi.buyfundmax":
                    DataRow max = T2(T2FuncPara.GetMaxEntrust, "fund_account", account, "prod_code", code, "entrust_price", q("g_price")).Rows[0];
                    return Table(new[] { "fundcanbuy", "fee_rate_list", "g_buyjsj", "price", "g_fundcanbuyafterrzl", "EreAmount", "Crtane" },
                        max["enable_balance"], max["fee_rate"], max["price"], max["price"], "0", "0", "");
                case "jrapi.commoditytryentrust":
                    DataRow o = T2(T2FuncPara.SubmitEntrust, "fund_account", account, "prod_code", code, "entrust_bs", q("g_bsflag"),
                        "entrust_price", (Dec(q("g_price")) / 100).ToString(), "entrust_amount", q("g_amount"), "entrust_way", q("entrust_way")).Rows[0];
                    return Table(new[] { "entrust_no", "error_info" }, o["entrust_no"], "委托成功，委托号：" + o["entrust_no"]);
                case "jrapi.commoditytryentrustwithdraw":
                    string[] nos = q("entrust_no") == "*" ? q("queue").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : new[] { q("entrust_no") };
                    foreach (string no in nos)
                        T2(T2FuncPara.SubmitCancel, "fund_account", account, "entrust_no", no);
                    return Table(new[] { "entrust_no", "error_info" }, string.Join(";", nos), "撤单成功");
                case "jrapi.commoditytryentrustquery":
                case "jrapi.commoditytryhisentrustquery":
                    DataTable orders = T2(api == "jrapi.commoditytryentrustquery" ? T2FuncPara.QueryTodayOrder : T2FuncPara.QueryHistoryOrder, "fund_account", account);
                    return Orders(orders.Rows.Cast<DataRow>().Reverse().Take(Dec(q("num")) > 0 ? (int)Dec(q("num")) : int.MaxValue));
                case "jrapi.commodityspotsocket":
                    DataTable goods = T2(T2FuncPara.QueryGoodInfo);
                    string[] queue = q("queue_list").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    var dt = new DataTable("T2Answer");
                    foreach (string c in new[] { "g_jrzxm", "g_jrzxm_name", "jrzx_market_id", "last", "priceStep", "priceUp", "priceDown" })
                        dt.Columns.Add(c);
                    foreach (DataRow g in goods.Rows)
                        if (queue.Length == 0 || queue.Contains(g["prod_code"] + "" + g["market_id"]))
                            dt.Rows.Add(g["prod_code"], g["prod_name"], g["market_id"], g["price"], g["price_step"], g["up_price"], g["down_price"]);
                    return dt;
                case "jrapi.commspotonlinecheck":
                    return Table(new[] { "online" }, "1");
            }
            throw new T2Exception(-1, "接口[" + api + "]不存在");
        }

        /// <summary>交易服务端的委托表转为 jrapi 的委托字段</summary>
        private static DataTable Orders(IEnumerable<DataRow> rows)
        {
            var map = new Dictionary<string, string> { { "2", "0" }, { "7", "3" }, { "8", "1" }, { "6", "4" }, { "5", "5" } };
            var dt = new DataTable("T2Answer");
            foreach (string c in new[] { "g_gssn", "g_jrzxm", "g_jrzxm_name", "jrzx_market_id", "entrust_way", "g_bsflag", "g_entrustamount", "g_canceledamount",
                "g_finishedamount", "enrollDate", "g_price", "g_amount", "g_afterrzbl", "buy_rate", "fee_rate_list", "g_wtzt", "g_fundjsj" })
                dt.Columns.Add(c);
            foreach (DataRow r in rows)
            {
                string status = Convert.ToString(r["entrust_status"]);
                dt.Rows.Add(r["entrust_no"], r["prod_code"], r["prod_name"], r["market_id"], Convert.ToString(r.Table.Columns.Contains("entrust_way") ? r["entrust_way"] : "") == "1" ? "1" : "0",
                    r["entrust_bs"], r["entrust_amount"], r["withdraw_amount"], r["business_amount"], r["init_date"] + " " + r["entrust_time"],
                    Dec(Convert.ToString(r["entrust_price"])) * 100, r["entrust_amount"], "0", "0", "", map.TryGetValue(status, out string s) ? s : status, r["entrust_price"]);
            }
            return dt;
        }

        private static DataTable T2(int func, params string[] nameValues)
        {
            var names = new List<string>();
            var values = new List<object>();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                names.Add(nameValues[i]);
                values.Add(nameValues[i + 1]);
            }
            return UcfContext.T2.SyncGetDataTable(UcfContext.T2.GetT2Esbmsg(func, -1, -1, -1, -1), names, values);
        }

        private static DataTable Table(string[] columns, params object[] values)
        {
            var dt = new DataTable("T2Answer");
            foreach (string c in columns)
                dt.Columns.Add(c);
            dt.Rows.Add(values.Select(v => (object)Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            return dt;
        }

        private static decimal Dec(string s)
        {
            decimal d;
            return decimal.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0m;
        }
    }
}
