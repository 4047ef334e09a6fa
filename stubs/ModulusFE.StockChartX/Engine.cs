// Stand-in for the ModulusFE StockChartX engine's settings model (see StockChartX.cs), as the
// analysis view models (014) set it: panels, scales, grid, info panel, crosshair, title bar,
// series kinds and projection graphics are kept as set. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ModulusFE
{
    public enum YGridStepType { Free, Actual, Line }
    public enum PriceStyleEnum { Price, Line }
    public enum ScrollerVisibilityEnum { Visible, Collapsed }
    public enum InfoPanelItemsOrientation { Vertical, Horizontal }
    public enum ScaleOrientationEnum { Left, Right }
    public enum CrosshairLineStyleEnum { Solid, Dot }
    public enum VerticalAlignment { Top, Center, Bottom }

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

    public partial class StockChartX
    {
        public UIContext UIContext { get; } = new UIContext();
        public GlobalSettings GlobalSettings { get { return UIContext.GlobalSettings; } }
        public ChartPanel MainPanel { get { return Panels[1]; } }
        public List<object> Indicators { get; } = new List<object>();
        public ChartStyle Style { get; } = new ChartStyle();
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

    public partial class ChartPanel
    {
        public string Name { get; set; }
        public Thickness PanelPadding { get; set; }
        public VerticalScale VerticalScale { get; } = new VerticalScale();
        public bool IsSelectable { get; set; }
        public bool IsMovable { get; set; }
        public bool IsResizable { get; set; }
        public bool IsDatumPanel { get; set; }
        public GlobalSettings GlobalSettings { get; } = new GlobalSettings();
        /// <summary>Shapes drawn over the panel (projection lines, chip points …).</summary>
        public ObservableCollection<UIElement> ProjectionGraphics { get; } = new ObservableCollection<UIElement> { new Canvas(), new Canvas() };
        public ObservableCollection<UIElement> Graphics { get; } = new ObservableCollection<UIElement>();
        public TitleBar TitleBar { get; } = new TitleBar();
        public CrosshairPopup CrosshairPopup { get; } = new CrosshairPopup();

        public Brush BackgroundBrush { get; set; }
        public Brush ScrollerTrackButtonsBackground { get; set; }
        public Brush ThumbBackground { get; set; }
        public InfoPanelItemsOrientation InfoPanelItemsOrientation { get; set; }
        public double YGridStep { get; set; }
        public double ScrollerHeight { get; set; }
        public YGridStepType YGridType { get; set; }
        public bool DisplayScaleText { get; set; }
        public bool DisplayScaleTriangle { get; set; }
        public bool IsRealTimeDataExpectedPlaceHolderVisible { get; set; }
        public bool ShowTicks { get; set; }
        public bool IsArrowKeysScrollEnabled { get; set; }
        public bool IsTitleBarVisible { get; set; }
        public bool UseKeyboard { get; set; }
        public double CrosshairLabelHeight { get; set; }
        public CornerRadius CrosshairLabelCornerRadii { get; set; }
        public HorizontalAlignment CrosshairLabelHorizontalAlignment { get; set; }
        public VerticalAlignment CrosshairLabelVerticalAlignment { get; set; }
        public double CrosshairLabelOffset { get; set; }
        public bool IsCrosshairValueDecimalsRespected { get; set; }
        public bool IsCrosshairValueMarginEnabled { get; set; }
        public CrosshairLineStyleEnum CrosshairLineStyle { get; set; }
        public int CrosshairValueDecimalsCount { get; set; }
        public Thickness CrosshairValueMargin { get; set; }
        public double CrosshairScaleLabelFontSize { get; set; }
        public ScaleAlignmentTypeEnum ScaleAlignmentType { get; set; }
        public double ScaleWidth { get; set; }
        public double ScaleHeight { get; set; }
        public double ScaleFontSize { get; set; }
        public double ScaleTriangleDimension { get; set; }
        public double ScaleTriangleOffset { get; set; }
        public Brush ScaleForeground { get; set; }
        public bool ShowCrosshairLabel { get; set; }
        public double YAxisLabelSpacing { get; set; }
        public Brush TitleBarBorderBrush { get; set; }
        public Brush TitleBarBackgroundBrush { get; set; }
        public double YAxisFontSize { get; set; }

        /// <summary>Adds a line series to the panel.</summary>
        public LineSeries AddLineSeries(int index)
        {
            return new LineSeries();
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
