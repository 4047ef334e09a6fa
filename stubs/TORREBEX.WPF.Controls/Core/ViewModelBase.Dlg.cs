// Stand-in for the MVVM base (TORREBEX.WPF.Core.ViewModelBase): the constructor with a flag that
// the connection-status view model calls (the flag changes nothing here).
namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase
    {
        public ViewModelBase() { }

        public ViewModelBase(bool flag) { }
    }
}
