// Trend point (Alnonex.Framework.H5Common.Trend, see KLine.cs): the names the analysis trend view
// model (014) reads, over the point's own values.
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
    }

    public partial class SpotData
    {
        /// <summary>Market number and code under the analysis view models' names.</summary>
        public int MarketIndex { get { return MarketNo; } set { MarketNo = value; } }
        public string Code { get { return ProdCode; } set { ProdCode = value; } }
        public bool HaveQuotation { get; set; }
    }
}
