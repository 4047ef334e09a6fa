/*
 * Builds a read-only summary grid that sits under a query grid and follows it. InitSummeryGrid
 * must run first: it stores the query grid, function id and grid name, copies the grid's look,
 * then calls CreateSummeryDataGrid to build columns from the XML column settings and
 * setScrollViewer to hook up scrolling. After that, width and display-index changes on query
 * columns, matched by header text, and horizontal scrolling of the query grid are pushed onto the
 * summary grid through property-change and scroll handlers.
 */
using COM.XmlOperate.MyGrid;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;

namespace PRIVIRIO.Controls.View
{
    public partial class HistorySummeryGrid : UserControl
    {
        private ScrollViewer DataGridScrollView;
        private ScrollViewer DataGridScrollViewSummery;

        /// <summary>
        /// Descriptors for the Width and DisplayIndex properties; descriptorIndex stays null until
        /// CreateSummeryDataGrid adds at least one column, and the deferred hookup checks for that.
        /// </summary>
        private DependencyPropertyDescriptor descriptor;
        private DependencyPropertyDescriptor descriptorIndex;
        private HsDataGrid queryDataGrid;
        private string gridName;
        private int funcId;
        /// <summary>
        /// Summary type per column title, taken from ColsNum; a ColsNum 2 column is stored under
        /// its title plus "2".
        /// </summary>
        public Dictionary<string, int> dicSummeryType = new Dictionary<string, int>();

        /// <summary>
        /// 构造初始
        /// </summary>
        public HistorySummeryGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化合计表
        /// </summary>
        public void InitSummeryGrid(HsDataGrid dgDataGrid, string datagridName, int funcID)
        {
            this.funcId = funcID;
            // The user's settings file is used when it exists, else the default one;
            // CreateSummeryDataGrid repeats the same choice, so both read the same file.
            string path = Path.Combine(GlobalConfig.Instance.ConfigDirectory, "QueryGridSetting_User.xml");
            if (!File.Exists(path))
                path = Path.Combine(GlobalConfig.Instance.ConfigDirectory, "QueryGridSetting.xml");

            // Sorting by DisplayIndex matters here: a ColsNum 2 column only inherits a type from a
            // same-titled column already seen earlier in the loop.
            foreach (Column column in Config.ReadConfigFile(path, funcID, datagridName).OrderBy(c => c.DisplayIndex))
            {
                if (column.ColsNum == 2)
                {
                    // Example: if "Qty" was stored earlier with 3, a later ColsNum 2 "Qty" writes
                    // "Qty2"=3; with 1 it writes "Qty2"=2; with no earlier "Qty" it writes
                    // "Qty2"=0.
                    if (dicSummeryType.ContainsKey(column.Title))
                        if (dicSummeryType[column.Title] == 0)
                            dicSummeryType[column.Title + "2"] = 0;
                        else if (dicSummeryType[column.Title] == 3)
                            dicSummeryType[column.Title + "2"] = 3;
                        else
                            dicSummeryType[column.Title + "2"] = column.ColsNum;
                    else
                        dicSummeryType[column.Title + "2"] = 0;
                    continue;
                }
                // Any other column overwrites an earlier entry with the same title.
                dicSummeryType[column.Title] = column.ColsNum;
            }
            queryDataGrid = dgDataGrid;
            dgSumData.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            dgSumData.StyleResName = "SummeryDataGridStyle";
            dgSumData.CanUserSortColumns = false;
            dgSumData.IsReadOnly = true;
            dgSumData.Margin = dgDataGrid.Margin;
            dgSumData.RowBackground = dgDataGrid.RowBackground;
            dgSumData.AlternatingRowBackground = dgDataGrid.AlternatingRowBackground;
            dgSumData.CellStyle = dgDataGrid.CellStyle;
            SolidColorBrush sb = new SolidColorBrush();
            sb.Color = System.Windows.Media.Color.FromRgb(54, 55, 55);
            // Replaces the alternating background copied from the query grid above with a fixed
            // dark grey.
            dgSumData.AlternatingRowBackground = sb;
            dgSumData.BorderThickness = new Thickness(0, 0, 0, 0);
            dgSumData.RowHeaderWidth = dgDataGrid.RowHeaderWidth;
            gridName = datagridName;

            // queryDataGrid must be set before these calls, because both read it.
            CreateSummeryDataGrid();
            setScrollViewer();
        }

        // 生成合计列
        public void CreateSummeryDataGrid()
        {
            dgSumData.Columns.Clear();
            string path = Path.Combine(GlobalConfig.Instance.ConfigDirectory, "QueryGridSetting_User.xml");
            if (!File.Exists(path))
                path = Path.Combine(GlobalConfig.Instance.ConfigDirectory, "QueryGridSetting.xml");
            int columnCount = 0;
            foreach (Column column in Config.ReadConfigFile(path, this.funcId, this.gridName).OrderBy(c => c.DisplayIndex))
            {
                // Columns with ColsNum 3 or 2 get no summary column, so the summary grid can have
                // fewer columns than the query grid.
                if (column.ColsNum == 3)
                    continue;
                if (column.ColsNum == 2)
                    continue;
                columnCount++;
                HsGridTextColumn dataGridTextColumn = new HsGridTextColumn();
                dataGridTextColumn.Header = column.Title;
                dataGridTextColumn.Width = new DataGridLength(column.Width, DataGridLengthUnitType.Pixel);
                dataGridTextColumn.HorizontalAlignment = column.HorizontalHeaderAlignment;
                // One-way binding: summary values are only shown, never written back to the
                // source.
                dataGridTextColumn.Binding = new Binding(column.ColData);
                ((Binding)dataGridTextColumn.Binding).Mode = BindingMode.OneWay;
                dataGridTextColumn.Foreground = new BrushConverter().ConvertFrom("#FF7F7F7F") as SolidColorBrush;

                // The descriptor is created again for each column; width changes of the query grid
                // column with the same title are sent to ColumnWidth_Changed.
                descriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty,
                typeof(DataGridTextColumn));
                DataGridTextColumn queryColumn = queryDataGrid.Columns.FirstOrDefault(c => object.Equals(c.Header, column.Title)) as DataGridTextColumn;
                if (queryColumn != null)
                    descriptor.AddValueChanged(queryColumn, ColumnWidth_Changed);

                descriptorIndex = DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty,
                typeof(DataGridTextColumn));
                dgSumData.Columns.Add(dataGridTextColumn);
            }
            // The display-index handlers are attached later through the dispatcher, and to every
            // query grid column, not only to those matched above.
            Dispatcher.BeginInvoke((ThreadStart)delegate
            {
                if (descriptorIndex == null)
                    return;
                foreach (DataGridColumn gridColumn in queryDataGrid.Columns)
                    descriptorIndex.AddValueChanged(gridColumn, updateColumnDisplayIndex);
            });
            
            dgSumData.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            dgSumData.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }

        /// <summary>
        /// 滚动条处理
        /// </summary>
        public void setScrollViewer()
        {
            // The query grid's template must already be applied and hold a ScrollViewer named
            // DG_ScrollViewer.
            DataGridScrollView = queryDataGrid.Template.FindName("DG_ScrollViewer", queryDataGrid) as ScrollViewer;
            // Applying the template first lets the helper find the summary grid's own
            // ScrollViewer; if it is still not found, dgSumData_Loaded tries again.
            dgSumData.ApplyTemplate();
            DataGridScrollViewSummery = UIHelp.UICommerHelp.GetChildObject<ScrollViewer>(dgSumData, null);

            DataGridScrollView.ScrollChanged += new ScrollChangedEventHandler(DataGridScrollViewSummery_ScrollChanged);
        }


        /// <summary>
        /// 直接从历史查询中获取列宽
        /// </summary>
        private void ColumnWidth_Changed(object sender, EventArgs e)
        {
            // The sender is the query grid column whose width changed, as registered in
            // CreateSummeryDataGrid.
            DataGridTextColumn column = (DataGridTextColumn)sender;

            HsGridTextColumn dataGridTextColumn = dgSumData.Columns.First(a => a.Header.Equals(column.Header)) as HsGridTextColumn;

            // Example: widths 100.4 and 101.6 round to 100 and 102 but differ by only 1.2, so
            // nothing changes; 100 and 103.5 differ by 3.5, so the summary column takes 103.5
            // pixels.
            if (dataGridTextColumn != null && Math.Round(dataGridTextColumn.Width.Value, 0) != Math.Round(column.Width.Value, 0))
            {
                if (Math.Abs(dataGridTextColumn.Width.Value - column.Width.Value) > 2)
                {
                    dataGridTextColumn.Width = new DataGridLength(column.Width.Value);

                }
            }
        }

        /// <summary>
        /// 滚动事件
        /// </summary>
        private void DataGridScrollViewSummery_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Events from viewport resizing or vertical-only scrolling are ignored; only a
            // horizontal move is copied, since the summary grid's own scroll bars are hidden.
            if (e.ViewportWidthChange != 0)
                return;
            if (e.ViewportHeightChange != 0)
                return;
            if (e.HorizontalChange == 0)
                return;
            // The summary grid's own scroll viewer is looked up in its visual tree, so the
            // mirroring runs only once it has been set.
            if (null!=DataGridScrollViewSummery)
                DataGridScrollViewSummery.ScrollToHorizontalOffset(e.HorizontalOffset);
        }

        /// <summary>
        /// 修改次序
        /// </summary>
        private void updateColumnDisplayIndex(object sender, EventArgs e)
        {
            // Any single display-index change triggers a full pass: each text column of the query
            // grid pushes its DisplayIndex to the summary column with the same header, and columns
            // without a match are skipped.
            foreach (DataGridColumn column in queryDataGrid.Columns)
            {
                HsGridTextColumn colQD = column as HsGridTextColumn;
                if (colQD == null)
                    continue;
                HsGridTextColumn colSD = dgSumData.Columns.FirstOrDefault(c => c.Header.Equals(column.Header)) as HsGridTextColumn;
                if (colSD == null)
                    continue;
                if (colSD.DisplayIndex == column.DisplayIndex)
                    continue;
                colSD.DisplayIndex=column.DisplayIndex;
            }
        }


        // 加载事件
        private void dgSumData_Loaded(object sender, RoutedEventArgs e)
        {
            // Fallback lookup for when the summary grid's visual tree was not ready during
            // setScrollViewer.
            if (DataGridScrollViewSummery == null)
                DataGridScrollViewSummery = UIHelp.UICommerHelp.GetChildObject<ScrollViewer>(dgSumData, null);
        }
    }
}
