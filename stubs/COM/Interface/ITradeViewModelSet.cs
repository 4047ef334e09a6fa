// Stand-in for the trading client's page-view-model marker interface (COM.Interface.ITradeViewModelSet);
// the pages' view models implement it, and nothing in the program calls a member of it.
namespace COM.Interface
{
    public partial interface ITradeViewModelSet
    {
    }
}
