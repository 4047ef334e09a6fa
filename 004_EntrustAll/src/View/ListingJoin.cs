using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace EntrustAll.View
{
    /// <summary>
    /// Joins the listing pages' controls, whose XAML has no bindings, to their view models (as 003's
    /// pages are): code, name, account, price, amount, balance, follow and no-name boxes, the submit
    /// and quick-amount buttons, the function tabs and the grids, each to the member of the same role.
    /// </summary>
    internal static class ListingJoin
    {
        public static void Entry(TextBox code, TextBlock name, ComboBox account, TextBox price, TextBox amount, TextBlock balance,
            ToggleButton follow, ToggleButton noName, ButtonBase submit, ICommand submitCommand, ICommand quickAmount, params ButtonBase[] quick)
        {
            Pick(code, account, price, amount, balance);
            Bind(name, TextBlock.TextProperty, "StockName", BindingMode.OneWay);
            Bind(follow, ToggleButton.IsCheckedProperty, "IsFollow", BindingMode.TwoWay);
            Bind(noName, ToggleButton.IsCheckedProperty, "IsNoName", BindingMode.TwoWay);
            submit.Command = submitCommand;
            // 全部, 1/2, 1/3, 1/4: that share (in percent) of the maximum amount
            for (int i = 0; i < quick.Length; i++)
            {
                quick[i].Command = quickAmount;
                quick[i].CommandParameter = 100m / (i + 1);
            }
        }

        /// <summary>The inputs a pick page reads (code, account, price, amount) and its balance.</summary>
        public static void Pick(TextBox code, ComboBox account, TextBox price, TextBox amount, TextBlock balance)
        {
            Bind(code, TextBox.TextProperty, "StockCode", BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged);
            account.DisplayMemberPath = "TradeAccount";
            Bind(account, ItemsControl.ItemsSourceProperty, "LstAccount", BindingMode.OneWay);
            account.SetBinding(ComboBox.TextProperty, new Binding("TradeAccount") { Mode = BindingMode.OneWay });
            Bind(price, TextBox.TextProperty, "Price", BindingMode.TwoWay);
            Bind(amount, TextBox.TextProperty, "Amount", BindingMode.TwoWay);
            Bind(balance, TextBlock.TextProperty, "Fund", BindingMode.OneWay);
        }

        /// <summary>The function tabs choose the grid (DgIndex); each grid shows its list while its view model shows it.</summary>
        public static void Grids(Selector funcs, DataGrid hold, DataGrid sellerHold, DataGrid order, DataGrid asset, DataGrid deal)
        {
            Bind(funcs, Selector.SelectedIndexProperty, "DgIndex", BindingMode.TwoWay);
            Grid(hold, "LstHold", "VisHold");
            Grid(sellerHold, "LstSellerHold", "VisSellerHold");
            Grid(order, "LstTodayEntrust", "VisOrder");
            Grid(asset, "LstAsset", "VisAsset");
            Grid(deal, "LstTodayDeal", "VisDeal");
        }

        /// <summary>The pre-order list and its commands (submit checked / all, check all, delete checked) on its context menu.</summary>
        public static void PreList(DataGrid list, ICommand submit, ICommand select, ICommand cancel)
        {
            Bind(list, ItemsControl.ItemsSourceProperty, "LstPreBuy", BindingMode.OneWay);
            list.ContextMenu = new ContextMenu();
            list.ContextMenu.Items.Add(new MenuItem { Header = "提交选中", Command = submit });
            list.ContextMenu.Items.Add(new MenuItem { Header = "全部提交", Command = submit, CommandParameter = 1 });
            list.ContextMenu.Items.Add(new MenuItem { Header = "全选", Command = select, CommandParameter = 1 });
            list.ContextMenu.Items.Add(new MenuItem { Header = "删除选中", Command = cancel });
        }

        private static void Grid(DataGrid grid, string list, string visibility)
        {
            Bind(grid, ItemsControl.ItemsSourceProperty, list, BindingMode.OneWay);
            Bind(grid, UIElement.VisibilityProperty, visibility, BindingMode.OneWay);
        }

        private static void Bind(FrameworkElement element, DependencyProperty property, string path, BindingMode mode, UpdateSourceTrigger trigger = UpdateSourceTrigger.Default)
        {
            element.SetBinding(property, new Binding(path) { Mode = mode, UpdateSourceTrigger = trigger });
        }
    }
}
