using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.Trade.Query.ViewModelDelivery;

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
        }

        /// <summary>
        /// The XAML's Loaded attribute names this handler, so renaming or removing it breaks the
        /// build.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The grid's MouseDoubleClick attribute in the XAML binds to this name and signature.
        /// </summary>
        private void dgData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
