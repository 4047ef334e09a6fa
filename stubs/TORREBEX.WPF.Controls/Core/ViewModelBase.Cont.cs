// Stand-in member of the platform's MVVM base (TORREBEX.WPF.Core.ViewModelBase) in the form the
// continuous trading queries call it.
namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase
    {
        public void Notify(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
