/*
 * Supplies the trading panel's menu pages as small user controls around existing view models.
 * MenuPage keeps the view model that refreshes are sent to, and can move itself into a container
 * page below that page's title grid. TwoListPage adds the selected tab index and the two
 * exportable lists. Each page builds its content in its constructor and binds read-only grids to
 * list properties by name. The two-tab pages change which view model or list a refresh reaches
 * whenever their tab changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using COM.Interface;

// The trading panel's menu pages, under the names SpotSaleMain gives them (GetNextPage creates them
// and ClickbtnFrame puts them in their container pages). Their own content was not shipped with the
// panel: pages 2 to 7 show the existing view models/pages of 015/016; the others (8, 100) stay
// shells holding only the members the panel calls.
namespace Privirio.SpotSale.Main
{
    /// <summary>A menu page; its refresh goes to the page's view model, when it has one.</summary>
    public class MenuPage : UserControl
    {
        /// <summary>
        /// This is the target of DataRefresh, and null makes a refresh do nothing; the history page
        /// replaces it when its tab changes.
        /// </summary>
        public ITradeFunc ViewModel { get; set; }

        /// <summary>A read-only grid bound to the view model's list.</summary>
        protected static TORREBEX.WPF.Controls.HsDataGrid ListOf(object vm, string list)
        {
            var grid = new TORREBEX.WPF.Controls.HsDataGrid { IsReadOnly = true };
            // The list is looked up by property name on vm when the binding resolves, with vm as
            // the binding's explicit source.
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(list) { Source = vm });
            return grid;
        }

        public void DataRefresh()
        {
            if (ViewModel != null)
                ViewModel.Refresh();
        }

        /// <summary>The refresh the panel asks of the order/deal detail and history pages.</summary>
        public void RefreshCentalSource()
        {
            DataRefresh();
        }

        /// <summary>Becomes the content of the panel's container page, below its title.</summary>
        public void LoadByPage(Page page)
        {
            // The container page's current content must be a Grid (its title); otherwise nothing
            // is moved and this page is not placed there.
            var title = page.Content as Grid;
            if (title == null)
                return;
            // The body is detached first because a WPF element can have only one logical parent;
            // it is then placed again inside the dock panel.
            var body = (UIElement)Content;
            Content = null;
            page.Content = this;
            var panel = new DockPanel();
            // The title is docked to the top, and the body, added as the last child, fills the
            // remaining space.
            DockPanel.SetDock(title, Dock.Top);
            panel.Children.Add(title);
            panel.Children.Add(body);
            Content = panel;
        }
    }

    /// <summary>A menu page with two lists (tab 0: order, other tabs: content) that export.</summary>
    public class TwoListPage : MenuPage
    {
        /// <summary>
        /// This selects which list is current: 0 for order, any other value for content.
        /// </summary>
        public int SelectIndex { get; set; }
        public IExport2File order;
        public IExport2File content;
    }

    namespace OrderBook
    {
        /// <summary>进货订单: 当日委托 (015), 撤单撤选中的一笔.</summary>
        public class Main : MenuPage, IMergeTradeRegion
        {
            private readonly TORREBEX.WPF.Controls.HsDataGrid grid;

            public Main()
            {
                var orders = Pickup.ViewModel.TodayOrderViewModel.GetVm();
                ViewModel = orders;
                Content = grid = ListOf(orders, "LstTodayEntrust");
            }

            /// <summary>
            /// Both code controls return null, so callers get no code entry from this page.
            /// </summary>
            public IMergeTradeCode CodeControlBuy { get { return null; } }
            public IMergeTradeCode CodeControlSell { get { return null; } }

            public void BtnCanCelClicked(object sender, RoutedEventArgs e)
            {
                // Cancels the grid's selected row; a selection that is not a TodayEntrustModel
                // passes null.
                Pickup.ViewModel.TodayOrderViewModel.GetVm().CancelOrder(grid.SelectedItem as Pickup.Model.TodayEntrustModel);
            }
        }
    }
    namespace OrderBookDetail
    {
        /// <summary>报单详情: 当日委托 (015).</summary>
        public class OrderBookDetailSpot : MenuPage, TradeDataOrderOrContract
        {
            public OrderBookDetailSpot()
            {
                var orders = Pickup.ViewModel.TodayOrderViewModel.GetVm();
                ViewModel = orders;
                Content = ListOf(orders, "LstTodayEntrust");
            }
        }
    }
    namespace FundPage
    {
        /// <summary>资金管理: 资金与持仓 (015).</summary>
        public class Main : MenuPage
        {
            public Main()
            {
                // The holdings are refreshed once at construction, so both grids have data when
                // first shown; the order pages wait for DataRefresh instead.
                var vm = Pickup.ViewModel.AssetAndHoldViewModel.GetHoldVm();
                ViewModel = vm;
                vm.Refresh();
                var panel = new DockPanel();
                var asset = ListOf(vm, "LstAsset");
                // The asset list is docked on top, and the holdings grid fills the rest.
                DockPanel.SetDock(asset, Dock.Top);
                panel.Children.Add(asset);
                panel.Children.Add(ListOf(vm, "LstHold"));
                Content = panel;
            }
        }
    }
    namespace ContractBookDetail
    {
        /// <summary>成交详情: 当日成交 (016).</summary>
        public class ContractBookDetailSpot : MenuPage, TradeDataOrderOrContract
        {
            public ContractBookDetailSpot()
            {
                var deals = Trade.Query.ViewModel.TodayDealViewModel.GetVm();
                ViewModel = deals;
                deals.Refresh();
                Content = ListOf(deals, "LstTodayDeal");
            }
        }
    }
    namespace HistoryQuery
    {
        /// <summary>历史查询: 016 的历史委托页 (tab 0, 导出 order), 016 的历史成交 (tab 1, 导出 content).</summary>
        public class Main : TwoListPage, QueryData
        {
            public Main()
            {
                // The history-order page is used whole; its DataContext serves both as the refresh
                // target and as the order export.
                var page = new Pickup.View.PgQueryHistoryOrder();
                ViewModel = page.DataContext as ITradeFunc;
                order = page.DataContext as IExport2File;
                // The deal query starts on a range of eight calendar days that ends today, since
                // the start is today minus 7.
                var deals = new Privirio.Trade.Query.ViewModel.HistoryDealViewModel { EndDate = System.DateTime.Today, StartDate = System.DateTime.Today.AddDays(-7) };
                content = deals;
                // the conditions of 016's history deals: dates, code, side
                var bar = new WrapPanel { DataContext = deals };
                bar.Children.Add(Input(new DatePicker(), DatePicker.SelectedDateProperty, "StartDate"));
                bar.Children.Add(Input(new DatePicker(), DatePicker.SelectedDateProperty, "EndDate"));
                bar.Children.Add(Input(new TextBox { Width = 80 }, TextBox.TextProperty, "ProdCode"));
                var side = Input(new ComboBox { Width = 60, DisplayMemberPath = "EntrustBsName" }, ComboBox.SelectedItemProperty, "SelectEntrustBs");
                // This binding has no Source, so the items come from ListEntrustBs through the
                // bar's DataContext, the deals view model.
                side.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListEntrustBs"));
                bar.Children.Add(side);
                bar.Children.Add(new Button { Content = "查询", Command = deals.QueryCmd });
                bar.Children.Add(new Button { Content = "清空", Command = deals.SearchCmd });
                var dealPanel = new DockPanel();
                DockPanel.SetDock(bar, Dock.Top);
                dealPanel.Children.Add(bar);
                dealPanel.Children.Add(ListOf(deals, "LstHistoryDeal"));
                var tabs = new TabControl();
                tabs.Items.Add(new TabItem { Header = "历史委托", Content = new Frame { Content = page, NavigationUIVisibility = NavigationUIVisibility.Hidden } });
                tabs.Items.Add(new TabItem { Header = "历史成交", Content = dealPanel });
                tabs.SelectionChanged += (s, e) =>
                {
                    // Only this tab control's own selection changes count, not those bubbling up
                    // from the combo box or date pickers inside it.
                    if (e.Source != tabs)
                        return;
                    SelectIndex = tabs.SelectedIndex;
                    // Tab 0 makes the history-order view model the refresh target and any other
                    // tab makes it the deals; the new target is refreshed at once.
                    ViewModel = SelectIndex == 0 ? (ITradeFunc)order : deals;
                    ViewModel.Refresh();
                };
                Content = tabs;
            }

            private static T Input<T>(T control, DependencyProperty property, string path) where T : FrameworkElement
            {
                // With PropertyChanged, typed text reaches the view model on every change instead
                // of when focus is lost.
                control.SetBinding(property, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                return control;
            }
        }
    }
    namespace LightweightTranfer
    {
        /// <summary>电子交割单备案: 调入调出 (016, tab 0, 导出 order), 历史调拨流水 (016, tab 1, 导出 content).</summary>
        public class Main : TwoListPage, FromLightWeightTransferSend
        {
            /// <summary>
            /// Index 0 is the transfer list and index 1 the history list, matching both the tab
            /// order and SelectIndex.
            /// </summary>
            private readonly SpotSale.ViewModelBase.DataGridViewModelBase[] lists =
                { new Trade.Query.ViewModel.TransferMallViewModel(), new Trade.Query.ViewModel.HistoryTransferViewModel() };

            public Main()
            {
                order = lists[0];
                content = lists[1];
                var tabs = new TabControl();
                tabs.Items.Add(new TabItem { Header = "电子交割单", Content = ListOf(lists[0], "LstData") });
                tabs.Items.Add(new TabItem { Header = "流水明细", Content = ListOf(lists[1], "LstData") });
                tabs.SelectionChanged += (s, e) =>
                {
                    if (e.Source != tabs)
                        return;
                    // The refresh goes through the interface method, so tab changes and the
                    // panel's own refresh reach the same list.
                    SelectIndex = tabs.SelectedIndex;
                    ((FromLightWeightTransferSend)this).DataRefresh();
                };
                Content = tabs;
            }

            void FromLightWeightTransferSend.DataRefresh()
            {
                // Only the selected tab's list is refreshed; SelectIndex starts at 0, so the
                // transfer list is the one refreshed before any tab change.
                lists[SelectIndex].RefreshCurrent();
            }
        }
    }
    namespace DepositReport { public class Main : MenuPage, DepositReportDetail { } }
    namespace LightWeightBond { public class DeliveryBond : MenuPage { } }
}
