/*
 * Holds one delivery record as plain auto-properties, with dates and times as strings, money
 * values as decimals and the amount as an int. The setters only store values and raise nothing
 * themselves.
 */
using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.Model
{
    internal class DeliveryModel : ModelBase
    {
        public string DealDate { get; set; }

        public string DealTime { get; set; }

        public string BizName { get; set; }

        public string StockName { get; set; }

        public string StockCode { get; set; }
        
        public decimal DealPrice { get; set; }

        /// <summary>
        /// Only whole amounts can be stored here.
        /// </summary>
        public int DealAmount { get; set; }

        public decimal OccurBalance { get; set; }

        public decimal Commission { get; set; }

        public decimal ApplyFarex { get; set; }

        public string OrderNo { get; set; }

        public string DealNo { get; set; }

        public string SettlementAccount { get; set; }


        public string SubmitTime { get; set; }
    }
}
