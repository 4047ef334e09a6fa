// Stand-in for the platform grid's row count (TORREBEX.WPF.Controls.HsDataGridRows, HsDataGrid.Rows)
// that the continuous buy-and-sell page (022) sets from its data source.
namespace TORREBEX.WPF.Controls
{
    /// <summary>数据源报告的行数</summary>
    public class HsDataGridRows
    {
        public int Count { get; set; }
    }
}
