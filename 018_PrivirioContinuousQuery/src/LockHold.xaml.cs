/*
 * A WPF page for locking quantity on a selected hold or an existing lock record, with
 * shortcut-driven input blocks for planned delivery amounts. The constructor reads the account and
 * market ids from BasicInfo and zeroes the plan boxes for any market id that is blank. Selecting a
 * row in either grid sets the view model's lock direction, writes the goods code, calls
 * QueryCanLockAmount and sets the bounds of numAmount. Alt+0 to Alt+3 switch which single input
 * block is enabled, and the view model's FunctionalBlock records it. Submit checks the inputs,
 * calls vm.SubmitToLock, stores the outcome in vm.LockResult, and then closes the host window only
 * when this page is that window's content.
 */
namespace Privirio.Continuous.Query
{
    using TORREBEX.Communication;
    using Privirio.Continuous.T2;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using TORREBEX.WPF.Controls;
    using Privirio.Continuous.T2.Enum;
    using System.Windows.Threading;
    using Privirio.Continuous.T2.Model;
    using TORREBEX.WPF;
    using COM.XmlOperate;

    public partial class LockHold : Page
    {
        /// <summary>
        /// View model that holds the state the handlers share: LockFrom direction, the selected
        /// hold or lock model, FunctionalBlock, the plan values and LockResult. All queries and the
        /// submit go through it.
        /// </summary>
        private LockHoldViewModel vm = new LockHoldViewModel();
        private string tradeAccount;// 交易账号 
        private string userAccount;
        private string pMarketId;// 采购市场
        private string sMarketId;// 销售市场
        /// <summary>
        /// Read only in btnSubmit_Click, where it caps the quantity when the direction is
        /// buyer-side locking. Any direction other than buyer ignores it.
        /// </summary>
        private decimal canLockAmount;// 可锁定采购额度 
        private decimal canBuyAmount;// 采购可交收限额
        private decimal canSellAmount;// 销售可交收限额
        #region 初始化====================================================

        /// <summary>
        /// The fields are copied from BasicInfo once, here, so the page keeps the account and
        /// market ids it had when it was constructed.
        /// </summary>
        public LockHold()
        {
            this.InitializeComponent();

            tradeAccount = BasicInfo.TradeAccount;
            userAccount = BasicInfo.UserID;
            pMarketId = BasicInfo.PMarketID;
            sMarketId = BasicInfo.SMarketID;

            cmbLockedStatus.ItemsSource = vm.LockedStatusDomainModel;
            cmbLockedStatus.SelectedIndex = 0;

            // A blank purchase market zeroes the purchase and combined plan boxes, disables the
            // relation button and resets the limit label to 0.00.
            if (string.IsNullOrWhiteSpace(pMarketId))
            {
                tbPurchasePlan.Text = "0.00";
                tbPlan.Text = "0.00";
                btnRelation.IsEnabled = false;
                txlCanLockAmount.Text = "采购可交收限额：";
                txbCanLockAmount.Text = "0.00";
            }

            // A blank sale market also writes 0.00 into tbPlan, so either blank market resets the
            // combined plan box.
            if (string.IsNullOrWhiteSpace(sMarketId))
            {
                tbSalePlan.Text = "0.00";
                tbPlan.Text = "0.00";
            }

            // Both grids start empty. They get rows only when a query runs through the view model.
            dgHold.ItemsSource = null;
            dgLock.ItemsSource = null;
        }

        #endregion 初始化======================================================

        #region 事件处理==========================================================

        #region 关联交易员===============
        /// <summary>
        /// 关联交易员
        /// </summary>
        private void btnRelation_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is given the user id, not the trade account.
            RelationTrader view = new RelationTrader(userAccount);

            //父窗体
            HsPopIn popIn = HsMessageBox.FromWindow(view, "关联交易员");
            popIn.KeyboardWiteName = "Privirio.Continuous.T2";

            //弹出窗口
            popIn.Show();
        }
        #endregion

        #region 取消========================
        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // LockResult is set to false before closing, so code that reads the view model after
            // the dialog closes sees a cancel as no lock.
            vm.LockResult = false;
            // Only the dialog that shows this page is closed: hosted in the panel's frame, the
            // page's window is the main window.
            Window hostWindow = Window.GetWindow(this);
            // Window.GetWindow returns null when the page is not in a window's tree, and then
            // nothing is closed.
            if (hostWindow != null && hostWindow.Content == this)
            {
                hostWindow.Close();
            }
        }
        #endregion

        #region 提交========================
        /// <summary>
        /// 提交
        /// </summary>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // 校验
            if (string.IsNullOrWhiteSpace(tbGoodsCode.Text))
            {
                HsMessageBox.Show("无品种可操作！", MessageType.Info);
                return;
            }

            if (numAmount.Value <= 0)
            {
                HsMessageBox.Show("数量不能为0！", MessageType.Info);
                return;
            }

            // Example: canLockAmount 100 with a buyer direction and amount 120 is rejected, while
            // 100 passes because the test is strictly greater. With a seller direction, 120 skips
            // this check.
            if (Convert.ToDecimal(numAmount.Value) > canLockAmount && vm.LockFrom == LockFromOptionEnum.买方锁定备货量)
            {
                HsMessageBox.Show("操作失败\r\n锁定备货量不能大于可锁定采购额度！", MessageType.Info);
                return;
            }

            if (vm.LockFrom == LockFromOptionEnum.卖方锁定备货量)
            {
                // Only an OK answer continues. Cancel or closing the prompt aborts with nothing
                // submitted.
                MessageBoxResult dialogResult = HsMessageBox.Show("锁定备货量可消耗挂牌量。是否继续操作？", MessageType.Ask);
                if (dialogResult != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // The window closes whether SubmitToLock succeeded or not, so callers must read
            // vm.LockResult to know the outcome.
            vm.LockResult = vm.SubmitToLock(numAmount.Value);

            Window hostWindow = Window.GetWindow(this);
            if (hostWindow != null && hostWindow.Content == this)
            {
                hostWindow.Close();
            }
        }
        #endregion

        #region 清空标的================
        /// <summary>
        /// 清空标的
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ClearFunctionalBlock();
        }
        #endregion

        #region 查询================
        /// <summary>
        /// 查询
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Tab index 0 queries holds, filtered by tbGoodsCode and cmbHoldBs. Any other tab
            // queries locks, filtered by tbLockedCode and cmbLockedStatus.
            if (hsTabControl.SelectedIndex == 0)
            {
                vm.QueryHoldInfo(userAccount, pMarketId, sMarketId, tbGoodsCode.Text, cmbHoldBs.SelectedItem);
            }
            else
            {
                vm.QueryLockInfo(userAccount, pMarketId, sMarketId, tbLockedCode.Text, cmbLockedStatus.SelectedItem);
            }
        }
        #endregion

        #region 持仓修改时，数量联动=============
        /// <summary>
        /// 持仓修改时，数量联动
        /// </summary>
        private void dgHold_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and then the form is left
            // unchanged.
            if (dgHold.SelectedItem == null)
            {
                return;
            }

            //取出选中标的并显示
            HoldModel holdModel = (HoldModel)dgHold.SelectedItem;//选中标的

            // Only the exact value "买方" selects buyer locking. Every other value, null included,
            // becomes seller locking.
            if (holdModel.HoldBS == "买方")
            {
                vm.LockFrom = LockFromOptionEnum.买方锁定备货量;
            }
            else
            {
                vm.LockFrom = LockFromOptionEnum.卖方锁定备货量;
            }

            tbGoodsCode.Text = COM.XmlOperate.comDataConvert.Cstr(holdModel.GoodsCode);
            QueryCanLockAmount(holdModel.GoodsCode);

            // Hold and lock selections are exclusive: picking a hold clears LockedModelSelected,
            // and dgLock_SelectionChanged does the reverse.
            vm.HoldModelSelected = holdModel;
            vm.LockedModelSelected = null;

            // A null CanLockQty becomes 0 and a negative one is clamped to 0. Example: -5 gives
            // the range 0 to 0 with value 0, and 30 gives 0 to 30 with the value preset to the
            // full 30.
            decimal canLockQty = holdModel.CanLockQty.GetValueOrDefault();

            if (canLockQty < 0)
            {
                canLockQty = 0;
            }

            numAmount.Maximum = canLockQty;
            numAmount.Minimum = 0;
            if (canLockQty < 0)
            {
                numAmount.Value = 0;
            }
            else
            {
                numAmount.Value = canLockQty;
            }
        }
        #endregion

        #region 快捷键======================
        /// <summary>
        /// Page-level shortcuts react only when Alt is the sole modifier, so Ctrl+Alt is ignored.
        /// Alt+0 enables purchase plan, Alt+1 goods code, Alt+2 sale plan and Alt+3 the combined
        /// plan. Each one disables the other three blocks.
        /// </summary>
        private void Controls_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.Alt)
            {
                return;
            }         

            switch (e.Key)
            {
                case Key.D0:
                    ChangePurchasePlan(true);
                    ChangeGoodsCode(false);
                    ChangeSalePlan(false);
                    ChangePlan(false);
                    // Marking the event handled keeps the digit from also being typed into
                    // whichever box has focus. Keys without a case pass through untouched.
                    e.Handled = true; 
                    break;
                case Key.D1:
                    ChangePurchasePlan(false);
                    ChangeGoodsCode(true);
                    ChangeSalePlan(false);
                    ChangePlan(false);
                    e.Handled = true; 
                    break;
                case Key.D2:
                    ChangePurchasePlan(false);
                    ChangeGoodsCode(false);
                    ChangeSalePlan(true);
                    ChangePlan(false);
                    e.Handled = true; 
                    break;
                case Key.D3:
                    ChangePurchasePlan(false);
                    ChangeGoodsCode(false);
                    ChangeSalePlan(false);
                    ChangePlan(true);
                    e.Handled = true; 
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 修改预计交收量=======================
        /// <summary>
        /// 采购预计交收量快捷键修改
        /// </summary>
        private void tbPurchasePlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same Alt+0 to Alt+3 mapping as Controls_PreviewKeyDown, attached to this box so the
            // shortcut behaves the same while it has focus.
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                switch (e.Key)
                {
                    case Key.D0:
                        ChangePurchasePlan(true);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D1:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(true);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D2:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(true);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D3:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(true);
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 输入标的快捷键修改
        /// </summary>
        private void tbGoodsCode_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Duplicate of the page shortcut mapping for the goods code box. A change to one
            // mapping has to be copied to all five handlers.
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                switch (e.Key)
                {
                    case Key.D0:
                        ChangePurchasePlan(true);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D1:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(true);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D2:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(true);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D3:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(true);
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 采购预计交收量快捷键改变函数
        /// </summary>
        private void ChangePurchasePlan(bool isShow)
        {
            // Active means a white background, enabled, FunctionalBlock set and focused. Inactive
            // means light grey and disabled. This helper also toggles btnRelation, so the relation
            // button is enabled only while the purchase plan block is active.
            if (isShow)
            {
                tbPurchasePlan.Background = new SolidColorBrush(new Color
                {
                    A = 0xff,
                    B = 0xff,
                    G = 0xff,
                    R = 0xff
                });
                btnRelation.IsEnabled = true;
                tbPurchasePlan.IsEnabled = true;
                vm.FunctionalBlock = FunctionalBlockEnum.采购预计交收量;
                // Focus comes after IsEnabled = true because WPF will not focus a disabled
                // element.
                tbPurchasePlan.Focus();
            }
            else
            {
                tbPurchasePlan.Background = new SolidColorBrush(new Color
                {
                    A = 0xff,
                    B = 0xee,
                    G = 0xee,
                    R = 0xee
                });
                btnRelation.IsEnabled = false;
                tbPurchasePlan.IsEnabled = false;
            }
        }

        /// <summary>
        /// 输入品种快捷键改变函数
        /// </summary>
        private void ChangeGoodsCode(bool isShow)
        {
            // Only the helper called with true writes FunctionalBlock. The call order in the
            // shortcut switches therefore does not change which block ends up recorded.
            if (isShow)
            {
                tbGoodsCode.Background = new SolidColorBrush(new Color
                {
                    A = 0xff,
                    B = 0xff,
                    G = 0xff,
                    R = 0xff
                });
                tbGoodsCode.IsEnabled = true;
                vm.FunctionalBlock = FunctionalBlockEnum.标的;
                tbGoodsCode.Focus();
            }
            else
            {
                tbGoodsCode.Background = new SolidColorBrush(new Color
                {
                    A = 0xff,
                    B = 0xee,
                    G = 0xee,
                    R = 0xee
                });
                tbGoodsCode.IsEnabled = false;
            }
        }

        /// <summary>
        /// 销售预计交收量快捷键修改
        /// </summary>
        private void tbSalePlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same shortcut mapping, attached to the sale plan box.
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                switch (e.Key)
                {
                    case Key.D0:
                        ChangePurchasePlan(true);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D1:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(true);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D2:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(true);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D3:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(true);
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 销售预计交收量快捷键改变函数
        /// </summary>
        private void ChangeSalePlan(bool isShow)
        {
            // Same pattern as ChangePurchasePlan without the relation button: white and enabled
            // when active, light grey and disabled otherwise.
            if (isShow)
            {
                tbSalePlan.Background = new SolidColorBrush(new Color
                {
                    A = 0xff,
                    B = 0xff,
                    G = 0xff,
                    R = 0xff
                });
                tbSalePlan.IsEnabled = true;
                vm.FunctionalBlock = FunctionalBlockEnum.销售预计交收量;
                tbSalePlan.Focus();
            }
            else
            {
                tbSalePlan.Background = new SolidColorBrush(new Color
                {
                    A = 0xff,
                    B = 0xee,
                    G = 0xee,
                    R = 0xee
                });
                tbSalePlan.IsEnabled = false;
            }
        }

        /// <summary>
        /// 预计交收量快捷键修改
        /// </summary>
        private void tbPlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same shortcut mapping, attached to the combined plan box.
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                switch (e.Key)
                {
                    case Key.D0:
                        ChangePurchasePlan(true);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D1:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(true);
                        ChangeSalePlan(false);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D2:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(true);
                        ChangePlan(false);
                        e.Handled = true;
                        break;
                    case Key.D3:
                        ChangePurchasePlan(false);
                        ChangeGoodsCode(false);
                        ChangeSalePlan(false);
                        ChangePlan(true);
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 交收量TextChanged============================
        /// <summary>
        /// 采购预计交收量改变触发可锁定数量、capm改变
        /// </summary>
        private void tbPurchasePlan_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The IsShow setting is read from config on every text change. A value of 1 runs the
            // purchase-limit path, 0 resets the limit display, and any other value does nothing.
            int isShow = ConfigHelper.GetConfigInt("IsShow");

            //从参数获取，1显示，0隐藏
            if (isShow == 1)
            {
                // 查询可锁定采购额
                if (string.IsNullOrWhiteSpace(tradeAccount))
                {
                    HsMessageBox.Show("交易账号获取失败，请检查配置文件!", MessageType.Error);
                    return;
                }

                if (string.IsNullOrWhiteSpace(pMarketId))
                {
                    HsMessageBox.Show("采购市场获取失败，请检查配置文件!", MessageType.Error);
                    return;
                }
                // The limit query uses the current goods code. The direction is then forced to
                // buyer, because edits to the purchase plan always mean buyer-side locking.
                QueryCanLockAmount(tbGoodsCode.Text);
                vm.LockFrom = LockFromOptionEnum.买方锁定备货量;
                btnRelation.IsEnabled = true;

                // When vm.PPlan is blank, the limit label is reset, submit is disabled and the
                // method returns. The box text is copied into vm.PPlan only when PPlan already
                // holds a value.
                if (string.IsNullOrWhiteSpace(vm.PPlan))
                {
                    txlCanLockAmount.Text = "采购可交收限额：";
                    txbCanLockAmount.Text = "0.00";
                    btnSubmit.IsEnabled = false;
                    return;
                }
                else
                {
                    vm.PPlan = tbPurchasePlan.Text;
                }
            }
            else if (isShow == 0)
            {
                txlCanLockAmount.Text = "采购可交收限额：";
                txbCanLockAmount.Text = "0.00";
                btnSubmit.IsEnabled = false;
            }
        }

        /// <summary>
        /// 销售预计交收量改变触发可锁定数量改变
        /// </summary>
        private void tbSalePlan_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The exact text "0.00" is the placeholder the constructor writes, and it is skipped
            // so the reset does not push a value. Text such as "0" or "0.0" is still parsed with
            // Cdec.
            if (((HsTextBox)sender).Text == "0.00")
            {
                return;
            }

            vm.SPlan = comDataConvert.Cdec(((HsTextBox)sender).Text);
        }

        /// <summary>
        /// 预计交收量改变触发可锁定数量、capm改变
        /// </summary>
        private void tbPlan_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same placeholder rule as the sale plan box, here feeding vm.Plan.
            if (((HsTextBox)sender).Text == "0.00")
            {
                return;
            }

            vm.Plan = comDataConvert.Cdec(((HsTextBox)sender).Text);
        } 
        #endregion

        #region 锁单查询相关=======================
        /// <summary>
        /// 查询结果列表选择时，修改界面显示品种编码
        /// </summary>
        private void dgLock_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection leaves the form unchanged.
            if (dgLock.SelectedItem == null)
            {
                return;
            }

            //取出选中标的并显示
            LockModel lockSelectedItem = (LockModel)dgLock.SelectedItem;//选中标的

            // Only records whose status memo is one of these two values can be used. Any other
            // status leaves the form, the direction and the selected models as they were.
            if (lockSelectedItem.GetStatusMemo() != "刷卡成功" && lockSelectedItem.GetStatusMemo() != "双方已刷卡")
            {
                return;
            }

            // Only the exact value "买方" selects buyer locking. Every other lock type becomes
            // seller locking.
            if (lockSelectedItem.LockType == "买方")
            {
                vm.LockFrom = LockFromOptionEnum.买方锁定备货量;
            }
            else
            {
                vm.LockFrom = LockFromOptionEnum.卖方锁定备货量;
            }

            tbGoodsCode.Text = lockSelectedItem.GoodsCode;
            QueryCanLockAmount(lockSelectedItem.GoodsCode);

            vm.HoldModelSelected = null;
            vm.LockedModelSelected = lockSelectedItem;
                      
            // The quantity starts at the record's CanLockQty and may range from that amount up to
            // three times it. Example: 10 gives a range of 10 to 30 starting at 10. A null
            // CanLockQty gives a Maximum of 0 through GetValueOrDefault.
            numAmount.Value = lockSelectedItem.CanLockQty; 

            numAmount.Maximum = (lockSelectedItem.CanLockQty * 3).GetValueOrDefault();
            numAmount.Minimum = lockSelectedItem.CanLockQty;
        }

        /// <summary>
        /// 清空标签函数
        /// </summary>
        private void btnClearLock_Click(object sender, RoutedEventArgs e)
        {
            ClearFunctionalBlock();
        }

        /// <summary>
        /// 锁单查询
        /// </summary>
        private void btnQueryLock_Click(object sender, RoutedEventArgs e)
        {
            // Always queries locks, whichever tab is selected, using the lock code box and the
            // status combo.
            vm.QueryLockInfo(userAccount, pMarketId, sMarketId, tbLockedCode.Text, cmbLockedStatus.SelectedItem);
        }
        #endregion
        #endregion

        #region 常用方法==========================================================

        #region 键盘输入=======================
        /// <summary>
        /// 数字键盘可操作
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e, TextBox tb )
        {
            // Filters keystrokes for tb by setting e.Handled to true to reject them. It sees the
            // text before the key is applied.
            e.Handled = false;
            string text = tb.Text;

            // The caret position decides where a '.' or '-' may go.
            int intCaretIndex = tb.CaretIndex;

            // A decimal point is rejected when one already exists, or when the caret sits right
            // before or right after a '-'.
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
            {
                // 1. 只输入一个"."
                if (text.IndexOf('.') >= 0)
                {
                    e.Handled = true;
                    return;
                }

                if (intCaretIndex == 0)
                {
                    // 2. 第一个输入不能是"."
                    if (text.Length > 0 && text[0] == '-')
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // 3. 负号后不能输入"."
                    if (text[intCaretIndex - 1] == '-')
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
            {
                // 1. 不能输入两个负号"-"
                if (text.IndexOf('-') >= 0)
                {
                    e.Handled = true;
                    return;
                }

                // 2. 左侧第一个输入"-"
                if (intCaretIndex != 0)
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // 只允许输入数字
                if (IsLetterOrNum(e.Key))
                {
                    e.Handled = true;
                    return;
                }

                // 左侧不能输入负号
                if (intCaretIndex == 0)
                {
                    if (text.Length > 0 && text[0] == '-')
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // 左侧第一个输入是0
                if (intCaretIndex == 0)
                {
                    if (text.Length > 0 && text[0] == '0')
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // 小数点后不能输入两位以上小数
                if ((text.IndexOf('.') >= 0) && (e.Key != Key.OemMinus))
                {
                    if (text.IndexOf('.') + 3 <= text.Length)
                    {
                        e.Handled = true;
                        return;
                    }

                    // 小数点右侧只能输入数字
                    if (intCaretIndex >= 0 && text.Length > intCaretIndex + 1)
                    {
                        int intI = text.IndexOf('.');
                        if (((intCaretIndex - 1 ) >= intI))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // 没有负号时不能输入两位以上整数
                    int intLength = 4;
                    Regex regexFindLengthOfInt = new Regex(@"-\d");
                    if (regexFindLengthOfInt.IsMatch(text) == false)
                    {
                        intLength = 3;
                    }
                    else
                    {
                        intLength = 4;
                    }

                    if (text.Length > intLength)
                    {
                        if (text.IndexOf('.') < 0)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否输入的是数字
        /// </summary>
        /// <param cid="key">按键的键</param>
        /// <returns>不是数字返回true，是数字返回false</returns>
        private bool IsLetterOrNum(Key key)
        {
            // Relies on Key.NumPad0 to NumPad9 and Key.D0 to D9 each being contiguous in the Key
            // enum. Any key outside both ranges yields true.
            bool inp = ((key < Key.NumPad0) || (key > Key.NumPad9)) && ((key < Key.D0) || (key > Key.D9));
            return inp;
        }
        #endregion

        #endregion
    }
}
