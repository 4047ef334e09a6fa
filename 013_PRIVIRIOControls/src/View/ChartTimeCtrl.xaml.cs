/*
 * Shows one stock's intraday minute chart in a StockChartX control and keeps it current. A change
 * of the selected quote stock, or a direct call to UpdateStockChart, loads today's minute rows on
 * a worker task. There, copy turns server Trend rows into TrendInfo rows and fills in missing
 * average prices and missing minutes. InitChart then redraws the average and last-price series on
 * the UI dispatcher. Live spot pushes subscribed through UpdateChartTimeCtrlSpot arrive in
 * SpotCallback and are added one point at a time by AddSnapShot. CurStock is the shared state: its
 * name, code, market and limits are read later, so UpdateStockChart must run first or AddSnapShot
 * fails and only logs.
 */
#region << 命 名 空 间 >>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using COM.Model;
using H5SDK.Connection;
using ModulusFE;
using Alnonex.Framework.H5Common;
using System.Windows.Threading;
using Alnonex.Service.H5Sdk;
using System.Windows.Controls.Primitives;
using COM.Interface;
using System.Threading.Tasks;
using Tools;
using Constant;
using COM.TradeCore;
using COM.T2;
#endregion
namespace PRIVIRIO.Controls.View
{
    public partial class ChartTimeCtrl : UserControl, RegistEventIF
    {
        /// <summary>
        /// Set once the chart's Loaded event has fired; until then UpdateStockChart returns without
        /// doing anything.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// The stock shown now. UpdateStockChart writes it, and InitChart, AddSnapShot and
        /// UnSubScribeStock read it. A background load compares against it to drop results for a
        /// stock that is no longer current.
        /// </summary>
        private COM.Model.Stock CurStock = null;
        private decimal BusinessAmount;
        private string TenThousandUnit;
        private string BillonUnit;
        private string LastSeriesName;
        private string WavgSeriesName ;
        /// <summary>
        /// Most recent spot point handed to AddSnapShot by UpdateTrendInfo or AddSpotToChart.
        /// </summary>
        private TrendInfo _lastData;
        public List<Alnonex.Framework.H5Common.TradeSection> TradeSectList { get; set; }
        public ChartTimeCtrl()
        {
            InitializeComponent();
            this.TenThousandUnit    =  "折股数";
            this.BillonUnit         =  "折股数";
            // These names double as keys: InitChart creates series with them, and both InitChart
            // and AddSnapShot write values by name, so all these places must use the same strings.
            LastSeriesName          =  "最新";
            WavgSeriesName          =  "均价";
            gc                      =  new List<Alnonex.Framework.H5Common.TradeSection>();
            locker                  =  new object();
        }

        /// <summary>
        /// The chart of the lite quote panel; it is the same chart.
        /// </summary>
        public ChartTimeCtrl(bool isLite)
            : this()
        {
        }

        void H5_OnConnectSuccess(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handler for StockManager's QuoteStockChanged. The task it starts only marshals back onto
        /// this control's dispatcher with a synchronous Invoke, so UpdateStockChart itself runs on
        /// the UI thread. Nothing happens when no stock is selected.
        /// </summary>
        void QuoteStockChangeEvent(object sender, EventArgs e)
        {
            var currStock = CommFunctions.GetCurSelectQuoteStock(); //获取当前选中品种股票
            if (currStock != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    var q = (new Action(()=>{
                        UpdateStockChart(currStock); //显示分钟图表 
                    }));
                    this.Dispatcher.Invoke(q, DispatcherPriority.Normal);
                });
            }
        }
        /// <summary>
        /// 载入分时
        /// </summary>
        private void chart_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }
        /// <summary>
        /// 得到焦点
        /// </summary>
        private void chart_GotFocus(object sender, RoutedEventArgs e)
        {
            // Red border while the chart has focus; chart_LostFocus restores the blue one.
            this.chart.BorderColor = System.Windows.Media.Color.FromArgb(0xff, 0xFF, 0x00, 0x00);
        }
        /// <summary>
        /// 失去焦点
        /// </summary>
        private void chart_LostFocus(object sender, RoutedEventArgs e)
        {
            this.chart.BorderColor = System.Windows.Media.Color.FromArgb(0xff, 0x72, 0xA9, 0xFD);
        }
        /// <summary>
        /// 双击
        /// </summary>
        private void chart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void chart_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 更新图表数据
        /// </summary>
        public void UpdateStockChart(COM.Model.Stock curStock)
        {
            // Calls before the Loaded event, or with a null stock, are ignored without touching
            // the chart.
            if(!_loaded) return;
            if(curStock==null) return;
            this.CurStock=curStock;
            System.Diagnostics.Debug.WriteLine(string.Format("开始加载{0}的分时数据",curStock.Name));
            // A missing or negative cost price is stored back on the stock as 0, which changes the
            // caller's object.
            if(curStock.CostPrice==null||curStock.CostPrice<0) curStock.CostPrice=0;
            this.chart.HasIndicePanel = 0;//2:有指标图
            this.chart.borderInfo.FirstGroup.Caption = "分时:" + curStock.Name + " (" + curStock.Code + ") ";
            // Fetching runs on a worker task. Drawing happens only when the result is non-null and
            // CurStock is still this stock, so a slow load for a stock already left cannot
            // overwrite the newer chart. The continuation calls RegistEvent whether or not the
            // load succeeded.
            System.Threading.Tasks.Task.Factory.StartNew(()=>{
                var localData = this.GetTrendInfoList(curStock);
                System.Diagnostics.Debug.WriteLine(string.Format("{0}分时数据返回：{1}条",curStock.Name,(localData==null?0:localData.Count)));
                if(localData!=null && this.CurStock==curStock){
                    this.DrawChartTime(localData,curStock.Name);
                }
            })
            .ContinueWith(t=>{
                // 因业务会引用此控件所在父界面，会发生循环依赖，so...
                RegistEvent();
            });
        }

        /// <summary>
        /// 得到分时数据
        /// </summary>
        private System.Collections.Generic.List<TrendInfo> GetTrendInfoList(Stock curstock)
        {
            // Returns an empty list, not null, when the stock has no ProdCode, name or code, or
            // when PubConstant.DataSourcetype is not 1; the caller then draws nothing.
            if (curstock.ProdCode == null || PubConstant.DataSourcetype != 1 || string.IsNullOrEmpty(curstock.Name) || string.IsNullOrEmpty(curstock.Code)) return new System.Collections.Generic.List<TrendInfo>();//当前不能显示分时图，返回
            var localData = this.GetTrendOneDay(new System.Collections.Generic.List<TrendInfo>(), curstock);
            return localData;
        }

        System.Collections.Generic.List<Alnonex.Framework.H5Common.TradeSection> gc;
        object locker;

        /// <summary>
        /// 加工得到分钟走势所需数据
        /// </summary>
        private System.Collections.Generic.List<TrendInfo> GetTrendOneDay(List<TrendInfo> localData, Stock curstock)
        {
            //向服务器请求数据
            var trendInfos = copy(DataSource.GetTrendOneDay(curstock.ProdCode, System.DateTime.Now.ToString("yyyyMMdd")), curstock);
            // Today's rows are requested with DateTime.Now formatted as yyyyMMdd and converted by
            // copy, which also fills gaps. They are appended to the list passed in, and that same
            // list is returned.
            trendInfos.ForEach(q => localData.Add(q));
            return localData;
        }

        /// <summary>
        /// Runs the redraw synchronously on the application dispatcher from the worker task.
        /// Exceptions thrown by the redraw come back through Invoke and are logged through Log4
        /// instead of faulting the task.
        /// </summary>
        private void DrawChartTime(List<TrendInfo> trendInfos, string prodName)//花分笔图
        {
            try{
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // An empty result leaves the current chart untouched, including its old series
                    // and data.
                    if (trendInfos.Count == 0) return;
                    this.InitChart(trendInfos, prodName);

                    //手动显示正在加载
                    this.chart.Visibility = Visibility.Visible;
                }));
            }catch(Exception ex){Tools.Log4.WriteException(ex);}
        }

        /// <summary>
        /// Rebuilds the whole chart from the given rows. It clears series and data, styles every
        /// panel, and seeds one point through AddSnapShot from the first row's prices and the
        /// stock's limit prices. It then creates the average and last-price series and writes every
        /// row's values. Needs CurStock set and at least one row, since FirstOrDefault results are
        /// dereferenced.
        /// </summary>
        public void InitChart(List<TrendInfo> trendInfos, string prodName)
        {//画分钟图
            this.chart.VolumeShow = false;
            this.chart.ClearSeries();

            // The prodName argument is replaced here, so the caption always comes from CurStock,
            // whatever the caller passed.
            prodName = this.CurStock.Name + " (" + this.CurStock.Code + ") ";

            // Panels are indexed from 1 to PanelCount inclusive. Each gets the panel style, and
            // its first Y axis takes the grid line colour only if it is a DateTimeAxis.
            for (int i = 1; i <= chart.PanelCount; i++)
            {
                ChartPanel cp = chart.Panels[i] as ChartPanel;
                SetStyle(cp);
                DateTimeAxis LeftAxis_ = cp.YAxisList.FirstOrDefault() as DateTimeAxis;
                if (LeftAxis_ != null)
                    LeftAxis_.MajorGridline.LineColor = PubConstant.GetTipBrorderColorString().PlateContentCtrlLineColor;
                System.Diagnostics.Debug.WriteLine(string.Format(
                                                                 "cp.YAxisList.Count {0}{1}cp.Id:{2}//{1}",
                                                                  cp.YAxisList.Count,
                                                                  System.Environment.NewLine,
                                                                  cp.Id
                                                                )
                                                  );
            }

            this.chart.borderInfo.FirstGroup.Caption = "分时:" + prodName;
            this.chart.borderInfo.FirstGroup.FirstInfo.WeekDayVisible = false;
            this.chart.borderInfo.FirstGroup.FirstInfo.WeekDay.Visible = false;
            this.chart.LastValueVisibled = false;  //最新成交价 
            this.chart.DataSeriesList.Clear();
            this.chart.ActiveRuntimeStyle.GridOption.XGridOn = false;
            this.chart.ActiveRuntimeStyle.DataSeries.Clear();

            //用spot数据加工画分钟图（防止现场分钟图与条形不一致）
            AddSnapShot(new TrendInfo() { LastPrice = trendInfos.FirstOrDefault().LastPrice, UpLimitPrice = (decimal)this.CurStock.UpLimitPrice, DecLimitPrice = (decimal)this.CurStock.DecLimitPrice, AvgPrice = trendInfos.FirstOrDefault().AvgPrice });

            //均价数据
            DataSeries dataSeries1 = new DataSeries();
            // Average-price series: orange, 1.5 wide, on the main panel's Y axis.
            dataSeries1.Name = WavgSeriesName;
            dataSeries1.DataFormat = ModulusFE.HQDataFormat.Data;
            dataSeries1.YAxisID = PanelIndex.MainPanelIndex; //放入第一个画图区,且与K线共用Y坐标轴,默认为MainPanelIndex
            dataSeries1.IsUseXAxisID = false;  // 不与主图共用X坐标轴
            this.chart.AddSerie(dataSeries1);
            dataSeries1.SeriesStyle.PenStroke.Color = System.Drawing.Color.Orange;
            dataSeries1.SeriesStyle.PenStroke.Width = 1.5F;

            {//最新成交价数据
                DataSeries dataSeries = new DataSeries();
                dataSeries.Name = LastSeriesName;
                dataSeries.DataFormat = ModulusFE.HQDataFormat.Data;
                dataSeries.YAxisID = PanelIndex.MainPanelIndex; //放入第一个画图区,且与K线共用Y坐标轴,默认为MainPanelIndex
                dataSeries.IsUseXAxisID = false;  // 不与主图共用X坐标轴
                this.chart.AddSerie(dataSeries);
                // Line colour is red when PriceNoZoom is zero or more and blue when it is
                // negative. The fill colour follows the sign of PreClosePriceNoZoom the same way,
                // while its invert colour is blue only above zero, so a zero value gives red for
                // both. copy sets PreClosePriceNoZoom to the last row's average price.
                dataSeries.SeriesStyle.PenStroke.Color = (this.CurStock.PriceNoZoom < 0) ? System.Drawing.Color.FromArgb(0x2A, 0x9F, 0xD8) : System.Drawing.Color.Red;
                dataSeries.SeriesStyle.PenStroke.Width = 1.5F;
                dataSeries.SeriesStyle.AreaFill.Color = this.CurStock.PreClosePriceNoZoom < 0 ? System.Drawing.Color.FromArgb(0x2A, 0x9F, 0xD8) : System.Drawing.Color.Red;
                dataSeries.SeriesStyle.AreaFill.Visible = true;
                dataSeries.SeriesStyle.AreaFill.InvertColor = this.CurStock.PreClosePriceNoZoom > 0 ? System.Drawing.Color.FromArgb(0x2A, 0x9F, 0xD8) : System.Drawing.Color.Red;
                dataSeries.SeriesStyle.AreaFill.PositveInvert = true;
                dataSeries.SeriesStyle.AreaFill.PriceReference = ModulusFE.PriceReferenceEnum.PreClosePrice;
            }

            //填充数据

            foreach (TrendInfo realTime in trendInfos)
            {
                // For products whose name contains 白银, a row at tick 143 is moved 180 minutes
                // later, to tick 323, before being added; all other ticks are used as they are.
                if (prodName.Contains("白银") && realTime.Datetime == 143)
                {
                    realTime.Datetime = 180 + 143;
                }
                // Each row first adds an X point at its tick. Values are then set by series name
                // for average and last price, and by the ids 200 and 201 for the two volume
                // values.
                this.chart.AddChartData(realTime.Datetime);
                chart.SetChartData(realTime.Datetime, WavgSeriesName, realTime.AvgPrice);
                chart.SetChartData(realTime.Datetime, LastSeriesName, realTime.LastPrice);
                chart.SetChartData(realTime.Datetime, 200, realTime.Vol); //成交量
                chart.SetChartData(realTime.Datetime, 201, realTime.AvgVol);//均量
            }

            this.chart.Update();
        }
        /// <summary>
        /// 接受现场数据
        /// </summary>
        /// <param name="stock"></param>
        public void UpdateChartTimeCtrlSpot(COM.Model.Stock stock)
        {
            if (stock == null) return;//品种为空，返回 
            try
            {
                // The subscription is keyed on ProdCodeIndex, and each push goes to SpotCallback,
                // which hands it to the UI dispatcher. Exceptions from subscribing are only
                // logged.
                DataSource.Subscribe(DataSourceMode.ModeSpot, stock.ProdCodeIndex, SpotCallback);//定阅spot数据
            }
            catch (Exception ex)
            {
                Log4.WriteException(ex);
            }
        }
        /// <summary>
        /// Drops the spot subscription for CurStock's ProdCodeIndex, which need not be the stock
        /// last passed to UpdateChartTimeCtrlSpot. Does nothing before a stock has been shown.
        /// </summary>
        public void UnSubScribeStock()
        {
            try
            {
                if (this.CurStock != null)
                {
                    DataSource.Unsubscribe(DataSourceMode.ModeSpot, this.CurStock.ProdCodeIndex, SpotCallback);
                }
            }
            catch (Exception ex)
            {
                Log4.WriteException(ex);
            }
        }
        /// <summary>
        /// 回调函数
        /// </summary>
        private void SpotCallback(SpotData data)
        {
            // BeginInvoke queues the update on the UI thread without blocking the caller, so
            // pushes are drawn in queue order after the call returns.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                UpdateTrendInfo(data);
            }));
        }

        private void UpdateTrendInfo(SpotData data)
        {
            // A push without a CodeInfo or code is dropped.
            if(data==null) return;
            if(data.CodeInfo==null) return;
            if(string.IsNullOrEmpty(data.CodeInfo.Code)) return;
            // Spot values become decimals through their string form with ConvertTo. An empty Sjhm
            // falls back to the local time string, which AddSnapShot then maps to a minute slot.
            var realTime= new TrendInfo
            {
                NowTime =string.IsNullOrEmpty(data.Sjhm)?System.DateTime.Now.ToString():data.Sjhm,
                LastPrice = data.Price.ToString().ConvertTo<decimal>(),
                DecLimitPrice = data.DownLimit.ToString().ConvertTo<decimal>(),
                UpLimitPrice = data.UpLimit.ToString().ConvertTo<decimal>()
            };

            // A positive ClearAvgPrice is used as the average; otherwise the last price stands in.
            // For example, ClearAvgPrice 0 and Price 5.2 give AvgPrice 5.2.
            if (data.ClearAvgPrice > 0)
            {
                realTime.AvgPrice = data.ClearAvgPrice.ToString().ConvertTo<decimal>();
            }
            else
            {
                realTime.AvgPrice = realTime.LastPrice;
            }
            // The chosen average is written back onto the pushed SpotData object.
            data.AvgPrice = realTime.AvgPrice.ToString().ConvertTo<decimal>();
            _lastData=realTime;
            AddSnapShot(realTime);
        }

        /// <summary>
        /// Same as the end of UpdateTrendInfo, but takes a ready TrendInfo and queues the work onto
        /// the UI dispatcher.
        /// </summary>
        private void AddSpotToChart(TrendInfo value)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                _lastData=value;
                AddSnapShot(value);
            }));
        }

        /// <summary>
        /// Writes one minute's average and last price into the chart and moves the history-trend
        /// point there. The slot is the minute from BarUtil.GetTime minus 9*60, so 570 gives slot
        /// 30. It is capped at the market's total minute count, so later times land on the last
        /// slot. Any exception, including one from a null CurStock, is logged and the point is
        /// skipped.
        /// </summary>
        public void AddSnapShot(TrendInfo detail)
        {
            try
            {
                System.Diagnostics.Debug.WriteLine(string.Format("更新{0}分时数据", this.CurStock.Name));
                int CurTime = BarUtil.GetTime(detail.NowTime) - 9 * 60;
                if (PubConstant.GetTotalMinuteCount(this.CurStock.Market) < CurTime)
                {
                    CurTime = PubConstant.GetTotalMinuteCount(this.CurStock.Market);
                }
                decimal price = (detail.LastPrice);//单位已经归一化为元

                this.chart.AddChartData(CurTime);
                this.chart.SetChartData(CurTime, WavgSeriesName, detail.AvgPrice);
                // Only the last price goes through ToShowDouble for the current stock; the average
                // is stored as given.
                this.chart.SetChartData(CurTime, LastSeriesName, (COM.Model.Business.Util.ToShowDouble(this.CurStock, price)));
                this.chart.SetPointForHistoryTrend(CurTime);

                this.chart.Update();
            }
            catch (Exception ex)
            {
                Log4.WriteException(ex);
            }
        }

        /// <summary>
        /// Chart-wide style: tick counts, gradient background, up and down colours, cross-hair
        /// pens, caption fonts and series colours. It adds volumeStyle to
        /// ActiveRuntimeStyle.DataSeries twice, once after the up settings and once after the down
        /// ones. It then indexes entries 0 to 5 there, so that list needs at least six entries by
        /// then.
        /// </summary>
        public void SetStyle(ModulusFE.StockChartX chart)
        {
            chart.ActiveRuntimeStyle.BackgroundStyle.HasTopLeftBorder=false;
            chart.ActiveRuntimeStyle.BackgroundStyle.HasBottomRightBorder=false;
            chart.ActiveRuntimeStyle.BackgroundStyle.ShowRedTick = true;
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountFocus = ModulusFE.TickPenCountFoucsStyleEnum.TickCountUseRightTickCount;
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountLeft = 11;
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountRight = 8;
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.LeftAndRightTickInvert = false;
            chart.ActiveRuntimeStyle.BackgroundStyle.FillBackground = true;     //加背景颜色
            chart.ActiveRuntimeStyle.BackgroundStyle.UpBackgroundBrush = PubConstant.GetTipBrorderColorString().CtrlBroundLightBackGroundColor;     //上面背景
            chart.ActiveRuntimeStyle.BackgroundStyle.LowerBackgroundBrush = PubConstant.GetTipBrorderColorString().CtrlBroundDarkBackGroundColor;     //下面背景
            chart.ActiveRuntimeStyle.BackgroundStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            chart.ActiveRuntimeStyle.BackgroundStyle.ShowRedTick = true;
            chart.ActiveRuntimeStyle.KlineStyle.HVolColor = System.Drawing.Color.Red;
            chart.ActiveRuntimeStyle.KlineStyle.RedColor=System.Drawing.Color.FromArgb(0xF3, 0, 0x08);
            chart.ActiveRuntimeStyle.KlineStyle.LVolColor = System.Drawing.Color.FromArgb(0x2A, 0x9F, 0xD8);
            chart.ActiveRuntimeStyle.KlineStyle.GreenColor = chart.ActiveRuntimeStyle.KlineStyle.LVolColor;
            chart.volumeStyle.UpSolid=false; chart.volumeStyle.UpBrush = chart.ActiveRuntimeStyle.KlineStyle.RedColor; chart.ActiveRuntimeStyle.DataSeries.Add(chart.volumeStyle);
            chart.volumeStyle.DownSolid=false; chart.volumeStyle.DownBrush = chart.ActiveRuntimeStyle.KlineStyle.GreenColor; chart.ActiveRuntimeStyle.DataSeries.Add(chart.volumeStyle);

            chart.ActiveRuntimeStyle.BackgroundStyle.FillBackground = true; //加背景颜色
            chart.ActiveRuntimeStyle.FirstDate.CodeForRight = "SH|2535|sjkd";

            //十字光标、标准指标框颜色
            chart.ActiveRuntimeStyle.CrossStyle.VerLine = new System.Drawing.Pen(System.Drawing.Color.LightSkyBlue, 2);    //设置线型
            chart.ActiveRuntimeStyle.CrossStyle.HorLine = new System.Drawing.Pen(System.Drawing.Color.LightSkyBlue, 2);    //设置线型
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickFont = new System.Drawing.Font("微软雅黑", 9);
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickColor = System.Drawing.Color.LightSkyBlue;//设置坐标轴标尺颜色
            
            chart.borderInfo.HisKLineShowState=0;
            chart.borderInfo.ComputeState = 0;
            //指标框内容
            chart.borderInfo.FirstGroup.DiffPadding = new System.Drawing.Rectangle(30, 0, 10, 5);        //设置DIFF按钮框的大小，位置
            chart.borderInfo.FirstGroup.LabelFont = new System.Drawing.Font("微软雅黑", 9);
            chart.borderInfo.FirstGroup.FirstInfo.CaptionFont = new System.Drawing.Font("微软雅黑", 10);

            chart.ActiveRuntimeStyle.DataSeries[0].DataColor = System.Drawing.Color.DarkOrange;
            chart.ActiveRuntimeStyle.DataSeries[1].DataColor = System.Drawing.Color.LightSkyBlue;
            chart.ActiveRuntimeStyle.DataSeries[2].DataColor = System.Drawing.Color.Gold;
            chart.ActiveRuntimeStyle.DataSeries[3].DataColor = System.Drawing.Color.Aqua;
            chart.ActiveRuntimeStyle.DataSeries[4].DataColor = System.Drawing.Color.Yellow;
            chart.ActiveRuntimeStyle.DataSeries[5].DataColor = System.Drawing.Color.Aqua;

            chart.ActiveRuntimeStyle.TextStyle.Color = System.Drawing.Color.LightSkyBlue;
            chart.ShowRedBlackFrame = false;
            chart.ScaleAlignmentType = ModulusFE.ScaleAlignmentTypeEnum.SINGLE;     //最新值根据右边Y轴值确定
            chart.borderInfo.FirstGroup.FirstInfo.WeekDayVisible = false;
            chart.borderInfo.FirstGroup.FirstInfo.Tick.Visible = false;
            chart.borderInfo.FirstGroup.FirstInfo.Summit.Visible = false;
            chart.borderInfo.FirstGroup.CharLength = 5;
            chart.borderInfo.FirstGroup.CharSpace = 2;
            chart.borderInfo.FirstGroup.FirstInfo.CharLength = 5;
            chart.borderInfo.FirstGroup.FirstInfo.CharSpace = 2;
            chart.borderInfo.FirstGroup.FirstInfo.CaptionFont = new System.Drawing.Font("微软雅黑", 10);
            chart.ColorfulSummit = false;
            chart.borderInfo.FirstGroup.OPVisible = false;
            chart.borderInfo.FirstGroup.FirstInfo.OPVisible = false;
            chart.borderInfo.FirstGroup.Visible = true; //显示指标框

            // Tick settings made earlier are set again here; TickCountBottom and the X and Y tick
            // counts of the caption group are new.
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountFocus = ModulusFE.TickPenCountFoucsStyleEnum.TickCountUseRightTickCount;    //刻度线数量确定方式
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountLeft = 11;          //刻度线数量
            chart.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountBottom = 6;     //刻度线数量
            chart.borderInfo.FirstGroup.FirstInfo.TickXCount = 6;
            chart.borderInfo.FirstGroup.FirstInfo.TickYCount = 11;      //指标框高度
            chart.VUChartResizedToFit = false;
            chart.MinCrossDay = -1;
        }

        /// <summary>
        /// Per-panel style used by InitChart: Y values on the right only, the same gradient and
        /// cross-hair look as the chart, and no indicator panel. FillPanelData is set to a function
        /// that returns its second argument unchanged.
        /// </summary>
        public void SetStyle(ModulusFE.ChartPanel panel)
        {
            {
                panel.ActiveRuntimeStyle.BackgroundStyle.YAxisCoordinateStyle = ModulusFE.YAxisCoordinateType.Right; //右边显示Y坐标值
                panel.ActiveRuntimeStyle.BackgroundStyle.IsShowExtAxis = false; //不显示扩展Y坐标
                panel.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountFocus = ModulusFE.TickPenCountFoucsStyleEnum.TickCountUseRightTickCount;
                panel.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountLeft = 10;
                panel.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickCountRight = 11;
                panel.ActiveRuntimeStyle.BackgroundStyle.TickStyle.LeftAndRightTickInvert = false;
                panel.ActiveRuntimeStyle.BackgroundStyle.FillBackground = true;     //加背景颜色
                panel.ActiveRuntimeStyle.BackgroundStyle.UpBackgroundBrush = PubConstant.GetTipBrorderColorString().CtrlBroundLightBackGroundColor;     //上面背景
                panel.ActiveRuntimeStyle.BackgroundStyle.LowerBackgroundBrush = PubConstant.GetTipBrorderColorString().CtrlBroundDarkBackGroundColor;     //下面背景
                panel.ActiveRuntimeStyle.BackgroundStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                panel.ActiveRuntimeStyle.BackgroundStyle.ShowRedTick = true;

                //十字光标、标准指标框颜色
                panel.ActiveRuntimeStyle.CrossStyle.VerLine = new System.Drawing.Pen(System.Drawing.Color.LightSkyBlue, 2);    //设置线型
                panel.ActiveRuntimeStyle.CrossStyle.HorLine = new System.Drawing.Pen(System.Drawing.Color.LightSkyBlue, 2);    //设置线型
                panel.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickFont = new System.Drawing.Font("微软雅黑", 9);
                panel.ActiveRuntimeStyle.BackgroundStyle.TickStyle.TickColor = System.Drawing.Color.LightSkyBlue;//设置坐标轴标尺颜色
                panel.ActiveRuntimeStyle.BackgroundStyle.ArrayFillRect = new System.Drawing.Rectangle(100, 0, 10, 0);
                panel.ActiveRuntimeStyle.BackgroundStyle.ArrayTextPoint = new System.Drawing.Point(0, 0);
                panel.HisKLineShowState = 0;
                panel.HasIndicePanel = 0;//1:主图有指标图 2:指标图有内容
                panel.FillPanelData=(s, t) => t;
            }
        }

        /// <summary>
        /// Converts server Trend rows into TrendInfo rows for the chart, copying Tick,
        /// ClearAvgPrice, LastPrice and TrendVol through decimal.Parse of their string form. A null
        /// list gives no rows, but the gap filling below still runs. After the average repair,
        /// every trading section of the stock's market is walked minute by minute, and absent
        /// minutes are appended. PreClosePriceNoZoom is then set from the final row's average,
        /// which changes the caller's stock.
        /// </summary>
        private List<TrendInfo> copy(List<Trend> trendList, Stock curStock)
        {
            List<TrendInfo> trends = new List<TrendInfo>();
            if (trendList != null)
            {
                foreach (var k in trendList)
                {
                    TrendInfo tt = new TrendInfo
                    {
                        Datetime = k.Tick,
                        AvgPrice = decimal.Parse(k.ClearAvgPrice.ToString()),
                        LastPrice = decimal.Parse(k.LastPrice.ToString()),
                        Vol = decimal.Parse(k.TrendVol.ToString())
                    };
                    trends.Add(tt);
                }
            }
            // The server's average price is taken as missing when the first point's is zero. Every
            // row is then set from the first row's last price for index 0 and from the running
            // mean of the last prices up to it for the rest.
            if (trends.Count > 0 && trends.FirstOrDefault().AvgPrice ==0)
            {
                decimal avgPrice;
                for (int i = 0; i < trends.Count; i++)
                {
                    // q is the first row in the list on every pass; only its last price is used,
                    // and only at index 0.
                    var q = trends.FirstOrDefault(p => p.LastPrice != null)??new TrendInfo();
                    if (i == 0)
                    {
                        avgPrice = q.LastPrice;
                    }
                    else
                    {
                        // Running mean built from the previous row's already repaired average.
                        // Last prices 10, 12, 14 give 10, then (10*1+12)/2 = 11, then (11*2+14)/3
                        // = 12.
                        var p = (trends[i - 1].AvgPrice * i + trends[i].LastPrice) / (i + 1);
                        avgPrice = p;
                    }
                    trends[i].AvgPrice = avgPrice;
                }
            }
            var temp = BarUtil.GetTrendSu(curStock.Market);
            foreach (var item in temp)
            {
                // tick1 is the section start in minutes after DateHelper.GetCurrentDate(), less
                // 9*60, the same scale AddSnapShot uses. The range has one tick per minute of the
                // section, start included and end excluded, so a 120-minute section starting at
                // tick 30 gives ticks 30 to 149.
                TimeSpan span = item.BeginDate - DateHelper.GetCurrentDate();
                int tick1 = (int)span.TotalMinutes - 9 * 60;
                TimeSpan span1 = item.EndDate - item.BeginDate;
                foreach (var s in Enumerable.Range(tick1, (Int32)span1.TotalMinutes))
                {
                    // A missing minute gets a zero-volume row copied from whatever row is last in
                    // the list at that moment, which may be an earlier fill row. Fill rows go to
                    // the end, so the list is no longer in tick order. With no rows at all, the
                    // defaults of a new TrendInfo are used.
                    var s1 = trends.FirstOrDefault(p => p.Datetime == s);
                    if (s1 == null)
                    {
                        //数据补齐
                        TrendInfo tt = new TrendInfo
                        {
                            Datetime = s,
                            AvgPrice = (trends.LastOrDefault() ?? new TrendInfo()).AvgPrice,
                            LastPrice = (trends.LastOrDefault() ?? new TrendInfo()).LastPrice,
                            Vol = 0
                        };
                        trends.Add(tt);
                    }
                }
            }
            curStock.PreClosePriceNoZoom = (decimal)(trends.LastOrDefault() ?? new TrendInfo()).AvgPrice;
            return trends;
        }

        #region <<ControlLayout>>

        private void chart_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        #region <<RegistControlEvent>>
        /// <summary>
        /// Removing before adding keeps exactly one QuoteStockChanged subscription, even though
        /// every UpdateStockChart calls this again. Skipped in the designer.
        /// </summary>
        public void RegistEvent()
        {
            if (!TORREBEX.Tools.CommFunctions.IsInDesignMode())
            {
                StockManager.Instance().QuoteStockChanged -= QuoteStockChangeEvent;
                StockManager.Instance().QuoteStockChanged += QuoteStockChangeEvent;
            }
        }
        /// <summary>
        /// The reverse of UpdateChartTimeCtrlSpot and RegistEvent: stops spot pushes for CurStock,
        /// then detaches the stock-change handler outside the designer.
        /// </summary>
        public void CancelEvent()
        {
            UnSubScribeStock();
            if (!TORREBEX.Tools.CommFunctions.IsInDesignMode())
            {
                StockManager.Instance().QuoteStockChanged -= QuoteStockChangeEvent;
            }
        }
        #endregion
        #endregion
    }
}
