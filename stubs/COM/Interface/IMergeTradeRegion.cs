// Stand-ins for the framework's page contracts (COM.Interface) that 017's SpotSaleMain drives by
// type: the merged buy/sell region with its two code boxes, query pages and the lock page.
namespace COM.Interface
{
    public interface IMergeTradeRegion
    {
        IMergeTradeCode CodeControlBuy { get; }
        IMergeTradeCode CodeControlSell { get; }
        void BtnCanCelClicked(object sender, System.Windows.RoutedEventArgs e);
    }

    /// <summary>A code box of the merged trade region.</summary>
    public interface IMergeTradeCode
    {
        bool Focus();
        void FocusTextBox();
        void RefreshAsync();
    }

    public interface TradeDataOrderOrContract
    {
        void RefreshCentalSource();
    }

    public interface QueryData
    {
        void RefreshCentalSource();
    }

    public interface FromLightWeightTransferSend
    {
        void DataRefresh();
    }

    public interface DepositReportDetail
    {
        void DataRefresh();
    }

    /// <summary>A lock page the trading area can navigate to.</summary>
    public interface ILockUc
    {
    }
}
