// Stand-in member of the trading core's quote link (COM.TradeCore.tradeQuoteDeal) that the listing
// screens (004) call: show the product's intraday quote (it becomes the quote stock).
using System.Linq;

namespace COM.TradeCore
{
    public partial class tradeQuoteDeal
    {
        public void ToFenTime(string code)
        {
            var stock = DB.Database.Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code);
            if (stock != null)
                DB.Database.Database.QuoteStock = stock;
        }
    }
}
