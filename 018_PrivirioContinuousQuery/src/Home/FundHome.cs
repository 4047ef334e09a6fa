/*
 * Holds the shared pieces the query screens rely on. These are the query configuration defaults,
 * the balance sheet condition row and the deal condition derived from it, a reply wrapper, and the
 * current asset row used by the XML export. They also include order state texts and the UI-thread
 * helpers. AppEx runs work inline when no WPF Application exists, and on the UI thread otherwise.
 * DispatcherInvokeAtLast queues work at Background priority.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Threading;
using Privirio.Continuous.Query;
using Privirio.Continuous.T2;

namespace Privirio.Continuous.Home
{
    /// <summary>
    /// 查询的内部参数
    /// </summary>
    public class InternalParameter
    {
        public string ConfigName { get; set; } = "AlneViaJJ";
        public string AssetSupportTitle { get; set; } = "资产负债表";
        public string AssetSupportID { get; set; } = string.Empty;
        public string CmccCodeID { get; set; } = string.Empty;
        public string ssLevelConst { get; set; } = "每份本期业绩报酬";
    }

    public static class ConfigDef
    {
        /// <summary>
        /// 资产负债表查询的业务代码 (交易服务端功能号)
        /// </summary>
        public const int BalanceSheetFunc = 306356;

        public static InternalParameter InternalPara { get; } = new InternalParameter();

        /// <summary>
        /// 请求流水号
        /// </summary>
        public static string Serial
        {
            // Down to the millisecond; two calls within the same millisecond get the same value.
            get { return DateTime.Now.ToString("yyyyMMddHHmmssfff"); }
        }

        /// <summary>
        /// 应答数值去掉千分位与占位符 (空为 0)
        /// </summary>
        public static string GetHandleValue(string value)
        {
            // E.g. " 1,234.5# " gives "1234.5", and null or "" gives "0". Only commas and # are
            // removed.
            string v = (value ?? string.Empty).Replace(",", string.Empty).Replace("#", string.Empty).Trim();
            return v == string.Empty ? "0" : v;
        }
    }

    /// <summary>
    /// 本地查询条件: 资产负债查询 (连续交易市场, 当日)
    /// </summary>
    public static class BLocalQuery
    {
        public static DataRow GetDataRow()
        {
            // A new table each call; the columns get no type, so every column holds strings.
            DataTable dt = new DataTable();
            foreach (string c in new[] { PrivirioField.YW_CODE, PrivirioField.JYS, PrivirioField.ZQDM, PrivirioField.CRQ, PrivirioField.YSR, PrivirioField.ItemList, PrivirioField.CmccCode_ID, "SSPERFORMFACTOR" })
            {
                dt.Columns.Add(c);
            }
            // Values follow the column order above: the balance sheet function code, "2" for JYS,
            // today as yyyyMMdd for CRQ, and empty strings for the rest. The row is returned
            // already attached to its table.
            return dt.Rows.Add(ConfigDef.BalanceSheetFunc.ToString(), "2", string.Empty, DateTime.Now.ToString("yyyyMMdd"), string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 资产负债查询的当前条件; 成交查询由它得出 (业务代码为当日成交)
    /// </summary>
    public class BalanceSheetQueryViewModel
    {
        private static readonly BalanceSheetQueryViewModel instance = new BalanceSheetQueryViewModel();

        public static BalanceSheetQueryViewModel GetBanlanceVm()
        {
            return instance;
        }

        public DataRow TmpDataRow { get; set; }

        public DataRow SourceDataRow { get; set; }

        public DataRow GetBanlanceQueryData(DataRow source)
        {
            // Works on a copy of the whole table and takes its first row. The source row stays
            // unchanged, and a source from a table with several rows yields that table's first
            // row, so the table must hold at least one row. Only YW_CODE changes, to the
            // today-deal function number.
            DataRow row = (source ?? BLocalQuery.GetDataRow()).Table.Copy().Rows[0];
            row[PrivirioField.YW_CODE] = T2FuncCons.QueryTodayDeal.ToString();
            return row;
        }
    }

    /// <summary>
    /// 应答: 标题 (列) 与内容 (行)
    /// </summary>
    public class FundQueryResultModelEx
    {
        public FundQueryResultModelEx(DataTable table)
        {
            // Title is a schema-only clone with no rows, while Content is the same table instance
            // that was passed in.
            Title = table.Clone();
            Content = table;
        }

        public DataTable Title { get; private set; }

        public DataTable Content { get; private set; }
    }

    public static class FundQueryViewModelBase
    {
        public static void EnLog(string title, string text)
        {
            // Logged as "title: text".
            TORREBEX.WPF.Core.UcfContext.LogError(title + ": " + text);
        }
    }

    public class QueryViewModelHolder1
    {
        public static QueryViewModelHolder1 Instance { get; } = new QueryViewModelHolder1();

        /// <summary>
        /// Set by AssetModelReCalculateHolder and read by GetAssetExportXmlString; null until the
        /// first recalculation.
        /// </summary>
        public AssetModel AssetModelCur { get; set; }
    }

    /// <summary>
    /// 托管资产重算的面板
    /// </summary>
    public class VwDapper4asset
    {
        /// <summary>
        /// Null until some code assigns it.
        /// </summary>
        public static VwDapper4asset GetLatestInstance { get; set; }
    }

    public class FundImportAndDownLoader
    {
        public class FundImportAndDownLoader1
        {
            public static FundImportAndDownLoader1 Instance { get; } = new FundImportAndDownLoader1();

            /// <summary>
            /// 资产导出的 XML: 当前资产行
            /// </summary>
            public string GetAssetExportXmlString()
            {
                AssetModel m = QueryViewModelHolder1.Instance.AssetModelCur;
                // Gives an empty string when no row is current. Otherwise sploantype is
                // XML-escaped, e.g. a<b becomes a&lt;b.
                return m == null ? string.Empty : "<asset sploantype=\"" + System.Security.SecurityElement.Escape(m.sploantype) + "\" />";
            }
        }
    }

    public static class MainWindowViewModel
    {
        /// <summary>
        /// 成交概要 (主窗口显示)
        /// </summary>
        public static string DealContent { get; set; }
    }

    /// <summary>
    /// 委托状态码 → 文字
    /// </summary>
    public class OrderState
    {
        public static OrderState GetInstance { get; } = new OrderState();

        private readonly Dictionary<string, string> states = new Dictionary<string, string>
        {
            { "0", "未报" }, { "1", "待报" }, { "2", "已报" }, { "3", "已报待撤" }, { "4", "部成待撤" },
            { "5", "部撤" }, { "6", "已撤" }, { "7", "部成" }, { "8", "已成" }, { "9", "废单" },
        };

        public string GetOrderState(string code)
        {
            string text;
            // An unknown code comes back unchanged, e.g. "X" gives "X", and null gives null.
            return code != null && states.TryGetValue(code, out text) ? text : code;
        }
    }
}

namespace Privirio.Controls
{
    /// <summary>
    /// 界面线程调用
    /// </summary>
    public static class AppEx
    {
        private static Dispatcher Dispatcher
        {
            // Null when no WPF Application exists.
            get { return Application.Current != null ? Application.Current.Dispatcher : null; }
        }

        public static void DispatcherInvoke(Action action)
        {
            Dispatcher d = Dispatcher;
            // Runs inline when there is no dispatcher or the caller is already on the UI thread.
            // Otherwise it blocks the caller until the UI thread has run the action.
            if (d == null || d.CheckAccess())
                action();
            else
                d.Invoke(action);
        }

        /// <summary>
        /// 排在界面线程已有工作之后执行
        /// </summary>
        public static void DispatcherInvokeAtLast(Action action)
        {
            Dispatcher d = Dispatcher;
            // Returns at once, and the action runs after work queued at higher priorities. Without
            // a dispatcher it runs immediately on the caller.
            if (d == null)
                action();
            else
                d.BeginInvoke(action, DispatcherPriority.Background);
        }
    }

    public static class EzCache
    {
        /// <summary>
        /// 处理积压的界面更新
        /// </summary>
        public static void DispatcherInvokeBufferProc()
        {
            // Queues an empty action at Background priority and returns without waiting for it.
            AppEx.DispatcherInvokeAtLast(() => { });
        }
    }
}
