/*
 * Reads stock data for the analysis charts. The current quote stock and the stock list come from
 * the database layer. A stock's ticks are fetched from the quote service and turned into display
 * rows, each showing its share of total volume.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using COM.Model;
using DB.Database;

namespace PRIVIRIO.Mkt.AnalyseStock.Model
{
    /// <summary>
    /// 分析图的数据查询：当前行情证券（Database.QuoteStock）、证券信息及其当日分笔成交（行情服务）
    /// </summary>
    public class DataQurey
    {
        /// <summary>一次取的分笔条数</summary>
        public const int TickCount = 1000;

        public static DataQurey CurrentInstance { get; } = new DataQurey();

        public Stock GetCurrentStockInfo()
        {
            return Database.QuoteStock;
        }

        public Stock GetStockInfo(string strProduceCode)
        {
            // Matches on code alone and returns the first hit, or null when the list is missing or
            // has no such code.
            return Database.AllStockList?.FirstOrDefault(s => s.ProdCode == strProduceCode);
        }

        /// <summary>
        /// 取证券的分笔成交（价格、数量、占总量的百分比），返回总成交量
        /// </summary>
        public decimal GetTransactions2(Stock stock, out ObservableCollection<TransactionInfo> transactions)
        {
            transactions = new ObservableCollection<TransactionInfo>();
            // The stock's market must be a key of MicMarketNoDic, otherwise the lookup throws.
            var data = H5ServiceCaller.GetSpotQuoteOne(stock.ProdCode, H5CommonData.MicMarketNoDic[stock.StockMarket]);
            if (data == null)
                return 0;
            H5ServiceCaller.SetLatestTick(data, SearchDirection.TO_FORWARD, stock.SharesPerHand, TickCount);
            // The total drives each row's percentage: 300 out of 1200 shows as 25.0%, and a zero
            // total shows 0% instead of dividing by zero.
            decimal all = data.Transactions.Sum(t => t.businessAmount);
            foreach (var t in data.Transactions)
            {
                transactions.Add(new TransactionInfo
                {
                    InstrumentID = stock.ProdCode,
                    HqPrice = t.hqPx,
                    BusinessAmount = t.businessAmount,
                    BusinessTime = t.businessTime,
                    BusinessDirection = t.businessDirection,
                    Price = t.hqPx.ToString(CultureInfo.InvariantCulture),
                    Quantity = t.businessAmount.ToString(CultureInfo.InvariantCulture),
                    Precent = all == 0 ? "0%" : (t.businessAmount / all).ToString("0.0%", CultureInfo.InvariantCulture),
                });
            }
            return all;
        }
    }
}
