/*
 * Drives a modal window for one stock: an amount box, account pickers and a five-level price list
 * fed by live quotes. The stock constructor builds the view model, starts the account query and
 * subscribes to quote pushes through HQForTradeHelper. OnClosing removes that subscription and
 * saves the window position for the next opening. Clicking the button, or a price row, validates
 * the input and opens a WinHangTrade dialog with the selected account. After the button's dialog
 * closes, a fresh quote is pulled to refresh the list.
 */
using Alnonex.Framework.H5Service;
using System.Windows;
using PRIVIRIO.Controls.ViewModel;
using COM.Model;
using PRIVIRIO.Controls.BizHelper;
using System;
using System.Collections.Generic;
using PRIVIRIO.Controls.Dialog.View;
using COM.XmlOperate;
using System.Linq;
using System.Windows.Controls;
using H5SDK.Connection;
using Alnonex.Framework.H5Common;
using System.ComponentModel;
using TORREBEX.WPF.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PRIVIRIO.Controls.Converter;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// Interaction logic for PickSellWindow.xaml
    /// </summary>
    public partial class PickBuy : HsWindow
    {
        PickBuyViewModel viewModel;
        private Stock CurStock;

        ConvertFormatLite cvtPrice;
        private SolidColorBrush bground;
        /// <summary>
        /// This constructor only sets up the window. The Stock overload chains to it, so
        /// InitializeComponent has run before any named control is touched.
        /// </summary>
        public PickBuy()
        {
            CurStock = new Stock();
            cvtPrice = new ConvertFormatLite();
            InitializeComponent();
            // SpotSalePostion.X of -1 or less means no saved position, so the window centers on
            // its owner. Otherwise it reopens where OnClosing last stored it.
            if (SpotSalePostion.X > -1)
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                this.Left = SpotSalePostion.X;
                this.Top = SpotSalePostion.Y;
            }
            else
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            // The default button brush is cached so SellBtn_LostFocus can restore it after focus
            // styling.
            bground = btnPickBuy.Background as SolidColorBrush;


        }


        protected override void OnClosing(CancelEventArgs e)
        {
            // The handler is removed here because it was added on the helper's shared Instance.
            HQForTradeHelper.Instance.ReciveCurStock -= Hq_ReciveCurStock;
            SpotSalePostion.X = this.Left;
            SpotSalePostion.Y = this.Top;
            base.OnClosing(e);
        }

        /// <summary>
        /// Handles a click on one price row of the five-level list, using the row's
        /// FivePostionModel as DataContext.
        /// </summary>
        private void txtBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var item = sender as TextBlock;
            if (item == null)
                return;
            var pos = item.DataContext as FivePostionModel;
            if (pos == null)
                return;

            // A row with no positive amount can't prefill an order, so focus moves to the amount
            // box instead.
            if (pos.EntrustAmount <= 0)
            {
                numAmount.Focus();
                return;
            }


            if (CurStock == null)
            {
                return;
            }

            // The row's EntrustIndex and EntrustAmount are passed along. The amount is cast to
            // int, which drops any fraction.
            var win = new WinHangTrade(CurStock, HKEY.ASSERT_TECH, PrivirioConfig.PickFlag, pos.EntrustIndex, false, (int)pos.EntrustAmount, viewModel.SelectAccount) { Owner = Application.Current.MainWindow };
            win.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            // A blank amount box reads as 0.
            var pickQuantity1 = numAmount.Value.GetValueOrDefault();
            var isZero = pickQuantity1 == 0;

            int pickQuantity = 0;
            try
            {
                // Decimal.ToInt32 truncates toward zero, so 12.7 becomes 12 and 0.4 becomes 0. It
                // throws only when the value falls outside the int range, and that case shows the
                // "not an integer" prompt.
                pickQuantity = Decimal.ToInt32(pickQuantity1);
            }
            catch
            {
                if (!isZero)
                {
                    var promptinfo = IniOperate.GetDisplaySetting("HangCtrl", "SellAmountNotInt", enumBizType.SpotSale);
                    HsMessageBox.Show(Application.Current.MainWindow, promptinfo, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                    return;
                }
            }
            // This catches zero, negative and truncated-to-zero amounts alike.
            if (pickQuantity <= 0)
            {
                var promptinfo = IniOperate.GetDisplaySetting("HangCtrl", "SellAmountIllegal", enumBizType.SpotSale);
                HsMessageBox.Show(Application.Current.MainWindow, promptinfo, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                numAmount.Focus();
                return;
            }

            if (CurStock == null)
            {
                var promptinfo = IniOperate.GetDisplaySetting("HangCtrl", "SellNotSelectStock", enumBizType.SpotSale);
                HsMessageBox.Show(Application.Current.MainWindow, promptinfo, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                return;
            }

            var win = new WinHangTrade(CurStock, "8", false, 0, false, pickQuantity, viewModel.SelectAccount) { Owner = Application.Current.MainWindow };
            win.ShowDialog();




            // The market key is the part of HqTypeCode before the first '.'. That key is looked up
            // in MicMarketNoDic to request a single quote.
            var Prod_Code = CurStock.HqTypeCode.Split('.').First();

            var four = H5CommonData.MicMarketNoDic[Prod_Code];

            var spotData = H5ServiceCaller.GetSpotQuoteOne(CurStock.ProdCode, four);

            // The pulled quote is fed through the same handler as pushed quotes, so the five-level
            // list updates right after the order dialog closes.
            Hq_ReciveCurStock(spotData, true);



        }

        /// <summary>
        /// The view model is created before any binding is set. GetGoodsAccount fills its lists,
        /// and the combo boxes update through the bound properties.
        /// </summary>
        public PickBuy(Stock stock)
            : this()
        {
            viewModel = new PickBuyViewModel();
            postion.DataContext = FivePostionViewModel.GetInstance();

            CurStock = stock;

            viewModel.GetGoodsAccount(stock.ProdCode);

            cmbAccountType.DataContext = viewModel;
            cmbAccount.DataContext = viewModel;

            this.DataContext = viewModel;

            string t = IniOperate.GetDisplaySetting("PickCtrl", "StockNameCode", enumBizType.SpotSale);
            string s = IniOperate.GetDisplaySetting("PickCtrl", "StockName", enumBizType.SpotSale);
            txtStockCode.Text = string.Format(t + ":{0}", CurStock.ProdCode);
            txtStockName.Text = string.Format(s + ":{0}", CurStock.ProdName);


            HQForTradeHelper.Instance.ReciveCurStock += new HQForTradeHelper.OnRecivedHq(Hq_ReciveCurStock);
            // Passing true forces the helper to switch to this stock, even if it already tracks an
            // equal one.
            SubHQ(true);
        }

        /// <summary>
        /// The helper is told to switch when it has no current stock, when this window has none,
        /// when refresh is requested, or when its stock differs from CurStock. Otherwise the call
        /// does nothing.
        /// </summary>
        public void SubHQ(bool refresh = false)
        {
            if (HQForTradeHelper.Instance.CurStock == null || CurStock == null)
            {
                HQForTradeHelper.Instance.SetCurrentStock(CurStock, true);
                return;
            }
            if (refresh || HQForTradeHelper.Instance.CurStock != CurStock)
            {
                HQForTradeHelper.Instance.SetCurrentStock(CurStock, true);
            }
        }

        /// <summary>
        /// This one-argument overload matches the helper's event signature. It forwards to the
        /// two-argument version.
        /// </summary>
        void Hq_ReciveCurStock(SpotData hq) { Hq_ReciveCurStock(hq, true); }

        void Hq_ReciveCurStock(SpotData hq, bool serverpush = true)
        {

            // Every quote, whether pushed or pulled, goes to the shared FivePostionViewModel,
            // along with the configured number of levels.
            FivePostionViewModel.GetInstance().UpdataBuyUI(hq, PrivirioConfig.FivePostionCount);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Selecting the text first makes the user's first keystroke replace the default
            // amount.
            numAmount.SelectAll();
            numAmount.Focus();
        }

        /// <summary>
        /// Type "8" shows only accounts whose UserCode is "8". Any other type shows every account
        /// except those, which matches the initial list from GetGoodsAccount.
        /// </summary>
        private void cbo_account_type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.viewModel.LstAccount.Clear();
            if (viewModel.TradeAccountList.Count > 0)
            {
                var selectedType = cmbAccountType.SelectedItem as AccountTypeModel;
                if (selectedType != null)
                {
                    if (selectedType.TypeID == "8")
                    {
                        var tradeAccountList = new List<TradeAccountModel>();
                        foreach (var item in viewModel.TradeAccountList)
                        {
                            if (item.UserCode == selectedType.TypeID)
                            {
                                tradeAccountList.Add(item);
                            }
                        }
                        viewModel.LstAccount = tradeAccountList;
                    }
                    else
                    {
                        var tradeAccountList = new List<TradeAccountModel>();
                        foreach (var item in viewModel.TradeAccountList)
                        {
                            if (item.UserCode != "8")
                            {
                                tradeAccountList.Add(item);
                            }
                        }
                        viewModel.LstAccount = tradeAccountList;
                    }

                    // When the filtered list is empty, SelectedIndex is left as it was.
                    if (viewModel.LstAccount.Count > 0)
                    {
                        viewModel.SelectedIndex = 0;
                    }
                }
            }
          
        }

        private void SellBtn_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus styling stands in for the pressed look, so a keyboard user can see that Return
            // will trigger the button.
            btnPickBuy.Background = btnPickBuy.BackgroundPressedBrush;
            btnPickBuy.Foreground = Brushes.White;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            var key = e.OriginalSource;
            if (e.Key == System.Windows.Input.Key.Tab || e.Key == System.Windows.Input.Key.Return)
            {
                // Tab or Return in the amount box jumps straight to the button, which also
                // triggers the focus styling above.
                if (e.Source is HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "numAmount")
                {
                    btnPickBuy.Focus();
                }
            }
        }

        private void SellBtn_LostFocus(object sender, RoutedEventArgs e)
        {
            btnPickBuy.Background = bground;
            btnPickBuy.Foreground = System.Windows.Media.Brushes.Black; 
        }
    }
}
