// HsDataGrid members 019's delivery page calls: the columns of a named spot-sale grid layout (the
// columns follow the bound rows: no layout file is read) and a row number in each row header.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        private bool enableIndexColumn;

        public void CreateSpotSaleColumns(string gridName)
        {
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
