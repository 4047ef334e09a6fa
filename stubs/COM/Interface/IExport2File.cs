// Stand-in for the framework's interface (COM.Interface.IExport2File) of a page or view model the
// host can export to a file; members as their callers use them.
namespace COM.Interface
{
    public partial interface IExport2File
    {
    }
}
