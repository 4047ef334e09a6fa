/*
 * Looks up trade accounts and submits unlock requests for them, and keeps the lock-query and
 * unlock tabs of this page in step. Every action builds a ClientEntities wrapper around a
 * RequestEntities query and passes it to the view model's QueryFun with a string key naming the
 * operation. The view model is also the DataContext, and its CurTTAccountInfo supplies the
 * selected account and unlockable amount that the submit step checks. tradeAccount is captured by
 * the relation search and reused by submit, so a search must come before a submit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORREBEX.Communication;
using COM.Model;
using COM.T2;
using DB.Database;
using COM.XmlOperate;
using COM.Interface;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// LockRecord.xaml 的交互逻辑
    /// </summary>
    public partial class LockRecord : Page
    {
        /// <summary>
        /// The same instance is the page's DataContext, so bindings and every QueryFun call share
        /// its state.
        /// </summary>
        private LockRecordViewModel vm;
        /// <summary>
        /// Assigned only in btnRelation_Click and sent as AC_OP_ID by btnSubmit_Click, so it holds
        /// the key of the last relation search.
        /// </summary>
        private string tradeAccount;//交易账户（人工录入）
        private string userAccount;
        private string marketId;//市场
        private decimal canUnLockAmount;

        public LockRecord()
        {
            InitializeComponent();
            this.DataContext = vm = new LockRecordViewModel();
            hsTabControl.SelectedIndex = 0;
        }

        private void btnRelation_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty string is rejected here; "".Equals(null) is false, so a null
            // result goes on to the query.
            tradeAccount = SearchControl.Get_TTNO();

            if ("".Equals(tradeAccount))
            {
                MessageBox.Show("请填写交易账户！");
                return;
            }

            ClientEntities.FUN_TT_ACC_BEFORE_RT_LOCK_C fUN_TT_ACC_BEFORE_RT_LOCK_C = new ClientEntities.FUN_TT_ACC_BEFORE_RT_LOCK_C
                {
                    QryPara = new RequestEntities.FUN_TT_ACC_BEFORE_RT_LOCK_Q
                    {
                        SearchKey = tradeAccount,
                        SearchType = "8"//交易账户模糊搜索
                    }
                };

            // Controls are switched off only after the input check passes, so a rejected entry
            // leaves the page usable.
            SetControlsIsEnable(false);
            // The key string tells QueryFun which operation this is; btnQuery_Click sends the same
            // request type under a different key.
            vm.QueryFun(fUN_TT_ACC_BEFORE_RT_LOCK_C, "TT_ACC_BEFORE_RT_LOCK");
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            decimal amount = (decimal)numAmount.Value;
            // Checks run in order: an account must be selected, then the amount must be positive,
            // then it must not exceed CanUnLockAmount. For example, with 100 unlockable, 100
            // passes and 100.5 is refused.
            if (vm.CurTTAccountInfo == null || "".Equals(vm.CurTTAccountInfo.AC_TA_NO))
            {
                MessageBox.Show("请选择交易账户！");
                return;
            }
            if (amount <= 0)
            {
                MessageBox.Show("解锁数量应该大于0！");
                return;
            }
            if (amount > vm.CurTTAccountInfo.CanUnLockAmount)
            {
                MessageBox.Show("解锁数量应该小于等于可解锁数量！");
                return;
            }

            SetControlsIsEnable(false);

            // Combines the selected account number, the last searched trade account and the market
            // taken from CanUnLockMarket with the amount that passed the checks above.
            ClientEntities.FUN_CHECK_RECORD_C
            fUN_CHECK_RECORD_C = new ClientEntities.FUN_CHECK_RECORD_C
            {
                QryPara = new RequestEntities.FUN_CHECK_RECORD_Q
                {
                    AC_TA_NO = vm.CurTTAccountInfo.AC_TA_NO,
                    AC_OP_ID = tradeAccount,
                    MA_ID = vm.CurTTAccountInfo.CanUnLockMarket,
                    SL_VO = amount
                }
            };
            vm.QueryFun(fUN_CHECK_RECORD_C, "FUN_CHECK_RECORD");
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        #region 查询代码
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only text passes this check but is trimmed to empty when the request is
            // built.
            if ("".Equals(tbLockedCode.Text))
            {
                // The lock grid is cleared first so that results from an earlier search are not
                // left on screen.
                ClearGridLock();
                MessageBox.Show("请填写交易账户！");
                return;
            }

            SetControlsIsEnable(false);

            ClientEntities.FUN_TT_ACC_BEFORE_RT_LOCK_C fUN_TT_ACC_BEFORE_RT_LOCK_C = new ClientEntities.FUN_TT_ACC_BEFORE_RT_LOCK_C
                {
                    QryPara = new RequestEntities.FUN_TT_ACC_BEFORE_RT_LOCK_Q
                    {
                        SearchKey = tbLockedCode.Text.Trim(),
                        SearchType = "8"//交易账户模糊搜索
                    }
                };

            vm.QueryFun(fUN_TT_ACC_BEFORE_RT_LOCK_C, "FUN_LOCK_REDORD");
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // The amount is reset to 0, which btnSubmit_Click rejects until a new amount is
            // entered.
            tbLockedCode.Text = "";
            cmbLockedStatus.SelectedIndex = 0;
            numAmount.Value = 0;

            // Sent with empty query parameters.
            ClientEntities.FUN_CACHE_TOYALAB_C fUN_CACHE_TOYALAB_C = new ClientEntities.FUN_CACHE_TOYALAB_C();
            fUN_CACHE_TOYALAB_C.QryPara = new RequestEntities.FUN_CACHE_TOYALAB_Q();
            vm.QueryFun(fUN_CACHE_TOYALAB_C, "FUN_CACHE_TOYALAB");
        }
        #endregion

        #region 解锁代码
        private void dgLock_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgUnLock_SelectionChanged();
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            // The unlock tab applies the same empty-text rule to its own search box.
            if ("".Equals(tbLockCode.Text))
            {
                MessageBox.Show("请填写交易账户！");
                return;
            }

            SetControlsIsEnable(false);

            ClientEntities.FUN_TT_ACC_BEFORE_RT_UNLOCK_C fUN_TT_ACC_BEFORE_RT_UNLOCK_C = new ClientEntities.FUN_TT_ACC_BEFORE_RT_UNLOCK_C
            {
                QryPara = new RequestEntities.FUN_TT_ACC_BEFORE_RT_UNLOCK_Q
                {
                    SearchKey = tbLockCode.Text.Trim(),
                    SearchType = "8"//交易账户模糊搜索
                }
            };

            vm.QueryFun(fUN_TT_ACC_BEFORE_RT_UNLOCK_C, "TT_ACC_BEFORE_RT_UNLOCK");
        }

        private void btnClean_Click(object sender, RoutedEventArgs e)
        {
            // Goes back to the first tab and reuses the query-tab reset. Passing null is fine
            // because that handler never reads its arguments. Clean therefore issues two requests:
            // FUN_CACHE_TOYALAB, then FUN_MARKET.
            hsTabControl.SelectedIndex = 0;
            btnClear_Click(null, null);

            tbLockCode.Text = "";
            cmbUnLockStatus.SelectedIndex = 0;

            ClientEntities.FUN_MARKET_C fUN_MARKET_C = new ClientEntities.FUN_MARKET_C();
            fUN_MARKET_C.QryPara = new RequestEntities.FUN_MARKET_Q();
            vm.QueryFun(fUN_MARKET_C, "FUN_MARKET");
        }
        #endregion

        #region 公共代码

        private void Controls_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Dispatch is by control Name, so a renamed text box silently falls through to
                // default. The handler should be attached only to Control instances.
                switch ((sender as Control).Name)
                {
                    case "tbLockedNo":
                        btnRelation_Click(null, null);
                        break;
                    case "tbLockedCode":
                        btnQuery_Click(null, null);
                        break;
                    case "tbLockCode":
                        btnCheck_Click(null, null);
                        break;
                    default:
                        break;
                }
            }
        }

        private void tbLockedNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs a full relation search on every text change, so each keystroke issues a
            // request.
            btnRelation_Click(null, null);
        }

        #endregion
    }
}
