// Stand-in for the ModulusFE StockChartX engine's settings model (the chart in StockChartX.cs, its
// panels in ChartPanel.cs), as the analysis view models (014) set it: panel collection, scales,
// grid, info panel, crosshair, title bar and series kinds are kept as set. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ModulusFE
{
    public enum YGridStepType { Free, Actual, Line }
    public enum PriceStyleEnum { Price }
    public enum ScrollerVisibilityEnum { Visible }
    public enum InfoPanelItemsOrientation { Vertical, Horizontal }
    public enum ScaleOrientationEnum { Left }
    public enum CrosshairLineStyleEnum { Dot }
    public enum VerticalAlignment { Top }

    /// <summary>The chart's panels by number.</summary>
    public class ChartPanelCollection : IEnumerable<ChartPanel>
    {
        private readonly SortedDictionary<int, ChartPanel> panels = new SortedDictionary<int, ChartPanel>();

        public ChartPanel this[int index]
        {
            get { ChartPanel p; return panels.TryGetValue(index, out p) ? p : null; }
            set { panels[index] = value; }
        }

        public int Count { get { return panels.Count; } }

        public IEnumerator<ChartPanel> GetEnumerator() { return panels.Values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ChartStyle
    {
        public Brush BackgroundBrush { get; set; }
    }

    public class UIContext
    {
        public GlobalSettings GlobalSettings { get; } = new GlobalSettings();
        public CrosshairCursorModel CrosshairCursorModel { get; } = new CrosshairCursorModel();
        public bool ShowRightOriginScaleMarker { get; set; }
        public bool ShowLeftOriginScaleMarker { get; set; }
        public bool ShowOriginScaleMarker { get; set; }
        public ScrollerVisibilityEnum ScrollerVisibility { get; set; }
        public Visibility TitleBarVisibility { get; set; }
        /// <summary>The moving projection layer (cursor lines).</summary>
        public UIElement DynamicProjectionGraphics { get; } = new Canvas();
    }

    public class GlobalSettings
    {
        public GridSettingsModel GridSettingsModel { get; } = new GridSettingsModel();
        public PriceStyleEnum PriceStyle { get; set; }
        public YScaleSettings YScaleSettings { get; } = new YScaleSettings();
        public ChartFont InfoPanelFont { get; } = new ChartFont();
        public InfoPanelSettings InfoPanelSettings { get; } = new InfoPanelSettings();
    }

    public class GridSettingsModel
    {
        public Brush GridStrokeBrush { get; set; }
        public YGridStepType YGridStepType { get; set; }
        public double DefaultXGridStep { get; set; }
        public bool ShowAdditionVerticalGrids { get; set; }
        public bool HorizontalGridStepEnabled { get; set; }
        public bool VerticalGridStepEnabled { get; set; }
        public bool XStepsGridEnabled { get; set; }
        public bool YStepsGridEnabled { get; set; }
        public double FontSize { get; set; } = 12;
    }

    public class YScaleSettings
    {
        public Brush OriginForeground { get; set; }
    }

    public class ChartFont
    {
        public FontWeight FontWeight { get; set; }
        public FontFamily FontFamily { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public double TextYOffset { get; set; }
        public Brush MinMaxBorderBrush { get; set; }
        public double MinMaxBorderThickness { get; set; }
    }

    public class InfoPanelSettings
    {
        public Brush BackgroundBrush { get; set; }
        public Brush BorderBrush { get; set; }
        public double BorderThickness { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public System.Windows.VerticalAlignment VerticalAlignment { get; set; }
        public InfoPanelItemsOrientation ItemsOrientation { get; set; }
    }

    public class CrosshairCursorModel
    {
        public Visibility CrosshairVisibility { get; set; }
        public Brush CrosshairLineBrush { get; set; }
        public double CrosshairLineThickness { get; set; }
        /// <summary>The texts under the cursor; the first is the product code.</summary>
        public List<string> CursorInformationStringList { get; } = new List<string>();
    }

    public class VerticalScale
    {
        public ScaleAlignmentTypeEnum ScaleAlignment { get; set; }
        public double Width { get; set; }
        public ChartFont ScaleFont { get; } = new ChartFont();
        public Visibility MaximumLineVisibility { get; set; }
        public Visibility MinimumLineVisibility { get; set; }
        public bool IsAutoRefreshForMinMaxValue { get; set; }
        public Visibility MajorGridVisibility { get; set; }
        public ScaleOrientationEnum Orientation { get; set; }
        public Visibility AxisVisibility { get; set; }
        public Brush AxisBrush { get; set; }
    }

    public class CrosshairPopup
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
    }

    public class TitleBar
    {
        /// <summary>The series named in the panel's title bar.</summary>
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
    }

    /// <summary>A series' settings window.</summary>
    public interface IChartSettings
    {
        string Id { get; }
        void Close();
    }

    public abstract class SeriesBase : IChartSettings
    {
        public string Id { get; set; }
        public string XField { get; set; }
        public string YField { get; set; }
        public void Close() { }
    }

    public class CandleStickSeries : SeriesBase { }
    public class OhlcSeries : SeriesBase { }
    public class HlcSeries : SeriesBase { }
    public class LineSeries : SeriesBase { }

    /// <summary>Settings of new series.</summary>
    public class SettingTools
    {
        private static readonly SettingTools instance = new SettingTools();

        public static SettingTools Instance() { return instance; }

        public void SetLineSeriesValue(LineSeries series, string id)
        {
            series.Id = id;
        }
    }
}

namespace ModulusFE.Controls
{
    /// <summary>The chart's range selector (its brush resource is looked up by this type).</summary>
    public interface IDataRangeSelector
    {
    }
}

namespace ModulusFE.Controls.BasicChart
{
    public class PriceNode
    {
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
    }

    /// <summary>A bar of the chart: date, prices, volume and amount.</summary>
    public class DataNode
    {
        public string DateText { get; set; }
        public PriceNode Price { get; set; } = new PriceNode();
        public double Volume { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>A date cell of an exported bar table.</summary>
    public class DateDataNode
    {
    }
}
