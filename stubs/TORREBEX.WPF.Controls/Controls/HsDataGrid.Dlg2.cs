// Stand-in (stream I17) for the platform grid's re-sort (HsDataGrid.RefreshDataSource): the rows
// are shown again in the comparer's order.
using System.Collections;
using System.Windows.Data;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        public void RefreshDataSource(IComparer comparer)
        {
            var view = CollectionViewSource.GetDefaultView(ItemsSource) as ListCollectionView;
            if (view != null)
                view.CustomSort = comparer;
            Items.Refresh();
        }
    }
}
