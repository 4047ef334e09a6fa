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
        public string StockName { get { return ProdName; } set { ProdName = value; } }
        /// <summary>Ticked in a stock picker.</summary>
        public bool IsSelectStock { get; set; }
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

        public decimal UpLimitPrice { get; set; }
        public decimal DecLimitPrice { get; set; }
        public decimal? CostPrice { get; set; }

        // the names the intraday chart and the K-line view read
        public string Code { get { return ProdCode; } set { ProdCode = value; } }
        public string Name { get { return ProdName; } set { ProdName = value; } }
        public string ProductCode { get { return ProdCode; } set { ProdCode = value; } }
        public string ProductName { get { return ProdName; } set { ProdName = value; } }
        public string MarketNoType { get { return HqTypeCode; } set { HqTypeCode = value; } }
        public string Market { get { return StockMarket; } }
        /// <summary>Place of the product in the product list (Database.AllStockList); -1 when absent.</summary>
        public int ProdCodeIndex { get { return DB.Database.Database.AllStockList?.IndexOf(this) ?? -1; } }
        /// <summary>Change of the last price against the previous close.</summary>
        public decimal PriceNoZoom { get { return LastPx - PreclosePrice; } }
        /// <summary>Average price of the day's trend, the base the intraday chart colours against.</summary>
        public decimal PreClosePriceNoZoom { get; set; }

        /// <summary>Forgets the latest quote.</summary>
        public void Clear()
        {
            LastPx = PreclosePrice = HighPx = LowPx = PxChange = PxChangeRate = OpenPrice = 0;
            BusinessAmount = 0;
            Date = 0;
        }
    }
}
