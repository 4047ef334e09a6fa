using DB.Database;

namespace PRIVIRIO.Controls.ViewModel
{
    /// <summary>
    /// The order screens' trade account and the goods' trading rules (price step, decimals, lot,
    /// minimum order amount) that the listing screens load from the goods query.
    /// </summary>
    public partial class AsyncXHTYEntrustViewModel
    {
        private string tradeAccount = string.Empty;
        public string TradeAccount { get { return tradeAccount; } set { tradeAccount = value; OnPropertyChanged("TradeAccount"); } }

        public decimal StepPrice { get; set; } = 1;
        public int DecimalCount { get; set; }
        public int StepAmount { get; set; } = 1;
        public string FormatPrice { get; set; }
        protected int minAmount;

        /// <summary>Code of the product being quoted (the keyboard wizard makes its pick the quote stock).</summary>
        protected virtual string GetStockCode()
        {
            return Database.QuoteStock == null ? StockCode : Database.QuoteStock.ProdCode;
        }
    }
}
