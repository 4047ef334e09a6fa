/*
 * Handles the order panel's side of entry: the window number and direction, the code box's stock
 * information, follow and audit events, message boxes, the account box and submitting orders. Init
 * binds the panel to the view model, mirrors selected view-model changes into controls on the
 * dispatcher and fills the account. An order copies the panel's code, price and amount into the
 * view model's fields, submits through DoEntrust, shows the reply, raises PresentEntrust and then
 * refreshes the enterable quantity and funds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using COM.Model;
using DB.Database;
using Privirio.Continuous.T2;
using Privirio.Controls.Common;
using PRIVIRIO.Controls.Converter;
using TORREBEX.WPF.Controls;

namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 下单面板自身的成员: 窗口号与方向, 代码框的商品信息, 跟随, 提示, 账号, 下单 (面板的价格、数量交给
    /// BuySellViewModel.DoEntrust → 021 报单)
    /// </summary>
    public partial class ucEntrustBase
    {
        private bool? isFund = false;

        /// <summary>
        /// 加入审核列表 (审核交易)
        /// </summary>
        public event EventHandler AddToAuditList;

        /// <summary>
        /// 委托已提交: 成功与否及应答信息
        /// </summary>
        public event Action<EntrustInfoModel, bool, string> PresentEntrust;

        /// <summary>
        /// 跟随改变
        /// </summary>
        public event EventHandler Followed;

        /// <summary>
        /// 下单窗口号
        /// </summary>
        public enumOrderWinNO XTag { get; set; } = enumOrderWinNO.one;

        public BuySellViewModel VM
        {
            get { return vm; }
        }

        /// <summary>
        /// 买卖方向 "1" 买, "2" 卖 (即视图模型的方向)
        /// </summary>
        public string BuyOrSell
        {
            get { return vm.EntrustDirection; }
            // Any value other than "2" selects the buy tab; through TabPriceType this also sets
            // the view model's EntrustDirection and BizId.
            set { vm.TabPriceType = value == "2" ? TabID.STW_ContinuousEntrust : TabID.BTW_ContinuousEntrust; }
        }

        public bool IsDynamicSpreadPrice { get; set; }

        /// <summary>
        /// 委托属性 (限价 "0")
        /// </summary>
        public string EntrustProp { get; set; } = "0";

        /// <summary>
        /// 代码的来源 (上下键选代码)
        /// </summary>
        public int int_sourcetype { get; set; }

        public bool IsFollowed { get; set; }

        public string FollowedStock { get; set; }

        public string FollowedStockName { get; set; }

        /// <summary>
        /// 委托价相对昨收的涨幅 (%)
        /// </summary>
        public decimal IncreaseRatio { get; set; }

        /// <summary>
        /// 提示框当前的图标
        /// </summary>
        public string lableInfoValue { get; set; } = string.Empty;

        public string StockCode
        {
            // Always the trimmed box text, which may name an unknown code.
            get { return cmbStockCode.Text.Trim(); }
        }

        private void Init()
        {
            // Order matters: the data context and default buy direction come first, then the code
            // list (empty when AllStockList is null), the handlers, the display settings, and
            // finally a silent account fill.
            DataContext = vm;
            if (vm.EntrustDirection == null)
            {
                BuyOrSell = "1";
            }
            cmbStockCode.StockCodes = (Database.AllStockList ?? new System.Collections.Generic.List<Stock>()).Select(s => s.StockCode).ToList();
            cmbStockCode.TextChanged += (s, e) => OnCodeTyped();
            vm.PropertyChanged += OnVmChanged;
            // The view model posts this to the context that started the refresh; BeginInvoke keeps
            // the label update on the panel's UI thread whichever thread raised it.
            vm.FundInfoUpdated += (s, e) => Dispatcher.BeginInvoke(new Action(() => tblkExpandableFund.Text = e.NewBalance.ToString("N2")));
            InitDisplaySetting();
            ValidateAccount(false);
        }

        /// <summary>
        /// 代码框: 商品名称、市场、类别与行情随代码
        /// </summary>
        private void OnCodeTyped()
        {
            // Runs on every text change. An unknown code blanks the name, market and type and
            // makes IsStockValid false, but the code is still passed to the view model.
            curStock = MarketHelper.GetStock(cmbStockCode.Text.Trim());
            cmbStockCode.StockName = curStock == null ? string.Empty : curStock.StockName;
            cmbStockCode.Market = curStock == null ? string.Empty : curStock.Market;
            cmbStockCode.Type = curStock == null ? string.Empty : curStock.HqTypeCode ?? string.Empty;
            cmbSecuType.Text = cmbStockCode.Type;
            vm.StockCode = cmbStockCode.Text.Trim();
            vm.IsStockValid = curStock != null;
        }

        private void OnVmChanged(object sender, PropertyChangedEventArgs e)
        {
            // Values are read when the dispatched action runs, and property names other than these
            // three are ignored.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.PropertyName)
                {
                    case "StockName":
                        txtStockName.Text = vm.StockName;
                        break;
                    case "MaxBuySellCounts":
                        tblkReportableQuantity.Text = vm.MaxBuySellCounts.ToString();
                        break;
                    case "Amount":
                        numUPDAmount.Value = vm.Amount;
                        break;
                }
            }));
        }

        private bool isHasError(ucPublicEntrust entrustControl)
        {
            // These helpers return false for a null control instead of throwing.
            return entrustControl != null && entrustControl.HasError;
        }

        private bool isMouthWilled(ucPublicEntrust entrustControl)
        {
            return entrustControl != null && entrustControl.IsConfirming;
        }

        private bool isHandOrder(ucPublicEntrust entrustControl)
        {
            return entrustControl != null && entrustControl.IsHandOrdering;
        }

        public void ShowMessageBox(string name, string text, string ico)
        {
            // Records the icon last shown; only the error icon gives an error image, and any other
            // icon shows as information. The box is modal.
            lableInfoValue = ico;
            MessageBox.Show(text, name, MessageBoxButton.OK, ico == AlnonexMsgBoxIco.ICO_ERROR ? MessageBoxImage.Error : MessageBoxImage.Information);
        }

        private void Box(string text)
        {
            ShowMessageBox(Name, text, AlnonexMsgBoxIco.ICO_INFO);
        }

        private void WarningShow(string text)
        {
            vm.WarningTip = text;
            ShowMessageBox(Name, text, AlnonexMsgBoxIco.ICO_ERROR);
        }

        private void RaiseAddToAuditListEvent()
        {
            // Copied to a local so that a handler removed at the same moment cannot leave a null
            // call.
            EventHandler handler = AddToAuditList;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnRaiseFollowedEvent(object sender)
        {
            EventHandler handler = Followed;
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 校验后的委托 (短线交易品种)
        /// </summary>
        private void RaisingCMDEntrust(EntrustInfoModel entrust)
        {
            // Always submits with the error dialog enabled.
            RaisePresentEntrustEvent(entrust, true);
        }

        /// <summary>
        /// 下单: 面板的代码、价格、数量经视图模型报出, 应答 (委托号或错误信息) 显示在面板下方 (错误另有提示框)
        /// </summary>
        private void RaisePresentEntrustEvent(EntrustInfoModel entrust, bool isShowErrorDialog)
        {
            // The panel fields are copied into the fields DoEntrust reads; a null price or amount
            // converts to 0.
            entrust.Code = entrust.StockCode;
            entrust.Price = Convert.ToDecimal(entrust.EntrustPrice);
            entrust.Amount = Convert.ToDecimal(entrust.EntrustAmount);
            vm.EntrustDirection = entrust.BuyOrSell;
            // Direction and BizId are set directly instead of through TabPriceType, so the
            // selected tab is not changed.
            vm.BizId = entrust.BuyOrSell == "2" ? Privirio.Continuous.Config.BuySellConfig.Sell : Privirio.Continuous.Config.BuySellConfig.Buy;
            string result;
            bool ok = vm.DoEntrust(entrust, isShowErrorDialog, out result);
            // Only a failure with dialogs enabled shows the error box; success, and failure
            // without dialogs, only set the tip text.
            if (!ok && isShowErrorDialog)
            {
                WarningShow(result);
            }
            else
            {
                vm.WarningTip = result;
            }
            // Raised for both success and failure, with the reply text.
            Action<EntrustInfoModel, bool, string> handler = PresentEntrust;
            if (handler != null)
            {
                handler(entrust, ok, result);
            }
            // Refreshes the enterable quantity and funds after every attempt.
            vm.RtTrigger();
        }

        /// <summary>
        /// 账号框: 没有账号时填连续交易账号
        /// </summary>
        private void ValidateAccount(bool showError)
        {
            // Text typed or chosen by the user is kept as it is.
            if (!string.IsNullOrEmpty(cmbAccount.Text))
            {
                return;
            }
            string account = T2Service.Account;
            // Added only once, so repeated calls add no duplicates; the account is selected even
            // when empty, and the error appears only when showError is true and there is no
            // account.
            if (!string.IsNullOrEmpty(account) && !cmbAccount.Items.Contains(account))
            {
                cmbAccount.Items.Add(account);
            }
            cmbAccount.SelectedItem = account;
            if (showError && string.IsNullOrEmpty(account))
            {
                WarningShow("没有连续交易账号");
            }
        }
    }
}
