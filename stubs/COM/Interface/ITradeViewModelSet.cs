// Stand-in for the framework's page interface (COM.Interface.ITradeViewModelSet): whether the page
// must query again when it is shown.
namespace COM.Interface
{
    public partial interface ITradeViewModelSet
    {
        void SetIsLatest(bool set);
    }
}
