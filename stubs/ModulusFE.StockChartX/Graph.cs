// The graph model of the ModulusFE chart stand-in (see StockChartX.cs) as the history trend window
// (013 HistryTrend) sets it: series, y-axis definitions and indicator items (the chart's own
// colours and summary settings in StockChartX.cs); kept as set, nothing is drawn. A series, indicator item
// or axis looked up by a name or number it does not have is a new one that belongs to nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ModulusFE
{
    public enum ShowMarksType { ShowAll }
    public enum YAxisType { Left }
    public enum InfoPanelPositionEnum { Left }
    public enum XGridStepType { None, Line }
    public enum CoordinatesCalcType { Margin }

    public class GraphSeries
    {
        public string Name { get; set; }
        public Color SeriesColor { get; set; }
        public double BaseValue { get; set; }
        public bool ShowMarks { get; set; }
        public bool BorderMarksDisplayed { get; set; }
        public object Tooltip { get; set; }
        public YAxisType YAxis { get; set; }
    }

    /// <summary>Points of the line, several values each (BindingData).</summary>
    public class TimeLineSeries : GraphSeries
    {
        public Color ColorArea { get; set; }
        public string Type { get; set; }
        public double[] BindingData { get; set; }
        public ShowMarksType ShowMarksType { get; set; }
    }

    /// <summary>A horizontal line at a value.</summary>
    public class IndicatorLineSeries : GraphSeries
    {
        public IndicatorLineSeries(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }
    }

    public class GraphSeriesCollection : List<GraphSeries>
    {
        public GraphSeries LineSeries(string name)
        {
            return this.FirstOrDefault(s => s.Name == name) ?? new GraphSeries { Name = name };
        }
    }

    public class YAxisBorder
    {
        public bool AlwaysShowText { get; set; }
        public Color BorderColor { get; set; }
        public double YValue { get; set; }
        public double YBorderFixedPixels { get; set; }
        public double YFixedLabelOffset { get; set; }
        public double FontSize { get; set; }
        public Func<double, string> YFixedLabelFormat { get; set; }
        public Brush Foreground { get; set; }
        public bool ShowBorder { get; set; }
        public bool ShowGrid { get; set; }
        public Color GridColor { get; set; }
        public Visibility InfoVisible { get; set; }
        public double TickLength { get; set; }
        public Color TickColor { get; set; }
    }

    public class YAxisDefinition
    {
        public CoordinatesCalcType CoordinatesCalcType { get; set; }
        public List<YAxisBorder> YBorders { get; } = new List<YAxisBorder>();
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public Color YSliceForeground { get; set; }
        public Visibility InfoVisible { get; set; }
    }

    public class YAxisDefinitionCollection : List<YAxisDefinition>
    {
        public YAxisDefinition YCoord(int index)
        {
            return index >= 0 && index < Count ? this[index] : new YAxisDefinition();
        }
    }

    public class IndicatorItem
    {
        public double Value { get; set; }
        public string Name { get; set; }
        public Color IndicatorColor { get; set; }
        public bool ShowMarks { get; set; }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
    }

    public class IndicatorItemCollection : List<IndicatorItem>
    {
        public IndicatorItem IndicatorItem(string name)
        {
            return this.FirstOrDefault(i => i.Name == name) ?? new IndicatorItem { Name = name };
        }
    }

    public class GraphIndicatorInfoPanel
    {
        public IndicatorItemCollection IndicatorItems { get; } = new IndicatorItemCollection();
    }

    public static class BrushExtensions
    {
        /// <summary>The colour of a solid brush; transparent for others.</summary>
        public static Color ToColor(this Brush brush)
        {
            var solid = brush as SolidColorBrush;
            return solid == null ? Colors.Transparent : solid.Color;
        }
    }
}

namespace ModulusFE.CSharp
{
    public static class AmountNumUtil
    {
        /// <summary>An amount as text in 万 or 亿 above ten thousand, with the given decimals.</summary>
        public static string AmountConvert2(string amount, int decimals)
        {
            double value;
            if (!double.TryParse(amount, out value))
                return amount;
            string format = "F" + decimals;
            if (Math.Abs(value) >= 100000000)
                return (value / 100000000).ToString(format) + "亿";
            if (Math.Abs(value) >= 10000)
                return (value / 10000).ToString(format) + "万";
            return value.ToString(format);
        }
    }
}
