/*
 * Shows a one-key order window whose code-behind only builds its XAML content and closes the
 * window when its close button is clicked.
 */
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using Privirio.Trade.HangT2;
using COM.Model;
using COM.TradeCore;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 一键挂单
    /// </summary>
    public partial class OneKeyHang : HsWindow
    {
        public OneKeyHang()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
