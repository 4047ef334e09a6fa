using System.Linq;
using COM.Model;
using DB.Database;

namespace PRIVIRIO.Controls.Converter
{
    public static partial class MarketHelper
    {
        /// <summary>The product of that code in the stock list, or null.</summary>
        public static Stock GetStock(string code)
        {
            return Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code);
        }
    }
}
