/*
 * Drives an entrust detail dialog. The constructor is built from an EntrustInfoModel and fixes the
 * direction from TradeMethod. It queues a goods-info request and selects the first trade account.
 * Selecting an account sends a second request whose callback sets MaxAmount, MinAmount,
 * EntrustAmount and EnableOK. Trans_Mark, derived from RESERVE_FUNDS, chooses the branch: when
 * true, the enable-amount request runs and TraJSWT sends the order; when false, the
 * advance-delivery-date request runs and BJJSWT sends it. The check, message and focus members
 * serve the implemented dialog interfaces, and RefreshCurrent hands control back to the caller's
 * action.
 */
namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    using COM.Model;
    using COM.Model.Enum;
    using TORREBEX.Communication;
    using TORREBEX.WPF.Core;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Windows;
using COM.T2;
using COM.XmlOperate;
using COM.TradeCore;

    public partial class EntrustDetailViewModel : ViewModelBase, ISendEntrust, IXHTYCheckInput, ICheckInput, IXHTYSetFocus, ISetTradeFocus
    {
        private bool canContinue;
        private bool isBuy;
        private bool isOK;
        private bool m_isMulty = false;
        /// <summary>
        /// Kept only so DelistGood can pass the original model to the delist message dialog.
        /// </summary>
        private EntrustInfoModel targetModel;
        private System.Action _action;
        /// <summary>
        /// Holds "买入" or "卖出", chosen in the constructor from TradeMethod. It is sent with the
        /// enable-amount and delivery-date requests, passed to QutoHqBas.DirExists and shown in the
        /// confirmation text.
        /// </summary>
        private string EntrustDirection = "";
        private string trans_Mark = "";
        /// <summary>
        /// Caps the starting quantity in both quantity callbacks. Neither callback lets
        /// EntrustAmount start above it.
        /// </summary>
        public int RemainAmount = 0;
        private UserCommand cmdDelist = null;

        /// <summary>
        /// Step order matters here. GetGoodInfo is queued before any account is selected. Assigning
        /// SelectAccount from LstAccount[0] then runs OnSelectAccountChange, which sends the second
        /// request. With an empty account list no account is chosen and only the goods-info request
        /// goes out.
        /// </summary>
        public EntrustDetailViewModel(EntrustInfoModel model, string entrsutWay, Action action, bool isMulty = false, int totalAmount = 0)
        {
            // Trans_Mark is true only when RESERVE_FUNDS is exactly "0". It then selects the "转账："
            // label, otherwise "标连：".
            this.Trans_Mark = (QutoHqBas.QutoHqBasModels.RESERVE_FUNDS == "0") ? true : false;
            this.MarkOrTransfer = (this.Trans_Mark) ? "转账：" : "标连：";

            // IsTransfer is false only when FundInfos exists and needDeposit is set. IsMaker is
            // always its opposite.
            this.IsTransfer = ((BaseInfo.FundInfos != null) && BaseInfo.FundInfos.needDeposit) ? false : true;
            this.IsMaker = !this.IsTransfer;
            this.targetModel = model;
            //判断是否是转让品种
            this.IsNoName = !this.Trans_Mark;
            this.StockCode = model.StockCode;
            this.StockName = model.StockName;
            this.m_isMulty = isMulty;
            this._action = action;
            this.EntrustAmount = Convert.ToInt32(model.EntrustAmount);
            // RemainAmount comes from the caller's total when one is given, otherwise from the
            // model; MaxAmount is set later by the quote callbacks.
            RemainAmount = (totalAmount > 0) ? totalAmount : this.EntrustAmount;
            // isBuy is computed once here. Later changes to the model's TradeMethod are not seen
            // by the callbacks or checks.
            this.isBuy = model.TradeMethod == PartType.买入.ToString();

            this.cmdDelist = new UserCommand(DelistGood);
            if (model.TradeMethod == PartType.买入.ToString())
            {
                this.DelistAmount = 0;
                EntrustDirection = "买入";
            }
            else
            {
                EntrustDirection = "卖出";
                // For a sell, DelistAmount comes from the model's ExtendContent entry keyed by
                // HOLD_BULK, converted to int with Convert.ChangeType. For a buy it stays 0.
                this.DelistAmount = (int)Convert.ChangeType(model.ExtendContent[OrderAmountObjectExtendedProperties.HOLD_BULK.ToString()], typeof(int));
            }
            this.EnableOK = true;

            // The properties below are plain auto-properties, so these explicit notifications are
            // the only way bindings learn their initial values.
            base.OnPropertyChanged("AdvanceDeliveryDateListShow");
            base.OnPropertyChanged("StockName");
            base.OnPropertyChanged("StockCode");
            base.OnPropertyChanged("LstAccount");
            base.OnPropertyChanged("EnableOK");
            this.FocusAmount = true;
            // A null BaseInfo.LstTradeAccount is replaced by an empty list, so the Count checks
            // below and in DelistGood cannot hit null.
            this.LstAccount = (BaseInfo.LstTradeAccount==null)?new List<TradeAccountModel>():BaseInfo.LstTradeAccount;
            GetGoodInfo(model.StockCode);
            if (this.Trans_Mark)
            {
                this.IsShowAdvanceDeliveryDate = false;
                if (this.SelectAccount == null)
                {
                    if (this.LstAccount.Count > 0)
                        this.SelectAccount = this.LstAccount[0];
                }
                else
                {
                    GetEnableAmount();
                }
            }
            else
            {
                this.IsShowAdvanceDeliveryDate = true;
                if (this.SelectAccount == null)
                {
                    if (this.LstAccount.Count > 0)
                        this.SelectAccount = this.LstAccount[0];
                }
                else
                {
                    GetAdvanceDeliveryDate();
                }
            }
        }


        /// <summary>
        /// Called from the SelectAccount setter after the new account is stored, so the request
        /// built here reads the new account.
        /// </summary>
        private void OnSelectAccountChange(TradeAccountModel value)
        {
            if (this.Trans_Mark)
            {
                GetEnableAmount();
            }
            else
            {
                GetAdvanceDeliveryDate();
            }
        }

        /// <summary>
        /// MRKT_OPT_FLG is the numeric character code of the code's first character. For example, a
        /// code starting with '4' gives "52". An empty code throws at code[0]. The reply arrives in
        /// CallbackGoodInfo.
        /// </summary>
        private void GetGoodInfo(string code)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("DSC_INDX", code);
            dic.Add("MRKT_OPT_FLG", ((int)code[0]).ToString());
            SbNodeCMD scmd = new SbNodeCMD(CallbackGoodInfo, dic, 7501);
            SbNodeSendManager.AddCmdToQueue(scmd);
        }

        private void CallbackGoodInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            var lstHeader = esbmsg.GetFieldHead();
            var lstData = esbmsg.GetFieldItem();
            int iResult, iTempAmount;

            // Only the first row is read. MAX_QTY becomes both MaxAmount and MinAmount, and an
            // empty result sets both to 0.
            if (dataTable.Rows.Count > 0)
            {
                this.MaxAmount = (int)Convert.ChangeType(DataTableOperator.GetEntrustValue(0, "MAX_QTY", dataTable), typeof(int));
                this.MinAmount = this.MaxAmount;
            }
            else
            {
                this.MaxAmount = 0;
                this.MinAmount = 0;
            }
            // iResult caps the starting quantity at both the remaining amount and the quoted
            // maximum; RemainAmount is set in the constructor from the caller's total amount or,
            // when none is given, from the model's entrust amount.
            iResult = (RemainAmount <= this.MaxAmount) ? RemainAmount : this.MaxAmount;
            if (this.Trans_Mark)
            {
                if (this.SelectAccount != null)
                {
                    //判断是否自营，自营账号不能买进转让品种
                    if ((this.SelectAccount.TradeAccountType == TradeAccountType.自营) ||
                        ((this.SelectAccount.TradeAccountType == TradeAccountType.理财) && (this.StockCode.Substring(0, 1) == "4")))
                    {
                        this.MaxAmount = 0;
                        if (this.isBuy)
                        {
                            if (iResult > this.MaxAmount)
                                this.EntrustAmount = this.MaxAmount;
                            else
                                this.EntrustAmount = iResult;
                            EnableOK = false;
                        }
                        else
                        {
                            this.EntrustAmount = iResult;
                            this.EnableOK = true;
                        }
                    }
                    else if (this.SelectAccount.TradeAccountType == TradeAccountType.理财)
                    {
                        iTempAmount = int.Parse(QutoHqBas.DirExists(this.SelectAccount.TradeAccount, this.EntrustDirection, this.StockCode));
                        if (this.isBuy)
                        {
                            if (iResult > iTempAmount)
                                this.EntrustAmount = iTempAmount;
                            else
                                this.EntrustAmount = iResult;
                            this.MaxAmount = iTempAmount;
                            EnableOK = false;
                        }
                        else
                        {
                            if (iResult > iTempAmount)
                                this.EntrustAmount = iTempAmount;
                            else
                                this.EntrustAmount = iResult;
                            // MaxAmount is reduced by the part of iResult that the limit cut off.
                            // For example, with iResult 300 and a limit of 200, EntrustAmount
                            // becomes 200 and MaxAmount becomes 200 - 100 = 100. With iResult 150,
                            // EntrustAmount is 150 and MaxAmount stays 200.
                            iResult = iTempAmount - (iResult - this.EntrustAmount);
                            this.MaxAmount = iResult;
                            this.EnableOK = true;
                        }
                    }
                }
                else
                {
                    this.MaxAmount = 0;
                    if (isBuy)
                    {
                        if (iResult > this.MaxAmount)
                            this.EntrustAmount = this.MaxAmount;
                        else
                            this.EntrustAmount = iResult;
                        EnableOK = false;
                    }
                    else
                    {
                        this.EntrustAmount = iResult;
                        this.EnableOK = true;
                    }
                }
            }
            else
            {
                // Without Trans_Mark both directions stay enabled. A buy is additionally held at
                // MaxAmount.
                if (isBuy)
                {
                    if (iResult > this.MaxAmount)
                        this.EntrustAmount = this.MaxAmount;
                    else
                        this.EntrustAmount = iResult;
                    EnableOK = true;
                }
                else
                {
                    this.EntrustAmount = iResult;
                    this.EnableOK = true;
                }
            }
            // Only MaxAmount and EntrustAmount are announced. Changes to MinAmount and EnableOK
            // made above raise no notification here.
            base.OnPropertyChanged("MaxAmount");
            base.OnPropertyChanged("EntrustAmount");
        }

        /// <summary>
        /// SelectAccount must be non-null because its fields are read directly. The view model
        /// itself is passed into the request, and the reply arrives in CallbackMaxbuy.
        /// </summary>
        public void GetEnableAmount()
        {
            EnableAmount ea = null;
            List<EnableAmountRequest> lstEnableAmount = new List<EnableAmountRequest>();
            lstEnableAmount.Add(new EnableAmountRequest(this.SelectAccount.CompanyCode, this.SelectAccount.TradeAccount,
                this.StockCode, this.EntrustDirection, this));
            ea = new EnableAmount();
            ea.Request(CallbackMaxbuy, lstEnableAmount);
        }

        private void CallbackMaxbuy(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            var lstHeader = esbmsg.GetFieldHead();
            var lstData = esbmsg.GetFieldItem();

            // 理财 accounts take MAXBUY for both bounds. Every other account type takes LMT_QTY as
            // the maximum and LOW_QTY as the minimum. An empty result zeroes both.
            if (dataTable.Rows.Count > 0)
            {
                if (this.SelectAccount.TradeAccountType == TradeAccountType.理财)
                {
                    this.MaxAmount = (int)Convert.ChangeType(DataTableOperator.GetEntrustValue(0, "MAXBUY", dataTable), typeof(int));
                    this.MinAmount = this.MaxAmount;
                }
                else
                {
                    this.MaxAmount = (int)Convert.ChangeType(DataTableOperator.GetEntrustValue(0, "LMT_QTY", dataTable), typeof(int));
                    this.MinAmount = (int)Convert.ChangeType(DataTableOperator.GetEntrustValue(0, "LOW_QTY", dataTable), typeof(int));
                }
            }
            else
            {
                this.MaxAmount = 0;
                this.MinAmount = 0;
            }

            // Same cap as in CallbackGoodInfo. For example, RemainAmount 500 with MaxAmount 300
            // gives iResult 300.
            int iResult = (RemainAmount <= this.MaxAmount) ? RemainAmount : this.MaxAmount;

            if (this.SelectAccount != null)
            {
                //判断是否自营，自营账号不能买进转让品种
                if ((this.SelectAccount.TradeAccountType == TradeAccountType.自营) ||
                    ((this.SelectAccount.TradeAccountType == TradeAccountType.理财) && (this.StockCode.Substring(0, 1) == "4")))
                {
                    this.MaxAmount = 0;
                    if (this.isBuy)
                    {
                        if (iResult > this.MaxAmount)
                            this.EntrustAmount = this.MaxAmount;
                        else
                            this.EntrustAmount = iResult;
                        EnableOK = false;
                    }
                    else
                    {
                        this.EntrustAmount = iResult;
                        this.EnableOK = true;
                    }
                }
                else
                {
                    // Unlike CallbackGoodInfo, every remaining account type here enables OK for
                    // buys as well as sells.
                    if (this.isBuy)
                    {
                        if (iResult > this.MaxAmount)
                            this.EntrustAmount = this.MaxAmount;
                        else
                            this.EntrustAmount = iResult;
                        this.EnableOK = true;
                    }
                    else
                    {
                        this.EntrustAmount = iResult;
                        this.EnableOK = true;
                    }
                }
            }
            else
            {
                this.EntrustAmount = iResult;
                this.EnableOK = true;
            }

            base.OnPropertyChanged("MaxAmount");
            base.OnPropertyChanged("EntrustAmount");
        }

        public void GetAdvanceDeliveryDate()
        {
            // Only buys send a request. For a sell the delivery-date list stays null. The request
            // carries EntrustAmount as it stands at the moment of the call.
            if (this.isBuy)
            {
                TPLJBJSQ tpljbjsq = new TPLJBJSQ(BaseInfo.DEF_BRANCH_NO,
                    BaseInfo.CUST_ID, this.SelectAccount.CompanyCode, this.SelectAccount.TradeAccount, this.StockCode, this.EntrustDirection, this.EntrustAmount);
                tpljbjsq.Request(CallbackAdvanceDeliveryDate);
            }
        }

        private void CallbackAdvanceDeliveryDate(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            var lstHeader = esbmsg.GetFieldHead();
            var lstData = esbmsg.GetFieldItem();
            ObservableCollection<AdvanceDeliveryDateModelData> AdvanceDeliveryDateList = new ObservableCollection<AdvanceDeliveryDateModelData>();
            // Each column is cast straight to string, so a DBNull or non-string value throws
            // InvalidCastException. RSTRCT_FRZ_DAYS is additionally parsed to int.
            foreach(DataRow dr in dataTable.Rows)
            {
                AdvanceDeliveryDateList.Add(new AdvanceDeliveryDateModelData(
                    (string)dr["EXPCT_INTRST"],
                    Convert.ToInt32((string)dr["RSTRCT_FRZ_DAYS"]),
                    (string)dr["AMT_FLG"],
                    (string)dr["TRSF_GD_TYP"]));
            }
            this.AdvanceDeliveryDateListShow = AdvanceDeliveryDateList;
            // The first entry becomes the selection. On an empty list null is passed, but the
            // setter ignores null, so any earlier selection remains.
            this.SelectAdvanceDeliveryDate = (AdvanceDeliveryDateList.Count > 0) ? AdvanceDeliveryDateList[0] : null;
            base.OnPropertyChanged("AdvanceDeliveryDateListShow");
            base.OnPropertyChanged("SelectAdvanceDeliveryDate");
        }

        public UserCommand CmdDelist
        {
            get { return this.cmdDelist; }
        }

        /// <summary>
        /// Does nothing unless an account is selected and the account list is non-empty. Otherwise
        /// it shows the delist dialog modally for the original model.
        /// </summary>
        private void DelistGood(object obj)
        {
            if (this.SelectAccount == null)
            {
                return;
            }
            if (this.LstAccount.Count <= 0)
            {
                return;
            }
            ShowDelistMessageView view = new ShowDelistMessageView();
            ShowDelistMessageViewModel viewModel = new ShowDelistMessageViewModel(view, this.targetModel);
            view.DataContext = viewModel;
            view.ShowDialog();
            // After the modal dialog closes, its CanContinue flag decides whether the static
            // DelistCodeList and the dialog model's ExtendContent are updated.
            if (viewModel.CanContinue)
            {
                ShowDelistMessageViewModel.DelistCodeList.Add("");
                viewModel.ExtendContent["AttachContent"] = "退市";
            }
        }

        public bool IsShowMsg()
        {
            return true;
        }

        /// <summary>
        /// Builds the confirmation text from the customer name, the selected account's customer and
        /// extension numbers, code, name, direction, price and amount. SelectAccount must be
        /// non-null.
        /// </summary>
        public string GetMsg()
        {
            string msg = string.Format(@"【客户姓名】：{0}
【客户号】：{1}
【资金账号】：{2}
【证券代码】：{3}
【证券名称】：{4}
【操作方向】：{5}
【委托价格】：{6}
【委托数量】：{7}
是否确认委托？",
                BaseInfo.CUST_NAME,
                this.SelectAccount.CustNo,
                this.SelectAccount.ExtensionAccount,
                this.StockCode,
                this.StockName,
                this.EntrustDirection,
                this.EntrustPrice,
                this.EntrustAmount);
            return msg;
        }

        /// <summary>
        /// Always returns true; the outcome text comes from whichever send routine Trans_Mark
        /// selects.
        /// </summary>
        public bool SendEntrust(out string result)
        {
            if (this.Trans_Mark)
                TraJSWT(out result);
            else
                BJJSWT(out result);
            return true;
        }

        public void SetBusy(bool isBusy)
        {
            this.IsBusy = isBusy;
        }

        public bool IsShowResult()
        {
            return true;
        }

        public bool IsClearData()
        {
            return true;
        }

        public void ClearData()
        {
        }

        public bool IsRefresh()
        {
            return true;
        }

        /// <summary>
        /// Invokes the action given to the constructor. A null action would throw here.
        /// </summary>
        public void RefreshCurrent()
        {
            this._action();
        }

        /// <summary>
        /// A null or empty code, or a null or empty name, fails with the same XHJY0004 warning.
        /// </summary>
        public bool CheckCode(ref string result)
        {
            result = "";
            if (this.StockCode == null || ((this.StockCode != null) && (this.StockCode == "")))
            {
                result = StringWarn.XHJY0004;
                return false;
            }
            if (this.StockName == null || ((this.StockName != null) && (this.StockName == "")))
            {
                result = StringWarn.XHJY0004;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a price equal to zero fails. Any non-zero value, including a negative one, passes.
        /// </summary>
        public bool CheckPrice(ref string result)
        {
            result = "";
            if (this.EntrustPrice == 0 || ((this.EntrustPrice != 0) && (this.EntrustPrice == (decimal)0.00)))
            {
                result = "请输入委托价格。";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The buy limit is tested before the zero test, and sells are never compared with
        /// MaxAmount. For example, a buy of 150 against MaxAmount 100 fails here. With Trans_Mark,
        /// 证券 accounts get XHJY0011 and all others XHJY0010; without it, the message states the
        /// maximum. Negative amounts are not rejected.
        /// </summary>
        public bool CheckAmount(ref string result)
        {
            result = "";
            if ((this.isBuy) && (this.EntrustAmount > this.MaxAmount))
            {
                if (this.Trans_Mark)
                {
                    result = (this.SelectAccount.TradeAccountType == TradeAccountType.证券) ? StringWarn.XHJY0011 : StringWarn.XHJY0010;
                }
                else
                {
                    result = string.Format("最大可买入{0}", this.MaxAmount.ToString());
                }
                return false;
            }
            if (this.EntrustAmount == 0)
            {
                result = "委托数量不能为0。";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Equal values pass. After CallbackGoodInfo sets both bounds to 300, an amount of 299
        /// fails here.
        /// </summary>
        public bool CheckMinAmount()
        {
            if (this.EntrustAmount < this.MinAmount)
                return false;
            else
                return true;
        }

        public bool CheckTradeAccount(ref string result)
        {
            result = "";
            if (this.SelectAccount == null)
            {
                result = StringWarn.XHJY0008;
                return false;
            }
            return true;
        }

        public void SetCodeFocus()
        {
        }

        public void SetPriceFocus()
        {
        }

        public void SetAmountFocus()
        {
            this.FocusAmount = false;
            this.FocusAmount = true;
        }

        public void SetTradeAccountFocus()
        {
        }

        public string GetResultStr()
        {
            return "";
        }

        /// <summary>
        /// None of these auto-properties raise PropertyChanged. Updates reach the view only through
        /// the explicit OnPropertyChanged calls in the constructor and callbacks.
        /// </summary>
        public string MarkOrTransfer { get; set; }

        public bool Trans_Mark { get; set; }

        public bool IsMaker { get; set; }

        public bool IsTransfer { get; set; }

        public string StockCode { get; set; }

        public string StockName { get; set; }

        public int EntrustAmount { get; set; }

        public int MaxAmount { get; set; }

        public int MinAmount { get; set; }

        public int DelistAmount { get; set; }

        public bool IsNoName { get; set; }

        public bool EnableOK { get; set; }

        public bool FocusAccount { get; set; }

        public bool FocusAmount { get; set; }

        public List<TradeAccountModel> LstAccount { get; set; }

        private TradeAccountModel selectAccount = null;

        /// <summary>
        /// Null is ignored, and so is an account whose TradeAccount equals the current one, so
        /// reselecting it sends no new request. A different account is stored first, then
        /// OnSelectAccountChange runs. No change notification is raised for this property.
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get
            {
                return selectAccount;
            }
            set
            {
                if (value != null)
                {
                    if (selectAccount == null || !value.TradeAccount.Equals(selectAccount.TradeAccount))
                    {
                        selectAccount = value;
                        this.OnSelectAccountChange(value);
                    }
                }
            }
        }

        private ObservableCollection<AdvanceDeliveryDateModelData> advanceDeliveryDateListShow = null;

        /// <summary>
        /// Null assignments are ignored, so once set the list can be replaced but never cleared.
        /// </summary>
        public ObservableCollection<AdvanceDeliveryDateModelData> AdvanceDeliveryDateListShow
        {
            get
            {
                return advanceDeliveryDateListShow;
            }
            set
            {
                if (value != null)
                {
                    advanceDeliveryDateListShow = value;
                }
            }
        }

        private AdvanceDeliveryDateModelData selectAdvanceDeliveryDate = null;

        /// <summary>
        /// Null is ignored, so an empty reply in CallbackAdvanceDeliveryDate leaves the previous
        /// selection in place.
        /// </summary>
        public AdvanceDeliveryDateModelData SelectAdvanceDeliveryDate
        {
            get
            {
                return selectAdvanceDeliveryDate;
            }
            set
            {
                if (value != null)
                {
                    selectAdvanceDeliveryDate = value;
                }
            }
        }
    }
}
