/*
 * Holds shared constants and process-wide state for the analysis module. This covers a market
 * plate built from the service's market table, field-name keys for stock maps, per-plate stock
 * lists kept in memory, and list display settings.
 */
using System.Collections.Generic;
using Alnonex.Framework.H5Common;

namespace PRIVIRIO.Mkt.AnalyseStock.Common
{
    /// <summary>
    /// 板块：所含的市场
    /// </summary>
    public class MarketPlate
    {
        public List<string> Markets { get; } = new List<string>();

        public bool ContainValue(string market)
        {
            // List.Contains compares market strings exactly, including case.
            return Markets.Contains(market);
        }
    }

    public static class CommonConsts
    {
        /// <summary>行情服务的全部市场</summary>
        public static readonly MarketPlate STOCK_MARKET = new MarketPlate();

        /// <summary>
        /// Runs once, on first use of CommonConsts, so STOCK_MARKET reflects the market table's
        /// keys at that moment; later additions to the table are not picked up.
        /// </summary>
        static CommonConsts()
        {
            STOCK_MARKET.Markets.AddRange(H5CommonData.MicMarketNoDic.Keys);
        }
    }

    /// <summary>
    /// 分析证券列表的字段名与证券种类
    /// </summary>
    public static class TCommon
    {
        public const string K_ePresentCode = "code";
        public const string K_ePresentMarket = "market";
        public const string K_eSzse_type = "type";
        public const int K_nMarketOFCMStock = 0;
        public const int K_nMarketOFIndexStock = 1;
    }

    /// <summary>
    /// 各板块的分析证券列表（本次运行内保存）
    /// </summary>
    public static class AnalyzeStockParam
    {
        /// <summary>
        /// Keyed by MarketPlate reference, because MarketPlate does not override equality; two
        /// plates holding the same markets are separate keys.
        /// </summary>
        private static readonly Dictionary<MarketPlate, Dictionary<string, string>[]> lists = new Dictionary<MarketPlate, Dictionary<string, string>[]>();

        public static void saveAnalyseStockList(MarketPlate plate, Dictionary<string, string>[] stockMaps)
        {
            lists[plate] = stockMaps;
        }

        public static Dictionary<string, string>[] readAnalyseStockList(MarketPlate plate)
        {
            Dictionary<string, string>[] maps;
            // An unknown plate yields a fresh empty array, never null.
            return lists.TryGetValue(plate, out maps) ? maps : new Dictionary<string, string>[0];
        }
    }

    /// <summary>
    /// 分笔列表的显示设置
    /// </summary>
    public static class SettingService
    {
        /// <summary>快速信息区高度（像素），0 为未设置</summary>
        public static int FQuickInfoHeight { get; set; }
        /// <summary>分笔列表至少显示的条数</summary>
        public static int TradingInfoCount { get; set; } = 50;
    }
}
