// Stand-in for the quote SDK's service agent (Alnonex.Framework.SDK.H5Service.HSServiceAgent): a
// product's market and kind, looked up in the product list (Database.AllStockList).
using System.Linq;
using DB.Database;

namespace Alnonex.Framework.SDK.H5Service
{
    public partial class HSServiceAgent
    {
        private static readonly HSServiceAgent service = new HSServiceAgent();

        public static HSServiceAgent getHSService()
        {
            return service;
        }

        /// <summary>Market code of the product; null when it is not in the product list.</summary>
        public string getMarketByCode(string code)
        {
            return Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code)?.StockMarket;
        }

        /// <summary>The market-data server lists goods only, no indexes.</summary>
        public bool isIndex(string code)
        {
            return false;
        }
    }
}
