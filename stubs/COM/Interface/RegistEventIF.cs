// Stand-in for the framework's interface (COM.Interface.RegistEventIF) of views and view models
// that hook quote events while shown and unhook them when hidden.
namespace COM.Interface
{
    public interface RegistEventIF
    {
        void RegistEvent();
        void CancelEvent();
    }
}
