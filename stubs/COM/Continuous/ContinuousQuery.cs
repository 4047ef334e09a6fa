// Stand-ins for the trading-client framework pieces that the continuous-trading query view models
// (018) use: error codes and state texts (COM.Const), table-to-list mapping, export and sorting
// helpers (COM.Fun), the login flags and texts (COM.SystemTools), the message box and navigation
// bar (ComWnd), and the ESB query client (TORREBEX.Communication.ESBClient), which sends the query's fields to the
// trading server function named by its business code (yw_code) for the session's account of the
// query's market (jys) and hands the answer to the callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using COM.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.Const
{
    public static class ErrorCode
    {
        /// <summary>应答成功的错误号</summary>
        public const string STATEMENT_MERGE_ERRORCODES = "0";
    }

    public static class StaticInfo
    {
        public static Dictionary<string, string> DicMarket = new Dictionary<string, string>();
        public static Dictionary<string, string> DicStatic = new Dictionary<string, string>();

        /// <summary>待撤</summary>
        public const string WAITWITHDRAW = "A";
    }
}

namespace COM.Fun
{
    public static class CommonBusinessService
    {
        /// <summary>表的行 (从 start 起) 按列名填到 T 的同名属性 (不分大小写)</summary>
        public static ObservableCollection<T> StaticDatatableToList<T>(DataTable dt, int start) where T : new()
        {
            var list = new ObservableCollection<T>();
            PropertyInfo[] props = typeof(T).GetProperties();
            for (int i = start; i < dt.Rows.Count; i++)
            {
                T item = new T();
                foreach (DataColumn c in dt.Columns)
                {
                    PropertyInfo p = props.FirstOrDefault(x => string.Equals(x.Name, c.ColumnName, StringComparison.OrdinalIgnoreCase) && x.CanWrite);
                    object v = dt.Rows[i][c];
                    if (p == null || v == DBNull.Value)
                        continue;
                    try
                    {
                        p.SetValue(item, p.PropertyType == typeof(string) ? v.ToString() : Convert.ChangeType(v, p.PropertyType));
                    }
                    catch (FormatException)
                    {
                    }
                }
                list.Add(item);
            }
            return list;
        }
    }

    public static class Export2ExcelHelper
    {
        /// <summary>列表的所列属性写成逗号分隔文件</summary>
        public static bool DataSource2Excel(IEnumerable list, string file, params string[] columns)
        {
            try
            {
                var sb = new StringBuilder(string.Join(",", columns)).AppendLine();
                foreach (object item in list)
                {
                    sb.AppendLine(string.Join(",", columns.Select(c =>
                    {
                        PropertyInfo p = item.GetType().GetProperty(c, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        return p == null ? "" : Convert.ToString(p.GetValue(item));
                    })));
                }
                File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }

    /// <summary>按账号, 再按委托号排序</summary>
    public class AccountComparison : IComparer<EntrustInfoModel>
    {
        public int Compare(EntrustInfoModel x, EntrustInfoModel y)
        {
            int c = string.CompareOrdinal(x.StockAccount, y.StockAccount);
            return c != 0 ? c : string.CompareOrdinal(x.bf1, y.bf1);
        }
    }

    public static class CollectionSortExtensions
    {
        public static void Sort<T>(this ObservableCollection<T> items, IComparer<T> comparer)
        {
            List<T> sorted = items.OrderBy(i => i, comparer).ToList();
            for (int i = 0; i < sorted.Count; i++)
                items.Move(items.IndexOf(sorted[i]), i);
        }
    }
}

namespace COM.SystemTools
{
    public static class LoginUserInfo
    {
        /// <summary>信用账户 (本系统无)</summary>
        public static bool IsXY { get; set; }
    }

    public static class MWLanguage
    {
        public static class CheDanInfo
        {
            public const string BargainAll = "委托已全部成交，不能撤单";
        }
    }
}

namespace ComWnd
{
    public static class UserMessageBox
    {
        public static void Show(string text)
        {
            System.Windows.MessageBox.Show(text);
        }
    }

    /// <summary>撤单页左侧导航栏 (本宿主无导航内容)</summary>
    public class RevokeNavigationBarVM
    {
        public void GetNavigationBarControl()
        {
        }
    }

    public static class NavigationBarViewModel
    {
        private static readonly RevokeNavigationBarVM revoke = new RevokeNavigationBarVM();

        public static RevokeNavigationBarVM GetCollapsedRevoke()
        {
            return revoke;
        }
    }
}

namespace TORREBEX.Communication
{
    public class ESBClient
    {
        /// <summary>业务代码 (功能号) 与市场的字段名</summary>
        public const string ServiceField = "yw_code", MarketField = "jys", SerialField = "jyls";

        /// <summary>同步发送; 应答交给 callback, 返回流水号 (失败为空)</summary>
        public string SendSync(Dictionary<string, object> dic, OnReceivedDataTableDelegate callback)
        {
            int funcNo;
            if (!dic.ContainsKey(ServiceField) || !int.TryParse(Convert.ToString(dic[ServiceField]), out funcNo))
                return string.Empty;
            string market = dic.ContainsKey(MarketField) ? Convert.ToString(dic[MarketField]) : "";
            var keys = new List<string> { "fund_account" };
            var values = new List<object> { AccountOf(market) };
            foreach (var kv in dic.Where(k => k.Key != ServiceField))
            {
                keys.Add(kv.Key);
                values.Add(kv.Value);
            }
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(funcNo, -1, -1, -1, -1);
            DataTable dt = null;
            try
            {
                dt = UcfContext.T2.SyncGetDataTable(msg, keys, values);
            }
            catch (T2Exception)
            {
            }
            callback(msg, dt);
            return dt != null ? Convert.ToString(dic.ContainsKey(SerialField) ? dic[SerialField] : funcNo) : string.Empty;
        }

        /// <summary>会话账户表 (登录时填写) 中该市场的账号, 没有时为 GlobalData.Account</summary>
        public static string AccountOf(string market)
        {
            TradeAccountModel model = GlobalData.GetMarketTradeAccount(market).FirstOrDefault(a => !string.IsNullOrEmpty(a.TradeAccount));
            return model != null ? model.TradeAccount : GlobalData.Account;
        }
    }
}
