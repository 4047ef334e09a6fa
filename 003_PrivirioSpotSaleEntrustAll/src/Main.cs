using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using COM.Interface;
using PageEntrust;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.ViewModel;
using TORREBEX.WPF.Controls;

namespace Privirio.SpotSale.EntrustAll
{
    /// <summary>
    /// 委托行情首页 (现货主界面 017 的 0 号页): 上方委托表单 (PageOrderEntrust), 下方当日委托及撤单;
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
            var form = new PageOrderEntrust();
            form.Refreshed += orders.RefreshCurrent;
            this.ViewModel = orders;
            this._entrustPage = orders;

            var formPanel = new StackPanel { Orientation = Orientation.Horizontal, DataContext = form };
            AddField(formPanel, "账号", new ComboBox { ItemsSource = form.LstAccount, DisplayMemberPath = "TradeAccount", MinWidth = 90 }, ComboBox.SelectedItemProperty, "SelectAccount");
            AddField(formPanel, "代码", new HsTextBox { MinWidth = 80 }, TextBox.TextProperty, "StockCode");
            AddField(formPanel, "价格", new HsTextBox { MinWidth = 80 }, TextBox.TextProperty, "Price");
            AddField(formPanel, "数量", new HsTextBox { MinWidth = 80 }, TextBox.TextProperty, "Amount");
            formPanel.Children.Add(new HsButton { Content = "委托", Command = form.SubmitCmd, Margin = new Thickness(4) });

            var grid = new HsDataGrid { IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstTodayEntrust") { Source = orders });
            orders.Grid = grid;
            var cancel = new HsButton { Content = "撤单", Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Left };
            cancel.Click += (s, e) => orders.CancelOrder(grid.SelectedItem as TodayEntrustModel);

            var root = new DockPanel();
            DockPanel.SetDock(formPanel, Dock.Top);
            DockPanel.SetDock(cancel, Dock.Top);
            root.Children.Add(formPanel);
            root.Children.Add(cancel);
            root.Children.Add(grid);
            this.Content = root;
        }

        private static void AddField(Panel panel, string label, FrameworkElement box, DependencyProperty property, string path)
        {
            panel.Children.Add(new Label { Content = label });
            box.SetBinding(property, new Binding(path) { Mode = BindingMode.TwoWay });
            panel.Children.Add(box);
        }
    }
}
