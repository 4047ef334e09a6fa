// Chart period kinds and the chip-distribution layer of the ModulusFE chart stand-in (see
// StockChartX.cs), kept as set; nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ModulusFE
{
    public class Period
    {
        public enum Type
        {
            Day = 0,
            FiveMinuteWithTrendAxis = 1,
            Hour = 2,
            Week = 3,
            Month = 4,
            Minute15 = 5,
            Minute5 = 6,
            Minute1 = 7,
            Minute30 = 8,
            LargeTime = 9,
            Minute10 = 10,
            QuarterYear = 11,
            HalfYear = 12,
            Year = 13,
            WeekAndMinut30Chart = 14,
            HourAndMinut120Chart = 15,
            WeekAndMinut5Chart = 16
        }
    }
}

namespace ModulusFE.Controls.BasicChart
{
    public class ProjectionGraphics
    {
        public ObservableCollection<UIElement> UIPoints { get; } = new ObservableCollection<UIElement>();
    }

    public class GraphContainer
    {
        public List<object> GraphInformationList { get; } = new List<object>();
    }

    public class ChipDistributionGraph
    {
        public GraphContainer GraphContainer { get; } = new GraphContainer();
    }

    /// <summary>The chip-distribution (CCV) layer: its saved projection points and graph.</summary>
    public static class CCV
    {
        public const string Default_ChipDistributionPanelName = "ChipDistributionPanel";
        public static ProjectionGraphics Default_ProjectionGraphics { get; } = new ProjectionGraphics();
        public static ChipDistributionGraph Default_ChipDistributionGraph { get; } = new ChipDistributionGraph();
    }
}
