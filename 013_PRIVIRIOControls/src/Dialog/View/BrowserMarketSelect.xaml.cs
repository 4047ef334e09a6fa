/*
 * Lets the user choose between the Shanghai and Shenzhen markets with two radio buttons bound to a
 * BrowserMarketViewModel taken from the window resources. On load, each button's Tag gets its
 * market id and the button matching SelectedMarketId is checked, and checking a button writes its
 * Tag back to the view model. OK and Cancel only hide the window, so the window and view model
 * live on and Cancel keeps the last choice.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using COM.Model;
using COM.XmlOperate;
using PRIVIRIO.Controls.Dialog.ViewModel;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// BrowserMarketSelect.xaml 的交互逻辑
    /// </summary>
    public partial class BrowserMarketSelect : TORREBEX.WPF.Controls.HsWindow
    {
        /// <summary>
        /// 定义页面实例,供窗体外部访问
        /// </summary>
        internal static BrowserMarketSelect Instance;

        private BrowserMarketViewModel vm;

        public BrowserMarketSelect()
        {
            Instance = this;
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            vm = (BrowserMarketViewModel)this.Resources["BrowserMarketViewModel"];
            initLayout();
        }

        private void initLayout()
        {
            this.DataContext = vm;

            // The Tags must be set before IsChecked below, because checking a button raises
            // Checked, whose handler unboxes the Tag as an int.
            this.btn1.Tag = MARKETCONST.K_MARKET_SHANGHAI;
            this.btn2.Tag = MARKETCONST.K_MARKET_SHENZHEN;
            // Any id other than Shenzhen, such as 0, falls back to Shanghai.
            if (vm.SelectedMarketId == MARKETCONST.K_MARKET_SHENZHEN)
            {
                this.btn1.IsChecked = false;
                this.btn2.IsChecked = true;
            }
            else
            {
                this.btn1.IsChecked = true;
                this.btn2.IsChecked = false;
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton btnTemp = e.OriginalSource as RadioButton;
            vm.SelectedMarketId = (int)btnTemp.Tag;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            XtcfFileOperate File_XtcfFileOperate = new XtcfFileOperate();

            File_XtcfFileOperate.setChildNodeValue("Project.Module.TradeModule.SpotSale", "Path.EntrustSell.SelectMarS");

            File_XtcfFileOperate.setChildNodeValue("Project.Module.TradeModule.HangUp", "Path.HangUp.SelectMarS");

            File_XtcfFileOperate.setChildNodeValue("Project.Module.TradeModule.ContinuousSale", "Path.ContinuousSale.SelectMarS");
        }

        private void BtnBrowserOk(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void BtnBrowserCancle(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
    }
}
