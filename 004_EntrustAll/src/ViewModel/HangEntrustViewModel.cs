/*
 * A quick-order screen's view model for hang orders, pairing an order-entry form with live quotes
 * and a tabbed set of query grids. Quote snapshots come in through UpdatePirce, which refreshes
 * the five-level depth panel, adds synthetic ticks to LstTime and, while IsFollow is on, copies
 * the latest price into Price. DgIndex chooses which grid is visible, and the seller role adds a
 * seller-hold tab that shifts the other indexes. Export, use-for text and paging calls are all
 * routed through that same index mapping. Account, market and product settings come from
 * GlobalData caches and the GetGoodInfo lookup.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.TradeCore;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ViewModel;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.View;
using Privirio.SpotSale.Pickup.ViewModel;
using Privirio.Trade.Query.Model;
using Privirio.Trade.Query.ViewModel;
using TodayOrderViewModel = Privirio.Trade.Query.ViewModel.TodayOrderViewModel;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using H5SDK.Connection;
using Alnonex.Service.H5Sdk;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Data;
using Privirio.Trade.HangCtrl;



namespace EntrustAll.ViewModel
{
    /// <summary>
    /// 快速委托界面
    /// </summary>
    public class HangEntrustViewModel : AsyncXHTYEntrustViewModel, ITradeFunc, IExport2FileWithName, IExport2File, ITradeViewModelSet, IUpdataUC, IExTradeFunc, IHandle<TransactionInfo>
    {
        #region 构造函数

        /// <summary>
        /// Hooks this instance to the login and advance-notice broadcasts from Database, so the
        /// screen can react to events raised elsewhere in the application.
        /// </summary>
        public HangEntrustViewModel()
        {
            // Removing the handler before adding it means this instance holds at most one
            // subscription to each event.
            Database.LoginDelegate -= RefrshLoginInfo;
            Database.LoginDelegate += RefrshLoginInfo;

            Database.YSAdvanceDelegate -= RefrshYSAdvance;
            Database.YSAdvanceDelegate += RefrshYSAdvance;
        }
        #endregion
        /// <summary>
        /// Handles an advance-notice event and reloads the current data only when this screen's
        /// account is either party to the deal. A null model is ignored.
        /// </summary>
        private void RefrshYSAdvance(YSAdvanceModel model, EventArgs arg)
        {
            if (model == null)
            {
                return;
            }
            string buyeraccount = model.BuyerAccountNo;
            string selelraccount = model.SellerAccountNo;
            // For example, with TradeAccount "A1", a model with buyer "A1" and seller "B2"
            // triggers a refresh, and one with buyer "C3" and seller "B2" does not.
            if (this.TradeAccount == buyeraccount|| this.TradeAccount == selelraccount)
            {
                this.RefreshCurrent();
            }
        }

        /// <summary>
        /// Runs after a login. It resets the shared product-info cache so the next lookup in
        /// GetGoodInfo works against data for the new session. Exceptions are logged rather than
        /// rethrown, so a failing refresh does not break the login event chain.
        /// </summary>
        private void RefrshLoginInfo(EventArgs arg)
        {
            try
            {
                GlobalData.GoodInfoFind_ys = false;
                // The goods view model is only asked to reload when there was cached data to
                // discard. An already empty cache is left for GetGoodInfo to fill on demand.
                if (GlobalData.goodInfoList_ys.Count > 0)
                {
                    GlobalData.goodInfoList_ys.Clear();
                    GoodsInfoViewModel_YS.GetGoodsInfoVm().RefreshCurrent();
                }
            }
            catch (System.Exception ex)
            {
                UcfContext.LogInfo(ex.Message);
            }
        }
        #region 实体

        /// <summary>
        /// Backing list for the tick grid. It is replaced whole on a first load and appended to by
        /// HQForTradeHelper.InsertTransaction on later updates. Null means no ticks are shown.
        /// </summary>
        private ObservableCollection<TransactionInfo> lstTime;

        /// <summary>
        /// 买卖盘数据
        /// </summary>
        public ObservableCollection<TransactionInfo> LstTime
        {
            get
            {
                return lstTime;
            }

            set
            {
                lstTime = value;
                OnPropertyChanged("LstTime");
            }
        }


        /// <summary>
        /// When true, every quote update overwrites Price with latestPrice, and ClearData leaves
        /// the price alone.
        /// </summary>
        bool isFollow;

        public bool IsFollow
        {
            get { return isFollow; }
            set
            {
                if (isFollow != value)
                {
                    isFollow = value;
                    // The follow logic runs before the change notification, so bindings that see
                    // IsFollow flip to true already see the refreshed Price.
                    OnFollowChange(value);
                    OnPropertyChanged("IsFollow");
                }
            }
        }

        /// <summary>
        /// Backing flag for LockCode. Its setter only stores the value and raises the change
        /// notification.
        /// </summary>
        bool codeLock;

        public bool LockCode
        {
            get { return codeLock; }
            set
            {
                if (codeLock == value)
                {
                    return;
                }
                else
                {
                    codeLock = value;
                    OnPropertyChanged("LockCode");
                }
            }
        }

        bool isNoName;

        public bool IsNoName
        {
            get
            {
                return isNoName;
            }
            set
            {
                if (isNoName != value)
                {
                    isNoName = value;
                    OnPropertyChanged("IsNoName");
                }
            }
        }

        /// <summary>
        /// Index of the selected query tab. Its meaning depends on GlobalData.IsSeller (see
        /// OnDgIndexChange), and the export and paging methods read this field directly.
        /// </summary>
        int dgIndex;

        public int DgIndex
        {
            get { return dgIndex; }
            set
            {
                if (dgIndex != value)
                {
                    dgIndex = value;
                    OnDgIndexChange(value);
                    OnPropertyChanged("DgIndex");
                }
            }
        }

        /// <summary>
        /// Turning follow on copies the last known quote price at once. Turning it off keeps
        /// whatever price is currently entered.
        /// </summary>
        private void OnFollowChange(bool value)
        {
            if (value)
            {
                Price = latestPrice;
            }
        }

        /// <summary>
        /// Shows exactly one query grid for the chosen tab and triggers that grid's query.
        /// </summary>
        protected void OnDgIndexChange(int value)
        {
            // This tests the field, not the lazy EntrustDg property, so nothing changes until
            // something has read EntrustDg at least once.
            if (this.entrustDg == null)
            {
                return;
            }
            // Every grid is hidden first, so the switch below only has to make one of them visible
            // again.
            EntrustDg.VisAsset =
                EntrustDg.VisHold =
                this.vmSellerHold.VisSellerHold =
                this.vmDeal.VisDeal =
                this.vmOrder.VisOrder = Visibility.Collapsed;

            // Non-seller mapping: 0 holdings, 1 today's orders, 2 assets, 3 today's deals.
            if (!GlobalData.IsSeller)
            {
                switch (value)
                {
                    case 0:

                        EntrustDg.VisHold = Visibility.Visible;
                        EntrustDg.QueryHold();
                        break;
                    case 1:

                        this.vmOrder.VisOrder = Visibility.Visible;
                        this.vmOrder.Refresh();
                        break;
                    case 2:
                        EntrustDg.VisAsset = Visibility.Visible;
                        EntrustDg.RefreshAsset();
                        break;
                    case 3:
                        this.vmDeal.VisDeal = Visibility.Visible;
                        this.vmDeal.Refresh();
                        break;
                    // An out-of-range index shows the holdings grid but does not run a holdings
                    // query.
                    default:
                        EntrustDg.VisHold = Visibility.Visible;
                        break;
                }
            }
            else
            {
                // Seller mapping adds the seller-hold tab at 1, so orders move to 2, assets to 3
                // and deals to 4. The export and paging methods repeat this same mapping.
                switch (value)
                {
                    case 0:

                        EntrustDg.VisHold = Visibility.Visible;
                        EntrustDg.QueryHold();
                        break;
                    case 1:
                        this.vmSellerHold.VisSellerHold = Visibility.Visible;
                        vmSellerHold.QueryHold();
                        break;
                    case 2:

                        this.vmOrder.VisOrder = Visibility.Visible;
                        this.vmOrder.Refresh();
                        break;
                    case 3:
                        EntrustDg.VisAsset = Visibility.Visible;
                        EntrustDg.RefreshAsset();
                        break;
                    case 4:
                        this.vmDeal.VisDeal = Visibility.Visible;
                        this.vmDeal.Refresh();
                        break;
                    default:
                        EntrustDg.VisHold = Visibility.Visible;
                        break;
                }
            }

        }
        /// <summary>
        /// Outcome flags read by GetResultStr to pick the success, partial-failure or failure
        /// message after a submission.
        /// </summary>
        protected bool isOK = false;

        /// <summary>
        /// isAllSuccess and isAllFail start true, so a result with no recorded failures or
        /// successes reads as complete.
        /// </summary>
        protected bool isAllSuccess = true;
        protected bool isAllFail = true;
        #endregion

        #region 方法组

        public delegate void TradeAcconutChanged(string strTradeAccount);

        #region 查询

        /// <summary>
        /// Cumulative traded volume seen in the last snapshot, despite the name. UpdataTimeAndFive
        /// compares each new snapshot's vol against it to size a synthetic tick.
        /// </summary>
        decimal totalBalance = 0;
        /// <summary>
        /// 订阅信息
        /// </summary>
        protected void SubHQ(bool refresh = false)
        {
            // The work is queued to the thread pool and then marshalled back onto the UI
            // dispatcher. The current stock is pushed to the quote helper when none is set, when a
            // refresh is forced, or when the helper holds a different product code than StockCode.
            ThreadPool.QueueUserWorkItem(state =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (HQForTradeHelper.Instance.CurStock == null)
                    {
                        HQForTradeHelper.Instance.SetCurrentStock(this.curStock, true);
                    }
                    else if (refresh || HQForTradeHelper.Instance.CurStock.ProdCode != this.StockCode)
                    {
                        HQForTradeHelper.Instance.SetCurrentStock(this.curStock, true);
                    }
                }));
            });
        }

        /// <summary>
        /// Static lock, so tick and depth updates are serialised across every instance of this view
        /// model, not only per instance.
        /// </summary>
        static object o = new object();
        /// <summary>
        /// 更新价格Label
        /// </summary>
        protected void UpdatePirce(SpotData stock) { UpdatePirce(stock, false); }

        /// <summary>
        /// Entry point for each quote snapshot. With isFirst true the tick list is rebuilt from the
        /// snapshot's cached transactions; otherwise a tick is appended when volume has grown.
        /// </summary>
        protected void UpdatePirce(SpotData stock, bool isFirst)
        {
            UcfContext.LogInfo("五档分笔排查：UpdatePirce:time="
                +stock?.dataTimeStamp+",last="+stock?.last);

            if (stock != null)
            {
                #region 五档分笔数据更新

                // Depth and tick data are updated before latestPrice, so the five-level panel
                // reflects the snapshot even when following is off.
                UpdataTimeAndFive(stock, isFirst);

                #endregion
                //更新价格
                latestPrice = (stock.last == 0) ? stock.preClose : stock.last;
                
                #region 端价动作
                // latestPrice has just been set from last, or from preClose when last is 0 (last 0
                // and preClose 12.5 give 12.5). With follow on it also becomes the order price on
                // every update.
                if (isFollow == true)
                {
                    Price = latestPrice;
                }
                #endregion
            }
            else
            {
                // A null snapshot clears the tick list and the reference price, so a later follow
                // would set Price to 0.
                LstTime = null;
                latestPrice = 0;
            }
        }

        /// <summary>
        /// 测试写日志
        /// </summary>
        /// <param name="content"></param>
        public static void WriteLogs(string content)
        {
            // Appends a timestamped line to a per-user, per-day text file under the application
            // base directory. Nothing is written when the base directory is empty.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            if (!string.IsNullOrEmpty(path))
            {
                // The user id is appended straight onto BaseDirectory, so the layout is
                // BaseDirectory + UserId\yyyyMMdd\yyyyMMdd.txt, with one folder and one file per
                // calendar day.
                path = AppDomain.CurrentDomain.BaseDirectory + GlobalData.UserId;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                path = path + "\\" + DateTime.Now.ToString("yyyyMMdd");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                path = path + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                // The file is created and closed at once, so the append writer below always opens
                // an existing file.
                if (!File.Exists(path))
                {
                    File.Create(path).Close();
                }
                if (File.Exists(path))
                {
                    // Opens in append mode with the system default encoding. Each line reads as
                    // "yyyy-MM-dd HH:mm:ss.fff-->" followed by the content.
                    StreamWriter sw = new StreamWriter(path, true, Encoding.Default);
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "-->" + content);
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Merges one snapshot into the tick list and the depth panel. Snapshots for any code other
        /// than StockCode are dropped, so late quotes for a previously selected product are not
        /// shown.
        /// </summary>
        public void UpdataTimeAndFive(SpotData stock, bool isFirst)
        {
            if (stock == null)
            {
                return;
            }
            if (stock.ProdCode == this.StockCode)
            {
                // Lot-size factor for the current code. It is passed to the tick copy and to the
                // depth panel so amounts are shown in the same unit.
                decimal perShare = GlobalData.GetPerShare(this.StockCode);
                // The clone is made and the shared totalBalance is read and written under the
                // static lock, so concurrent quote callbacks cannot both use the same baseline.
                lock (o)
                {
                    SpotData newStock = stock.DeepClone();//不要操作原始数据
                    // A first load replaces LstTime from the snapshot's transactions and sets the
                    // volume baseline to the snapshot's vol without adding a tick.
                    if (isFirst) //首次查询,查询最近的，如果需要更多历史数据，需要逐笔增加自动查询中断成交等待续查
                    {
                        LstTime = SnapShotCaches.Instance.copy(newStock.Transactions, perShare);
                        totalBalance = stock.vol;
                    }
                    else
                    {

                        UcfContext.LogInfo("五档分笔排查：UpdataTimeAndFive.UpdataTime:time="
                            + stock.dataTimeStamp + ",last=" + stock.last);

                        decimal tempBalance = newStock.vol;
                        // A tick is synthesised from the volume difference. For example, a
                        // baseline of 1000 and a new vol of 1250 give a tick of 250 at the
                        // snapshot's last price and timestamp. An equal or smaller vol adds
                        // nothing and keeps the baseline.
                        if (newStock.vol > totalBalance)//不管时间是否相同，盘口有变化就插入
                        {
                            TransactionInfo tran = new TransactionInfo();
                            tran.BusinessAmount = newStock.vol - totalBalance;
                            tran.BusinessTime = newStock.dataTimeStamp;
                            tran.HqPrice = newStock.last;
                            // The buy/sell side is decided by HQForTradeHelper.SetFlag from the
                            // last price, the panel's current best bid and best ask, and the
                            // snapshot's own best bid. The panel is read before UpdataUI below
                            // refreshes it with this snapshot.
                            tran.BusinessDirection = HQForTradeHelper.Instance.SetFlag(newStock.last, PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().GetBuyOnePrice(), PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().SellPostion[0].EntrustPx, newStock.bidInfos[0].Price);
                            // Only directions 0 and 1 get label text from SdkConnection.BS_Dic.
                            // Any other direction leaves BusinessDictStr unset.
                            if (tran.BusinessDirection == 0)
                            {
                                tran.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                            }
                            else if (tran.BusinessDirection == 1)
                            {
                                tran.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                            }
                            tran.PriceChgFlag = 0;
                            // Marks the tick +1, -1 or 0 by comparing its price with the newest
                            // entry in LstTime, for example 10.2 after 10.1 gives +1. An empty or
                            // null list keeps 0.
                            if (LstTime != null && LstTime.Count > 0)
                            {
                                if (tran.HqPrice > LstTime.Last().HqPrice)
                                {
                                    tran.PriceChgFlag = 1;
                                }
                                else if (tran.HqPrice < LstTime.Last().HqPrice)
                                {
                                    tran.PriceChgFlag = -1;
                                }
                                else
                                {
                                    tran.PriceChgFlag = 0;
                                }
                            }
                            // The insert is dispatched asynchronously to the UI thread because
                            // LstTime is bound to the view. The flag comparison above may
                            // therefore read an entry that a pending insert has not yet replaced.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                HQForTradeHelper.Instance.InsertTransaction(tran, LstTime, 10);
                            }), null);

                            // The baseline moves up only after a tick has been queued, so the next
                            // snapshot is measured from this one's volume.
                            totalBalance = tempBalance;
                        }
                    }
                    // The depth panel is refreshed for every snapshot of the current code, first
                    // or not, and uses the configured number of price levels.
                    PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().UpdataUI(newStock, perShare, PrivirioConfig.FivePostionCount);//五档普通显示
                }
                UcfContext.LogInfo("五档分笔排查：FivePostionViewModel.UpdataUI");
            }
        }

        /// <summary>
        /// 刷新资金余额
        /// </summary>
        public void RefreshBalance()
        {
            // Only an empty string skips the query; a null account still passes through to
            // GetBalance.
            if (TradeAccount != "")
            {
                GetBalance(this.StockCode, TradeAccount);
            }
        }
        protected void GetBalance(string code, string account)
        {
            // The query result arrives asynchronously in CallbackBalance. When the request cannot
            // be issued, the cached table is cleared and the displayed fund is set to 0 straight
            // away.
            if (T2Func.QueryInfo(account, code, CallbackBalance, "26") == false)
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryInfo, null);
                Fund = decimal.Zero;
            }
        }

        /// <summary>
        /// Stores the returned table under the QueryInfo command and sets Fund from the
        /// enable_balance_t column of the first row. A null or empty table, or one without that
        /// column, sets Fund to 0.
        /// </summary>
        private void CallbackBalance(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryInfo, dataTable);
            decimal enableDeposit;
            enableDeposit = decimal.Zero;
            if (dataTable != null && dataTable.Rows.Count > 0 && dataTable.Columns.Contains("enable_balance_t"))
            {
                enableDeposit = Convert.ToDecimal(dataTable.Rows[0]["enable_balance_t"]);
            }
            Fund = enableDeposit;
        }

        #endregion

        #region 查询相关
        /// <summary>
        /// 市场发生更改，2路类型和账户更改
        /// </summary>
        /// <param name="value"></param>
        protected void OnMarketIdChange(string value)
        {
            // An empty market id leaves the account list and the selected account unchanged.
            if (value == string.Empty)
            {
                return;
            }
            // Reloads the accounts allowed for this market. The selected account is kept if it is
            // in the new list; otherwise the first account in the list is chosen.
            LstAccount = GlobalData.GetMarketTradeAccount(value);
            TradeAccountModel model = null;
            if (LstAccount == null || LstAccount.Count < 1)
                model = null;
            else
                model = LstAccount[0];

            // With no accounts for the market, the current TradeAccount is kept even though it is
            // not in LstAccount.
            if (model != null)
            {
                if (TradeAccount == null || TradeAccount == "")
                {
                    TradeAccount = model.TradeAccount;
                }
                else
                {
                    bool isContain = false;
                    foreach (var item in LstAccount)
                    {
                        if (item != null && item.TradeAccount == TradeAccount)
                        {
                            isContain = true;
                            break;
                        }
                    }
                    // The membership check compares account strings, skipping null entries in the
                    // list.
                    if (!isContain)
                    {
                        TradeAccount = model.TradeAccount;
                    }
                }
            }
        }

        #endregion

        #region IT hook
        /// <summary>
        /// Page-load hook with no action here. Subclasses can override it.
        /// </summary>
        public virtual void LoadPage()
        {

        }

        /// <summary>
        /// Reloads through the base class's RefreshCurrent.
        /// </summary>
        public virtual void Refresh()
        {
            base.RefreshCurrent();
        }
        /// <summary>
        /// 单实列关掉问题
        /// </summary>
        public virtual void UnLoadPage()
        {
            // Clears the account when the page unloads, so a reused instance does not keep the
            // previous selection.
            TradeAccount = "";
        }


        /// <summary>
        /// Exports the grid of the current tab, using the same role-dependent index mapping as
        /// OnDgIndexChange. Asset tabs call ExportAsset2Excel rather than Export2Excel.
        /// </summary>
        public virtual bool Export2Excel(string file, out string result)
        {
            if (!GlobalData.IsSeller)
            {
                switch (dgIndex)
                {
                    case 0:
                        return entrustDg.Export2Excel(file, out result);
                    case 1:
                        return this.vmOrder.Export2Excel(file, out result);
                    case 2:
                        return entrustDg.ExportAsset2Excel(file, out result);
                    case 3:
                        return this.vmDeal.Export2Excel(file, out result);
                    // Indexes outside the mapping fail, with an error text placed in result.
                    default:
                        result = "未知错误";
                        return false;
                }
            }
            else
            {
                switch (dgIndex)
                {
                    case 0:
                        return entrustDg.Export2Excel(file, out result);
                    case 1:
                        return this.vmSellerHold.Export2Excel(file, out result);
                    case 2:
                        return this.vmOrder.Export2Excel(file, out result);
                    case 3:
                        return entrustDg.ExportAsset2Excel(file, out result);
                    case 4:
                        return this.vmDeal.Export2Excel(file, out result);
                    default:
                        result = "未知错误";
                        return false;
                }
            }
        }



        /// <summary>
        /// Returns the use-for text of the grid behind the current tab, with the asset tab routed
        /// to GetUseAssetFor. Unknown indexes return the same error text that Export2Excel uses.
        /// </summary>
        public virtual string GetUseFor()
        {
            if (!GlobalData.IsSeller)
            {
                switch (dgIndex)
                {
                    case 0:
                        return entrustDg.GetUseFor();
                    case 1:
                        return this.vmOrder.GetUseFor();
                    case 2:
                        return entrustDg.GetUseAssetFor();
                    case 3:
                        return vmDeal.GetUseFor();
                    default:
                        return "未知错误";
                }
            }
            else
            {
                switch (dgIndex)
                {
                    case 0:
                        return entrustDg.GetUseFor();
                    case 1:
                        return this.vmSellerHold.GetUseFor();
                    case 2:
                        return this.vmOrder.GetUseFor();
                    case 3:
                        return entrustDg.GetUseAssetFor();
                    case 4:
                        return vmDeal.GetUseFor();
                    default:
                        return "未知错误";
                }
            }
           
        }

        /// <summary>
        /// Reports whether the current tab's grid can export. A grid that has not been created yet,
        /// or an unmapped index, gives false, so a missing view model never reaches Export2Excel
        /// through this check.
        /// </summary>
        public virtual bool CanExport()
        {
            if (!GlobalData.IsSeller)
            {
                switch (this.dgIndex)
                {
                    case 0:
                        if (this.entrustDg == null)
                        {
                            return false;
                        }
                        return this.entrustDg.CanExport();
                    case 1:
                        if (this.vmOrder == null)
                        {
                            return false;
                        }
                        return this.vmOrder.CanExport();
                    case 2:
                        if (entrustDg == null)
                        {
                            return false;
                        }
                        return entrustDg.CanExprotAsset();
                    case 3:
                        if (this.vmDeal == null)
                        {
                            return false;
                        }
                        return this.vmDeal.CanExport();
                    default:
                        return false;
                }
            }
            else
            {
                switch (this.dgIndex)
                {
                    case 0:
                        if (this.entrustDg == null)
                        {
                            return false;
                        }
                        return this.entrustDg.CanExport();
                    case 1:
                        if (this.vmSellerHold == null)
                        {
                            return false;
                        }
                        return this.vmSellerHold.CanExport();
                    case 2:
                        if (this.vmOrder == null)
                        {
                            return false;
                        }
                        return this.vmOrder.CanExport();
                    case 3:
                        if (this.entrustDg == null)
                        {
                            return false;
                        }
                        return entrustDg.CanExprotAsset();
                    case 4:
                        if (this.vmDeal == null)
                        {
                            return false;
                        }
                        return this.vmDeal.CanExport();
                    default:
                        return false;
                }
            }
        }


        #endregion
        #region Update
        /// <summary>
        /// Pulls the code from GetStockCode into StockCode, so any change handling attached to
        /// StockCode runs.
        /// </summary>
        public void Update()
        {
            StockCode = GetStockCode();
        }
        #endregion
        #region 分页获取
        /// <summary>
        /// The asset table is refused: index 2 for non-sellers, index 3 for sellers, following the
        /// role mapping of OnDgIndexChange.
        /// </summary>
        public virtual bool CanGetMore()
        {
            if (dgIndex == (GlobalData.IsSeller ? 3 : 2))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Loads the next page for the current tab's grid. The asset tab (2 for non-sellers, 3 for
        /// sellers) and unmapped indexes do nothing, in line with CanGetMore.
        /// </summary>
        public void GetMore()
        {
            if (!GlobalData.IsSeller)
            {
                switch (dgIndex)
                {
                    case 0:
                        if (entrustDg != null)
                        {
                            entrustDg.GetMore();
                        }
                        break;
                    case 1:
                        if (this.vmOrder != null)
                        {
                            this.vmOrder.GetMore();
                        }
                        break;
                    case 2:

                        break;
                    case 3:
                        if (vmDeal != null)
                        {
                            vmDeal.GetMore();
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (dgIndex)
                {
                    case 0:
                        if (entrustDg != null)
                        {
                            entrustDg.GetMore();
                        }
                        break;
                    case 1:
                        if (this.vmSellerHold != null)
                        {
                            this.vmSellerHold.GetMore();
                        }
                        break;
                    case 2:
                        if (this.vmOrder != null)
                        {
                            this.vmOrder.GetMore();
                        }
                        break;
                    case 3:

                        break;
                    case 4:
                        if (vmDeal != null)
                        {
                            vmDeal.GetMore();
                        }
                        break;
                    default:
                        break;
                }
            }

        }
        /// <summary>
        /// Whether the current tab's grid has further pages. The asset tab, an uncreated grid or an
        /// unmapped index all give false.
        /// </summary>
        public bool HasMore()
        {
            bool hasMore = false;
            if (!GlobalData.IsSeller)
            {
                switch (dgIndex)
                {
                    case 0:
                        if (entrustDg != null)
                        {
                            hasMore = entrustDg.HasMore();
                        }
                        break;
                    case 1:
                        if (this.vmOrder != null)
                        {
                            hasMore = this.vmOrder.HasMore();
                        }
                        break;
                    case 2:

                        break;
                    case 3:
                        if (vmDeal != null)
                        {
                            hasMore = vmDeal.HasMore();
                        }
                        break;
                    default:
                        hasMore = false;
                        break;
                }
            }
            else
            {
                switch (dgIndex)
                {
                    case 0:
                        if (entrustDg != null)
                        {
                            hasMore = entrustDg.HasMore();
                        }
                        break;
                    case 1:
                        if (this.vmSellerHold != null)
                        {
                            hasMore = this.vmSellerHold.HasMore();
                        }
                        break;
                    case 2:
                        if (this.vmOrder != null)
                        {
                            hasMore = this.vmOrder.HasMore();
                        }
                        break;
                    case 3:

                        break;
                    case 4:
                        if (vmDeal != null)
                        {
                            hasMore = vmDeal.HasMore();
                        }
                        break;
                    default:
                        hasMore = false;
                        break;
                }
            }
          

            
            return hasMore;
        }

        /// <summary>
        /// Whether a page load is running for the current tab's grid. It follows the same mapping
        /// and false fallbacks as HasMore.
        /// </summary>
        public bool IsMoreGetting()
        {
            bool isMoreGetting = false;
            if (!GlobalData.IsSeller)
            {
                switch (dgIndex)
                {
                    case 0:
                        if (entrustDg != null)
                        {
                            isMoreGetting = entrustDg.IsMoreGetting();
                        }
                        break;
                    case 1:
                        if (this.vmOrder != null)
                        {
                            isMoreGetting = this.vmOrder.IsMoreGetting();
                        }
                        break;
                    case 2:

                        break;
                    case 3:
                        if (vmDeal != null)
                        {
                            isMoreGetting = vmDeal.IsMoreGetting();
                        }
                        break;
                    default:
                        isMoreGetting = false;
                        break;
                }
            }
            else
            {
                switch (dgIndex)
                {
                    case 0:
                        if (entrustDg != null)
                        {
                            isMoreGetting = entrustDg.IsMoreGetting();
                        }
                        break;
                    case 1:
                        if (this.vmSellerHold != null)
                        {
                            isMoreGetting = this.vmSellerHold.IsMoreGetting();
                        }
                        break;
                    case 2:
                        if (this.vmOrder != null)
                        {
                            isMoreGetting = this.vmOrder.IsMoreGetting();
                        }
                        break;
                    case 3:

                        break;
                    case 4:
                        if (vmDeal != null)
                        {
                            isMoreGetting = vmDeal.IsMoreGetting();
                        }
                        break;
                    default:
                        isMoreGetting = false;
                        break;
                }
            }
           
            return isMoreGetting;
        }
        #endregion

        #region 配置项方法
        /// <summary>
        /// The order is validated through CheckCore first. On failure the validation message is
        /// shown and nothing is sent.
        /// </summary>
        protected override void SubmitTrade(object obj)
        {
            string result = null;
            if (!CheckInputCore.CheckXHTYInput(this, this, ref result))
            {
                ShowMsg(result);
                return;
            }
            SingleTradeCore.SendSingleEntrust(this);
        }

        /// <summary>
        /// Tells the base flow whether the form is cleared after a submission. It is true when
        /// either the price or the amount setting asks for a clear.
        /// </summary>
        public override bool IsClearData()
        {
            return HangSettings.IsClear || HangSettings.IsClearAmount;
        }
      
        /// <summary>
        /// Clears price and amount according to HangSettings.
        /// </summary>
        public override void ClearData()
        {
            // The price is kept while following, because the next quote would overwrite a cleared
            // value anyway.
            if (HangSettings.IsClear && !isFollow)
            {
                Price = 0;
            }
            if (HangSettings.IsClearAmount)
            {
                Amount = 0;
            }
        }
        public override bool IsRefresh()
        {
            return HangSettings.IsRefresh;
        }
        public override bool IsShowMsg()
        {
            return HangSettings.SumbitEntrustInfo;
        }
        /// <summary>
        /// Picks the display text from the Hang settings under PreBuy. isOK with isAllSuccess gives
        /// EntrustOK, isOK without it gives EntrustPartFail, not isOK with isAllFail gives
        /// EntrustFail, and the remaining case gives EntrustPartFail.
        /// </summary>
        public override String GetResultStr()
        {
            String str = "";

            if (isOK)
            {
                if (isAllSuccess)
                {
                    str = IniOperate.GetDisplaySetting("PreBuy", "EntrustOK", enumBizType.Hang);
                }
                else
                {
                    str = IniOperate.GetDisplaySetting("PreBuy", "EntrustPartFail", enumBizType.Hang);
                }
            }
            else
            {
                if (isAllFail)
                {
                    str = IniOperate.GetDisplaySetting("PreBuy", "EntrustFail", enumBizType.Hang);
                }
                else
                {
                    str = IniOperate.GetDisplaySetting("PreBuy", "EntrustPartFail", enumBizType.Hang);
                }
            }
            return str;
        }

        public override bool IsShowResult()
        {
            return HangSettings.DisplayResult;
        }

        #region 挂单检查代码

        /// <summary>
        /// Adds a check to the base code validation. Even when the base accepts the code, it fails
        /// with a CodeNotExist message if no stock data has been resolved into curStock.
        /// </summary>
        public override bool CheckCode(ref string result)
        {

            if (base.CheckCode(ref result))
            {
                if (this.curStock == null)
                {
                    result = IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotExist");
                }
                else
                {
                    return true; ;
                }
            }
            return false;
        }
        #endregion

        #endregion

        #region 成员变量
        #region dg变量
        /// <summary>
        /// 持仓数据
        /// </summary>
        public HangAssetAndHoldViewModel EntrustDg
        {
            // Created on first read from the shared holdings view model. OnDgIndexChange and the
            // export methods test the field, so they only act once this getter has run.
            get
            {
                if (entrustDg == null)
                {
                    entrustDg = HangAssetAndHoldViewModel.GetHoldVm();
                }
                return entrustDg;
            }
        }

        /// <summary>
        /// Lazily fetches the seller-hold view model, used only by the seller tab mapping.
        /// </summary>
        public SellerHoldViewModel VmSellerHold
        {
            get
            {
                if (this.vmSellerHold == null)
                {
                    this.vmSellerHold = SellerHoldViewModel.GetVm();
                }
                return this.vmSellerHold;
            }
        }

        /// <summary>
        /// 订单数据
        /// </summary>
        public TodayOrderViewModel VmOrder
        {
            // Lazily fetches the shared today's-orders view model on first read.
            get
            {
                if (this.vmOrder == null)
                {
                    this.vmOrder = TodayOrderViewModel.GetVm();
                }
                return this.vmOrder;
            }
        }

        /// <summary>
        /// 成交数据
        /// </summary>
        public TodayDealViewModel VmDeal
        {
            // Lazily fetches the shared today's-deals view model on first read.
            get
            {
                if (this.vmDeal == null)
                {
                    this.vmDeal = TodayDealViewModel.GetVm();
                }
                return this.vmDeal;
            }
        }
        #endregion

        /// <summary>
        /// 持仓数据
        /// </summary>
        private HangAssetAndHoldViewModel entrustDg;

        private SellerHoldViewModel vmSellerHold;
        /// <summary>
        /// 订单
        /// </summary>
        private TodayOrderViewModel vmOrder;

        /// <summary>
        /// 成交
        /// </summary>
        private TodayDealViewModel vmDeal;

        /// <summary>
        /// Backing field for MaketId. SetMarketInfo calls OnMarketIdChange directly and does not
        /// update this field.
        /// </summary>
        private string marketId;
        /// <summary>
        /// 市场类型id，不同市场行情报价左边显示不同 决定交易账户类型
        /// </summary>
        public string MaketId
        {
            get { return marketId; }
            set
            {
                // OnMarketIdChange runs only when the value actually changes, so assigning the
                // same market again does not reselect the account.
                if (marketId != value)
                {
                    marketId = value;
                    OnMarketIdChange(value);
                }
            }
        }

        /// <summary>
        /// Reference price for follow mode: the snapshot's last price, or its previous close while
        /// last is 0. It is reset to 0 when the quote or the code is cleared.
        /// </summary>
        protected decimal latestPrice;
        /// <summary>
        /// 当前股票信息
        /// </summary>
        protected Stock curStock;
        #endregion
        /// <summary>
        /// 刷新五档分笔
        /// </summary>
        public void refreshTrans()
        {
            // Reloads the depth and tick data for StockCode from the quote service and treats the
            // result as a first load. Without a selected quote stock it does nothing.
            if (Database.QuoteStock == null)
            {
                return;
            }

            // Only the part of HqTypeCode before the first dot is used, as the key into
            // MicMarketNoDic for the market number.
            string hqTypeCode = Database.QuoteStock.HqTypeCode;
            string[] hqTypearr = hqTypeCode.Split('.');
            int marketIndex = 0;
            UcfContext.LogInfo("SetInfo marketIndex");
            if (hqTypearr.Length > 0)
            {
                marketIndex = H5CommonData.MicMarketNoDic[hqTypearr[0]];
            }

            SpotData stock = H5ServiceCaller.GetSpotQuoteOne(this.StockCode, marketIndex);
            if (stock == null)
            {
                return;
            }
            UcfContext.LogInfo("SetInfo SetLatestTick");
            // The latest ticks are attached to the snapshot in descending order, using the stock's
            // shares per hand and 10 as arguments, before the snapshot is processed.
            H5ServiceCaller.SetLatestTick(stock, SearchDirection.Desc, Database.QuoteStock.SharesPerHand, 10);

            // isFirst true makes UpdataTimeAndFive rebuild LstTime and reset the volume baseline
            // from this snapshot.
            UpdatePirce(stock, true);
        }


        #region 事件组
        /// <summary>
        /// Raised when a holdings double-click switches the trade account, carrying the new account
        /// string.
        /// </summary>
        public event TradeAcconutChanged tradeAcconutChange;

        /// <summary>
        /// 双击DG
        /// </summary>
        /// <param name="obj"></param>
        public void DgDoubleClick(object obj)
        {

            // Handles a double-click on a grid row. Only HoldModel rows are handled, and anything
            // else is ignored.
            if (obj == null)
                return;
            HoldModel holdmodel = obj as HoldModel;
            if (holdmodel == null)
            {
                return;
            }
            // With price linkage on, the row's account (if it is in LstAccount), code, name and
            // current price are copied into the form.
            if (HangSettings.IsPriceLinkage)
            {
                if (LstAccount != null)
                {
                    TradeAccountModel tradeAccountModel = LstAccount.FirstOrDefault(a => a.TradeAccount == holdmodel.TradeAccount);
                    if (tradeAccountModel != null)
                    {
                        // The account switch and the event are dispatched to the UI thread, so
                        // they run after the code, name and price below have already been set.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            TradeAccount = tradeAccountModel.TradeAccount;
                            tradeAcconutChange(TradeAccount);
                        }));
                    }
                }
                // Setting StockCode before Price means any handling of the code change runs first,
                // and then the row's price is applied.
                StockCode = holdmodel.StockCode;
                StockName = holdmodel.StockName;
                Price = Convert.ToDecimal(holdmodel.CurrentPrice);
            }
            // Separately from price linkage, this setting moves to the quote page for the row's
            // code.
            if (HangSettings.IsLinkHq)
            {
                // 切到到行情页面
                string sCode = holdmodel.StockCode;
                tradeQuoteDeal.Current.ToFenTime(sCode);
            }
        }


        #endregion
        /// <summary>
        /// 双击价格栏 1:价格  2：数量
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        internal void DealClick(EntrustParaType target, decimal value)
        {
            // Applies a clicked value to the chosen order field. Other parameter types are
            // ignored.
            switch (target)
            {
                case EntrustParaType.price:
                    Price = value;
                    break;
                case EntrustParaType.amount:
                    // The cast truncates toward zero, so a clicked value of 12.7 sets Amount to
                    // 12.
                    Amount = (int)value;
                    break;
                default:
                    break;
            }
        }
        private UserCommand quickPriceCmd;
        /// <summary>
        /// Command for the quick-price buttons, created on first use and then reused.
        /// </summary>
        public UserCommand QuickPriceCmd
        {
            get
            {
                if (quickPriceCmd == null)
                {
                    quickPriceCmd = new UserCommand(QuickPrice);
                }
                return quickPriceCmd;
            }
        }

        private void QuickPrice(object obj)
        {
            if (obj != null)
            {
                // The parameter's text is parsed with decimal.Parse in the current culture, so a
                // non-numeric parameter throws instead of being ignored. A null parameter leaves
                // Price unchanged.
                this.Price = decimal.Parse(obj.ToString());
            }
        }

        void IHandle<TransactionInfo>.MsgHandle(TransactionInfo value, string srcHandleID)
        {
            if (srcHandleID == "TransactionInfo")
            {
                return;
            }
        }
        
        /// <summary>
        /// 设置市场信息
        /// </summary>
        public void SetMarketInfo()
        {
            // Finds the market id for the current main menu in GlobalData.MarketDic and reselects
            // the account for it. An unknown menu id yields "", which OnMarketIdChange ignores.
            int range = Database.CurMainMenuID;
            string marketId = "";
            if (GlobalData.MarketDic.ContainsKey(range))
            {
                marketId = GlobalData.MarketDic[range];
            }
            UcfContext.LogDebug(string.Format("切到到市场 : {0}的market_id为{1}", range, marketId));
            OnMarketIdChange(marketId);
        }


        /// <summary>
        /// 根据代码获取自定义商品基础属性
        /// </summary>
        /// <param name="code"></param>
        protected void GetGoodInfo(string code)
        {
            // Loads trading attributes for a product code from the shared cache. When the cache is
            // empty it asks for a reload and blocks the calling thread for 500 ms before checking
            // again.
            if (GlobalData.goodInfoList_ys.Count < 1)
            {
                UcfContext.LogInfo("OnCodeChange 小于1，刷新");
                GoodsInfoViewModel_YS.GetGoodsInfoVm().RefreshCurrent();
                Thread.Sleep(500);
                UcfContext.LogInfo("预售商品合约信息刷新完毕，数量为" + GlobalData.goodInfoList_ys.Count);
            }
            bool find = false;
            if (code != string.Empty)
            {
                // If the cache is still empty after the wait, the market is cleared, the cached
                // apply-query table is cleared, and the default tick size 1, 0 decimals and 0
                // limits and minimum amount are applied.
                if (GlobalData.goodInfoList_ys.Count < 1)
                {
                    // Assigning through the MaketId setter runs OnMarketIdChange only if the
                    // market actually changed, and that method returns straight away for an empty
                    // id.
                    MaketId = string.Empty;
                    T2Helper.ChangeCMDDateTable(T2FuncCons.QueryCanApply, null);//它要清除一下
                    StepPrice = 1;
                    DecimalCount = 0;
                    UpPrice = 0;
                    DownPrice = 0;
                    minAmount = 0;
                    UcfContext.LogInfo(code + "进来，商品信息总共有" + GlobalData.goodInfoList_ys.Count + "条");
                    return;
                }
                GoodsInfo_ys goodsInfo = new GoodsInfo_ys();
                // Linear search on GoodCode; the first match wins if codes repeat.
                foreach (var item in GlobalData.goodInfoList_ys)
                {
                    if (item.GoodCode == code)
                    {
                        goodsInfo = item;
                        find = true;
                        UcfContext.LogInfo(code + "找到商品基础信息表");
                        break;
                    }
                }
                // A match copies name, step amount, market, tick size, format, decimals, price
                // limits and minimum amount. Setting MaketId here can also reselect the trade
                // account through OnMarketIdChange.
                if (find)
                {
                    StockName = goodsInfo.StockName;
                    StepAmount = goodsInfo.StepAmount;
                    MaketId = goodsInfo.MaketId;
                    StepPrice = goodsInfo.StepPrice;
                    FormatPrice = goodsInfo.FormatPrice;
                    DecimalCount = goodsInfo.DecimalCount;
                    UpPrice = goodsInfo.UpPrice;
                    DownPrice = goodsInfo.DownPrice;
                    minAmount = goodsInfo.minAmount;
                }
                else
                {
                    // An unknown code gets the same defaults as an empty cache, but keeps the
                    // current market and name.
                    StepPrice = 1;
                    DecimalCount = 0;
                    UpPrice = 0;
                    DownPrice = 0;
                    minAmount = 0;
                    UcfContext.LogInfo(code + "没有找到，商品信息总共有" + GlobalData.goodInfoList_ys.Count + "条");
                }
            }
          
        }

        /// <summary>
        /// Resets quote-related state when the code is cleared: reference price, current stock,
        /// ticks, depth panel, name and max amount.
        /// </summary>
        protected void ResetUIWhenCodeEmpty()
        {
            latestPrice=0;

            curStock = null;
            // curStock is nulled before the forced subscribe, so the quote helper is handed a null
            // current stock.
            this.SubHQ(true);
            LstTime = null;
            // Passing null clears the five-level panel, with 1 as the lot factor.
            PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().UpdataUI(null, 1);
            this.StockName = String.Empty;
            this.MaxAmount = 0;
            // The price is only zeroed in follow mode, matching the value that follow would
            // otherwise hold. A manually entered price is kept.
            if (IsFollow)
            {
                this.Price = 0;
            }
        }


    }

    #endregion
}
