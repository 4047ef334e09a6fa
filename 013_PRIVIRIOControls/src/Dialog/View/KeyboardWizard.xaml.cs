/*
 * Provides a stock picker window that filters its list as text is typed and publishes the chosen
 * stock. A KeyboardViewModel set as DataContext holds the list, filter and selection. Enter or a
 * double-click runs SelectStock, which writes the selection to Database.QuoteStock, invokes the
 * optional callback and hides the window. Closing is turned into hiding, so one instance is shown
 * again rather than rebuilt.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using COM.Interface;
using COM.ClientServicePack;
using PRIVIRIO.Controls.Dialog.ViewModel;
using TORREBEX.Tools.Entity;
using DB.Database;
using System.Windows.Threading;
using TORREBEX.WPF.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// KeyboardWizard.xaml 的交互逻辑
    /// </summary>
    public partial class KeyboardWizard : HsWindow
    {
        /// <summary>
        /// Reads DataContext back as a KeyboardViewModel; if DataContext holds any other type the
        /// getter returns null.
        /// </summary>
        public ViewModel.KeyboardViewModel ViewModel
        {
            get
            {
                return this.DataContext as ViewModel.KeyboardViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }


        #region 构造
        /// <summary>
        /// Optional; when null, a selection only updates Database.QuoteStock and hides the window.
        /// </summary>
        private Action stockcallBack;

        /// <summary>
        /// Any flag other than 0 turns on ShowPortfolioStock; the callback runs when a stock is
        /// chosen.
        /// </summary>
        public KeyboardWizard(int flag=0, Action stockcallBack = null)
        {
            InitializeComponent();
            this.stockcallBack = stockcallBack;
            KeyboardViewModel viewModel = new ViewModel.KeyboardViewModel();
            if (flag == 0)
            {
                viewModel.ShowPortfolioStock = false;
            }
            else
            {
                viewModel.ShowPortfolioStock = true;
            }
            ViewModel = viewModel;
        }
        #endregion

        #region 事件

        private void tb_strStock_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filtering runs only while an owner is set and that owner is the active window; with
            // no owner, typing filters nothing.
            if ((this.Owner != null) && (this.Owner.IsActive))
            {
                ViewModel.filterDatas();
            }
        }

        #region 热键
        private void WinKeyboard_Deactivated(object sender, EventArgs e)
        {
            // Refocuses the box with its text selected, so the next typed character replaces the
            // old query.
            if ((this.Owner != null) && (this.Owner.IsActive))
            {
                tb_strStock.Focus();
                tb_strStock.SelectAll();
            }
        }
        #endregion

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Cancelling the close and hiding keeps this instance and its view model alive for the
            // next Show.
            e.Cancel = true;
            this.Hide();
        }

        private void WinKeyboard_Loaded(object sender, RoutedEventArgs e)
        {
            tb_strStock.Focus();
        }

        private void lb_stockList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectStock();
        }

        private void WinKeyboard_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handled in the Preview phase on the window, so Enter and Escape are seen before the
            // focused text box or list handles them.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                SelectStock();
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// 选中商品作为当前行情商品，回调后隐藏
        /// </summary>
        private void SelectStock()
        {
            // With no selection nothing is written and the window stays open.
            if (ViewModel.SelectedStock == null)
            {
                return;
            }
            // Stored before the callback runs, so the callback can read the new
            // Database.QuoteStock.
            Database.QuoteStock = ViewModel.SelectedStock;
            if (stockcallBack != null)
            {
                stockcallBack();
            }
            this.Hide();
        }

        private void WinKeyboard_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion
    }
}
