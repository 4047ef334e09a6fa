// Stand-in for the platform's grid (TORREBEX.WPF.Controls.HsDataGrid): the columns of a named
// spot-sale grid layout (they follow the bound rows: no layout file is read) and a row number in
// each row header (019), the column-width notice, header renaming and column order (005; no layout
// is kept), rows shown again in a comparer's order (013), the theme key, grid id, row count and
// selected row (022), an event when the rows are scrolled down to the last one with the row-count
// text and input flag (018), and the rows shown as a data view (008).
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid : DataGrid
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

        public void RefreshDataSource(IComparer comparer)
        {
            var view = CollectionViewSource.GetDefaultView(ItemsSource) as ListCollectionView;
            if (view != null)
                view.CustomSort = comparer;
            Items.Refresh();
        }

        /// <summary>Key of the style resource the grid takes its look from.</summary>
        public string StyleResName { get; set; }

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

        public static readonly RoutedEvent HsDataGridScrollChangedEvent = EventManager.RegisterRoutedEvent(
            "HsDataGridScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HsDataGrid));

        static HsDataGrid()
        {
            EventManager.RegisterClassHandler(typeof(HsDataGrid), ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
        }

        /// <summary>Text of the row count shown with the grid.</summary>
        public string lineCount { get; set; }

        /// <summary>The grid's input needs correcting (set when a check of the rows fails).</summary>
        public bool IsInput { get; set; }

        /// <summary>The rows were scrolled down to the last one.</summary>
        public event RoutedEventHandler HsDataGridScrollChanged
        {
            add { AddHandler(HsDataGridScrollChangedEvent, value); }
            remove { RemoveHandler(HsDataGridScrollChangedEvent, value); }
        }

        private static void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight)
                ((HsDataGrid)sender).RaiseEvent(new RoutedEventArgs(HsDataGridScrollChangedEvent, sender));
        }

        /// <summary>The grid's rows when it shows a table (a DataView), else null.</summary>
        public DataView Model
        {
            get { return ItemsSource as DataView; }
        }
    }
}
