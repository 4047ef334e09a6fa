// Trend point (COM.Model.TrendInfo, see TrendInfo.cs): the members the history trend window (013)
// draws.
using System;

namespace COM.Model
{
    public partial class TrendInfo
    {
        public decimal PreviousClose { get; set; }
        public decimal CurrentPrice { get; set; }
        public decimal Wavg { get; set; }
        public DateTime Time { get; set; }
        public decimal Volume { get; set; }
    }
}
