// Stand-in for ModulusFE.StockChartX: the chart control keeps its series (name, axis, style) and,
// for each x (a minute or bar number), the value of each series; its panels, engine context and
// style settings (014), and the graph panel, colours and summary settings the history trend window
// (013 HistryTrend) sets, are kept as set. It draws nothing.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace ModulusFE
{
    public enum HQDataFormat { Data, KLine }
    public enum PriceReferenceEnum { PreClosePrice, OpenPrice }
    public enum TickPenCountFoucsStyleEnum { TickCountUseLeftTickCount, TickCountUseRightTickCount }
    public enum ScaleAlignmentTypeEnum { SINGLE, DOUBLE, Right }
    public enum YAxisCoordinateType { Left, Right }

    public static class PanelIndex
    {
        public const int MainPanelIndex = 0;
    }

    public partial class StockChartX : Control
    {
        private readonly SortedDictionary<int, Dictionary<string, double>> points = new SortedDictionary<int, Dictionary<string, double>>();

        public StockChartX()
        {
            Panels[1] = new ChartPanel { Id = 1 };
            Panels[2] = new ChartPanel { Id = 2 };
        }

        public RuntimeStyle ActiveRuntimeStyle { get; } = new RuntimeStyle();
        public DataSeriesStyle volumeStyle { get; } = new DataSeriesStyle();
        public BorderInfo borderInfo { get; } = new BorderInfo();
        public System.Windows.Media.Color BorderColor { get; set; }
        /// <summary>Panels by number, 1 (prices) to PanelCount.</summary>
        public ChartPanelCollection Panels { get; } = new ChartPanelCollection();
        public int PanelCount { get { return Panels.Count; } }
        public List<DataSeries> DataSeriesList { get; } = new List<DataSeries>();
        public int HasIndicePanel { get; set; }
        public bool VolumeShow { get; set; }
        public bool LastValueVisibled { get; set; }
        public bool ShowRedBlackFrame { get; set; }
        public bool ColorfulSummit { get; set; }
        public bool VUChartResizedToFit { get; set; }
        public int MinCrossDay { get; set; }
        public ScaleAlignmentTypeEnum ScaleAlignmentType { get; set; }
        /// <summary>The x up to which the history trend is drawn.</summary>
        public int HistoryTrendPoint { get; private set; }

        public void AddSerie(DataSeries series)
        {
            DataSeriesList.Add(series);
        }

        public void ClearSeries()
        {
            DataSeriesList.Clear();
            points.Clear();
        }

        public void AddChartData(int x)
        {
            if (!points.ContainsKey(x))
                points[x] = new Dictionary<string, double>();
        }

        public void SetChartData(int x, string series, double value)
        {
            AddChartData(x);
            points[x][series] = value;
        }

        public void SetChartData(int x, string series, decimal value)
        {
            SetChartData(x, series, (double)value);
        }

        /// <summary>Value of a series given by number (200 volume, 201 average volume …).</summary>
        public void SetChartData(int x, int series, decimal value)
        {
            SetChartData(x, series.ToString(), (double)value);
        }

        public void SetPointForHistoryTrend(int x)
        {
            HistoryTrendPoint = x;
        }

        /// <summary>
        /// In this stub Update only calls InvalidateVisual and nothing is drawn, whereas the chart
        /// library's Update redraws the chart from the series values set before the call.
        /// </summary>
        public void Update()
        {
            InvalidateVisual();
        }

        public UIContext UIContext { get; } = new UIContext();
        public GlobalSettings GlobalSettings { get { return UIContext.GlobalSettings; } }
        public ChartPanel MainPanel { get { return Panels[1]; } }
        public List<object> Indicators { get; } = new List<object>();
        public ChartStyle Style { get; } = new ChartStyle();

        /// <summary>Shows a past day.</summary>
        public bool History { get; set; }
        public ChartPanel GraphPanel { get; } = new ChartPanel();
        public GraphIndicatorInfoPanel GraphIndicatorInfoPanel { get; } = new GraphIndicatorInfoPanel();
        public bool ShowSummary { get; set; }
        public double ClosePrice { get; set; }
        public Color GridColor { get; set; }
        public Brush GraphPanelSplitterBackground { get; set; }
        public Brush IndicatorInfoBackground { get; set; }
        public Brush IndicatorInfoForeground { get; set; }
        public Brush ActiveIndicatorInfoBackground { get; set; }
        public Brush ActiveIndicatorInfoForeground { get; set; }
        public double ActiveIndicatorInfoIndicatorPadding { get; set; }
        public InfoPanelPositionEnum IndicatorInfoPanelPosition { get; set; }
        public XGridStepType GraphXGridStepType { get; set; }
        public YGridStepType GraphYGridStepType { get; set; }
        public Brush ActiveXAxisSplitterBackground { get; set; }
        public Brush ActiveYAxisSplitterBackground { get; set; }
        public Brush ActiveYSliceYCoordBackground { get; set; }
        public Brush YCoordBackground { get; set; }
        public Brush YCoordForeground { get; set; }
        public bool ShowIndicatorMarks { get; set; }
        public Color ActiveXAxisBorderColor { get; set; }
        public Visibility ActiveXAxisBorderVisible { get; set; }
        public Brush ActiveXAxisForeground { get; set; }
        public double ActiveXAxisTickLength { get; set; }
        public double ActiveYAxisTickLength { get; set; }
        public Brush ActiveYCoordBackground { get; set; }
        public Brush ActiveYCoordForeground { get; set; }
        public bool ShowGraphXAxisCoordinates { get; set; }
        public Visibility ActiveGraphXAxisCoordinatesVisible { get; set; }
        public Brush XAxisSplitterBackground { get; set; }
        public Brush YAxisSplitterBackground { get; set; }
        public string XAxisSummaryFormat { get; set; }
        public Brush SummaryBackground { get; set; }
        public System.Windows.VerticalAlignment SummaryVerticalAlignment { get; set; }
        public Thickness SummaryMargin { get; set; }
        public Color XAxisInvertedTickColor { get; set; }
        public Style GraphXCoordTagStyle { get; set; }
    }
}
