/*
 * Collects the setup pieces the hold and asset query pages share. Init resets the condition
 * dictionaries and result lists. Define holds the function numbers, currency codes and page texts.
 * Small static helpers show the wait cursor, list products and name the trade direction, and
 * singletons hold export warnings and the hold-detail column settings. Every export wrapper ends
 * in Excel4HoldQuery.Export, which turns a failed export into an IOException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using COM.Model;
using COM.XmlOperate.MyGrid;
using Privirio.Continuous.T2;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 持仓查询的条件与列表初值
    /// </summary>
    public partial class HoldQueryViewModel
    {
        private void Init()
        {
            // The hold condition starts with an empty userCode and prodCode and with gather set to
            // "0"; the other dictionaries start empty.
            dicHold = new Dictionary<string, string> { { "userCode", string.Empty }, { "gather", "0" }, { "prodCode", string.Empty } };
            dicHoldDetail = new Dictionary<string, string>();
            dicAsset = new Dictionary<string, string>();
            // Each list becomes a new instance, not a cleared one.
            lstHold = new ObservableCollection<HoldModel>();
            lstHold_Total = new ObservableCollection<HoldModel>();
            lstTodayHold = new ObservableCollection<HoldModel>();
            lstHistoryHold = new ObservableCollection<HoldModel>();
            lstSummery = new ObservableCollection<HoldModel>();
            lstHistorySummery = new ObservableCollection<HoldModel>();
            lstHoldDetail = new ObservableCollection<HoldDetailModel>();
            lstAsset = new ObservableCollection<AssetModel>();
        }

        /// <summary>
        /// 持仓汇总的条件: 持仓条件的副本
        /// </summary>
        private Dictionary<string, string> GetConditionHoldSummey(Dictionary<string, string> condition)
        {
            // A separate copy, so edits to the summary condition do not touch the hold condition;
            // the values are strings, so a shallow copy is enough.
            return new Dictionary<string, string>(condition);
        }
    }

    /// <summary>
    /// 查询功能号、币种与页面文字
    /// </summary>
    public static partial class Define
    {
        public const int PID_QueryHold = T2FuncCons.QueryHold;
        /// <summary>
        /// PID_HisHold and PID_HistoryHold share the same function number, and PID_HisHoldSummery
        /// uses the hold detail function.
        /// </summary>
        public const int PID_HisHold = T2FuncCons.QueryHold_HisAndToday;
        public const int PID_HisHoldSummery = T2FuncCons.QueryHoldDetail;
        public const int PID_HistoryHold = T2FuncCons.QueryHold_HisAndToday;
        public const int PID_QueryAsset = T2FuncCons.QueryAsset;

        public const string CURRENCY_RMB = "RMB";
        public const string CURRENCY_USD = "USD";
        public const string CURRENCY_EUR = "EUR";
        public const string CURRENCY_GBP = "GBP";
        public const string CURRENCY_JPY = "JPY";
        public const string CURRENCY_HKD = "HKD";

        /// <summary>
        /// 币种 → 应答中的币种代码
        /// </summary>
        public static readonly Dictionary<string, string> CURRENCY_DICT = new Dictionary<string, string>
        {
            { CURRENCY_RMB, "CNY" }, { CURRENCY_USD, "USD" }, { CURRENCY_EUR, "EUR" },
            { CURRENCY_GBP, "GBP" }, { CURRENCY_JPY, "JPY" }, { CURRENCY_HKD, "HKD" },
        };

        public const string ALL = "全部";
        public const int HoldAmountDecimals = 2;
        public const string EXPIRETIPDATE = "--";
        public const string EXPORT = "导出";
        public const string FILTER = "过滤";
        public const string CANCEL = "取消";
        public const string HOLD_INFO = "持仓信息";
        public const string LOCKEDHOLD_QUERY = "锁定持仓查询";
    }

    /// <summary>
    /// 查询进行中的提示 (等待光标)
    /// </summary>
    public static class QueryProgressApp
    {
        public static void ShowUI(string text)
        {
            // The text argument does not affect the result; only the cursor changes.
            SetCursor(Cursors.Wait);
        }

        public static void CloseUI()
        {
            // A null override clears the wait cursor, so each element's own cursor shows again.
            SetCursor(null);
        }

        private static void SetCursor(Cursor cursor)
        {
            if (Application.Current != null)
            {
                // BeginInvoke keeps the order of calls, so ShowUI followed by CloseUI leaves the
                // cursor cleared. Without a WPF Application nothing happens.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = cursor));
            }
        }
    }

    public static class QueryVMSingle
    {
        /// <summary>
        /// 最近一次查询刷新时间
        /// </summary>
        public static DateTime refreshTime;
    }

    /// <summary>
    /// 商品列表 ("代码;名称", 首行为表头)
    /// </summary>
    public static class Holder
    {
        public static IEnumerable<string> getProdInfo()
        {
            // The header comes first, then each goods code followed by ";" with an empty name;
            // codes A and B give "代码;名称", "A;", "B;". The sequence is lazy, so goodInfoList is
            // read each time it is enumerated.
            return new[] { "代码;名称" }.Concat(GlobalData.goodInfoList.Select(g => g.GoodsCode + ";"));
        }
    }

    /// <summary>
    /// 期权权利金 (商品类型 GoodsInfoModel.GoodsType 无期权, 本程序的商品皆非期权)
    /// </summary>
    public class PremiumCalculater
    {
        public static PremiumCalculater Instance { get; } = new PremiumCalculater();

        public bool Is2QDOptions(string prodCode)
        {
            return false;
        }

        public void GetTradeTypeRemark(string tradeCode, out string dealType, out string entrustDir)
        {
            // Only tradeCode "2" means 卖出; anything else, null included, gives 买入, and dealType
            // gets the same text.
            entrustDir = tradeCode == "2" ? "卖出" : "买入";
            dealType = entrustDir;
        }
    }

    public enum CalculateType
    {
        Total,
        PerHoldVol
    }

    /// <summary>
    /// 导出的警告信息
    /// </summary>
    public class HoldConfig
    {
        /// <summary>
        /// Created eagerly, so GetInstance never returns null.
        /// </summary>
        private static readonly HoldConfig instance = new HoldConfig();

        public static HoldConfig GetInstance()
        {
            return instance;
        }

        public string WarningMessage { get; set; }
    }

    public class AssetConfig
    {
        private static readonly AssetConfig instance = new AssetConfig();

        public static AssetConfig GetInstance()
        {
            return instance;
        }

        public string WarningMessage { get; set; }
    }

    public class HoldDetailColVisableConfigCol
    {
        /// <summary>
        /// DataField and Visible are fixed at construction.
        /// </summary>
        public HoldDetailColVisableConfigCol(string dataField, bool visible)
        {
            DataField = dataField;
            Visible = visible;
        }

        public string DataField { get; private set; }

        public bool Visible { get; private set; }
    }

    public class HoldDetailColVisableConfig
    {
        public HoldDetailColVisableConfig(List<HoldDetailColVisableConfigCol> cols)
        {
            Cols = cols;
        }

        public List<HoldDetailColVisableConfigCol> Cols { get; private set; }
    }

    public class HoldDetailColFullConfig
    {
        public ObservableCollection<Column> Columns { get; } = new ObservableCollection<Column>();
    }

    /// <summary>
    /// 持仓明细的列设置, 可见列存于 config/HoldDetailCols.txt
    /// </summary>
    public class HoldDetailColConfig
    {
        private static readonly HoldDetailColConfig instance = new HoldDetailColConfig();

        public static HoldDetailColConfig GetInstance()
        {
            return instance;
        }

        public HoldDetailColFullConfig FullConfig { get; } = new HoldDetailColFullConfig();

        public HoldDetailColVisableConfig VisableConfig { get; set; }

        /// <summary>
        /// VisableConfig must be set before calling.
        /// </summary>
        public void Save()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");
            Directory.CreateDirectory(dir);
            // Writes one line per column as DataField=Visible, e.g. "GoodsCode=True", and replaces
            // the whole file. CreateDirectory does nothing if the folder already exists.
            File.WriteAllLines(Path.Combine(dir, "HoldDetailCols.txt"), VisableConfig.Cols.Select(c => c.DataField + "=" + c.Visible));
        }
    }

    /// <summary>
    /// 持仓/资产列表导出 (框架的列表导出: 逗号分隔文件, 列为行的公开属性); 失败时抛出其原因
    /// </summary>
    public static class Excel4HoldQuery
    {
        public static void Export<T>(string file, IEnumerable<T> list)
        {
            string result;
            // The list is materialized with ToList first, so a lazy sequence is evaluated once,
            // here. The helper's failure text becomes the exception message.
            if (!COM.XmlOperate.ExcelHelper.GetExprotLst(0, string.Empty, list.ToList(), file, out result))
            {
                throw new IOException(result);
            }
        }
    }

    public static class Excel4HoldFrontQuery
    {
        /// <summary>
        /// 历史、当日、汇总与历史汇总持仓依次写入
        /// </summary>
        public static void Export(string file, params IEnumerable<HoldModel>[] lists)
        {
            // Null lists are skipped, and the rest are concatenated in argument order into one
            // list in one file.
            Excel4HoldQuery.Export(file, lists.Where(l => l != null).SelectMany(l => l));
        }
    }

    public static class Excel4HoldDetailQuery
    {
        public static void Export(string file, IEnumerable<HoldDetailModel> list, CalculateType type = CalculateType.Total)
        {
            Excel4HoldQuery.Export(file, list);
        }
    }

    public static class Excel4HoldSummeryQuery
    {
        public static void Export(string file, IEnumerable<HoldModel> list)
        {
            Excel4HoldQuery.Export(file, list);
        }
    }

    public static class Excel4AssetQuery
    {
        public static void Export(string file, IEnumerable<AssetModel> list)
        {
            Excel4HoldQuery.Export(file, list);
        }
    }
}
