// Stand-in for the framework's row double-click interface (COM.Interface.IDoubleClick): the page
// hands the double-clicked row to its view model.
namespace COM.Interface
{
    public partial interface IDoubleClick
    {
        void MouseDoubleClick(object obj);
    }
}
