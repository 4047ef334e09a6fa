// Product record (COM.Model.Stock, see Stock.H5.cs): the members the market-analysis views (014) read.
namespace COM.Model
{
    public partial class Stock
    {
        public MarketID MarketType { get; set; }
        /// <summary>The product's name and code under the analysis views' names.</summary>
        public string SymbolName { get { return ProdName; } set { ProdName = value; } }
        public string SymbolCode { get { return ProdCode; } set { ProdCode = value; } }
    }
}
