// Stand-in for the trading client's delivery queries over its trade core (COM.TradeCore.TradeCommand)
// and the local result store they fill (DB.Database.DbManager): a query of a holder's goods goes to
// the trading server stand-in's delivery information (function 10250057, the number 016's
// delivery view model sends over ESB); that answer carries the fields of the delivery ("S07"), unit
// ("S12616") and trading-right (TradeCommand.Key) queries, and is kept under each of those names.
using System.Collections.Generic;
using System.Data;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.TradeCore
{
    public static partial class TradeCommand
    {
        /// <summary>交割信息功能号</summary>
        public const int DeliveryInfoFunc = 10250057;

        /// <summary>交易权限查询的结果名</summary>
        public const string Key = "SRIGHT";

        public static ExecResult ExecQuery(string stockHolderId, string code, string queryType = null)
        {
            try
            {
                DataTable dt = UcfContext.T2.SyncGetDataTable(new T2ESBMessage(DeliveryInfoFunc),
                    new List<string> { "fund_account", "prod_code" }, new List<object> { stockHolderId, code });
                if (dt == null || dt.Rows.Count == 0)
                    return new ExecResult { message = "商品[" + code + "]无交割信息" };
                // one answer carries the fields of every query: the store is refreshed under each name the client reads
                foreach (string name in new[] { Key, "S07", "S12616" })
                    DB.Database.DbManager.GetInstance().GetCustomer().Put(name, dt);
                return new ExecResult { isSuccess = true };
            }
            catch (T2Exception e)
            {
                return new ExecResult { message = e.ErrorInfo };
            }
        }
    }

    public partial class ExecResult
    {
        public bool isSuccess { get; set; }
        public string message { get; set; }
    }
}

namespace DB.Database
{
    /// <summary>本地结果库</summary>
    public partial class DbManager
    {
        private static readonly DbManager instance = new DbManager();
        private readonly DbCustomer customer = new DbCustomer();

        public static DbManager GetInstance()
        {
            return instance;
        }

        public DbCustomer GetCustomer()
        {
            return customer;
        }
    }

    public partial class DbCustomer
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Put(string name, object value)
        {
            lock (values)
                values[name] = value;
        }

        public DbResult GetValueByParam(string name)
        {
            lock (values)
                return values.TryGetValue(name, out object v) ? new DbResult { isSuccess = true, obj = v } : new DbResult();
        }
    }

    public partial class DbResult
    {
        public bool isSuccess { get; set; }
        public object obj { get; set; }
    }

    public static partial class DbValueExtensions
    {
        /// <summary>单元格的文本; 空值为 ""</summary>
        public static string Str(this object value)
        {
            return value == null || value == System.DBNull.Value ? string.Empty : value.ToString();
        }
    }
}
