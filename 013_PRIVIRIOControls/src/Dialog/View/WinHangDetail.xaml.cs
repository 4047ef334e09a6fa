/*
 * Shows an amount-entry dialog for a hang trade, bound to a view model built from the passed
 * model. The dialog remembers its screen position across instances through static fields and the
 * show-name checkbox state through the config store. On load it focuses the amount box after a
 * delay. Enter in that box and the close button both end through EditCloseWindow, with true and
 * false respectively.
 */
using TORREBEX.WPF.Controls;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Tools;
using COM.Model;
using PRIVIRIO.Controls.Dialog.Model;
using PRIVIRIO.Controls.Dialog.ViewModel;
using COM.TradeCore;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// WinHangDetail.xaml 的交互逻辑
    /// </summary>
    public partial class WinHangDetail : HsWindow
    {
        PRIVIRIO.Controls.Dialog.ViewModel.HangDetailViewModel vm;
        /// <summary>
        /// Shared by every instance: -1 means no position has been stored yet, so the first dialog
        /// uses its default startup location.
        /// </summary>
        private static double winLeft = -1;
        private static double winTop = -1;
        public bool IsCheckShowName = false;
        public WinHangDetail(PRIVIRIO.Controls.Dialog.Model.HangTradeModel model,string entrustWay,bool isMulty = false,int totalAmount = 0)
        {

            InitializeComponent();
            vm = new PRIVIRIO.Controls.Dialog.ViewModel.HangDetailViewModel(this,model,isMulty,totalAmount);
            this.DataContext = vm;
            InitBuyContent();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Stores the checkbox state as text, e.g. "True", "False", or an empty string when
            // IsChecked is null.
            ConfigStoreHelper.SaveString(OtherConfigKey.HANG_IS_SHOW_NAME, this.chkShowName.IsChecked.ToString());
            winLeft = this.Left;
            winTop = this.Top;
        }

        private void InitBuyContent()
        {
            // 设置内容值
            txtAmount.Value = vm.Model.Amount;

            // Each edge is clamped into the primary screen, e.g. width 1920, window 400, saved
            // left 1800 gives min(1800, 1520) = 1520. Negative results are then raised to 0.
            if (winLeft != -1)
            {
                // Manual is required, or WPF ignores the Left/Top set below.
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = Convert.ToDouble(Math.Min(winLeft, SystemParameters.PrimaryScreenWidth - this.Width));
                this.Top = Convert.ToDouble(Math.Min(winTop, SystemParameters.PrimaryScreenHeight - this.Height));
                if (this.Left < 0)
                {
                    this.Left = 0;
                }
                if (this.Top < 0)
                {
                    this.Top = 0;
                }
            }
        }

        private void CloseCurWin()
        {
            EditCloseWindow(true);
        }

        public PRIVIRIO.Controls.Dialog.ViewModel.HangDetailViewModel GetVM()
        {
            return vm;
        }



        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            EditCloseWindow(false);
        }
        private void Load_SetFocus(object sender, RoutedEventArgs e)
        {
            // The 500 ms wait runs off the UI thread so loading is not blocked, and it gives the
            // amount box time to be ready before it takes focus.
            Thread thread = new Thread(delegate()
            {

                Thread.Sleep(500);
                // IsEnabled is read on the UI thread too: a control cannot be read from this one
                Dispatcher.Invoke(delegate()
                {
                    if (this.txtAmount.IsEnabled)
                    {
                        this.txtAmount.GetTextBox().Focus();
                        this.txtAmount.GetTextBox().SelectAll();
                    }
                });
            });
            thread.Start();
        }

        private void txtAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                EditCloseWindow(true);

            }
        }

        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {

        }

    }
}
