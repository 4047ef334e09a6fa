/*
 * Revoke page built in code: a revoke button above a read-only, multi-select grid fed from the
 * view model's LstEntrust. Show records the active menu key, refills the grid and asks the view
 * model to re-query. When the view model later reports that LstEntrust changed, Fill runs again on
 * the UI thread with the stored key. RevokeSelected sends the selected rows to SubmitRevokeCmd,
 * refreshes, then walks up the tree to the first ancestor that implements IContinuousRevokeRefresh
 * and asks it to refresh.
 */
namespace Privirio.Continuous.Revoke
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using COM.EventBus;
    using COM.Interface;
    using COM.Model;
    using Privirio.Continuous.Query;

    /// <summary>
    /// 撤单页: 当日委托列表 (撤买单只列买单, 撤指配单只列配售单), 选中后撤单, 撤后刷新列表与面板资金
    /// </summary>
    public class PgRevoke : Page
    {
        private readonly RevokeQueryViewModel vm = RevokeQueryViewModel.GetEntrustRevokeVm();
        private readonly DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, SelectionMode = DataGridSelectionMode.Extended };
        /// <summary>
        /// The page starts with the plain revoke key, so before any Show the grid lists every
        /// entrust.
        /// </summary>
        private string revokeType = CONSTANT.MENU_KEY_REVOKE;

        public PgRevoke()
        {
            // Each pair is a header text and the EntrustInfoModel property it binds to; for
            // example, the product name column binds EDate7.
            foreach (string[] column in new[] { new[] { "委托号", "bf1" }, new[] { "商品代码", "Entst_Id" }, new[] { "商品名称", "EDate7" }, new[] { "买卖", "Entst_Bs" },
                new[] { "委托价格", "Entst_Prc" }, new[] { "委托数量", "Entst_Amt" }, new[] { "成交数量", "BargainAmount" }, new[] { "状态", "States" }, new[] { "撤单结果", "ReportResult" } })
            {
                this.grid.Columns.Add(new DataGridTextColumn { Header = column[0], Binding = new Binding(column[1]) });
            }
            Button btnRevoke = new Button { Content = "撤单", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Left };
            btnRevoke.Click += delegate { this.RevokeSelected(); };
            DockPanel root = new DockPanel();
            DockPanel.SetDock(btnRevoke, Dock.Top);
            root.Children.Add(btnRevoke);
            root.Children.Add(this.grid);
            this.Content = root;
            this.DataContext = this.vm;

            this.vm.PropertyChanged += this.OnVmPropertyChanged;
            // A data refresh always returns the page to the plain revoke list, dropping any
            // buy-only or select-only filter.
            MainEvent.DataRefresh += () => this.Show(CONSTANT.MENU_KEY_REVOKE);
            MainEvent.RevokeTypeChange += this.Show;
        }

        /// <summary>
        /// 按撤单类型列出当日委托并重新查询
        /// </summary>
        private void Show(string menuId)
        {
            // The key is stored before Fill, so both this fill and the later one triggered by
            // LstEntrust use it.
            this.revokeType = menuId;
            this.Fill();
            this.vm.RefreshEntrust();
        }

        private void OnVmPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LstEntrust")
            {
                // Fill sets grid.ItemsSource, so it is queued on this page's dispatcher.
                this.Dispatcher.BeginInvoke(new Action(this.Fill));
            }
        }

        private void Fill()
        {
            // A null LstEntrust shows an empty grid.
            ObservableCollection<EntrustInfoModel> list = this.vm.LstEntrust ?? new ObservableCollection<EntrustInfoModel>();
            switch (this.revokeType)
            {
                case CONSTANT.MENU_KEY_REVOKEBUY:
                    // Filtered lists are copied with ToList, so later changes to LstEntrust appear
                    // only at the next Fill. The unfiltered case binds the ObservableCollection
                    // itself, so its changes show at once.
                    this.grid.ItemsSource = list.Where(o => o.Entst_Bs == "1").ToList();
                    break;
                case CONSTANT.MENU_KEY_REVOKESELECT:
                    this.grid.ItemsSource = list.Where(o => o.Entst_Bs == "7").ToList();
                    break;
                default:
                    this.grid.ItemsSource = list;
                    break;
            }
        }

        private void RevokeSelected()
        {
            // The selected rows are copied into a new collection, which is what SubmitRevokeCmd
            // receives; nothing is sent when no row is selected.
            ObservableCollection<EntrustInfoModel> items = new ObservableCollection<EntrustInfoModel>(this.grid.SelectedItems.Cast<EntrustInfoModel>());
            if (items.Count == 0)
            {
                return;
            }
            this.vm.SubmitRevokeCmd.Execute(items);
            // The current rows are redrawn before the list is re-queried.
            this.grid.Items.Refresh();
            this.vm.RefreshEntrust();
            DependencyObject parent = this;
            // Each step takes the visual parent and falls back to the logical parent when there is
            // none. If no ancestor implements IContinuousRevokeRefresh, the walk ends at null and
            // no refresh is called.
            while (parent != null && !(parent is IContinuousRevokeRefresh))
            {
                parent = VisualTreeHelper.GetParent(parent) ?? LogicalTreeHelper.GetParent(parent);
            }
            (parent as IContinuousRevokeRefresh)?.RefreshAfterRevoke();
        }
    }
}
