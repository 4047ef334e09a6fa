// Stand-in for another trading front end's session and request route (COM.TradeCore.Utilities:
// PublicVariable with its object container, work station and route link T2Lien; ClientModel,
// CustomCreatorAttribute, ReturnCode, LogHelper and the row/text conversions its pages use), as
// 016's today's-deal and mall-transfer pages call them. A routed request "NAME@field@…" is answered
// from the trading server stand-in: DEALQYERY@station@page@size@date@1 is a page of the account's
// today's deals (function T2FuncPara.QueryTodayDeal, 330010) under the model's names, each row with
// the RecordCount of all of them, and a last row of totals (小计20, 成交数量, 成交重量, 成交金额).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using COM.Model;
using COM.XmlOperate;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.TradeCore.Utilities
{
    public static partial class PublicVariable
    {
        /// <summary>每页条数</summary>
        public const int PageSize = 20;

        public static readonly ObjectContainer Container = new ObjectContainer();

        public static WorkStation CurrentWorkStation
        {
            get { return new WorkStation { StationCode = GlobalData.Account }; }
        }

        public static readonly RouteLink T2Lien = new RouteLink();
    }

    /// <summary>会话对象: 客户信息与请求消息</summary>
    public partial class ObjectContainer
    {
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) == typeof(ClientModel))
                return new ClientModel { Properties = { ["CURRENT_CHECK_DATE"] = DateTime.Today.ToString("yyyy-MM-dd") } } as T;
            if (typeof(T) == typeof(IT2ESBMessage))
                return new T2ESBMessage(0) as T;
            return null;
        }
    }

    public partial class WorkStation
    {
        public string StationCode { get; set; }
    }

    /// <summary>路由请求的通道</summary>
    public partial class RouteLink
    {
        public void SendMessage(IT2ESBMessage message)
        {
            string[] parts = (message.RouteString ?? string.Empty).Split('@');
            if (parts[0] != "DEALQYERY" || parts.Length < 4)
                throw new ArgumentException("路由[" + message.RouteString + "]不存在");
            int page = int.Parse(parts[2], CultureInfo.InvariantCulture), size = int.Parse(parts[3], CultureInfo.InvariantCulture);
            Task.Run(() =>
            {
                var msg = (T2ESBMessage)message;
                DataTable answer = null;
                try
                {
                    DataTable deals = UcfContext.T2.SyncGetDataTable(new T2ESBMessage(T2FuncPara.QueryTodayDeal),
                        new List<string> { "fund_account" }, new List<object> { GlobalData.Account });
                    answer = DealPage(deals.Rows.Cast<DataRow>().ToList(), page, size);
                    msg.SetAnswer(0, string.Empty, answer);
                }
                catch (T2Exception e)
                {
                    msg.SetAnswer(e.ErrorNo, e.ErrorInfo, null);
                }
                message.AsyncReceiveMessageHandler?.Invoke(message, answer);
            });
        }

        private static DataTable DealPage(List<DataRow> deals, int page, int size)
        {
            var dt = new DataTable("DEALQYERY");
            foreach (string c in new[] { "OrderNo", "TradeAccount", "DealTime", "StockCode", "StockName", "TargetAccount", "DealNo", "EntrustProp", "MarketID", "小计20" })
                dt.Columns.Add(c, typeof(string));
            foreach (string c in new[] { "DealPrice", "DealBalance", "成交金额", "成交重量" })
                dt.Columns.Add(c, typeof(decimal));
            dt.Columns.Add("DealAmount", typeof(int));
            dt.Columns.Add("成交数量", typeof(int));
            dt.Columns.Add("RecordCount", typeof(int));
            foreach (DataRow d in deals.Skip(Math.Max(0, page - 1) * size).Take(size))
                dt.Rows.Add(d["entrust_no"], d["fund_account"], d["business_time"], d["prod_code"], d["prod_name"], d["opp_fund_account"],
                    d["business_no"], d.Table.Columns.Contains("entrust_prop") ? d["entrust_prop"] : null, d["market_id"], null,
                    d["business_price"], d["business_balance"], null, null, Convert.ToInt32(d["business_amount"]), null, deals.Count);
            if (dt.Rows.Count > 0)
            {
                int amount = dt.Rows.Cast<DataRow>().Sum(r => (int)r["DealAmount"]);
                dt.Rows.Add(null, null, null, null, null, null, null, null, null, "小计",
                    null, null, dt.Rows.Cast<DataRow>().Sum(r => (decimal)r["DealBalance"]), (decimal)amount, null, amount, null);
            }
            return dt;
        }
    }

    public enum ReturnCode
    {
        QuerySuccess,
        QueryFailed,
    }

    public static partial class ReturnCodeExtensions
    {
        public static string ToLableString(this ReturnCode code)
        {
            return code == ReturnCode.QuerySuccess ? "查询成功" : "查询失败";
        }

        extension(IT2ESBMessage message)
        {
            /// <summary>应答的返回码</summary>
            public ReturnCode ReturnCode => message.IsSuccess ? ReturnCode.QuerySuccess : ReturnCode.QueryFailed;
        }

        /// <summary>行转为模型: 与列同名的属性取该列的值</summary>
        public static T ToModel<T>(this DataRow row) where T : new()
        {
            var model = new T();
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanWrite && row.Table.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value))
            {
                Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
                    p.SetValue(model, Convert.ChangeType(row[p.Name], type, CultureInfo.InvariantCulture));
            }
            return model;
        }

        /// <summary>行的非空单元格: 列名 → 值</summary>
        public static Dictionary<string, object> ToModel(this DataRow row)
        {
            return row.Table.Columns.Cast<DataColumn>().Where(c => row[c] != DBNull.Value).ToDictionary(c => c.ColumnName, c => row[c]);
        }

        public static DateTime ToDateTime(this string text, string format)
        {
            return DateTime.ParseExact(text, format, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>客户代码设置</summary>
    public partial class CustomCreatorAttribute
    {
        public static CustomCreatorAttribute Default()
        {
            return new CustomCreatorAttribute { ClientCodeSource = GlobalData.Account, ClientCodeCredit = GlobalData.UserId };
        }

        /// <summary>客户代码 (交易账号)</summary>
        public object ClientCodeSource { get; set; }

        /// <summary>信用客户代码 (用户)</summary>
        public object ClientCodeCredit { get; set; }
    }

    public static partial class LogHelper
    {
        public static void PhaseBenchmarkBegin(string phase)
        {
            UcfContext.LogInfo("开始: " + phase);
        }

        public static void PhaseBenchmarkEnd(string phase)
        {
            UcfContext.LogInfo("结束: " + phase);
        }
    }
}

namespace COM.Model
{
    /// <summary>客户信息 (属性表)</summary>
    public partial class ClientModel
    {
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }
}
