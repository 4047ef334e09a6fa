// Stand-in for the framework's intraday point (COM.Model.TrendInfo): the quote panel's trend info
// and the point the intraday chart draws, the analysis trend view model (014) sets and reads, and
// the history trend window (013) draws.
using System;

namespace COM.Model
{
    public partial class TrendInfo
    {
        public string prodName { get; set; }
        public int minTime { get; set; }
        public DateTime curDateTime { get; set; }
        public decimal hqPx { get; set; }
        public decimal wavgPx { get; set; }
        public decimal businessAmount { get; set; }
        public decimal businessBalance { get; set; }

        // the point as the intraday chart draws it: minute from 09:00, prices and volumes
        public int Datetime { get; set; }
        public string NowTime { get; set; }
        public decimal LastPrice { get; set; }
        public decimal AvgPrice { get; set; }
        public decimal Vol { get; set; }
        public decimal AvgVol { get; set; }
        public decimal UpLimitPrice { get; set; }
        public decimal DecLimitPrice { get; set; }

        // the point as the analysis trend view model (014) sets and reads it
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

        // the point as the history trend window (013) draws it
        public decimal PreviousClose { get; set; }
        public decimal CurrentPrice { get; set; }
        public decimal Wavg { get; set; }
        public DateTime Time { get; set; }
        public decimal Volume { get; set; }
    }
}
