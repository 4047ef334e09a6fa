// Stand-in for the framework's export interface (COM.Interface.IExport2File): the host asks a
// page's view model whether it can export and has it write its rows to a file.
namespace COM.Interface
{
    public partial interface IExport2File
    {
        bool CanExport();
        bool Export2Excel(string file, out string result);
    }
}
