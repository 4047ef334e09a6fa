/*
 * Runs the spot-buy page: the constructor fills labels and the function list from configuration,
 * binds each result grid to its part of the shared view model, and routes price clicks from the
 * time and five-level panels into the view model. On load the panels are shown or hidden from the
 * settings and the code box takes focus. The pick and scan buttons resolve the current code to a
 * Stock and open a modal trade window. Account changes raised by the view model move the account
 * combo box and refresh the balance.
 */
namespace EntrustAll.View
{
    #region 使用到的命名空间

    using Privirio.Trade.HangCtrl;
    using PRIVIRIO.Controls;
    using PRIVIRIO.Controls.BizHelper;
    using PRIVIRIO.Controls.ContrlOperate;
    using PRIVIRIO.Controls.Converter;
    using PRIVIRIO.Controls.Dialog.View;
    using PRIVIRIO.Controls.View;
    using EntrustAll.ViewModel;
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;
    using COM.Interface;
    using COM.Model;
    using COM.XmlOperate;
    using COM.TradeCore;
    using Galriro.SpotSale.T2;
    using DB.Database;
    using TORREBEX.WPF.Controls;
    using System.Windows;

    #endregion

    /// <summary>
    /// 现货买入
    /// </summary>
    public partial class PgPickBuy : Page, IUpdataUC
    {
        #region 私有成员

        /// <summary>
        /// The single view model behind this page: it becomes the DataContext, and the grids,
        /// handlers and dialogs below all read from it.
        /// </summary>
        private PickBuyViewModel vm = new PickBuyViewModel();

        #endregion

        /// <summary>
        /// 功能描述：构造方法
        /// </summary>
        public PgPickBuy()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to named controls that the XAML
            // creates.
            InitBuyContent();
            if (!COM.Model.PrivirioConfig.ShowFollow)
            {
                System.Windows.Data.Binding width_order = new System.Windows.Data.Binding();
                width_order.Path = new PropertyPath("ActualWidth");
                width_order.Source = txtCode;
                width_order.Mode = System.Windows.Data.BindingMode.OneWay;
            }
            // Bindings with no explicit source, such as the "Fund" binding below, resolve against
            // this inherited context.
            this.DataContext = vm;
            vm.SetPriceFocus();
            // Both price panels feed the same handler, passing the clicked entrust type and price
            // into the view model.
            ctrlTime.PriceClick += new Action<COM.Model.EntrustParaType, decimal>(vm.DealClick);
            // When the time panel closes, its show flag is cleared in the "Hang" settings section.
            ctrlTime.Close += UpdateTradeSetting;
            ctrlPostion.PriceClick += new Action<COM.Model.EntrustParaType, decimal>(vm.DealClick);

            //表头的绑定
            FormatterHelper.DisplayDatagrid(dgDeal.Columns, "dgvHangDeal", T2FuncCons.QueryTodayDeal);
            // Column headers for each grid come from a named layout key paired with that grid's
            // query function.
            FormatterHelper.DisplayDatagrid(dgAsset.Columns, "dgvSpotSaleQuery", T2FuncCons.QueryAsset);
            FormatterHelper.DisplayDatagrid(dgHold.Columns, "dgvHangHold", T2FuncCons.QueryHold);
            FormatterHelper.DisplayDatagrid(dgOrder.Columns, "dgvHangOrder", T2FuncCons.QueryTodayOrder);
            FormatterHelper.DisplayDatagrid(dgSellerHold.Columns, "dgvSellerHold", T2FuncCons.QuerySellerHold);

            // The hold and asset grids share one data source, so both follow vm.EntrustDg.
            dgHold.DataContext = vm.EntrustDg;
            dgSellerHold.DataContext = vm.VmSellerHold;
            dgAsset.DataContext = vm.EntrustDg;
            dgDeal.DataContext = vm.VmDeal;
            dgOrder.DataContext = vm.VmOrder;
            InitializeComponent();
            txtBalanceValue.SetBinding(TextBlock.TextProperty, "Fund");
            // The grids are passed in the same order as the list items added in InitBuyContent:
            // Hold, SellerHold, Order, Asset, Deal.
            ListingJoin.Grids(lstBoxFunc, dgHold, dgSellerHold, dgOrder, dgAsset, dgDeal);

            //切换交易账户
            vm.tradeAcconutChange -= TradeAccountChange;
            // Removing the handler before adding it keeps this handler subscribed at most once.
            vm.tradeAcconutChange += TradeAccountChange;
        }

        /// <summary>
        /// 功能描述：关闭时间委托面板时,同步修改配置文件
        /// </summary>
        private void UpdateTradeSetting()
        {
            XmlGrobal.OrdRansact["Hang"]["IsShowTimePostion"] = false;
        }

        /// <summary>
        /// 功能描述：初始化买入界面信息
        /// </summary>
        private void InitBuyContent()
        {
            txtCode.LabelFontBrush = Application.Current.Resources["ssSellColor"] as System.Windows.Media.SolidColorBrush;
            // With no "Buy" entries for Hang, the method returns early and the labels keep their
            // XAML values.
            var listTuple = IniOperate.GetPagePartList(enumBizType.Hang, "Buy");
            if (listTuple == null)
            {
                return;
            }
            txtCode.LabelContent = IniOperate.GetContentStr(listTuple, "Code");
            txtName.Text = IniOperate.GetContentStr(listTuple, "Name");
            txtPrice.LabelContent = IniOperate.GetContentStr(listTuple, "Price");
            txtBalance.Text = IniOperate.GetContentStr(listTuple, "CanUseBalance");
            txtAmount.LabelContent = IniOperate.GetContentStr(listTuple, "Amount");
            btnScan.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "KeyScan");
            btnPick.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "SellPick");
            if (CNResource.LstEntrustBase == null)
            {
                return;
            }
            // Item order sets the list index, so Hold is always index 0, and the seller-hold entry
            // appears only for sellers.
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Hold"));
            if (GlobalData.IsSeller)
            {
                lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "SellerHold"));
            }
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Order"));
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Asset"));
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Deal"));
        }

        /// <summary>
        /// 功能描述：刷新界面内容
        /// </summary>
        public void RefreshContent()
        {
            if (lstBoxFunc != null)
            {
                //刷新下拉框数据
                lstBoxFunc.Items.Clear();
                // InitBuyContent appends items, so the list is cleared first; without the Clear
                // every refresh would duplicate the entries. DgIndex then returns to the first
                // item.
                InitBuyContent();
                vm.DgIndex = 0;
            }
        }

        /// <summary>
        /// 功能描述：加载入口
        /// </summary>
        private void LoadBase(object sender, System.Windows.RoutedEventArgs e)
        {
            // Applies the panel visibility settings on every load, then selects the whole code so
            // the next keystroke replaces it.
            Update();
            txtCode.Focus();
            txtCode.SelectAll();
            this.vm.refreshTrans();
        }

        public void Update()
        {
            PriceHelper.ShowHide(ctrlPostion, HangSettings.IsShowFivePostion);
            PriceHelper.ShowHide(ctrlTime, HangSettings.IsShowTimePostion);
        }

        /// <summary>
        /// 功能描述：预览键盘事件
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 功能描述：代码框弹出键盘输入框
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (HangSettings.IsUseKeyboard)
            {
                // The typed key opens the keyboard wizard on the code box, and vm.Update is passed
                // in as the callback.
                TradeOperate.ShowKeyboardWizard(this.txtCode, e.Key, vm.Update, "", 1);
            }
        }

        /// <summary>
        /// 功能描述：双击表格中对应行的属性传递到文本框
        /// </summary>
        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Handled stops the double click from reaching other handlers; any exception from
                // the view model is swallowed here.
                vm.DgDoubleClick(dgHold.SelectedItem);
                e.Handled = true;
            }
            catch
            {

            }
        }

        #region 按钮功能

        /// <summary>
        /// 功能描述：点击拾买按钮
        /// </summary>
        private void btnPick_Click(object sender, RoutedEventArgs e)
        {
            var stock = new Stock();
            if (Database.QuoteStock == null)
            {
                stock = MarketHelper.GetStock(vm.StockCode);
            }
            else
            {
                // The cached quote is reused only when its ProdCode equals the current code. For
                // example, a cache holding code A while vm.StockCode is B makes this call
                // GetStock(B).
                stock = Database.QuoteStock.ProdCode == vm.StockCode ? Database.QuoteStock : MarketHelper.GetStock(vm.StockCode);
            }
            if (stock != null)
            {
                // Pick opens the trade window with a zero price and zero amount, unlike scan,
                // which carries over the entered price and amount.
                var win = new WinHangTrade(stock, "2", false, 0, false, decimal.Zero, 0);
                win.ShowTradeAccount(vm.TradeAccount, true);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
            else
            {
                // A code that resolves to null shows the "CodeNotExist" tip and opens no window.
                HsMessageBox.Show(IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotExist"));
            }
        }

        /// <summary>
        /// 功能描述：点击扫货按钮
        /// </summary>
        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            var stock = new Stock();
            if (Database.QuoteStock == null)
            {
                stock = MarketHelper.GetStock(vm.StockCode);
            }
            else
            {
                stock = Database.QuoteStock.ProdCode == vm.StockCode ? Database.QuoteStock : MarketHelper.GetStock(vm.StockCode);
            }
            if (stock != null)
            {
                // Scan passes vm.Price and vm.Amount, so the dialog opens with what the user
                // already entered.
                var win = new WinHangTrade(stock, "2", false, 0, false, vm.Price, vm.Amount);
                win.ShowTradeAccount(vm.TradeAccount, true);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotExist"));
            }
        }

        #endregion

        /// <summary>
        /// 功能描述：验证交易量
        /// </summary>
        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.CheckMinAmount())
            {
                // Deferring the reset and refocus lets the focus change now in progress finish
                // before focus is pulled back to the amount box, which is cleared to zero.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    txtAmount.Value = default(decimal);
                    txtAmount.Focus();
                }), null);
            }
        }

        /// <summary>
        /// 功能描述：切换交易账户
        /// </summary>
        private void TradeAccountChange(string strTradeAccount)
        {
            // Matches accounts by their ToString text. If nothing matches, the combo box and
            // balance stay unchanged. If several match, each match sets the index, so the last one
            // wins.
            for (int i = 0; i < vm.LstAccount.Count; i++)
            {
                if (strTradeAccount == vm.LstAccount[i].ToString())
                {
                    tradeaccount_cmb.SelectedIndex = i;
                    vm.RefreshBalance();
                }
            }
        }

        /// <summary>
        /// 功能描述：交易账户集合变化
        /// </summary>
        private void cmb_tradeaccount_SelectionChanged(object sender, EventArgs e)
        {
            // Any change in the selected account reloads the available balance from the view
            // model.
            vm.RefreshBalance();
        }
    }
}
