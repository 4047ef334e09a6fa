// Stand-in for the trading client's trade-settings marker interface (COM.Interface.TradeSP.ITradeSet);
// 016's delivery view model implements it, and nothing in the program calls a member of it.
namespace COM.Interface.TradeSP
{
    public partial interface ITradeSet
    {
    }
}
