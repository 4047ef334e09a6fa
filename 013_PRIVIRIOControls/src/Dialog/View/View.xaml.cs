/*
 * Shows one stock's intraday price trend for a chosen past day in a ModulusFE StockChartX window.
 * The constructor fills the header strings from the Kentity, sets the chart's History flag, and
 * asks HistryTrendController on a background task for that day's TrendInfo list. The continuation
 * passes the list to InitChart, which posts all chart work to the window's dispatcher. InitChart
 * rebuilds the series, the limit lines, the legend items and a percent-labelled Y axis on every
 * call, reading the price limits from CurStock. Focus handlers, attached once the dispatcher
 * reaches them, switch the chart between an active look and an inactive look.
 */
using COM.Model;
using Alnonex.Framework.H5Common;
using ModulusFE;
using ModulusFE.CSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using System.Threading.Tasks;


namespace PRIVIRIO.Controls.Dialog.View
{
    using VerticalAlignment = System.Windows.VerticalAlignment;

    /// <summary>
    /// HistryTrend.xaml 的交互逻辑
    /// </summary>
    public partial class HistryTrend : TORREBEX.WPF.Controls.HsWindow
    {
        /// <summary>
        /// Set to true only by chart_Loaded, and nothing in this class resets it.
        /// </summary>
        bool _loaded;
        /// <summary>
        /// InitChart reads PriceLimitUp and PriceLimitDown from this stock for the limit lines and
        /// the axis range, so it must be assigned before the fetch starts.
        /// </summary>
        COM.Model.Stock CurStock;
        /// <summary>
        /// The day being shown; InitTextBlocks formats it into str_hisDate.
        /// </summary>
        DateTime CurHistytime;
        decimal BusinessAmount;
        string TenThousandUnit;
        string BillonUnit;
        string LastSeriesName;
        string WavgSeriesName;
        COM.Model.TrendInfo _lastData;


        public HistryTrend(DateTime histytime, COM.Model.Stock curStock, Alnonex.Framework.H5Common.Kentity kentity)
        {
            // Named XAML parts such as chart exist only after this call, so it has to come before
            // any use of chart.
            InitializeComponent();
            _loaded = false;
            CurStock = curStock;
            CurHistytime = histytime;
            // Runs before any chart data arrives, so the header strings are filled whatever the
            // fetch later returns.
            InitTextBlocks(kentity);
            chart.History = true;
            // Returns at once; the chart is drawn later, when the background fetch finishes and
            // the dispatcher runs InitChart's queued work.
            UpdateStockChart(histytime, curStock);
            // Queued rather than attached directly, so the handlers are wired when the dispatcher
            // reaches this item, after the constructor has returned.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                chart.Loaded += new RoutedEventHandler(chart_Loaded);
                chart.GotFocus += new RoutedEventHandler(chart_GotFocus);
                chart.LostFocus += new RoutedEventHandler(chart_LostFocus);
            }));
        }

        #region 属性

        /// <summary>
        /// Each of these strings is assigned once, by InitTextBlocks during construction.
        /// </summary>
        public string str_hisDate { get; set; }
        public string str_hisOpenPic { get; set; }
        public string str_hisHighPice { get; set; }
        public string str_hisClosePrice { get; set; }
        public string str_hisLowPrice { get; set; }
        public string str_hisAvgPrice { get; set; }
        public string str_hisAmount { get; set; }
        public string str_hisBalance { get; set; }
        public string str_hisUpAndDown { get; set; }
        public string str_hisUpPercent { get; set; }
        #endregion

        /// <summary>
        /// 初始化TextBlock
        /// </summary>
        /// <param name="kentity"></param>
        private void InitTextBlocks(Kentity kentity)
        {
            // The year is padded to four digits and the month and day to two, joined by hyphens,
            // so the result has a fixed yyyy-MM-dd shape whatever the culture.
            str_hisDate = CurHistytime.Year.ToString("D4") + "-" + CurHistytime.Month.ToString("D2") + "-";
            str_hisDate += (CurHistytime.Day.ToString("D2"));
            // Values are copied as the Kentity holds them, with no parsing or reformatting.
            str_hisOpenPic = kentity.open;
            str_hisHighPice = kentity.high;
            str_hisClosePrice = kentity.close;
            str_hisLowPrice = kentity.low;
            str_hisAvgPrice = kentity.wavg;
            str_hisAmount = kentity.amount;
            str_hisBalance = kentity.handsBalance;
            // The change amount and change percent are left empty rather than computed.
            str_hisUpAndDown = "";
            str_hisUpPercent = "";

        }

        /// <summary>
        /// 根据所选择的日期和股票，更新趋势图，和相应吊牌
        /// </summary>
        /// <param name="histytime">所选择的日期</param>
        /// <param name="curStock">股票信息</param>
        public void UpdateStockChart(DateTime histytime, COM.Model.Stock curStock)
        {
            // GetTrendInfos runs on a thread-pool task so the window stays responsive. The
            // continuation also runs off the UI thread, which is why InitChart posts its work
            // through the dispatcher. The window title is not set on this path.
            Task.Factory.StartNew(() => HistryTrendController.Instance.GetTrendInfos(histytime, curStock))
                .ContinueWith(t => InitChart(t.Result, curStock.Name));
        }
        /// <summary>
        /// Sets the window title to the product name, then hands the list to InitChart.
        /// </summary>
        private void DrawChartTime(List<TrendInfo> trendInfos, string prodName)
        {
            this.Title = prodName;
            InitChart(trendInfos, prodName);
        }

        /// <summary>
        /// Can be called from any thread because every chart change is posted to the dispatcher.
        /// The prodName argument is not read.
        /// </summary>
        public void InitChart(List<TrendInfo> trendInfos, string prodName)
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // Clearing first makes each call replace the previous drawing instead of adding to
                // it. An empty list therefore leaves the chart blank.
                chart.GraphPanel.Series.Clear();
                if (trendInfos.Count == 0)
                    return;


                // col_ljcj and col_zdjzx are used only as colors for the now-price and
                // average-price legend entries below.
                Color col_ljcj = Color.FromArgb(255, 255, 101, 95);
                Color col_zdjzx = Color.FromArgb(255, 255, 255, 255);
                // One area series holds all three values for every trend point.
                TimeLineSeries ser_zdjzx = new TimeLineSeries();
                SetStyle(chart);
                ser_zdjzx.ColorArea = System.Windows.Media.Color.FromArgb(100, 30, 144, 255);
                ser_zdjzx.Type = "Area";
                ser_zdjzx.Name = "PreClose";
                ser_zdjzx.BaseValue = 0;
                // Three doubles per trend point; for example, 240 points need 720 slots.
                ser_zdjzx.BindingData = new double[trendInfos.Count * 3];
                ser_zdjzx.ShowMarksType = ShowMarksType.ShowAll;
                ser_zdjzx.SeriesColor = System.Windows.Media.Color.FromArgb(255, 200, 200, 200);

                // Every slot starts at the first point's previous close, which gives a flat line
                // until the real values are written further down.
                for (int i = 0; i < trendInfos.Count * 3; i++)
                {
                    ser_zdjzx.BindingData[i] = (double)trendInfos[0].PreviousClose;
                }

                chart.GraphPanel.Series.Add(ser_zdjzx);
                if (chart.GraphPanel.Series.Count > 0)
                {
                    // Two horizontal lines: index 0 at the up limit in red and index 1 at the down
                    // limit in green, both on the left Y axis.
                    IndicatorLineSeries[] Dapan_ser = new IndicatorLineSeries[2];

                    for (int j = 0; j < 2; j++)
                    {
                        Dapan_ser[j] = j == 0 ? new IndicatorLineSeries((double)CurStock.PriceLimitUp) { Name = "higherbound", SeriesColor = System.Windows.Media.Color.FromRgb(255, 0, 0), YAxis = YAxisType.Left } :
                                             new IndicatorLineSeries((double)CurStock.PriceLimitDown) { Name = "lowerbound", SeriesColor = System.Windows.Media.Color.FromRgb(0, 255, 0), YAxis = YAxisType.Left };
                        Dapan_ser[j].ShowMarks = false;
                        chart.GraphPanel.Series.Add(Dapan_ser[j]);
                    }

                    // The list is cleared before adding, so repeated InitChart calls always leave
                    // exactly five legend entries.
                    chart.GraphIndicatorInfoPanel.IndicatorItems.Clear();

                    chart.GraphIndicatorInfoPanel.IndicatorItems.Add(new IndicatorItem() { Value = (double)CurStock.PriceLimitUp, Name = TryFindResource("s_Top") as string, IndicatorColor = System.Windows.Media.Color.FromRgb(255, 0, 0) });
                    chart.GraphIndicatorInfoPanel.IndicatorItems.Add(new IndicatorItem() { Value = (double)CurStock.PriceLimitDown, Name = TryFindResource("s_Bottom") as string, IndicatorColor = System.Windows.Media.Color.FromRgb(0, 255, 0) });
                    // The previous-close, now-price and average-price entries all start at the
                    // first point's previous close, and nothing in this method changes them later.
                    chart.GraphIndicatorInfoPanel.IndicatorItems.Add(new IndicatorItem() { Value = (double)trendInfos[0].PreviousClose, Name = TryFindResource("s_PreClosePrice") as string, IndicatorColor = System.Windows.Media.Color.FromArgb(255, 200, 200, 200) });
                    chart.GraphIndicatorInfoPanel.IndicatorItems.Add(new IndicatorItem() { Value = (double)trendInfos[0].PreviousClose, Name = TryFindResource("s_NowPrice") as string, IndicatorColor = col_ljcj, ShowMarks = true });
                    chart.GraphIndicatorInfoPanel.IndicatorItems.Add(new IndicatorItem() { Value = (double)trendInfos[0].PreviousClose, Name = TryFindResource("s_AvgPrice") as string, IndicatorColor = col_zdjzx, ShowMarks = true });

                    ser_zdjzx.BaseValue = 0;

                    // The labelled axis runs from the down limit at the bottom to the up limit at
                    // the top.
                    double main_graph_max_yValue = (double)CurStock.PriceLimitUp;
                    double main_graph_min_yValue = (double)CurStock.PriceLimitDown;

                    // Clearing here leaves only the one definition built below.
                    chart.GraphPanel.YAxisDefinitions.Clear();

                    #region  绘制右侧边线
                    // A margin-type axis whose borders carry percent labels measured against the
                    // previous close.
                    YAxisDefinition main_left_yaxis_right_line = new YAxisDefinition() { CoordinatesCalcType = CoordinatesCalcType.Margin };
                    // The top border sits at the up limit. Its label ignores g and shows the up
                    // limit's change from the previous close; for example, an up limit of 11 with
                    // a previous close of 10 gives "+10.00%". The format sections cover the
                    // positive, negative and zero cases.
                    main_left_yaxis_right_line.YBorders.Add(new YAxisBorder()
                    {
                        AlwaysShowText = true,
                        BorderColor = Colors.Transparent,
                        YValue = main_graph_max_yValue - (main_graph_max_yValue - main_graph_min_yValue) * (0.00 / 100.00),
                        YBorderFixedPixels = 0,
                        YFixedLabelOffset = -5,
                        FontSize = 10,
                        YFixedLabelFormat = g => ((double)CurStock.PriceLimitUp / (double)trendInfos[0].PreviousClose - 1).ToString("+0.00%;-0.00%;0.00%"),
                        Foreground = TryFindResource("TrendPositiveColorBrush") as SolidColorBrush,
                        ShowBorder = true,
                        ShowGrid = false,
                        GridColor = chart.GridColor,
                        InfoVisible = Visibility.Visible,
                        TickLength = 6,
                        TickColor = ChartPanel.YCoordColor,
                    });
                    
                    // The intermediate lines are added only when the previous close is non-zero,
                    // because their labels divide by it.
                    if (trendInfos[0].PreviousClose !=0)
                    {
                        // Five lines at equal steps down from the up limit. With limits of 11 and
                        // 9 the step is 0.4, so the lines fall at 10.6, 10.2, 9.8, 9.4 and 9.0,
                        // and the fifth lands on the bottom border. With a previous close of 10,
                        // the line at 10.6 reads "+6.00%" and the one at 9.4 reads "-6.00%".
                        for (int i = 0; i < 5; i++)
                        {
                            main_left_yaxis_right_line.YBorders.Add(new YAxisBorder()
                            {
                                AlwaysShowText = true,
                                FontSize = 10,
                                BorderColor = Colors.Transparent,
                                YValue = main_graph_max_yValue - ((main_graph_max_yValue - main_graph_min_yValue) / 5 * (i + 1)),
                                YFixedLabelFormat = g => ((g / ((double)trendInfos[0].PreviousClose)) - 1).ToString("+0.00%;-0.00%;0.00%"),
                                ShowBorder = false,
                                ShowGrid = true,
                                YFixedLabelOffset = -5,
                                Foreground = TryFindResource("TrendPositiveColorBrush") as SolidColorBrush,
                                GridColor = chart.GridColor,
                            });
                        }                        
                    }
                    
                    // The bottom border sits at the down limit. Its label is the down limit
                    // divided by the previous close, minus one; for example, 9 / 10 gives
                    // "-10.00%". It is drawn with the negative brush and offset below the line.
                    main_left_yaxis_right_line.YBorders.Add(new YAxisBorder()
                    {
                        AlwaysShowText = true,
                        FontSize = 10,
                        BorderColor = Colors.Transparent,
                        YValue = main_graph_max_yValue - (main_graph_max_yValue - main_graph_min_yValue) * (100.00 / 100.00),
                        YFixedLabelFormat = g => ((double)CurStock.PriceLimitDown / (double)trendInfos[0].PreviousClose - 1).ToString("+0.00%;-0.00%;0.00%"),
                        YBorderFixedPixels = 1,
                        YFixedLabelOffset = 2,
                        ShowBorder = true,
                        Foreground = TryFindResource("TrendNegativeColorBrush") as SolidColorBrush,
                        ShowGrid = false,
                        GridColor = chart.GridColor,
                        InfoVisible = Visibility.Visible,
                        TickLength = 6,
                        TickColor = ChartPanel.YCoordColor,
                    });

                    chart.GraphPanel.YAxisDefinitions.Add(main_left_yaxis_right_line);
                    #endregion

                    #region 趋势图面板
                    foreach (var item in trendInfos.Skip(0))
                    {
                        ser_zdjzx.BindingData = new double[trendInfos.Count * 3];

                        // Slot i*3 holds the previous close, i*3+1 the current price and i*3+2
                        // Wavg; for example, point 2 fills slots 6, 7 and 8.
                        for (int i = 0; i < trendInfos.Count; i++)
                        {
                            if (trendInfos[0].PreviousClose != 0)
                            {
                                ser_zdjzx.BindingData[i * 3 + 0] = (double)trendInfos[i].PreviousClose;
                                ser_zdjzx.BindingData[i * 3 + 1] = (double)trendInfos[i].CurrentPrice;
                                ser_zdjzx.BindingData[i * 3 + 2] = (double)trendInfos[i].Wavg;

                                // Any NaN is replaced with 0.0, so every slot holds a plotted
                                // number.
                                if (double.IsNaN(ser_zdjzx.BindingData[i * 3 + 0]))
                                    ser_zdjzx.BindingData[i * 3 + 0] = 0.0;
                                if (double.IsNaN(ser_zdjzx.BindingData[i * 3 + 1]))
                                    ser_zdjzx.BindingData[i * 3 + 1] = 0.0;
                                if (double.IsNaN(ser_zdjzx.BindingData[i * 3 + 2]))
                                    ser_zdjzx.BindingData[i * 3 + 2] = 0.0;
                            }
                            else
                            {
                                // A zero previous close returns from the whole dispatched action,
                                // so the base value, ShowSummary and ClosePrice settings below are
                                // not applied.
                                return;
                            }
                        }                        
                        
                    }
                    
                    #endregion

                    chart.GraphPanel.Series[0].BaseValue = 0.0;
                    chart.ShowSummary = false;
                    // The chart's reference close is the first point's previous close, the same
                    // value the percent labels divide by.
                    chart.ClosePrice = (double)(trendInfos[0].PreviousClose);
                }
            }));
            
        }

        /// <summary>
        /// 样式更改
        /// </summary>
        /// <param name="chart"></param>
        public void SetStyle(ModulusFE.StockChartX chart)
        {
            // Sets opaque black backgrounds, a 0x666666 grid, white inactive text and 0xE69000 for
            // active elements. It is applied to the whole StockChartX before the series are built.
            chart.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.GraphPanelSplitterBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.GridColor = System.Windows.Media.Color.FromArgb(0xFF, 0x66, 0x66, 0x66);
            chart.IndicatorInfoBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.IndicatorInfoForeground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
            chart.ActiveIndicatorInfoBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.ActiveIndicatorInfoForeground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xE6, 0x90, 0x00));
            chart.ActiveIndicatorInfoIndicatorPadding = 32;
            chart.IndicatorInfoPanelPosition = InfoPanelPositionEnum.Left;
            chart.GraphXGridStepType = XGridStepType.Line;
            chart.GraphYGridStepType = YGridStepType.Line;
            chart.ActiveXAxisSplitterBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xE6, 0x90, 0x00));
            chart.ActiveYAxisSplitterBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xE6, 0x90, 0x00));
            chart.ActiveYSliceYCoordBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xE6, 0x90, 0x00));
            chart.YCoordBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.YCoordForeground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
            chart.ShowIndicatorMarks = false;
            chart.ActiveXAxisBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            chart.ActiveXAxisBorderVisible = Visibility.Visible;
            chart.ActiveXAxisForeground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            chart.ActiveXAxisTickLength = 1;
            chart.ActiveYAxisTickLength = 1;
            chart.ActiveYCoordBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xE6, 0x90, 0x00));
            chart.ActiveYCoordForeground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            // The X-axis coordinates start hidden; chart_GotFocus turns them on.
            chart.ShowGraphXAxisCoordinates = false;
            chart.ActiveGraphXAxisCoordinatesVisible = Visibility.Hidden;

        }
        /// <summary>
        /// 样式更改
        /// </summary>
        /// <param name="panel"></param>
        public void SetStyle(ModulusFE.ChartPanel panel)
        {
            // An overload for a single panel with its own label and time formats.
            panel.XAxisInvertedTickColor = ChartPanel.DefaultXAxisInvertedTickColor;
            panel.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            // Each Y label is the value's string passed to AmountNumUtil.AmountConvert2, with 2 as
            // the second argument.
            panel.YFixedLabelFormat = (g) => AmountNumUtil.AmountConvert2(g.ToString(), 2);
            // DateTime values are shown as a two-digit hour and minute, so 9:05 becomes "09:05";
            // any other value falls back to ToString.
            panel.TrackTimeFormat = (g) =>
            {
                if (g is DateTime)
                {
                    return ((DateTime)g).Hour.ToString("D2") + (":") + ((DateTime)g).Minute.ToString("D2");
                }
                else
                {
                    return g.ToString();
                }
            };
            panel.ActiveInfoForeground = new SolidColorBrush(System.Windows.Media.Colors.White);
        }

        /// <summary>
        /// 获取数据后赋值
        /// </summary>
        /// <param name="trendList"></param>
        /// <returns></returns>
        private List<TrendInfo> copy(List<Trend> trendList, Stock curStock)
        {
            // Maps each Trend to a TrendInfo. trend_TradeTime must begin with four digits in
            // hour-minute order, so "1305" gives 13:05 on a fixed date and only the time of day
            // matters. Shorter or non-numeric text throws from Substring or int.Parse. Every entry
            // gets the stock's PreClosePrice rather than a per-point value.
            List<TrendInfo> list = new List<TrendInfo>();
            foreach (var item in trendList)
            {
                TrendInfo info = new TrendInfo()
                {
                    CurrentPrice = item.trend_Price,
                    Time = new DateTime(1970, 1, 1, int.Parse(item.trend_TradeTime.Substring(0, 2)),
                        int.Parse(item.trend_TradeTime.Substring(2, 2)), 0),
                    Volume = item.trend_Volume,
                    PreviousClose = curStock.PreClosePrice,
                    Wavg = item.trend_Wavg,
                };
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// 图形控件加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart_Loaded(object sender, RoutedEventArgs e)
        {

            // Only records that the chart has loaded.
            _loaded = true; return;
        }

        #region 处理界面状态引起的图形显示处理
        /// <summary>
        /// These tooltip fields are filled by chart_GotFocus from the named line series; only the
        /// first five receive values in this class.
        /// </summary>
        string lastTooltip;
        string wavgTooltip;
        string upVolumeTooltip;
        string downVolumeTooltip;
        string bsVolumeTooltip;
        string rangeBarTooltip;
        string regionTooltip;
        string higherBoundTooltip;
        string lowerBoundTooltip;
        string regionDotTooltip;

        /// <summary>
        /// 图形控件获得焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart_GotFocus(object sender, RoutedEventArgs e)
        {
            // The series and legend items are looked up by the names "last" and "wavg" and
            // switched to the active colors and border marks.
            chart.GraphPanel.Series.LineSeries("last").BorderMarksDisplayed = true;
            chart.GraphPanel.Series.LineSeries("wavg").BorderMarksDisplayed = true;
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("last").BackgroundColor = chart.ActiveIndicatorInfoBackground.ToColor();
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("last").TextColor = chart.ActiveIndicatorInfoForeground.ToColor();
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("wavg").BackgroundColor = chart.ActiveIndicatorInfoBackground.ToColor();
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("wavg").TextColor = chart.ActiveIndicatorInfoForeground.ToColor();
            chart.IndicatorInfoPanelPosition = InfoPanelPositionEnum.Left;
            chart.XAxisSplitterBackground = chart.ActiveXAxisSplitterBackground;
            chart.YAxisSplitterBackground = chart.ActiveYAxisSplitterBackground;
            // YCoord(0) is the first Y coordinate area; it takes the active background and
            // foreground and a red slice foreground.
            chart.GraphPanel.YAxisDefinitions.YCoord(0).Background = chart.ActiveYCoordBackground;
            chart.GraphPanel.YAxisDefinitions.YCoord(0).Foreground = chart.ActiveYCoordForeground;
            chart.GraphPanel.YAxisDefinitions.YCoord(0).YSliceForeground = Colors.Red;

            // The summary text comes from the resource s_Formatchang followed by a {0}
            // placeholder, all wrapped in parentheses.
            chart.XAxisSummaryFormat = "(" + TryFindResource("s_Formatchang").ToString() + " {0})";
            chart.SummaryBackground = ((System.Windows.Media.SolidColorBrush)(chart.TryFindResource("ActiveXAxisSplitterBackground")));
            chart.SummaryVerticalAlignment = VerticalAlignment.Bottom;
            chart.SummaryMargin = new Thickness(5, 0, 5, 25);
            chart.GraphXGridStepType = XGridStepType.Line;
            chart.ShowGraphXAxisCoordinates = true;
            chart.XAxisInvertedTickColor = ChartPanel.XAxisInvertedTickColor;
            chart.ActiveGraphXAxisCoordinatesVisible = Visibility.Visible;

            chart.ShowIndicatorMarks = false;

            chart.GraphXCoordTagStyle = (chart.TryFindResource("ActiveStyle") as Style);
            // Any exception from setting InfoVisible is caught and ignored, so the tooltip saving
            // below still runs.
            try
            {
                chart.GraphPanel.YAxisDefinitions.YCoord(0).InfoVisible = Visibility.Visible;
            }
            catch (Exception ex)
            {

            }

            #region 保存tooltip的显示内容
            // The tooltip texts are cast to string and saved again on every focus gain,
            // overwriting earlier values.
            lastTooltip = (string)chart.GraphPanel.Series.LineSeries("last").Tooltip;
            wavgTooltip = (string)chart.GraphPanel.Series.LineSeries("wavg").Tooltip;
            upVolumeTooltip = (string)chart.GraphPanel.Series.LineSeries("upvolume").Tooltip;
            downVolumeTooltip = (string)chart.GraphPanel.Series.LineSeries("downvolume").Tooltip;
            bsVolumeTooltip = (string)chart.GraphPanel.Series.LineSeries("bsvolume").Tooltip;
            #endregion
        }

        /// <summary>
        /// 图形控件失去焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart_LostFocus(object sender, RoutedEventArgs e)
        {
            // Mirrors chart_GotFocus: it removes the border marks, returns the legend entries to
            // the inactive colors, makes the splitters and the Y coordinate transparent, and hides
            // the X coordinates using HiddenStyle.
            chart.GraphPanel.Series.LineSeries("last").BorderMarksDisplayed = false;
            chart.GraphPanel.Series.LineSeries("wavg").BorderMarksDisplayed = false;
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("last").BackgroundColor = chart.IndicatorInfoBackground.ToColor();
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("last").TextColor = chart.IndicatorInfoForeground.ToColor();
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("wavg").BackgroundColor = chart.IndicatorInfoBackground.ToColor();
            chart.GraphIndicatorInfoPanel.IndicatorItems.IndicatorItem("wavg").TextColor = chart.IndicatorInfoForeground.ToColor();
            chart.IndicatorInfoPanelPosition = InfoPanelPositionEnum.Left;
            chart.XAxisSplitterBackground = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            chart.YAxisSplitterBackground = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

            chart.GraphPanel.YAxisDefinitions.YCoord(0).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            chart.GraphPanel.YAxisDefinitions.YCoord(0).Foreground = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

            chart.GraphXGridStepType = XGridStepType.None;
            chart.XAxisInvertedTickColor = System.Windows.Media.Colors.Black;
            chart.ShowGraphXAxisCoordinates = false;
            chart.ActiveGraphXAxisCoordinatesVisible = Visibility.Hidden;
            chart.GraphXCoordTagStyle = (chart.TryFindResource("HiddenStyle") as Style);
            chart.ShowIndicatorMarks = false;
            // Failures here are caught and ignored in the same way as in chart_GotFocus.
            try
            {
                chart.GraphPanel.YAxisDefinitions.YCoord(0).InfoVisible = Visibility.Hidden;
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
