// Stand-in for the trading-client framework's product record (DB.Database.Stock): the members the
// market-data client (010) reads.
namespace DB.Database
{
    public partial class Stock
    {
        public string ProdCode { get; set; }

        /// <summary>Listing date, yyyyMMdd.</summary>
        public string Issue_Date { get; set; }

        public decimal OpenPrice { get; set; }
    }
}
