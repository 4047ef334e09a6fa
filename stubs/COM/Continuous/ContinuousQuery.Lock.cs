// Stand-ins for the trading-client framework pieces that the continuous-trading lock pages (018
// LockRecord, LockHold, LockDetail) use: the lock and unlock record models (COM.Model), the
// request entities of the lock-record page's functions (ClientEntities/RequestEntities: the
// query parameters the page fills), the pushed-message hub and the message box (COM.Msg), and
// value/table conversions with the list export delegate (DB.MSSQL).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using COM.Msg;

namespace COM.Model
{
    /// <summary>A lock of a holding (a lock record, a locked row of a hold, or a locked delivery detail).</summary>
    public partial class LockedHoldModel
    {
        public int order { get; set; }
        public decimal? PurchaseNumber { get; set; }
        public decimal? SaleNumber { get; set; }
        public int Index { get; set; }
        public bool IsCanEdit { get; set; }
        public bool State { get; set; }
        public string LockedNo { get; set; }
        public string TradeAccount { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public string ContractCode { get; set; }
        public string Position { get; set; }
        public string HoldAmount { get; set; }
        public string LockedAmount { get; set; }
        public string UnLockedAmount { get; set; }
        public string LockCode { get; set; }
        public string LockSide { get; set; }
        public string TradeDir { get; set; }
        public string HoldHedge { get; set; }
        public string LockStatus { get; set; }
        public string LockedStatus { get; set; }
        public string LockedType { get; set; }
        public string LockedTime { get; set; }
        public string UpdateTime { get; set; }
        public string ConfirmSubSystem { get; set; }
        public string ConfirmOper { get; set; }
        public string ConfirmEvent { get; set; }
        public string ConfirmTime { get; set; }
        public string ApplySubSystem { get; set; }
        public string ApplyOper { get; set; }
        public string ApplyEvent { get; set; }
        public string ApplyTime { get; set; }
        public string Remark { get; set; }
        public string CommodityName { get; set; }
        public DateTime OrderDate { get; set; }
        public string Id { get; set; }
        public string SpecialMark { get; set; }
        public string WarehouseName { get; set; }
        public DateTime BusinessDate { get; set; }
        public string BuySellFlag { get; set; }
        public decimal Amount { get; set; }
        public decimal ContractRate { get; set; }
        public decimal? AveragePrice { get; set; }
        public decimal? PositionBalance { get; set; }
        public decimal? ExclusiveAmount { get; set; }
        public decimal? LongExclusiveAmount { get; set; }
        public decimal? ShortExclusiveAmount { get; set; }
    }

    /// <summary>An unlock of a lock.</summary>
    public class UnLockedHoldModel
    {
        public string UnLockedNo { get; set; }
        public string TradeAccount { get; set; }
        public string ContractCode { get; set; }
        public string FromPostionCode { get; set; }
        public string LockCode { get; set; }
        public string UnLockedAmount { get; set; }
        public string HaveUnLockedAmount { get; set; }
        public string Priority { get; set; }
        public string UnLockedStatus { get; set; }
        public string UnLockedStatusCode { get; set; }
        public string UnLockedTime { get; set; }
        public string ReleaseConfirmSubSystem { get; set; }
        public string ReleaseConfirmOper { get; set; }
        public string ReleaseConfirmEvent { get; set; }
        public string ReleaseConfirmTime { get; set; }
        public string ReleaseApplySubSystem { get; set; }
        public string ReleaseApplyOper { get; set; }
        public string ReleaseApplyEvent { get; set; }
        public string ReleaseApplyTime { get; set; }
        public string Remark { get; set; }
    }

    /// <summary>A button of a query page's button bar.</summary>
    public class ButtonInfoModel
    {
        public string ButtonText { get; set; }
        public string Key { get; set; }
    }

    /// <summary>Client-side calls of the lock-record page; each carries its query parameters.</summary>
    public static class ClientEntities
    {
        public class FUN_TT_ACC_BEFORE_RT_LOCK_C { public RequestEntities.FUN_TT_ACC_BEFORE_RT_LOCK_Q QryPara { get; set; } }
        public class FUN_TT_ACC_BEFORE_RT_UNLOCK_C { public RequestEntities.FUN_TT_ACC_BEFORE_RT_UNLOCK_Q QryPara { get; set; } }
        public class FUN_CHECK_RECORD_C { public RequestEntities.FUN_CHECK_RECORD_Q QryPara { get; set; } }
        public class FUN_CACHE_TOYALAB_C { public RequestEntities.FUN_CACHE_TOYALAB_Q QryPara { get; set; } }
        public class FUN_MARKET_C { public RequestEntities.FUN_MARKET_Q QryPara { get; set; } }
    }

    public static class RequestEntities
    {
        /// <summary>Search of trade accounts (SearchType 8: by trade account).</summary>
        public class FUN_TT_ACC_BEFORE_RT_LOCK_Q { public string SearchKey { get; set; } public string SearchType { get; set; } }
        public class FUN_TT_ACC_BEFORE_RT_UNLOCK_Q { public string SearchKey { get; set; } public string SearchType { get; set; } }
        /// <summary>Unlock: trade account, operator, market, amount.</summary>
        public class FUN_CHECK_RECORD_Q { public string AC_TA_NO { get; set; } public string AC_OP_ID { get; set; } public string MA_ID { get; set; } public decimal SL_VO { get; set; } }
        public class FUN_CACHE_TOYALAB_Q { }
        public class FUN_MARKET_Q { }
    }
}

namespace COM.Msg
{
    public enum MsgBoxButton
    {
        Info,
        Error,
    }

    /// <summary>Hub of the messages the server pushes; pages add a filter while they are shown.</summary>
    public class MessageAgent
    {
        private readonly List<Action<object>> filters = new List<Action<object>>();

        public static MessageAgent Instance { get; } = new MessageAgent();

        public void AddMessageFilter(Action<object> filter)
        {
            lock (filters)
                filters.Add(filter);
        }

        public void RemoveMessageFilter(Action<object> filter)
        {
            lock (filters)
                filters.Remove(filter);
        }
    }

    public static class MessageShow
    {
        /// <summary>Shows the text (with its title) on the UI thread.</summary>
        public static void Message(string text, MsgBoxButton button, string title = "")
        {
            Application app = Application.Current;
            if (app != null)
                app.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(title + text, title, MessageBoxButton.OK,
                    button == MsgBoxButton.Error ? MessageBoxImage.Error : MessageBoxImage.Information)));
        }
    }
}

namespace DB.MSSQL
{
    /// <summary>Gives the table of a list to export.</summary>
    public delegate DataTable ObtainListData();

    public static class DataConvert
    {
        /// <summary>The value as text; empty for null or DBNull.</summary>
        public static string ToString(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value).Trim();
        }

        /// <summary>The items' public properties as the table's columns.</summary>
        public static DataTable ToDataTable(this IEnumerable items)
        {
            var dt = new DataTable();
            PropertyInfo[] props = null;
            foreach (object item in items ?? new object[0])
            {
                if (props == null)
                {
                    props = item.GetType().GetProperties();
                    foreach (PropertyInfo p in props)
                        dt.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                }
                dt.Rows.Add(props.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            }
            return dt;
        }
    }
}
