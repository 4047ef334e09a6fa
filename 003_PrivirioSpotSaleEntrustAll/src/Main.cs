/*
 * Assembles the entrust home page in code: a buy and sell page in a Frame on top, a cancel button,
 * and a grid of today's orders filling the rest. One object from TodayOrderViewModel.GetVm serves
 * as the page's ViewModel, as the export source, and as the grid's data source, and it also
 * receives the grid itself. The buy and sell code-box interfaces are two CodeSide wrappers around
 * the same PgBuyAndSell instance, told apart only by a flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using COM.Interface;
using Privirio.SpotSale.EntrustAll.View;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.ViewModel;
using TORREBEX.WPF.Controls;

namespace Privirio.SpotSale.EntrustAll
{
    /// <summary>
    /// 委托行情首页 (现货主界面 017 的 0 号页): 上方买卖委托与五档行情、持仓 (PgBuyAndSell), 下方当日委托及撤单;
    /// ViewModel 与导出 (_entrustPage) 都是当日委托.
    /// </summary>
    public class Main : UserControl, IMergeTradeRegion
    {
        /// <summary>导出的委托列表</summary>
        public IExport2File _entrustPage;

        /// <summary>页面的加载/卸载/刷新</summary>
        public ITradeFunc ViewModel { get; private set; }

        public Main()
        {
            // The same instance is stored as both ViewModel and _entrustPage, so loading and
            // exporting act on the same order list.
            var orders = TodayOrderViewModel.GetVm();
            this.ViewModel = orders;
            this._entrustPage = orders;

            var buyAndSell = new PgBuyAndSell();
            this.CodeControlBuy = new CodeSide(buyAndSell, true);
            this.CodeControlSell = new CodeSide(buyAndSell, false);
            // Navigation UI is hidden so the hosted page shows no back or forward bar.
            var entrust = new Frame { Content = buyAndSell, NavigationUIVisibility = NavigationUIVisibility.Hidden };
            var grid = new HsDataGrid { IsReadOnly = true };
            // Source is set explicitly, so the grid does not depend on this control's DataContext.
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstTodayEntrust") { Source = orders });
            orders.Grid = grid;
            var cancel = new HsButton { Content = "撤单", Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Left };
            // The selection is read at click time; with no selection, or a row of another type,
            // CancelOrder receives null.
            this.cancelSelected = () => orders.CancelOrder(grid.SelectedItem as TodayEntrustModel);
            cancel.Click += BtnCanCelClicked;

            var root = new DockPanel();
            // Both docked children stack from the top in the order added, and the grid, added
            // last, fills the remaining space.
            DockPanel.SetDock(entrust, Dock.Top);
            DockPanel.SetDock(cancel, Dock.Top);
            root.Children.Add(entrust);
            root.Children.Add(cancel);
            root.Children.Add(grid);
            this.Content = root;
        }

        private readonly System.Action cancelSelected;

        /// <summary>买入侧代码框 (现货主界面的 F1/刷新)</summary>
        public IMergeTradeCode CodeControlBuy { get; private set; }

        /// <summary>卖出侧代码框 (现货主界面的 F2/刷新)</summary>
        public IMergeTradeCode CodeControlSell { get; private set; }

        /// <summary>撤销当日委托中选中的一笔</summary>
        public void BtnCanCelClicked(object sender, RoutedEventArgs e)
        {
            cancelSelected();
        }

        /// <summary>买卖页的一侧: 焦点进该侧代码框, 刷新买卖页</summary>
        private sealed class CodeSide : IMergeTradeCode
        {
            private readonly PgBuyAndSell page;
            private readonly bool buy;

            public CodeSide(PgBuyAndSell page, bool buy)
            {
                this.page = page;
                this.buy = buy;
            }

            public bool Focus()
            {
                // Always returns true, whether or not focus actually moved.
                page.SetFocus(buy);
                return true;
            }

            public void FocusTextBox()
            {
                page.SetFocus(buy);
            }

            public void RefreshAsync()
            {
                // Both sides refresh the same page, so F1 and F2 trigger the same Update.
                page.Update();
            }
        }
    }
}
