/*
 * Lets the user pick lock-position detail rows in a purchase grid and a sale grid, enter a
 * quantity per row, and submit one unlock request built from both sides. The constructor reads the
 * account and loads one or both grids from the view model, depending on the plan key. The check
 * box, spinner and select-all handlers keep each row's scope and amount in step with the grid's
 * editors, and they refresh the running totals shown in the labels. btnConfirm_Click re-sums the
 * chosen rows, validates them, asks the view model for per-seq quantities, then builds and sends a
 * ControlDetailIn. It logs the result and closes the window when the request succeeds.
 */
using Comm;
using COM.Interface;
using COM.Model;
using COM.PubVal;
using COM.T2;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// PlanDetailed.xaml 的交互逻辑
    /// </summary>
    public partial class PlanDetailed : HsWindow
    {
        /// <summary>
        /// 计划业务逻辑层
        /// </summary>
        private PlanDetailedViewModel vm = new PlanDetailedViewModel();

        /// <summary>
        /// Total purchase-side quantity chosen in the last btnConfirm_Click. ChangePurchasePlan
        /// shows it, and nothing else updates it, because the spinner handler sums into a local of
        /// the same name.
        /// </summary>
        private decimal purchaseAmount = 0;

        /// <summary>
        /// Total sale-side quantity chosen in the last btnConfirm_Click. ChangeSalePlan shows it,
        /// the same way purchaseAmount is shown on the purchase side.
        /// </summary>
        private decimal saleAmount = 0;

        /// <summary>
        /// Account label resolved in the constructor. It is sent as the request Terminal, looked up
        /// for the available-margin text, and written to the log.
        /// </summary>
        private string tradeAccount = "";

        /// <summary>
        /// User name from publicService.GetUserXt, copied into every ControlDetailModel.User and
        /// into the log line.
        /// </summary>
        private string userAccount = "";

        /// <summary>
        /// Market the window was opened for. It is passed to every query, to ControlDetailIn and to
        /// ProcessYcControl.
        /// </summary>
        private string marketId = "";

        /// <summary>
        /// Rows behind dgPurchasePlan. Select-all uses it to map a row to its grid index, and the
        /// log reads its first row. It stays null when the plan key loads no purchase rows.
        /// </summary>
        private List<HoldDetailModel> longLockPositionDetail = null;

        /// <summary>
        /// Rows behind dgSalePlan, the sale-side counterpart of longLockPositionDetail. It stays
        /// null when the plan key loads no sale rows.
        /// </summary>
        private List<HoldDetailModel> shortLockPositionDetail = null;

        // 买入账户各货位平仓数量
        private Dictionary<int, decimal> listLockDetailP = new Dictionary<int, decimal>();

        // 卖出账户各货位平仓数量
        private Dictionary<int, decimal> listLockDetailS = new Dictionary<int, decimal>();

        /// <summary>
        /// The plan key chooses the layout. "yc_longlocklist" fills only the purchase grid and
        /// "yc_shortlocklist" fills only the sale grid, both with QueryLockPositionDetail(marketId,
        /// false). "yc_lockPosition" fills both grids with the true variant. Any other key leaves
        /// both lists null and the grids without data.
        /// </summary>
        public PlanDetailed(string marketId, string plan)
        {
            InitializeComponent();

            // Moves to the "Normal" visual state without playing transitions, so the window opens
            // already in that state.
            VisualStateManager.GoToState(this, "Normal", false);

            this.marketId = marketId;

            AccountModel accountModel = publicService.GetTradeAccountInfo(marketId);

            if (accountModel != null)
            {
                // A null accountType counts as true, so the alias-first naming rule below applies.
                bool accountType = accountModel.accountType != null ? (bool)accountModel.accountType : true;

                if (accountType == true)
                {
                    // Falls back from alias to account name to account number, then to an empty
                    // string. An account with no alias but the name "A1" resolves to "A1".
                    tradeAccount = accountModel.traderAlias != null
                        ? accountModel.traderAlias
                        : (accountModel.accountName != null ? accountModel.accountName : (accountModel.accountNo != null ? accountModel.accountNo : ""));
                }
                else
                {
                    // For the other account type only the account number is used, or an empty
                    // string if it is null.
                    tradeAccount = accountModel.accountNo != null ? accountModel.accountNo : "";
                }
            }

            userAccount = publicService.GetUserXt();

            // The two single-side branches show the summary labels of their own grid only.
            // ChangePurchasePlan and ChangeSalePlan read tradeAccount, so the account must be
            // resolved before this point.
            if (plan == "yc_longlocklist")
            {
                longLockPositionDetail = vm.QueryLockPositionDetail(marketId, false);

                dgPurchasePlan.DataContext = longLockPositionDetail;

                ChangePurchasePlan(true);

                tbPlan.Text = "查询明细表(解锁-->买)";

                ChangeSalePlan(false);

                dgPurchasePlan.lineCount = "总记录数：" + longLockPositionDetail.Count;
            }
            else if (plan == "yc_shortlocklist")
            {
                shortLockPositionDetail = vm.QueryLockPositionDetail(marketId, false);

                dgSalePlan.DataContext = shortLockPositionDetail;

                ChangePurchasePlan(false);

                ChangeSalePlan(true);

                tbSalePlan.Text = "查询明细表(解锁-->卖)";

                dgSalePlan.lineCount = "总记录数：" + shortLockPositionDetail.Count;
            }
            else if (plan == "yc_lockPosition")
            {
                // Both grids are queried separately with the same arguments, so each grid gets its
                // own list instance and its own row objects.
                longLockPositionDetail = vm.QueryLockPositionDetail(marketId, true);

                dgPurchasePlan.DataContext = longLockPositionDetail;

                ChangePurchasePlan(true);

                tbPlan.Text = "查询明细表(加锁-->卖)";

                // The sale list comes from its own call, so the two lists share no row objects.
                shortLockPositionDetail = vm.QueryLockPositionDetail(marketId, true);

                dgSalePlan.DataContext = shortLockPositionDetail;

                ChangeSalePlan(true);

                tbSalePlan.Text = "查询明细表(加锁-->买)";

                dgPurchasePlan.lineCount = "总记录数：" + longLockPositionDetail.Count;
                dgSalePlan.lineCount = "总记录数：" + shortLockPositionDetail.Count;
            }
        }

        /// <summary>
        /// Re-queries the purchase rows with the false variant and rebinds the grid. The result is
        /// held in a local list, so the longLockPositionDetail field keeps its earlier rows.
        /// </summary>
        private void btnPurchaseQuery_Click(object sender, RoutedEventArgs e)
        {
            List<HoldDetailModel> longLockPositionDetail = vm.QueryLockPositionDetail(marketId, false);
            dgPurchasePlan.DataContext = longLockPositionDetail;
            dgPurchasePlan.lineCount = "总记录数：" + longLockPositionDetail.Count;
        }

        /// <summary>
        /// Resets every row bound to the purchase grid to unselected with no amount, then blanks
        /// the four purchase summary labels. The grid's DataContext must be a non-null
        /// List&lt;HoldDetailModel&gt;.
        /// </summary>
        private void ClearPurchase()
        {
            foreach(HoldDetailModel model in dgPurchasePlan.DataContext as List<HoldDetailModel>)
            {
                model.scope = 0;

                model.amount = null;
            }

            (dgPurchasePlan.DataContext as List<HoldDetailModel>).ForEach(a => { 
                if (a.scope != 0)
                    a.scope = 0;

                if (a.amount != null)
                  a.amount = null;
            });
            // Only the text is cleared. Visibility set by ChangePurchasePlan stays as it was.
            txlPurchaseBailBalance.Text = "";
            txbPurchaseBailBalance.Text = "";
            txlPurchaseLockAmount.Text = "";
            txbPurchaseLockAmount.Text = "";
        }

        /// <summary>
        /// Sale-side counterpart of ClearPurchase. It resets the rows bound to dgSalePlan and
        /// blanks the sale summary labels.
        /// </summary>
        private void ClearSale()
        {
            foreach (HoldDetailModel model in dgSalePlan.DataContext as List<HoldDetailModel>)
            {
                model.scope = 0;

                model.amount = null;
            }

            (dgSalePlan.DataContext as List<HoldDetailModel>).ForEach(a => {
                if (a.scope != 0)
                    a.scope = 0;

                if (a.amount != null)
                    a.amount = null;
            });
            txlSaleBailBalance.Text = "";
            txbSaleBailBalance.Text = "";
            txlSaleLockAmount.Text = "";
            txbSaleLockAmount.Text = "";
        }

        /// <summary>
        /// Resets the rows in longLockPositionDetail, rebinds that list to the grid, and then
        /// clears the rows the grid now shows along with the labels.
        /// </summary>
        private void btnPurchaseClear_Click(object sender, RoutedEventArgs e)
        {
            #region 清空内存
            for (int i = 0; i < longLockPositionDetail.Count; i++)
            {
                longLockPositionDetail[i].scope = 0;

                longLockPositionDetail[i].amount = null;
            }
            #endregion

            #region 清空UI
            // Rebinding first makes ClearPurchase act on the same list that was just reset.
            dgPurchasePlan.DataContext = longLockPositionDetail;
            ClearPurchase();
            #endregion
        }

        /// <summary>
        /// Re-queries the sale rows with the false variant into a local list and rebinds
        /// dgSalePlan. The shortLockPositionDetail field is left unchanged.
        /// </summary>
        private void btnSaleQuery_Click(object sender, RoutedEventArgs e)
        {
            List<HoldDetailModel> shortLockPositionDetail = vm.QueryLockPositionDetail(marketId, false);
            dgSalePlan.DataContext = shortLockPositionDetail;
            dgSalePlan.lineCount = "总记录数：" + shortLockPositionDetail.Count;
        }

        /// <summary>
        /// Resets the rows in shortLockPositionDetail, then clears the rows currently bound to
        /// dgSalePlan and the sale labels. The grid is not rebound first.
        /// </summary>
        private void btnSaleClear_Click(object sender, RoutedEventArgs e)
        {
            #region 清空内存
            for (int i = 0; i < shortLockPositionDetail.Count; i++)
            {
                shortLockPositionDetail[i].scope = 0;

                shortLockPositionDetail[i].amount = null;
            }
            #endregion

            ClearSale();
        }

        /// <summary>
        /// Swaps the two row lists and rebinds each grid to its new list. The later
        /// ChangePurchasePlan(false) and ChangeSalePlan(true) calls win, so the purchase summary
        /// labels end hidden and the sale labels end shown.
        /// </summary>
        private void btnExchange_Click(object sender, RoutedEventArgs e)
        {
            List<HoldDetailModel> tempDetail;

            tempDetail = longLockPositionDetail;

            longLockPositionDetail = shortLockPositionDetail;

            shortLockPositionDetail = tempDetail;

            dgPurchasePlan.DataContext = longLockPositionDetail;

            ChangePurchasePlan(true);

            tbPlan.Text = "查询明细表(解锁-->买)";

            ChangeSalePlan(false);

            dgPurchasePlan.lineCount = "总记录数：" + longLockPositionDetail.Count;

            dgSalePlan.DataContext = shortLockPositionDetail;

            ChangePurchasePlan(false);

            ChangeSalePlan(true);

            tbSalePlan.Text = "查询明细表(解锁-->卖)";

            dgSalePlan.lineCount = "总记录数：" + shortLockPositionDetail.Count;

        }

        /// <summary>
        /// Re-sums both grids from the selected rows (scope == 1) and rejects any row whose amount
        /// exceeds totalHoldAmount. It requires either both sides or neither side to have a
        /// positive total. It then asks the view model for per-seq quantities, confirms with the
        /// user, and sends the request.
        /// </summary>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The totals are reset first so that an earlier attempt that returned early cannot add
            // to this one.
            purchaseAmount = 0;

            saleAmount = 0;

            #region 计算已选买入总数并验证
            string optionalAmounts = "";

            // Rows that are selected but have a null or zero amount add nothing to the total and
            // produce no remainder text.
            foreach (HoldDetailModel l in dgPurchasePlan.DataContext as List<HoldDetailModel>)
            {
                if (l.scope == 1)
                {
                    decimal amount = 0;

                    if (l.amount.HasValue)
                    {
                        amount = (decimal)l.amount;
                    }

                    if (amount > 0)
                    {
                        // The first row that asks for more than it holds stops the whole confirm.
                        // The grid's IsInput flag is set and a message names that row's department
                        // and hold date.
                        if (l.totalHoldAmount - amount < 0)
                        {
                            dgPurchasePlan.IsInput = true;

                            MessageBox.Show(l.depName + "-" + l.holdDate + "-：解锁数量大于可解锁数量!", "验证提示", MessageBoxButton.OK, MessageBoxImage.Information);

                            return;
                        }

                        purchaseAmount += amount;

                        // Records each used row's remainder as a quoted entry with a trailing
                        // comma. With totalHoldAmount 5 and amount 3 the entry reads
                        // '<holdDate>[2手]', and a zero remainder uses the other template.
                        if (l.totalHoldAmount - amount == 0)
                            optionalAmounts += "'" + l.holdDate + "[剩" + (l.totalHoldAmount - amount) + "手]',";
                        else
                            optionalAmounts += "'" + l.holdDate + "[" + (l.totalHoldAmount - amount) + "手]',";
                    }
                }
            }
            #endregion

            #region 计算已选卖出总数并验证
            // Same walk as the purchase loop, appending to the same optionalAmounts string, so
            // remainders from both grids are reported together.
            foreach (HoldDetailModel l in dgSalePlan.DataContext as List<HoldDetailModel>)
            {
                if (l.scope == 1)
                {
                    decimal amount = 0;

                    if (l.amount.HasValue)
                    {
                        amount = (decimal)l.amount;
                    }

                    if (amount > 0)
                    {
                        if (l.totalHoldAmount - amount < 0)
                        {
                            dgSalePlan.IsInput = true;

                            MessageBox.Show(l.depName + "-" + l.holdDate + "-：解锁数量大于可解锁数量!", "验证提示", MessageBoxButton.OK, MessageBoxImage.Information);

                            return;
                        }

                        saleAmount += amount;

                        if (l.totalHoldAmount - amount == 0)
                            optionalAmounts += "'" + l.holdDate + "[剩" + (l.totalHoldAmount - amount) + "手]',";
                        else
                            optionalAmounts += "'" + l.holdDate + "[" + (l.totalHoldAmount - amount) + "手]',";
                    }
                }
            }
            #endregion

            // Drops the comma left by the last entry. For example, "'a[2手]','b[剩0手]'," becomes
            // "'a[2手]','b[剩0手]'".
            optionalAmounts = optionalAmounts.TrimEnd(',');

            #region 验证平仓数量是否一致
            // Exactly one side positive is rejected, and the grid of the missing side is marked.
            // If both totals are zero the method still goes on to ProcessYcControl with 0 and 0.
            if (purchaseAmount > 0 && saleAmount <= 0)
            {
                dgSalePlan.IsInput = true;

                MessageBox.Show("没有选择可解锁的合约!", "验证提示", MessageBoxButton.OK, MessageBoxImage.Information);

                return;
            }
            else if (purchaseAmount <= 0 && saleAmount > 0)
            {
                dgPurchasePlan.IsInput = true;

                MessageBox.Show("没有选择可解锁的合约!", "验证提示", MessageBoxButton.OK, MessageBoxImage.Information);

                return;
            }
            #endregion

            #region 解锁持仓请求VIP
            // Both dictionaries are cleared so that the per-seq quantities read below come only
            // from this ProcessYcControl call.
            listLockDetailP.Clear();

            listLockDetailS.Clear();

            // If ProcessYcControl returns false, no dialog is shown and no request is built.
            if (vm.ProcessYcControl(purchaseAmount, saleAmount, listLockDetailP, listLockDetailS, marketId))
            {
                // The remainder hint appears only when some remainder text exists and the purchase
                // total is below the sale total. Any answer other than Yes, including Cancel or
                // closing the box, leaves without sending.
                if (!MessageBox.Show("买方平仓：" + purchaseAmount + "手 ---> 卖方平仓：" + saleAmount + "手。" +
                    (!string.IsNullOrEmpty(optionalAmounts) && (purchaseAmount < saleAmount) ? "\n剩余不足一手的部分请手工解锁下单：" + optionalAmounts + "。" : "")
                    + "\n请检查后再确定解锁，是否解锁？", "解锁提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Information).Equals(MessageBoxResult.Yes))
                {
                    return;
                }

                string strMessage = "";

                // The request container for this market. The block below fills its control list
                // and detail collection.
                ControlDetailIn controlIn = new ControlDetailIn(marketId);

                // If the template detail is null, controlIn keeps whatever control_detail its
                // constructor set, and the user and terminal are not stamped here.
                ControlDetailModel cModelT = CommGet.Get_ControlDetail();

                if (cModelT != null)
                {
                    cModelT.User = userAccount;

                    cModelT.Terminal = tradeAccount;

                    controlIn.control_detail = cModelT;
                }

                // One ControlModel per non-zero side. The decimal total is cast to int, so 2.7
                // becomes 2.
                if (purchaseAmount > 0)
                {
                    ControlModel cModel = CommGet.Get_Control();

                    cModel.quantity = (int)purchaseAmount;

                    cModel.control_type = vm.GetControlTypeDictionaryValues("买单解锁");

                    cModel.newControlFlags = "L";

                    controlIn.control_list.Add(cModel);

                    // Adds one detail entry per seq that the view model returned for the purchase
                    // side, with lockQuantity truncated to int.
                    if (listLockDetailP.Count > 0)
                    {
                        foreach (int seq in listLockDetailP.Keys)
                        {
                            ControlDetailModel cnDetail = CommGet.Get_ControlDetail();

                            cnDetail.User = userAccount;

                            if (cnDetail != null)
                            {
                                cnDetail.seq = seq;

                                cnDetail.lockQuantity = (int)listLockDetailP[seq];

                                controlIn.control_detail.Add(cnDetail);
                            }
                        }
                    }
                }

                // Sale side mirrors the purchase block, using its own control type key, flag and
                // per-seq dictionary.
                if (saleAmount > 0)
                {
                    ControlModel cModel = CommGet.Get_Control();

                    cModel.quantity = (int)saleAmount;

                    cModel.control_type = vm.GetControlTypeDictionaryValues("卖单解锁");
                    cModel.newControlFlags = "K";

                    controlIn.control_list.Add(cModel);

                    if (listLockDetailS.Count > 0)
                    {
                        foreach (int seq in listLockDetailS.Keys)
                        {
                            ControlDetailModel cnDetail = CommGet.Get_ControlDetail();

                            cnDetail.User = userAccount;

                            if (cnDetail != null)
                            {
                                cnDetail.seq = seq;

                                cnDetail.lockQuantity = (int)listLockDetailS[seq];

                                controlIn.control_detail.Add(cnDetail);
                            }
                        }
                    }
                }

                // On success, writes a log line, shows the server message and closes the window.
                // On failure the window stays open with the entered values, so the user can retry.
                if (vm.execute(controlIn, ref strMessage, "333"))
                {
                    //写入日志
                    CommPubVal.InitLogger(Environment.CurrentDirectory + "\\保存日志\\Detaile");

                    // The bond code comes from the first purchase row, so longLockPositionDetail
                    // must hold at least one row here.
                    CommPubVal.Log.Info("User=" + userAccount + ";" + "Terminal=" + tradeAccount + ";" + "J_ProductTWCatFacade=Detaile;" + "B_ProductTWCatFacade=333" + "/" + "T_CheckLockedDetaileRecord_InnerBondCode=" + longLockPositionDetail[0].innerBondCode + "/" + "T_CheckLockedDetaileRecord_TradePair=" + "/" + "T_CheckLockedDetaileRecord_MarketID=" + marketId + "/" + "T_CheckLockedDetaileRecord_Quantity=" + purchaseAmount + "/" + "T_CheckLockedDetaileRecord_Quantity1=" + saleAmount + "/" + "T_CheckLockedDetaileRecord_OptionalAmounts=" + optionalAmounts);

                    MessageBox.Show(strMessage, "交易状态", MessageBoxButton.OK, MessageBoxImage.Information);

                    this.Close();
                }
                else
                {
                    // strMessage is filled by vm.execute through ref, and it carries the failure
                    // reason shown here.
                    MessageBox.Show("发送请求失败，原因：" + strMessage, "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            #endregion
        }

        /// <summary>
        /// Setting DialogResult closes a window that was opened with ShowDialog. WPF throws
        /// InvalidOperationException if the window was not shown as a dialog.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The check box Tag holds the row index. A valid index makes that row's spinner editable,
        /// selects the row and marks it scope 1. If no container or spinner is found, the row stays
        /// unselected.
        /// </summary>
        private void HsPurchaseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            HsCheckBox cb = sender as HsCheckBox;

            // Concatenating with "" turns a null Tag into an empty string, so a missing Tag is
            // skipped without parsing.
            if (!string.IsNullOrEmpty(cb.Tag + ""))
            {
                int index = -1;

                bool isInt = int.TryParse(cb.Tag + "", out index);

                if (isInt && index >= 0 && index < dgPurchasePlan.Items.Count)
                {
                    // ItemContainerGenerator returns null for rows that WPF has not generated,
                    // such as virtualized rows scrolled out of view. No spinner is found for such
                    // a row.
                    DataGridRow dgr = (DataGridRow)dgPurchasePlan.ItemContainerGenerator.ContainerFromIndex(index);

                    HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                    if (nUpDown != null)
                    {
                        nUpDown.IsReadOnly = false;

                        if (dgPurchasePlan.Items.Count > index)
                        {
                            dgPurchasePlan.SelectedItem = dgPurchasePlan.Items[index];

                            dgPurchasePlan.SelectedIndex = index;
                        }

                        (dgPurchasePlan.Items[index] as HoldDetailModel).scope = 1;

                        // IsInput is set after the row is marked, together with the selection
                        // change above.
                        dgPurchasePlan.IsInput = true;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the row's spinner read-only and clears its value when the spinner is found. The
        /// row's scope is reset to 0 in every case where the Tag is non-empty.
        /// </summary>
        private void HsPurchaseCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            HsCheckBox cb = sender as HsCheckBox;

            if (!string.IsNullOrEmpty(cb.Tag + ""))
            {
                int index = -1;

                bool isInt = int.TryParse(cb.Tag + "", out index);

                if (isInt && index >= 0 && index < dgPurchasePlan.Items.Count)
                {
                    DataGridRow dgr = (DataGridRow)dgPurchasePlan.ItemContainerGenerator.ContainerFromIndex(index);

                    HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                    if (nUpDown != null)
                    {
                        nUpDown.IsReadOnly = true;

                        // Clearing the spinner value raises its ValueChanged handler, which
                        // refreshes the totals for this grid.
                        nUpDown.Value = null;
                    }
                }

                (dgPurchasePlan.Items[index] as HoldDetailModel).scope = 0;
            }
        }

        /// <summary>
        /// Recomputes the purchase total from every scope-1 row, flags rows with or without an
        /// amount through isValidAmount, and refreshes the margin and total labels. Over-limit rows
        /// only show a warning here, and btnConfirm_Click is where they are rejected. sender and e
        /// are not read, so select-all can call this with nulls.
        /// </summary>
        private void HsPurchaseNumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            #region 计算已选买入总数
            // This local hides the purchaseAmount field, so the field that ChangePurchasePlan
            // displays is left unchanged.
            decimal purchaseAmount = 0;

            foreach (HoldDetailModel l in dgPurchasePlan.DataContext as List<HoldDetailModel>)
            {
                if (l.scope == 1)
                {
                    decimal cAmount = 0;

                    decimal hAmount = 0;

                    if (l.amount.HasValue)
                    {
                        cAmount = (decimal)l.amount;

                        l.isValidAmount = true;
                    }
                    else
                    {
                        l.isValidAmount = false;
                    }

                    hAmount = l.totalHoldAmount;

                    // A selected row with amount 6 and totalHoldAmount 4 gives -2 and shows the
                    // warning. The 6 is still added to the displayed total.
                    if (cAmount > 0 && (hAmount - cAmount) < 0)
                    {
                        dgPurchasePlan.IsInput = true;

                        MessageBox.Show(l.depName + "-" + l.holdDate + "-：解锁数量大于可解锁数量!", "验证提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    purchaseAmount += cAmount;
                }
            }
            #endregion

            #region 界面上累加求和待解锁的买入总数
            // Queries the account on every value change, so the label always shows the current
            // available sum for tradeAccount.
            string strT = "可用保证金：" + publicService.GetAccountInfo(tradeAccount).AvailableSum;

            txlPurchaseBailBalance.Text = strT;

            txbPurchaseBailBalance.Text = strT;

            strT = "待解锁买方数量：" + purchaseAmount;

            txlPurchaseLockAmount.Text = strT;

            txbPurchaseLockAmount.Text = strT;
            #endregion
        }

        /// <summary>
        /// Sale-side counterpart of HsPurchaseCheckBox_Checked, working on dgSalePlan rows.
        /// </summary>
        private void HsSaleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            HsCheckBox cb = sender as HsCheckBox;

            if (!string.IsNullOrEmpty(cb.Tag + ""))
            {
                int index = -1;

                bool isInt = int.TryParse(cb.Tag + "", out index);

                if (isInt && index >= 0 && index < dgSalePlan.Items.Count)
                {
                    DataGridRow dgr = (DataGridRow)dgSalePlan.ItemContainerGenerator.ContainerFromIndex(index);

                    HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                    if (nUpDown != null)
                    {
                        nUpDown.IsReadOnly = false;

                        if (dgSalePlan.Items.Count > index)
                        {
                            dgSalePlan.SelectedItem = dgSalePlan.Items[index];

                            dgSalePlan.SelectedIndex = index;
                        }

                        (dgSalePlan.Items[index] as HoldDetailModel).scope = 1;

                        dgSalePlan.IsInput = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sale-side counterpart of HsPurchaseCheckBox_Unchecked, resetting the row's scope even
        /// when no spinner is found.
        /// </summary>
        private void HsSaleCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            HsCheckBox cb = sender as HsCheckBox;

            if (!string.IsNullOrEmpty(cb.Tag + ""))
            {
                int index = -1;

                bool isInt = int.TryParse(cb.Tag + "", out index);

                if (isInt && index >= 0 && index < dgSalePlan.Items.Count)
                {
                    DataGridRow dgr = (DataGridRow)dgSalePlan.ItemContainerGenerator.ContainerFromIndex(index);

                    HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                    if (nUpDown != null)
                    {
                        nUpDown.IsReadOnly = true;

                        nUpDown.Value = null;
                    }
                }

                (dgSalePlan.Items[index] as HoldDetailModel).scope = 0;
            }
        }

        /// <summary>
        /// Sale-side counterpart of the purchase spinner handler. It sums into a local total and
        /// updates only the sale labels.
        /// </summary>
        private void HsSaleNumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            #region 计算已选卖出仓位总和
            decimal saleAmount = 0;

            foreach (HoldDetailModel l in dgSalePlan.DataContext as List<HoldDetailModel>)
            {
                if (l.scope == 1)
                {
                    decimal cAmount = 0;

                    decimal hAmount = 0;

                    if (l.amount.HasValue)
                    {
                        cAmount = (decimal)l.amount;

                        l.isValidAmount = true;
                    }
                    else
                    {
                        l.isValidAmount = false;
                    }

                    hAmount = l.totalHoldAmount;

                    if (cAmount > 0 && (hAmount - cAmount) < 0)
                    {
                        dgSalePlan.IsInput = true;

                        MessageBox.Show(l.depName + "-" + l.holdDate + "-：解锁数量大于可解锁数量!", "验证提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    saleAmount += cAmount;
                }
            }
            #endregion

            #region 界面上累加求和待解锁的卖出总数
            string strT = "可用保证金：" + publicService.GetAccountInfo(tradeAccount).AvailableSum;

            txlSaleBailBalance.Text = strT;

            txbSaleBailBalance.Text = strT;

            strT = "待解锁卖方数量：" + saleAmount;

            txlSaleLockAmount.Text = strT;

            txbSaleLockAmount.Text = strT;
            #endregion
        }

        /// <summary>
        /// Depth-first search that checks each direct child before descending into it, and returns
        /// the first match. For children [Border, TextBox] it searches inside Border before looking
        /// at TextBox. It returns null when the tree holds no match.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);

                child = v as T;
                // The break below stops the loop as soon as any branch returns a match.
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Forwards to ShowKeyboardWizard, whose body is empty, and e.Handled is not set, so the
        /// key reaches the text box as usual.
        /// </summary>
        private void tbPurchasePlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ShowKeyboardWizard(sender, e, tbPurchasePlan);
        }

        /// <summary>
        /// Shows or hides the four purchase summary labels. When shown, it fills them from the
        /// account's available sum and the purchaseAmount field, which keeps its value from the
        /// last confirm.
        /// </summary>
        private void ChangePurchasePlan(bool isShow)
        {
            if (isShow)
            {
                txlPurchaseBailBalance.Visibility = Visibility.Visible;
                txbPurchaseBailBalance.Visibility = Visibility.Visible;
                txlPurchaseLockAmount.Visibility = Visibility.Visible;
                txbPurchaseLockAmount.Visibility = Visibility.Visible;

                // Reads the account by tradeAccount, so the constructor must set tradeAccount
                // before this is called.
                string strT = "交易账户：" + publicService.GetAccountInfo(tradeAccount).AvailableSum;

                txlPurchaseBailBalance.Text = strT;

                txbPurchaseBailBalance.Text = strT;

                strT = "待解锁买方数量：" + purchaseAmount;

                txlPurchaseLockAmount.Text = strT;

                txbPurchaseLockAmount.Text = strT;
            }
            else
            {
                txlPurchaseBailBalance.Visibility = Visibility.Hidden;
                txbPurchaseBailBalance.Visibility = Visibility.Hidden;
                txlPurchaseLockAmount.Visibility = Visibility.Hidden;
                txbPurchaseLockAmount.Visibility = Visibility.Hidden;
            }
        }

        private void tbPlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ShowKeyboardWizard(sender, e, tbPlan);
        }

        private void tbSalePlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ShowKeyboardWizard(sender, e, tbSalePlan);
        }

        /// <summary>
        /// Sale-side counterpart of ChangePurchasePlan, filling its labels from saleAmount.
        /// </summary>
        private void ChangeSalePlan(bool isShow)
        {
            if (isShow)
            {
                txlSaleBailBalance.Visibility = Visibility.Visible;
                txbSaleBailBalance.Visibility = Visibility.Visible;
                txlSaleLockAmount.Visibility = Visibility.Visible;
                txbSaleLockAmount.Visibility = Visibility.Visible;

                string strT = "交易账户：" + publicService.GetAccountInfo(tradeAccount).AvailableSum;

                txlSaleBailBalance.Text = strT;

                txbSaleBailBalance.Text = strT;

                strT = "待解锁卖方数量：" + saleAmount;

                txlSaleLockAmount.Text = strT;

                txbSaleLockAmount.Text = strT;
            }
            else
            {
                txlSaleBailBalance.Visibility = Visibility.Hidden;
                txbSaleBailBalance.Visibility = Visibility.Hidden;
                txlSaleLockAmount.Visibility = Visibility.Hidden;
                txbSaleLockAmount.Visibility = Visibility.Hidden;
            }
        }

        private void window_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scrolling resets the select-all toggle, so the next click on the button selects all
        /// again.
        /// </summary>
        private void dgPurchasePlan_HsDataGridScrollChanged(object sender, RoutedEventArgs e)
        {
            isAllP = false;

            btnAllP.Content = "全部选择";
        }

        /// <summary>
        /// Sale-side counterpart: a scroll resets isAllS and the button caption.
        /// </summary>
        private void dgSalePlan_HsDataGridScrollChanged(object sender, RoutedEventArgs e)
        {
            isAllS = false;

            btnAllS.Content = "全部选择";
        }

        /// <summary>
        /// Select-all toggle state for the purchase grid. btnAllP_Click flips it and the scroll
        /// handler resets it.
        /// </summary>
        private bool isAllP = false;

        /// <summary>
        /// Flips the toggle, then marks every purchase row selected or unselected and unlocks or
        /// locks the spinners of generated rows. It finishes by recomputing the purchase labels.
        /// </summary>
        private void btnAllP_Click(object sender, RoutedEventArgs e)
        {
            isAllP = !isAllP;

            btnAllP.Content = isAllP ? "取消全选" : "全部选择";

            if (isAllP)
            {
                #region 全选
                foreach (var l in dgPurchasePlan.DataContext as List<HoldDetailModel>)
                {
                    // FindIndex uses Equals, so when HoldDetailModel does not override it, this
                    // finds the same object in longLockPositionDetail. That position is used as
                    // the grid row index for container lookup.
                    int index = longLockPositionDetail.FindIndex(a => a.Equals(l));

                    if (index >= 0 && index < dgPurchasePlan.Items.Count)
                    {
                        // scope is set before the container lookup, so rows without a generated
                        // container still count as selected in the totals.
                        l.scope = 1;

                        DataGridRow dgr = (DataGridRow)dgPurchasePlan.ItemContainerGenerator.ContainerFromIndex(index);

                        HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                        if (nUpDown != null)
                        {
                            nUpDown.IsReadOnly = false;

                            if (dgPurchasePlan.Items.Count > index)
                            {
                                dgPurchasePlan.SelectedItem = dgPurchasePlan.Items[index];

                                dgPurchasePlan.SelectedIndex = index;
                            }

                            dgPurchasePlan.IsInput = true;
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region 全不选
                // Deselect resets scope for every row found. Only rows whose spinner is found also
                // have amount and isValidAmount cleared.
                foreach (var l in dgPurchasePlan.DataContext as List<HoldDetailModel>)
                {
                    int index = longLockPositionDetail.FindIndex(a => a.Equals(l));

                    if (index >= 0 && index < dgPurchasePlan.Items.Count)
                    {
                        l.scope = 0;

                        DataGridRow dgr = (DataGridRow)dgPurchasePlan.ItemContainerGenerator.ContainerFromIndex(index);

                        HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                        if (nUpDown != null)
                        {
                            nUpDown.IsReadOnly = true;

                            nUpDown.Value = null;

                            l.amount = null;

                            l.isValidAmount = false;
                        }
                    }
                }
                #endregion
            }

            // sender and e are unused by the handler, so passing null just refreshes the labels
            // from the updated rows.
            HsPurchaseNumericUpDown_ValueChanged(null, null);
        }

        /// <summary>
        /// Select-all toggle state for the sale grid, reset by dgSalePlan_HsDataGridScrollChanged.
        /// </summary>
        private bool isAllS = false;

        /// <summary>
        /// Sale-side counterpart of btnAllP_Click, mapping rows through shortLockPositionDetail and
        /// ending with a sale label refresh.
        /// </summary>
        private void btnAllS_Click(object sender, RoutedEventArgs e)
        {
            isAllS = !isAllS;

            btnAllS.Content = isAllS ? "取消全选" : "全部选择";

            if (isAllS)
            {
                #region 全选
                foreach (var l in dgSalePlan.DataContext as List<HoldDetailModel>)
                {
                    int index = shortLockPositionDetail.FindIndex(a => a .Equals( l));

                    if (index >= 0 && index < dgSalePlan.Items.Count)
                    {
                        l.scope = 1;

                        DataGridRow dgr = (DataGridRow)dgSalePlan.ItemContainerGenerator.ContainerFromIndex(index);

                        HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                        if (nUpDown != null)
                        {
                            nUpDown.IsReadOnly = false;

                            if (dgSalePlan.Items.Count > index)
                            {
                                dgSalePlan.SelectedItem = dgSalePlan.Items[index];

                                dgSalePlan.SelectedIndex = index;
                            }

                            dgSalePlan.IsInput = true;
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region 全不选
                foreach (var l in dgSalePlan.DataContext as List<HoldDetailModel>)
                {
                    int index = shortLockPositionDetail.FindIndex(a => a.Equals( l));

                    if (index >= 0 && index < dgSalePlan.Items.Count)
                    {
                        l.scope = 0;

                        DataGridRow dgr = (DataGridRow)dgSalePlan.ItemContainerGenerator.ContainerFromIndex(index);

                        HsNumericUpDown nUpDown = FindVisualChildren<HsNumericUpDown>(dgr).FirstOrDefault();

                        if (nUpDown != null)
                        {
                            nUpDown.IsReadOnly = true;

                            nUpDown.Value = null;

                            l.amount = null;

                            l.isValidAmount = false;
                        }
                    }
                }
                #endregion
            }

            // Refreshes the sale totals once after every row has been updated, instead of once per
            // row.
            HsSaleNumericUpDown_ValueChanged(null, null);
        }

        private void tbPlan_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ShowKeyboardWizard(object sender, KeyEventArgs e, TextBox tb)
        {
        }

        /// <summary>
        /// Accepts only the main-row digit keys D0–D9 and the letter keys A–Z. NumPad digits and
        /// all other keys return false.
        /// </summary>
        private bool IsLetterOrNum(Key key)
        {
            return (key >= Key.D0 && key <= Key.D9 || key >= Key.A && key <= Key.Z);
        }
    }
}
