// Stand-in for ModulusFE.StockChartX: the chart control keeps its series (name, axis, style) and,
// for each x (a minute or bar number), the value of each series; its style settings are kept as
// set. It draws nothing.
using System.Collections.Generic;
using System.Windows.Controls;

namespace ModulusFE
{
    public enum HQDataFormat { Data, KLine }
    public enum PriceReferenceEnum { PreClosePrice, OpenPrice }
    public enum TickPenCountFoucsStyleEnum { TickCountUseLeftTickCount, TickCountUseRightTickCount }
    public enum ScaleAlignmentTypeEnum { SINGLE, DOUBLE, Left, Right }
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

        public void Update()
        {
            InvalidateVisual();
        }
    }
}
