/*
 * Backs a buy/sell order-entry screen: bindable properties carry the form state (account, amount,
 * price limits, delivery places, batch split settings), and the five query panels are reached
 * through static fields that every instance shares. Quote updates keep the last traded price and
 * pass each snapshot to the shared five-position view model, and a change of the selected code
 * recomputes the enable amount. DoEntrust places one order: it validates the order through
 * BuySellConfig for this view model's BizId, sends it with the primary user's token through
 * JY2001Cls, and reports the server's answer back to the caller.
 */
using System;
using System.Collections.Generic;
using COM.Model;
using Alnonex.Framework.H5Common;
using H5SDK.Connection;
using Privirio.Continuous.Query;
using System.Windows;
using Alnonex.Framework.H5Service;
using System.Collections.ObjectModel;
using PRIVIRIO.Controls.Dialog;
using System.Windows.Controls;
using COM.Interface;
using COM.XmlOperate;
using Privirio.Continuous.Config;
using Privirio.Continuous.T2.Trade.Data;
using Privirio.Continuous.T2;
using TORREBEX.Communication;
using System.Data;
using Privirio.Continuous.T2.BizFacility;
using System.Timers;
using System.Threading.Tasks;
using System.Windows.Threading;
namespace Privirio.Continuous.VMBase
{
    public partial class BuySellViewModel : TradeViewModelBase, ITradeFunc, ITradeEntrust
    {
        //查询部分
        private static HoldQueryViewModel holdQueryViewMode;
        /// <summary>
        /// These query view models are static, so every BuySellViewModel instance and every view
        /// bound to one of them works with the same panel objects.
        /// </summary>
        private static RevokeQueryViewModel revokeQueryViewMode;
        private static AssetQueryViewModel assetQueryViewModel;
        private static EntrustQueryViewModel entrustQueryViewModel;
        private static DealQueryViewModel dealQueryViewModel;
        /// <summary>
        /// Created once in the static constructor and shared by all instances, like the query view
        /// models above.
        /// </summary>
        private static COM.Model.GoodsInfo goodsinfo;
        /// <summary>
        /// The instance properties only read the static fields, so a binding on any instance sees
        /// the same object, and there are no setters to replace one per instance.
        /// </summary>
        public HoldQueryViewModel HoldQueryVM { get { return holdQueryViewMode; } }

        public RevokeQueryViewModel RevokeQueryVM { get { return revokeQueryViewMode; } }
        public AssetQueryViewModel AssetQueryVM { get { return assetQueryViewModel; } }
        public EntrustQueryViewModel EntrustQueryVM { get { return entrustQueryViewModel; } }
        public DealQueryViewModel DealQueryVM { get { return dealQueryViewModel; } }

        /// <summary>
        /// Compared with "1" in DoEntrust to choose the buy or sell wording of the success message.
        /// It shares its name with the EntrustDirection enum that DoEntrust casts to; in a cast, C#
        /// resolves the name to the type, not to this property.
        /// </summary>
        public string EntrustDirection { get; set; }
        /// <summary>
        /// Starts as true for every new instance until a caller sets it.
        /// </summary>
        public bool IsLocalEntrust { get; set; } = true;
        public string IsBatchEntrust { get; set; }

        public string MarkOrTransfer { get; set; }

        public string Trans_Mark { get; set; }

        private int delivery_check_num = 0;
        public ObservableCollection<EntrustInfoModel> entrustList;
        public ObservableCollection<EntrustConfirmModel> entrustConfirmList;

        public ObservableCollection<DeliveryPlaceModelData> deliveryplaceListShow { get; set; }
        public ObservableCollection<DeliveryPlaceModelData> checkDeliveryplaceListShow { get; set; }

        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher (UI) thread, unlike the
        /// System.Timers.Timer declared further down.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timeTimer_test;

        private COM.Model.Stock curStock;

        private decimal amount;
        /// <summary>
        /// Amount is the only property here whose setter calls Notify. The auto-properties and
        /// TotalVol do not raise a change notification, so a bound view will not refresh when code
        /// assigns them.
        /// </summary>
        public decimal Amount { get { return amount; } set { amount = value; Notify("Amount"); } }
        public decimal MinDeliveryAmount { get; set; }
        public int SplitNumber { get; set; }
        public decimal PriceIncrement { get; set; }
        public double TimeInterval { get; set; }
        public bool IsStop { get; set; }
        private string marketId;

        public TradeAccountModel SelectAccount { get; set; }
        public List<TradeAccountModel> TradeAccount { get; set; }
        private ObservableCollection<COM.Model.TradeModel.HangPreBuyModel> lstPreBuy;
        public int ReportableQuantity1;

        public ObservableCollection<COM.Model.TradeModel.HangPreBuyModel> LstPreBuy
        {
            get { return lstPreBuy; }
            set { lstPreBuy = value; }
        }
        private object pricelock = new object();

        public TabID CurrentTab { get; set; }


        public TabHoldID CurrentHoldTab { get; set; }

        public decimal MinimumExchangeAmount { get; set; }
        public decimal MinimumSpread { get; set; }
        public string DecimalDigits { get; set; }
        public decimal UpPrice { get; set; }
        public decimal DownPrice { get; set; }
        public decimal CanUseBalance { get; set; }
        public int ReportableQuantity { get; set; }
        public int ReportableQuantityBuy { get; set; }
        public int ReportableQuantitySell { get; set; }

        public decimal TransMatch { get; set; }

        public string DeliveryPlace { get; set; }
        /// <summary>
        /// 是否显示五档行情
        /// </summary>
        public System.Windows.Visibility IsShowFiveQuoterPnl { get; set; }

        /// <summary>
        /// 是否显示成交细节表格
        /// </summary>
        public System.Windows.Visibility IsShowDealDetailPanel { get; set; }

        private ObservableCollection<COM.Model.TransactionInfo> lstTime;
        public ObservableCollection<COM.Model.TransactionInfo> LstTime
        {
            get { return lstTime; }
            set { lstTime = value; }
        }

        public void LoadPage()
        {
        }

        /// <summary>
        /// 最新价
        /// </summary>
        private decimal latestPrice = 0;

        private void timer_Tick_test(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Backing delegate for CanExecuteChanged. The explicit add and remove accessors combine
        /// handlers into it and remove them from it.
        /// </summary>
        private EventHandler n;
        public event EventHandler CanExecuteChanged
        {
            add { n += value; }
            remove { n -= value; }
        }

        public DateTime startTime=System.DateTime.MinValue;
        public string strTransDescInfo = "";

        private decimal totalVol;
        public decimal TotalVol
        {
            get
            {
                return totalVol;
            }
            set
            {
                totalVol = value;
            }
        }

        private object lockobj = new object();

        public void SubmitTrade(object obj)
        {
        }

        private void waitEntrustReturn()
        {
        }

        public void GetDeliveryPlace()
        {
        }
        private void GetTransDescInfo()
        {
        }

        #region

        private void CallTransDescInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        #endregion

        private void GetBalance()
        {
        }

        private void CallbackBalance(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        public bool GetTransMarkInfo2(ref SwapFeeMode mode)
        {
            return true;
        }
        public void GetEnableAmount()
        {
        }

        private void CallbackMaxbuy(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        public void resetInput()
        {
        }

        public void addToCustomQuotation()
        {
        }

        #region ITradeEntrust

        private void doEntrustSubmit(Object obj)
        {
        }
        private void doBatchEntrustSubmit(Object obj)
        {
        }

        private void doBatchEntrustSubmitAsyn(Object obj)
        {
        }

        private void DoAnsyEntrust()
        {
        }

        protected void StartTimer()
        {
        }

        public void StopTimer()
        {
        }

        /// <summary>
        /// 发送委托到服务器
        /// </summary>
        /// <returns></returns>
        public Task SendEntrust()
        {
            return null;
        }

        private void TimerEntrsut_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        private void deleteSelect(Object obj)
        {
        }


        private void SelectCancel(Object obj)
        {
        }
        private void UnSelectAll()
        {
        }
        private void ReverseAll()
        {
        }
        private void SelectAll()
        {
        }
        /// <summary>
        /// Places a single order for entrustModel and returns true only when the server reports
        /// success; resultStr carries the server's answer (the order number, or the rejection). isShowErrorDialog is
        /// not read here.
        /// </summary>
        public bool DoEntrust(EntrustInfoModel entrustModel, bool isShowErrorDialog, out string resultStr)
        {
            // When CheckEntrust rejects the order, resultStr stays empty, so the caller gets false
            // with no message in that case.
            resultStr = "";
            // The check is keyed by this view model's BizId. If it fails, no request object is
            // created and nothing is sent.
            if (!BuySellConfig.CheckEntrust(this.BizId, entrustModel)) return false;

            // Each call builds a new request object from the primary user's token.
            JY2001Cls JY2001Obj = new JY2001Cls(AccountConfig.primaryUser.Token);

            // Code, price and amount come from entrustModel. Direction and price type are looked
            // up in BuySellConfig.directDic and isLimitDic by (int)BizId, cast to the
            // EntrustDirection and SysPriceType enums, and sent as the enum member names produced
            // by ToString. Changing the BizId of this view model therefore changes both the side
            // and the price type of every order it sends.
            JY2001MX jY200MX = JY2001Obj.QueryEntrust(AccountConfig.primaryUser.UserCode, AccountConfig.primaryUser.MarketCode
                        , entrustModel.Code, ((EntrustDirection)BuySellConfig.directDic[(int)this.BizId]).ToString(), ((SysPriceType)BuySellConfig.isLimitDic[(int)this.BizId]).ToString(), entrustModel.Price, entrustModel.Amount);
            // Any status other than Success counts as a failure, and the server's Info text
            // becomes the message handed back.
            if (jY200MX.entrustSystatus != EnumT2Status.Success)
            {
                resultStr = jY200MX.Info;
                return false;
            }

            // On success Info is passed out as well, so callers read resultStr in both outcomes.
            resultStr = jY200MX.Info;
            // The count in the message is fixed at 1 because this method sends one order. The
            // wording is the buy text when EntrustDirection.EQU("1") is true and the sell text
            // otherwise.
            if (DialogHelper.CreateErrorPrompt(string.Format("您已成功委托{0}条{1}记录", 1, this.EntrustDirection.EQU("1") ? "买入" : "卖出")))
            {
                // RequestSuccess is called only when the prompt returns true. The order has
                // already been accepted at this point, and the method returns true either way.
                JY2XXX.RequestSuccess(() => 1);
            }
            return true;
        }

        #endregion

        public void RefreshInfo()
        {
        }
        /// <summary>
        /// The runtime runs the static constructor once, before the first instance is created or
        /// any static member is used. It creates goodsinfo and then calls InitQueryViewModels.
        /// </summary>
        static BuySellViewModel()
        {
            goodsinfo = new COM.Model.GoodsInfo();
            InitQueryViewModels();
        }
        public BuySellViewModel()
            : base()
        {
        }

        public void ServerInit_Success(object sender, EventArgs e)
        {

        }
        #region  Frm页面内容

        private void RefrshLoginInfo(EventArgs arg)
        {
        }
        private void RefrshWithdraw(EventArgs arg)
        {
        }
        private void RefrshDelivery(EventArgs arg)
        {
        }
        private void RefreshTradeAccount(EventArgs arg)
        {
        }
        private void SetMarketInfo()
        {
            
        }


        public void initLayout()
        {
        }

        public void RefreshEnabledInfo()
        {
        }

        public void Refresh()
        {
        }

        public void UnLoadPage()
        {
        }


        /// <summary>
        /// Each change of the selected code triggers RefreshEnableAmount. The code argument itself
        /// is not passed on.
        /// </summary>
        protected override void OnCodeChange(string code)
        {
            RefreshEnableAmount();
        }



        private void RefreshDeliveryData(string code)
        {

        }

        private void SetTotalVol(string code)
        {
        }

        #endregion

        /// <summary>
        /// The stock argument is not used here: the method only calls InitFivePostion on the
        /// singleton five-position view model.
        /// </summary>
        protected override void InitTransactionAndFiveQuotation(COM.Model.Stock stock)
        {
            PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().InitFivePostion();
        }
        protected override void updateTransactionAndFiveQuotation(SpotData stock, bool isFirst = false)
        {
            // latestPrice is overwritten by every update before the snapshot goes to the
            // singleton's UpdataUI, so it always holds the most recent NewPrice received. isFirst
            // is not read.
            latestPrice = stock.NewPrice;
            PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().UpdataUI(stock);
        }
        #region 实现ICommand接口
        private void OnMarketIdChange(string value)
        {
        }
        public override bool Export2Excel(string file, out string result)
        {
            result = "导出Excel成功！";
            return true;
        }
        public override bool CanExport()
        {
            return true;
        }

        #endregion
        #region 按钮点击函数
        public void Execute(object parameter)
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public void DgLinkClick(Object obj, string type)
        {
        }
        /// <summary>
        /// Backing fields for the four command properties below. Those properties have getters
        /// only, so these fields are the only place the commands can be assigned.
        /// </summary>
        private UserCommand selectCmd;
        private UserCommand deleteCmd;
        private UserCommand doEntrustCmd;
        private UserCommand doBatchEntrustCmd;

        public UserCommand SelectCmd
        {
            get
            {
                return selectCmd;
            }
        }
        public UserCommand DeleteCmd
        {
            get
            {
                return deleteCmd;
            }
        }
        public UserCommand DoEntrusstCmd
        {
            get
            {
                return doEntrustCmd;
            }
        }
        public UserCommand DoBatchEntrusstCmd
        {
            get
            {
                return doBatchEntrustCmd;
            }
        }

        #endregion

        #region 响应委托单选框改变

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI thread. Code
        /// in its handler must therefore reach bound collections and view state through the
        /// dispatcher.
        /// </summary>
        private System.Timers.Timer timerEntrsut;

        /// <summary>
        /// 委托任务
        /// </summary>
        protected System.Threading.Tasks.Task[] taskSend;

        /// <summary>
        /// 委托主控计数
        /// </summary>
        private int entrustCount = 0;

        /// <summary>
        /// 委托成功计数
        /// </summary>
        private int successCount = 0;

        /// <summary>
        /// 委托撤回
        /// </summary>
        public bool DoRevokeEntrust(EntrustInfoModel entrustModel, bool isShowErrorDialog)
        {
            return true;
        }
        #endregion

        #region 输入响应
        private WaitForm waitForm;

        public void revokeRefresh()
        {
        }

        public void entrustRefresh()
        {
        }
        #endregion
    }
}
