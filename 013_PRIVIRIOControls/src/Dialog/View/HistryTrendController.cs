/*
 * Loads one security's intraday trend for a past date and pairs every point with the previous
 * close for that date. The previous close is the last daily close before the date among up to 400
 * daily bars; if there is none, the stock's own PreClosePrice is used. Trend points become
 * TrendInfo rows timed on the requested day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using Alnonex.Service.H5Sdk;
using COM.Model;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 历史分时：某日某证券的分时（行情服务），昨收为该日前一交易日的收盘价
    /// </summary>
    public class HistryTrendController
    {
        /// <summary>找前一交易日收盘价时取的日线根数</summary>
        private const int DayCount = 400;

        public static HistryTrendController Instance { get; } = new HistryTrendController();

        public List<TrendInfo> GetTrendInfos(DateTime histytime, Stock stock)
        {
            string mic = H5CommonData.FormatMicString(stock.HqTypeCode ?? "");
            int date = int.Parse(histytime.ToString("yyyyMMdd"));
            int marketNo;
            // If mic is not in the map, marketNo stays 0 and is passed on to the kline request as
            // is.
            H5CommonData.MicMarketNoDic.TryGetValue(mic, out marketNo);
            KLine days = H5ServiceCaller.GetKline(marketNo, stock.ProdCode, Peroid.day, Kmode.direct, DayCount, SearchDirection.BACK);
            // Takes the last bar in list order whose date is strictly before the requested date.
            // If kList holds days D-2 and D-1 in that order for date D, the D-1 close is used. A
            // zero close counts as missing.
            decimal preClose = days?.kList?.Where(k => k.date < date).Select(k => k.closePx).LastOrDefault() ?? 0;
            if (preClose == 0)
                preClose = stock.PreClosePrice;
            // A null reply becomes an empty list, so the method returns an empty list rather than
            // null.
            var trend = QuoteService.SyncGetTrend(mic, stock.ProdCode, (uint)date, 0, 0, false) ?? new List<Trend>();
            // minTime is split as hours times 100 plus minutes. For example, 930 gives 9 hours and
            // 30 minutes, which is 09:30 on histytime's date.
            return trend.Select(t => new TrendInfo
            {
                PreviousClose = preClose,
                CurrentPrice = t.hqPx,
                Wavg = t.wavgPx,
                Volume = t.businessAmount,
                Time = histytime.Date.AddHours(t.minTime / 100).AddMinutes(t.minTime % 100)
            }).ToList();
        }
    }

    public partial class HistryTrend
    {
        /// <summary>趋势图面板</summary>
        private ModulusFE.ChartPanel ChartPanel
        {
            get { return chart.GraphPanel; }
        }
    }
}
