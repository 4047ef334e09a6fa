// Stand-ins (stream I17) for members of the platform controls that 013's dialogs call:
// HsDataGrid.RefreshDataSource (the rows shown again in the comparer's order) and HsDatePicker.HsText
// (the picked date as yyyy-MM-dd text).
using System;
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

    public partial class HsDatePicker
    {
        public string HsText
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd") : Text; }
            set
            {
                DateTime d;
                if (DateTime.TryParse(value, out d))
                    SelectedDate = d;
                else
                    Text = value;
            }
        }
    }
}
