/*
 * Drives a quote panel for one selected stock. It loads a snapshot, subscribes to live spot pushes
 * for that stock, and keeps five-level buy and sell queues and a capped list of recent trades in
 * bindable collections. UpdateQuotepanel starts InitialStockData on a background thread. That
 * method fetches the snapshot, hands it to UpdateData on the UI dispatcher, then moves the
 * single-stock subscription from the previously subscribed stock to the new one; later pushes
 * arrive in SpotCallback and pass through UpdateData again. Each push is compared with the stored
 * BusinessAmount and LastPx to build a new trade, classified as buy or sell against the queues
 * held before the push. A separate path sorts a market's stock list through the service and
 * subscribes its first ten entries so their cached snapshots keep updating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORREBEX.WPF.Core;
using COM.Interface;
using COM.Model;
using System.Timers;
using System.Collections.ObjectModel;
using COM.Layout;
using COM.T2;
using System.Windows;
using System.Threading;
using System.Configuration;
using DB.Database;
using System.Linq.Expressions;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.XmlOperate;
using H5SDK.Connection;
using Alnonex.Framework.H5Service;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Implements RegistEventIF and exposes a shared instance through Instance. The constructor is
    /// public, so further instances can still be created, and each one attaches its own event
    /// handlers.
    /// </summary>
    public class LiteQuotaPanelViewModel : ViewModelBase, RegistEventIF
    {
        /// <summary>
        /// Set once by the static constructor before any code reads Instance.
        /// </summary>
        private static LiteQuotaPanelViewModel _Instance;
        public static LiteQuotaPanelViewModel Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Built from the XML display section read in the constructor; its values become
        /// IndexTabItemList in the order the dictionary enumerates them.
        /// </summary>
        public Dictionary<string, string> IndexStocks;
        /// <summary>
        /// Passed to SetLatestTick as the number of ticks to fill into a freshly fetched snapshot.
        /// </summary>
        private const int l1TickCount = 30;// l1level:ticks caches tick total count		
        /// <summary>
        /// Upper bound on how many stocks from the head of SortStockList SetDataGridSort
        /// subscribes.
        /// </summary>
        private const int SubStockCount = 10;//the count of sub stock in substocklist(10)
        /// <summary>
        /// The stock last subscribed through AddSpotSubOne, kept so the next InitialStockData and
        /// CancelEvent can cancel exactly that subscription with the same market number and
        /// callback.
        /// </summary>
        private Stock unSubScribeStock;
        /// <summary>
        /// The batch last subscribed through AddSpotSubList. UnSubScribeStockList cancels with this
        /// same list, so it must not change between subscribing and cancelling.
        /// </summary>
        List<SpotSecu> SpotsecuList = new List<SpotSecu>();
        private int Gear = 5;

        /// <summary>
        /// static instance
        /// </summary>
        static LiteQuotaPanelViewModel()
        {
            // A static constructor runs once, before the type is first used, so Instance is
            // available to every caller.
            if (_Instance == null)
            {
                _Instance = new LiteQuotaPanelViewModel();
            }
        }

        public LiteQuotaPanelViewModel()
        {
            IsOptionEnabled = true;
            LongTransactions = new ObservableCollection<TransactionInfo>();
            BuyList = new ObservableCollection<EntrustInfo>();
            SellList = new ObservableCollection<EntrustInfo>();
            // Five placeholder rows per side are created up front so the bound views show level
            // labels before any data arrives.
            InitSellBuyList(BuyList, 1);
            InitSellBuyList(SellList, 0);
            // The source lists start empty. On the first data with quotes their count differs from
            // the five-row lists, so SetGearByMenu replaces them with new collections built from
            // SellList and BuyList.
            SellSourceList = new ObservableCollection<EntrustInfo>();
            BuySourceList = new ObservableCollection<EntrustInfo>();
            IndexStocks = XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/QuotePanel/IndexStock/Display");
            IndexTabItemList = new ObservableCollection<string>(IndexStocks.Values);
            // An empty DelistGear setting gives 5; any other value goes through Convert.ToInt32,
            // which throws FormatException on non-numeric text.
            Gear = ConfigurationManager.AppSettings["DelistGear"] == "" ? 5 : Convert.ToInt32(ConfigurationManager.AppSettings["DelistGear"]);
            // Removing before adding keeps this instance's handler attached only once if the
            // constructor runs again.
            QuoteService.OnConnectFail -= H5_OnConnectFail;
            QuoteService.OnConnectFail += H5_OnConnectFail;
            // Key into Database.OptionStockList used by SetOptionalBTContent to pick the
            // optional-stock list.
            str_Optional = ConfigurationManager.AppSettings["StrOptional"];
            str_AddOptional = Application.Current.Resources["ALBtAddOptionalLite"].ToString();
            str_DeleteOptional = Application.Current.Resources["ALBtRemoveOptionalLite"].ToString();
            str_menuAddOptn = Application.Current.Resources["ALMenuAddOptional"].ToString();
            str_menuDeleteOptn = Application.Current.Resources["ALMenuRemoveOptional"].ToString();
            // Same remove-then-add pattern, so the button text follows Database.OptionalContent
            // without duplicate calls.
            Database.OptionalContentEvent -= ChangeOptionalContentEvent;
            Database.OptionalContentEvent += ChangeOptionalContentEvent;
        }

        /// <summary>
        /// Raised off the UI thread, so the reset is queued with BeginInvoke. The source rows are
        /// zeroed rather than removed, so the left panel keeps its five rows.
        /// </summary>
        private void H5_OnConnectFail(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClearFiveData(BuySourceList);
                ClearFiveData(SellSourceList);
            }));
        }
        private void QuoteStockChangeEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Zeroes the numeric fields of each row but leaves EntrustStr, HangFlag and the row count
        /// untouched.
        /// </summary>
        private void ClearFiveData(ObservableCollection<EntrustInfo> fiveData)
        {
            foreach (EntrustInfo entrust in fiveData)
            {
                entrust.AmountDiff = 0;
                entrust.EntrustAmount = 0;
                entrust.EntrustCount = 0;
                entrust.EntrustPx = 0;
                entrust.PriceDiff = 0;
            }
        }
        /// <summary>
        /// Needs both the new stock and a current stock. It changes the displayed code and name and
        /// clears the current stock object's data, the source queues and the trade list. CurStock
        /// itself and the live subscription are left unchanged.
        /// </summary>
        public void UpdateQuoteTitle(Stock selectStock)
        {
            if (selectStock == null || CurStock == null)
            {
                return;
            }

            StockCode = selectStock.ProdCode;
            StockName = selectStock.ProdName;
            CurStock.Clear();
            ClearFiveData(BuySourceList);
            ClearFiveData(SellSourceList);
            ClearDataSource();
        }

        public void UpdateQuotepanel()
        {
            // The snapshot request blocks, so it runs on its own thread. Database.QuoteStock is
            // read when the thread runs, not when this method is called.
            var backTd = new Thread(() =>
            {
                if (Database.QuoteStock != null)
                {
                    IsOptionEnabled = true;
                    InitialStockData(Database.QuoteStock);
                }
                else
                {
                    clearQuotePanel();
                }
            });
            // A background thread does not keep the process alive on shutdown.
            backTd.IsBackground = true;
            backTd.Start();
        }

        private void clearQuotePanel()
        {
            // With CurStock null, SpotCallback drops any later pushes, even though the
            // subscription is not cancelled here.
            CurStock = null;
            IsOptionEnabled = false;
            StockCode = "";
            StockName = "";
            ClearFiveData(BuySourceList);
            ClearFiveData(SellSourceList);
            ClearDataSource();
        }

        /// <summary>
        /// 初始化卖/买五档队列
        /// </summary>
        /// <param name="entrustInfoList">队列对象</param>
        /// <param name="tag">买卖标志</param>
        private void InitSellBuyList(ObservableCollection<EntrustInfo> entrustInfoList, int tag)
        {
            // For i from 0 to 4, buy row i gets QuotaFiveIndexLite[i + 1] and sell row i gets
            // QuotaFiveIndexLite[5 - i]. Buy rows therefore run 1 to 5 and sell rows 5 to 1. A tag
            // other than 0 or 1 leaves EntrustStr unset.
            for (int i = 0; i < 5; i++)
            {
                EntrustInfo entrust = new EntrustInfo();
                if (tag == 1)
                {
                    entrust.EntrustStr = SdkConnection.Instance.QuotaFiveIndexLite[i + 1];
                    entrust.HangFlag = false;
                }
                else if (tag == 0)
                {
                    entrust.EntrustStr = SdkConnection.Instance.QuotaFiveIndexLite[5 - i];
                    entrust.HangFlag = false;
                }
                entrust.EntrustIndex = i;
                entrustInfoList.Add(entrust);
            }
        }

        /// <summary>
        /// Code and name are set before the offline and validity checks, so the title updates even
        /// when no data is fetched. Both selectStock and Database.QuoteStock must be non-null for
        /// the method to get past its first lines.
        /// </summary>
        public void InitialStockData(Stock selectStock)
        {
            CurStock = selectStock;
            StockCode = selectStock.ProdCode;
            StockName = selectStock.ProdName;
            ClearDataSource();
            //增加离线模式
            if (GlobalData.OffLineFg)
            {
                return;
            }
            //判断股票是否存在
            if (CurStock == null || CurStock.HqTypeCode == null || Database.QuoteStock == null || CurStock.ProdCode != Database.QuoteStock.ProdCode)
                return;

            // For an HqTypeCode of the form A.B, A is looked up in MicMarketNoDic; a code missing
            // from the dictionary throws KeyNotFoundException.
            string marketcode = CurStock.HqTypeCode.Split('.').First();
            Int32 marketNo = H5CommonData.MicMarketNoDic[marketcode];
            // Blocking call. A null result is logged and ends the method with the panel already
            // cleared.
            var data = H5ServiceCaller.GetSpotQuoteOne(CurStock.ProdCode, marketNo);
            if (data == null)
            {
                UcfContext.LogError("请求行情快照失败！");
                return;
            }
            // The selection may have changed while the request was in flight. A reply for a stock
            // that is no longer Database.QuoteStock is dropped here.
            if (Database.QuoteStock == null || Database.QuoteStock.ProdCode != data.ProdCode)
                return;

            //update snapshot change
            if (CurStock != null)
            {
                if (CurStock.ProdCode == data.ProdCode)
                {
                    // Copies the snapshot fields into the selected stock object so other views
                    // bound to it see the new values.
                    SnapShotCaches.Instance.copy(CurStock, data);
                }
            }
            //自动补全
            H5ServiceCaller.SetLatestTick(data, SearchDirection.TO_FORWARD, selectStock.SharesPerHand, l1TickCount);

            if (Database.QuoteStock != null)
            {
                // Invoke waits for the UI thread, so the history load and the AmountDiff reset
                // finish before the subscription swap below. UpdateData with isHistory true
                // rebuilds the trade list from the snapshot's transactions.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    UpdateData(data, true);
                    ClearAmountDiff(BuyList);
                    ClearAmountDiff(SellList);
                    ClearAmountDiff(BuySourceList);
                    ClearAmountDiff(SellSourceList);
                }));


                //early unsubscribe stock
                if (unSubScribeStock != null)
                {
                    // Cancels the earlier stock's subscription with the same callback used to add
                    // it. If the same stock is selected again, it is cancelled and then re-added.
                    string unmarketcode = unSubScribeStock.HqTypeCode.Split('.').First();
                    Int32 unmarketNo = H5CommonData.MicMarketNoDic[unmarketcode];
                    H5ServiceCaller.CancelSpotSubOne(unmarketNo, unSubScribeStock.ProdCode, new Action<SpotData>(SpotCallback));
                }
                H5ServiceCaller.AddSpotSubOne(marketNo, CurStock.ProdCode, new Action<SpotData>(SpotCallback));
                // Remembered so the next call or CancelEvent can cancel this subscription.
                unSubScribeStock = CurStock;
            }
        }

        /// <summary>
        /// when change config files ,you must configed this function for correct use
        /// the value is "optional" | "style custom"
        /// </summary>
        public void SetOptionalBTContent()
        {
            // Reloads the current optional list. The button text changes only through
            // ChangeOptionalContentEvent, when Database raises OptionalContentEvent after
            // OptionalContent is set.
            OptionalStocks = Database.OptionStockList[str_Optional];
            if (CurStock == null)
                return;
            // Membership is tested with Contains on the stock object. The text offers removal when
            // the stock is already in the list and addition otherwise, and a missing list counts
            // as not containing it.
            Database.OptionalContent = OptionalStocks != null && OptionalStocks.Contains(CurStock) ? str_DeleteOptional : str_AddOptional;
        }

        public string OptionalBtContent
        {
            get
            {
                return this.GetValue<string>(() => OptionalBtContent);
            }
            set
            {
                this.SetValue<string>(() => OptionalBtContent, value);
            }
        }

        /// <summary>
        /// Copies the shared text into the bound property so each panel instance shows the same
        /// button label.
        /// </summary>
        public void ChangeOptionalContentEvent(object sender , EventArgs e)
        {
            OptionalBtContent = Database.OptionalContent;
        }

        private void ClearDataSource()
        {
            // Invoke runs synchronously on the UI thread, so callers on background threads see the
            // cleared state on return. Resetting BusinessAmount to 0 matters: LevelOneTick builds
            // no trade while it is 0, so the next push only sets the baseline.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (LongTransactions != null)
                {
                    LongTransactions.Clear();
                }

                BusinessAmount = 0;
                LastPx = 0;

            }));
        }
        /// <summary>
        /// Maximum number of rows kept in LongTransactions, used by both SetTransactionsByCount and
        /// InsertTransaction.
        /// </summary>
        public int longTickCount = 9;
        /// <summary>
        /// Flags a row whose first four characters of BusinessTime differ from the previous row's.
        /// For example, times 93059000 then 93100000 give "9305" and "9310", so the second row gets
        /// LineFlag true. Rows already flagged keep true, and row 0 is always reset to false.
        /// </summary>
        private ObservableCollection<TransactionInfo> SetLineFlag(ObservableCollection<TransactionInfo> TransInfos)
        {
            if (TransInfos != null && TransInfos.Count > 0)
            {
                string LastTime = string.Empty;
                string HourStr = string.Empty;
                for (int i = 0; i < TransInfos.Count; i++)
                {
                    HourStr = TransInfos[i].BusinessTime.ToString().Substring(0, 4);
                    if (!string.IsNullOrEmpty(HourStr) && !string.IsNullOrEmpty(LastTime))
                    {
                        if (HourStr != LastTime)
                        {
                            TransInfos[i].LineFlag = true;
                        }
                    }
                    LastTime = HourStr;
                }
                TransInfos[0].LineFlag = false;
            }
            return TransInfos;
        }

        private void SpotCallback(SpotData data)
        {
            // Pushes arrive off the UI thread and are queued to the dispatcher. The code check
            // drops pushes for any stock other than the one now shown.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (CurStock == null)
                    return;
                if (CurStock.ProdCode == data.ProdCode)
                {
                    SnapShotCaches.Instance.copy(CurStock, data);
                    UpdateData(data, false);
                }
            }));
        }

        /// <summary>
        /// Builds a TrendInfo from the current stock. A zero weighted average falls back to the
        /// previous close. Date is read as HHMMSSmmm: for 93015500, hours = 93015500/10000000 = 9,
        /// minutes = 3015500/100000 = 30, seconds = 15500/1000 = 15, giving today at 09:30:15, and
        /// minTime = 93015500/100000 = 930.
        /// </summary>
        public void UpdateTrendInfo(decimal businesAmount, decimal wavg)
        {
            if (CurStock != null)
            {
                TrendInfo trendInfo = new TrendInfo();
                trendInfo.businessAmount = businesAmount;
                if (wavg == 0)
                {
                    trendInfo.wavgPx = CurStock.PreclosePrice;
                }
                else
                {
                    trendInfo.wavgPx = wavg;
                }
                trendInfo.prodName = CurStock.ProdName;
                trendInfo.minTime = Convert.ToInt32(CurStock.Date / 100000);
                trendInfo.curDateTime = DateTime.Now.Date.AddHours(CurStock.Date / 10000000).AddMinutes(CurStock.Date % 10000000 / 100000).AddSeconds(CurStock.Date % 100000 / 1000);
                trendInfo.hqPx = CurStock.LastPx;
                // Turnover is the trade amount times the weighted average price, for example 300 ×
                // 10.5 = 3150.
                trendInfo.businessBalance = trendInfo.businessAmount * trendInfo.wavgPx;
            }
        }

        /// <summary>
        /// Tolerates a null collection and changes only AmountDiff on each row.
        /// </summary>
        private void ClearAmountDiff(ObservableCollection<EntrustInfo> FiveInfos)
        {
            if(FiveInfos!=null)
            foreach (EntrustInfo entrust in FiveInfos)
            {
                entrust.AmountDiff = 0;
            }
        }


        public void UpdateData(SpotData data,bool isHistory)
        {
            // Order matters. LevelOneTick runs first because it compares the push with the stored
            // BusinessAmount and LastPx and reads the queue prices from before this update; both
            // are overwritten further down.
            try
            {
                LevelOneTick(data,isHistory);
                // Queues are copied only when the push carries at least one bid or offer level, so
                // a push without levels leaves the previous queues on screen.
                if(data.offerInfos.Count>0||data.bidInfos.Count>0)
                {
                    SnapShotCaches.Instance.copy(data.offerInfos, SellList);
                    SnapShotCaches.Instance.copy(data.bidInfos,1, BuyList,false);
                    for (int i = 0; i <= BuyList.Count - 1; i++)
                    {
                        // Buy rows are relabelled 1 to 5 and sell rows 5 to 1 after the copy,
                        // matching the labels set at construction.
                        BuyList[i].EntrustStr = SdkConnection.Instance.QuotaFiveIndexLite[i + 1];
                        SellList[i].EntrustStr = SdkConnection.Instance.QuotaFiveIndexLite[5 - i];
                    }
                    // Mirrors the refreshed queues into the source lists used by the left panel.
                    SetGearByMenu();
                }
                // These become the baseline that the next push is compared against.
                BusinessAmount = data.vol;
                LastPx = data.last;
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// With isHistory true, the trade list is rebuilt from the snapshot, or emptied when it has
        /// no bids. Otherwise one trade is built from the change since the last push, but only when
        /// a baseline exists and either volume or price rose.
        /// </summary>
        private void LevelOneTick(SpotData data,bool isHistory)
        {
            if (isHistory)
            {
                if (data.bidInfos == null || data.bidInfos.Count == 0)
                {
                    // An empty AllTransactions keeps later live trades from being compared with an
                    // older stock's last price.
                    AllTransactions = new ObservableCollection<TransactionInfo>();
                    if (LongTransactions == null)
                    {
                        LongTransactions = new ObservableCollection<TransactionInfo>();

                    }
                    else
                    {
                        LongTransactions.Clear();
                    }
                }
                else
                {
                    AllTransactions = SnapShotCaches.Instance.copy(data.Transactions);
                    SetTransactionsByCount(longTickCount);
                }
            }
            else
            {
                if (BusinessAmount != 0 && (data.vol > BusinessAmount || data.last > LastPx))
                {
                    if (BuyList.Count > 0 && SellList.Count > 0 && data.bidInfos.Count>0)
                    {
                        try
                        {
                            TransactionInfo lastTran = new TransactionInfo();
                            // The trade size is the volume difference; for example, a stored 1000
                            // and a pushed 1300 give 300. A price rise with unchanged volume gives
                            // a trade of 0.
                            lastTran.BusinessAmount = data.vol - BusinessAmount;
                            // Only trades made during continuous trading feed the trend
                            // information.
                            if (data.tradeStatus == TradeStatus.TRADE_STATUS_CONTINUOUS)//连续交易,计算均价
                            {
                                UpdateTrendInfo(lastTran.BusinessAmount, data.wavg);
                            }
                            lastTran.BusinessTime = data.dataTimeStamp;
                            lastTran.HqPrice = data.last;
                            // Compares the trade price with the previous best bid (BuyList row 0),
                            // the previous best offer (SellList row 4, the level-1 row) and the
                            // current best bid from the push.
                            lastTran.BusinessDirection = SetFlag(data.last, BuyList[0].EntrustPx, SellList[4].EntrustPx, data.bidInfos[0].Price);
                            if (lastTran.BusinessDirection == 0)
                            {
                                lastTran.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                            }
                            else if (lastTran.BusinessDirection == 1)
                            {
                                lastTran.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                            }
                            // Compared with the last recorded trade: 1 when the price rose, -1
                            // when it fell, 0 when it is unchanged or there is no earlier trade.
                            lastTran.PriceChgFlag = 0;
                            if (AllTransactions.Count > 0)
                            {
                                if (lastTran.HqPrice > AllTransactions.Last().HqPrice)
                                {
                                    lastTran.PriceChgFlag = 1;
                                }
                                else if (lastTran.HqPrice < AllTransactions.Last().HqPrice)
                                {
                                    lastTran.PriceChgFlag = -1;
                                }
                                else
                                    lastTran.PriceChgFlag = 0;
                            }
                            // The trade enters the capped display list and is published under
                            // "TransactionInfo" before it is added to AllTransactions, which keeps
                            // every trade without a cap.
                            InsertTransaction(lastTran, LongTransactions, longTickCount);
                            UcfContext.EventAggregator.Publish(lastTran, true, "TransactionInfo");
                            AllTransactions.Add(lastTran);
                        }
                        catch (Exception ex)
                        {
                            UcfContext.LogError(ex.ToString());
                        }
                    }
                }
            }
            // Recomputed on both paths, so separators follow the current contents of
            // LongTransactions.
            SetLineFlag(LongTransactions);
        }

        /// <summary>
        /// Fills LongTransactions with the last count entries of AllTransactions in their original
        /// order; for example, 25 trades and count 9 copy indexes 16 to 24. A count at or above the
        /// total copies everything.
        /// </summary>
        public void SetTransactionsByCount(int count)
        {

            // The display list is created even when there is no history, so bindings always have a
            // collection.
            if (LongTransactions == null)
            {
                LongTransactions = new ObservableCollection<TransactionInfo>();

            }
            if (AllTransactions == null)
                return;
            LongTransactions.Clear();
            int origincount = AllTransactions.Count;
            int curcount = count >= AllTransactions.Count ? AllTransactions.Count : count;
            for (int i = origincount - curcount; i < origincount; i++)
            {
                LongTransactions.Add(AllTransactions[i]);
            }
        }

        // C集合买卖
        private int SetFlag(Decimal curr_px, decimal prev_bidpx, decimal prev_offerpx, decimal curr_bidpx)
        {
            int flag = 0; //买卖标志: 0-买入 1-卖出
            // When the previous bid and offer differ, a price at or below the bid counts as a buy
            // (0) and one at or above the offer as a sell (1). A price strictly between them is
            // judged against the current bid; for example, bid 10.00, offer 10.02, trade 10.01 and
            // current bid 10.01 give 0. Equal prices, such as two zeros from empty queues, fall
            // back to the current-bid test alone.
            if (prev_bidpx != prev_offerpx)
            {
                if (curr_px <= prev_bidpx)
                {
                    flag = 0;
                }
                else if (curr_px >= prev_offerpx)
                {
                    flag = 1;
                }
                else
                {
                    if (curr_px <= curr_bidpx) flag = 0;
                    else flag = 1;
                }
            }
            else
            {
                if (curr_px <= curr_bidpx) flag = 0;
                else flag = 1;
            }
            return flag;
        }

        /// <summary>
        /// Keeps the list as a queue in time order: once it holds tickcount items, the oldest at
        /// index 0 is removed before the new one is appended. With tickcount 9 and 9 items, the
        /// list stays at 9.
        /// </summary>
        public void InsertTransaction(TransactionInfo tran, ObservableCollection<TransactionInfo> tarTransactions, int tickcount)
        {
            if (tarTransactions == null) return;
            if (tarTransactions.Count >= tickcount && tarTransactions.Count > 0)
            {
                tarTransactions.RemoveAt(0);
                tarTransactions.Add(tran);
            }
            else
            {
                tarTransactions.Add(tran);
            }
        }

        /// <summary>
        /// Does nothing offline. The stock list is looked up in the market cache and ranked by the
        /// service on a background thread; the reorder and resubscription then run on the UI
        /// thread.
        /// </summary>
        public void SetDataGridSort(string sortFieldName, int sortType)
        {
            //增加离线模式
            if (GlobalData.OffLineFg)
            {
                return;
            }
            var backTd = new Thread(() =>
            {
                var quoteStock = Database.QuoteStock;
                if (quoteStock == null || quoteStock.HqTypeCode == null)
                    return;
                // FirstOrDefault yields null for an empty code, and the ContainsKey call that
                // follows needs a non-null key.
                string marketcode = quoteStock.HqTypeCode.Split('.').FirstOrDefault();
                if (SnapShotCaches.Instance.m_marketStockList.ContainsKey(marketcode))
                {
                    SortStockList = SnapShotCaches.Instance.m_marketStockList[marketcode];
                }
                else
                {
                    return;
                }
                List<StockBase> stockbaseList = new List<StockBase>();
                foreach (var stock in SortStockList)
                {
                    StockBase base1 = new StockBase { ProdCode = stock.ProdCode, HqTypeCode =stock.HqTypeCode};
                    stockbaseList.Add(base1);
                }
                List<StockBase> sortStockList = H5ServiceCaller.SetDataGridSort(marketcode, stockbaseList, sortFieldName, sortType);

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    int sortcount = sortStockList.Count;
                    // Walks the sorted result from last to first and moves each stock to the
                    // front, so the head ends in sorted order. For example, list A,B,C with result
                    // B,C: moving C gives C,A,B, then moving B gives B,C,A.
                    for (int i = 0; i < sortcount; i++)
                    {
                        var stockbase = sortStockList[sortcount - (1 + i)];
                        var stockTemp = SortStockList.Where(q => q.ProdCode == stockbase.ProdCode).FirstOrDefault();
                        SortStockList.Remove(stockTemp);
                        SortStockList.Insert(0, stockTemp);
                    }
                    // The previous batch is cancelled before SubScribeStockList rebuilds
                    // SpotsecuList, because the cancel uses that list.
                    UnSubScribeStockList();
                    var substocks = new List<Stock>();
                    // Takes up to SubStockCount stocks from the head of the reordered list;
                    // shorter lists are taken whole.
                    for (int i = 0; i < SubStockCount; i++)//subcribe current 10 stock
                    {
                        if (i < SortStockList.Count)
                        {
                            substocks.Add(SortStockList[i]);
                        }
                    }
                    SubScribeStockList(substocks);

                }));

            });
            backTd.IsBackground = true;
            backTd.Start();

        }

        /// <summary>
        /// The market code is taken from the first stock and used for every entry, so all stocks
        /// are expected to share one market. An empty list throws on substocks[0].
        /// </summary>
        public void SubScribeStockList(List<Stock> substocks)
        {
            SpotsecuList.Clear();
            var market = substocks[0].HqTypeCode.Split('.').First();
            substocks.ForEach(q =>
                {
                    SpotsecuList.Add(new SpotSecu(q.ProdCode, market));
                }
            );

            H5ServiceCaller.AddSpotSubList(SpotsecuList, new Action<SpotData>(SubScribeStockCallBack));
        }

        public void SubScribeStockCallBack(SpotData spotdata)
        {
            //增加离线模式
            if (GlobalData.OffLineFg)
            {
                return;
            }

            // Pushes for a market not in the snapshot cache are ignored. Only the first cached
            // stock whose code matches is updated.
            if (!SnapShotCaches.Instance.m_snapshotList.ContainsKey(spotdata.HqTypeCode))
            {
                return;
            }

            foreach (var item in SnapShotCaches.Instance.m_snapshotList[spotdata.HqTypeCode])
            {
                if (item.ProdCode == spotdata.ProdCode)
                {
                    SnapShotCaches.Instance.copy(item, spotdata);
                    break;
                }
            }
        }

        /// <summary>
        /// Cancels with the same callback used to subscribe. SpotsecuList keeps its entries until
        /// the next SubScribeStockList clears it.
        /// </summary>
        public void UnSubScribeStockList()
        {
            if (SpotsecuList.Count > 0)
            {
                H5ServiceCaller.CancelSpotSubList(SpotsecuList, new Action<SpotData>(SubScribeStockCallBack));
            }

        }

        public void RegistEvent()
        {
        }

        /// <summary>
        /// Detaches the quote-stock handler and cancels the single-stock subscription with the
        /// market number and callback it was added with.
        /// </summary>
        public void CancelEvent()
        {
            Database.OnQuoteStockChangeEvent -= new Action<Stock, EventArgs>(QuoteStockChangeEvent);
            if (unSubScribeStock != null)
            {
                var unsubMarketno = unSubScribeStock.HqTypeCode.Split('.').First();
                Int32 unmarketNo = H5CommonData.MicMarketNoDic[unsubMarketno];
                H5ServiceCaller.CancelSpotSubOne(unmarketNo, unSubScribeStock.ProdCode, new Action<SpotData>(SpotCallback));
            }
        }

        /// <summary>
        /// Toggles the current stock in OptionalStocks, which SetOptionalBTContent must have loaded
        /// first. It then saves the whole optional-list dictionary to XML and refreshes the button
        /// text.
        /// </summary>
        public void ClickOptionalBT()
        {
            if (CurStock == null)
                return;
            if (OptionalStocks.Contains(CurStock))
            {
                OptionalStocks.Remove(CurStock);
            }
            else
            {
                OptionalStocks.Add(CurStock);
            }
            XMLOperate.Instance.SaveOptionalStock(Database.OptionStockList);
            SetOptionalBTContent();
        }

    
        #region gear


        /// <summary>
        /// When the row counts match, fields are copied into the existing source rows so their
        /// bindings update in place. Otherwise the source list is replaced by a new collection
        /// built from SellList.
        /// </summary>
        private void SetSellGearByMenu()
        {
            if(SellSourceList.Count == SellList.Count)
            {
                for (int i = 0; i < SellList.Count; i++)
                {
                    copyEntrustInfo(SellSourceList[i], SellList[i]);
                }
            }
            else
            SellSourceList = new ObservableCollection<EntrustInfo>(SellList);
            
        }

        /// <summary>
        /// Same rule as the sell side, applied to BuyList and BuySourceList.
        /// </summary>
        private void SetBuyGearByMenu()
        {
            if(BuySourceList.Count == BuyList.Count)
            {
                for (int i = 0; i < BuyList.Count; i++)
                {
                    copyEntrustInfo(BuySourceList[i], BuyList[i]);
                }
            }else
            BuySourceList = new ObservableCollection<EntrustInfo>(BuyList);
            
        }

        private void SetGearByMenu()
        {
            SetSellGearByMenu();
            SetBuyGearByMenu();
        }

        /// <summary>
        /// Copies every display field from source to target. A null source does nothing, and a null
        /// HangStr becomes an empty string.
        /// </summary>
        private void copyEntrustInfo(EntrustInfo tarEntrustInfo,EntrustInfo sourceEntrustInfo)
        {
            if (sourceEntrustInfo == null)
                return;
            if (tarEntrustInfo == null)
                tarEntrustInfo = new EntrustInfo();
            tarEntrustInfo.AmountDiff = sourceEntrustInfo.AmountDiff;
            tarEntrustInfo.EntrustAmount = sourceEntrustInfo.EntrustAmount;
            tarEntrustInfo.EntrustCount = sourceEntrustInfo.EntrustCount;
            tarEntrustInfo.EntrustIndex = sourceEntrustInfo.EntrustIndex;
            tarEntrustInfo.EntrustPx = sourceEntrustInfo.EntrustPx;
            tarEntrustInfo.EntrustStr = sourceEntrustInfo.EntrustStr;
            tarEntrustInfo.PriceDiff = sourceEntrustInfo.PriceDiff;
            tarEntrustInfo.HangStr = sourceEntrustInfo.HangStr==null?"":sourceEntrustInfo.HangStr;
            tarEntrustInfo.HangFlag = sourceEntrustInfo.HangFlag;
        }

        #endregion

        #region Properties
        public ObservableCollection<Stock> OptionalStocks 
        {
            get
            {
                return this.GetValue<ObservableCollection<Stock>>(() => OptionalStocks);
            }
            set
            {
                this.SetValue<ObservableCollection<Stock>>(() => OptionalStocks, value);
            }
        }
        /// <summary>
        /// Set false by clearQuotePanel and true when a stock is loaded, so the optional button is
        /// available only while a stock is shown.
        /// </summary>
        public bool IsOptionEnabled
        {
            get { return this.GetValue<bool>(() => IsOptionEnabled); }
            set { this.SetValue<bool>(() => IsOptionEnabled, value); }
        }

        public ObservableCollection<string> IndexTabItemList
        {
            get { return this.GetValue<ObservableCollection<string>>(() => IndexTabItemList); }
            set { this.SetValue<ObservableCollection<string>>(() => IndexTabItemList, value); }
        }
        /// <summary>
        /// Null means no stock is shown. SpotCallback, UpdateQuoteTitle, SetOptionalBTContent and
        /// ClickOptionalBT all check it before acting.
        /// </summary>
        public Stock CurStock
        {
            get { return this.GetValue<Stock>(() => CurStock); }
            set { this.SetValue<Stock>(() => CurStock, value); }
        }

        public string StockCode
        {
            get { return this.GetValue<string>(() => StockCode); }
            set { this.SetValue<string>(() => StockCode, value); }
        }

        public string StockName
        {
            get { return this.GetValue<string>(() => StockName); }
            set { this.SetValue<string>(() => StockName, value); }
        }

        /// <summary>
        /// 排序后的股票列表
        /// </summary>
        public ObservableCollection<Stock> SortStockList
        {
            get { return this.GetValue<ObservableCollection<Stock>>(() => SortStockList); }
            set { this.SetValue<ObservableCollection<Stock>>(() => SortStockList, value); }
        }
        /// <summary>
        /// 最近成交
        /// </summary>
        public ObservableCollection<TransactionInfo> LongTransactions
        {
            get { return this.GetValue<ObservableCollection<TransactionInfo>>(() => LongTransactions); }
            set { this.SetValue<ObservableCollection<TransactionInfo>>(() => LongTransactions, value); }
        }

        /// <summary>
        /// Every trade since the last history load. PriceChgFlag reads its last entry, and
        /// SetTransactionsByCount copies its tail.
        /// </summary>
        public ObservableCollection<TransactionInfo> AllTransactions
        {
            get { return this.GetValue<ObservableCollection<TransactionInfo>>(() => AllTransactions); }
            set { this.SetValue<ObservableCollection<TransactionInfo>>(() => AllTransactions, value); }
        }

        /// <summary>
        /// 个股总的成交量
        /// </summary>
        public decimal BusinessAmount
        {
            get { return this.GetValue<decimal>(() => BusinessAmount); }
            set { this.SetValue<decimal>(() => BusinessAmount, value); }
        }
        /// <summary>
        /// 最新价
        /// </summary>
        public decimal LastPx
        {
            get { return this.GetValue<decimal>(() => LastPx); }
            set { this.SetValue<decimal>(() => LastPx, value); }
        }

        /// <summary>
        /// 买五档
        /// </summary>
        public ObservableCollection<EntrustInfo> BuyList
        {
            // Row 0 carries the level-1 label and is read by SetFlag as the previous best bid.
            get { return this.GetValue<ObservableCollection<EntrustInfo>>(() => BuyList); }
            set { this.SetValue<ObservableCollection<EntrustInfo>>(() => BuyList, value); }
        }
        /// <summary>
        /// 卖五档
        /// </summary>
        public ObservableCollection<EntrustInfo> SellList
        {
            // Row 4 carries the level-1 label and is read by SetFlag as the previous best offer.
            get { return this.GetValue<ObservableCollection<EntrustInfo>>(() => SellList); }
            set { this.SetValue<ObservableCollection<EntrustInfo>>(() => SellList, value); }
        }

        /// <summary>
        /// source price for left panel gear display
        /// </summary>
        public ObservableCollection<EntrustInfo> BuySourceList
        {
            get { return this.GetValue<ObservableCollection<EntrustInfo>>(() => BuySourceList); }
            set { this.SetValue<ObservableCollection<EntrustInfo>>(() => BuySourceList, value); }
        }

        /// <summary>
        /// source price for left panel gear display
        /// </summary>
        public ObservableCollection<EntrustInfo> SellSourceList
        {
            get { return this.GetValue<ObservableCollection<EntrustInfo>>(() => SellSourceList); }
            set { this.SetValue<ObservableCollection<EntrustInfo>>(() => SellSourceList, value); }
        }


        /// <summary>
        /// control display for left panel
        /// </summary>
        public bool FieldShow
        {
            get { return this.GetValue<bool>(() => FieldShow); }
            set { this.SetValue<bool>(() => FieldShow, value); }
        }

        
        /// <summary>
        /// Set in the constructor from configuration and application resources.
        /// </summary>
        string str_Optional;
        string str_AddOptional;
        string str_DeleteOptional;
        string str_menuAddOptn;
        string str_menuDeleteOptn;
        #endregion
    }
}
