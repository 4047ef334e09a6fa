using System.Windows.Controls;
using System.Windows.Navigation;
using COM.Interface;

// The trading panel's menu pages, under the names SpotSaleMain gives them. Their content was not
// shipped with the panel, and GetNextPage, which creates them, is never called (the menu shows
// FramePage's title pages); each holds only the members the panel calls.
namespace Privirio.SpotSale.Main
{
    /// <summary>A menu page; its refresh goes to the page's view model, when it has one.</summary>
    public class MenuPage : Page
    {
        public ITradeFunc ViewModel { get; set; }

        public void DataRefresh()
        {
            if (ViewModel != null)
                ViewModel.Refresh();
        }

        /// <summary>Shows this page below the title of the panel's container page.</summary>
        public void LoadByPage(Page page)
        {
            var grid = page.Content as Grid;
            if (grid == null)
                return;
            var frame = new Frame { Content = this, NavigationUIVisibility = NavigationUIVisibility.Hidden };
            grid.RowDefinitions.Add(new RowDefinition { Height = System.Windows.GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(frame, 1);
            grid.Children.Add(frame);
        }
    }

    /// <summary>A menu page with two lists (tab 0: order, other tabs: content) that export.</summary>
    public class TwoListPage : MenuPage
    {
        public int SelectIndex { get; set; }
        public IExport2File order;
        public IExport2File content;
    }

    namespace OrderBook { public class Main : MenuPage { } }
    namespace OrderBookDetail { public class OrderBookDetailSpot : MenuPage { } }
    namespace FundPage { public class Main : MenuPage { } }
    namespace ContractBookDetail { public class ContractBookDetailSpot : MenuPage { } }
    namespace HistoryQuery { public class Main : TwoListPage { } }
    namespace LightweightTranfer { public class Main : TwoListPage { } }
    namespace DepositReport { public class Main : MenuPage { } }
    namespace LightWeightBond { public class DeliveryBond : MenuPage { } }
}
