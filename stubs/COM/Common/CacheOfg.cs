// Stand-in for the framework's configuration cache (CacheOfg): a form's trade accounts (key
// "TraderAccount") are the user's accounts (GlobalData.TradeAccountList, which the host fills at
// login) in the market of the session's account (GlobalData.Account), that pass the filter.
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
            string market = GlobalData.TradeAccountList.Where(a => a.FundAccount == GlobalData.Account).Select(a => a.MarketID).FirstOrDefault();
            return GlobalData.TradeAccountList.Where(a => a.MarketID == market).Where(filter).ToList();
        }
    }
}
