/*
 * Runs a dialog for placing a pick-up sell on one stock. The Stock constructor binds a
 * PickSellViewModel for accounts and the shared FivePostionViewModel instance for the price
 * levels. It then subscribes to HQForTradeHelper quote pushes and calls SubHQ, so each pushed
 * quote refreshes the sell levels. Clicking a price level or the pick-sell button opens a modal
 * WinHangTrade with an amount and the selected account. The button path then fetches one quote
 * through H5ServiceCaller and pushes it through the same refresh. Closing unsubscribes and stores
 * the window position in SpotSalePostion, which the parameterless constructor reads on the next
 * open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using TORREBEX.WPF.Controls;
using System.ComponentModel;
using COM.TradeCore;
using COM.XmlOperate;
using COM.Model;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Controls.ViewModel;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using Alnonex.Service.H5Sdk;
using PRIVIRIO.Controls.BizHelper;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// Interaction logic for PickSell.xaml
    /// </summary>
    public partial class PickSell
    {
        #region 拾卖股票 构造函数
        /// <summary>
        /// Account view model, created in the Stock constructor; the trade-window handlers read its
        /// SelectAccount.
        /// </summary>
        private PickSellViewModel mViewModel;
        /// <summary>
        /// Starts as an empty Stock and is replaced by the Stock constructor before quotes are
        /// subscribed.
        /// </summary>
        private Stock CurStock;
        /// <summary>
        /// The button's initial background, restored by btnPickSell_LostFocus after the focused
        /// look replaces it.
        /// </summary>
        private SolidColorBrush btnPickSellBrush;

        public PickSell()
        {
            CurStock = new Stock();
            InitializeComponent();
            // A left value above -1 means a position was saved by an earlier close, so the window
            // reopens there instead of centring on its owner.
            if (SpotSalePostion.GetLeft() > -1d)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = SpotSalePostion.GetLeft();
                Top = SpotSalePostion.GetTop();
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            // Read after InitializeComponent, since btnPickSell only exists once the XAML has
            // loaded.
            btnPickSellBrush = (SolidColorBrush)btnPickSell.Background;
        }

        public PickSell(Stock stock)
            : this()
        {
            // The view model must exist before the account lookup and the DataContext assignments
            // below.
            mViewModel = new PickSellViewModel();
            postion.DataContext = FivePostionViewModel.GetInstance();
            CurStock = stock;
            mViewModel.GetGoodsAccount(stock.ProdCode);
            cmbAccountType.DataContext = mViewModel;
            cmbAccount.DataContext = mViewModel;
            DataContext = mViewModel;
            // Each display title is prefixed to the value, e.g. a title "Code:" and ProdCode
            // 600000 show "Code:600000".
            string codeTitle = IniOperate.GetDisplaySetting("PickSell", "StockCode", enumBizType.叫买);
            string nameTitle = IniOperate.GetDisplaySetting("PickSell", "StockName", enumBizType.叫买);
            txtStockCode.Text = string.Format(codeTitle + "{0}", CurStock.ProdCode);
            txtStockName.Text = string.Format(nameTitle + "{0}", CurStock.ProdName);
            // Paired with the removal in OnClosing, so a closed dialog stops updating the shared
            // price levels.
            HQForTradeHelper.Instance.ReciveCurStock += new HQForTradeHelper.OnRecivedHq(OnRecivedHq);
            // Passing true forces SetCurrentStock even when the helper already holds this stock.
            SubHQ(true);
        }
        #endregion

        #region 方法
        protected override void OnClosing(CancelEventArgs e)
        {
            // Removing with a new delegate instance works because delegate removal matches by
            // target object and method, not by instance.
            HQForTradeHelper.Instance.ReciveCurStock -= new HQForTradeHelper.OnRecivedHq(OnRecivedHq);
            SpotSalePostion.SetLeft(Left);
            SpotSalePostion.SetTop(Top);
            base.OnClosing(e);
        }

        /// <summary>
        /// 收到行情，刷新五档
        /// </summary>
        private void OnRecivedHq(SpotData data) { OnRecivedHq(data, true); }

        /// <summary>
        /// Fills the sell side of the shared levels, using PrivirioConfig.FivePostionCount levels.
        /// </summary>
        private void OnRecivedHq(SpotData data, bool refresh = true)
        {
            FivePostionViewModel.GetInstance().UpdataSellUI(data, PrivirioConfig.FivePostionCount);
        }

        /// <summary>
        /// 订阅当前商品行情
        /// </summary>
        public void SubHQ(bool refresh = false)
        {
            // With no stock on either side, the stock is set unconditionally and the comparison
            // below is skipped.
            if (HQForTradeHelper.Instance.CurStock == null || CurStock == null)
            {
                HQForTradeHelper.Instance.SetCurrentStock(CurStock, true);
                return;
            }
            // Otherwise the helper is re-pointed only when a refresh is asked for or it holds a
            // different stock.
            if (refresh || HQForTradeHelper.Instance.CurStock != CurStock)
            {
                HQForTradeHelper.Instance.SetCurrentStock(CurStock, true);
            }
        }

        /// <summary>
        /// 点击五档挂单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPrice_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only TextBlocks whose DataContext is a FivePostionModel react, so clicks on other
            // elements do nothing.
            TextBlock ctr = sender as TextBlock;
            if (ctr == null) return;
            FivePostionModel fpm = ctr.DataContext as FivePostionModel;
            if (fpm == null) return;

            // A level with zero or negative amount sends focus to the amount box instead of
            // opening a trade window.
            if (fpm.EntrustAmount <= 0)
            {
                numAmount.Focus();
                return;
            }

            if (CurStock == null) return;

            // The level's amount is cast to int, so a fractional amount such as 300.7 becomes 300.
            WinHangTrade win = new WinHangTrade(CurStock, HKEY.ASSERT_TECH, PrivirioConfig.PickFlag, fpm.EntrustIndex, false, (int)fpm.EntrustAmount, mViewModel.SelectAccount);
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();

        }
       /// <summary>
        /// 拾卖按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPickSell_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Marked handled so the click does not bubble to parent elements.
            e.Handled = true;
            // An empty amount box reads as 0.
            decimal dec = numAmount.Value.GetValueOrDefault();
            bool isNull = (dec == 0);
            int tj = 0;
            try
            {
                // ToInt32 truncates toward zero (12.9 gives 12) and throws OverflowException
                // outside the Int32 range; a nonzero overflowing value shows the integer tip.
                tj = decimal.ToInt32(dec);
            }
            catch
            {
                if (isNull == false)
                {
                    string ss = IniOperate.GetDisplaySetting("DataTip", "sxInt", enumBizType.叫买);
                    HsMessageBox.Show(Application.Current.MainWindow, ss, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                    return;
                }
            }
            // Covers zero, negatives and values like 0.5 that truncate to 0.
            if (tj <= 0)
            {
                string ss = IniOperate.GetDisplaySetting("DataTip", "sxZeroTip", enumBizType.叫买);
                HsMessageBox.Show(Application.Current.MainWindow, ss, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                numAmount.Focus();
                return;
            }
            if (CurStock == null)
            {
                string ss = IniOperate.GetDisplaySetting("DataTip", "sxStockNull", enumBizType.叫买);
                HsMessageBox.Show(Application.Current.MainWindow, ss, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                return;
            }
            // Unlike the price-level click, this passes false and level index 0 with the typed
            // amount.
            WinHangTrade win = new WinHangTrade(CurStock, HKEY.ASSERT_TECH, false, 0, false, tj, mViewModel.SelectAccount);
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();
             
            // Runs after the modal trade window closes. The market key is the HqTypeCode text
            // before the first '.', e.g. "ABC.X" gives "ABC". A key missing from MicMarketNoDic
            // makes the indexer throw KeyNotFoundException.
            string micMarket = CurStock.HqTypeCode.Split('.').First();
            int marketNo = H5CommonData.MicMarketNoDic[micMarket];
            var data = H5ServiceCaller.GetSpotQuoteOne(CurStock.ProdCode, marketNo);
            OnRecivedHq(data);
        }

        /// <summary>
        /// 拾卖窗口获得焦点，快捷键快速设置数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numAmount_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all lets the first keystroke replace the previous amount.
            numAmount.SelectAll();
            numAmount.Focus();

        }

        /// <summary>
        /// 账号类型切换重新加载账户列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbuserType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The list stays empty when there are no trade accounts or no account type is
            // selected.
            mViewModel.LstAccount.Clear();
            if (mViewModel.TradeAccountList.Count > 0)
            {
                AccountTypeModel accountType = cmbAccountType.SelectedItem as AccountTypeModel;
                if (accountType != null)
                {
                    // The ASSERT_TECH type keeps accounts whose UserCode equals it; any other type
                    // keeps every account whose UserCode differs from ASSERT_TECH.
                    if (accountType.TypeID == HKEY.ASSERT_TECH)
                    {
                        List<TradeAccountModel> tmpZich = new List<TradeAccountModel>();
                        foreach (TradeAccountModel item in mViewModel.TradeAccountList)
                        {
                            if (item.UserCode == accountType.TypeID)
                                tmpZich.Add(item);
                        }
                        mViewModel.LstAccount = tmpZich;
                    }
                    else
                    {
                        List<TradeAccountModel> tmpPtx = new List<TradeAccountModel>();
                        foreach (TradeAccountModel item in mViewModel.TradeAccountList)
                        {
                            if (item.UserCode != HKEY.ASSERT_TECH)
                                tmpPtx.Add(item);
                        }
                        mViewModel.LstAccount = tmpPtx;
                    }
                    if (mViewModel.LstAccount.Count >0)
                    {
                        // Preselects the first account of the filtered list so a trade always has
                        // an account when one exists.
                        mViewModel.SelectedIndex = 0;
                    }
                }
            }
        }
        #region 快捷键
        private void btnPickSell_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focus is shown with the pressed brush and white text; LostFocus restores the
            // captured brush and black text.
            this.btnPickSell.Background = this.btnPickSell.BackgroundPressedBrush;
            this.btnPickSell.Foreground = Brushes.White;
        }

        private void btnPickSell_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnPickSell.Background = btnPickSellBrush;
            this.btnPickSell.Foreground = Brushes.Black;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Tab or Enter inside the amount box moves focus to the pick-sell button, so Enter
            // then Space or Enter can confirm.
            if (e.Key == Key.Tab || e.Key == Key.Enter)
            {
                if (e.Source is HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "numAmount")
                {
                    btnPickSell.Focus();
                }
            }
        }
        #endregion 
        #endregion
    }
}
