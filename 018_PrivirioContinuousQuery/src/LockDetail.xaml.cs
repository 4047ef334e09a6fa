/*
 * Lets the user pick locked purchase and sale detail rows, each with an unlock quantity, and
 * unlock them in one request. Checkbox and numeric-box events on each grid row call Pick, which
 * keeps one map per side from row index to quantity. After every change, Sum recomputes both side
 * totals and pushes them to the view model. btnConfirm_Click turns the two maps into detail lists
 * for vm.UnLockHold. The query button and a successful unlock both clear the maps before
 * vm.Refresh reloads the rows, and closing the window calls vm.UnLoadPage.
 */
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Documents;
using COM.XmlOperate;
using COM.Model;
using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    public partial class LockDetail : HsWindow
    {

        //锁仓单视图模型
        private LockDetailViewModel vm = new LockDetailViewModel();
        //锁仓的买总金额
        private decimal purchaseAmount = 0;
        //锁仓的卖总金额
        private decimal saleAmount = 0;
        private string tradeAccount;
        private string userAccount;
        //长解仓详情list
        private List<COM.Model.LockedDetailModel> longUnLockPositionDetail;
        //短解仓详情list
        private List<COM.Model.LockedDetailModel> shortUnLockPositionDetail;
        /// <summary>
        /// Maps a row's index in vm.ListPurchaseLocked to its unlock quantity, and listLockDetailS
        /// does the same for vm.ListSaleLocked; keys are list positions, so they match only the row
        /// lists they were taken from.
        /// </summary>
        private Dictionary<int, decimal> listLockDetailP = new Dictionary<int, decimal>();
        private Dictionary<int, decimal> listLockDetailS = new Dictionary<int, decimal>();
        //点击全部按钮改变标识
        private bool isAllP = true;
        //点击全部按钮改变标识
        private bool isAllS = true;

        public LockDetail(string marketId, string lockedNo)
        {
            base.DataContext = this.vm;
            this.InitializeComponent();
            vm.MarketId = marketId;
            vm.LockedNo = lockedNo;
            tradeAccount = TORREBEX.Communication.ContinuousChannel.Account;
            vm.LoadPage();
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            ClearPicked();
            vm.Refresh();
        }

        /// <summary>
        /// 解锁所选明细: 数量为各明细解锁数量之和
        /// </summary>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Each picked index is looked up in the current row list to get the detail Id; both
            // lists are built before the empty check, so they hold the last picking even when
            // nothing is sent.
            longUnLockPositionDetail = listLockDetailP.Select(kv => new COM.Model.LockedDetailModel { LockedDetailNo = vm.ListPurchaseLocked[kv.Key].Id, Amount = kv.Value }).ToList();
            shortUnLockPositionDetail = listLockDetailS.Select(kv => new COM.Model.LockedDetailModel { LockedDetailNo = vm.ListSaleLocked[kv.Key].Id, Amount = kv.Value }).ToList();
            // The totals come from Sum, so zero here means no row is picked or every picked
            // quantity is zero.
            if (purchaseAmount + saleAmount <= 0)
            {
                MessageBox.Show("请选择要解锁的明细");
                return;
            }
            string msg;
            // The total sent is both sides added together, and msg is shown whether the call
            // succeeds or not.
            bool ok = vm.UnLockHold(tradeAccount, purchaseAmount + saleAmount, vm.LockedNo, longUnLockPositionDetail, shortUnLockPositionDetail, out msg);
            MessageBox.Show(msg);
            if (ok)
            {
                // The picking is cleared before the reload because the reloaded rows may sit at
                // different indexes.
                ClearPicked();
                vm.Refresh();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void HsPurchaseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            Pick(listLockDetailP, vm.ListPurchaseLocked, sender, true, true);
        }

        private void HsPurchaseCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            Pick(listLockDetailP, vm.ListPurchaseLocked, sender, false, true);
        }

        private void HsPurchaseNumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            var row = (sender as FrameworkElement)?.DataContext as LockedHoldModel;
            if (row == null)
                return;
            // The row is updated first so that Pick reads the new value; a null new value makes
            // Pick fall back to the row's Amount.
            row.PurchaseNumber = e.NewValue;
            // Passing whether the row is already picked means an edit only updates the quantity of
            // a picked row, and an unpicked row stays unpicked because Remove on a missing key
            // does nothing.
            Pick(listLockDetailP, vm.ListPurchaseLocked, sender, listLockDetailP.ContainsKey(vm.ListPurchaseLocked.IndexOf(row)), true);
        }

        private void HsSaleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            Pick(listLockDetailS, vm.ListSaleLocked, sender, true, false);
        }

        private void HsSaleCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            Pick(listLockDetailS, vm.ListSaleLocked, sender, false, false);
        }

        private void HsSaleNumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            var row = (sender as FrameworkElement)?.DataContext as LockedHoldModel;
            if (row == null)
                return;
            row.SaleNumber = e.NewValue;
            Pick(listLockDetailS, vm.ListSaleLocked, sender, listLockDetailS.ContainsKey(vm.ListSaleLocked.IndexOf(row)), false);
        }

        /// <summary>
        /// 选中或取消一行明细 (键为行号), 数量为输入的解锁数量, 未输入时为该明细数量; 重算合计
        /// </summary>
        private void Pick(Dictionary<int, decimal> picked, IList<LockedHoldModel> rows, object sender, bool on, bool purchase)
        {
            var row = (sender as FrameworkElement)?.DataContext as LockedHoldModel;
            // The key is -1 when the list or the row's data context is missing or the row is not
            // in the list, so the event is ignored.
            int key = rows == null || row == null ? -1 : rows.IndexOf(row);
            if (key < 0)
                return;
            if (on)
                picked[key] = (purchase ? row.PurchaseNumber : row.SaleNumber) ?? row.Amount;
            else
                picked.Remove(key);
            Sum();
        }

        private void Sum()
        {
            // For example, picked {0: 3, 2: 10} gives purchaseAmount 13, and an empty map gives 0.
            purchaseAmount = listLockDetailP.Values.Sum();
            saleAmount = listLockDetailS.Values.Sum();
            vm.PurchaseUnLockAmount = purchaseAmount;
            vm.SaleUnLockAmount = saleAmount;
        }

        private void ClearPicked()
        {
            listLockDetailP.Clear();
            listLockDetailS.Clear();
            Sum();
        }

        /// <summary>
        /// Searches depth-first below parent for the first element of type T, testing each child
        /// before descending into it, and returns null when none is found.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T obj = default(T);
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                Visual visual = VisualTreeHelper.GetChild(parent, i) as Visual;
                obj = (visual as T);
                if (obj == default(T))
                    obj = LockDetail.GetVisualChild<T>(visual);
                if (obj != null)
                    break;
            }
            return obj;
        }

        private void window_Closed(object sender, EventArgs e)
        {
            vm.UnLoadPage();
        }

        private void dgPurchaseLocked_HsDataGridScrollChanged(object sender, RoutedEventArgs e)
        {
        }

        private void dgSaleLocked_HsDataGridScrollChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 全选或全不选买权益明细 (交替)
        /// </summary>
        private void btnAllP_Click(object sender, RoutedEventArgs e)
        {
            // isAllP is read before it flips, so the first click selects all rows and the next
            // clears them, whatever single checkbox changes happen in between.
            PickAll(listLockDetailP, vm.ListPurchaseLocked, isAllP, true);
            isAllP = !isAllP;
        }

        private void btnAllS_Click(object sender, RoutedEventArgs e)
        {
            PickAll(listLockDetailS, vm.ListSaleLocked, isAllS, false);
            isAllS = !isAllS;
        }

        private void PickAll(Dictionary<int, decimal> picked, IList<LockedHoldModel> rows, bool all, bool purchase)
        {
            picked.Clear();
            // When all is false the loop never runs and the map stays empty; each row's quantity
            // follows the same rule as in Pick.
            for (int i = 0; all && rows != null && i < rows.Count; i++)
                picked[i] = (purchase ? rows[i].PurchaseNumber : rows[i].SaleNumber) ?? rows[i].Amount;
            Sum();
        }
    }
}
