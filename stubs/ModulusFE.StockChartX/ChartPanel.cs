// Stand-in for ModulusFE StockChartX's chart panel (ModulusFE.ChartPanel): its scale, grid, info
// panel, crosshair, title bar and projection graphics as the analysis view models (014) set them,
// its series and y-axis definitions and colours as the history trend window (013 HistryTrend) sets
// them; kept as set, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ModulusFE
{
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

        public GraphSeriesCollection Series { get; } = new GraphSeriesCollection();
        public YAxisDefinitionCollection YAxisDefinitions { get; } = new YAxisDefinitionCollection();
        public Color XAxisInvertedTickColor { get; set; }
        public Color DefaultXAxisInvertedTickColor { get; set; } = Colors.Gray;
        public Color YCoordColor { get; set; } = Colors.Gray;
        public Brush Background { get; set; }
        public Func<double, string> YFixedLabelFormat { get; set; }
        public Func<object, string> TrackTimeFormat { get; set; }
        public Brush ActiveInfoForeground { get; set; }

        public int Id { get; set; }
        public RuntimeStyle ActiveRuntimeStyle { get; } = new RuntimeStyle();
        public List<object> YAxisList { get; } = new List<object> { new DateTimeAxis() };
        public int HisKLineShowState { get; set; }
        public int HasIndicePanel { get; set; }
        /// <summary>Maps a panel's value before it is drawn.</summary>
        public Func<double, double, double> FillPanelData { get; set; }
    }
}
