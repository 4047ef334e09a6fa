/*
 * Drives a sell-entrust panel: it follows the current spot quote, asks the trade service for
 * holdings, balance, amount unit and sellable quantity, and sends a sell entrust after a
 * confirmation dialog. Market changes come in through SellViewModelData.SubMain, clear the panel's
 * inputs, query holdings when needed and then queue OnCodeChange, which refreshes curStock,
 * latestPrice and the sellable-quantity query. Each request fills one row of a DataSet built by
 * T2Tool.BuildDataSet, and its callback writes into shared fields such as minAmount, stepAmount
 * and totalBalance. SubmitTrade checks the amount against minAmount and passes confirmations one
 * at a time through SellViewModelDataLock.LockBiding.
 */
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using COM.UIFunction;
using COM.XmlOperate;
using Privirio.SpotSale.CtrlContent;
using Privirio.SpotSale.Manager;
using Privirio.SpotSale.Pickup;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.ViewModel;
using Privirio.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using H5SDK.Connection;
using Alnonex.Framework.H5Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using COM.T2;
using PRIVIRIO.Controls;
using COM.Layout;
using TORREBEX.WPF.Core;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Controls;
using COM.ServiceConfig;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    partial class SellViewModel : Privirio.SpotSale.ViewModelBase.SpotSaleBase, ITradeFunc, IExport2File, ITradeViewModelSet, IUpdataUC
    {
        #region rules

        /// <summary>
        /// The getter reads the market number of GoodsManager's current goods on every access, so a
        /// binding sees whatever goods is current at that moment, whatever was last assigned
        /// through the setter.
        /// </summary>
        private object marketId;
        public string MaketId
        {
            get
            {
                return GoodsManager.Instance.CurGoods.MarketNo;
            }
            set
            {
                this.marketId = value; 
            }

        }

        /// <summary>
        /// Held as object and cast on read, so the getter returns null while unset and throws
        /// InvalidCastException if anything other than an AssetAndHoldViewModel is stored here.
        /// </summary>
        object entrustDg=null;
        /// <summary>
        /// 委托持仓
        /// </summary>
        public AssetAndHoldViewModel EntrustDg
        {
            get
            {
                return (AssetAndHoldViewModel)entrustDg;
            }
        }

        /// <summary>
        /// Same object-backed pattern as entrustDg: the cast to TodayOrderViewModel happens on each
        /// read of VmOrder.
        /// </summary>
        object vmOrder;
        /// <summary>
        /// 当前委托
        /// </summary>
        public TodayOrderViewModel VmOrder
        {
            get
            {
                return (TodayOrderViewModel)vmOrder;
            }
        }


        /// <summary>
        /// Same object-backed pattern: VmDeal casts this field to TodayDealViewModel on each read,
        /// returning null while unset.
        /// </summary>
        object vmDeal;
        /// <summary>
        /// 当日成交
        /// </summary>
        public TodayDealViewModel VmDeal
        {
            get
            {

                return (TodayDealViewModel)vmDeal;
            }

        }

        /// <summary>
        /// Tick records shown in the time-and-sales list. UpdataTimeAndFive and UpdatePirce create
        /// it when null and append one TransactionInfo per new Datetime; ToFenTime clears it before
        /// the list is rebuilt.
        /// </summary>
        ObservableCollection<TransactionInfo> lstTime = null;
        /// <summary>
        /// 分时成交
        /// </summary>
        public ObservableCollection<TransactionInfo> LstTime
        {
            get
            {
                return lstTime;
            }
            set { this.lstTime = value; }
        }


        /// <summary>
        /// 选中第几行
        /// </summary>
        int dgIndex = 0;
        /// <summary>
        /// Index into lstHold of the selected holding row, with -1 meaning nothing is selected.
        /// QuickAmount and QuickPrice refuse to act on -1, and GetMaxSell and OnCodeChange index
        /// lstHold with it, so any other value must lie inside lstHold.
        /// </summary>
        public int DgIndex
        {
            get
            {
                return dgIndex;
            }
            // SetPropertyValue raises the change notification for DgIndex, unlike most setters
            // here, which only assign the backing field.
            set
            {
                this.SetPropertyValue<int>("DgIndex", ref dgIndex, value);
            }
        }


        /// <summary>
        /// Plain pass-through to tradeAccount with no change notification, so a view bound to
        /// TradeAccount only sees a new list when it reads the property again.
        /// </summary>
        public List<TradeAccountModel> TradeAccount
        {
            get
            {
                return tradeAccount;
            }
            set
            {
                this.tradeAccount = value;

            }

        }

        decimal ee;
        /// <summary>
        /// Only stores ee and hands it back. The tick that price entry and SubmitTrade actually use
        /// is the one written to PriceTextBox.PriceStep in DealClick and QuickPrice.
        /// </summary>
        public decimal PriceStep
        {
            get
            {
                return ee;
            }
            set
            {
                this.ee = value;
            }
        }


        decimal ef;
        /// <summary>
        /// The getter returns Visible whatever was assigned; the setter converts the Visibility
        /// value to decimal and keeps it in ef.
        /// </summary>
        public System.Windows.Visibility VisBtn
        {
            get
            {
                return System.Windows.Visibility.Visible;
            }
            set
            {
                this.ef = (decimal)value;
            }
        }

        /// <summary>
        /// LoadPage sets this to true and UnLoadPage to false; OnCodeChange passes the current
        /// value to OnFollowChange, which connects or disconnects this view model with
        /// LayoutManager.
        /// </summary>
        public bool IsFollow
        {
            get { return _isFollow; }
            set
            {
                SetPropertyValue<bool>("IsFollow", ref _isFollow, value);
            }
        }

        /// <summary>
        /// Reads the current goods' Up value on every access and ignores writes. QuickPrice uses it
        /// as the price for the 最大 menu entry.
        /// </summary>
        public decimal UpPrice
        {
            get
            {
                return GoodsManager.Instance.CurGoods.Up;
            }
            set
            {

            }
        }

        /// <summary>
        /// Reads the current goods' Down value on every access and ignores writes. QuickPrice uses
        /// it as the price for the 最小 menu entry.
        /// </summary>
        public decimal DownPrice
        {
            get
            {
                return GoodsManager.Instance.CurGoods.Down;
            }
            set
            {

            }
        }


        /// <summary>
        /// The getter returns true whatever is assigned, so the amount input bound to it stays
        /// enabled.
        /// </summary>
        public bool EnableAmount
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        /// <summary>
        /// Set by the constructor to the first trade account and replaced in SubmitTrade's
        /// confirmation callback by a hold account whose Share_type matches the stock. GetBalance,
        /// GetMaxSell and OnMarketIdChange read selectAccount without a null check of their own.
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get
            {
                return selectAccount;
            }
            set
            {
                this.selectAccount = value;

            }
        }

        /// <summary>
        /// Built by the constructor with one HoldModel for the first account. OnMarketIdChange
        /// searches it for the current stock code, and GetMaxSell and OnCodeChange read the row at
        /// DgIndex from it.
        /// </summary>
        public ObservableCollection<HoldModel> LstHold
        {
            get
            {
                return lstHold;
            }
            set
            {
                this.lstHold = value;

            }
        }

        public decimal Price
        {
            get
            {
                return price;
            }
            set
            {
                this.price = value;

            }
        }

        bool _isLatest;

        decimal totalBalance;
        /// <summary>
        /// Filled by CallbackBalance from the balance query and shown as 余额 in SubmitTrade's
        /// confirmation text.
        /// </summary>
        public decimal CanUseBalance
        {
            get
            {

                return totalBalance;
            }
            set
            {
                this.totalBalance = value;

            }
        }

        object jqNoInfo;

        object jqNumInfo;

        /// <summary>
        /// Set by CallbackMaxbuy to a text of the form "[可卖: n]", where n is the max_sell value of
        /// the first reply row.
        /// </summary>
        object strInfo;

        /// <summary>
        /// Highest quantity the trade service says can be sold, taken from max_sell in
        /// CallbackMaxbuy. It starts at 0, so until a reply arrives SubmitTrade rejects every
        /// positive amount; an error reply or an empty table leaves the previous value in place.
        /// </summary>
        int minAmount;

        /// <summary>
        /// Last trade price copied from the cached quote in OnCodeChange before GetMaxSell runs;
        /// GetMaxSell sends it as entrust_price and CallbackMaxbuy formats it into
        /// TransactionDetail.PriceSell.
        /// </summary>
        decimal latestPrice;

        /// <summary>
        /// Quote of the stock being sold. OnCodeChange returns early while it is null and otherwise
        /// swaps it for the SpotDataCache entry with the same code; SubmitTrade and GetGoodsInfo
        /// refuse to send anything without it.
        /// </summary>
        SpotData curStock;


        /// <summary>
        /// Amount unit for the stock, written by CallbackGoodsInfo from buy_unit or, when buy_unit
        /// is 0, from GoodsExt.StepAmount; the same value is pushed to PriceTextBox.AmountStep.
        /// </summary>
        public int stepAmount = 0;
        public int StepAmount
        {
            get
            {
                return stepAmount;
            }
            set
            {
                this.stepAmount = value;

            }
        }

        /// <summary>
        /// Forwards reads and writes to ChiAmount without raising a change notification of its own.
        /// </summary>
        public int ChineseAmount
        {
            get
            {
                return ChiAmount;
            }
            set
            {
                ChiAmount = value;
            }
        }


        /// <summary>
        /// Set from FormatPriceToDecimal in DealClick and QuickPrice; the getter casts the stored
        /// object to string, so it throws if a value of another type was stored.
        /// </summary>
        object formatPrice;
        public string FormatPrice
        {
            get
            {
                return (string)formatPrice;
            }
            set
            {
                this.formatPrice = value;
            }
        }

        /// <summary>
        /// Each of the three focus helpers sets exactly one of FocusAccount, FocusPrice and
        /// FocusAmount to true and the other two to false, so only one input is marked for focus at
        /// a time.
        /// </summary>
        private void SetPriceFocus()
        {
            this.FocusAccount = false;
            this.FocusPrice = true;
            this.FocusAmount = false;
        }

        private void SetAmountFocus()
        {
            this.FocusAccount = false;
            this.FocusPrice = false;
            this.FocusAmount = true;
        }

        private void SetAccountFocus()
        {
            this.FocusAccount = true;
            this.FocusPrice = false;
            this.FocusAmount = false;
        }

        /// <summary>
        /// Writes both focusAccount and isAccountFocus, keeping the two flags equal; no change
        /// notification is raised here.
        /// </summary>
        public bool FocusAccount
        {
            get
            {
                return focusAccount;
            }
            set
            {
                this.focusAccount = value;
                this.isAccountFocus = value;
            }
        }

        /// <summary>
        /// Mirrors the value into isPrice as well as focusPrice, in the same way FocusAccount keeps
        /// isAccountFocus in step.
        /// </summary>
        public bool FocusPrice
        {
            get
            {
                return focusPrice;
            }
            set
            {
                this.focusPrice = value;
                this.isPrice = value;
            }

        }

        /// <summary>
        /// Mirrors the value into isAmount as well as focusAmount.
        /// </summary>
        public bool FocusAmount
        {
            get
            {
                return focusAmount;
            }
            set
            {
                this.focusAmount = value;
                this.isAmount = value;
            }
        }

        /// <summary>
        /// Each command is kept as object and cast to UserCommand on read, so an unset field reads
        /// as null and a field of another type throws.
        /// </summary>
        object quickPriceCmd;
        public UserCommand QuickPriceCmd
        {
            get { return (UserCommand)quickPriceCmd; }
        }

        object quickAmountCmd;
        public UserCommand QuickAmountCmd
        {
            get { return (UserCommand)quickAmountCmd; }
        }

        object submitCmd;
        public UserCommand SubmitCmd
        {
            get { return (UserCommand)submitCmd; }
        }

        object queryReceiptCmd;
        public UserCommand QueryReceiptCmd
        {
            get { return (UserCommand)queryReceiptCmd; }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Sets tran to "IsAccount", selects the first trade account, seeds LstHold with a row for
        /// it, and subscribes OnMarketIdChange to SubMain. When TradeAccountManager returns null,
        /// an object that is not an IEnumerable&lt;TradeAccountModel&gt;, or an empty sequence,
        /// SelectAccount and LstHold are left as they were.
        /// </summary>
        public SellViewModel()
        {
            this.tran = "IsAccount";

            object obj = TradeAccountManager.Instance.TradeAccounts;
            if (obj != null)
            {
                // The accounts come back typed as object, so the type test decides whether the
                // first account can be read at all; anything else is skipped without an error.
                if (obj is IEnumerable<TradeAccountModel>)
                {
                    IEnumerable<TradeAccountModel> vmAccount = obj as IEnumerable<TradeAccountModel>;
                    var tmp = vmAccount.FirstOrDefault();

                    if (tmp != null)
                    {
                        this.SelectAccount = tmp;
                        LstHold = new ObservableCollection<HoldModel>();
                        // The seed row carries the account's user name and share name, giving
                        // GetMaxSell and OnCodeChange a row at the default DgIndex of 0 to compare
                        // Share_type against.
                        LstHold.Add(new HoldModel(tmp.UserName, string.Empty, tmp.Share_name));
                    }
                }
            }

            // From here on every SubMain raise runs OnMarketIdChange on this instance, including
            // raises made before any panel window exists; that method returns early in that case.
            SellViewModelData.SubMain += OnMarketIdChange;
        }

        #endregion

        /// <summary>
        /// True joins this view model to LayoutManager with ConnectUC and false removes it with
        /// DisconnectUC; OnCodeChange calls this on each successful quote lookup and UnLoadPage
        /// calls it with false.
        /// </summary>
        private void OnFollowChange(bool follow)
        {
            if (follow)
            {
                LayoutManager.Instance.ConnectUC(this);
            }
            else
            {
                LayoutManager.Instance.DisconnectUC(this);
            }
        }



        /// <summary>
        /// Runs when a market change is announced. It does nothing until the sell window and its
        /// goods exist, then clears the panel inputs, requests the holding for curStock when
        /// lstHold has no row with that code, and finally queues OnCodeChange.
        /// </summary>
        private void OnMarketIdChange(string value)
        {
            if (SellViewModelData.EntrustSellWindow == null)
            {
                return;
            }

            if (SellViewModelData.EntrustSellWindow._goods == null)
            {
                return;
            }

            // BeginInvoke only queues the clearing on the UI dispatcher, so the holdings request
            // below can be sent before the four inputs are actually emptied.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SellViewModelData.EntrustSellWindow.text_Price.SetValue(System.Windows.Controls.TextBox.TextProperty, "");

                SellViewModelData.EntrustSellWindow.ptb_Amount.SetValue(PriceTextBox.TextProperty, "");

                SellViewModelData.EntrustSellWindow.text_Remind.SetValue(System.Windows.Controls.TextBlock.TextProperty, "");

                SellViewModelData.EntrustSellWindow.text_ChinaAmmount.SetValue(System.Windows.Controls.TextBlock.TextProperty, "");
            }));

            if (this.curStock != null)
            {
                // A holdings query is sent only for a stock that has no row in lstHold yet; a
                // stock already listed skips the query and goes straight to the queued
                // OnCodeChange.
                if (!this.lstHold.Any(u => u.SpotCode == this.curStock.Code))
                {
                    DataProtocol d = new DataProtocol();
                    DataSet ds;
                    // When BuildDataSet fails nothing is sent and no message is shown; the queued
                    // OnCodeChange below still runs.
                    if (T2Tool.BuildDataSet(d, out ds))
                    {
                        DataTable dt = ds.Tables[0];
                        DataRow dr = dt.Rows.Add();
                        dr["asset_no"] = selectAccount.AssetNo;
                        dr["user_name"] = selectAccount.UserName;
                        dr["exchange_type"] = selectAccount.Share_type;
                        dr["stock_code"] = this.curStock.Code;
                        dr["stock_name"] = "";
                        // The query row uses the selected account's asset number, user name and
                        // share type together with the current stock code; stock_name is sent
                        // empty.
                        dr["notetype"] = PriceTypeItem.DesifnationShareType;

                        DataProtocolTool.AddProperty(d, ds, userParam.AddTip("HKEx"));

                        // ServiceSwitch picks the transport: ServiceHandle's TradQuery with call
                        // 3010, or a T2Packet 3010 wrapped in an ESBMessage addressed by
                        // TcpKeyBattle for TcpType.ShareHold. Both routes hand the reply to
                        // PickCallBack.
                        if (ServiceHandle.Instance.ServiceSwitch) {
                            ServiceHandle.Instance.TradQuery(CallEvn.Call3010, dt, false, TypeCode.ShareHold, PickCallBack);
                        } else
                        {
                            IT2Packet p = new T2Packet(3010);
                            p.AddRecord(dt);

                            TcpType t = TcpType.ShareHold;

                            TORREBEX.Communication.ESBMessage msg = new TORREBEX.Communication.ESBMessage(T2Tool.TcpKeyBattle.Instance[t], new TcpHand(p));
                            new TradeService(msg).SendAndReceive(PickCallBack);
                        }
                        
                        
                    }
                }

            }
            // Queued after the clearing above with the same default priority, so on the dispatcher
            // it runs after the inputs have been emptied and then refills the quote-driven fields
            // for this.code.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                this.OnCodeChange(this.code);
            }));

        }

        public void DgDoubleClick(object obj)
        {

        }

        /// <summary>
        /// Clears lstTime, queues disposal and replacement of fallLinein on the UI thread, then
        /// redraws the entrust prices from the cached quote's Falls with its last and
        /// previous-close prices. A null cache entry skips the redraw but leaves the list cleared.
        /// </summary>
        public void ToFenTime(string stockCode)
        {
            if (lstTime != null)
            {
                lstTime.Clear();
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                // fallLinein is disposed only when it implements IDisposable; in every case it is
                // replaced by an empty button collection inside the same queued action.
                IDisposable disposable = fallLinein as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                fallLinein = new Collection<Button>();

            }));

            SpotData spot = SpotDataCache.Instance.SpotData[stockCode];
            if (spot != null)
            {
                this.UpdateBuySellEntrustPrice(spot.Falls, new decimal[] { spot.NewPrice, spot.PrevClosePrice }, spot);
            }
        }

        /// <summary>
        /// Only stores the flag in _isLatest.
        /// </summary>
        public void SetIsLatest(bool set)
        {
            this._isLatest = set;
        }

        /// <summary>
        /// Refreshes the panel from the quote cache for curStock. The lookup keys on curStock.Code,
        /// which is why Update can pass null. It returns early when there is no current stock, no
        /// sell window or no goods on that window.
        /// </summary>
        protected override void OnCodeChange(string code)
        {
            if (this.curStock == null)
            {
                return;
            }

            if (SellViewModelData.EntrustSellWindow == null)
            {
                return;
            }

            if (SellViewModelData.EntrustSellWindow._goods == null)
            {
                return;
            }



            SpotData stock;
            // TryGetValue leaves curStock untouched when its code is not cached, and nothing below
            // runs. On a hit, curStock becomes the cached instance so later reads see the newest
            // quote.
            if (SpotDataCache.Instance.SpotData.TryGetValue(this.curStock.Code, out stock))
            {
                this.curStock = stock;
                this.OnFollowChange(IsFollow);


                // latestPrice must be set before GetMaxSell, because GetMaxSell sends it as the
                // entrust price of the sellable-quantity query.
                latestPrice = stock.NewPrice;

                // The max-sell query is made only when a row is selected, an account exists, and
                // the account's share type equals the selected holding's share type; GetMaxSell
                // repeats the same check itself.
                if (DgIndex != -1 && selectAccount != null)
                {
                    if (selectAccount.Share_type.Equals(((HoldModel)this.lstHold[DgIndex]).Share_type))
                    {
                        GetMaxSell(stock.Code);
                    }
                }

                if (this.CurGoods != null)
                {
                    // The tick list, price chart and five-band ladder are rebuilt only when the
                    // quote belongs to the current goods and carries a Time_stamp above 0.
                    // UpdataTimeAndFive is called with isFirst true, so it skips the price-box
                    // writes and tick appends.
                    if (this.curStock.Code.Equals(this.CurGoods.Code) && this.curStock.Time_stamp > 0)
                    {

                        this.ToFenTime(this.curStock.Code);

                        this.SetPriceChart(this.curStock.PrevClosePrice, this.curStock.NewPrice);
                        this.UpdataTimeAndFive(this.curStock, true);
                    }
                }

            }

        }

        /// <summary>
        /// Order matters: OnCodeChange refreshes curStock first, OnMarketIdChange then may query
        /// holdings and queue a second OnCodeChange, and OnDgIndexChange runs last. CurGoods must
        /// be non-null here because its MarketNo is read directly.
        /// </summary>
        public void Update()
        {
            this.OnCodeChange(null);
            this.OnMarketIdChange(this.CurGoods.MarketNo);
            this.OnDgIndexChange(this.dgIndex);
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// Only raises IsFollow; the LayoutManager connection is made on the next OnCodeChange,
        /// which passes IsFollow to OnFollowChange.
        /// </summary>
        public void LoadPage()
        {
            this.IsFollow = true;
        }

        /// <summary>
        /// Disconnects at once instead of waiting for the next OnCodeChange, so the view model
        /// leaves the layout as soon as the page unloads.
        /// </summary>
        public void UnLoadPage()
        {
            this.IsFollow = false;

            this.OnFollowChange(false);
        }

        /// <summary>
        /// Returns false with the message in result when dg_order has nothing to export; otherwise
        /// the result of UIFunc.ExportDataGrid2Excel is returned unchanged.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            if (!CanExport())
            {
                result = "当日委托 没数据就不要导出了吧";
                return false;
            }
            return UIFunc.ExportDataGrid2Excel(this.dg_order, file, out result);
        }

        /// <summary>
        /// True only when dg_order has an ItemsSource and that source is not empty; a null source
        /// is checked first, so IsEmpty is never called on null.
        /// </summary>
        public bool CanExport()
        {
            return (this.dg_order.ItemsSource != null) && (!this.dg_order.ItemsSource.IsEmpty());
        }

        #region mouse click call method

        /// <summary>
        /// Handles a click on the quote area. Wei sets the price tick and focus. Chengjiaoliang
        /// only moves focus. Both pass value on.
        /// </summary>
        internal void DealClick(EntrustParaType target, decimal value)
        {
            switch (target)
            {
                case EntrustParaType.Wei:
                    // The up-limit price returned here and the tranOutPrice it writes both feed
                    // FormatPriceToDecimal. When CurGoods is null the looked-up tick is passed in
                    // place of its Security_type.
                    decimal tmpUpPrice = GoodsExt.GetUpLimitPrice(200m, 20m, this.curStock, out tranOutPrice);
                    decimal priceStep = GoodsExt.PriceStep(this.CurGoods);
                    this.FormatPrice = this.FormatPriceToDecimal(this.CurGoods == null ? priceStep : this.CurGoods.Security_type, tranOutPrice, tmpUpPrice);

                    // A value of 0 means the clicked value gives no tick, so the goods' own tick
                    // is used. A positive value becomes the tick. A negative value keeps the first
                    // lookup.
                    if (value == 0)
                    {
                        GoodsExt.PriceStep(this.CurGoods, out priceStep);

                    }
                    else if (value > 0)
                    {
                        priceStep = value;
                    }

                    // This is the tick SubmitTrade later reads from PriceTextBox.PriceStep to move
                    // the entered price onto a tick boundary.
                    PriceTextBox.PriceStep = priceStep;

                    this.SetPriceFocus();
                    // decimal.ToInt32 drops the fraction toward zero, so a clicked value of 12.75
                    // passes 12, and a value outside the int range throws OverflowException.
                    this.SetPriceToAmount(decimal.ToInt32(value));
                    break;
                // Moves focus and passes the value on in the same way as Wei, but leaves
                // FormatPrice and the price tick unchanged.
                case EntrustParaType.Chengjiaoliang:
                    this.SetPriceFocus();
                    this.SetPriceToAmount(decimal.ToInt32(value));
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region query hold ,quote click , quick price ,quick amount ,submit , refrush and other 


        /// <summary>
        /// Adds a menu-chosen quantity to the amount already typed instead of replacing it: with
        /// Amount 100 and GetCount returning 200, Amount becomes 300, and a second click makes it
        /// 500. The charge prompt is then recomputed for the new total.
        /// </summary>
        private void QuickAmount(object obj)
        {
            if (this.dgIndex == -1)
            {
                // LaterDo with a delay of 0 shows the message through the deferred path, and the
                // method returns without touching the amount.
                LJAsync.LaterDo(u =>
                {
                    this.ShowLJMessageBox("请选择证券!");
                }, null, 0);
                return;
            }



            // The sender must be a MenuItem whose Tag holds a string; GetCount receives that Tag
            // text.
            System.Windows.Controls.MenuItem m = obj as System.Windows.Controls.MenuItem;
            var index = m.Tag;

            int canCount = GetCount((string)index);
            PriceTextBox.Amount = PriceTextBox.Amount + canCount;

            this.UpdateChargePrompt(PriceTextBox.Amount);

        }

        /// <summary>
        /// Fills the price box from the menu entry: 最大 uses UpPrice and 最小 uses DownPrice, each
        /// after setting FormatPrice and the goods' own tick. Any other header leaves the price
        /// unchanged. Like QuickAmount, it refuses to act while dgIndex is -1.
        /// </summary>
        private void QuickPrice(object obj)
        {
            if (this.dgIndex == -1)
            {
                LJAsync.LaterDo(u =>
                {
                    this.ShowLJMessageBox("请选择证券!");
                }, null, 0);
                return;
            }

            System.Windows.Controls.MenuItem m = obj as System.Windows.Controls.MenuItem;

            switch (m.Header.ToString())
            {
                case "最大":
                    GoodsExt.GetUpLimitPrice(200m, 20m, this.curStock, out tranOutPrice);

                    decimal priceStep = GoodsExt.PriceStep(this.CurGoods);

                    this.FormatPrice = this.FormatPriceToDecimal(this.CurGoods == null ? priceStep : this.CurGoods.Security_type, tranOutPrice, this.UpPrice);

                    // The tick is set from the goods before the price is written, so the new price
                    // box value is entered with the goods' own tick rather than one left over from
                    // an earlier DealClick.
                    decimal safeStep;
                    GoodsExt.PriceStep(this.CurGoods, out safeStep);
                    PriceTextBox.PriceStep = safeStep;
                    PriceTextBox.Price = this.UpPrice;
                    break;
                case "最小":
                    GoodsExt.GetUpLimitPrice(200m, 20m, this.curStock, out tranOutPrice);

                    decimal priceStepA = GoodsExt.PriceStep(this.CurGoods);

                    this.FormatPrice = this.FormatPriceToDecimal(this.CurGoods == null ? priceStepA : this.CurGoods.Security_type, tranOutPrice, this.DownPrice);

                    decimal safeStep1;
                    GoodsExt.PriceStep(this.CurGoods, out safeStep1);
                    PriceTextBox.PriceStep = safeStep1;
                    PriceTextBox.Price = this.DownPrice;
                    break;
                default:
                    break;
            }

        }

        private void QueryReceipt(object obj)
        {

        }

        /// <summary>
        /// Requests the usable balance for the selected account's share type with entrust_bs 1;
        /// CallbackBalance receives the reply. Nothing is sent when BuildDataSet fails, and
        /// selectAccount must be set before calling.
        /// </summary>
        private void GetBalance()
        {

            DataProtocol dp = new DataProtocol();
            DataSet ds;
            if (T2Tool.BuildDataSet(dp, out ds))
            {
                DataTable dt = ds.Tables[0];
                DataRow dr;
                dr = dt.Rows.Add();

                dr["exchange_type"] = selectAccount.Share_type;
                dr["entrust_bs"] = 1;
                DataProtocolTool.AddProperty(dp, ds, userParam.AddTip("HKEx"));
                TORREBEX.Communication.SimpleEntrustESBMessage msg =
                new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.CanCount);
                msg.DataProtocol = dp;
                msg.CallReturn += CallbackBalance;
                new TORREBEX.Communication.TradeService(msg).SendAndReceive();
            }
        }

        /// <summary>
        /// On an error the message is shown and totalBalance keeps its old value. On success it
        /// takes bank_remain_balance from the first row, and an empty or null table sets it to 0.
        /// </summary>
        private void CallbackBalance(TORREBEX.Communication.IT2ESBMessage esbmsg, DataTable dataTable)
        {

            if (esbmsg.ErrorNo != 0)
            {

                this.ShowMessageBox(esbmsg.ErrorInfo);
                return;
            }
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                this.SetPropertyValue<decimal>(string.Empty, ref this.totalBalance, Convert.ToDecimal(dataTable.Rows[0]["bank_remain_balance"]));
            }
            else
                this.SetPropertyValue<decimal>(string.Empty, ref this.totalBalance, 0);
        }

        /// <summary>
        /// Asks for the trading unit of code using the second table of the built DataSet, with
        /// kind_code converted from curStock's Security_type and the market number of CurGoods.
        /// Without a current stock the row is added but nothing is sent, and the user is asked to
        /// pick a security.
        /// </summary>
        private void GetGoodsInfo(string code)
        {
            DataProtocol dp = new DataProtocol();
            DataSet ds;
            if (T2Tool.BuildDataSet(dp, out ds))
            {
                DataTable dt = ds.Tables[1];
                DataRow dr;
                dr = dt.Rows.Add();
                if (this.curStock != null)
                {
                    dr["kind_code"] = ConverType.Convert(this.curStock.Security_type);
                    dr["exchange_type"] = this.CurGoods.MarketNo;
                    dr["stock_code"] = code;
                    TORREBEX.Communication.SimpleEntrustESBMessage msg = new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.GetShareUnit);
                    msg.DataProtocol = dp;
                    msg.CallReturn += CallbackGoodsInfo;
                    new TORREBEX.Communication.TradeService(msg).SendAndReceive();
                }
                else
                {
                    LJAsync.LaterDo(u =>
                    {
                        this.ShowLJMessageBox("请点击您所需的证券!");
                    }, null, 0);
                }
            }
        }

        /// <summary>
        /// Applies the trading unit reply. An error is shown through LaterDo and nothing changes.
        /// The reply is used only when it has a stock_code column and its first row's code equals
        /// curStock.Code, so a late reply for a stock the user has already left is dropped.
        /// </summary>
        private void CallbackGoodsInfo(TORREBEX.Communication.IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (esbmsg.ErrorNo != 0)
            {
                LJAsync.LaterDo(u =>
                {
                    this.ShowLJMessageBox(esbmsg.ErrorInfo);
                }, null, 0);
                return;
            }
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                {
                    if (dataTable.Columns.Contains("stock_code"))
                    {
                        int b = Convert.ToInt32(dataTable.Rows[0]["buy_unit"]);
                        if (Convert.ToString(dataTable.Rows[0]["stock_code"]) == this.curStock.Code)
                        {
                            // A buy_unit of 100 sets both PriceTextBox.AmountStep and stepAmount
                            // to 100; a buy_unit of 0 falls back to GoodsExt.StepAmount, or does
                            // nothing when CurGoods is null. Both paths then refresh the sellable
                            // quantity.
                            if (b != 0)
                            {
                                PriceTextBox.AmountStep = b;
                                this.stepAmount = b;
                                this.GetMaxSell(this.curStock.Code);
                            }
                            else
                            {

                                if (this.CurGoods == null)
                                {
                                    return;
                                }
                                else
                                {
                                    int tmpSt;
                                    GoodsExt.StepAmount(this.CurGoods, out tmpSt);
                                    PriceTextBox.AmountStep = tmpSt;
                                    this.stepAmount = tmpSt;
                                    GetMaxSell(this.curStock.Code);
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requests the sellable quantity for code at latestPrice with entrust_prop "w" and
        /// entrust_bs 2, the same side value SubmitTrade sends. It sends nothing when no row is
        /// selected, no account is set, or the account's share type differs from the selected
        /// holding's.
        /// </summary>
        private void GetMaxSell(string code)
        {
            if (DgIndex != -1 && selectAccount != null)
            {
                if (selectAccount.Share_type.Equals(((HoldModel)this.lstHold[DgIndex]).Share_type))
                {
                    DataProtocol dp = new DataProtocol();
                    DataSet ds;
                    if (T2Tool.BuildDataSet(dp, out ds))
                    {
                        DataTable dt = ds.Tables[0];
                        DataRow dr = dt.Rows.Add();
                        dr["asset_no"] = selectAccount.AssetNo;
                        dr["user_name"] = selectAccount.UserName;
                        dr["exchange_type"] = selectAccount.Share_type;
                        dr["stock_code"] = code;
                        dr["entrust_prop"] = "w";
                        dr["entrust_price"] = this.latestPrice;
                        dr["entrust_bs"] = 2;

                        DataProtocolTool.AddProperty(dp, ds, userParam.AddTip("HKEx"));
                        TORREBEX.Communication.SimpleEntrustESBMessage msg = new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.CanSellShare);
                        msg.DataProtocol = dp;
                        msg.CallReturn += CallbackMaxbuy;
                        new TORREBEX.Communication.TradeService(msg).SendAndReceive();
                    }
                }
            }
        }

        /// <summary>
        /// On success, records the stock and its formatted latest price in TransactionDetail and
        /// stores max_sell from the first row in minAmount and in the strInfo text. Errors are
        /// shown through LaterDo, and an empty or null table changes nothing.
        /// </summary>
        private void CallbackMaxbuy(TORREBEX.Communication.IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (esbmsg.ErrorNo != 0)
            {
                LJAsync.LaterDo(u =>
                {
                    this.ShowLJMessageBox(esbmsg.ErrorInfo);
                }, null, 0);
                return;
            }
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                this.TransactionDetail.CodeSell = this.curStock.Code;
                this.TransactionDetail.PriceSell = FormatPriceToDecimal(this.CurGoods.Security_type, this.latestPrice).ToString();
                this.minAmount = Convert.ToInt32(dataTable.Rows[0]["max_sell"]);
                this.strInfo = "[可卖: " + Convert.ToInt32(dataTable.Rows[0]["max_sell"]) + "]";
            }
        }

        /// <summary>
        /// Validates the typed price and amount, moves the price onto a tick boundary when a tick
        /// is set, asks for confirmation, then sends a sell entrust. Without a current stock or a
        /// selected account it only shows a message and never touches the lock.
        /// </summary>
        private void SubmitTrade(object obj)
        {
            if (this.curStock != null && this.selectAccount != null)
            {

                // Waits with no timeout for the panel's binding lock. It is signalled in the
                // dialog-closed callbacks below or before any early return, so at most one
                // confirmation is open at a time.
                SellViewModelDataLock.LockBiding.Wait(System.Threading.Timeout.Infinite);


                string title = "委托卖出";

                // The dialog label is the trimmed stock code, or an empty string when the code is
                // null or empty, followed by the stock text box content.
                string name = (string.IsNullOrEmpty(curStock.Code) == true ? "" : curStock.Code.Trim()) + " " + this.text_Stock.Text + " ";
                string price = this.text_Price.Text;

                // An empty price text stops the submission; the lock is released before returning
                // so a later submission is not blocked.
                if (string.IsNullOrEmpty(price))
                {
                    LJAsync.LaterDo(u =>
                    {
                        this.ShowLJMessageBox("价格不能为空!");
                    }, null, 0);
                    SellViewModelDataLock.LockBiding.Signal();
                    return;
                }

                string Amount = this.PriceTextBox.Text;

                int amountValue;
                // Any amount text that does not parse as an int, including an empty box or "1.5",
                // is rejected with the same message, and the lock is released.
                if (!int.TryParse(Amount, out amountValue))
                {
                    LJAsync.LaterDo(u =>
                    {
                        this.ShowLJMessageBox("数量不能为空!");
                    }, null, 0);
                    SellViewModelDataLock.LockBiding.Signal();
                    return;
                }

                // An amount equal to the sellable quantity is allowed; one above it is rejected.
                if (amountValue > minAmount)
                {
                    // With minAmount 500, an amount of 500 passes and 600 is rejected here. Before
                    // the first CallbackMaxbuy reply minAmount is 0, so every positive amount ends
                    // up at this message.
                    LJAsync.LaterDo(u =>
                    {
                        this.ShowLJMessageBox("委托卖出数量大于可卖数量!");
                    }, null, 0);
                    SellViewModelDataLock.LockBiding.Signal();
                    return;
                }

                // With a tick m, the loop adds i from 0 to 0.1 in steps of 0.001 (101 tries) and
                // stops at the first price + i that is a multiple of m. Price 10.123 with tick
                // 0.01 stops at i 0.007, giving 10.130; 10.12 matches at i 0. The price only ever
                // moves up.
                decimal m = PriceTextBox.PriceStep;
                if (m != 0)
                {
                    bool matched = false;
                    for (decimal i = 0; i <= 0.1m; i = i + 0.001m)
                    {
                        decimal temp = Convert.ToDecimal(price) + i;
                        if ((temp % m) == 0)
                        {

                            string result = "";
                            // The confirmation shows the adjusted price. The first callback acts
                            // on the button chosen; the second runs when the dialog closes and
                            // releases the lock.
                            LayoutManager.Instance.MessageBoxToUCOwner(this, new string[] { name + " 委托价:" + temp.ToString() + " 数量:" + Amount + " 余额:" + CanUseBalance.ToString() + " (已按此价进行精度替换)", "确定委托卖出吗?" }, UIFunc.ConfirmIcon, new JQButton[] { JQButton.OK, JQButton.Cancel }, title, 0, (u) =>
                            {
                                if (u == ResultType.OK)
                                {


                                    // Writing temp back into the price box makes the entrust row
                                    // below carry the adjusted price, since entrust_price is read
                                    // from PriceTextBox.Price.
                                    PriceTextBox.Price = temp;
                                    price = PriceTextBox.Text;


                                    DataProtocol dp = new DataProtocol();
                                    DataSet ds;
                                    if (T2Tool.BuildDataSet(dp, out ds))
                                    {
                                        
                                        DataTable dt = ds.Tables[0];

                                        //取持仓账户
                                        if (HoldTranAccountManager.Instance.TradeAccounts != null && HoldTranAccountManager.Instance.TradeAccounts.Count > 0)
                                        {
                                            // Every hold account with the stock's Share_type
                                            // overwrites SelectAccount in turn, so when several
                                            // match, the last one in the list supplies
                                            // exchange_type, user_name and asset_no for the row.
                                            foreach(TradeAccountModel item in HoldTranAccountManager.Instance.TradeAccounts)
                                            {
                                                if (item.Share_type == this.curStock.Share_type)
                                                {
                                                    this.SelectAccount = item;
                                                }
                                            }
                                        }

                                        DataRow dr = dt.Rows.Add();
                                        // Amount and price are taken from PriceTextBox when OK is
                                        // pressed, not from the values checked at the start of
                                        // SubmitTrade.
                                        dr["entrust_amount"] = PriceTextBox.Amount;
                                        dr["entrust_price"] = PriceTextBox.Price;
                                        dr["stock_code"] = this.curStock.Code;
                                        dr["stock_name"] = curStock.Name;

                                        // When the quote carries no name, the name from SpotCache
                                        // for the same code is used instead.
                                        if (string.IsNullOrEmpty(curStock.Name))
                                        {
                                            dr["stock_name"] = SpotCache.Instance.Get(curStock.Code).Name;
                                        }

                                        dr["exchange_type"] = this.selectAccount.Share_type;
                                        dr["entrust_prop"] = "0";
                                        dr["entrust_bs"] = 2;
                                        dr["user_name"] = selectAccount.UserName;
                                        dr["asset_no"] = selectAccount.AssetNo;


                                        DataProtocolTool.AddProperty(dp, ds, userParam.AddTip("HKEx"));
                                        TORREBEX.Communication.SimpleEntrustESBMessage msg = new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.EntrustShareSell);
                                        msg.DataProtocol = dp;
                                        msg.CallReturn += null;
                                        // The reply handler shows a message, refreshes the models
                                        // and unfolds the trade warning panel when ErrorNo is 0,
                                        // shows ErrorInfo for any other code, and shows a message
                                        // when no reply message is passed in.
                                        new TORREBEX.Communication.TradeService(msg).SendAndReceive((d, dd) =>
                                        {
                                            if (d != null)
                                            {
                                                if (d.ErrorNo == 0)
                                                {
                                                    LJAsync.LaterDo((m1) =>
                                                    {
                                                        this.ShowLJMessageBox(result, SoundType.Default);

                                                        this.UpdateModels();
                                                        LayoutManager.Instance.ActiveAutoUnfoldWarPanel(WarningType.Trade);
                                                    }, null, 0);
                                                }
                                                else
                                                {
                                                    this.ShowMessageBox(d.ErrorInfo);
                                                }
                                            }
                                            else
                                            {
                                                this.ShowLJMessageBox(result, SoundType.Default);
                                            }
                                        }
                                        );

                                        // When isSellGenTrade is set, the same sell is also
                                        // registered with GenTradeManager. This step does not
                                        // depend on the entrust reply, since it sits outside the
                                        // reply handler.
                                        if (this.isSellGenTrade == true)
                                        {
                                            GenTradeModel gentrade;

                                            if (string.IsNullOrEmpty(curStock.Name))
                                            {
                                                gentrade = new GenTradeModel(curStock.Code, SpotCache.Instance.Get(curStock.Code).Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                            }
                                            else
                                            {
                                                gentrade = new GenTradeModel(curStock.Code, curStock.Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                            }

                                            // A GenTradeModel with the same stock code, time,
                                            // entrust type and price already in the list blocks
                                            // the add and shows a message instead, so each such
                                            // combination is registered once.
                                            if ((GenTradeManager.Instance.GenTradeModels.Where(g => g.StockCode == gentrade.StockCode && g.Time == gentrade.Time && g.TradeentrustType == gentrade.TradeentrustType && g.Price == gentrade.Price)).Count() > 0)
                                            {
                                                this.ShowMessageBox("已经存在相同条件的极速委托,为了避免您错过盘口的交易机会,请等待下次极速委托!");

                                            }
                                            else
                                            {
                                                GenTradeManager.Instance.AddGenTradeModel(gentrade);
                                            }
                                        }
                                    }

                                }
                                else if (u == ResultType.Cancel)
                                {
                                    // Cancel sends nothing from this callback.
                                    return;

                                    PriceTextBox.Price = temp;
                                    price = PriceTextBox.Text;

                                    DataProtocol dp = new DataProtocol();
                                    DataSet ds;
                                    if (T2Tool.BuildDataSet(dp, out ds))
                                    {
                                        DataTable dt = ds.Tables[0];
                                        DataRow dr = dt.Rows.Add();
                                        dr["entrust_amount"] = PriceTextBox.Amount;
                                        dr["entrust_price"] = PriceTextBox.Price;
                                        dr["stock_code"] = this.curStock.Code;
                                        dr["stock_name"] = curStock.Name;
                                        if (string.IsNullOrEmpty(curStock.Name))
                                        {
                                            dr["stock_name"] = SpotCache.Instance.Get(curStock.Code).Name;
                                        }
                                        dr["exchange_type"] = this.selectAccount.Share_type;
                                        dr["entrust_prop"] = "0";
                                        dr["entrust_bs"] = 2;
                                        dr["user_name"] = selectAccount.UserName;
                                        dr["asset_no"] = selectAccount.AssetNo;
                                        DataProtocolTool.AddProperty(dp, ds, userParam.AddTip("HKEx"));
                                        TORREBEX.Communication.SimpleEntrustESBMessage msg = new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.EntrustShareSell);
                                        msg.DataProtocol = dp;
                                        msg.CallReturn += null;
                                        new TORREBEX.Communication.TradeService(msg).SendAndReceive((d, dd) =>
                                        {
                                            if (d != null)
                                            {
                                                if (d.ErrorNo == 0)
                                                {
                                                    LJAsync.LaterDo((m1) =>
                                                    {
                                                        this.ShowLJMessageBox(result, SoundType.Default);

                                                        this.UpdateModels();
                                                        LayoutManager.Instance.ActiveAutoUnfoldWarPanel(WarningType.Trade);
                                                    }, null, 0);
                                                }
                                                else
                                                {
                                                    this.ShowMessageBox(d.ErrorInfo);
                                                }
                                            }
                                            else
                                            {
                                                this.ShowLJMessageBox(result, SoundType.Default);
                                            }
                                        }
                                        );

                                        if (this.isSellGenTrade == true)
                                        {

                                            GenTradeModel gentrade;

                                            if (string.IsNullOrEmpty(curStock.Name))
                                            {
                                                gentrade = new GenTradeModel(curStock.Code, SpotCache.Instance.Get(curStock.Code).Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                            }
                                            else
                                            {
                                                gentrade = new GenTradeModel(curStock.Code, curStock.Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                            }

                                            if ((GenTradeManager.Instance.GenTradeModels.Where(g => g.StockCode == gentrade.StockCode && g.Time == gentrade.Time && g.TradeentrustType == gentrade.TradeentrustType && g.Price == gentrade.Price)).Count() > 0)
                                            {
                                                this.ShowMessageBox("已经存在相同条件的极速委托,为了避免您错过盘口的交易机会,请等待下次极速委托!");

                                            }
                                            else
                                            {
                                                GenTradeManager.Instance.AddGenTradeModel(gentrade);
                                            }
                                        }
                                    }





                                }
                            },
                            (t) =>
                            {
                                SellViewModelDataLock.LockBiding.Signal();
                            });
                            // Only the first tick-aligned price opens a dialog; break ends the
                            // search so a single confirmation is shown per submission.
                            matched = true;
                            break;
                        }
                    }
                    // When no price within 0.1 above the typed one lands on the tick (tick 0.5
                    // with price 10.2 would need 0.3), no dialog opens and nothing is sent; the
                    // lock is released here so the next SubmitTrade is not left waiting.
                    if (!matched)
                    {
                        SellViewModelDataLock.LockBiding.Signal();
                    }
                }

                else
                {

                    // With a tick of 0 the typed price is confirmed and sent as it is, with no
                    // boundary search.
                    string result = "";

                    // Same confirm-and-send sequence as the tick-aligned branch, except that the
                    // price box is not rewritten before the row is filled.
                    LayoutManager.Instance.MessageBoxToUCOwner(this, new string[] { name + " 委托价:" + price + " 数量:" + Amount + " 余额:" + CanUseBalance.ToString(), "确定委托卖出吗?" }, UIFunc.ConfirmIcon, new JQButton[] { JQButton.OK, JQButton.Cancel }, title, 0, (u) =>
                    {
                        if (u == ResultType.OK)
                        {

                            DataProtocol dp = new DataProtocol();
                            DataSet ds;
                            if (T2Tool.BuildDataSet(dp, out ds))
                            {


                                DataTable dt = ds.Tables[0];

                                //取持仓账户
                                if (HoldTranAccountManager.Instance.TradeAccounts != null && HoldTranAccountManager.Instance.TradeAccounts.Count > 0)
                                {
                                    // As in the other branch, the last hold account whose
                                    // Share_type matches the stock becomes SelectAccount before
                                    // the row is filled.
                                    foreach (TradeAccountModel item in HoldTranAccountManager.Instance.TradeAccounts)
                                    {
                                        if (item.Share_type == this.curStock.Share_type)
                                        {
                                            this.SelectAccount = item;
                                        }
                                    }
                                }

                                DataRow dr = dt.Rows.Add();
                                dr["entrust_amount"] = PriceTextBox.Amount;
                                dr["entrust_price"] = PriceTextBox.Price;
                                dr["stock_code"] = this.curStock.Code;
                                dr["stock_name"] = curStock.Name;

                                if (string.IsNullOrEmpty(curStock.Name))
                                {
                                    dr["stock_name"] = SpotCache.Instance.Get(curStock.Code).Name;
                                }

                                dr["exchange_type"] = this.selectAccount.Share_type;
                                dr["entrust_prop"] = "0";
                                dr["entrust_bs"] = 2;
                                dr["user_name"] = selectAccount.UserName;
                                dr["asset_no"] = selectAccount.AssetNo;


                                DataProtocolTool.AddProperty(dp, ds, userParam.AddTip("HKEx"));
                                TORREBEX.Communication.SimpleEntrustESBMessage msg = new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.EntrustShareSell);
                                msg.DataProtocol = dp;
                                msg.CallReturn += null;
                                // Handles the reply the same way as the tick-aligned branch:
                                // success refreshes models and unfolds the trade warning panel,
                                // and an error shows ErrorInfo.
                                new TORREBEX.Communication.TradeService(msg).SendAndReceive((d, dd) =>
                                {
                                    if (d != null)
                                    {
                                        if (d.ErrorNo == 0)
                                        {
                                            LJAsync.LaterDo((m1) =>
                                            {
                                                this.ShowLJMessageBox(result, SoundType.Default);

                                                this.UpdateModels();
                                                LayoutManager.Instance.ActiveAutoUnfoldWarPanel(WarningType.Trade);
                                            }, null, 0);
                                        }
                                        else
                                        {
                                            this.ShowMessageBox(d.ErrorInfo);
                                        }
                                    }
                                    else
                                    {
                                        this.ShowLJMessageBox(result, SoundType.Default);
                                    }
                                }

                                );
                                // Registers the speed entrust with the same duplicate check on
                                // stock code, time, entrust type and price.
                                if (this.isSellGenTrade == true)
                                {

                                    GenTradeModel gentrade;

                                    if (string.IsNullOrEmpty(curStock.Name))
                                    {
                                        gentrade = new GenTradeModel(curStock.Code, SpotCache.Instance.Get(curStock.Code).Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                    }
                                    else
                                    {
                                        gentrade = new GenTradeModel(curStock.Code, curStock.Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                    }

                                    if ((GenTradeManager.Instance.GenTradeModels.Where(g => g.StockCode == gentrade.StockCode && g.Time == gentrade.Time && g.TradeentrustType == gentrade.TradeentrustType && g.Price == gentrade.Price)).Count() > 0)
                                    {
                                        this.ShowMessageBox("已经存在相同条件的极速委托,为了避免您错过盘口的交易机会,请等待下次极速委托!");

                                    }
                                    else
                                    {
                                        GenTradeManager.Instance.AddGenTradeModel(gentrade);
                                    }
                                }
                            }

                        }
                        else if (u == ResultType.Cancel)
                        {
                            return;
                            DataProtocol dp = new DataProtocol();
                            DataSet ds;
                            if (T2Tool.BuildDataSet(dp, out ds))
                            {
                                DataTable dt = ds.Tables[0];
                                DataRow dr = dt.Rows.Add();
                                dr["entrust_amount"] = PriceTextBox.Amount;
                                dr["entrust_price"] = PriceTextBox.Price;
                                dr["stock_code"] = this.curStock.Code;
                                dr["stock_name"] = curStock.Name;
                                if (string.IsNullOrEmpty(curStock.Name))
                                {
                                    dr["stock_name"] = SpotCache.Instance.Get(curStock.Code).Name;
                                }
                                dr["exchange_type"] = this.selectAccount.Share_type;
                                dr["entrust_prop"] = "0";
                                dr["entrust_bs"] = 2;
                                dr["user_name"] = selectAccount.UserName;
                                dr["asset_no"] = selectAccount.AssetNo;
                                DataProtocolTool.AddProperty(dp, ds, userParam.AddTip("HKEx"));
                                TORREBEX.Communication.SimpleEntrustESBMessage msg = new TORREBEX.Communication.SimpleEntrustESBMessage(TcpType.EntrustShareSell);
                                msg.DataProtocol = dp;
                                msg.CallReturn += null;
                                new TORREBEX.Communication.TradeService(msg).SendAndReceive((d, dd) =>
                                {
                                    if (d != null)
                                    {
                                        if (d.ErrorNo == 0)
                                        {
                                            LJAsync.LaterDo((m1) =>
                                            {
                                                this.ShowLJMessageBox(result, SoundType.Default);
                                                this.UpdateModels();
                                                LayoutManager.Instance.ActiveAutoUnfoldWarPanel(WarningType.Trade);
                                            }, null, 0);
                                        }
                                        else
                                        {
                                            this.ShowMessageBox(d.ErrorInfo);
                                        }
                                    }
                                    else
                                    {
                                        this.ShowLJMessageBox(result, SoundType.Default);
                                    }
                                }

                                );
                                if (this.isSellGenTrade == true)
                                {

                                    GenTradeModel gentrade;

                                    if (string.IsNullOrEmpty(curStock.Name))
                                    {
                                        gentrade = new GenTradeModel(curStock.Code, SpotCache.Instance.Get(curStock.Code).Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                    }
                                    else
                                    {
                                        gentrade = new GenTradeModel(curStock.Code, curStock.Name, this.PriceTextBox.Text, "委托卖出", TradePannelConfigManager.Instance.TradePannelConfig.TimeSpanTypeForSell, "OneNone");
                                    }

                                    if ((GenTradeManager.Instance.GenTradeModels.Where(g => g.StockCode == gentrade.StockCode && g.Time == gentrade.Time && g.TradeentrustType == gentrade.TradeentrustType && g.Price == gentrade.Price)).Count() > 0)
                                    {
                                        this.ShowMessageBox("已经存在相同条件的极速委托,为了避免您错过盘口的交易机会,请等待下次极速委托!");

                                    }
                                    else
                                    {
                                        GenTradeManager.Instance.AddGenTradeModel(gentrade);
                                    }
                                }
                            }
                        }
                    },
                    (t) =>
                    {
                        // Releases the lock when this confirmation closes, the same as the close
                        // callback in the tick-aligned branch.
                        SellViewModelDataLock.LockBiding.Signal();
                    });

                }
            }
            else
            {
                // Reached without waiting on the lock, so nothing is released here.
                LJAsync.LaterDo(u =>
                {
                    this.ShowLJMessageBox("请点击您所需的证券!");
                }, null, 0);
            }
        }

        #endregion

        #region update five data and square


        /// <summary>
        /// Rebuilds the five price bands, the chart and, when isFirst is false, the price boxes and
        /// tick list for stock. It returns at once unless stock.Code equals the code field, so
        /// quotes for other stocks are ignored.
        /// </summary>
        private void UpdataTimeAndFive(SpotData stock, bool isFirst)
        {
            if (stock.Code != code)
            {
                return;

            }
            decimal max = 0, min = 0, division = 0;
            GetMaxMin(stock, out max, out min, out division);
            // Each band is one fifth of division above min: with min 9.50 and division 1.00, the
            // edges are 9.70, 9.90, 10.10 and 10.30 before formatting.
            decimal v1 = division / 5;
            decimal v2 = v1 * 2;
            decimal v3 = v1 * 3;
            decimal v4 = v1 * 4;
            decimal prevClosePrice = stock.PrevClosePrice;
            // Position of the previous close within the range: with previous close 10.00, min 9.50
            // and division 1.00 this is 0.5. It is 0 when there is no previous close or division
            // is 0, so the loop over widths below is skipped.
            decimal prevClosepricepercent = (prevClosePrice > 0 && division != 0) ? (prevClosePrice - min) / division : 0m;
            decimal prev = prevClosePrice;
            string minStr = this.FormatPriceToString(stock.Security_type, min, stock.NewPrice, stock.PrevClosePrice);
            string v1Str = this.FormatPriceToString(stock.Security_type, min + v1, stock.NewPrice, stock.PrevClosePrice);
            string v2Str = this.FormatPriceToString(stock.Security_type, min + v2, stock.NewPrice, stock.PrevClosePrice);
            string v3Str = this.FormatPriceToString(stock.Security_type, min + v3, stock.NewPrice, stock.PrevClosePrice);
            string v4Str = this.FormatPriceToString(stock.Security_type, min + v4, stock.NewPrice, stock.PrevClosePrice);
            string maxStr = this.FormatPriceToString(stock.Security_type, max, stock.NewPrice, stock.PrevClosePrice);
            decimal v1V, v2V, v3V, v4V;
            this.SetPriceChart(prevClosePrice, stock.NewPrice);

            // The edges are parsed back from their formatted text, so the width sums below use the
            // rounded values the panel shows rather than the exact fifths.
            v1V = decimal.Parse(v1Str);
            v2V = decimal.Parse(v2Str);
            v3V = decimal.Parse(v3Str);
            v4V = decimal.Parse(v4Str);
            //买价卖价
            if (!isFirst)
            {
                // Only non-first updates touch the entrust prices and the price boxes. The panel
                // background is redPrice above the previous close, greenPrice below it, and
                // normalLine when equal.
                this.UpdateBuySellEntrustPrice(stock.Fives, new decimal[] { stock.NewPrice, stock.PrevClosePrice }, stock);


                var rs1 = stock.NewPrice > stock.PrevClosePrice;
                var rs2 = stock.NewPrice < stock.PrevClosePrice;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SellViewModelData.EntrustSellWindow.stackPanel_EntrustPrice.SetValue(StackPanel.BackgroundProperty, rs1 ? this.redPrice : (rs2 ? this.greenPrice : this.normalLine));

                    SellViewModelData.EntrustSellWindow.text_PriceF.SetValue(TextBox.TextProperty, this.FormatPriceToString(stock.Security_type, stock.NewPrice, stock.NewPrice, stock.PrevClosePrice));

                    SellViewModelData.EntrustSellWindow.text_Price.SetValue(TextBox.TextProperty, this.FormatPriceToString(stock.Security_type, stock.NewPrice, stock.NewPrice, stock.PrevClosePrice));

                }));
            }

            // Each width is 1 minus the band's rise over division: with edges 9.70 and 9.90 and
            // division 1.00, r2WidthPer becomes 0.80. A band that does not rise keeps the width
            // left by the previous call, and a division of 0 changes none of them.
            if (Math.Abs(division) > 0.0m)
            {
                if (v1V > prev)
                {
                    r1WidthPer = (1) - ((v1V - prev) / division);
                }

                if (v2V > v1V)
                {

                    r2WidthPer = (1) - ((v2V - v1V) / division);
                }

                if (v3V > v2V)
                {
                    r3WidthPer = (1) - ((v3V - v2V) / division);
                }

                if (v4V > v3V)
                {
                    r4WidthPer = (1) - ((v4V - v3V) / division);
                }
                if (max > v4V)
                {
                    r5WidthPer = (1) - ((max - v4V) / division);
                }
            }

            // Walks r1 to r5 in order, raising the running value to any width above it and zeroing
            // that width. Starting at 0.5, an r2 of 0.80 lifts the running value to 0.80 and sets
            // r2 to 0, and a later r3 of 0.80 is then left as it is.
            if (prevClosepricepercent > 0)
            {
                if (r1WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r1WidthPer;
                    r1WidthPer = 0;
                }
                if (r2WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r2WidthPer;
                    r2WidthPer = 0;
                }
                if (r3WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r3WidthPer;
                    r3WidthPer = 0;
                }
                if (r4WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r4WidthPer;
                    r4WidthPer = 0;
                }
                if (r5WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r5WidthPer;
                    r5WidthPer = 0;
                }
            }

            // The formatted edges, max, min and previous close are written through
            // SetPropertyValue with an empty property name into their backing fields.
            this.SetPropertyValue<string>(string.Empty, ref maximumDifference, maxStr);
            this.SetPropertyValue<string>(string.Empty, ref minimumDifference, minStr);
            this.SetPropertyValue<string>(string.Empty, ref firstDifference, v1Str);
            this.SetPropertyValue<string>(string.Empty, ref secondDifference, v2Str);
            this.SetPropertyValue<string>(string.Empty, ref thirdDifference, v3Str);
            this.SetPropertyValue<string>(string.Empty, ref fourDifference, v4Str);
            this.SetPropertyValue<string>(string.Empty, ref prevClose, this.FormatPriceToString(stock.Security_type, prevClosePrice, stock.NewPrice, stock.PrevClosePrice));

            #region 分时和时间
            if (this.lstTime == null)
            {
                this.lstTime = new ObservableCollection<TransactionInfo>();
            }
            //分时
            if (!isFirst)
            {
                // With an empty Falls, Any never evaluates the predicate and the method returns
                // here; with items, the last one compares against its own Time, so the loop below
                // runs.
                if (!stock.Falls.Any(u => u.Time >= stock.Falls[stock.Falls.Count - 1 >= 0 ? stock.Falls.Count - 1 : 0].Time))
                {
                    return;
                }

                TransactionInfo tran;

                foreach (var item in stock.Falls)
                {
                    // Tick records are matched on Datetime, so a record already in lstTime is
                    // skipped and each Datetime is added once.
                    if (this.lstTime.Any(u => u.Datetime == item.Datetime))
                    {
                        continue;
                    }
                    else
                    {
                        string val = "";
                        // With DecimalFlag 2 the quantity is shown as its plain number; otherwise
                        // MyConverter.ConverQuatity formats it.
                        if (stock.DecimalFlag == 2)
                        {
                            val = item.Qty.ToString();
                        }
                        else
                        {
                            val = MyConverter.ConverQuatity(item.Qty, false);
                        }

                        // Every record added in this pass is stamped with the stock's current
                        // NewPrice, not a price of its own.
                        tran = new TransactionInfo(item.Datetime, stock.NewPrice.ToString(), val, item.Flag, false);
                        this.lstTime.Add(tran);
                        publisher.Call(tran);
                        // tt takes longTime before the increment: with longTime 5, WriteLong
                        // receives 5 and longTime becomes 6.
                        long tt = this.longTime++;
                        this.WriteLong<long>(tt);
                    }
                }
            }
            #endregion

        }

        /// <summary>
        /// Does the same band, chart, price-box and tick-list work as UpdataTimeAndFive. It also
        /// writes a trace entry for a quote with an empty code, and it parses the band edges after
        /// queuing the price-box update instead of before drawing the chart.
        /// </summary>
        private void UpdatePirce(SpotData stock, bool isFirst)
        {
            if (string.IsNullOrEmpty(stock.Code))
            {
                // The trace is written and the method carries on; an empty code only gets past the
                // next check when the code field is also empty.
                Alnonex.Framework.H5Common.LogHelper.WriteTraceLayout(string.Empty, string.Empty, "");
            }

            // Quotes for stocks other than the code field are ignored here, just as in
            // UpdataTimeAndFive.
            if (stock.Code != code)
            {
                return;
            }
            decimal max = 0, min = 0, division = 0;
            GetMaxMin(stock, out max, out min, out division);
            decimal v1 = division / 5;
            decimal v2 = v1 * 2;
            decimal v3 = v1 * 3;
            decimal v4 = v1 * 4;
            decimal prevClosePrice = stock.PrevClosePrice;
            // Same position of the previous close within the range as in UpdataTimeAndFive: 0 when
            // there is no previous close or division is 0.
            decimal prevClosepricepercent = (prevClosePrice > 0 && division != 0) ? (prevClosePrice - min) / division : 0m;
            decimal prev = prevClosePrice;
            string minStr = this.FormatPriceToString(stock.Security_type, min, stock.NewPrice, stock.PrevClosePrice);
            string v1Str = this.FormatPriceToString(stock.Security_type, min + v1, stock.NewPrice, stock.PrevClosePrice);
            string v2Str = this.FormatPriceToString(stock.Security_type, min + v2, stock.NewPrice, stock.PrevClosePrice);
            string v3Str = this.FormatPriceToString(stock.Security_type, min + v3, stock.NewPrice, stock.PrevClosePrice);
            string v4Str = this.FormatPriceToString(stock.Security_type, min + v4, stock.NewPrice, stock.PrevClosePrice);
            string maxStr = this.FormatPriceToString(stock.Security_type, max, stock.NewPrice, stock.PrevClosePrice);
            this.SetPriceChart(prevClosePrice, stock.NewPrice);
            //买价卖价
            if (!isFirst)
            {
                this.UpdateBuySellEntrustPrice(stock.Fives, new decimal[] { stock.NewPrice, stock.PrevClosePrice }, stock);


                var rs1 = stock.NewPrice > stock.PrevClosePrice;
                var rs2 = stock.NewPrice < stock.PrevClosePrice;
                Dispatcher.BeginInvoke(new Action(() =>
                {

                    SellViewModelData.EntrustSellWindow.stackPanel_EntrustPrice.SetValue(StackPanel.BackgroundProperty, rs1 ? this.redPrice : (rs2 ? this.greenPrice : this.normalLine));

                    SellViewModelData.EntrustSellWindow.text_PriceF.SetValue(TextBox.TextProperty, this.FormatPriceToString(stock.Security_type, stock.NewPrice, stock.NewPrice, stock.PrevClosePrice));

                    SellViewModelData.EntrustSellWindow.text_Price.SetValue(TextBox.TextProperty, this.FormatPriceToString(stock.Security_type, stock.NewPrice, stock.NewPrice, stock.PrevClosePrice));

                }));
            }
            decimal v1V, v2V, v3V, v4V;

            // The parsed edges are the rounded, displayed values, so the widths below match what
            // the panel shows.
            v1V = decimal.Parse(v1Str);
            v2V = decimal.Parse(v2Str);
            v3V = decimal.Parse(v3Str);
            v4V = decimal.Parse(v4Str);

            // Widths follow the same rule as in UpdataTimeAndFive: 1 minus a rising band's span
            // over division, and a non-rising band keeps its earlier width.
            if (Math.Abs(division) > 0.0m)
            {
                if (v1V > prev)
                {
                    r1WidthPer = (1) - ((v1V - prev) / division);
                }

                if (v2V > v1V)
                {

                    r2WidthPer = (1) - ((v2V - v1V) / division);
                }

                if (v3V > v2V)
                {
                    r3WidthPer = (1) - ((v3V - v2V) / division);
                }

                if (v4V > v3V)
                {
                    r4WidthPer = (1) - ((v4V - v3V) / division);
                }
                if (max > v4V)
                {
                    r5WidthPer = (1) - ((max - v4V) / division);
                }
            }

            // Same running-maximum pass as in UpdataTimeAndFive: any width above the running value
            // replaces it and is set to 0.
            if (prevClosepricepercent > 0)
            {
                if (r1WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r1WidthPer;
                    r1WidthPer = 0;
                }
                if (r2WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r2WidthPer;
                    r2WidthPer = 0;
                }
                if (r3WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r3WidthPer;
                    r3WidthPer = 0;
                }
                if (r4WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r4WidthPer;
                    r4WidthPer = 0;
                }
                if (r5WidthPer > prevClosepricepercent)
                {
                    prevClosepricepercent = r5WidthPer;
                    r5WidthPer = 0;
                }
            }

            // The labels are published through SetPropertyValue with an empty property name, the
            // same way UpdataTimeAndFive publishes them.
            this.SetPropertyValue<string>(string.Empty, ref maximumDifference, maxStr);
            this.SetPropertyValue<string>(string.Empty, ref minimumDifference, minStr);
            this.SetPropertyValue<string>(string.Empty, ref firstDifference, v1Str);
            this.SetPropertyValue<string>(string.Empty, ref secondDifference, v2Str);
            this.SetPropertyValue<string>(string.Empty, ref thirdDifference, v3Str);
            this.SetPropertyValue<string>(string.Empty, ref fourDifference, v4Str);
            this.SetPropertyValue<string>(string.Empty, ref prevClose, this.FormatPriceToString(stock.Security_type, prevClosePrice, stock.NewPrice, stock.PrevClosePrice));

            #region 分时和时间
            if (this.lstTime == null)
            {
                this.lstTime = new ObservableCollection<TransactionInfo>();
            }
            //分时
            if (!isFirst)
            {
                // An empty Falls returns here, just as in UpdataTimeAndFive, because Any never
                // evaluates the predicate on an empty list.
                if (!stock.Falls.Any(u => u.Time >= stock.Falls[stock.Falls.Count - 1 >= 0 ? stock.Falls.Count - 1 : 0].Time))
                {
                    return;
                }

                TransactionInfo tran;

                foreach (var item in stock.Falls)
                {
                    // Records already in lstTime with the same Datetime are skipped, so repeated
                    // quotes do not add duplicate rows.
                    if (this.lstTime.Any(u => u.Datetime == item.Datetime))
                    {
                        continue;
                    }
                    else
                    {
                        string val = "";
                        if (stock.DecimalFlag == 2)
                        {
                            val = item.Qty.ToString();
                        }
                        else
                        {
                            val = MyConverter.ConverQuatity(item.Qty, false);
                        }

                        // Each new record uses the stock's current NewPrice and is both appended
                        // to lstTime and passed to publisher.Call.
                        tran = new TransactionInfo(item.Datetime, stock.NewPrice.ToString(), val, item.Flag, false);
                        this.lstTime.Add(tran);
                        publisher.Call(tran);
                        // longTime is advanced once for each appended record, and WriteLong gets
                        // the value before the increment.
                        long tt = this.longTime++;
                        this.WriteLong<long>(tt);
                    }
                }
            }
            #endregion

        }

        #endregion

    }
}
