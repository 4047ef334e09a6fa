// Trend point (COM.Model.TrendInfo, see TrendInfo.cs): the members the analysis trend view model
// (014) sets and reads.
using System;

namespace COM.Model
{
    public partial class TrendInfo
    {
        public DateTime time { get; set; }
        public DateTime date { get; set; }
        public uint amount { get; set; }
        /// <summary>Minute of the point (HHmm).</summary>
        public uint crc { get; set; }
        public decimal open { get; set; }
        public decimal close { get; set; }
        public decimal volume { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        /// <summary>"HistoryTrend" for a past day's point, which the local store keeps.</summary>
        public string TrendType { get; set; }
    }
}
