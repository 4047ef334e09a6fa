// Stand-in for the platform's grid column (TORREBEX.WPF.Controls.HsDataGridColumn): a column of an
// HsDataGrid as the spread screen (014) reads it, with its cell template.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public class HsDataGridColumn
    {
        public HsDataGridColumn(DataGridColumn column)
        {
            Column = column;
        }

        public DataGridColumn Column { get; private set; }

        /// <summary>The cell template of a template column; null for other columns.</summary>
        public DataTemplate CellTemplate { get { return (Column as DataGridTemplateColumn)?.CellTemplate; } }

        public static implicit operator HsDataGridColumn(DataGridColumn column)
        {
            return new HsDataGridColumn(column);
        }
    }
}
