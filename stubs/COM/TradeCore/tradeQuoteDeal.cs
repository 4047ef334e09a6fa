// Stand-in for the trading core's quote link of the query pages (COM.TradeCore.tradeQuoteDeal):
// the goods codes the page shows now, for the quote side to follow.
using System.Collections.Generic;

namespace COM.TradeCore
{
    public partial class tradeQuoteDeal
    {
        public static tradeQuoteDeal Current { get; } = new tradeQuoteDeal();

        /// <summary>Codes of the goods the page shows.</summary>
        public List<string> codeList;
    }
}
