/*
 * Code-behind for a page with a data grid named dgData; once the page has loaded, it lets a
 * DataContext that implements IControlViewVisibleDependency set which grid columns are shown.
 */
using COM.Interface;
using COM.TradeCore;
using System.Windows;
using System.Windows.Controls;

namespace Privirio.Trade.Query.ViewDelivery
{
    /// <summary>
    /// DeliveryRecord.xaml 的交互逻辑
    /// </summary>
    public partial class DeliveryRecord : Page
    {
        public DeliveryRecord()
        {
            InitializeComponent();
            Loaded += Page_Loaded;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Any other DataContext, or none at all, leaves the grid columns unchanged.
            if (this.DataContext is IControlViewVisibleDependency)
            {
                (this.DataContext as IControlViewVisibleDependency).SetGridVisible(dgData.Columns);
            }
        }
    }
}
