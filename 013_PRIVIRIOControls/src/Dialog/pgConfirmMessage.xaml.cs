/*
 * Code-behind for the order-confirmation dialog page. The constructor builds the content declared
 * in XAML, and the public EntrustConfirmVM field lets a caller hand the page the view model that
 * holds the orders to confirm.
 */
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Controls.Dialog
{
    public partial class pgConfirmMessage
    {
        public EntrustConfirmViewModel EntrustConfirmVM;

        public pgConfirmMessage()
        {
            // Named elements declared in XAML are only available after this call, so it must come
            // before any use of them.
            InitializeComponent();
        }

        private pgConfirmMessage confirmMessage;

        /// <summary>
        /// 委托确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 委托取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
