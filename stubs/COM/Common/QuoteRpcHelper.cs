// Stand-in for the framework's quote link (COM.Common.QuoteRpcHelper): looks a code up in the
// host's product list (Database.AllStockList) and makes a known stock the quoted one.
using System.Linq;
using COM.Model;

namespace COM.Common
{
    public partial class QuoteRpcHelper
    {
        private static readonly QuoteRpcHelper instance = new QuoteRpcHelper();

        public static QuoteRpcHelper GetInstance()
        {
            return instance;
        }

        /// <summary>The product with this code, or null when the code is not known.</summary>
        public Stock GetStockByCode(string code)
        {
            return DB.Database.Database.AllStockList?.FirstOrDefault(s => s.Code == code);
        }

        /// <summary>Makes the stock the quoted one; false when its code is not known.</summary>
        public bool OnSetCode(Stock stock)
        {
            Stock known = stock == null ? null : GetStockByCode(stock.Code);
            if (known == null)
                return false;
            DB.Database.Database.QuoteStock = known;
            return true;
        }
    }
}
