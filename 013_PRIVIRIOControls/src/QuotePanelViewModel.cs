/*
 * Keeps one shared quote-panel state for the current stock: last price, change, volume, turnover,
 * buy and sell depth lists with per-level amount differences, and a capped tick list. Data arrives
 * by pull through UpdateQuotepanel and by push through SpotCallback and UpdateData. Each path
 * writes these shared properties and then signals views with STOCK_CHANGE through EventMediator.
 * The Gear field, read from the Common/GearCount setting, bounds how many levels are cleared and
 * compared. UnSubScribeStockList wires SpotCallback to the current stock, and RegistEvent must run
 * before gear or login events reach this instance.
 */
using System;
using TORREBEX.WPF.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using COM.Model;
using COM.Interface;
using System.Linq;
using PRIVIRIO;
using PRIVIRIO.Core.Config;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 行情面板ViewModel
    /// </summary>
    public partial class QuotePanelViewModel : ViewModelBase, RegistEventIF
    {
        #region 字段

        /// <summary>
        /// Set by the static constructor, so the lazy null check in Instance finds it already
        /// assigned in ordinary use; the locked branch runs only while it is still null.
        /// </summary>
        private static QuotePanelViewModel _Instance;

        /// <summary>
        /// Assigned in the static constructor before any instance is made, so the lock in Instance
        /// has an object to lock on.
        /// </summary>
        private static object asyncLock;

        /// <summary>
        /// 逐笔事件
        /// </summary>
        private PriceCtrlEvent ev;

        /// <summary>
        /// pankou指标面板组件的股票池
        /// </summary>
        public Dictionary<string, string> IndexStocks = new Dictionary<string, string>();

        private List<SpotSecu> SpotsecuList = new List<SpotSecu>();

        //默认档位为5档
        private int Gear = 5;

        /// <summary>
        /// 大于此次数为长tick
        /// </summary>
        public int longTickCount = 10;

        //纪录切换股票时需要取消订阅的股票
        private Stock unSubScribeStock = null;
        private object lockobj = new object();
        private bool _hasBusinessAmountBaseline = false;
        #endregion

        #region 属性

        /// <summary>
        /// Runs once, before Instance or any other static member is first used, and creates the
        /// shared instance there.
        /// </summary>
        static QuotePanelViewModel()
        {
            asyncLock = new object();
            if (_Instance == null)
                _Instance = new QuotePanelViewModel();
        }

        /// <summary>
        /// 单例
        /// </summary>
        public static QuotePanelViewModel Instance
        {
            // Double-checked lock: the outer test avoids locking once the instance exists, and the
            // inner test stops two threads that both saw null from each creating one.
            get
            {
                if (_Instance == null)
                {
                    lock (asyncLock)
                    {
                        if (_Instance == null)
                            _Instance = new QuotePanelViewModel();
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// add checks the current invocation list and skips a handler that is already in it, so
        /// subscribing the same delegate twice still gives one call per push; delegate equality
        /// compares target and method. remove uses ordinary delegate removal, which drops one
        /// occurrence.
        /// </summary>
        public event PriceCtrlEvent priceCtrlEvent
        {
            add
            {
                if (this.ev == null || !this.ev.GetInvocationList().Contains(value))
                    this.ev += value;
            }
            remove
            {
                this.ev -= value;
            }
        }


        /// <summary>
        /// 指标面板Tab绑定的股票池合集
        /// </summary>
        public ObservableCollection<string> IndexTabItemList { get; set; }

        /// <summary>
        /// 当前股票信息
        /// </summary>
        public Stock CurStock { get; set; }

        /// <summary>
        /// 股票列表
        /// </summary>
        public ObservableCollection<Stock> SortStockList { get; set; }
        /// <summary>
        /// 长tick集合(涉及控件TransationFlag.xaml.cs,TransactionList.xaml.cs)
        /// </summary>
        public ObservableCollection<TransactionInfo> LongTransactions { get; set; }

        /// <summary>
        /// 成交明细列表(涉及控件TransationFlag.xaml.cs,TransactionList.xaml.cs)
        /// </summary>
        public ObservableCollection<TransactionInfo> AllTransactions { get; set; }

        /// <summary>
        /// 成交量
        /// </summary>
        public decimal BusinessAmount { get; set; }

        /// <summary>
        /// 成交额
        /// </summary>
        public decimal BusinessBalance { get; set; }

        /// <summary>
        /// 最新价
        /// </summary>
        public decimal LastPx { get; set; }

        //买方五档对象
        public ObservableCollection<EntrustInfo> BuyList { get; set; }

        //卖方五档对象
        public ObservableCollection<EntrustInfo> SellList { get; set; }

        //买方五档对象余量变化
        public ObservableCollection<EntrustInfo> BuySourceList { get; set; }

        //卖方五档对象余量变化
        public ObservableCollection<EntrustInfo> SellSourceList { get; set; }

        /// <summary>
        /// 是否显示卖出信息，为交易定制
        /// </summary>
        public bool FieldShow { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// Builds the four depth collections with five blank EntrustInfo items each. The buy lists
        /// are labelled best first, with 买一 at index 0 down to 买五 at index 4, while the sell lists
        /// start at 卖五 and end at 卖一. InitSellBuyList later labels the sell lists in the opposite
        /// direction, with 卖一 at index 0.
        /// </summary>
        public QuotePanelViewModel()
        {
            #region 初始化五档数据
            BuyList = new ObservableCollection<EntrustInfo>();
            for (int i = 0; i < 5; i++)
            {
                BuyList.Add(new EntrustInfo());
            }
            BuyList[0].Name = "买一";
            BuyList[1].Name = "买二";
            BuyList[2].Name = "买三";
            BuyList[3].Name = "买四";
            BuyList[4].Name = "买五";
            //卖档
            SellList = new ObservableCollection<EntrustInfo>();
            for (int i = 0; i < 5; i++)
            {
                SellList.Add(new EntrustInfo());
            }
            SellList[0].Name = "卖五";
            SellList[1].Name = "卖四";
            SellList[2].Name = "卖三";
            SellList[3].Name = "卖二";
            SellList[4].Name = "卖一";


            BuySourceList = new ObservableCollection<EntrustInfo>();
            for (int i = 0; i < 5; i++)
            {
                BuySourceList.Add(new EntrustInfo());
            }
            BuySourceList[0].Name = "买一";
            BuySourceList[1].Name = "买二";
            BuySourceList[2].Name = "买三";
            BuySourceList[3].Name = "买四";
            BuySourceList[4].Name = "买五";
            //卖档
            SellSourceList = new ObservableCollection<EntrustInfo>();
            for (int i = 0; i < 5; i++)
            {
                SellSourceList.Add(new EntrustInfo());
            }
            SellSourceList[0].Name = "卖五";
            SellSourceList[1].Name = "卖四";
            SellSourceList[2].Name = "卖三";
            SellSourceList[3].Name = "卖二";
            SellSourceList[4].Name = "卖一";
            #endregion
        }

        /// <summary>
        /// 获取当前显示档数，从配置文件读取。
        /// GearCount 1=1档, 5=5档（默认）, 10=10档
        /// </summary>
        private int GetDisplayGear()
        {
            // Reads GearCount from section Common with "5" as the default; text that does not
            // parse as an integer, or a value below 1, falls back to 5. For example "10" gives 10,
            // "0" gives 5 and "abc" gives 5; no upper limit is applied here.
            string gearStr = ConfigManager.Instance.GetValue("Common", "GearCount", "5");
            int gear;
            if (!int.TryParse(gearStr, out gear) || gear < 1)
                gear = 5;
            return gear;
        }

        /// <summary>
        /// 从配置文件中刷新档位（用于初始化及切换配置后重新读取）。
        /// </summary>
        private void RefreshGearFromConfig()
        {
            // Stores the configured gear in the shared Gear field, which later bounds
            // ClearFiveData, ClearAmountDiff and IsFivePosistionChange.
            int gear = GetDisplayGear();
            this.Gear = gear;
        }

        /// <summary>
        /// 档位配置发生变化时调用（例如在设置界面修改了档位）。
        /// </summary>
        private void OnGearConfigChanged(EventArgs arg)
        {
            // A null argument re-reads the setting; any other argument keeps the current Gear and
            // relabels the buy lists through SetBuyGearByMenu instead. Either way
            // GearConfigChanged is broadcast afterwards with no payload.
            if (arg == null)
                RefreshGearFromConfig();
            else
                SetBuyGearByMenu();

            EventMediator.NotifyColleagues("GearConfigChanged", null);
        }

        /// <summary>
        /// 刷新登录信息
        /// </summary>
        /// <param name="arg"></param>
        private void RefrshLoginInfo(EventArgs arg)
        {
            // Nothing happens without a current stock. The flash-clear notification goes out
            // before the refresh, so listeners drop their content before the new quote values
            // arrive; the refresh goes through Instance, which is this same singleton in ordinary
            // use.
            if (CurStock != null)
            {
                //一档闪电会使用
                EventMediator.NotifyColleagues(ClearStockFlashContent.ClearStockFlash, null); //清空内容，确保手动设价不会把自动生成的数据带入->自动生成成功口令清空后，切换股票会导致手动设价失效                        
                QuotePanelViewModel.Instance.ResubscribeCurrentStock();
            }
        } 

        #endregion

        #region 方法


        /// <summary>
        /// 初始化回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ServerInit_Success(object sender, EventArgs e)
        {
            // Re-pulls the snapshot only when a stock is already selected; otherwise the init
            // signal is ignored.
            if (this.CurStock != null)
                UpdateQuotepanel();
        }

        /// <summary>
        /// 设置公共数据档数初始化失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void H5_OnConnectFail(object sender, EventArgs e)
        {
            // ClearDataSource runs while the old stock is still CurStock, so that stock's volume
            // and change fields are zeroed before it is replaced by a placeholder whose name,
            // market and symbol read "N/A". Views get STOCK_CHANGE first and STOCK_CLEAR second;
            // any exception is logged and swallowed.
            try
            {
                ClearDataSource();
                CurStock = new Stock();
                CurStock.Name = "N/A";
                CurStock.Serious = "N/A";
                CurStock.Symbol = "N/A";
                LastPx = 0;
                EventMediator.NotifyColleagues(StockChangeEvent.STOCK_CHANGE, null); //通知视图
                EventMediator.NotifyColleagues(StockClearEvent.STOCK_CLEAR, null);
            }
            catch (Exception ex)
            {
                TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "H5_OnConnectFail", ex.Message + ":" + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// 监听股票切换
        /// 切换股票时，由StockDetailModel发来相关信息
        /// </summary>
        private void QuoteStockChangeEvent(object sender, EventArgs e)
        {
            // A null EventArgs is ignored. When the sender is a Stock it becomes CurStock, flash
            // content is cleared and the panel is re-pulled; any other sender just re-pulls the
            // existing CurStock.
            if (e != null)
            {
                //更新股票数据
                if (sender is Stock)
                {
                    this.CurStock = sender as Stock;
                    EventMediator.NotifyColleagues(ClearStockFlashContent.ClearStockFlash, null); //清空内容，确保手动设价不会把自动生成的数据带入->自动生成成功口令清空后，切换股票会导致手动设价失效                        
                    this.ResubscribeCurrentStock();
                }
                else
                {
                    UpdateQuotepanel();
                }
            }
        }


        /// <summary>
        /// 清空五档数据
        /// </summary>
        private void ClearFiveData(ObservableCollection<EntrustInfo> fiveData)
        {
            // The loop runs up to Gear but touches only indexes below the list's count, so a Gear
            // of 10 on a five-item list clears five items. Num is reset on every pass; price,
            // amount and difference are written only when they are not already zero, and a reset
            // amount or difference also blanks its display string.
            if (fiveData != null)
            {
                int datacount = fiveData.Count;
                for (int i = 0; i < this.Gear; i++)
                {
                    if (i < datacount)
                    {
                        //清空各项值
                        fiveData[i].Num = 0;

                        decimal tmp = 0;

                        if (fiveData[i].NewPrice != tmp)
                            fiveData[i].NewPrice = 0;

                        long numtmp = 0;

                        if (fiveData[i].Amount != numtmp)
                        {
                            fiveData[i].Amount = 0;
                            fiveData[i].AmountStr = "";
                        }


                        if (fiveData[i].AmountDiff != numtmp)
                        {
                            fiveData[i].AmountDiff = 0;
                            fiveData[i].AmountDiffStr = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pulls one realtime snapshot for the current symbol and uses the first returned element.
        /// Change is last price minus previous close, rounded to two places through double; percent
        /// divides that change by the previous close. Example: last 10.50 on close 10.00 gives
        /// AddPrice 0.50 and AddPercent 5.00. With a zero previous close both stay as they were,
        /// which keeps the division from running.
        /// </summary>
        public void UpdateQuotepanel()
        {
            try
            {
                if (this.CurStock != null)
                {
                    //获取实时行情
                    List<Alnonex.Framework.H5Common.SpotData> data = UserQuoteSetting.GetInstance().GetCurrentRealtime(Protocols.COMM, new List<string> { this.CurStock.Symbol });
                    if (data != null && data.Count > 0)
                    {
                        this.CurStock.Volume = data[0].Volume;
                        this.LastPx = data[0].NewPrice;
                        this.BusinessAmount = data[0].BusinessAmount;
                        this.BusinessBalance = data[0].Turnover;
                        this.CurStock.Name = data[0].SecuName;
                        this.CurStock.PreClose = data[0].PreClosePrice;
                        decimal addPrice = this.LastPx - this.CurStock.PreClose;
                        if (CurStock.PreClose != 0)
                        {
                            this.CurStock.AddPrice = (decimal)Math.Round((double)(addPrice), 2);
                            this.CurStock.AddPercent = (decimal)Math.Round((double)(addPrice / this.CurStock.PreClose * 100), 2);
                        }
                    }

                    // Views are signalled even when no data came back, so they redraw from
                    // whatever values the stock already holds.
                    EventMediator.NotifyColleagues(StockChangeEvent.STOCK_CHANGE, null); //通知视图
                }
            }
            catch (Exception ex)
            {
                TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "UpdateQuotepanel", ex.Message + ":" + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// 初始化五档委托数据
        /// </summary>
        /// <param name="entrustInfoList"></param>
        private void InitSellBuyList(ObservableCollection<EntrustInfo> entrustInfoList, int tag)
        {
            // Requires at least five items. Tag 0 writes buy labels best first; any other tag
            // writes sell labels with 卖一 at index 0 through 卖五 at index 4. The labels are
            // rewritten on each pass, which ends the same as writing them once, and pass i zeroes
            // item i's count, price, amount and difference and blanks both strings.
            for (int i = 0; i < 5; i++)
            {
                if (tag == 0)
                {
                    entrustInfoList[0].Name = "买一";

                    entrustInfoList[1].Name = "买二";

                    entrustInfoList[2].Name = "买三";

                    entrustInfoList[3].Name = "买四";

                    entrustInfoList[4].Name = "买五";
                }

                else
                {

                    entrustInfoList[4].Name = "卖五";

                    entrustInfoList[3].Name = "卖四";

                    entrustInfoList[2].Name = "卖三";

                    entrustInfoList[1].Name = "卖二";

                    entrustInfoList[0].Name = "卖一";

                }

                entrustInfoList[i].Num = 0;
                entrustInfoList[i].NewPrice = 0;
                entrustInfoList[i].Amount = 0;
                entrustInfoList[i].AmountStr = "";
                entrustInfoList[i].AmountDiff = 0;
                entrustInfoList[i].AmountDiffStr = "";
            }
        }



        /// <summary>
        /// 清空相关数据
        /// </summary>
        private void ClearDataSource()
        {
            // The visible depth lists are reset in place, while BuySourceList and SellSourceList
            // are replaced by new five-item collections that are then labelled, so code holding
            // the old source collections keeps the old items. Price, totals and the current
            // stock's volume and change are zeroed.
            InitSellBuyList(BuyList, 0);
            InitSellBuyList(SellList, 1);
            //清空数据
            this.LastPx = 0;
            if (this.CurStock != null)
            {
                this.CurStock.Volume = 0;
                this.CurStock.AddPrice = 0;
                this.CurStock.AddPercent = 0;
                this.CurStock.AddSPrice = "";
                this.CurStock.AddSPercent = "";
            }
            this.BusinessAmount = 0;
            this.BusinessBalance = 0;

            BuySourceList = new ObservableCollection<EntrustInfo>();
            for (int i = 0; i < 5; i++)
            {
                BuySourceList.Add(new EntrustInfo());
            }

            SellSourceList = new ObservableCollection<EntrustInfo>();
            for (int i = 0; i < 5; i++)
            {
                SellSourceList.Add(new EntrustInfo());
            }

            InitSellBuyList(BuySourceList, 0);
            InitSellBuyList(SellSourceList, 1);

            ObservableCollection<TransactionInfo> temp = new ObservableCollection<TransactionInfo>();
            // SetTransactionsByCount calls ToList on both tick lists, so it runs only when both
            // exist.
            if (this.LongTransactions != null && this.AllTransactions != null)
                SetTransactionsByCount(0);
            this.LongTransactions = temp;
            this.LongTransactions.Clear();
            this.AllTransactions = temp;
            this.AllTransactions.Clear();

        }

        //设置是否长tick
        private ObservableCollection<TransactionInfo> SetLineFlag(ObservableCollection<TransactionInfo> TransInfos)
        {

            // The input is copied to a list before the loop. A trade's IsLine becomes true only
            // when its volume is strictly greater than longTickCount, so with the default 10 a
            // volume of 10 stays unflagged and 11 is flagged. The same objects are flagged in
            // place and collected into a new collection.
            var temp = TransInfos.ToList<TransactionInfo>();
            ObservableCollection<TransactionInfo> ReturnInfos = new ObservableCollection<TransactionInfo>();
            foreach (TransactionInfo obj in temp)
            {
                obj.IsLine = obj.Volume > longTickCount;
                ReturnInfos.Add(obj);
            }

            return ReturnInfos;
        }

        /// <summary>
        /// 盘口数据回调
        /// </summary>
        /// <param name="data">数据</param>
        private void SpotCallback(SpotData data)
        {
            // A push for any symbol other than CurStock's returns straight away, which skips the
            // tick handling further down as well. A push is applied only when
            // UserCacheInfo.CompSpotDataCache holds a comparison snapshot under the key built from
            // its SecuCode, a colon and its MarketCode.
            try
            {
                if (CurStock != null)
                {
                    // 仅处理与当前股票一致的盘口（40 接口按 ax_stock_code 全量返回，需在客户端过滤）
                    if (data.SecuCode != this.CurStock.Symbol)
                        return;
                    //有比较数据
                    if (UserCacheInfo.CompSpotDataCache.ContainsKey(data.SecuCode + ":" + data.MarketCode))
                    {
                        // The cached snapshot is the baseline that the per-level amount
                        // differences below are measured against.
                        SpotData snapshot = UserCacheInfo.CompSpotDataCache[data.SecuCode + ":" + data.MarketCode];
                        //清空当前五档数据
                        ClearFiveData(BuyList);
                        // ClearFiveData resets up to Gear levels and InitSellBuyList then resets
                        // and relabels all five, so both lists are blank before the push values
                        // are mapped in.
                        ClearFiveData(SellList);

                        //计算买入卖出委托
                        InitSellBuyList(BuyList, 0);
                        InitSellBuyList(SellList, 1);

                        //买方五档
                        int buycount = data.BuyPrices.Count();
                        // The loop length comes from BuyPrices, while BuyList and BuyAmounts are
                        // indexed by the same i, so a push with more prices than list items or
                        // amounts throws and the catch below ends the depth handling for that
                        // push. Each amount goes through ToString and int.Parse, so its text must
                        // be a plain 32-bit integer.
                        for (int i = 0; i < buycount; i++)
                        {
                            MapBidOfferToEntrustInfo(BuyList[i], int.Parse(data.BuyAmounts[i].ToString()), data.BuyPrices[i]);
                        }

                        //卖方五档
                        int offercount = data.SellPrices.Count();
                        for (int i = 0; i < offercount; i++)
                        {
                            MapBidOfferToEntrustInfo(SellList[i], int.Parse(data.SellAmounts[i].ToString()), data.SellPrices[i]);
                        }

                        // Totals, last price and volume come from the push itself, not from the
                        // cached snapshot.
                        this.BusinessAmount = data.BusinessAmount;
                        this.BusinessBalance = data.Turnover;
                        this.LastPx = data.NewPrice;
                        this.CurStock.Volume = data.Volume;

                        // Views are signalled before the amount differences are computed; after
                        // that, the handlers added through priceCtrlEvent receive the raw push.
                        EventMediator.NotifyColleagues(StockChangeEvent.STOCK_CHANGE, null);
                        if (this.ev != null)
                            this.ev(data);


                        //处理五档委托余量变化数据
                        if (IsFivePosistionChange(data.BuyOfferList, this.BuySourceList, 0))
                        {
                            // Reached when some level within the first Gear levels has an Id
                            // different from the stored source level, meaning the book shifted;
                            // the whole buy source list is zeroed and no differences are shown for
                            // this push.
                            InitSellBuyList(this.BuySourceList, 0);
                        }
                        else
                        {
                            // The buy-side differences need at least one buy amount;
                            // RefreshFiveEntrustStr relabels the lists for the current Gear first.
                            if (data.BuyAmounts.Length > 0)
                            {
                                RefreshFiveEntrustStr();

                                // Compares against the singleton's current symbol, which the
                                // filter at the top has already matched for this push in ordinary
                                // use.
                                if (QuotePanelViewModel.Instance.CurStock.Symbol == data.SecuCode)
                                {
                                    for (int i = 0; i < this.BuyList.Count; i++)
                                    {
                                        var item = this.BuyList[i];
                                        var tmpsourceitem = this.BuySourceList[i];

                                        // An equal nonzero price at the same level keeps the
                                        // level, copies its count and amount, and sets the
                                        // difference to snapshot amount minus current amount.
                                        // Example: snapshot 1,500 and current 1,200 give 300,
                                        // shown as "+300"; current 1,800 gives -300, shown as
                                        // "-300". The "#,0" format groups thousands, so 12345
                                        // shows as "12,345". A zero difference leaves the earlier
                                        // difference in place.
                                        if ((((item.NewPrice == tmpsourceitem.NewPrice)) && ((item.NewPrice != 0) && (tmpsourceitem.NewPrice != 0))))
                                        {
                                            tmpsourceitem.Num = item.Num;

                                            tmpsourceitem.Amount = item.Amount;

                                            tmpsourceitem.AmountStr = item.AmountStr;

                                            //计算差值
                                            var tmpdiff = Convert.ToInt64(snapshot.BuyAmounts[i]) - item.Amount;

                                            if (tmpdiff != 0)
                                            {
                                                tmpsourceitem.AmountDiff = tmpdiff;

                                                this.BuySourceList[i].AmountDiffStr = tmpdiff > 0 ? "+" + Math.Abs(tmpdiff).ToString("#,0") : (tmpdiff < 0 ? "-" + Math.Abs(tmpdiff).ToString("#,0") : "0");
                                            }
                                        }
                                        else
                                        {
                                            // A moved or zero price copies the current level
                                            // outright and clears any shown difference, so a
                                            // difference appears only for levels whose price held.
                                            tmpsourceitem.Amount = item.Amount;

                                            tmpsourceitem.AmountStr = item.AmountStr;

                                            tmpsourceitem.NewPrice = item.NewPrice;

                                            tmpsourceitem.Num = item.Num;

                                            if (tmpsourceitem.AmountDiff != 0)
                                            {
                                                this.BuySourceList[i].AmountDiff = 0;

                                                this.BuySourceList[i].AmountDiffStr = "";
                                            }
                                        }
                                    }
                                }
                            }
                        }



                        //卖方五档
                        //判断两个档位是不是在同一个位置
                        if (IsFivePosistionChange(data.SellOfferList, this.SellSourceList, 1))
                        {
                            // A shifted sell book zeroes the sell source list. Otherwise the loop
                            // below mirrors the buy side, except that IsFivePosistionChange
                            // matched sell levels in reverse and no buy-amount check or relabel
                            // step comes first.
                            InitSellBuyList(this.SellSourceList, 1);
                        }
                        else
                        {
                            if (CurStock.Symbol == data.SecuCode)
                            {
                                for (int i = 0; i < this.SellList.Count; i++)
                                {
                                    var item = this.SellList[i];
                                    var tmpsourceitem = this.SellSourceList[i];

                                    // Same rule as the buy side: equal nonzero prices give
                                    // snapshot amount minus current amount, so a snapshot of 800
                                    // and a current 1,000 show "-200".
                                    if (((item.NewPrice == tmpsourceitem.NewPrice) && ((item.NewPrice != 0) && (tmpsourceitem.NewPrice != 0))))
                                    {
                                        tmpsourceitem.Num = item.Num;

                                        tmpsourceitem.Amount = item.Amount;

                                        tmpsourceitem.AmountStr = item.AmountStr;

                                        //计算差值
                                        var tmpdiff = Convert.ToInt64(snapshot.SellAmounts[i]) - item.Amount;

                                        if (tmpdiff != 0)
                                        {
                                            tmpsourceitem.AmountDiff = tmpdiff;

                                            this.SellSourceList[i].AmountDiffStr = tmpdiff > 0 ? "+" + Math.Abs(tmpdiff).ToString("#,0") : (tmpdiff < 0 ? "-" + Math.Abs(tmpdiff).ToString("#,0") : "0");
                                        }
                                    }
                                    else
                                    {
                                        // A price move copies the current sell level and clears
                                        // its difference.
                                        tmpsourceitem.Amount = item.Amount;

                                        tmpsourceitem.AmountStr = item.AmountStr;

                                        tmpsourceitem.NewPrice = item.NewPrice;

                                        tmpsourceitem.Num = item.Num;

                                        if (tmpsourceitem.AmountDiff != 0)
                                        {
                                            this.SellSourceList[i].AmountDiff = 0;

                                            this.SellSourceList[i].AmountDiffStr = "";
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Without a baseline snapshot the push is only logged; depth, totals and
                        // handlers are left untouched, but its trades are still processed below.
                        TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "SpotCallback", "没有比较数据：" + data.SecuCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the depth handling are logged here, and the trade handling below
                // still runs for the same push.
                TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "SpotCallback", ex.Message + ":" + ex.StackTrace.ToString());
            }



            // Tick-by-tick handling runs even when the depth handling above returned early or
            // threw, but only when a push carries at least one trade.
            if (data.TransactionList.Count > 0)
            {
                //逐笔成交逻辑
                for (int i = data.TransactionList.Count - 1; i >= 0; i--)
                {
                    // Trades are walked from last to first. Each one is compared with the entry
                    // just before it in the push for that entry's best bid and ask; the first
                    // entry has no predecessor, so its previous prices stay 0.
                    var curr_spot = data.TransactionList[i];
                    decimal prev_bidpx = 0;
                    decimal prev_offerpx = 0;
                    decimal curr_bidpx = 0;
                    decimal curr_px = 0;
                    if ((i - 1) >= 0)
                    {
                        var prev_spot = data.TransactionList[i - 1];
                        prev_bidpx = Convert.ToDecimal(prev_spot.BuyPrice1);
                        prev_offerpx = Convert.ToDecimal(prev_spot.SellPrice1);
                    }

                    curr_px = Convert.ToDecimal(curr_spot.Px);
                    curr_bidpx = Convert.ToDecimal(curr_spot.BuyPrice1);


                    // With both previous prices at 0, as for the first entry, SetFlag returns 0.
                    var kind = this.SetFlag(curr_px, prev_bidpx, prev_offerpx, curr_bidpx);
                    var busvol = curr_spot.BusinessAmount;
                    // 当前tick检验
                    if (data.TransactionList.Count >= 2)
                    {
                        // Times are deduplicated within the push: an entry keeps its ChartDate
                        // only when it differs from the one before it, otherwise it gets the fixed
                        // DateTime built below. Entry 0 is compared with the last entry, which the
                        // loop has already updated. Example: times A, A, B keep B, replace the
                        // middle A, and keep the first A because it differs from B.
                        if (i == 0)
                        {
                            // 比较第一个tick和最后一个tick
                            if (data.TransactionList[i].ChartDate != data.TransactionList[data.TransactionList.Count - 1].ChartDate)
                            {
                                curr_spot.ChartDate = data.TransactionList[i].ChartDate;
                            }
                            else
                            {
                                curr_spot.ChartDate = new DateTime(1970, 1, 1);
                            }
                        }

                        else
                        {
                            //第二个到最后一个tick
                            if (data.TransactionList[i].ChartDate != data.TransactionList[i - 1].ChartDate)
                            {
                                curr_spot.ChartDate = data.TransactionList[i].ChartDate;
                            }
                            else
                            {
                                curr_spot.ChartDate = new DateTime(1970, 1, 1);
                            }
                        }
                    }
                    else if (data.TransactionList.Count == 1)
                    {
                        // A single-trade push takes its time from TickRetriever.Date instead of
                        // from the trade.
                        curr_spot.ChartDate = TickRetriever.Date;
                    }
                    else
                    {
                        curr_spot.ChartDate = new DateTime(1970, 1, 1);
                    }

                    // Time is formatted through TickRetriever, and the price is rounded to two
                    // places through double.
                    TransactionInfo tinfo = new TransactionInfo()
                    {
                        Time = TickRetriever.FormatDateTime(curr_spot.ChartDate, false),
                        Type = kind,
                        Price1 = Math.Round(Convert.ToDouble(curr_px), 2),
                        Volume = busvol,
                        PreClosePrice = curr_spot.PreClosePrice,
                    };

                    // InsertTransaction returns without change when AllTransactions is empty, so
                    // pushed trades extend only a list that already holds rows.
                    InsertTransaction(tinfo, this.AllTransactions, this.longTickCount);
                }

                // The last entry of the push is taken as the latest trade for price, volume and
                // totals.
                if (data.TransactionList.Count > 0)
                {
                    if (CurStock != null)
                    {
                        // The previous close is taken from the trade only when the stock has none
                        // yet, so an existing close is kept.
                        if (CurStock.PreClose == 0)
                        {
                            CurStock.PreClose = data.TransactionList[(data.TransactionList.Count - 1)].PreClosePrice;
                        }
                        //最新价
                        LastPx = data.TransactionList[(data.TransactionList.Count - 1)].Px;


                        this.CurStock.Volume = data.TransactionList[data.TransactionList.Count - 1].Volume;


                        decimal addPrice2 = this.LastPx - this.CurStock.PreClose;

                        //成交量
                        BusinessAmount = data.TransactionList[data.TransactionList.Count - 1].BusinessAmount;

                        //成交额
                        BusinessBalance = data.TransactionList[data.TransactionList.Count - 1].Turnover;

                        // The change is computed only with a nonzero close; for example, last 9.90
                        // on close 10.00 gives AddPrice -0.10 and AddPercent -1.00.
                        if (CurStock.PreClose != 0)
                        {
                            CurStock.AddPrice = (decimal)Math.Round((double)(addPrice2), 2);

                            CurStock.AddPercent = (decimal)Math.Round((double)(addPrice2 / CurStock.PreClose * 100), 2);
                        }

                        //刷新界面
                        EventMediator.NotifyColleagues(StockChangeEvent.STOCK_CHANGE, null); //通知视图
                    }
                }
            }

        }

        /// <summary>
        /// Indexes the list up to Gear without a count check, so the list needs at least Gear
        /// items. Only levels with a positive price or amount have their difference cleared; blank
        /// levels are left as they are.
        /// </summary>
        private void ClearAmountDiff(ObservableCollection<EntrustInfo> FiveInfos)
        {
            for (int i = 0; i < this.Gear; i++)
            {
                if ((FiveInfos[i].NewPrice > 0) || (FiveInfos[i].Amount > 0))
                {
                    FiveInfos[i].AmountDiff = 0;

                    FiveInfos[i].AmountDiffStr = "";
                }
            }
        }

        /// <summary>
        /// 根据行情PUSH更新盘口（档位起点 + 订阅分支）
        /// </summary>
        public void UpdateData(SpotData data, bool isHistory)
        {
          // ===== 档位范围限制 + 75 档特殊处理（开始） =====
            if (data == null)
                return;

            // Null pushes are dropped. History pushes go straight to LevelOneTick with the history
            // flag set, skipping the depth checks and the Gear handling below.
            if (isHistory)
            {
                // 历史回放：可按需要保存档位信息
                LevelOneTick(data, true);
                return;
            }

            // 如果服务器只给 0 档或没有五档价格，则直接丢弃该行情
            if (data.BuyPrices == null || data.BuyPrices.Length == 0 ||
                data.SellPrices == null || data.SellPrices.Length == 0)
            {
                // A push lacking prices on either side is dropped here.
                return;
            }
            // 判断是否为 75 卖三档（sell_level=75 的特殊档位）
            bool is75LevelItem = false;
            // The is75LevelItem flag is set for a push with exactly one sell price below 1E-07,
            // zero included, and exactly one sell amount whose value divided by 10 is at most
            // 1000. Example: an amount of 8,000 gives 800 and sets the flag; 12,000 gives 1,200
            // and leaves it clear.
            if (data.SellPrices != null && data.SellPrices.Length == 1 && data.SellPrices[0].CompareTo(1E-07m) < 0)
            {
                if (data.SellAmounts != null && data.SellAmounts.Length == 1)
                {
                    decimal amtRaw = Convert.ToDecimal(data.SellAmounts[0]);
                    decimal amt10 = amtRaw / 10m;
                    if (amt10 <= 1000m)
                        is75LevelItem = true;
                }
            }
            // 如果不是 75 档，且当前档位已固定为 5 档，则直接使用原逻辑
            if (!is75LevelItem && this.Gear == 5)
            {
                // An unflagged push with Gear at 5 goes straight to LevelOneTick; every other case
                // needs a current stock.
                LevelOneTick(data, false);
                return;
            }

            var stock = this.CurStock;
            if (stock == null)
                return;

            // 如果是 75 卖三档：
            // 1. 将当前档位临时提升到 Protocols.COMM（例如 10 档），用于正常构建 BuyList / SellList
            // 2. 调用原有 LevelOneTick 逻辑完成后续处理
            // 3. 再恢复之前的档位设置 Gear（例如恢复为 5 档）
            int originalGear = this.Gear;
            // The gear is raised to Protocols.COMM only for the LevelOneTick call. The finally
            // block puts back the saved value even if that call throws, so the configured gear
            // survives the push.
            try
            {
                // 强制使用协议定义的最大档位进行处理（COMM）
                this.Gear = Protocols.COMM;

                // 调用已有的一档行情处理逻辑
                LevelOneTick(data, false);
            }
            finally
            {
                // 恢复用户原本的档位配置
                this.Gear = originalGear;
            }
        }

        /// <summary>
        /// 快照是否变化
        /// </summary>
        /// <param name="QuoteList"></param>
        /// <param name="LocalList"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        private bool IsFivePosistionChange(List<BidOfferInfo> QuoteList, ObservableCollection<EntrustInfo> LocalList, int flag)
        {
            // Compares at most Gear levels and no more than the local list holds; QuoteList must
            // hold that many entries. Buy levels match by index, while sell levels (flag 1) are
            // mirrored: with Gear 5, quote 0 meets local 4 and quote 4 meets local 0. The first
            // differing Id returns true; matching Ids throughout return false.
            int datacount = LocalList.Count < this.Gear ? LocalList.Count : this.Gear;

            for (int i = 0; i < datacount; i++)
            {
                var item = QuoteList[i];
                var tmpsourceitem = LocalList[flag == 1 ? this.Gear - 1 - i : i];

                if (item.Id != tmpsourceitem.Id) return true;
            }

            return false;        
        }


        /// <summary>
        /// Fills LongTransactions from AllTransactions only while it is empty: a count of 0, or one
        /// at least the list size, copies everything, otherwise the first count rows. The copies
        /// carry Time, Type, Price1 and Volume but not PreClosePrice or IsLine. A nonzero count
        /// smaller than the long list then trims both lists from the end by the same number of
        /// rows. Example: 30 trades, an empty long list and count 20 give 20 copies and no
        /// trimming.
        /// </summary>
        public void SetTransactionsByCount(int count)
        {
            #region 切换或自适应显示长tick
            List<TransactionInfo> LTlist = this.LongTransactions.ToList();
            List<TransactionInfo> ATlist = this.AllTransactions.ToList();

            int needcount = 0;
            if (LTlist.Count == 0)
            {
                if (ATlist.Count <= count || count == 0)
                {
                    needcount = ATlist.Count;
                }
                else
                {
                    needcount = count;
                }
            }
            for (int i = 0; i < needcount; i++)
            {
                TransactionInfo tinfo = new TransactionInfo();
                tinfo.Time = ATlist[i].Time;
                tinfo.Type = ATlist[i].Type;
                tinfo.Price1 = ATlist[i].Price1;
                tinfo.Volume = ATlist[i].Volume;
                LTlist.Add(tinfo);
            }
            // Example: a long list of 25 with count 20 runs the loop for i from 25 down to 21,
            // removing five rows from the end of each list.
            if (LTlist.Count > 0 && count != 0 && LTlist.Count > count)
            {
                for (int i = LTlist.Count; i > count; i--)
                {
                    LTlist.RemoveAt(LTlist.Count - 1);
                    ATlist.RemoveAt(ATlist.Count - 1);
                }
            }
            // Both properties get new collection instances, unlike InsertTransaction, which
            // refills its target in place.
            this.LongTransactions = new ObservableCollection<TransactionInfo>(LTlist);
            this.AllTransactions = new ObservableCollection<TransactionInfo>(ATlist);
            #endregion
        }

        /// <summary>
        /// 逐笔成交列表设置上涨、下跌等标记
        /// </summary>
        /// <param name="curr_px"></param>
        /// <param name="prev_bidpx"></param>
        /// <param name="prev_offerpx"></param>
        /// <param name="curr_bidpx"></param>
        /// <returns></returns>
        private int SetFlag(decimal curr_px, decimal prev_bidpx, decimal prev_offerpx, decimal curr_bidpx)
        {
            // Conditions are tested in order and the first match wins. 1 means the trade was at or
            // above the previous ask, 2 at or below the previous bid, 3 strictly inside the
            // previous spread, and 0 anything else; the first two also need nonzero prices.
            // Example with previous bid 9.98, previous ask 10.00 and a nonzero current bid: 10.00
            // gives 1, 9.98 gives 2 and 9.99 gives 3.
            int kind = 3;
            if ((prev_offerpx != 0) && (curr_px >= prev_offerpx) && (curr_bidpx != 0))
            {
                kind = 1;
            }
            else if ((prev_bidpx != 0) && (curr_px <= prev_bidpx) && (curr_px != 0) && (curr_bidpx != 0))
            {
                kind = 2;
            }
            else if ((prev_bidpx < prev_offerpx) && (curr_px > prev_bidpx) && (curr_px < prev_offerpx))
            {
                kind = 3;
            }
            else
            {
                kind = 0;
            }

            return kind;
        }

        /// <summary>
        /// 新增成交明细数据
        /// </summary>
        /// <param name="tran">成交明细</param>
        /// <param name="tarTransactions">实时成交列表</param>
        /// <param name="tickcount">长tick额定个数</param>
        public void InsertTransaction(TransactionInfo tran, ObservableCollection<TransactionInfo> tarTransactions, int tickcount)
        {
            // Works on a copy and writes the result back into tarTransactions at the end. An empty
            // target is left empty, because every branch needs a head row to compare with or copy
            // from.
            var temp = tarTransactions.ToList<TransactionInfo>();

            //补传到1分钟数据
            if (temp == null || temp.Count == 0)
            {
                return;
            }
            if (tran != null)
            {
                // The newest row sits at index 0. A trade whose time differs from it is inserted
                // above it, the list is capped, and IsLine is recomputed for every row.
                var tran_temp = temp[0];

                //时间不一样，
                if (tran.Time != tran_temp.Time)
                {
                    // This flag is overwritten by SetLineFlag below, which uses the longTickCount
                    // field rather than the tickcount argument.
                    bool isline = tran.Volume > tickcount;
                    tran.IsLine = isline;

                    temp.Insert(0, tran);
                    // Removing Count minus 1000 rows from index 999 leaves exactly 1000, so 1001
                    // rows lose one; the other branch leaves 20 in the same way.
                    if (IsCodeDicCut())
                    {
                        if (temp.Count > 1000)
                        {
                            temp.RemoveRange(999, temp.Count - 1000);

                        }
                    }
                    else
                    {
                        if (temp.Count > 20)
                        {
                            //20个是数值历史合约操作列表显示的数据量
                            temp.RemoveRange(19, temp.Count - 20);

                        }
                    }

                    var tlist = SetLineFlag(new ObservableCollection<TransactionInfo>(temp));

                    temp = tlist.ToList<TransactionInfo>();
                }
                else
                {
                    // A trade with the head's time updates the head's type, volume and flag in
                    // place; its price is not written back.
                    bool isline = tran.Volume > this.longTickCount;

                    temp[0].Type = tran.Type;
                    temp[0].Volume = tran.Volume;
                    temp[0].IsLine = isline;
                }
            }
            else
            {
                // 当前tick无数据或时间一样，volume =0，现价往后延伸

                TransactionInfo tran_temp = new TransactionInfo()
                {
                    Time = temp[0].Time,//使用上一次的时间
                    Type = 3,
                    Price1 = temp[0].Price1,
                    Volume = 0,
                    PreClosePrice = temp[0].PreClosePrice,
                };

                // A null trade adds a zero-volume type-3 row that repeats the head's time, price
                // and close, so the price carries forward; zero volume stays unflagged for any
                // non-negative threshold.
                bool isline = tran_temp.Volume > tickcount;
                tran_temp.IsLine = isline;

                temp.Insert(0, tran_temp);
                if (IsCodeDicCut())
                {
                    if (temp.Count > 1000)
                    {
                        temp.RemoveRange(999, temp.Count - 1000);

                    }
                }
                else
                {
                    if (temp.Count > 20)
                    {
                        //20个是数值历史合约操作列表显示的数据量
                        temp.RemoveRange(19, temp.Count - 20);

                    }
                }

                var tlist = SetLineFlag(new ObservableCollection<TransactionInfo>(temp));

                temp = tlist.ToList<TransactionInfo>();
            }

            var result = new ObservableCollection<TransactionInfo>(temp);

            // The target is cleared and refilled rather than replaced, so the caller's collection
            // instance stays the same.
            tarTransactions.Clear();

            foreach (var item in result)
            {
                tarTransactions.Add(item);
            }
        }

        /// <summary>
        /// Sorting goes by reflection on a property name checked against the first item's type; an
        /// unknown name or an empty list leaves the order unchanged. sortType 1 sorts ascending and
        /// any other value descending. Keys are boxed values compared by the default comparer, so
        /// the property's values must be comparable, and the result replaces SortStockList with a
        /// new collection.
        /// </summary>
        public void SetDataGridSort(string sortFieldName, int sortType)
        {
            if (this.SortStockList == null || this.SortStockList.Count == 0)
            {
                return;
            }

            if (this.SortStockList[0].GetType().GetProperty(sortFieldName) == null)
            {
                return;
            }

            List<Stock> sortStockList = null;

            if (sortType == 1)//升序
            {
                sortStockList = this.SortStockList.OrderBy(q => q.GetType().GetProperty(sortFieldName).GetValue(q, null)).ToList();
            }
            else//降序
            {
                sortStockList = this.SortStockList.OrderByDescending(q => q.GetType().GetProperty(sortFieldName).GetValue(q, null)).ToList();
            }

            this.SortStockList = new ObservableCollection<Stock>(sortStockList);
        }


        /// <summary>
        /// Only re-pulls the realtime snapshot through UpdateQuotepanel; no subscription is changed
        /// here.
        /// </summary>
        public void ResubscribeCurrentStock()
        {
            UpdateQuotepanel();
        }

        /// <summary>
        /// 订阅列表
        /// </summary>
        /// <param name="substocks"></param>
        public void SubScribeStockList(List<Stock> substocks)
        {
            try
            {
                // Registers SubScribeStockCallBack for the given stocks only when the list is
                // non-empty; failures are logged.
                if (substocks != null && substocks.Count > 0)
                {
                    UserQuoteSetting.GetInstance().SpotCallbackSub(SubScribeStockCallBack, substocks);
                }
            }
            catch (Exception ex)
            {
                TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "SubScribeStockList", ex.Message + ":" + ex.StackTrace.ToString());
            }
        }


        /// <summary>
        /// 订阅回调
        /// </summary>
        /// <param name="spotdata"></param>
        public void SubScribeStockCallBack(SpotData spotdata)
        {
        }

        /// <summary>
        /// 切换股票时，取消订阅上只股票
        /// </summary>
        public void UnSubScribeStockList()
        {
            //先取消订阅上一只股票
            UserQuoteSetting.GetInstance().SpotCallbackUnSub(SpotCallback, this.unSubScribeStock);

            // The unsubscribe above runs outside this try and receives whatever unSubScribeStock
            // holds, which is null before the first call that had a current stock and after a
            // failure.
            try
            {
                // Maps the stock's market for the subscription: SSE becomes SH and SZSE becomes
                // SZ, and other markets leave Serious unassigned on the new Stock. SpotCallback is
                // then subscribed, and the symbol and market are recorded for the next call's
                // unsubscribe.
                if (CurStock != null && !string.IsNullOrEmpty(CurStock.Symbol))
                {
                    Stock substock = new Stock();

                    substock.Symbol = CurStock.Symbol;

                    if (CurStock.Serious == "SSE")
                        substock.Serious = "SH";
                    else if (CurStock.Serious == "SZSE")
                        substock.Serious = "SZ";

                    UserQuoteSetting.GetInstance().SpotCallbackSub(SpotCallback, substock);

                    //更新取消订阅的股票
                    if (unSubScribeStock == null) unSubScribeStock = new Stock();
                    unSubScribeStock.Symbol = CurStock.Symbol;
                    if (CurStock.Serious == "SSE")
                        unSubScribeStock.Serious = "SH";
                    else if (CurStock.Serious == "SZSE")
                        unSubScribeStock.Serious = "SZ";
                }
                else
                {
                    // With no current symbol a default index is subscribed instead, chosen by
                    // whether GetCountry returns "EN" in any letter case.
                    Stock substock = new Stock();
                    if (string.Equals(ConfigManager.Instance.GetCountry(), "EN", StringComparison.OrdinalIgnoreCase))
                    {
                        substock.Symbol = QsConstants.FootSymbol_us;
                        substock.Serious = "SE";
                    }
                    else
                    {
                        substock.Symbol = QsConstants.FootSymbol_HK;//恒生指数
                        substock.Serious = "HKEX";
                    }

                    UserQuoteSetting.GetInstance().SpotCallbackSub(SpotCallback, substock);
                }
            }
            catch (Exception ex)
            {
                // Clearing the record means the next call's unsubscribe receives null.
                unSubScribeStock = null;
                TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "UnSubScribeStockList", ex.Message + ":" + ex.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Each of the three gear events only re-reads the configured gear through
        /// ApplyDisplayGear, the last one handling both sides; login success triggers
        /// RefrshLoginInfo.
        /// </summary>
        public void RegistEvent()
        {
            EventMediator.RegistEvent(SetGearChange.CHANGE_SELLGEAR, (arg)=>this.ApplyDisplayGear(this.SellList, this.SellSourceList));

            EventMediator.RegistEvent(SetGearChange.CHANGE_BUYGEAR, (arg) => this.ApplyDisplayGear(this.BuyList, this.BuySourceList));

            EventMediator.RegistEvent(SetGearChange.CHANGE_BUYANDSELLGEAR, (arg) => { this.ApplyDisplayGear(this.SellList, this.SellSourceList); this.ApplyDisplayGear(this.BuyList, this.BuySourceList); });

            #region 监听登录成功
            EventMediator.RegistEvent(LoginEvent.LOGIN_SUCCESS, RefrshLoginInfo);
            #endregion

        }

        /// <summary>
        /// Unregisters by event name with a null handler; exceptions are logged and swallowed.
        /// </summary>
        public void CancelEvent()
        {
            try
            {
                EventMediator.UnRegistEvent(QuoteSetUpdateEvent.SET_UPDATE_STOCKS, null);//档位设置


                EventMediator.UnRegistEvent(LoginEvent.LOGIN_SUCCESS, null);//监听登录成功
            }
            catch (Exception ex)
            {
                TORREBEX.Tools.ToolHelper.Log("QuotePanelViewModel.cs", "CancelEvent", ex.Message + ":" + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// 菜单切换档位的事件
        /// </summary>
        private void SetGearByMenu()
        {
        }

        /// <summary>
        /// The lists are only checked for null; the call changes Gear and leaves both lists as they
        /// are.
        /// </summary>
        private void ApplyDisplayGear(ObservableCollection<EntrustInfo> targetList, ObservableCollection<EntrustInfo> sourceList)
        {
            if (targetList == null || sourceList == null)
                return;

            // 把 UI 层的 gear 与配置同步为用户期望的值（支持 1/5/10）
            this.Gear = GetDisplayGear();
        }

        /// <summary>
        /// 设置卖委托档位
        /// </summary>
        private void SetSellGearByMenu()
        {
            // A fresh blank item is made for each index. With Gear above 5, indexes below Gear
            // minus 5 are blanked, which for Gear 10 is all five; with Gear 5 or less, indexes
            // from Gear upward are blanked, so Gear 1 blanks 1 to 4. A blanked index holds the
            // same object in both lists, so later edits to one show in the other. Other indexes
            // take a name from a mirrored index and copy their values from SellList into
            // SellSourceList.
            for (int i = 0; i < this.SellList.Count; i++)
            {
                EntrustInfo tmp = new EntrustInfo();

                tmp.Num = 0;

                tmp.NewPrice = 0;

                tmp.Amount = 0;

                tmp.AmountStr = "";

                tmp.AmountDiff = 0;

                tmp.AmountDiffStr = "";

                if (Gear > 5)
                {

                    if (Gear - 5 - i > 0)
                    {
                        this.SellSourceList[i] = tmp;

                        this.SellList[i] = tmp;

                        continue;
                    }
                    else
                    {
                        this.SellSourceList[i].Name = this.SellList[Gear - 5 - 1 - i].Name;

                        this.SellList[i].Name = this.SellList[Gear - 5 - 1 - i].Name;
                    }
                }
                else
                {

                    if (Gear - 1 - i < 0)
                    {
                        this.SellSourceList[i] = tmp;

                        this.SellList[i] = tmp;

                        continue;
                    }
                    else
                    {
                        this.SellSourceList[i].Name = this.SellList[Gear - 1 - i].Name;

                        this.SellList[i].Name = this.SellList[Gear - 1 - i].Name;
                    }
                }

                this.copyEntrustInfo(this.SellSourceList[i], this.SellList[i]);
            }
        }


        #region 设置界面专用

        /// <summary>
        /// 设置买委托档位
        /// </summary>
        private void SetBuyGearByMenu()
        {
            // Applies the rules of SetSellGearByMenu to the buy lists; OnGearConfigChanged calls
            // it for a non-null event argument.
            for (int i = 0; i < this.BuyList.Count; i++)
            {
                EntrustInfo tmp = new EntrustInfo();

                tmp.Num = 0;

                tmp.NewPrice = 0;

                tmp.Amount = 0;

                tmp.AmountStr = "";

                tmp.AmountDiff = 0;

                tmp.AmountDiffStr = "";

                if (Gear > 5)
                {

                    if (Gear - 5 - i > 0)
                    {
                        this.BuySourceList[i] = tmp;

                        this.BuyList[i] = tmp;

                        continue;
                    }
                    else
                    {
                        this.BuySourceList[i].Name = this.BuyList[Gear - 5 - 1 - i].Name;

                        this.BuyList[i].Name = this.BuyList[Gear - 5 - 1 - i].Name;
                    }
                }
                else
                {

                    if (Gear - 1 - i < 0)
                    {
                        this.BuySourceList[i] = tmp;

                        this.BuyList[i] = tmp;

                        continue;
                    }
                    else
                    {
                        this.BuySourceList[i].Name = this.BuyList[Gear - 1 - i].Name;

                        this.BuyList[i].Name = this.BuyList[Gear - 1 - i].Name;
                    }
                }

                this.copyEntrustInfo(this.BuySourceList[i], this.BuyList[i]);
            }
        }

        /// <summary>
        /// 拷贝委托档位
        /// 1级行情通知修改五档数据
        /// </summary>
        private void copyEntrustInfo(EntrustInfo tarEntrustInfo, EntrustInfo sourceEntrustInfo)
        {
            // Copies count, price, amount, difference and both strings from the second argument
            // into the first; Name and Id stay as they were.
            tarEntrustInfo.Num = sourceEntrustInfo.Num;
            tarEntrustInfo.NewPrice = sourceEntrustInfo.NewPrice;
            tarEntrustInfo.Amount = sourceEntrustInfo.Amount;
            tarEntrustInfo.AmountStr = sourceEntrustInfo.AmountStr;
            tarEntrustInfo.AmountDiff = sourceEntrustInfo.AmountDiff;
            tarEntrustInfo.AmountDiffStr = sourceEntrustInfo.AmountDiffStr;
        }

        /// <summary>
        /// 刷新五档委托
        /// 切换五档设置时，修改档位名称
        /// </summary>
        public void RefreshFiveEntrustStr()
        {
            // Gear 1 labels only the first sell and buy item, and Gear 5 labels SellList and
            // BuySourceList while leaving BuyList and SellSourceList as they are. Any other value
            // writes indexes 0 to 9 of SellList and BuyList, so those lists must then hold ten
            // items.
            if (this.Gear == 1)
            {
                this.SellList[0].Name = "卖一";
                this.BuyList[0].Name = "买一";
            }
            else if (this.Gear == 5)
            {
                // The depth push puts the best ask at index 0, as InitSellBuyList names it.
                this.SellList[0].Name = "卖一";
                this.SellList[1].Name = "卖二";
                this.SellList[2].Name = "卖三";
                this.SellList[3].Name = "卖四";
                this.SellList[4].Name = "卖五";

                this.BuySourceList[0].Name = "买一";
                this.BuySourceList[1].Name = "买二";
                this.BuySourceList[2].Name = "买三";
                this.BuySourceList[3].Name = "买四";
                this.BuySourceList[4].Name = "买五";
            }
            else
            {
                this.SellList[9].Name = "卖一0";
                this.SellList[8].Name = "卖一一";
                this.SellList[7].Name = "卖一二";
                this.SellList[6].Name = "卖一三";
                this.SellList[5].Name = "卖一四";
                this.SellList[4].Name = "卖一五";
                this.SellList[3].Name = "卖一六";
                this.SellList[2].Name = "卖一七";
                this.SellList[1].Name = "卖一八";
                this.SellList[0].Name = "卖一九";

                this.BuyList[9].Name = "买二0";
                this.BuyList[8].Name = "买二一";
                this.BuyList[7].Name = "买二二";
                this.BuyList[6].Name = "买二三";
                this.BuyList[5].Name = "买二四";
                this.BuyList[4].Name = "买二五";
                this.BuyList[3].Name = "买二六";
                this.BuyList[2].Name = "买二七";
                this.BuyList[1].Name = "买二八";
                this.BuyList[0].Name = "买二九";
            }
        }

        #endregion

        #endregion


    }
}
