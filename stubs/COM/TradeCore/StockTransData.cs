// Stand-in for the trading core's product data (COM.TradeCore.StockTransData): the trading unit
// of a product, from the product list the host loaded.
using System.Linq;
using COM.Enumerate;

namespace COM.TradeCore
{
    public partial class StockTransData
    {
        /// <summary>Shares in one lot of the product; 1 when the product is not in the list.</summary>
        public decimal GetEntrustAmount(ProductType productType, int marketNo, string productCode)
        {
            var stock = DB.Database.Database.AllStockList?.FirstOrDefault(s => s.ProdCode == productCode);
            return stock != null && stock.SharesPerHand > 0 ? stock.SharesPerHand : 1;
        }
    }
}
