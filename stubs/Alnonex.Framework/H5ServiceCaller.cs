// Stand-in for the quote framework's service caller (Alnonex.Framework.H5Service.H5ServiceCaller):
// snapshots, ticks, subscriptions and sorting by market number or market code, passed on to the
// market-data client (Alnonex.Service.H5Sdk.QuoteService).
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
    }
}
