// Stand-in for the quote framework's service caller (Alnonex.Framework.H5Service.H5ServiceCaller):
// snapshots, ticks, subscriptions, sorting by market number or market code, a day's trend and the
// five-day trend, passed on to the market-data client (Alnonex.Service.H5Sdk.QuoteService), and the
// event the listing screens (004) subscribe to.
using System;
using System.Collections.Generic;
using System.Linq;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;

namespace Alnonex.Framework.H5Service
{
    public static partial class H5ServiceCaller
    {
        /// <summary>Market code of a market number ("XCSM" for 1).</summary>
        public static string MicOf(int marketNo)
        {
            return H5CommonData.MicMarketNoDic.FirstOrDefault(m => m.Value == marketNo).Key;
        }

        /// <summary>Snapshot of one product; null when there is none.</summary>
        public static SpotData GetSpotQuoteOne(string prodCode, int marketNo)
        {
            return QuoteService.GetSpotQuote(new SpotSecu(prodCode, MicOf(marketNo)));
        }

        /// <summary>Fills data.Transactions with the latest count ticks of the latest day, newest first, amounts in lots;
        /// whichever direction a caller names (TO_FORWARD: back from the latest; BACK, Desc), it asks for the latest.</summary>
        public static void SetLatestTick(SpotData data, SearchDirection direction, int sharesPerHand, int count)
        {
            QuoteService.GetTickByDirection(data, 0, 0, SearchDirection.BACK, count, sharesPerHand);
        }

        public static void AddSpotSubOne(int marketNo, string prodCode, Action<SpotData> callback)
        {
            QuoteService.AddSpotSubList(new List<SpotSecu> { new SpotSecu(prodCode, MicOf(marketNo)) }, callback);
        }

        public static void CancelSpotSubOne(int marketNo, string prodCode, Action<SpotData> callback)
        {
            QuoteService.CancelSpotSubList(new List<SpotSecu> { new SpotSecu(prodCode, MicOf(marketNo)) }, callback);
        }

        public static void AddSpotSubList(List<SpotSecu> secus, Action<SpotData> callback)
        {
            QuoteService.AddSpotSubList(secus.ToList(), callback);
        }

        public static void CancelSpotSubList(List<SpotSecu> secus, Action<SpotData> callback)
        {
            QuoteService.CancelSpotSubList(secus.ToList(), callback);
        }

        /// <summary>The latest count bars of a product's K-line of the period.</summary>
        public static KLine GetKline(int marketNo, string prodCode, Peroid peroid, Kmode kmode, int count, SearchDirection direction)
        {
            return QuoteService.GetKline(prodCode, MicOf(marketNo), peroid, kmode, count, direction);
        }

        /// <summary>The products sorted by a snapshot field (sortType 0 ascending, 1 descending).</summary>
        public static List<StockBase> SetDataGridSort(string mic, List<StockBase> stocks, string sortFieldName, int sortType)
        {
            return QuoteService.SynGetSortGroup(H5CommonData.FormatMicString(mic), stocks, sortFieldName, sortType) ?? new List<StockBase>();
        }

        /// <summary>The trend of a product on date (0 = the latest day).</summary>
        public static List<Trend> SetTrend(string hqTypeCode, string prodCode, uint date, uint dateOffset, uint crc, uint minTime, bool isExist)
        {
            return QuoteService.SyncGetTrend(hqTypeCode, prodCode, date, dateOffset, crc, isExist, minTime) ?? new List<Trend>();
        }

        /// <summary>The trend of a product's last five days.</summary>
        public static List<Trend> SetMultTrend(string hqTypeCode, string prodCode)
        {
            return QuoteService.SynGetDay5Trend(hqTypeCode, prodCode) ?? new List<Trend>();
        }

        // Raised when the market-data client (010's QuoteService) has (re)loaded the quote server's info.
        private static EventHandler serverInfoChanged;
        private static bool serverInfoLinked;

        public static event EventHandler OnServerInfoChanged
        {
            add
            {
                if (!serverInfoLinked)
                {
                    serverInfoLinked = true;
                    QuoteService.OnServerInitialized += (sender, e) => serverInfoChanged?.Invoke(sender, EventArgs.Empty);
                }
                serverInfoChanged += value;
            }
            remove { serverInfoChanged -= value; }
        }
    }
}
