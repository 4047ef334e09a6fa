// Stand-in for the framework's named export (COM.Interface.IExport2FileWithName): the host asks a
// page's view model what its export is for, to name the file.
namespace COM.Interface
{
    public partial interface IExport2FileWithName
    {
        string GetUseFor();
    }
}
