/*
 * Code-behind for an order-entry panel that turns the panel's controls into an EntrustInfoModel
 * and routes it by mode. A fund entry fires a command callback; audit mode queues the order in
 * entrustList up to a configured cap; a web stock is checked by a server function and then sent;
 * any other order is raised to the host through RaisePresentEntrustEvent. The quote radio buttons
 * fill the price from curStock's bid, ask or last price and set IsDynamicSpreadPrice. The amount
 * buttons ask the view model for a full or fractional quantity. Focus handlers swap btnAmountAll's
 * background through btnAllBackgruoudBrush, which is saved on one focus change and restored on the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Privirio.Continuous.Query;
using TORREBEX.Communication;
using COM.Model;
using COM.T2;
using COM.Interface;
using System.Windows.Threading;
using COM.XmlOperate;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Threading;
using System.Xml;
using System.Data;
using TORREBEX.WPF.Controls;
using Alnonex.Framework.H5Common;
using Privirio.Controls.Common;



namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// ucEntrustBase.xaml 的交互逻辑
    /// </summary>
    public partial class ucEntrustBase : UserControl
    {
        /// <summary>
        /// Read directly for IsForAmount in the click and key handlers; the amount buttons and
        /// stock-code handler go through the VM member instead.
        /// </summary>
        public BuySellViewModel vm = new BuySellViewModel();

        /// <summary>
        /// Holds btnAmountAll's background saved by btnEntrust_LostFocus; each GotFocus restore
        /// resets it to null, so null means no saved brush is pending.
        /// </summary>
        private System.Windows.Media.Brush btnAllBackgruoudBrush = null;

        /// <summary>
        /// Brush that btnAmountAll_LostFocus puts back on btnAmountAll.
        /// </summary>
        private System.Windows.Media.Brush btnEntrustBackgruoudBrush = null;

        /// <summary>
        /// Quote source for the maker, transfer and swap buttons and for the change ratio; those
        /// handlers do nothing with prices while it is null or has an empty code.
        /// </summary>
        private Stock curStock = null; //增加短线交易

        /// <summary>
        /// Created on first use in audit mode; its Count is compared against AppSettingsMaxWTlen
        /// before each add.
        /// </summary>
        private List<EntrustInfoModel> entrustList = null;

        public ucEntrustBase()
        {
            // InitializeComponent must run before Init so that the named XAML controls exist when
            // Init touches them.
            InitializeComponent();
            Init();
        }

        private void InitDisplaySetting()
        {
            // As the default button, Enter in the panel activates btnEntrust unless a control
            // handles the key first, as cmbStockCode_KeyDown does.
            btnEntrust.IsDefault = true;

            // When OrderWins is configured, only the listed window numbers show the entrust button
            // and amount box; Hidden keeps their layout space.
            int[] OrderWins = SystemParame.GetInstance().ServiceConnectSetup.OrderWins;

            if (OrderWins != null)
            {
                // XTag is cast to int to match the configured numbers; for example, OrderWins {1,
                // 3} with XTag 3 gives index 1, so both controls are shown.
                if (Array.IndexOf(OrderWins, (int)this.XTag) >= 0)
                {
                    this.btnEntrust.Visibility = System.Windows.Visibility.Visible;
                    this.numUPDAmount.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.btnEntrust.Visibility = System.Windows.Visibility.Hidden;
                    this.numUPDAmount.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                // Without a list, window one shows the amount box and leaves btnEntrust as it is;
                // every other window hides both.
                switch (XTag)
                {
                    case enumOrderWinNO.one:
                        numUPDAmount.Visibility = System.Windows.Visibility.Visible;
                        break;
                    default:
                        numUPDAmount.Visibility = System.Windows.Visibility.Hidden;
                        btnEntrust.Visibility = System.Windows.Visibility.Hidden;
                        break;
                }
            }
        }

        #region Public Method

        /// <summary>
        /// 下单主面板颜色设置
        /// </summary>
        public void initPanelColor()
        {
            // A configured background wins over the theme colours: "#" is prepended to the stored
            // hex, so "FFEEDD" becomes "#FFEEDD", and the early return skips the theme lookup.
            if (SystemParame.GetInstance().ServiceConnectSetup.ChildWindowBackground != null)
            {
                System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
                this.pnlEntrust.Background = (System.Windows.Media.Brush)bc.ConvertFromString(
                                            "#" + SystemParame.GetInstance().ServiceConnectSetup.ChildWindowBackground);
                return;// 有变更，优先级较高
            }

            if (SystemParame.GetInstance().SimpleOptions.SuitStockSystem)
            {
                // 使用A股色系
                this.pnlEntrust.Background = this.Resources["OrderMainBackgroundBrush_AStock"] as System.Windows.Media.Brush;
            }
            else
            {
                // 使用H股色系
                this.pnlEntrust.Background = this.Resources["OrderMainBackgroundBrush"] as System.Windows.Media.Brush;
            }
        }

        /// <summary>
        /// 基础版委托下单，发送委托
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnEntrust_Click(object sender, RoutedEventArgs e)
        {
            // A fund entry never builds an order; it only fires the command callback and returns.
            if (this.isFund.Value)
            {
                H5SDKConn.RaisingCommandCallBack("000066");
                return;
            }

            // The parent panel is handed to each guard below; any of them returning true stops the
            // order before a model is built.
            ucPublicEntrust entrustControl = this.Parent as ucPublicEntrust;
            // 是否有错单正在输出,若有,目前要先等待弹出框点"确定",才能继续下单
            if (this.isHasError(entrustControl)) return;
            if (this.isMouthWilled(entrustControl)) return;
            if (this.isHandOrder(entrustControl)) return;

            // index is 0 for BuyOrSell "1" and 1 for anything else; with dynamic pricing on, the
            // spread flag is the opposite of the maker button when buying and of the transfer
            // button when selling.
            int index = this.BuyOrSell != "1" ? 1 : 0;
            if (SystemParame.GetInstance().ServiceConnectSetup.IsDynamicPriceExist)
            {
                this.IsDynamicSpreadPrice = index == 0 ? !this.rbtnMaker.IsChecked.Value : !this.rbtnTransfer.IsChecked.Value;
            }

            EntrustInfoModel entrustInfoModel = new EntrustInfoModel();
            // Empty price or amount boxes fall back to "1" and "100".
            entrustInfoModel.EntrustPrice = this.numUPDPrice.Value == null ? "1" : this.numUPDPrice.Value.ToString();  //委托买价
            entrustInfoModel.EntrustAmount = this.numUPDAmount.Value == null ? "100" : this.numUPDAmount.Value.ToString();  //委托量
            entrustInfoModel.BuyOrSell = this.BuyOrSell;
            entrustInfoModel.StockCode = this.cmbStockCode.Text;
            entrustInfoModel.StockType = this.cmbStockCode.Type;
            entrustInfoModel.StockName = this.txtStockName.Text;

            // Account fields are filled only for window one; other windows leave them at the
            // model's defaults.
            if (XTag == enumOrderWinNO.one)
            {
                entrustInfoModel.StockAccount = this.cmbAccount.Text;
                entrustInfoModel.StockAccountType = this.cmbSecuType.Type;
                entrustInfoModel.StockAccountRemark = this.cmbAccount.Remark;
                entrustInfoModel.StockAccountTag = this.cmbAccount.Tag;
            }

            entrustInfoModel.IsWebStock = this.cmbStockCode.IsWebStock ? "1" : "0"; //增加短线交易

            // For a web stock, the combo's Web code, type and name replace the values copied
            // above.
            if (this.cmbStockCode.IsWebStock)
            {
                entrustInfoModel.StockCode = this.cmbStockCode.WebCode;
                entrustInfoModel.StockType = this.cmbStockCode.WebType;
                entrustInfoModel.StockName = this.cmbStockCode.WebName;
            }
            // sender is null when the F7 handler calls this method, which gives "2"; a real button
            // click gives "1".
            entrustInfoModel.IsStockType = (sender == null) ? "2" : "1";    //增加短线交易

            // Audit mode applies when APPWTRuleFlag is "1".
            bool isAuthentication = SystemParame.GetInstance().SimpleOptions.APPWTRuleFlag == "1" ? true : false;//2.5模板交易与审核交易中审核交易
            if (isAuthentication)
            {
                if (this.entrustList == null)
                {
                    this.entrustList = new List<EntrustInfoModel>();
                }

                // The cap is checked before adding; for example, with a maximum of 5 and 5 orders
                // already queued, the message is shown and nothing is added.
                if (this.entrustList.Count >= SystemParame.GetInstance().SimpleOptions.AppSettingsMaxWTlen)
                {
                    Box("已达每次可委托最大条数!");
                    return;
                }

                // In audit mode, an amount-based order under the A-share colour system is refused;
                // otherwise it is queued and the audit-list event is raised. Either way the method
                // returns, so a queued order is never sent from here.
                if (this.vm.IsForAmount && SystemParame.GetInstance().SimpleOptions.SuitStockSystem)
                {
                    this.ShowMessageBox(this.Name, "标的为基金时无法发送委托!", AlnonexMsgBoxIco.ICO_INFO);
                }
                else
                {
                    this.entrustList.Add(entrustInfoModel);
                    this.RaiseAddToAuditListEvent();
                }
                return;
            }
            // From here on the order bypasses the audit list.
            entrustInfoModel.IsAuthentication = "0";

            //参数配置：未审核交易，成功提示隐藏，失败显示错误信息
            if (App.configfilepath.IsExistsSetNode("EntrustConfig/NoAuthentication/IsEntrustSuccessTipHide"))
            {
                XmlNode tipNode = App.configfilepath.GetXmlNode("EntrustConfig/NoAuthentication/IsEntrustSuccessTipHide");
                if (tipNode != null)
                {
                    if (tipNode.InnerText == "1")
                    {
                        entrustInfoModel.IsEntrustSuccessTipHide = "0";
                    }
                    else
                    {
                        entrustInfoModel.IsEntrustSuccessTipHide = "1";
                    }
                }
            }
            else
            {
                entrustInfoModel.IsEntrustSuccessTipHide = "1";
            }

            //委托下单前判断界面委托数量与所选股票证券产品属性是否允许，接口1906
            string stockSort = string.Empty;
            // stockSort is the combo's type with one leading "0" removed, so "012" becomes "12";
            // it stays empty when no code is entered.
            if (!string.IsNullOrEmpty(this.cmbStockCode.Text))
            {
                stockSort = this.cmbStockCode.Type;
                if (this.cmbStockCode.Type.StartsWith("0"))
                {
                    stockSort = this.cmbStockCode.Type.Substring(1);
                }
            }

            // The validation function number depends on the window: 1906 for window one, 311093
            // for all others.
            string entrustValidateFunc = this.XTag == enumOrderWinNO.one ? "1906" : "311093";

            // Only web stocks go through the server check; any other stock goes straight to
            // RaisePresentEntrustEvent with true.
            if (this.cmbStockCode.IsWebStock)
            {
                ProductStatusView view = new ProductStatusView();
                view.BusinessType = EntrustManager.GetInstance().translateBuySell(this.BuyOrSell).ToString(); //买卖方向
                view.EntrustTypeConverted = this.EntrustProp;        //委托类型
                view.EntrustProp = "0";
                view.IsKZZFlag = "1"; //可转债上市首日交易标志
                view.MarketNo = this.cmbStockCode.WebMarket;      //市场
                view.StockAccount = this.cmbAccount.Text;       //资金账号
                view.StockCode = this.cmbStockCode.WebCode;       //标的证券证券代码
                view.StockType = this.cmbStockCode.WebType;
                view.Price = this.numUPDPrice.Value.ToString();                //委托价格
                view.Quantity = this.numUPDAmount.Value.ToString();           //委托数量
                view.StockSort = stockSort;     //标的证券代码
                // Field names pair with contents by position, so both arrays must keep the same
                // order and length.
                string[] valueFieldStr = new string[] { "market_no", "stock_account", "stock_code", "futu_business_type", "entrust_prop_converted", "entrust_price", "entrust_balance", "stock_sort", "stock_type", "isKZZFlag" };
                string[] contents = new string[] { view.MarketNo, view.StockAccount, view.StockCode, view.BusinessType, view.EntrustTypeConverted, view.Price, view.Quantity, view.StockSort, view.StockType, view.IsKZZFlag };

                object dataSet = H5SDKConn.GetDataByFunNo(entrustValidateFunc, null, valueFieldStr, contents);
                DataSet dst = dataSet as DataSet;
                // Only the first row's error_info is read. Non-empty text shows a message and
                // sends nothing; empty text sends the order through RaisingCMDEntrust. No DataSet
                // or no tables means nothing happens.
                if (dst != null && dst.Tables.Count > 0)
                {
                    DataTable dt = dst.Tables[0];
                    object error_info = dt.Rows[0]["error_info"].ToString();
                    if (error_info != null && error_info.ToString() != "")
                    {
                        // Window one shows the error in the parent panel's verify box; other
                        // windows use a modal message box.
                        if (XTag == enumOrderWinNO.one)
                        {
                            entrustControl.ShowVerifyMessageBox(this.XTag, error_info as string);
                        }
                        else
                        {
                            HsMessageBox.Show(error_info as string, this.Name, MessageBoxButton.OK);
                        }
                    }
                    else
                    {
                        RaisingCMDEntrust(entrustInfoModel);
                    }
                }
            }
            else
            {
                this.RaisePresentEntrustEvent(entrustInfoModel, true);
            }
        }

        #endregion Public Method
        /// <summary>
        /// Maker prices at the passive side: a buy takes the best bid (BuyOnePrice) and a sell
        /// takes the best ask. The price is written only when dynamic pricing is off.
        /// </summary>
        private void rbtnMaker_Checked(object sender, RoutedEventArgs e)
        {
            if (this.curStock == null || this.curStock.StockCode == string.Empty)
            {
                return;
            }

            int index = this.BuyOrSell != "1" ? 1 : 0;
            if (!SystemParame.GetInstance().ServiceConnectSetup.IsDynamicPriceExist)
            {
                this.numUPDPrice.Value = index == 0 ? this.curStock.BuyOnePrice : this.curStock.SellOnePrice;
            }

            // The spread flag is false for a buy and true for a sell.
            this.IsDynamicSpreadPrice = index == 0 ? false : true;
        }

        /// <summary>
        /// Transfer is the mirror of maker: a buy takes the best ask and a sell takes the best bid,
        /// with the spread flag true for a buy and false for a sell.
        /// </summary>
        private void rbtnTransfer_Checked(object sender, RoutedEventArgs e)
        {
            if (this.curStock == null || this.curStock.StockCode == string.Empty)
            {
                return;
            }

            int index = this.BuyOrSell != "1" ? 1 : 0;
            if (!SystemParame.GetInstance().ServiceConnectSetup.IsDynamicPriceExist)
            {
                this.numUPDPrice.Value = index == 0 ? this.curStock.SellOnePrice : this.curStock.BuyOnePrice;
            }

            this.IsDynamicSpreadPrice = index == 0 ? true : false;
        }

        /// <summary>
        /// Swap uses the last price when a quote is loaded, and it clears the spread flag even when
        /// no stock is loaded.
        /// </summary>
        private void rbtnSwap_Checked(object sender, RoutedEventArgs e)
        {
            if (this.curStock != null && this.curStock.StockCode != string.Empty && this.curStock.CurPrice != null)
            {
                if (!SystemParame.GetInstance().ServiceConnectSetup.IsDynamicPriceExist)
                {
                    this.numUPDPrice.Value = this.curStock.CurPrice;
                }
            }

            this.IsDynamicSpreadPrice = false;
        }

        /// <summary>
        /// Because this is a Preview handler, the panel sees these keys before the focused child
        /// control does. Hidden panels ignore them so that only the visible window reacts.
        /// </summary>
        private void pnlEntrust_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!this.IsVisible)
            {
                return;
            }

            // 带金额委托刷新金额和现价时候.
            if ((e.Key == Key.F9 || e.Key == Key.F2) && this.vm != null && this.vm.IsForAmount)
            {
                this.cmbAccount.RequestAllInput();
                this.cmbAccount.CoverSimplePopup();
            }
            // 委托确认
            else if (e.Key == Key.F7)
            {
                if (this.btnEntrust.IsEnabled)
                {
                    this.btnEntrust_Click(null, null);
                }
            }
        }

        private void btnAmountAll_GotFocus(object sender, RoutedEventArgs e)
        {
            // The restore is queued on the dispatcher, so it runs after the current focus change
            // has been processed. It then passes focus on to the amount box.
            this.Dispatcher.BeginInvoke((ThreadStart)delegate ()
            {
                if (this.btnAllBackgruoudBrush != null)
                {
                    this.btnAmountAll.Background = this.btnAllBackgruoudBrush;
                    this.btnAllBackgruoudBrush = null;
                }
                this.numUPDAmount.Focus();
            });
        }

        private void cmbAccount_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focusing the account combo clears any error message box held by the enclosing
            // ucPublicEntrust.
            ucPublicEntrust uc = this.TryFindParent<ucPublicEntrust>();
            uc.ClearErrorMsgbox();
        }

        private void btnAmount2OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            // Each fraction button puts back the brush saved when the entrust button lost focus.
            this.Dispatcher.BeginInvoke((ThreadStart)delegate ()
            {
                this.btnAmountAll.Background = this.btnAllBackgruoudBrush;
                this.btnAllBackgruoudBrush = null;
            });
        }

        private void btnAmount3OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)delegate ()
            {
                this.btnAmountAll.Background = this.btnAllBackgruoudBrush;
                this.btnAllBackgruoudBrush = null;
            });
        }

        private void btnAmount4OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)delegate ()
            {
                this.btnAmountAll.Background = this.btnAllBackgruoudBrush;
                this.btnAllBackgruoudBrush = null;
            });
        }

        private void btnAmount5OfAll_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnAmount5OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)delegate ()
            {
                this.btnAmountAll.Background = this.btnAllBackgruoudBrush;
                this.btnAllBackgruoudBrush = null;
            });
        }

        /// <summary>
        /// Leaving btnAmountAll applies btnEntrustBackgruoudBrush and drops any saved brush.
        /// </summary>
        private void btnAmountAll_LostFocus(object sender, RoutedEventArgs e)
        {
            this.btnAmountAll.Background = this.btnEntrustBackgruoudBrush;
            this.btnAllBackgruoudBrush = null;
        }

        /// <summary>
        /// The current background is saved first so that a later GotFocus can restore it. It is
        /// then replaced with the image from the "btnPreStyle" resource; FindResource throws if
        /// that key cannot be found.
        /// </summary>
        private void btnEntrust_LostFocus(object sender, RoutedEventArgs e)
        {
            this.btnAllBackgruoudBrush = this.btnAmountAll.Background;
            this.btnAmountAll.Background = new ImageBrush(((Image)this.FindResource("btnPreStyle")).Source);
        }

        /// <summary>
        /// Also clears the stock combo's border, which cmbStockCode_LostFocus compares against the
        /// error brush.
        /// </summary>
        private void btnEntrust_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)delegate ()
            {
                this.btnAmountAll.Background = this.btnAllBackgruoudBrush;
                this.btnAllBackgruoudBrush = null;
                this.cmbStockCode.BorderBrush = null;
            });
        }

        private void cmbStockCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is marked handled so it moves focus to the account combo instead of activating
            // the default entrust button.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                this.cmbAccount.Focus();
            }

            // Up and Down step through the stock list using int_sourcetype as the source.
            if (e.Key == Key.Down)
            {
                this.cmbStockCode.SelectNextStock(this.int_sourcetype);
            }
            else if (e.Key == Key.Up)
            {
                this.cmbStockCode.SelectPreStock(this.int_sourcetype);
            }

            // Only F12 reaches the command callback.
            if (e.Key != Key.F12)
            {
                return;
            }

            H5SDKConn.RaisingCommandCallBack("000077");
            e.Handled = true;
        }

        /// <summary>
        /// Checking the box records the current code and trimmed name as the followed stock;
        /// unchecking clears both. The follow event is raised only when BondTransmitFollow is on.
        /// </summary>
        private void chkFollow_Click(object sender, RoutedEventArgs e)
        {
            this.IsFollowed = this.chkFollow.IsChecked.Value;

            if (this.IsFollowed)
            {
                this.FollowedStock = this.cmbStockCode.Text;
                this.FollowedStockName = this.txtStockName.Text.Trim();
            }
            else
            {
                this.FollowedStock = string.Empty;
                this.FollowedStockName = string.Empty;
            }

            if (SystemParame.GetInstance().ServiceConnectSetup.BondTransmitFollow)
            {
                this.OnRaiseFollowedEvent(sender);
            }
        }

        private void cmbStockCode_LockChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the checkbox in step with the global stock-lock setting.
            this.chkFollow.IsChecked = SystemParame.GetInstance().OptSettingConfig.IsStockLock;
        }

        private void numUPDPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            // Without a price, a quote, a previous close or a stock code, the change ratio is 0
            // and hasContent is cleared.
            if (this.numUPDPrice.Value == null || this.curStock == null || this.curStock.YestClosePrice == null || this.StockCode == string.Empty)
            {
                this.numUPDPrice.hasContent = false;
                if (this.numUPDPrice.Value == null)
                {
                    this.IncreaseRatio = 0;
                }

                this.IncreaseRatio = 0;
                return;
            }

            // The ratio is the percent change from the previous close, rounded to 2 places; for
            // example, a price of 10.5 against a close of 10 gives 0.5 / 10 = 0.05, shown as 5.00.
            decimal diff = ((decimal)this.numUPDPrice.Value - (decimal)this.curStock.YestClosePrice);
            decimal ratio = diff / (decimal)this.curStock.YestClosePrice;
            this.IncreaseRatio = decimal.Round(ratio * 100, 2);
        }

        private void numUPDPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            // If the label holds any non-empty value other than the error icon, it is cleared and
            // the price prompt is shown.
            if (AlnonexMsgBoxIco.ICO_ERROR != this.lableInfoValue && this.lableInfoValue != "")
            {
                this.lableInfoValue = "";
                this.ShowMessageBox(this.Name, "请输入委托价格!", AlnonexMsgBoxIco.ICO_INFO);
            }
        }

        /// <summary>
        /// 全仓按钮,根据所选的证券代码，市场代码，资金帐号；价格；查询委托量；
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnAmountAll_Click(object sender, RoutedEventArgs e)
        {
            // The quantity is filled only for a non-fund order while entry is enabled; a positive
            // HResult from the view model's check is shown as a warning.
            if (this.isFund.Value)
            {
                return;
            }

            if (!this.btnEntrust.IsEnabled)
            {
                return;
            }

            VerifyResult result = this.VM.VMVerifyRequestAllAmounts();
            if (result.HResult > 0)
            {
                WarningShow(result.ErrMsg);
            }
        }

        /// <summary>
        /// 半仓按钮事件,获取当前下单窗口设置的全仓百分比来回填委托数量;
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnAmount2OfAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.isFund.Value)
            {
                return;
            }

            if (!this.btnEntrust.IsEnabled)
            {
                return;
            }

            double fraction = 0;

            qstock_namespace.qstock qstockCls = new qstock_namespace.qstock();

            fraction = (Convert.ToDouble(qstockCls.ReadIni("config", "TransactionScale", "50"))) / 100;

            // A positive HResult means the view model rejected the request, and its message is
            // shown; zero or less returns quietly.
            VerifyResult result = this.VM.VMVerifyRequestAmounts(fraction);
            if (result.HResult <= 0)
            {
                return;
            }

            this.WarningShow(result.ErrMsg);
        }

        private void btnAmount3OfAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.isFund.Value)
            {
                return;
            }

            if (!this.btnEntrust.IsEnabled)
            {
                return;
            }

            double fraction = 0;

            qstock_namespace.qstock qstockCls = new qstock_namespace.qstock();

            // Same flow as the half button, with key TransactionScale2 and a default of 33, giving
            // 0.33.
            fraction = (Convert.ToDouble(qstockCls.ReadIni("config", "TransactionScale2", "33"))) / 100;

            VerifyResult result = this.VM.VMVerifyRequestAmounts(fraction);
            if (result.HResult <= 0)
            {
                return;
            }

            this.WarningShow(result.ErrMsg);
        }

        private void btnAmount4OfAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.isFund.Value)
            {
                return;
            }

            if (!this.btnEntrust.IsEnabled)
            {
                return;
            }

            double fraction = 0;

            qstock_namespace.qstock qstockCls = new qstock_namespace.qstock();

            // Same flow again, with key TransactionScale3 and a default of 25, giving 0.25.
            fraction = (Convert.ToDouble(qstockCls.ReadIni("config", "TransactionScale3", "25"))) / 100;

            VerifyResult result = this.VM.VMVerifyRequestAmounts(fraction);
            if (result.HResult <= 0)
            {
                return;
            }

            this.WarningShow(result.ErrMsg);
        }

        /// <summary>
        /// Letter keys A to Z simulate a key press that opens the keyboard wizard, unless the
        /// setting disables it.
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (SystemParame.GetInstance().ServiceConnectSetup.DisableKeyboardWizard)
            {
                return;
            }

            if (Key.A <= e.Key && e.Key <= Key.Z)
            {
                MSOrderUtilities.SimulateKeyDown(1, 9);
            }
        }

        /// <summary>
        /// These range checks rely on the Key enum listing A to Z, D0 to D9 and NumPad0 to NumPad9
        /// as contiguous values.
        /// </summary>
        private bool IsLetterOrNum(Key key)
        {
            if (key >= Key.A && key <= Key.Z)
            {
                return true;
            }

            if (key >= Key.D0 && key <= Key.D9)
            {
                return true;
            }

            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return true;
            }

            return false;
        }

        private void numUPDPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // The arrow keys step the price up or down by the control's own increment.
            if (Key.Up == e.Key)
            {
                this.numUPDPrice.Increase();
            }
            else if (Key.Down == e.Key)
            {
                this.numUPDPrice.Decrease();
            }
        }

        private void cmbStockCode_LostFocus(object sender, RoutedEventArgs e)
        {
            // The code is trimmed first. An empty code, or a name already shown, means there is
            // nothing to resolve.
            this.cmbStockCode.Text = this.cmbStockCode.Text.Trim();
            if (this.cmbStockCode.Text == string.Empty || this.txtStockName.Text.Trim() != string.Empty)
            {
                return;
            }

            // The view model takes the combo's code, name, market and type only when the border is
            // not the "ErrorBO" brush from a new MainMenu's resources.
            if (!object.Equals(this.cmbStockCode.BorderBrush, new MainMenu().Resources["ErrorBO"] as System.Windows.Media.Brush))
            {
                this.VM.StockCode = this.cmbStockCode.Text;
                this.VM.StockName = this.cmbStockCode.StockName;
                this.VM.Market = this.cmbStockCode.Market;
                this.VM.SecurityType = this.cmbStockCode.Type;
            }

            // Unset price bounds default to the range 0 to 99999999 before the account is
            // validated.
            if (this.numUPDPrice.Minimum == null)
            {
                this.numUPDPrice.Minimum = 0;
            }

            if (this.numUPDPrice.Maximum == null)
            {
                this.numUPDPrice.Maximum = 99999999;
            }

            this.ValidateAccount(false);
        }
    }
}
