// Stand-in for the framework's summary row by product, side and day (COM.Model.GatherOpDateModel),
// as the history deal and order queries (015, 016) fill it.
using System;

namespace COM.Model
{
    public partial class GatherOpDateModel
    {
        public string StockCode { get; set; }
        public string StockName { get; set; }
        public string EntrustWay { get; set; }
        public string EntrustBs { get; set; }
        public decimal EntrustAmount { get; set; }
        public decimal DealAmount { get; set; }
        public decimal DealBalance { get; set; }
        /// <summary>Average price: DealBalance over DealAmount.</summary>
        public decimal AvgBalance { get; set; }
        public DateTime DealDate { get; set; }
    }
}
