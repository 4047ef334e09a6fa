// Stand-in for the quote framework's snapshot cache (H5SDK.Connection.SnapShotCaches): the goods
// contract records (the host fills them at login from the trading server's goods).
using System.Collections.Generic;
using COM.Model;

namespace H5SDK.Connection
{
    public partial class SnapShotCaches
    {
        public List<T2StockInfo> T2StockInfoList { get; } = new List<T2StockInfo>();
    }
}
