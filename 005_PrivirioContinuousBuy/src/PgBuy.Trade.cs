/*
 * Runs the buy page's own logic: filling the account and code boxes, registering the query grids,
 * showing holdings and usable funds, submitting orders, locking and unlocking positions, showing
 * the orderable amount, and handling function keys. The current product is kept in curStock.
 * Selecting a code sets it and then queries the orderable amount, and ResetStockList clears it. A
 * successful order or lock calls RefreshInfo; an order also refreshes the query grids and the
 * orderable amount. Query replies arrive through callbacks, and their UI updates are queued on the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using COM;
using COM.Model;
using PRIVIRIO.Controls.Dialog.Model;
using PRIVIRIO.Controls.Model;
using Privirio.Continuous.Query;
using Privirio.Continuous.T2;
using Privirio.Continuous.T2.Trade;

namespace Privirio.Continuous.Buy
{
    /// <summary>
    /// 买入页自身的逻辑: 代码表、账号、查询表格登记与持仓/资金, 下单 (T2Service.SubmitEntrust) 与锁定/解锁,
    /// 可委托数量, 快捷键
    /// </summary>
    public partial class PgBuy
    {
        private void Init()
        {
            // Only the service's account is offered. Without one the box stays empty, and Account
            // falls back to T2Service.Account.
            if (!string.IsNullOrEmpty(T2Service.Account))
            {
                cmbAccount.Items.Add(T2Service.Account);
                cmbAccount.SelectedIndex = 0;
            }
            ResetStockList();
            // Subscribed after the first ResetStockList, so that initial fill runs without
            // OnStockSelected.
            cmbStockCode.SelectionChanged += (s, e) => OnStockSelected();
            QueryHolder.Register(T2FuncCons.DgTodayRevokeOrder, dgvContinousRevoke);
            QueryHolder.Register(T2FuncCons.DgTodayOrder, dgvContinousOrder);
            QueryHolder.Register(T2FuncCons.DgTodayDeal, dgvContinousQueryDeal);
            QueryHolder.Register(T2FuncCons.DgAsset, dgvContinousAssetQuery);
            // The balance is set through the dispatcher and shown with two decimals, for example
            // 12345.6 becomes 12,345.60 under an en-US culture.
            TradeApiFSM.BalanceUpdated = balance => Dispatcher.BeginInvoke(new Action(() => tblkExpandableFund.Text = balance.ToString("N2")));
            RefreshInfo();
        }

        private string Account
        {
            // Falls back to the service account when nothing is selected or the item gives no
            // string value.
            get { return cmbAccount.GetItemStringValue(cmbAccount.SelectedIndex) ?? T2Service.Account; }
        }

        private string Direction
        {
            // Anything other than a checked sell button counts as buy (1), including a null
            // IsChecked.
            get { return rbtnsell.IsChecked == true ? "2" : "1"; }
        }

        /// <summary>
        /// 持仓表与资金
        /// </summary>
        private void RefreshHoldAndFunds()
        {
            // A null reply empties the grid. Otherwise each row becomes a HoldModel, which
            // GetSelectedStock searches later.
            T2Service.QueryHold((msg, dt) => Dispatcher.BeginInvoke(new Action(() =>
                dgvContinousHold.ItemsSource = dt == null ? null : dt.Rows.Cast<DataRow>().Select(r => new HoldModel(r)).ToList())));
            // The balance comes back through the BalanceUpdated handler set in Init.
            TradeApiFSM.GetAccountBalance();
        }

        /// <summary>
        /// 选中代码: 名称, 五档行情, 可委托数量
        /// </summary>
        private void OnStockSelected()
        {
            // An unknown code gives null. That clears the name and leaves the quote panel on its
            // previous product.
            curStock = StockListSearch.GetStock(cmbStockCode.GetItemStringValue(cmbStockCode.SelectedIndex));
            txtStockName.Text = curStock == null ? string.Empty : curStock.StockName;
            if (curStock != null)
            {
                quoterPanel.vm.SetID = curStock.StockCode;
            }
            // Runs on every selection, so the orderable amount follows the new product, or is
            // cleared when there is none.
            PriceNumChanged();
        }

        /// <summary>
        /// 委托: 所填代码、价格、数量与方向报出, 应答 (委托号或错误信息) 显示
        /// </summary>
        private void TimeEntrustQuote()
        {
            // A typed code that is not in the list is sent as entered.
            string code = cmbStockCode.GetItemStringValue(cmbStockCode.SelectedIndex) ?? cmbStockCode.Text;
            // At most the one selected delivery place is sent, or null when none is chosen.
            List<DeliveryPlaceModelData> places = deliveryplace_cmb.SelectedItem is DeliveryPlaceModelData
                ? new List<DeliveryPlaceModelData> { (DeliveryPlaceModelData)deliveryplace_cmb.SelectedItem } : null;
            string result;
            // Empty price or amount boxes are sent as 0. The transfer mark is 1 when checked and
            // empty otherwise.
            bool ok = T2Service.SubmitEntrust(Account, code, "0", Direction, numUPDPrice.Value ?? 0, numUPDAmount.Value ?? 0,
                places, chkTransMark.IsChecked == true ? "1" : string.Empty, out result);
            MessageBox.Show(result, ok ? "委托成功" : "委托失败", MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Error);
            if (ok)
            {
                RefreshInfo();
                // Besides the page data, the registered query grids and the orderable amount are
                // refreshed, since a new order changes all three.
                QueryHolder.GetQueryAsk();
                PriceNumChanged();
            }
        }

        /// <summary>
        /// 锁定面板提交: 锁定或解锁所选代码的数量
        /// </summary>
        private void TransferSubmit()
        {
            string code = cmbLockStockCode.Text;
            decimal amount = numLockAmount.Value ?? 0;
            string result;
            // The unlock and lock calls take the amount and the code in opposite argument order.
            bool ok = rbtnUnLockOpt.IsChecked == true
                ? T2Service.UnLockPosition_new(Account, amount, code, null, null, out result)
                : T2Service.LockPosition(Account, code, amount, null, null, out result);
            MessageBox.Show(result, ok ? "提交成功" : "提交失败", MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Error);
            if (ok)
            {
                RefreshInfo();
            }
        }

        /// <summary>
        /// 所选代码的商品与其持仓
        /// </summary>
        private TransItemModel GetSelectedStock()
        {
            if (curStock == null)
            {
                return null;
            }
            // Holdings are read from the grid's current items, so they reflect the last
            // RefreshHoldAndFunds. With no holding, both amounts are 0.
            HoldModel hold = (dgvContinousHold.ItemsSource as IEnumerable<HoldModel> ?? Enumerable.Empty<HoldModel>())
                .FirstOrDefault(h => h.ProdCode == curStock.StockCode);
            return new TransItemModel(curStock.Market, Account, curStock.StockCode, curStock.StockName, Direction,
                hold == null ? 0 : hold.HoldAmount, hold == null ? 0 : hold.EnableAmount, curStock);
        }

        private void SetCursor_Default()
        {
            Mouse.OverrideCursor = null;
            cmbStockCode.Focus();
        }

        /// <summary>
        /// 代码表重新载入 (商品表), 输入清空; 每个商品记下它在代码框中的位置
        /// </summary>
        private void ResetStockList()
        {
            commonMethod.MultiClear(numUPDPrice, numUPDAmount, cmbStockCode);
            cmbStockCode.ClearItems();
            // A missing product table gives an empty list, which leaves the code box empty.
            List<Stock> stocks = DB.Database.Database.AllStockList ?? new List<Stock>();
            for (int i = 0; i < stocks.Count; i++)
            {
                // Each product gets a proxy tagged with its index in the code box, replacing any
                // earlier proxy on the shared Stock object.
                DataModelUtil<TransItemModel> proxy = new DataModelUtil<TransItemModel>(null);
                proxy.SetTagData("StockIndex", i);
                stocks[i].dataModelUtilProxy = proxy;
                cmbStockCode.Items.Add(stocks[i].StockCode);
            }
            txtStockName.Text = string.Empty;
            tblkReportableQuantity.Text = string.Empty;
            // curStock is cleared along with the box, so later actions see no product until a new
            // selection.
            curStock = null;
        }

        /// <summary>
        /// 悬浮条在上方时, 多档行情移到上方
        /// </summary>
        private void ChangeTableBoxGrid()
        {
            quoterPanel.VerticalAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// 各页签表格按持仓表同步列宽
        /// </summary>
        private void SyncColumnForAllTab()
        {
            foreach (DataGrid grid in new DataGrid[] { dgvContinousRevoke, dgvContinousOrder, dgvContinousQueryDeal })
            {
                // Only as many columns as both grids have are synced; any extra columns keep their
                // widths.
                for (int i = 0; i < grid.Columns.Count && i < dgvContinousHold.Columns.Count; i++)
                {
                    grid.Columns[i].Width = dgvContinousHold.Columns[i].Width;
                }
            }
        }

        /// <summary>
        /// 价格确定后: 该价格的可委托数量
        /// </summary>
        private void PriceNumChanged()
        {
            if (curStock == null)
            {
                tblkReportableQuantity.Text = string.Empty;
                return;
            }
            // The direction is captured once, so the reply is read from the matching column even
            // if the radio buttons change before it arrives.
            string bs = Direction;
            T2Service.EnableAmountQuery(Account, curStock.StockCode, bs, numUPDPrice.Value ?? 0, string.Empty, (msg, dt) =>
                Dispatcher.BeginInvoke(new Action(() => tblkReportableQuantity.Text =
                    dt == null || dt.Rows.Count == 0 ? string.Empty : Convert.ToString(dt.Rows[0][bs == "2" ? "enable_sell" : "enable_buy"]))));
        }

        /// <summary>
        /// 上级元素中名为 name 的元素
        /// </summary>
        private object FindAncestor(DependencyObject from, string name)
        {
            // Walks up from the element itself, asking each FrameworkElement's name scope. The
            // first match wins, and null means nothing was found.
            for (DependencyObject p = from; p != null; p = TORREBEX.WPF.Controls.ParentFinder.Parent(p))
            {
                FrameworkElement element = p as FrameworkElement;
                object found = element == null ? null : element.FindName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 快捷键: F1 买入, F2 卖出, F7 委托
        /// </summary>
        private void InitShortCuts(Page page)
        {
            // Removing the handler first keeps it attached only once, even if this runs again for
            // the same page.
            page.PreviewKeyDown -= OnShortCut;
            page.PreviewKeyDown += OnShortCut;
        }

        private void OnShortCut(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F1:
                    rbtnbuy.IsChecked = true;
                    e.Handled = true;
                    break;
                case Key.F2:
                    rbtnsell.IsChecked = true;
                    e.Handled = true;
                    break;
                case Key.F7:
                    // F7 reuses the entrust button's click handler and passes the key event as its
                    // args.
                    btnEntrust_Click(sender, e);
                    e.Handled = true;
                    break;
            }
        }
    }
}
