using System.Windows;
using System.Linq;
using COM.Model;
using DB.Database;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// Helpers of the quote converters.
    /// </summary>
    public static partial class MarketHelper
    {
        /// <summary>
        /// Brush for a price compared to the previous close: the application brush named by
        /// resKey. The direction value and the parameter are the binding's, kept for callers that
        /// tell arrows apart.
        /// </summary>
        public static object ResultHelper(object direction, object parameter, string resKey)
        {
            return Application.Current == null ? null : Application.Current.TryFindResource(resKey);
        }

        /// <summary>The product of that code in the stock list, or null.</summary>
        public static Stock GetStock(string code)
        {
            return Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code);
        }
    }
}
