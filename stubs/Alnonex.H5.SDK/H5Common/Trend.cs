// Stand-in for the H5 framework's trend point (Alnonex.Framework.H5Common.Trend): a minute's price,
// average, volume and turnover as the market-data client (010) fills them, under the names the
// analysis trend view model (014), the history trend window and the intraday chart (013) read.
using System;

namespace Alnonex.Framework.H5Common
{
    public partial class Trend
    {
        /// <summary>Minute of the point (HHmm).</summary>
        public uint tradeTime { get { return (uint)minTime; } }
        /// <summary>Day of the point.</summary>
        public DateTime tradeDate
        {
            get
            {
                DateTime d;
                DateTime.TryParseExact(marketDate.ToString(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d);
                return d.AddHours(minTime / 100).AddMinutes(minTime % 100);
            }
        }
        /// <summary>Volume of the minute.</summary>
        public decimal volume { get { return businessAmount; } }
        /// <summary>Price of the minute.</summary>
        public decimal openPosition { get { return hqPx; } }
        public decimal upOrDown { get; set; }
        public decimal AvgPrice { get { return avgPx; } }
        public decimal high { get; set; }
        public decimal low { get; set; }

        public int marketDate { get; set; }
        public int minTime { get; set; }
        public decimal hqPx { get; set; }
        public decimal avgPx { get; set; }
        public decimal wavgPx { get; set; }
        public decimal businessBalance { get; set; }
        public decimal businessAmount { get; set; }

        // The history trend window (013 HistryTrend).
        public decimal trend_Price { get { return hqPx; } }
        /// <summary>Minute of the point as HHmm.</summary>
        public string trend_TradeTime { get { return minTime.ToString("D4"); } }
        public decimal trend_Volume { get { return businessAmount; } }
        public decimal trend_Wavg { get { return wavgPx; } }

        // The intraday chart (013 ChartTimeCtrl): Tick is the minute counted from 09:00.
        public int Tick { get { return minTime / 100 * 60 + minTime % 100 - 9 * 60; } }
        public decimal ClearAvgPrice { get { return avgPx; } }
        public decimal LastPrice { get { return hqPx; } }
        public decimal TrendVol { get { return businessAmount; } }
    }
}
