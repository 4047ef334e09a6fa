// K-line bar and trend point (Alnonex.Framework.H5Common, see KLine.cs): the text fields the history
// trend window (013 HistryTrend) shows and the point fields it reads, over their own values.
namespace Alnonex.Framework.H5Common
{
    public partial class Kentity
    {
        public string open { get { return openPx.ToString(); } }
        public string high { get { return highPx.ToString(); } }
        public string low { get { return lowPx.ToString(); } }
        public string close { get { return closePx.ToString(); } }
        /// <summary>Average price: turnover over volume.</summary>
        public string wavg { get { return businessAmount == 0 ? "0" : ((decimal)businessBalance / businessAmount).ToString("0.00"); } }
        public string amount { get { return businessAmount.ToString(); } }
        public string handsBalance { get { return businessBalance.ToString(); } }
    }

    public partial class Trend
    {
        public decimal trend_Price { get { return hqPx; } }
        /// <summary>Minute of the point as HHmm.</summary>
        public string trend_TradeTime { get { return minTime.ToString("D4"); } }
        public decimal trend_Volume { get { return businessAmount; } }
        public decimal trend_Wavg { get { return wavgPx; } }
    }
}
