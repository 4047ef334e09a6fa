// Stand-in for the terminal's session definitions that the listing window (004 WinHangTrade)
// reads: CommDefine.Custom.Tradeaccounts is the user's trading accounts (GlobalData.TradeAccountList),
// each with its holder's name (AccountName).
using System.Collections.Generic;

namespace COM.Model
{
    public static class CommDefine
    {
        public static class Custom
        {
            public static List<TradeAccountModel> Tradeaccounts
            {
                get { return GlobalData.TradeAccountList; }
            }
        }
    }
}
