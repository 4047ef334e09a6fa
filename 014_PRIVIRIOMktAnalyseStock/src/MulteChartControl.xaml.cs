/*
 * Shows a multi-chart view that holds either K-line charts (StockChartCtrl) or time charts
 * (ChartTimeCtrl) in two overlapping grids, with only one visible and on top at a time.
 * ChangeAnalysePicType, called directly or through SetPeroid, picks the mode from an
 * AnalyseMultePic value and rebuilds that grid in a fixed order: row and column definitions, then
 * a fresh list of 1, 2, 5 or 6 child controls, then each child's row, column and spans in a
 * two-column layout. The first Loaded event builds the time-chart layout from
 * ShareData.MkShareObj.CurMultePicType. IsTimeChart and the two child lists are the shared state
 * through which UpdateStocks and the global ChangePeriod and QuotationInited events reach the
 * current charts. An indicator tab strip collapses when its selection is cleared and lets the
 * selected tab be dragged out by its Uid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using COM.Model;
using Alnonex.Framework.H5Common;
using PRIVIRIO.Controls.View;
using IUV.Solution;
using COM.XmlOperate;
using System.ComponentModel;
using Alnonex.Service.H5Sdk;

using COM.Interface;
using PRIVIRIO.Controls;
using COM.Layout;
using Alnonex.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    /// <summary>
    /// 多图 
    /// </summary>
    public partial class MulteChartControl : UserControl,ShowPluginIntFace
    {
        private ObservableCollection<string> StrKLineTypeList;
        private Dictionary<string,string> strMulteTypeDic;
        public AnalyseMultePic PicCount;

        //周期
        private Peroid curPeroid;
        /// <summary>
        /// Period handed to every K-line chart when a layout is built and on each ChangePeriod
        /// event. It starts from ShareData.MkShareObj.CurPeriod or, when that is null, a 1-unit
        /// DAILY period.
        /// </summary>
        public Peroid CurPeroid
        {
            get { return curPeroid; }
            set { curPeroid = value; }
        }

        //是否是 分时图表
        private bool isTimeChart;
        /// <summary>
        /// Decides which child list receives UpdateStocks and ChangePeriod: true routes to
        /// chartTimeCtrlList, false to stockChartCtrlList. It stays false until Loaded or
        /// ChangeAnalysePicType sets it.
        /// </summary>
        public bool IsTimeChart
        {
            get { return isTimeChart; }
            set { isTimeChart = value; }
        }


        //Kline表格
        private List<StockChartCtrl> stockChartCtrlList;
       //时间表格
        private List<ChartTimeCtrl> chartTimeCtrlList;

        //初始化完成标志
        private bool isLoaded = false;


        //上一次行高 用于扩张折叠指标区域
        private GridLength gridHeight;
        /// <summary>
        /// Wires events and global handlers once per instance. No chart layout is built here; the
        /// first one is built on the first Loaded event.
        /// </summary>
        public MulteChartControl()
        {
              
            InitializeComponent();

            this.Loaded+=UserControl_Loaded;
            KeyBoardControl.keyListDelegate += this.UserControl_PreviewKeyDown;

            this.tc_Indicator.SelectionChanged+=tc_Indicator_Selected;
            this.tc_Indicator.PreviewMouseLeftButtonDown += tc_Indicator_PreviewMouseLeftButtonDown;

            if (ShareData.MkShareObj.CurPeriod == null)
            {
                CurPeroid = new Peroid(1, PeroidType.DAILY);
            }
            else
            {
                CurPeroid = ShareData.MkShareObj.CurPeriod;
            }
            // Period changes are applied only in K-line mode. In time-chart mode the event is
            // ignored and CurPeroid keeps its old value, so the next K-line layout uses the period
            // held before the switch.
            GlobalEventControl.RegistEvent(GlobalEventVars.ChangePeriod, "MulteChartControl:ChangePeriod", (q) =>
            {
                if (IsTimeChart == false)
                {
                    CurPeroid = (Peroid)q;

                    foreach (var sctc in stockChartCtrlList)
                    {
                        sctc.SetPeroid(CurPeroid);
                    }
                }
            });

            // The ?? fallbacks let this event arrive before either list exists, since each list
            // stays null until its first layout is built.
            GlobalEventControl.RegistEvent(GlobalEventVars.QuotationInited, "MulteChartControl:QuotationInited", (q) =>
            {
                foreach (var sctc in stockChartCtrlList ?? new List<StockChartCtrl>())
                {
                    sctc.QuoteInited();
                }

                foreach (var cttc in chartTimeCtrlList ?? new List<ChartTimeCtrl>())
                {
                    cttc.QuoteInited();
                }
            });


            // Escape clears the indicator tab selection; tc_Indicator_Selected then sees
            // SelectedIndex -1 and collapses the tab strip.
            KeyCommand.Register(m =>
            { return m == System.Windows.Forms.Keys.Escape; }, (m) =>
            {

                tc_Indicator.SelectedIndex = -1;
            }, ShareData.CpKeyNo, this);
        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void UserControl_Loaded(object sender,RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-attached to the visual tree; the
            // isLoaded flag keeps the start-up layout from being rebuilt over whatever layout is
            // current.
            if (isLoaded == false)
            {
                isLoaded = true;

                klineChartGrid.Visibility = Visibility.Collapsed;
                chartTimeGrid.Visibility = Visibility.Visible;
                sp_Indicators.Visibility = Visibility.Collapsed;
                this.IsTimeChart = true;

                // CurMultePicType is converted to AnalyseMultePic through its string form, so that
                // text must name an enum member (or be a number), otherwise Enum.Parse throws
                // outside any try block. SetZIndex is not called here, only in
                // ChangeAnalysePicType.
                this.SetMulteTimeChartPic((int)Enum.Parse(typeof(AnalyseMultePic), ShareData.MkShareObj.CurMultePicType.ToString()), (int)Enum.Parse(typeof(AnalyseMultePic), ShareData.MkShareObj.CurMultePicType.ToString()));
            }
        }

        /// <summary>
        /// 设置周期
        /// </summary>
        /// <param name="peroid"></param>
        public void SetPeroid(int peroid)
        {
            // The int is cast straight to AnalyseMultePic, so it picks a chart layout rather than
            // a time period; any value other than SINGLE, TWO, FIVE or SIX leads to time-chart
            // mode.
            this.ChangeAnalysePicType((AnalyseMultePic)peroid);
        }

  

        /// <summary>
        /// 更改分析图类型
        /// </summary>
        /// <param name="analysePicType"></param>
        public void ChangeAnalysePicType(AnalyseMultePic analysePicType)
        {
            // All three panels are hidden first so that only the grid chosen below ends up
            // visible; sp_Indicators stays collapsed in both modes.
            this.klineChartGrid.Visibility = Visibility.Collapsed;
            this.chartTimeGrid.Visibility = Visibility.Collapsed;
            this.sp_Indicators.Visibility = Visibility.Collapsed;
               

            // Only these four values select K-line mode; every other value falls to the time-chart
            // branch.
            if ( analysePicType == AnalyseMultePic.SINGLE
                    || analysePicType == AnalyseMultePic.TWO
                    || analysePicType == AnalyseMultePic.FIVE
                    || analysePicType == AnalyseMultePic.SIX )//K线
            {
                this.IsTimeChart = false;
      
                this.klineChartGrid.Visibility = Visibility.Visible; 
                this.SetMultePic((int)analysePicType,(int) analysePicType);                
            }
            else //分时
            {
                this.IsTimeChart = true;

                this.chartTimeGrid.Visibility = Visibility.Visible;
                this.SetMulteTimeChartPic((int)analysePicType,(int) analysePicType); 
            }

            // The active grid gets z-index 10 and the other 0, so the visible grid is drawn on top
            // where the two overlap.
            SetZIndex(IsTimeChart);

        }

        /// <summary>
        /// 更新分析图板块
        /// </summary>
        public void UpdateStocks()
        {
            // Only the active list is refreshed; charts of the hidden mode are not updated. The
            // list for the current mode must already exist, which holds once its layout has been
            // built.
            if (IsTimeChart == false)
            {
                foreach(var sctc in stockChartCtrlList)
                {
                    sctc.UpdateStocks();
                }

            }
            else
            {
                foreach (var ctcs in chartTimeCtrlList)
                {
                    ctcs.UpdateStocks();
                }
            }
        }

       

        /// <summary>
        /// 设置多图
        /// </summary>
        /// <param name="picCount"></param>
   
        private void SetMultePic(int picCount,int multePicType)
        {

            // Layout values map to chart counts 1, 2, 5 and 6; any other value leaves count at 0,
            // which clears the grid and adds no charts.
            try
            {

                int count = 0;

                switch ((AnalyseMultePic)multePicType)
                {
                    case AnalyseMultePic.SINGLE:
                        count = 1;
                        break;
                    case AnalyseMultePic.TWO:
                        count = 2;
                        break;
                    case AnalyseMultePic.FIVE:
                        count = 5;
                        break;
                    case AnalyseMultePic.SIX:
                        count = 6;
                        break;
                }

                // Order matters: rows and columns are defined first, AddStockCharts then replaces
                // both the children and the list, and SetChartDefinition can only position charts
                // once that new list exists.
                this.SetRowDefinition(count);
                this.SetColumnDefinition(count);
                this.AddStockCharts(count);

                this.SetChartDefinition(count);

                // Each chart already received CurPeroid in AddStockCharts; this pass applies it
                // again after the charts have their grid positions.
                foreach (var sctc in stockChartCtrlList)
                {
                    sctc.SetPeroid(CurPeroid);
                }

            }
            catch (Exception eq)
            {
                // Any exception from the layout steps is shown in a message box with its message
                // and failing method (TargetSite) and is not rethrown, so the grid keeps whatever
                // partial state it reached.
                System.Windows.MessageBox.Show("设置K线多图错误" + eq.Message + eq.TargetSite);
            }
        }
        /// <summary>
        /// 设置行定义
        /// </summary>
        /// <param name="count"></param>
        private void SetRowDefinition(int count)
        {
            this.klineChartGrid.RowDefinitions.Clear();
            RowDefinition rd;

            // The chart count becomes a row count: 1→1, 2→2, and 5 or 6→3, since the larger
            // layouts stack up to three charts per column. Any other count is used unchanged.
            switch (count)
            {
                case 1:
                    count = 1;
                    break;
                case 2:
                    count = 2;
                    break;
                case 5:
                    count = 3;
                    break;
                case 6:
                    count = 3;
                    break;
            }
            // Star heights give every row an equal share of the grid height.
            for (int p = 0; p < count; p++)
            {
                rd = new RowDefinition();
                rd.Height = new GridLength(1, GridUnitType.Star);
                this.klineChartGrid.RowDefinitions.Add(rd);
            }
        }
        /// <summary>
        /// 设置列定义
        /// </summary>
        /// <param name="count"></param>
        private void SetColumnDefinition(int count)
        {
            this.klineChartGrid.ColumnDefinitions.Clear();
            ColumnDefinition cd;

            // Two columns for every count except 1; counts 5 and 6 share the same two columns over
            // three rows.
            switch (count)
            {
                case 1:
                    count = 1;
                    break;
                case 2:
                    count = 2;
                    break;
                case 5:
                    count = 2;
                    break;
                case 6:
                    count = 2;
                    break;
            }

            for (int q = 0; q < count; q++)
            {
                cd = new ColumnDefinition();
                cd.Width = new GridLength(1, GridUnitType.Star);
                this.klineChartGrid.ColumnDefinitions.Add(cd);
            }
        }
        /// <summary>
        /// 添加stockChartCtrl控件集
        /// </summary>
        /// <param name="count"></param>
        private void AddStockCharts(int count)
        {
            // Clearing the children and replacing the list discards the previous charts, so
            // stockChartCtrlList matches exactly the controls in klineChartGrid.
            this.klineChartGrid.Children.Clear();
            this.stockChartCtrlList = new List<StockChartCtrl>();

            StockChartCtrl sctc;

            for (int p = 0; p < count; p++)
            {
                sctc = new StockChartCtrl();
                sctc.IsMultDay = false;
                sctc.Margin = new Thickness(2, 0, 2, 0);
                sctc.SetPeroid(CurPeroid);
           
                this.klineChartGrid.Children.Add(sctc);
                this.stockChartCtrlList.Add(sctc);
            }
        }
        /// <summary>
        /// 设置stockChartCtrl控件显示样式
        /// </summary>
        /// <param name="count"></param>
        private void SetChartVisibility(int count)
        {
            // vb acts only as a switch: the first count/2 charts go to column 1, and once that
            // budget reaches 0 vb turns Hidden and stays so, sending every later chart to column
            // 0. For count 5, charts 0 and 1 land in column 1 and charts 2 to 4 in column 0.
            Visibility vb = System.Windows.Visibility.Visible;
            int columnTwoLen = count / 2;

            foreach (var item in this.stockChartCtrlList)
            {
                if (columnTwoLen == 0)
                {
                    vb = System.Windows.Visibility.Hidden;
                }
                else
                {
                    --columnTwoLen;
                }

                Grid.SetColumn(item, vb == System.Windows.Visibility.Visible ? 1 : 0);
            }
        }
        /// <summary>
        /// 设置stockChartCtrl控件数据 如：行列数
        /// </summary>
        /// <param name="count"></param>
        private void SetChartDefinition(int count)
        {
            // Charts fill the left column (column 0) top to bottom, then restart at row 0 in the
            // right column (column 1). columnOneLen is the left-column size: count/2, capped at 3
            // and raised to at least 1.
            int index=0;
            int rowIndex = 0;
            int rowspn = 1;
            int colspn = 1;
            int columnOneLen = count / 2;
            int columnTwoLen = count %2;

            // Only counts of 8 or more exceed 3 here; the four counts built by SetMultePic never
            // enter this branch.
            if (columnOneLen > 3)
            {
                columnTwoLen = columnOneLen - 3 + columnTwoLen;
                columnOneLen = 3;
            }

            // Raising to 1 keeps a single chart in the left column: 1/2 is 0, so without this the
            // only chart would take the right-column path with column 1 and a row span of 2.
            columnOneLen = Math.Max(1, columnOneLen);

            foreach (StockChartCtrl sc in this.stockChartCtrlList)
            {
                // colspn doubles as the column index: 0 for the left column, 1 for the right. Left
                // charts all come first, so rowspn still holds its initial 1 when they use it.
                if (index < columnOneLen)
                {
                    colspn = 0;
                    Grid.SetRowSpan(sc, rowspn);
                    Grid.SetColumnSpan(sc, 1);
                    rowIndex = index;

                }
                else
                {
                    if (index == columnOneLen)
                    {
                        // The first right-column chart restarts at row 0.
                        rowIndex = 0;
                    }

                    // A lone right-column chart (2 charts) spans 2 rows; otherwise each right-column
                    // chart takes a single row.
                    rowspn = count - columnOneLen == 1 ? 2 : 1;

                    colspn = 1;

                    Grid.SetRowSpan(sc, rowspn);
                    Grid.SetColumnSpan(sc, colspn);

                }
                // Worked layouts: count 2 puts the left chart in row 0 and the right chart across
                // rows 0 to 1; count 5 puts left charts in rows 0 to 1 and right charts in rows 0
                // to 2, leaving row 2 of column 0 empty; count 6 fills three rows in each column.
                Grid.SetRow(sc, rowIndex);
                Grid.SetColumn(sc, colspn);
              
                ++index; ++rowIndex;

                sc.Index =1;

            }

        }


        /// <summary>
        /// 设置分时图多图
        /// </summary>
        /// <param name="picCount"></param>
        private void SetMulteTimeChartPic(int picCount,int multePicType)
        {
            // Mirrors SetMultePic for chartTimeGrid: same count mapping, where any other value
            // yields 0 charts, then rows, columns, new controls and positions in that order.
            try
            {
                int count = 0;

                switch ((AnalyseMultePic)multePicType)
                {
                    case AnalyseMultePic.SINGLE:
                        count = 1;
                        break;
                    case AnalyseMultePic.TWO:
                        count = 2;
                        break;
                    case AnalyseMultePic.FIVE:
                        count = 5;
                        break;
                    case AnalyseMultePic.SIX:
                        count = 6;
                        break;
                }

                this.SetchartTimeRowDefinition(count);
                this.SetTimeChartColumnDefinition(count);
                this.AddChartTimeCtrls(count);

                this.SetTimeChartDefinition(count);

                // Each newly created time chart is passed its own Stock through ChangeStock once
                // it is placed; unlike the K-line path, no period is applied.
                foreach (var svt in this.chartTimeCtrlList)
                {
                    svt.ChangeStock(svt.Stock);
                }
            }
            catch (Exception eq)
            {
                // Errors go to DBManager.ShowMessageBox with message and TargetSite and are not
                // rethrown.
                Alnonex.Framework.DBHelper.DBManager.ShowMessageBox("设置分时图多图错误" + eq.Message + eq.TargetSite);
            }
        }
        /// <summary>
        /// 设置分时图 行定义
        /// </summary>
        /// <param name="count"></param>
        private void SetchartTimeRowDefinition(int count)
        {
            this.chartTimeGrid.RowDefinitions.Clear();
            RowDefinition rd;

            // Same row mapping as SetRowDefinition: 1→1, 2→2, 5 or 6→3, anything else unchanged.
            switch (count)
            {
                case 1:
                    count = 1;
                    break;
                case 2:
                    count = 2;
                    break;
                case 5:
                    count = 3;
                    break;
                case 6:
                    count = 3;
                    break;
            }
            for (int p = 0; p < count; p++)
            {
                rd = new RowDefinition();
                rd.Height = new GridLength(1, GridUnitType.Star);
                this.chartTimeGrid.RowDefinitions.Add(rd);
            }
        }
        /// <summary>
        ///设置分时图 列定义
        /// </summary>
        /// <param name="count"></param>
        private void SetTimeChartColumnDefinition(int count)
        {
            this.chartTimeGrid.ColumnDefinitions.Clear();
            ColumnDefinition cd;

            // Two columns for all counts but 1, matching SetColumnDefinition.
            switch (count)
            {
                case 1:
                    count = 1;
                    break;
                case 2:
                    count = 2;
                    break;
                case 5:
                    count = 2;
                    break;
                case 6:
                    count = 2;
                    break;
            }

            for (int q = 0; q < count; q++)
            {
                cd = new ColumnDefinition();
                cd.Width = new GridLength(1, GridUnitType.Star);
                this.chartTimeGrid.ColumnDefinitions.Add(cd);
            }
        }
        /// <summary>
        /// 添加分时图stockchart控件
        /// </summary>
        /// <param name="count"></param>
        private void AddChartTimeCtrls(int count)
        {
            // Replacing both the grid children and chartTimeCtrlList means UpdateStocks and
            // QuotationInited reach only the charts of the current layout. Unlike AddStockCharts,
            // no period or IsMultDay is set on these controls.
            this.chartTimeGrid.Children.Clear();
            this.chartTimeCtrlList = new List<ChartTimeCtrl>();

            ChartTimeCtrl sctc;

            for (int p = 0; p < count; p++)
            {
                sctc = new ChartTimeCtrl();
               
                sctc.Margin = new Thickness(2,0,2, 0);
                this.chartTimeGrid.Children.Add(sctc);
                this.chartTimeCtrlList.Add(sctc);
            }
        }
        /// <summary>
        /// 设置分时图 stockchart控件显示样式
        /// </summary>
        /// <param name="count"></param>
        private void SetTimeChartVisibility(int count)
        {
            // Same column split as SetChartVisibility: the first count/2 time charts go to column
            // 1 and the rest to column 0, with vb used only as the switch.
            Visibility vb = System.Windows.Visibility.Visible;
            int columnTwoLen = count / 2;

            foreach (var item in this.chartTimeCtrlList)
            {
                if (columnTwoLen == 0)
                {
                    vb = System.Windows.Visibility.Hidden;
                }
                else
                {
                    --columnTwoLen;
                }

                Grid.SetColumn(item, vb == System.Windows.Visibility.Visible ? 1 : 0);
            }
        }
        /// <summary>
        /// 设置分时图 stockchart控件数据 如：行列
        /// </summary>
        /// <param name="count"></param>
        private void SetTimeChartDefinition(int count)
        {
            // Same placement as SetChartDefinition: a left column of up to three charts from row
            // 0, then the right column from row 0, with a lone right chart spanning two rows. For
            // count 5 the left charts take rows 0 to 1 and the right charts rows 0 to 2.
            int index = 0;
            int rowIndex = 0;
            int rowspn = 1; int colspn = 1;
            int columnOneLen = count / 2;         
            int columnTwoLen = count % 2;

            if (columnOneLen > 3)
            {
                columnTwoLen = columnOneLen - 3 + columnTwoLen;
                columnOneLen = 3;
            }

            columnOneLen = Math.Max(1, columnOneLen);


            foreach (ChartTimeCtrl sc in this.chartTimeCtrlList)
            {
                if (index < columnOneLen)
                {
                    colspn = 0;
                    Grid.SetRowSpan(sc, rowspn);
                    Grid.SetColumnSpan(sc, 1);
                    rowIndex = index;

                }
                else
                {
                    if (index == columnOneLen)
                    {
                        rowIndex = 0;
                    }

                    rowspn = count - columnOneLen == 1 ? 2 : 1;

                    colspn = 1;

                    Grid.SetRowSpan(sc, rowspn);
                    Grid.SetColumnSpan(sc, colspn);

                }
                Grid.SetRow(sc, rowIndex);
                Grid.SetColumn(sc, colspn);

                ++index; ++rowIndex;


                sc.Index = 1;
            }

        }




        /// <summary>
        /// 指标Tab控件拖动事件
        /// </summary>
        private void tc_Indicator_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // sender is tc_Indicator, where this handler is attached. Because the preview event
            // tunnels before the TabItem handles the press, SelectedItem is the tab that was
            // selected before this click.
            TabControl tabCtrl = sender as TabControl;
            if (tabCtrl.Items.Count == 0)
                return;
            TabItem item = tabCtrl.SelectedItem as TabItem;
            if (item == null)
                return;

            string id = item.Uid;
            // The tab's Uid travels as the drag payload in string format; DoDragDrop blocks until
            // the drop completes or is cancelled and offers only a copy.
            DataObject data = new DataObject(typeof(String), id);

            DragDrop.DoDragDrop(item, data, DragDropEffects.Copy);
        }

        /// <summary>
        /// 指标Tab事件
        /// </summary>
        private void tc_Indicator_Selected(object sender, SelectionChangedEventArgs e)
        {
            // A collapsed strip first gets back the height saved when it collapsed, and
            // sp_Indicators returns to automatic width (NaN); the strip becomes visible again only
            // if a tab is now selected.
            if(tc_Indicator.Visibility==Visibility.Collapsed)
            {
                tc_Indicator.Height = gridHeight.Value;
                sp_Indicators.Width =double.NaN;

                if (tc_Indicator.SelectedIndex != -1)
                {
                    tc_Indicator.Visibility = Visibility.Visible;
                }

            }

            // No selected tab means collapse: the rendered height is stored in gridHeight for the
            // next restore, then the strip is shrunk to 0 and collapsed.
            if (tc_Indicator.SelectedIndex == -1 )
            {
                gridHeight = new GridLength(tc_Indicator.ActualHeight);
                tc_Indicator.Height = 0;
                tc_Indicator.Visibility = Visibility.Collapsed;

            }
        } 


        /// <summary>
        /// 窗口事件
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Attached to KeyBoardControl.keyListDelegate in the constructor; it returns when this
            // control lacks focus and takes no further action otherwise.
            if (this.IsFocused == false) return;

        }

        /// <summary>
        /// 周期设置
        /// </summary>
        private void sb_klineType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns when the selection was cleared; otherwise it reads the text of the first
            // newly added item.
            if (sb_klineType.SelectedItem == null) { return; }
            string banckType = e.AddedItems[0].ToString();
        }

        private void SetZIndex(bool isChartTime)
        {
            Grid.SetZIndex(this.klineChartGrid, isChartTime ? 0 : 10);
            Grid.SetZIndex(this.chartTimeGrid, isChartTime ? 10 : 0);
        }
        




        #region 插件


        /// <summary>
        /// These plugin hooks have empty bodies, so calling them has no effect on the charts.
        /// </summary>
        public void ChangePlugin(int id)
       {

       }


        public void AddObjectListData()
        {

        }

        #endregion



    }
}
