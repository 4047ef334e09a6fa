/*
 * Code-behind for a WPF order page that binds a BuySellViewModel and forwards control events to
 * it. Tab changes on the query tab control load holdings, orders, deals or assets into their
 * grids. The entrust button or the Enter key submits an order through the view model. Quick-amount
 * buttons set the amount as a percentage of the maximum allowed. Focus handlers swap button
 * backgrounds to mark focus. Selecting a holding row seeds a sell, and double-clicking it seeds a
 * buy.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TORREBEX.WPF.Controls;
using Privirio.Continuous.VMBase;
using Privirio.Continuous.Model;
using Privirio.Continuous.Model.Query;
using PRIVIRIO.Controls.Dialog.View;



namespace Privirio.Continuous.Sell
{
    /// <summary>
    /// PgSell.xaml 的交互逻辑
    /// </summary>
    public partial class PgSell : Page
    {
        internal static PgSell instance;

        /// <summary>
        /// The view model that every handler reads and writes; it is assigned before
        /// InitializeComponent, so it is already set if a XAML-wired event fires while the page is
        /// loading.
        /// </summary>
        BuySellViewModel vm;

        /// <summary>
        /// Lazily cached original background of the first quick-amount button to take focus, used
        /// later to restore buttons whose background was cleared.
        /// </summary>
        Brush btnAllBackgruoudBrush;
        /// <summary>
        /// Lazily cached original background of the entrust button, captured on its first GotFocus.
        /// </summary>
        Brush btnEntrustBackgruoudBrush;

        public PgSell()
        {
            vm = new BuySellViewModel();
            InitializeComponent();
            // DataContext is set only after InitializeComponent, so bindings resolve against vm
            // once the visual tree exists.
            DataContext = vm;
            Init();

        }

        private void CreateDatagrid()
        {

        }


        private void tbCtrQuery_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
     


            // SelectionChanged is a routed event, so it also bubbles up from selectors nested
            // inside the tabs; comparing sender with OriginalSource keeps only changes made on the
            // tab control itself.
            if (sender is HsTabControl && sender.Equals(e.OriginalSource))
            {
                if (vm.TabSelectedID == TabID.固定收益)
                {
                    vm.TabSelectedIndex = 0;
                }
                else if (vm.TabSelectedID == TabID.七日回购)
                {
                }
                else if (vm.TabSelectedID == TabID.资金拆借)
                {
                }
                else if (vm.TabSelectedID == TabID.query)
                {
                    // Each query sub-tab fills its own grid, and only the branch whose index
                    // matches runs; index 1 (orders) and index 2 (deals) both use
                    // vm.ContinousOrder, told apart by the "1" or "2" argument and the target
                    // grid.
                    if (tbCtrQuery.SelectedIndex == 0)
                    {

                        vm.ContinousHoldQuery.DataQuery(dgvContinousHold);
                    }

                    if (tbCtrQuery.SelectedIndex == 1)
                    {
                        vm.ContinousOrder.DataQuery(dgvContinousOrder, "1");

                    }

                    if (tbCtrQuery.SelectedIndex == 2)
                    {
                        vm.ContinousOrder.DataQuery(dgvContinousQueryDeal, "2");

                    }

                    if (tbCtrQuery.SelectedIndex == 3)
                    {
                        vm.ContinousAssetQuery.DataQuery(dgvContinousAssetQuery);
                    }

                }

            }
        }

        /// <summary>
        /// 委托
        /// </summary>
        private void btnEntrust_Click(object sender, RoutedEventArgs e)
        {
            // The warning is cleared before submitting, so only a message raised by this entrust
            // attempt stays visible.
            vm.WarningTipControl = false;
            vm.WarningTip = "";

            if (this.vm.IsFixeCommissionType || this.vm.IsSevenCommissionType)
            {
                vm.EntrustOfBuySell(cmbAccount);


            }
            else
            {
                vm.EntrustOfBuySell(cmbAccount);
            }
            //委托之后计划编号清零
            if (vm.BuySellParam.FollowControl == true)
            {
                vm.BuySellParam.ControlCodeText = "";
            }
        }

        private void rbtnMaker_Checked(object sender, RoutedEventArgs e)
        {
            // The flag follows the button's current IsChecked value, so a call while it is
            // unchecked writes false instead of leaving the flag set.
            if ((this.rbtnMaker.IsChecked==true))
            {
                vm.IsFixeCommissionType = true;
            }
            else
            {
                vm.IsFixeCommissionType = false;
            }
        }

        private void rbtnTransfer_Checked(object sender, RoutedEventArgs e)
        {
            if ((this.rbtnTransfer.IsChecked == true))
            {
                vm.IsSevenCommissionType = true;
            }
            else
            {
                vm.IsSevenCommissionType = false;
            }
        }

      

        /// <summary>
        ///委托Enter键盘事件
        /// </summary>     
        private void pnlEntrust_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter submits from this panel only while HsButton.EnterKeyEventEnabled is false;
            // because this is the tunnelling Preview event, marking it handled keeps the key from
            // reaching the focused child control.
            if (e.Key == System.Windows.Input.Key.Enter && HsButton.EnterKeyEventEnabled == false)
            {
                btnEntrust_Click(sender,e);
                e.Handled = true;
            }

        }

        /// <summary>
        /// 可委托*速记键
        /// </summary>
        private void btnAmountAll_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the percentage; a sender that is not an HsButton does
            // nothing.
            HsButton button = sender as HsButton;

            if (button == null)
            {
                return;
            }

            // Decimal division by 100.0M avoids integer truncation: with MaxBuySellCounts 1000 and
            // Tag "25", Amount becomes 1000 × 0.25 = 250. A maximum of 0 or less leaves Amount
            // unchanged.
            if (vm.MaxBuySellCounts > 0)
            {
                vm.Amount = vm.MaxBuySellCounts * (Convert.ToInt32(button.Tag) / 100.0M);
                if (this.vm.IsSevenCommissionType)
                {
                    // For the seven-day type the result is raised to at least 100: with a maximum
                    // of 150 and Tag "25", 37.5 becomes 100, even though that is above the
                    // maximum.
                    vm.Amount = Math.Max(vm.Amount, 100);
                }
            }
            // Focus returns to the amount box whether or not Amount changed.
            numUPDAmount.Focus();
        }

        /// <summary>
        /// The GotFocus handlers also call the click logic, so moving keyboard focus onto a
        /// quick-amount button applies its percentage without a click.
        /// </summary>
        private void btnAmount2OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);
        }

        private void btnAmount3OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender,e);
        }

        private void btnAmount4OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);
        }

        private void btnAmount5OfAll_Click(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);
        }

        private void btnAmount5OfAll_GotFocus(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);
        }

        #region 背景色控制

        private void btnAmountAll_GotFocus(object sender, RoutedEventArgs e)
        {
            HsButton button = sender as HsButton;
            if (button == null)
            {
                return;
            }

            // The brush is taken from whichever quick-amount button gets focus first and is then
            // reused for all of them.
            if (btnAllBackgruoudBrush == null)
            {
                btnAllBackgruoudBrush = button.Background;
            }

            // The focused btnAmountAll shows a null background as its highlight; when another
            // quick-amount button gets focus, btnAmountAll gets its cached background back.
            if (button.Name == btnAmountAll.Name)
            {
                button.Background = null;
            }
            else
            {
                btnAmountAll.Background = btnAllBackgruoudBrush;
            }
        }

        private void btnAmountAll_LostFocus(object sender, RoutedEventArgs e)
        {
            HsButton button = sender as HsButton;
            if (button == null)
            {
                return;
            }

            if (btnAllBackgruoudBrush == null)
            {
                return;
            }

            // Buttons other than btnAmountAll get the cached brush back when they lose focus;
            // btnAmountAll is restored only when another quick-amount button gets focus.
            if (button.Name != btnAmountAll.Name)
            {
                button.Background = btnAllBackgruoudBrush;
            }
        }

        private void btnEntrust_GotFocus(object sender, RoutedEventArgs e)
        {
            if (btnEntrustBackgruoudBrush == null)
            {
                btnEntrustBackgruoudBrush = btnEntrust.Background;
            }

            // A null background marks the entrust button as focused until LostFocus restores the
            // cached brush.
            btnEntrust.Background = null;
        }

        private void btnEntrust_LostFocus(object sender, RoutedEventArgs e)
        {
            // If the button never had focus, there is no cached brush to restore.
            if (btnEntrustBackgruoudBrush == null)
            {
                return;
            }

            btnEntrust.Background = btnEntrustBackgruoudBrush;
        }
        #endregion

        /// <summary>
        /// 带出讯息
        /// </summary>
        private void cmbStockCode_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 重置按钮事件
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // The view model is reset first, then the code box and the stock fields are cleared,
            // and the cursor is left in the code box for the next entry.
            vm.ResetCollapse();
            vm.ResetContianousBuySellControl();
            cmbStockCode.Text = "";
            cmbStockCode.Focus();//光标变为股票代码框

            vm.StockCode = "";
            vm.StockName = "";
            vm.IsStockValid = false;

            this.cmbStockCode.Focus();
            this.vm.WarningTip = "";
        }

        /// <summary>
        /// 设置速记键的可用性
        /// </summary>
        private void chkFollow_Click(object sender, RoutedEventArgs e)
        {
            // While follow control is on, the partial-quantity buttons 2–5 are disabled, while
            // btnAmountAll stays usable.
            if (this.vm.BuySellParam.FollowControl == true)
            {
                btnAmount2OfAll.IsEnabled = false;
                btnAmount3OfAll.IsEnabled = false;
                btnAmount4OfAll.IsEnabled = false;
                btnAmount5OfAll.IsEnabled = false;

            }
            else
            {
                btnAmount2OfAll.IsEnabled = true;
                btnAmount3OfAll.IsEnabled = true;
                btnAmount4OfAll.IsEnabled = true;
                btnAmount5OfAll.IsEnabled = true;

            }
        }

        #region 持仓

        /// <summary>
        /// Double-clicking a holding prepares a buy of it; a click that changes the selection has
        /// already triggered InitialSell through SelectionChanged.
        /// </summary>
        private void dgvContinousHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvContinousHold.SelectedItem != null)
            {

                ContinousHold continousHold = dgvContinousHold.SelectedItem as ContinousHold;
                if (continousHold != null)
                {
                    vm.InitialBuy(continousHold);
                }
            }
        }

        /// <summary>
        /// 持仓datagrid的歇息改变事件，选中的数据用作减仓
        /// </summary>
        private void dgvContinousHold_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (dgvContinousHold.SelectedItem != null)
            {

                ContinousHold continousHold = dgvContinousHold.SelectedItem as ContinousHold;
                if (continousHold != null)
                {
                    vm.InitialSell(continousHold);
                }
            }
        }

        private void cmbStockCode_LockChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unlocking the code box clears the plan code, stock name and text only while
            // IsFollowControl is true; this property is separate from FollowControl, which the
            // chkFollow and entrust handlers check.
            if (!cmbStockCode.IsLocked)
            {
                if (vm.BuySellParam.IsFollowControl == true)
                {
                    vm.BuySellParam.ControlCodeText = "";
                    vm.StockName = "";
                    cmbStockCode.Text = "";
                    cmbStockCode.Focus();
                }
            }
        }
        #endregion

        #region 可委托*速记键点击事件
        private void btnAmount2OfAll_Click(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);   
        }
        private void btnAmount3OfAll_Click(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);

        }
        private void btnAmount4OfAll_Click(object sender, RoutedEventArgs e)
        {
            btnAmountAll_Click(sender, e);
        }
        #endregion
       
       
        /// <summary>
        /// 输入键盘查找快捷键
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            // && binds tighter than ||, so the wizard opens when KeyboardWizard.Instance.Key is
            // 1–3 or IsLetterOrNum(e.Key) is true; because IsLetterOrNum returns true for any key,
            // it opens on every call.
            if (KeyboardWizard.Instance.Key > 0 && KeyboardWizard.Instance.Key < 4 || IsLetterOrNum(e.Key))
            {
                KeyboardWizard.Instance.Show();
            }
        }

        /// <summary>
        ///是否为字母或数字
        /// </summary>
        private bool IsLetterOrNum(Key key)
        {
            return true;
        }

        /// <summary>
        /// 价格值改变
        /// </summary>
        private void numUPDPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Nullable<decimal>> e)
        {
            // A cleared price box gives a null Value, which is stored as a price of 0.
            vm.Price = numUPDPrice.Value ?? 0;

        }
        //全键盘快捷键功能
        /// <summary>
        /// 价格键盘快捷键[数字减*].[数字减减.]
        /// </summary>
        private void numUPDPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // A new trigger object is created for each key press and hands the key to
            // inputPriceKeyEvent.
            QuanJianPanTrigger quanJianPanTrigger = new QuanJianPanTrigger();
            quanJianPanTrigger.inputPriceKeyEvent(sender, e);

        }
    }
}
