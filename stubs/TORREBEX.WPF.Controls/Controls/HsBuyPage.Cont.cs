// Stand-in members of the platform's controls (TORREBEX.WPF.Controls) that the continuous buy page
// (005) uses: the code and account boxes' item text and clearing, the grid's column-width notice,
// header renaming and column-order save (no layout is kept here), and the number box's editing state.
using System;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;

namespace TORREBEX.WPF.Controls
{
    public partial class HsComboBox
    {
        /// <summary>第 index 项的文本 (无此项为 null)</summary>
        public string GetItemStringValue(int index)
        {
            return index >= 0 && index < Items.Count ? Convert.ToString(Items[index]) : null;
        }

        public void ClearItems()
        {
            Items.Clear();
        }

        /// <summary>清空选择与输入</summary>
        public void Clear()
        {
            SelectedIndex = -1;
            Text = string.Empty;
        }
    }

    /// <summary>列的顺序 (本宿主不保存布局)</summary>
    public class GridColumnSequence
    {
        public void SaveSequence()
        {
        }
    }

    public partial class HsDataGrid
    {
        private EventHandler columnWidthChanged;

        /// <summary>某列的宽度改变</summary>
        public event EventHandler ColumnWidthChanged
        {
            add
            {
                if (columnWidthChanged == null)
                {
                    foreach (DataGridColumn c in Columns)
                        WatchWidth(c);
                    Columns.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null)
                            foreach (DataGridColumn c in e.NewItems)
                                WatchWidth(c);
                    };
                }
                columnWidthChanged += value;
            }
            remove { columnWidthChanged -= value; }
        }

        private void WatchWidth(DataGridColumn column)
        {
            DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn))
                .AddValueChanged(column, (s, e) => columnWidthChanged?.Invoke(this, EventArgs.Empty));
        }

        public GridColumnSequence mgh
        {
            get { return new GridColumnSequence(); }
        }

        /// <summary>列头为 name 的列改名为 text</summary>
        public void RenameHeaderText(string name, string text)
        {
            foreach (DataGridColumn c in Columns.Where(c => Convert.ToString(c.Header) == name))
                c.Header = text;
        }
    }

    public partial class HsNumericUpDown
    {
        /// <summary>正在输入 (有键盘焦点)</summary>
        public bool IsEditing
        {
            get { return IsKeyboardFocusWithin; }
        }
    }
}
