// Stand-in for the framework's paging interface (COM.Interface.IExTradeFunc): the host asks a
// page's view model for the next page of rows.
namespace COM.Interface
{
    public partial interface IExTradeFunc
    {
        bool CanGetMore();
        void GetMore();
        bool HasMore();
        bool IsMoreGetting();
    }
}
