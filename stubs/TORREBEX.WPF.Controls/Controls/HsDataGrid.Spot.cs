// HsDataGrid member the spot-sale query base (008) reads: the rows the grid shows, as a data view.
using System.Data;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        /// <summary>The grid's rows when it shows a table (a DataView), else null.</summary>
        public DataView Model
        {
            get { return ItemsSource as DataView; }
        }
    }
}
