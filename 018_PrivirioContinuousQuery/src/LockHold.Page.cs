/*
 * Does the page-side work of the hold-lock page: it binds the grids to the view model, resets the
 * input block, fetches the lockable purchase quota and turns on the planned-delivery input. Quota
 * results arrive in a callback and are passed to the UI thread before anything is updated. There
 * the field, the view model and the text block are all set from the same value, so they stay
 * equal.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Privirio.Continuous.T2;
using Privirio.Continuous.T2.Enum;

namespace Privirio.Continuous.Query
{
    public partial class LockHold
    {
        /// <summary>
        /// 页面载入: 表格显示视图模型的持仓与锁单
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The two grid bindings below are by path only, so they resolve ListHold and LockList
            // against this DataContext.
            DataContext = vm;
            cmbHoldBs.ItemsSource = vm.ListHoldBs;
            dgHold.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListHold"));
            dgLock.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LockList"));
        }

        /// <summary>
        /// 清空标的: 商品、数量与所选持仓/锁单
        /// </summary>
        private void ClearFunctionalBlock()
        {
            tbGoodsCode.Text = string.Empty;
            numAmount.Value = 0;
            vm.HoldModelSelected = null;
            vm.LockedModelSelected = null;
            vm.FunctionalBlock = FunctionalBlockEnum.无;
        }

        /// <summary>
        /// 查询可锁定采购额: 账号对该商品的采购额度 (额度查询), 记入可锁定额度、视图模型与显示
        /// </summary>
        private void QueryCanLockAmount(string goodsCode)
        {
            // The callback may run off the UI thread, so the update is queued through
            // Dispatcher.BeginInvoke.
            T2Service.QueryQuotaInfo((msg, dt) => Dispatcher.BeginInvoke(new Action(() =>
            {
                // Takes the first quota row whose prod_code equals goodsCode; a null table or no
                // match gives no row.
                DataRow row = dt == null ? null : dt.Rows.Cast<DataRow>().FirstOrDefault(r => r["prod_code"].ToString() == goodsCode);
                // No row means a lockable amount of 0. A quota of 1234.5 is shown as "1234.50" by
                // the format on the next line.
                canLockAmount = row == null ? 0m : Convert.ToDecimal(row["purchase_quota"]);
                vm.CanLockAmount = canLockAmount.ToString("0.00");
                txbCanLockAmount.Text = vm.CanLockAmount;
            })));
        }

        /// <summary>
        /// 预计交收量输入块的启用与焦点
        /// </summary>
        private void ChangePlan(bool isShow)
        {
            tbPlan.IsEnabled = isShow;
            // Passing false only turns the input off and leaves FunctionalBlock as it was.
            if (isShow)
            {
                vm.FunctionalBlock = FunctionalBlockEnum.预计交收量;
                tbPlan.Focus();
            }
        }
    }
}
