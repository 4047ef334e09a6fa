/*
 * Drives the sell-side pick-up page. It fills labels and the function list from page text
 * resources, gives five data grids their column layouts and view-model data contexts, and forwards
 * price clicks from the time and five-position panels to the view model. The page holds one
 * PickSellViewModel that the handlers read from or call into. The pick and scan buttons both
 * resolve the current code to a Stock and open a modal WinHangTrade dialog; they differ only in
 * whether the view model's price and amount are passed on. Account changes come back from the view
 * model through an event that selects the matching combo entry and refreshes the balance.
 */
using EntrustAll.ViewModel;

using Galriro.SpotSale.T2;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using Privirio.Trade.HangCtrl;
using COM.XmlOperate;
using COM.Model;
using TORREBEX.WPF.Controls;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Controls.ContrlOperate;
using PRIVIRIO.Controls.BizHelper;

namespace EntrustAll.View
{
    /// <summary>
    /// Interaction logic for PgPickSell.xaml
    /// </summary>
    public partial class PgPickSell : Page
    {
        #region 字段
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor sets
        /// DataContext and subscribes to its members.
        /// </summary>
        PickSellViewModel vm = new PickSellViewModel();
        #endregion

        #region 构造函数
        public PgPickSell()
        {
            InitializeComponent();

            // Labels are filled before DataContext is set; InitContent reads only text resources
            // and does not depend on the view model.
            this.InitContent();
            if (!PrivirioConfig.ShowFollow)
            {
                Binding bind = new Binding();
                bind.Path = new PropertyPath(ActualWidthProperty);
                bind.Source = txtCode;
                bind.Mode = BindingMode.OneWay;
            }

            this.DataContext = vm;

            // DealClick is attached to both the time panel and the five-position panel, so a price
            // click in either reaches the same view-model handler.
            ctrlTime.PriceClick += (vm.DealClick);
            // Closing the time panel runs UpdateTradeSetting, which writes false into the Hang
            // section's IsShowTimePostion setting.
            ctrlTime.Close += new Action(UpdateTradeSetting);
            ctrlPostion.PriceClick += (vm.DealClick);
            // Each grid gets its columns from a layout key plus a query function constant. The
            // hold and asset grids share the EntrustDg source, while seller hold, deal and order
            // each get their own view-model collection.
            dgDeal.Columns.DisplayDatagrid("dgvHangDeal", T2FuncCons.QueryTodayDeal);
            dgAsset.Columns.DisplayDatagrid("dgvSpotSaleQuery", T2FuncCons.QueryAsset);
            dgHold.Columns.DisplayDatagrid("dgvHangHold", T2FuncCons.QueryHold);
            dgOrder.Columns.DisplayDatagrid("dgvHangOrder", T2FuncCons.QueryTodayOrder);
            dgSellerHold.Columns.DisplayDatagrid("dgvSellerHold", T2FuncCons.QuerySellerHold);
            dgHold.DataContext = vm.EntrustDg;
            dgSellerHold.DataContext = vm.VmSellerHold;  //卖方发行人持仓
            dgAsset.DataContext = vm.EntrustDg;
            dgDeal.DataContext = vm.VmDeal;
            dgOrder.DataContext = vm.VmOrder;
            ListingJoin.Pick(txtCode, tradeaccount_cmb, txtPrice, txtAmount, txtBalanceValue);
            ListingJoin.Grids(lstBoxFunc, dgHold, dgSellerHold, dgOrder, dgAsset, dgDeal);
            // Removing before adding means this handler is never subscribed to the account-change
            // event more than once.
            vm.tradeAcconutChange -= TradeAccountChange;
            vm.tradeAcconutChange += TradeAccountChange;
        }

        /// <summary>
        /// 显示锁定
        /// </summary>
        private void UpdateTradeSetting()
        {
            XmlGrobal.OrdRansact["Hang"]["IsShowTimePostion"] = false;
        }

        /// <summary>
        /// 内容绑定
        /// </summary>
        private void InitContent()
        {
            // Returns early when the pick-up Sell section has no entries, leaving labels and the
            // function list untouched. RefreshContent relies on this method to repopulate the list
            // it has just cleared.
            var itemList = IniOperate.GetPagePartList(enumBizType.pickup, "Sell");
            if (itemList == null)
            {
                return;
            }
            this.txtCode.LabelContent = IniOperate.GetContentStr(itemList, "Code");
            this.txtName.Text = IniOperate.GetContentStr(itemList, "Name");
            this.txtBalance.Text = IniOperate.GetContentStr(itemList, "CanUseBalance");
            this.txtAmount.LabelContent = IniOperate.GetContentStr(itemList, "Amount");
            this.txtPrice.LabelContent = IniOperate.GetContentStr(itemList, "Price");

            this.btnScan.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "KeyScan");
            this.btnPick.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BuyPick");

            // The function list is built only when the base entrust text list exists.
            if (CNResource.LstEntrustBase == null)
            {
                return;
            }
            // List order fixes each entry's index: Hold, then SellerHold only for a seller, then
            // Order, Asset and Deal. For a seller, Order lands at index 2; otherwise it lands at
            // 1.
            this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Hold"));

            if (GlobalData.IsSeller)
            {
                this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "SellerHold"));
            }

            this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Order"));
            this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Asset"));
            this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Deal"));
        }

        /// <summary>
        /// 语言切换刷新内容
        /// </summary>
        public void RefreshContent()
        {
            // Skips the refresh when the list box has not been created.
            if (lstBoxFunc != null)
            {
                this.lstBoxFunc.Items.Clear();
                InitContent();

                // The list was rebuilt, so the selected grid index is reset to the first entry
                // rather than keeping an index that may now point at a different item.
                vm.DgIndex = 0;
            }
        }

        /// <summary>
        /// 初始化光标位置，自动填充
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadBase(object sender, RoutedEventArgs e)
        {
            // Applies the current show/hide settings first, then selects the code box text so that
            // typing replaces it, and finally asks the view model to refresh.
            Update();
            //光标点击控件
            txtCode.Focus();
            txtCode.SelectAll();
            vm.refreshTrans();
        }

        public void Update()
        {
            // Each panel's visibility follows its HangSettings flag. Update is public so the
            // settings can be applied again after the page has loaded.
            PriceHelper.ShowHide(ctrlPostion, HangSettings.IsShowFivePostion);
            PriceHelper.ShowHide(ctrlTime, HangSettings.IsShowTimePostion);
        }
        #endregion

        #region 事件

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 点击键盘精灵输入对应代码
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            // With keyboard use turned off, the key gets no wizard handling. Otherwise the wizard
            // receives the code box, the pressed key and vm.Update as its callback.
            if (!HangSettings.IsUseKeyboard)
            {
                return;
            }
            TradeOperate.ShowKeyboardWizard(this.txtCode, e.Key, vm.Update, "", 1);
        }

        /// <summary>
        /// 查询结果列表双击时间处理  从持仓查询数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //手动标记已处理 避免下级控件冒泡
                e.Handled = true;
                vm.DgDoubleClick(dgHold.SelectedItem);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 提货
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPick_Click(object sender, RoutedEventArgs e)
        {
            // Uses the cached quote stock only when its ProdCode equals the view model's code;
            // otherwise it looks the code up, so a cached quote for a different code is not used.
            Stock stock = new Stock();
            if (DB.Database.Database.QuoteStock == null)
            {
                stock = PRIVIRIO.Controls.Converter.MarketHelper.GetStock(vm.StockCode);
            }
            else
            {
                stock = DB.Database.Database.QuoteStock.ProdCode == vm.StockCode ? DB.Database.Database.QuoteStock : PRIVIRIO.Controls.Converter.MarketHelper.GetStock(vm.StockCode);
            }
            
            // A null stock means the code could not be resolved, and only a message is shown. The
            // dialog gets a zero price and a zero amount, unlike btnScan_Click, which passes
            // vm.Price and vm.Amount.
            if (stock != null)
            {
                var win = new WinHangTrade(stock, "1", false, 0, false, decimal.Zero, 0);
                win.ShowTradeAccount(vm.TradeAccount, true);
                // The dialog is owned by the main window and shown modally, so this handler waits
                // until it closes.
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotExist"));
            }
        }

        /// <summary>
        /// 扫描
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same lookup and dialog as btnPick_Click, except that the current price
            // and amount are carried into the dialog.
            Stock stock = new Stock();
            if (DB.Database.Database.QuoteStock == null)
            {
                stock = PRIVIRIO.Controls.Converter.MarketHelper.GetStock(vm.StockCode);
            }
            else
            {
                stock = DB.Database.Database.QuoteStock.ProdCode == vm.StockCode ? DB.Database.Database.QuoteStock : PRIVIRIO.Controls.Converter.MarketHelper.GetStock(vm.StockCode);
            }
            if (stock != null)
            {
                var win = new WinHangTrade(stock, "1", false, 0, false, vm.Price, vm.Amount);
                win.ShowTradeAccount(vm.TradeAccount, true);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotExist"));
            }
        }

        /// <summary>
        /// 数量文本失去焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            // When the amount fails the view model's minimum check, the reset to zero and the
            // refocus are queued on the dispatcher so they run after the focus change now in
            // progress.
            if (!this.vm.CheckMinAmount())
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.txtAmount.Value = 0;
                    this.txtAmount.Focus();
                }));
            }
        }

        /// <summary>
        /// 交易账户变更
        /// </summary>
        /// <param name="strTradeAccount"></param>
        private void TradeAccountChange(string strTradeAccount)
        {
            // Selects by index the account whose string form equals the given one. If none
            // matches, nothing changes; the balance is refreshed once for each matching entry.
            for (var i = 0; i < vm.LstAccount.Count; i++)
            {
                if (strTradeAccount == vm.LstAccount[i].ToString())
                {
                    this.tradeaccount_cmb.SelectedIndex = i;
                    vm.RefreshBalance();
                }
            }
        }

        /// <summary>
        /// 交易账户变更，刷新资金余额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmb_tradeaccount_SelectionChanged(object sender, EventArgs e)
        {
            // The balance depends on the selected account, so each selection change refreshes it.
            vm.RefreshBalance();
        }
        #endregion
    }
}
