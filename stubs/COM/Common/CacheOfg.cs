// Stand-in for the framework's configuration cache (CacheOfg): the trade accounts of a form are
// the session's account (GlobalData.Account; the trading server stand-in answers its shareholder
// account under the same number).
using System;
using System.Collections.Generic;
using System.Linq;
using COM.Model;

namespace COM.Common
{
    public partial class CacheOfg
    {
        public static CacheOfg Instance { get; } = new CacheOfg();

        public List<TradeAccountModel> GetTradeAccounts(string cacheGroup, string frmName, string key, Func<TradeAccountModel, bool> filter)
        {
            var all = new List<TradeAccountModel>();
            if (!string.IsNullOrEmpty(GlobalData.Account))
                all.Add(new TradeAccountModel { FundAccount = GlobalData.Account, ShareholderAccount = GlobalData.Account });
            return all.Where(filter).ToList();
        }
    }
}
