/*
 * Dialog that creates its own StockDetailViewModel and makes it the data context. Once the window
 * has loaded, it asks the view model to query the current stock information, and the button closes
 * the window.
 */
using PRIVIRIO.Controls.Dialog.ViewModel;
using TORREBEX.WPF.Controls;
using System.Windows;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// StockDetail.xaml 的交互逻辑
    /// </summary>
    public partial class StockDetail : HsWindow
    {
        private StockDetailViewModel vm = new StockDetailViewModel();
        public StockDetail()
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            vm.GetQueryCurStockInfo();
        }

        private void HsButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
