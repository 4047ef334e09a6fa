// Stand-in for the framework's page interface (COM.Interface.ITradeFunc): the host loads, unloads
// and refreshes a query page's view model through it.
namespace COM.Interface
{
    public partial interface ITradeFunc
    {
        void LoadPage();
        void UnLoadPage();
        void Refresh();
    }
}
