// Stand-in for the framework's order model (COM.Model.EntrustModel): an order the user has just
// sent, as the order/fill channel reports it.
namespace COM.Model
{
    public partial class EntrustModel
    {
        public string UserTradeAccount { get; set; }
        public string EntrustNo { get; set; }
        public string StockCode { get; set; }
        /// <summary>Far leg of an arbitrage order.</summary>
        public string StockCodeFar { get; set; }
        public decimal EntrustPrice { get; set; }
        public decimal EntrustAmount { get; set; }
        /// <summary>1 buy, 2 sell.</summary>
        public string EntrustBS { get; set; }
        /// <summary>1 open (订立), 2 transfer (转让).</summary>
        public string EntrustTS { get; set; }
        public string EntrustTime { get; set; } = string.Empty;
        /// <summary>1 market order.</summary>
        public string EntrustStyle { get; set; }
        /// <summary>1 arbitrage order.</summary>
        public string EntrustPro { get; set; }
    }
}
