// Trend point (Alnonex.Framework.H5Common.Trend, see KLine.cs) under the names the intraday chart
// (013 ChartTimeCtrl) reads: Tick is the minute counted from 09:00.
namespace Alnonex.Framework.H5Common
{
    public partial class Trend
    {
        public int Tick { get { return minTime / 100 * 60 + minTime % 100 - 9 * 60; } }
        public decimal ClearAvgPrice { get { return avgPx; } }
        public decimal LastPrice { get { return hqPx; } }
        public decimal TrendVol { get { return businessAmount; } }
    }
}
