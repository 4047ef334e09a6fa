// Stand-in for the trading-client framework's product record (COM.Model.Stock, kept beside
// DB.Database.Database): the members the
// market-data client (010) reads.
namespace COM.Model
{
    public partial class Stock
    {
        public string ProdCode { get; set; }

        /// <summary>Listing date, yyyyMMdd.</summary>
        public string Issue_Date { get; set; }

        public decimal OpenPrice { get; set; }
    }
}
