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
    public class Main : Page
    {
        /// <summary>导出的委托列表</summary>
        public IExport2File _entrustPage;

        /// <summary>页面的加载/卸载/刷新</summary>
        public ITradeFunc ViewModel { get; private set; }

        public Main()
        {
            var orders = TodayOrderViewModel.GetVm();
            this.ViewModel = orders;
            this._entrustPage = orders;

            var entrust = new Frame { Content = new PgBuyAndSell(), NavigationUIVisibility = NavigationUIVisibility.Hidden };
            var grid = new HsDataGrid { IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstTodayEntrust") { Source = orders });
            orders.Grid = grid;
            var cancel = new HsButton { Content = "撤单", Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Left };
            cancel.Click += (s, e) => orders.CancelOrder(grid.SelectedItem as TodayEntrustModel);

            var root = new DockPanel();
            DockPanel.SetDock(entrust, Dock.Top);
            DockPanel.SetDock(cancel, Dock.Top);
            root.Children.Add(entrust);
            root.Children.Add(cancel);
            root.Children.Add(grid);
            this.Content = root;
        }
    }
}
