// Stand-in for the framework's interface (COM.Interface.ITradeFunc) of a trading page's view model
// that the host refreshes; members as their callers use them.
namespace COM.Interface
{
    public partial interface ITradeFunc
    {
    }
}
