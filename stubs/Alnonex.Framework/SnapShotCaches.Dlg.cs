// Stand-in for the quote framework's snapshot cache (H5SDK.Connection.SnapShotCaches): the goods
// contract records (the host fills them at login from the trading server's goods), and trend
// points as the local quote cache stores them.
using System;
using System.Collections.Generic;
using System.Linq;
using Alnonex.Framework.H5Common;
using COM.Model;

namespace H5SDK.Connection
{
    public partial class SnapShotCaches
    {
        public List<T2StockInfo> T2StockInfoList { get; } = new List<T2StockInfo>();

        /// <summary>Trend points of a product as intraday records.</summary>
        public List<TrendInfo> copy(List<Trend> trends, Stock stock)
        {
            return trends.Select(t => new TrendInfo
            {
                prodName = stock.ProdName,
                minTime = t.minTime,
                curDateTime = (t.marketDate > 0 ? new DateTime(t.marketDate / 10000, t.marketDate / 100 % 100, t.marketDate % 100) : DateTime.Today).AddMinutes(t.minTime / 100 * 60 + t.minTime % 100),
                hqPx = t.hqPx,
                wavgPx = t.wavgPx,
                businessAmount = t.businessAmount,
                businessBalance = t.businessBalance
            }).ToList();
        }
    }
}
