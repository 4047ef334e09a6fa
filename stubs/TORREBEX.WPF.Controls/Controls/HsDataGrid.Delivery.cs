// HsDataGrid members 019's delivery page calls: the columns of a named spot-sale grid layout (the
// layout name is kept; the columns follow the bound rows) and a row number in each row header.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        private bool enableIndexColumn;

        /// <summary>The grid layout the columns come from.</summary>
        public string SpotSaleGridName { get; private set; }

        public void CreateSpotSaleColumns(string gridName)
        {
            SpotSaleGridName = gridName;
            AutoGenerateColumns = true;
        }

        /// <summary>Each row's header shows its number (from 1).</summary>
        public bool EnableIndexColumn
        {
            get { return enableIndexColumn; }
            set
            {
                if (value && !enableIndexColumn)
                    LoadingRow += (s, e) => e.Row.Header = (e.Row.GetIndex() + 1).ToString();
                enableIndexColumn = value;
            }
        }
    }
}
