// Stand-in members of the platform's grid (TORREBEX.WPF.Controls.HsDataGrid) that the continuous
// buy-and-sell page (022) sets: its theme key, multi-theme flag, grid id, the row count its data
// source reports, and the selected row.
namespace TORREBEX.WPF.Controls
{
    /// <summary>数据源报告的行数</summary>
    public class HsDataGridRows
    {
        public int Count { get; set; }
    }

    public partial class HsDataGrid
    {
        private string theme;

        /// <summary>样式资源的键 (有该资源时套用)</summary>
        public string Theme
        {
            get { return theme; }
            set
            {
                theme = value;
                Style = TryFindResource(value) as System.Windows.Style ?? Style;
            }
        }

        public bool MultiTheme { get; set; }

        /// <summary>表格所属页的标识</summary>
        public string m_ID { get; set; }

        public HsDataGridRows Rows { get; } = new HsDataGridRows();

        public object SelectItem
        {
            get { return SelectedItem; }
        }
    }
}
