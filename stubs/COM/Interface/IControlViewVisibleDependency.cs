// Stand-in for the framework's column-visibility interface (COM.Interface.IControlViewVisibleDependency):
// a page hands its grid's columns to its view model, which shows or hides them.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace COM.Interface
{
    public partial interface IControlViewVisibleDependency
    {
        void SetGridVisible(ObservableCollection<DataGridColumn> columns);
    }
}
