// Stand-in members of the trading-account model (COM.Model.TradeAccountModel) that the listing
// screens (004) read: the account number and its market.
namespace COM.Model
{
    public partial class TradeAccountModel
    {
        public string TradeAccount { get; set; }
        public string MarketID { get; set; }
    }
}
