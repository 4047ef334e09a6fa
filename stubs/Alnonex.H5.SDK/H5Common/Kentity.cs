// Stand-in for the H5 framework's K-line bar (Alnonex.Framework.H5Common.Kentity): a bar's prices,
// volume and turnover as the market-data client (010) fills them, the change against the bar
// before, which the K-line data panel (013) lists, its time as the K-line store keys it, and the
// text fields the history trend window (013 HistryTrend) shows.
namespace Alnonex.Framework.H5Common
{
    public partial class Kentity
    {
        public decimal priceChange { get; set; }
        public decimal priceChangeRate { get; set; }

        /// <summary>Time of the bar, yyyyMMddHHmm.</summary>
        public long TIME { get { return date * 10000L + minTime; } }

        public int date { get; set; }
        public int minTime { get; set; }
        public decimal openPx { get; set; }
        public decimal closePx { get; set; }
        public decimal highPx { get; set; }
        public decimal lowPx { get; set; }
        public decimal settlement { get; set; }
        public long amout { get; set; }
        public long businessAmount { get; set; }
        public long businessBalance { get; set; }

        public string open { get { return openPx.ToString(); } }
        public string high { get { return highPx.ToString(); } }
        public string low { get { return lowPx.ToString(); } }
        public string close { get { return closePx.ToString(); } }
        /// <summary>Average price: turnover over volume.</summary>
        public string wavg { get { return businessAmount == 0 ? "0" : ((decimal)businessBalance / businessAmount).ToString("0.00"); } }
        public string amount { get { return businessAmount.ToString(); } }
        public string handsBalance { get { return businessBalance.ToString(); } }
    }
}
