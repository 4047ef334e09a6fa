// Stand-in for the trading core's quote link of the query pages (COM.TradeCore.tradeQuoteDeal):
// the goods codes the page shows now, for the quote side to follow, and the listing screens' (004)
// call to show a product's intraday quote.
using System.Collections.Generic;
using System.Linq;

namespace COM.TradeCore
{
    public partial class tradeQuoteDeal
    {
        public static tradeQuoteDeal Current { get; } = new tradeQuoteDeal();

        /// <summary>Codes of the goods the page shows.</summary>
        public List<string> codeList;

        /// <summary>Shows the product's intraday quote (it becomes the quote stock).</summary>
        public void ToFenTime(string code)
        {
            var stock = DB.Database.Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code);
            if (stock != null)
                DB.Database.Database.QuoteStock = stock;
        }
    }
}
