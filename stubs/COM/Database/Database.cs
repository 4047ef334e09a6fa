// Stand-in for the trading-client framework's local data store (DB.Database.Database): the code
// lists, the current quote stock and the watchlists the parts share, the login and pre-sale
// advance-delivery hooks the listing screens (004) subscribe to (the host raises LoginDelegate
// after a login), and the settings the spot financing page (003) reads.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using COM.Model;

namespace DB.Database
{
    public partial class Database
    {
        /// <summary>Raised with the new quote stock whenever QuoteStock is set.</summary>
        public static event Action<Stock, EventArgs> OnQuoteStockChangeEvent;

        /// <summary>Watchlists by name.</summary>
        public static Dictionary<string, ObservableCollection<Stock>> OptionStockList { get; } = new Dictionary<string, ObservableCollection<Stock>>();

        private static string optionalContent;

        /// <summary>Text of the watchlist button (add or remove); setting it raises OptionalContentEvent.</summary>
        public static string OptionalContent
        {
            get { return optionalContent; }
            set { optionalContent = value; OptionalContentEvent?.Invoke(null, EventArgs.Empty); }
        }

        public static event EventHandler OptionalContentEvent;

        public static Action<EventArgs> LoginDelegate;
        public static Action<YSAdvanceModel, EventArgs> YSAdvanceDelegate;
        /// <summary>Id of the trading menu shown now (11115: pre-sale listing).</summary>
        public static int CurMainMenuID;

        /// <summary>Every product of the trading system, as the host loads it.</summary>
        public static List<Stock> AllStockList { get; set; }

        /// <summary>The product being quoted; setting it raises OnQuoteStockChangeEvent.</summary>
        public static Stock QuoteStock
        {
            get { return quoteStock; }
            set { quoteStock = value; OnQuoteStockChangeEvent?.Invoke(value, System.EventArgs.Empty); }
        }

        private static Stock quoteStock;

        private static readonly Database instance = new Database();
        private readonly Dictionary<string, object> settings = new Dictionary<string, object> { { "StockModule", new TORREBEX.Framework.StockModuleSet() } };

        public static Database GetDatabaseInstance()
        {
            return instance;
        }

        /// <summary>The setting of that name (null when there is none).</summary>
        public object GetSetting(string name)
        {
            settings.TryGetValue(name, out object value);
            return value;
        }
    }
}
