// Stand-in for the framework's page interface COM.Interface.ITradeViewModelSet: the host switches
// an order screen between following the latest quote and keeping the typed price.
namespace COM.Interface
{
    public partial interface ITradeViewModelSet
    {
        void SetIsLatest(bool isLatest);
    }
}
