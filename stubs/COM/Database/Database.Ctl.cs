// Local data the shared controls (013) read (see Database.cs): the quote-stock change event and
// the watchlists with their button text.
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
    }
}
