// Stand-in for the other quote SDK's request contexts (Alnonex.Framework.H5Common.Context) that the
// analysis trend view model (014) sends: a day's trend merged from a start point, and the five-day
// trend, answered through the market-data client (010) by the market-data stand-in; a local store
// of trend points in memory (LocalMemoryDB); and the SDK's date conversions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Alnonex.Service.H5Sdk;
using COM.Model;
using DB.Database;

namespace Alnonex.Framework.H5Common.Context
{
    public abstract class RequestContext
    {
        /// <summary>Answers the request.</summary>
        public abstract ResponseContext Answer();

        protected static string MicOf(int marketIndex, string code)
        {
            var mic = H5CommonData.MicMarketNoDic.FirstOrDefault(m => m.Value == marketIndex).Key;
            if (mic == null)
                mic = Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code)?.StockMarket;
            return mic;
        }
    }

    public class ResponseContext
    {
        public string Type { get; protected set; }
    }

    public class Response
    {
        public List<object> Context { get; } = new List<object>();
    }

    /// <summary>A request of one or more contexts; Await sends them and waits for the answers.</summary>
    public class Request
    {
        public List<RequestContext> Context { get; set; } = new List<RequestContext>();

        public List<RequestContext> WithNextContext(RequestContext context)
        {
            return Context.Concat(new[] { context }).ToList();
        }

        public Response Await()
        {
            var response = new Response();
            foreach (var c in Context)
            {
                var answer = c.Answer();
                if (answer != null)
                    response.Context.Add(answer);
            }
            return response;
        }
    }

    /// <summary>The trend of a day from its offset-th point (1 the first), at most count points.</summary>
    public class GetShareTrendMergeRequestContext : RequestContext
    {
        private readonly int marketIndex;
        private readonly string code;
        private readonly uint date, offset, crc, count;

        public GetShareTrendMergeRequestContext(int marketIndex, string code, uint date, uint offset, uint crc, uint count)
        {
            this.marketIndex = marketIndex;
            this.code = code;
            this.date = date;
            this.offset = offset;
            this.crc = crc;
            this.count = count;
        }

        public override ResponseContext Answer()
        {
            var mic = MicOf(marketIndex, code);
            if (mic == null)
                return null;
            var day = QuoteService.SyncGetTrend(mic, code, date, 0, 0, false) ?? new List<Trend>();
            return new GetShareTrendMergeResponseContext(day.Skip((int)Math.Max(1, offset) - 1).Take((int)count).ToList());
        }
    }

    public class GetShareTrendMergeResponseContext : ResponseContext
    {
        public new static readonly string Type = "GetShareTrendMerge";

        public GetShareTrendMergeResponseContext(List<Trend> trendList)
        {
            base.Type = Type;
            TrendList = trendList;
        }

        public List<Trend> TrendList { get; private set; }
    }

    /// <summary>The last five days' trend.</summary>
    public class GetShareSpliceTrendMergeRequestContext : RequestContext
    {
        private readonly int marketIndex;
        private readonly string code;

        public GetShareSpliceTrendMergeRequestContext(int marketIndex, string code)
        {
            this.marketIndex = marketIndex;
            this.code = code;
        }

        public override ResponseContext Answer()
        {
            var mic = MicOf(marketIndex, code);
            return mic == null ? null : new GetShareSpliceTrendMergeResponseContext(QuoteService.SynGetDay5Trend(mic, code));
        }
    }

    public class GetShareSpliceTrendMergeResponseContext : ResponseContext
    {
        public new static readonly string Type = "GetShareSpliceTrendMerge";

        public GetShareSpliceTrendMergeResponseContext(List<Trend> trendList)
        {
            base.Type = Type;
            TrendList = trendList;
        }

        public List<Trend> TrendList { get; private set; }
    }

    /// <summary>Trend points kept in memory for the session, by product code.</summary>
    public class LocalMemoryDB
    {
        private static readonly Dictionary<string, List<TrendInfo>> store = new Dictionary<string, List<TrendInfo>>();

        public void Insert(TrendInfo info)
        {
            lock (store)
            {
                if (!store.ContainsKey(info.prodName ?? ""))
                    store[info.prodName ?? ""] = new List<TrendInfo>();
                var list = store[info.prodName ?? ""];
                list.RemoveAll(t => t.date == info.date);
                list.Add(info);
            }
        }

        public List<TrendInfo> GetShareAllTrendInfos(string code)
        {
            lock (store)
            {
                List<TrendInfo> list;
                return store.TryGetValue(code ?? "", out list) ? list.OrderBy(t => t.date).ToList() : new List<TrendInfo>();
            }
        }

        public List<TrendInfo> GetMarketAllTrendInfos(Stock stock)
        {
            return GetShareAllTrendInfos(stock?.ProdCode);
        }

        /// <summary>The points of a day (date as yyyyMMdd).</summary>
        public List<TrendInfo> GetAllTrendInfos(string code, uint date)
        {
            return GetShareAllTrendInfos(code).Where(t => t.date.ConvertToMysqlDb() == date).ToList();
        }
    }

    public static class DateExtensions
    {
        /// <summary>The day as yyyyMMdd.</summary>
        public static uint ToWinFormatCrossZero(this DateTime date)
        {
            return uint.Parse(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public static uint ConvertToMysqlDb(this DateTime date)
        {
            return date.ToWinFormatCrossZero();
        }

        public static DateTime FromWinFormatDate(this uint date)
        {
            DateTime d;
            return DateTime.TryParseExact(date.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }

        public static string ToCenShortDate(this DateTime date)
        {
            return date.ToShortDateString();
        }
    }
}
