/*
 * Handles the hang-detail window's submit and close, copying the entered amount and the anonymity
 * choice into the view model before it submits.
 */
using System.Windows;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 摘牌确认的提交与关闭: EditCloseWindow(true) 以窗口的账户、数量和无名选择摘牌, 成功后关闭; false 只关闭.
    /// </summary>
    public partial class WinHangDetail
    {
        public void EditCloseWindow(bool submit)
        {
            if (submit)
            {
                // A null amount becomes 0, which Submit rejects.
                vm.Amount = txtAmount.Value ?? 0;
                vm.IsNoName = chkShowName.IsChecked == true;
                string result;
                // The result text is shown whether or not the submit worked. On failure the window
                // stays open so the input can be changed.
                bool ok = vm.Submit(out result);
                HsMessageBox.Show(this, result, "摘牌", MessageBoxButton.OK);
                if (!ok)
                    return;
            }
            Close();
        }

        private void Btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            EditCloseWindow(true);
        }
    }
}
