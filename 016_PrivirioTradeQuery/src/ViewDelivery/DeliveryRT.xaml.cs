using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.SpotSale.Pickup.Model;
using Privirio.Trade.Query.ViewModelDelivery;
using TORREBEX.WPF.Controls;

namespace Privirio.Trade.Query.ViewDelivery
{
    /// <summary>
    /// DeliveryRT.xaml 的交互逻辑
    /// </summary>
    public partial class DeliveryRT : Page
    {
        DeliveryRTViewModel vm;

        public DeliveryRT()
        {
            InitializeComponent();
            vm = new DeliveryRTViewModel();
            DataContext = vm;
        }

        /// <summary>
        /// The XAML's Loaded attribute names this handler: the holdings and records are queried.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (vm.Holds == null)
                vm.LoadPage();
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            string result;
            vm.Submit(out result);
            HsMessageBox.Show(result);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            vm.Clear();
        }

        /// <summary>
        /// The grid's MouseDoubleClick attribute in the XAML binds to this name and signature: the
        /// holding double-clicked fills the form.
        /// </summary>
        private void dgData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.SelectHold(dgData.SelectedItem as HoldModel);
        }
    }
}
