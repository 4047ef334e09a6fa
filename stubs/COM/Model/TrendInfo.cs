// Stand-in for the framework's intraday point (COM.Model.TrendInfo): the quote panel's trend info
// and the point the intraday chart draws.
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
    }
}
