// Style settings of the ModulusFE chart stand-in (see StockChartX.cs): kept as set.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ModulusFE
{
    public partial class DateTimeAxis
    {
        public Gridline MajorGridline { get; } = new Gridline();
    }

    public partial class Gridline
    {
        public Color LineColor { get; set; }
    }

    public partial class RuntimeStyle
    {
        public BackgroundStyle BackgroundStyle { get; } = new BackgroundStyle();
        public KlineStyle KlineStyle { get; } = new KlineStyle();
        /// <summary>Colours of the data series (six to start with).</summary>
        public List<DataSeriesStyle> DataSeries { get; } = new List<DataSeriesStyle>
        {
            new DataSeriesStyle(), new DataSeriesStyle(), new DataSeriesStyle(), new DataSeriesStyle(), new DataSeriesStyle(), new DataSeriesStyle()
        };
        public FirstDateStyle FirstDate { get; } = new FirstDateStyle();
        public CrossStyle CrossStyle { get; } = new CrossStyle();
        public TextStyle TextStyle { get; } = new TextStyle();
        public GridOption GridOption { get; } = new GridOption();
    }

    public partial class BackgroundStyle
    {
        public bool HasTopLeftBorder { get; set; }
        public bool HasBottomRightBorder { get; set; }
        public bool ShowRedTick { get; set; }
        public bool FillBackground { get; set; }
        public bool IsShowExtAxis { get; set; }
        public TickStyle TickStyle { get; } = new TickStyle();
        public Color UpBackgroundBrush { get; set; }
        public Color LowerBackgroundBrush { get; set; }
        public LinearGradientMode GradientMode { get; set; }
        public YAxisCoordinateType YAxisCoordinateStyle { get; set; }
        public Rectangle ArrayFillRect { get; set; }
        public Point ArrayTextPoint { get; set; }
    }

    public partial class TickStyle
    {
        public TickPenCountFoucsStyleEnum TickCountFocus { get; set; }
        public int TickCountLeft { get; set; }
        public int TickCountRight { get; set; }
        public int TickCountBottom { get; set; }
        public bool LeftAndRightTickInvert { get; set; }
        public Font TickFont { get; set; }
        public Color TickColor { get; set; }
    }

    public partial class KlineStyle
    {
        public Color HVolColor { get; set; }
        public Color RedColor { get; set; }
        public Color LVolColor { get; set; }
        public Color GreenColor { get; set; }
    }

    public partial class DataSeriesStyle
    {
        public Color DataColor { get; set; }
        public bool UpSolid { get; set; }
        public Color UpBrush { get; set; }
        public bool DownSolid { get; set; }
        public Color DownBrush { get; set; }
    }

    public partial class FirstDateStyle
    {
        public string CodeForRight { get; set; }
    }

    public partial class CrossStyle
    {
        public Pen VerLine { get; set; }
        public Pen HorLine { get; set; }
    }

    public partial class TextStyle
    {
        public Color Color { get; set; }
    }

    public partial class GridOption
    {
        public bool XGridOn { get; set; }
    }

    public partial class BorderInfo
    {
        public int HisKLineShowState { get; set; }
        public int ComputeState { get; set; }
        public InfoGroup FirstGroup { get; } = new InfoGroup();
    }

    public partial class InfoGroup
    {
        public string Caption { get; set; }
        public Rectangle DiffPadding { get; set; }
        public Font LabelFont { get; set; }
        public int CharLength { get; set; }
        public int CharSpace { get; set; }
        public bool OPVisible { get; set; }
        public bool Visible { get; set; }
        public InfoItem FirstInfo { get; } = new InfoItem();
    }

    public partial class InfoItem
    {
        public Font CaptionFont { get; set; }
        public bool WeekDayVisible { get; set; }
        public Toggle WeekDay { get; } = new Toggle();
        public Toggle Tick { get; } = new Toggle();
        public Toggle Summit { get; } = new Toggle();
        public int CharLength { get; set; }
        public int CharSpace { get; set; }
        public bool OPVisible { get; set; }
        public int TickXCount { get; set; }
        public int TickYCount { get; set; }
    }

    public partial class Toggle
    {
        public bool Visible { get; set; }
    }

    public partial class DataSeries
    {
        public string Name { get; set; }
        public HQDataFormat DataFormat { get; set; }
        public int YAxisID { get; set; }
        public bool IsUseXAxisID { get; set; }
        public SeriesStyle SeriesStyle { get; } = new SeriesStyle();
    }

    public partial class SeriesStyle
    {
        public PenStroke PenStroke { get; } = new PenStroke();
        public AreaFill AreaFill { get; } = new AreaFill();
    }

    public partial class PenStroke
    {
        public Color Color { get; set; }
        public float Width { get; set; }
    }

    public partial class AreaFill
    {
        public Color Color { get; set; }
        public bool Visible { get; set; }
        public Color InvertColor { get; set; }
        public bool PositveInvert { get; set; }
        public PriceReferenceEnum PriceReference { get; set; }
    }
}
