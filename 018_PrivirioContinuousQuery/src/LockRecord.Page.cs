/*
 * Page-side helpers of the lock record page: reading the account search box, locking the inputs
 * while a query runs, clearing the lock grid and loading a selected lock into the unlock inputs.
 * SetControlsIsEnable(false) subscribes a one-shot handler to the view model's RefreshFinished
 * that re-enables the controls on the UI thread. Every disable therefore needs a later
 * RefreshFinished to end it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using COM.Model;

namespace Privirio.Continuous.Query
{
    public partial class LockRecord
    {
        /// <summary>
        /// 交易账户搜索框
        /// </summary>
        private AccountSearch SearchControl
        {
            // Returns a new wrapper on each read; it holds nothing beyond the text box.
            get { return new AccountSearch(tbLockedNo); }
        }

        private class AccountSearch
        {
            private readonly TextBox box;

            public AccountSearch(TextBox box)
            {
                this.box = box;
            }

            /// <summary>
            /// 输入的交易账户
            /// </summary>
            public string Get_TTNO()
            {
                // Leading and trailing spaces are trimmed before the text is used as an account.
                return box.Text.Trim();
            }
        }

        /// <summary>
        /// 查询期间禁用输入与按钮; 禁用后在查询结束时恢复
        /// </summary>
        private void SetControlsIsEnable(bool isEnable)
        {
            foreach (Control c in new Control[] { tbLockedNo, btnRelation, numAmount, btnSubmit, tbLockedCode, btnQuery, btnClear, tbLockCode, btnCheck, btnClean })
                c.IsEnabled = isEnable;
            if (!isEnable)
            {
                // done is declared before it is assigned so the lambda can unsubscribe itself.
                // Each disable adds one handler, and that handler removes itself on the first
                // RefreshFinished.
                EventHandler done = null;
                done = (s, e) =>
                {
                    vm.RefreshFinished -= done;
                    // Re-enabling goes through the dispatcher because RefreshFinished may be
                    // raised off the UI thread.
                    Dispatcher.BeginInvoke(new Action(() => SetControlsIsEnable(true)));
                };
                vm.RefreshFinished += done;
            }
        }

        private void ClearGridLock()
        {
            // Assigns a new empty collection instead of clearing the old one.
            vm.ListLock = new ObservableCollection<LockedHoldModel>();
        }

        /// <summary>
        /// 选中的锁定记录: 解锁它, 数量为其未解锁数量
        /// </summary>
        private void DgUnLock_SelectionChanged()
        {
            var selected = dgLock.SelectedItem as LockedHoldModel;
            if (selected == null)
                return;
            vm.LockedNo = selected.LockedNo;
            decimal amount;
            // A LockedAmount that does not parse as a decimal puts 0 in the amount box.
            numAmount.Value = decimal.TryParse(selected.LockedAmount, out amount) ? amount : 0m;
        }
    }
}
