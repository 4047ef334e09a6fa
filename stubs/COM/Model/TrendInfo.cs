// Stand-in for the framework's intraday point (COM.Model.TrendInfo).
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
    }
}
