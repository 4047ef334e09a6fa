// Stand-in for the quote framework's snapshot cache (H5SDK.Connection.SnapShotCaches):
// the product list grouped by market and by quote type, the copies of a snapshot into the product
// record, the five-level lists and the tick list (the listing screens' in lots), the goods contract
// records and trend points as the local quote cache stores them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using System;

namespace H5SDK.Connection
{
    public partial class SnapShotCaches
    {
        public static SnapShotCaches Instance { get; } = new SnapShotCaches();

        private List<Stock> source;
        private Dictionary<string, ObservableCollection<Stock>> marketStocks = new Dictionary<string, ObservableCollection<Stock>>();
        private Dictionary<string, List<Stock>> typeStocks = new Dictionary<string, List<Stock>>();

        /// <summary>Products by market code.</summary>
        public Dictionary<string, ObservableCollection<Stock>> m_marketStockList { get { Build(); return marketStocks; } }

        /// <summary>Products by market code, as lists.</summary>
        public Dictionary<string, List<Stock>> AllmarketStockList { get { Build(); return marketStocks.ToDictionary(m => m.Key, m => m.Value.ToList()); } }

        /// <summary>Products by quote type.</summary>
        public Dictionary<string, List<Stock>> m_snapshotList { get { Build(); return typeStocks; } }

        private void Build()
        {
            var all = DB.Database.Database.AllStockList;
            if (all == null || ReferenceEquals(all, source))
                return;
            source = all;
            marketStocks = all.GroupBy(s => s.StockMarket).ToDictionary(g => g.Key, g => new ObservableCollection<Stock>(g));
            typeStocks = all.Where(s => s.HqTypeCode != null).GroupBy(s => s.HqTypeCode).ToDictionary(g => g.Key, g => g.ToList());
        }

        /// <summary>The snapshot's quote into the product record.</summary>
        public void copy(Stock stock, SpotData data)
        {
            if (stock == null || data == null)
                return;
            if (!string.IsNullOrEmpty(data.ProdName))
                stock.ProdName = data.ProdName;
            stock.LastPx = data.last;
            stock.PreclosePrice = data.preClose;
            stock.OpenPrice = data.open;
            stock.HighPx = data.high;
            stock.LowPx = data.low;
            stock.BusinessAmount = data.vol;
            stock.PxChange = data.chg;
            stock.PxChangeRate = data.chgPct;
            stock.Date = data.dataTimeStamp;
            stock.UpLimitPrice = data.uppx;
            stock.DecLimitPrice = data.downpx;
            stock.BuyOnePic = data.bidInfos != null && data.bidInfos.Count > 0 ? data.bidInfos[0].Price : 0;
            stock.SellOnePic = data.offerInfos != null && data.offerInfos.Count > 0 ? data.offerInfos[0].Price : 0;
        }

        /// <summary>Offer levels into the sell list, best offer last (bottom).</summary>
        public void copy(List<BidOfferInfo> offers, ObservableCollection<EntrustInfo> sellList)
        {
            for (int i = 0; i < sellList.Count; i++)
                Level(sellList[sellList.Count - 1 - i], offers != null && i < offers.Count ? offers[i] : null);
        }

        /// <summary>Bid levels into the buy list from index start-1 on, best bid first (or last when reverse).</summary>
        public void copy(List<BidOfferInfo> bids, int start, ObservableCollection<EntrustInfo> buyList, bool reverse)
        {
            for (int i = 0; i < buyList.Count; i++)
            {
                int level = start - 1 + i;
                Level(buyList[reverse ? buyList.Count - 1 - i : i], bids != null && level < bids.Count ? bids[level] : null);
            }
        }

        private static void Level(EntrustInfo entrust, BidOfferInfo info)
        {
            decimal price = info == null ? 0 : info.Price, amount = info == null ? 0 : info.Amount;
            entrust.AmountDiff = entrust.EntrustPx == price ? amount - entrust.EntrustAmount : 0;
            entrust.PriceDiff = price - entrust.EntrustPx;
            entrust.EntrustPx = price;
            entrust.EntrustAmount = amount;
        }

        /// <summary>Ticks into tick-list rows, oldest first.</summary>
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions)
        {
            var rows = new ObservableCollection<TransactionInfo>();
            if (transactions == null)
                return rows;
            foreach (var t in transactions.OrderBy(t => t.businessTime))
            {
                string bs;
                SdkConnection.Instance.BS_Dic.TryGetValue(t.businessDirection, out bs);
                rows.Add(new TransactionInfo
                {
                    BusinessTime = t.businessTime,
                    HqPrice = t.hqPx,
                    BusinessAmount = t.businessAmount,
                    BusinessDirection = t.businessDirection,
                    BusinessDictStr = bs,
                    TickCount = (int)t.businessCount
                });
            }
            return rows;
        }

        // The goods contract records: the host fills them at login from the trading server's goods.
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

        /// <summary>Ticks into tick-list rows with the volume in lots (the listing screens, 004).</summary>
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions, decimal perShare)
        {
            var rows = copy(transactions);
            if (perShare > 1)
                foreach (var row in rows)
                    row.BusinessAmount = row.BusinessAmount / perShare;
            return rows;
        }
    }
}
