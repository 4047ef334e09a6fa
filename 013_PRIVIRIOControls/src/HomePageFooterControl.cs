/*
 * Builds a footer strip for one product out of text blocks laid left to right, and fills them from
 * a quote snapshot. The constructor stores the product and places name, price, change percent,
 * change, low/high, previous close and time in a horizontal panel. SetData looks up the snapshot
 * through the IHqConnector service on each call. HomePageFooterLowestHight pairs the low and high
 * blocks, and HomePageFooterBorder is a Border that carries a dash pattern.
 */
using System.Windows.Controls;
using COM.Core;
using COM.Interface;
using COM.Model;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 页脚滚动的一个产品: 最新价, 涨跌幅, 涨跌, 最低/最高, 昨收, 时间
    /// </summary>
    public class HomePageFooterControl : UserControl
    {
        public HomePageFooterInfo Info { get; } = new HomePageFooterInfo();

        public TextBlock StockName { get; } = new TextBlock();
        public TextBlock OrderPrice { get; } = new TextBlock();
        public TextBlock StockProportion { get; } = new TextBlock();
        public TextBlock StockDiff { get; } = new TextBlock();
        public HomePageFooterLowestHight Lowest_Hight { get; } = new HomePageFooterLowestHight();
        public TextBlock CloseLabel { get; } = new TextBlock();
        public TextBlock DateTime { get; } = new TextBlock();

        public HomePageFooterControl(Stock stock)
        {
            Info.Stock = stock;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            // The array order is the display order; a block not listed here is never shown.
            foreach (var part in new System.Windows.UIElement[] { StockName, OrderPrice, StockProportion, StockDiff, Lowest_Hight, CloseLabel, DateTime })
                panel.Children.Add(part);
            Content = panel;
        }

        /// <summary>显示产品的快照</summary>
        public void SetData(Stock stock)
        {
            var spot = Framework.Instance.GetService<IHqConnector>().GetUnitSpotData(stock);
            StockName.Text = stock.MarkerName + " ";
            // Without a snapshot only the name is updated; the other blocks keep their previous
            // text.
            if (spot == null)
                return;
            OrderPrice.Text = spot.Now + " ";
            // chgPct is shown with two decimals and a trailing space, so 1.234 becomes "1.23% ".
            // The trailing spaces separate the blocks.
            StockProportion.Text = spot.chgPct.ToString("0.00") + "% ";
            StockDiff.Text = spot.chg + " ";
            Lowest_Hight.Lowest.Text = spot.low + "/";
            Lowest_Hight.Hight.Text = spot.high + " ";
            CloseLabel.Text = spot.PrePrice + " ";
            // The local clock time of this update is shown, not a time taken from the quote.
            DateTime.Text = System.DateTime.Now.ToString("HH:mm:ss");
        }
    }

    /// <summary>
    /// 页脚产品的信息
    /// </summary>
    public class HomePageFooterInfo
    {
        public Stock Stock { get; set; }
    }

    /// <summary>
    /// 最低价与最高价
    /// </summary>
    public class HomePageFooterLowestHight : StackPanel
    {
        public TextBlock Lowest { get; } = new TextBlock();
        public TextBlock Hight { get; } = new TextBlock();

        public HomePageFooterLowestHight()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(Lowest);
            Children.Add(Hight);
        }
    }
}

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 页脚的外框 (可画虚线)
    /// </summary>
    public class HomePageFooterBorder : System.Windows.Controls.Border
    {
        public System.Windows.Media.DoubleCollection StrokeDashArray { get; set; }
    }
}
