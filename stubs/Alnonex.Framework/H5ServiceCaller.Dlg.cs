// Stand-in for the quote framework's service caller (Alnonex.Framework.H5Service.H5ServiceCaller):
// a day's trend and the five-day trend, passed on to the market-data client.
using System.Collections.Generic;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;

namespace Alnonex.Framework.H5Service
{
    public static partial class H5ServiceCaller
    {
        /// <summary>The trend of a product on date (0 = the latest day).</summary>
        public static List<Trend> SetTrend(string hqTypeCode, string prodCode, uint date, uint dateOffset, uint crc, uint minTime, bool isExist)
        {
            return QuoteService.SyncGetTrend(hqTypeCode, prodCode, date, dateOffset, crc, isExist, minTime) ?? new List<Trend>();
        }

        /// <summary>The trend of a product's last five days.</summary>
        public static List<Trend> SetMultTrend(string hqTypeCode, string prodCode)
        {
            return QuoteService.SynGetDay5Trend(hqTypeCode, prodCode) ?? new List<Trend>();
        }
    }
}
