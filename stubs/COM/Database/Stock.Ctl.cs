// Product record (COM.Model.Stock, see Stock.H5.cs): the members the shared controls (013) read,
// with its latest quote as the snapshot cache (SnapShotCaches) copies it in. StockCode is ProdCode
// under the order screens' name; StockMarket is the market code of HqTypeCode.
namespace COM.Model
{
    public partial class Stock
    {
        public string ProdName { get; set; }
        /// <summary>Quote type, "market.type" (XCSM.GDS).</summary>
        public string HqTypeCode { get; set; }
        public int SharesPerHand { get; set; }

        public string StockCode { get { return ProdCode; } set { ProdCode = value; } }
        public string StockMarket { get { return (HqTypeCode ?? string.Empty).Split('.')[0]; } }

        public decimal LastPx { get; set; }
        public decimal PreclosePrice { get; set; }
        public decimal HighPx { get; set; }
        public decimal LowPx { get; set; }
        public long BusinessAmount { get; set; }
        public decimal PxChange { get; set; }
        public decimal PxChangeRate { get; set; }
        /// <summary>Time of the latest quote, HHmmssfff.</summary>
        public long Date { get; set; }

        /// <summary>Forgets the latest quote.</summary>
        public void Clear()
        {
            LastPx = PreclosePrice = HighPx = LowPx = PxChange = PxChangeRate = OpenPrice = 0;
            BusinessAmount = 0;
            Date = 0;
        }
    }
}
