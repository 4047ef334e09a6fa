/*
 * Order screens read and write shared order parameters through static properties that any caller
 * may set. CommonConvert turns a quote market code into an order market number, and StockList
 * exposes the tradable products.
 */
using System.Collections.Generic;
using Alnonex.Framework.H5Common;
using COM.Model;

namespace PRIVIRIO.Managers
{
    /// <summary>
    /// 下单参数: 页脚当前显示的产品 (代码, 市场, 名称) 与其最新价, 供各下单画面读取
    /// </summary>
    public static class PublicParaManager
    {
        public static object StockCode { get; set; }

        public static object Market { get; set; }

        public static string StockName { get; set; }

        public static decimal SpotNewPrice { get; set; }

        /// <summary>应用代码 (T3 的页脚画虚线框)</summary>
        public static string DefaultAppCode { get; set; } = string.Empty;
    }

    /// <summary>
    /// 市场转换
    /// </summary>
    public static class CommonConvert
    {
        /// <summary>行情的市场 (HqTypeCode, 如 "XCSM") 转为下单的市场编号 ("1"); 未知的原样返回</summary>
        public static string ConverSourceMarketToOrderMarket(string market)
        {
            // A null market becomes empty so Split cannot throw, and only the part before the
            // first dot is looked up: "XCSM.x" is looked up as "XCSM".
            string mic = (market ?? string.Empty).Split('.')[0];
            int no;
            // An unknown code returns the whole input, dot suffix included, not the split part.
            return H5CommonData.MicMarketNoDic.TryGetValue(mic, out no) ? no.ToString() : market;
        }
    }
}

namespace PRIVIRIO.Models
{
    /// <summary>
    /// 可交易的产品
    /// </summary>
    public static class StockList
    {
        public static List<Stock> TradeStockList
        {
            // A null database list yields a new empty list on every get, so items added to it are
            // not kept.
            get { return DB.Database.Database.AllStockList ?? new List<Stock>(); }
        }
    }
}
