/*
 * Lists every stock from the snapshot cache, plus the stocks already stored as .db files under
 * Config\sys\DataBase. It also saves the checked stocks' trend, K-line and tick data locally.
 * SaveSelectStocks queues the checked entries and starts a background thread. That thread takes
 * one stock at a time, runs its three save jobs in parallel, and blocks on reset1 until the UI
 * thread has added the stock to CacheStockNames. The queue is shared between the UI thread and the
 * worker; ClearFile deletes the checked stocks' files.
 */
namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    using COM.Model;
    using COM.QuotationDataBase;
    using PRIVIRIO.Controls.BaseClass;
    using H5SDK.Connection;
    using Alnonex.Framework.H5Common;
    using Alnonex.Framework.H5Service;
    using TORREBEX.WPF.Core;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    public class CacheOprateViewModel : KLineBase
    {
        public static CacheOprateViewModel Intance
         { get; set; }

        /// <summary>
        /// 所有股票集合
        /// </summary>
        private List<Stock> _allStocks { get; set; }

        /// <summary>已缓存的股票列表.</summary>
        public ObservableCollection<CacheUI> CacheStockNames
        {
            get { return GetValue(() => CacheStockNames); }
            set { SetValue(() => CacheStockNames, value); }
        }

        public bool IsAllStockCheck
        {
            get { return GetValue(() => IsAllStockCheck); }
            set { SetValue(() => IsAllStockCheck, value); }
        }

        /// <summary>所有可用的股票列表.
        /// 所有可用的股票列表.</summary>
        public ObservableCollection<CacheUI> AllStockNames
        {
            get { return GetValue(() => AllStockNames); }
            set { SetValue(() => AllStockNames, value); }
        }

        /// <summary>
        /// 保存队列
        /// </summary>
        private Queue<CacheUI> ListQueue = new Queue<CacheUI>();

        /// <summary>
        /// 控制保存行情的线程
        /// </summary>
        private AutoResetEvent reset1 = new AutoResetEvent(false);

        /// <summary>
        /// kline数据异步处理
        /// </summary>
        private AutoResetEvent are = new AutoResetEvent(false);

        /// <summary>
        /// AllStockNames is filled right away. CacheStockNames stays empty until the dispatcher
        /// runs the job posted by GetCacheStocks, which relies on _allStocks being built first.
        /// </summary>
        public CacheOprateViewModel()
        {
            this.CacheStockNames = new ObservableCollection<CacheUI>();
            this.GetAllStocks();
            this.GetCacheStocks();
        }

        /// <summary>
        /// 获取所有股票列表
        /// </summary>
        private void GetAllStocks()
        {
            this._allStocks = new List<Stock>();
            // Concatenates the stock lists of every market into one flat list; each stock then
            // becomes an unchecked entry.
            foreach (var item in SnapShotCaches.Instance.AllmarketStockList.Values)
            {
                item.ToList();
                this._allStocks.AddRange(item);
            }

            this.AllStockNames = new ObservableCollection<CacheUI>();
            this._allStocks.ForEach(q => this.AllStockNames.Add(new CacheUI { Name = q.ProdName, Code = q.ProdCode, CodeType = q.HqTypeCode, IsCheck = false, SharesPerHand = q.SharesPerHand }));
        }

        /// <summary>
        /// 获取缓存股票列表
        /// </summary>
        private void GetCacheStocks()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                //创建文件夹
                if (!Directory.Exists("Config\\sys\\DataBase"))
                {
                    Directory.CreateDirectory("Config\\sys\\DataBase");
                }

                DirectoryInfo firstDir = new DirectoryInfo("Config\\sys\\DataBase");
                foreach (FileInfo file in firstDir.GetFiles())
                {
                    // The extension match is exact and case-sensitive: "600000.db" counts,
                    // "600000.DB" does not. The file name without its extension is used as the
                    // product code.
                    if (file.Extension.Equals(".db"))
                    {
                        var code = Path.GetFileNameWithoutExtension(file.Name);
                        if (code != "QT_STOCK_NAME" && code != "FENBI_DEAL")
                        {
                            // Files whose code matches no known stock are skipped.
                            Stock stock = this._allStocks.FirstOrDefault(q => q.ProdCode == code);
                            if (stock != null)
                            {
                                CacheStockNames.Add(new CacheUI { Name = stock.ProdName, Code = stock.ProdCode, CodeType = stock.HqTypeCode, IsCheck = false,SharesPerHand = stock.SharesPerHand });
                            }
                        }
                    }
                }

            }));
        }

        #region 缓存管理

        /// <summary>
        /// 取消全选保存股票
        /// </summary>
        public void SetAllCacheStockUnCheck()
        {
            foreach (var item in CacheStockNames)
            {
                item.IsCheck = false;
            }
        }

        /// <summary>
        /// 全选保存股票
        /// </summary>
        public void SetAllCacheStockCheck()
        {
            foreach (var item in CacheStockNames)
            {
                item.IsCheck = true;
            }
        }

        /// <summary>
        /// 下载设置全选
        /// </summary>
        public void SetAllLoadStockCheck()
        {
            foreach (var item in AllStockNames)
            {
                item.IsCheck = true;
            }
        }

        /// <summary>
        /// 下载全选取消
        /// </summary>
        public void SetAllLoadStockUnCheck()
        {
            foreach (var item in AllStockNames)
            {
                item.IsCheck = false;
            }
        }

        public void SaveSelectStocks()
        {
            this.SaveHistoryData();
        }

        /// <summary>
        ///  添加元素到队列中
        /// </summary>
        /// <param name="item"></param>
        public void AddQueue(CacheUI item)
        {
            this.ListQueue.Enqueue(item);
        }

        /// <summary>
        /// A background thread does not keep the process alive on exit.
        /// </summary>
        public void Start()
        {
            Thread timerThread = new Thread(this.threadStart) { IsBackground = true };
            timerThread.Start();
        }


        private void threadStart()
        {
            this.ScanQueue();
        }

        /// <summary>
        /// 扫描保存队列
        /// </summary>
        private void ScanQueue()
        {
            // The loop ends once the queue is empty, including after CancelSaveData clears it; the
            // stock being processed still finishes.
            while (this.ListQueue.Count > 0)
            {
                try
                {
                    CacheUI queueinfo = this.ListQueue.Dequeue();

                    Task[] tasks = new Task[3];

                    tasks[0] = Task.Factory.StartNew(new Action<object>((a) =>
                    {
                        this.SaveTrendChart(a as CacheUI);
                    }), queueinfo);

                    tasks[1] = Task.Factory.StartNew(new Action<object>((a) =>
                    {
                        this.SaveKlineData(queueinfo);
                    }), queueinfo);

                    tasks[2] = Task.Factory.StartNew(new Action<object>((a) =>
                    {
                        this.SaveFenbiData(queueinfo);
                    }), queueinfo);

                    // ContinueWhenAll runs once all three jobs end, whether or not they faulted. A
                    // stock whose saves failed is therefore still unchecked and added to the list.
                    Task.Factory.ContinueWhenAll(tasks, (tasksdf) =>
                        {
                            // Invoke runs the list update on the UI thread, and the worker
                            // continues only after that update.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                queueinfo.IsCheck = false;
                                //数据库文件下一次会读取出来，这里我们把需要保存的股票添加进去
                                if (this.CacheStockNames.FirstOrDefault(q => q.Code == queueinfo.Code) == null)
                                {
                                    var qqq = new CacheUI { Name = queueinfo.Name, IsCheck = false, Code = queueinfo.Code, CodeType = queueinfo.CodeType };
                                    this.CacheStockNames.Add(qqq);
                                }

                                this.reset1.Set();
                            }));


                        });
                    // Blocks until the UI-thread step sets reset1, so stocks are handled strictly
                    // one after another.
                    this.reset1.WaitOne();

                }
                catch (Exception e)
                {
                    // Errors thrown in the loop body are logged, and the loop moves on to the next
                    // queued stock.
                    UcfContext.LogError(e.ToString());
                }
            }
            // Runs on the worker thread after the queue drains.
            this.IsAllStockCheck = false;
        }

        /// <summary>
        /// 存储股票
        /// </summary>
        private void SaveHistoryData()
        {
            // Queues every checked stock and then starts a new worker thread on each call.
            foreach (var stockId in AllStockNames)
            {
                if (stockId.IsCheck)
                {
                    this.AddQueue(stockId);
                }
            }
            this.Start();
        }

        /// <summary>
        /// 取消保存
        /// </summary>
        public void CancelSaveData()
        {
            // Removes only the stocks still waiting in the queue.
            this.ListQueue.Clear();
        }

        public void ClearFile()
        {
            // Iterates over a copy so that removing items from CacheStockNames does not break the
            // enumeration.
            List<CacheUI> cacheUIList = new List<CacheUI>(CacheStockNames);
            foreach (var item in cacheUIList)
            {
                if (item.IsCheck)
                {
                    // For example, code "600000" maps to Config\sys\DataBase\600000.db. The entry
                    // is removed from the list even when no file exists.
                    var DescFile = "Config\\sys\\DataBase\\" + item.Code + ".db";
                    if (File.Exists(DescFile))
                    {
                        File.Delete(DescFile);
                    }
                    CacheStockNames.Remove(item);
                }
            }
        }

        #endregion


        #region 保存数据

        #region kline数据
        private void SaveKlineData(CacheUI cache)
        {
            List<Peroid> klineModelList = GetKlineModelList();
            int tasksLen = klineModelList.Count;
            Task[] tasks = new Task[tasksLen];
            for (int i = 0; i < tasksLen; i++)
            {
                // Each task receives its own period as task state instead of capturing the loop
                // variable.
                tasks[i] = Task.Factory.StartNew(new Action<object>((a) => base.SaveKLineData((Peroid)a, cache.Code, cache.CodeType)), klineModelList[i]);
            }
            // Blocks this save job until all nine period tasks have finished.
            Task.Factory.ContinueWhenAll(tasks, (t) => are.Set());
            are.WaitOne();
        }

        /// <summary>
        /// Returns nine periods, in order from one minute to one year.
        /// </summary>
        public List<Peroid> GetKlineModelList()
        {
            List<Peroid> queList = new List<Peroid>();
            queList.Add(Peroid.ONEMINLINE);
            queList.Add(Peroid.FIVEMINLINE);
            queList.Add(Peroid.FIFTEENMINLINE);
            queList.Add(Peroid.THIRTYMINLINE);
            queList.Add(Peroid.HOURLINE);
            queList.Add(Peroid.DAYLINE);
            queList.Add(Peroid.WEEKLINE);
            queList.Add(Peroid.MONTHLINE);
            queList.Add(Peroid.YEARLINE);

            return queList;
        }
        #endregion

        #region 分时数据

        private void SaveTrendChart(CacheUI cache)
        {
            var list = new List<Trend>();
            // Requests at most 9 daily bars, so count is the number of bars actually returned.
            int trendDays = 9;
            // The market key is the part of CodeType before the first '.'. A key missing from
            // MicMarketNoDic throws, and the exception ends only this job.
            string codeprefix = cache.CodeType.Split('.').First();
            var micNo = H5CommonData.MicMarketNoDic[codeprefix];
            KLine dayKline = H5ServiceCaller.GetKline(micNo, cache.Code, Peroid.DAYLINE, Kmode.UnDResumtion, trendDays, SearchDirection.BACK);
            List<int> dateList = new List<int>();
            foreach (var t2Kline in dayKline.kList)
            {
                dateList.Add(t2Kline.date);
            }

            var count = dayKline.kList.Count;

            // With 1 or 2 bars, each day's trend is fetched separately. With 3 to 5 bars, only the
            // SetMultTrend result is kept. With 6 to 9 bars, the first count-5 days are fetched
            // separately and the SetMultTrend result is appended; for example, 9 bars means days 0
            // to 3 plus that result. With 0 bars the list stays empty.
            if (count <= 0 || count > 2)
            {
                if (count > 2)
                {
                    var t2TodayTrend = H5ServiceCaller.SetMultTrend(cache.CodeType, cache.Code);
                    if (count <= 5)
                    {
                        list.AddRange(t2TodayTrend);
                    }
                    else
                    {
                        for (int index = 0; index < count - 5; index++)
                        {
                            var trendInfoList = H5ServiceCaller.SetTrend(cache.CodeType, cache.Code, (uint)dayKline.kList[index].date, 0, 0, 0, false);
                            list.AddRange(trendInfoList);
                        }
                        list.AddRange(t2TodayTrend);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    var trendinfos = H5ServiceCaller.SetTrend(cache.CodeType, cache.Code, (uint)dayKline.kList[i].date, 0, 0, 0, false);
                    list.AddRange(trendinfos);
                }
            }

            Stock CurrentStock = this._allStocks.FirstOrDefault(q => q.ProdCode == cache.Code);
            // Nothing is saved when the stock is unknown or its spot quote comes back null.
            if (CurrentStock != null)
            {
                SpotData stockData = H5ServiceCaller.GetSpotQuoteOne(cache.Code, micNo);
                if (stockData == null)
                {
                    return;
                }
                SnapShotCaches.Instance.copy(CurrentStock, stockData);
                this.SaveToDataBase(list, CurrentStock);
            }
        }

        private void SaveToDataBase(List<Trend> trendList, Stock CurrentStock)
        {
            var sankeList = SnapShotCaches.Instance.copy(trendList, CurrentStock);
            if (sankeList.Count > 0)
            {
                // Drops the last converted entry before storing. The table name is the code plus
                // "TRENDCHART", e.g. "600000TRENDCHART"; an empty result stores nothing.
                sankeList.Remove(sankeList.Last());
                OprateDataBase.Instance.ReloadTable<TrendInfo>(sankeList, CurrentStock.ProdCode, CurrentStock.ProdCode + "TRENDCHART");
            }
        }
        #endregion

        #region 分笔数据

        private void SaveFenbiData(CacheUI cache)
        {
            string codeprefix = cache.CodeType.Split('.').First();
            var micNo = H5CommonData.MicMarketNoDic[codeprefix];
            SpotData spotData = H5ServiceCaller.GetSpotQuoteOne(cache.Code, micNo);
            if (spotData == null) { return; }
            // SetLatestTick must run on spotData before its Transactions are copied.
            H5ServiceCaller.SetLatestTick(spotData, SearchDirection.BACK, cache.SharesPerHand, 10000);
            var stockFenbiList = SnapShotCaches.Instance.copy(spotData.Transactions);
            // Passes "FENBI_DEAL", the same name GetCacheStocks excludes when listing cached
            // stocks.
            OprateDataBase.Instance.ReloadTable<TransactionInfo>(stockFenbiList.ToList(), "FENBI_DEAL", cache.Code);
        }
        #endregion

        #endregion
    }
}
