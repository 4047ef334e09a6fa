// Stand-in for the framework's update interface (COM.Interface.IUpdataUC): the host has a page's
// view model take up the current quote stock.
namespace COM.Interface
{
    public partial interface IUpdataUC
    {
        void Update();
    }
}
