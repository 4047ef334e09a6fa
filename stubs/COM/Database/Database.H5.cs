// Local data the market-data client (010) reads (see Database.cs).
using System.Collections.Generic;
using COM.Model;

namespace DB.Database
{
    public partial class Database
    {
        /// <summary>Every product of the trading system, as the host loads it.</summary>
        public static List<Stock> AllStockList { get; set; }

        /// <summary>The product being quoted; setting it raises OnQuoteStockChangeEvent.</summary>
        public static Stock QuoteStock
        {
            get { return quoteStock; }
            set { quoteStock = value; OnQuoteStockChangeEvent?.Invoke(value, System.EventArgs.Empty); }
        }

        private static Stock quoteStock;
    }
}
