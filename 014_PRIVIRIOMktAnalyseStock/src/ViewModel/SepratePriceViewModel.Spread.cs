/*
 * Compares two securities' daily closes. GetEverydayHisData takes a copy of HisDay and downloads
 * both histories on a pool thread into hisCache. Unless the download was aborted, each side's
 * QuotationList is then rebuilt from the cache, and CalcDiffPrice writes the per-day close
 * difference into every row. HisDataProvider tracks the running download by name so that
 * ClearSingleton can abort it, and QuickHisTimerTask can repeat the calculation on a timer until
 * both sides have data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using COM.Model;
using DB.Database;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    using Peroid = Alnonex.Framework.H5Common.Peroid;

    /// <summary>
    /// 价差：两只证券的日线历史（行情服务）逐日对照，算出每日收盘价差
    /// </summary>
    public partial class SepratePriceViewModel
    {
        /// <summary>一次取的日线根数</summary>
        public const int HisDayCount = 60;

        /// <summary>选中证券（代码）后通知界面载入其价差</summary>
        public event Action<string> GetQuickHisDataCompleted;

        /// <summary>第一只证券</summary>
        public DiffPriceItem DiffPriceOne { get; } = new DiffPriceItem();

        /// <summary>第二只证券</summary>
        public DiffPriceItem DiffPriceTwo { get; } = new DiffPriceItem();

        /// <summary>历史请求的条件</summary>
        public HisDayRequest HisDay { get; } = new HisDayRequest();

        /// <summary>进行中的历史下载</summary>
        public HisDataProvider HisProvider { get; } = new HisDataProvider();

        /// <summary>复权方式</summary>
        public Kmode Adjustment { get; set; } = Kmode.direct;

        /// <summary>周期</summary>
        public Peroid TimeType { get; set; } = Peroid.day;

        /// <summary>截止日期</summary>
        public DateTime EndDate { get; set; } = DateTime.Today;

        /// <summary>价差曲线数据已算完</summary>
        public bool GetChartCurveDataCompleted { get; set; }

        /// <summary>两只证券都有缓存的历史</summary>
        public bool BStockExistCacheData { get; set; }

        /// <summary>当前证券在自选股中</summary>
        public bool IsFocus { get; set; }

        /// <summary>已下载的历史（键：市场|代码）</summary>
        private readonly Dictionary<string, List<Kentity>> hisCache = new Dictionary<string, List<Kentity>>();

        /// <summary>
        /// Shared between QuickHisTimerTask and the timer callback, which runs on pool threads;
        /// calcCount holds the remaining runs.
        /// </summary>
        private Timer calcTimer;
        private int calcCount;

        /// <summary>
        /// 行情证券变化：刷新分价表，并通知界面以该证券为第一只证券载入价差
        /// </summary>
        public void OnQuoteStockChanged(Stock stock)
        {
            if (stock == null)
                return;
            RefreshCurrentStock(stock);
            GetQuickHisDataCompleted?.Invoke(stock.ProdCode);
        }

        /// <summary>代码对应的证券（市场号、代码、名称）</summary>
        public List<QuotationInfoModel> GetMarketProductionInfo(string strProduceCode)
        {
            // Matches by code across all markets, so a code listed in several markets yields
            // several rows; the market number is 0 when the market identifier is unknown.
            return (Database.AllStockList ?? Enumerable.Empty<Stock>())
                .Where(s => s.ProdCode == strProduceCode)
                .Select(s => new QuotationInfoModel { Market = MarketNo(s.StockMarket).ToString(), Code = s.ProdCode, Name = s.ProdName })
                .ToList();
        }

        /// <summary>设置价差的一方证券，其列表放入缓存中的历史</summary>
        public void SetSingStockToList(DiffPriceItem item, int market, string code)
        {
            item.StockTypeCode = market;
            item.StockCode = code;
            // The name comes from the first match on code, or is null when there is none; the list
            // is filled only if that side's history is already cached.
            item.StockName = GetMarketProductionInfo(code).Select(q => q.Name).FirstOrDefault();
            FillList(item);
        }

        /// <summary>证券是否在自选股中</summary>
        public void GetIfFocus(string code)
        {
            // True when any watchlist group contains the code.
            IsFocus = Database.OptionStockList.Values.Any(l => l.Any(s => s.ProdCode == code));
        }

        /// <summary>取第一只证券的历史并计算价差</summary>
        public void GetQuickHisData()
        {
            // The flag is cleared first, so readers can tell that a new calculation is under way.
            GetChartCurveDataCompleted = false;
            GetEverydayHisData();
        }

        /// <summary>该方（1 或 2）的历史已在缓存中时放入列表，返回 true</summary>
        public bool LoadHisCacheData(int index)
        {
            DiffPriceItem item = index == 1 ? DiffPriceOne : DiffPriceTwo;
            // A market number of 0 marks an unset side, which never loads.
            if (item.StockTypeCode == 0 || !hisCache.ContainsKey(Key(item.StockTypeCode, item.StockCode)))
                return false;
            FillList(item);
            return true;
        }

        /// <summary>下载 HisDay 中两只证券的日线（行情服务），完成后计算价差</summary>
        public void GetEverydayHisData()
        {
            // Copies HisDay so that later edits to it do not affect the running download.
            var request = new HisDayRequest
            {
                ITag1 = HisDay.ITag1, Stamp1 = HisDay.Stamp1, ITag2 = HisDay.ITag2, Stamp2 = HisDay.Stamp2,
                Adjustment = HisDay.Adjustment, Frequency = HisDay.Frequency, End = HisDay.End
            };
            // Starting under a fixed name replaces the previous entry, so ClearSingleton aborts
            // only the most recent download.
            CPackage pg = HisProvider.Start("GetHisData");
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Download(request.ITag1, request.Stamp1, request);
                Download(request.ITag2, request.Stamp2, request);
                // An aborted download stops here; Download has already filled hisCache, but the
                // lists and differences are not updated.
                if (!HisProvider.Finish(pg))
                    return;
                LoadHisCacheData(1);
                LoadHisCacheData(2);
                // True when both sides have a nonzero market number, whether or not any history
                // came back.
                BStockExistCacheData = DiffPriceOne.StockTypeCode != 0 && DiffPriceTwo.StockTypeCode != 0;
                CalcDiffPrice();
            });
        }

        /// <summary>每 interval 秒计算一次价差；count 为次数，-1 则算到两只证券都有数据为止</summary>
        public void QuickHisTimerTask(double interval, int count)
        {
            ClearTimerData();
            calcCount = count;
            // Seconds become milliseconds with a floor of 1, so 0.5 gives 500 ms and 0 gives 1 ms;
            // the first run comes after one interval.
            int ms = Math.Max(1, (int)(interval * 1000));
            calcTimer = new Timer(_ =>
            {
                bool done = CalcDiffPrice();
                // With count -1 the timer stops on the first run where both histories exist. With
                // count 3 it stops after the third run. With count 0 neither test passes, so it
                // runs until ClearTimerData is called.
                if ((calcCount < 0 && done) || (calcCount > 0 && --calcCount == 0))
                    ClearTimerData();
            }, null, ms, ms);
        }

        /// <summary>停止定时计算</summary>
        public void ClearTimerData()
        {
            // Dispose stops further callbacks, though one already running may still finish.
            calcTimer?.Dispose();
            calcTimer = null;
        }

        /// <summary>界面关闭：停止下载</summary>
        public void ClearSingleton()
        {
            CPackage pg = HisProvider.GetPackage("GetHisData");
            // Only the registered download is marked aborted; its worker still completes the
            // network calls.
            if (pg != null)
                HisProvider.AbordPackage(pg);
        }

        /// <summary>两只证券同一日的收盘价差（第一只减第二只）；两方都有历史时返回 true</summary>
        public bool CalcDiffPrice()
        {
            List<Kentity> one, two;
            if (!hisCache.TryGetValue(Key(DiffPriceOne.StockTypeCode, DiffPriceOne.StockCode), out one)
                || !hisCache.TryGetValue(Key(DiffPriceTwo.StockTypeCode, DiffPriceTwo.StockCode), out two))
                return false;
            // Closes are indexed by date, keeping the last bar when a date repeats.
            var twoByDate = two.GroupBy(k => k.date).ToDictionary(g => g.Key, g => g.Last().closePx);
            var oneByDate = one.GroupBy(k => k.date).ToDictionary(g => g.Key, g => g.Last().closePx);
            // Both sides show first minus second: closes of 10.5 and 8.2 on the same date give 2.3
            // in each list, and a date missing on the other side gives null.
            SetDiff(DiffPriceOne, d => twoByDate.ContainsKey(d.Date) ? d.Close - twoByDate[d.Date] : (decimal?)null);
            SetDiff(DiffPriceTwo, d => oneByDate.ContainsKey(d.Date) ? oneByDate[d.Date] - d.Close : (decimal?)null);
            GetChartCurveDataCompleted = true;
            // Returns true even when the lists are empty, because only the presence of both cache
            // entries is checked.
            return true;
        }

        private void SetDiff(DiffPriceItem item, Func<QuotationInfoModel, decimal?> diff)
        {
            foreach (var q in item.QuotationList.ToList())
                q.Diff = diff(q);
            // QuotationInfoModel raises no change notification, so a new collection holding the
            // same rows is assigned to make bindings re-read Diff.
            item.QuotationList = new ObservableCollection<QuotationInfoModel>(item.QuotationList);
            Notify(item == DiffPriceOne ? "DiffPriceOne" : "DiffPriceTwo");
        }

        private void Download(int market, string code, HisDayRequest request)
        {
            if (market == 0 || string.IsNullOrEmpty(code))
                return;
            KLine kline = H5ServiceCaller.GetKline(market, code, request.Frequency, request.Adjustment, HisDayCount, SearchDirection.BACK);
            // A failed or empty answer leaves any earlier cache entry for this stock in place.
            if (kline == null || kline.kList == null)
                return;
            // End becomes an eight-digit yyyyMMdd number to compare with k.date; later bars are
            // dropped and the rest are sorted oldest first.
            int end = int.Parse(request.End.ToString("yyyyMMdd"));
            // Locked because the cache is written on a pool thread and also read through FillList.
            lock (hisCache)
                hisCache[Key(market, code)] = kline.kList.Where(k => k.date <= end).OrderBy(k => k.date).ToList();
        }

        private void FillList(DiffPriceItem item)
        {
            List<Kentity> his;
            lock (hisCache)
                hisCache.TryGetValue(Key(item.StockTypeCode, item.StockCode), out his);
            // An uncached side gets an empty list, so rows from a previous stock are cleared.
            item.QuotationList = new ObservableCollection<QuotationInfoModel>((his ?? new List<Kentity>()).Select(k => new QuotationInfoModel
            {
                Market = item.StockTypeCode.ToString(),
                Code = item.StockCode,
                Name = item.StockName,
                Date = k.date,
                Open = k.openPx,
                Close = k.closePx,
                Volume = k.businessAmount,
                Balance = k.businessBalance
            }));
            Notify(item == DiffPriceOne ? "DiffPriceOne" : "DiffPriceTwo");
        }

        private static string Key(int market, string code)
        {
            // Market 1 with code X gives "1|X"; the separator keeps market and code apart.
            return market + "|" + code;
        }

        private static int MarketNo(string mic)
        {
            int no;
            // A null identifier is looked up as an empty string, and an unknown one gives 0, the
            // value treated as unset elsewhere.
            return H5CommonData.MicMarketNoDic.TryGetValue(mic ?? "", out no) ? no : 0;
        }
    }

    /// <summary>价差的一方：证券及其逐日行情</summary>
    public class DiffPriceItem : TORREBEX.WPF.Core.ViewModelBase
    {
        public int StockTypeCode { get; set; }
        public string StockCode { get; set; }
        public string StockName { get; set; }
        private ObservableCollection<QuotationInfoModel> quotationList = new ObservableCollection<QuotationInfoModel>();
        public ObservableCollection<QuotationInfoModel> QuotationList
        {
            get { return quotationList; }
            // Every assignment notifies, so replacing the collection refreshes bound views.
            set { quotationList = value; Notify("QuotationList"); }
        }
    }

    /// <summary>一只证券一日的行情及与另一只的价差</summary>
    public class QuotationInfoModel
    {
        public string Market { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Date { get; set; }
        public decimal Open { get; set; }
        public decimal Close { get; set; }
        public long Volume { get; set; }
        public long Balance { get; set; }
        /// <summary>
        /// Null when the other security has no bar on that date.
        /// </summary>
        public decimal? Diff { get; set; }
    }

    /// <summary>历史请求：两只证券（市场号、代码）、复权、周期、截止日</summary>
    public class HisDayRequest
    {
        /// <summary>
        /// Each tag and stamp pair holds the market number and code of one side; a market of 0 or
        /// an empty code skips that download.
        /// </summary>
        public int ITag1 { get; set; }
        public string Stamp1 { get; set; }
        public int ITag2 { get; set; }
        public string Stamp2 { get; set; }
        public Kmode Adjustment { get; set; }
        public Peroid Frequency { get; set; }
        public DateTime End { get; set; }
    }

    /// <summary>一次下载</summary>
    public class CPackage
    {
        public string Name { get; set; }
        /// <summary>
        /// Set under the provider lock and read by Finish to decide whether results are delivered.
        /// </summary>
        public bool Aborted { get; set; }
    }

    /// <summary>进行中的下载（按名），可中止；中止的下载完成时不交出结果</summary>
    public class HisDataProvider
    {
        private readonly Dictionary<string, CPackage> packages = new Dictionary<string, CPackage>();

        public CPackage GetPackage(string name)
        {
            lock (packages)
            {
                CPackage pg;
                return packages.TryGetValue(name, out pg) ? pg : null;
            }
        }

        public void AbordPackage(CPackage pg)
        {
            lock (packages)
            {
                pg.Aborted = true;
                // Removed only while it is still the registered instance, so aborting an old
                // download leaves a newer one with the same name in place.
                if (packages.ContainsKey(pg.Name) && packages[pg.Name] == pg)
                    packages.Remove(pg.Name);
            }
        }

        public CPackage Start(string name)
        {
            var pg = new CPackage { Name = name };
            // A second Start with the same name overwrites the first entry.
            lock (packages)
                packages[name] = pg;
            return pg;
        }

        /// <summary>下载完成；未被中止时返回 true</summary>
        public bool Finish(CPackage pg)
        {
            lock (packages)
            {
                // Uses the same identity check as AbordPackage; a package that is started, aborted
                // and then finished returns false.
                if (packages.ContainsKey(pg.Name) && packages[pg.Name] == pg)
                    packages.Remove(pg.Name);
                return !pg.Aborted;
            }
        }
    }
}
