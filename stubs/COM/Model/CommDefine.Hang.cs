// Stand-in for the terminal's session definitions that the listing window (004 WinHangTrade)
// reads: CommDefine.Custom.Tradeaccounts is the user's trading accounts (GlobalData.TradeAccountList),
// each with its holder's name (AccountName), and Stock.MarketIndex is the trading market of a
// product (the pre-sale goods list's market id; 0 when the product is not listed there).
using System.Collections.Generic;
using System.Linq;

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

    public partial class TradeAccountModel
    {
        public string AccountName { get; set; }
    }

    public partial class Stock
    {
        public int MarketIndex
        {
            get
            {
                int market;
                var goods = GlobalData.goodInfoList_ys.FirstOrDefault(g => g.GoodCode == ProdCode);
                return goods != null && int.TryParse(goods.MaketId, out market) ? market : 0;
            }
        }
    }
}
