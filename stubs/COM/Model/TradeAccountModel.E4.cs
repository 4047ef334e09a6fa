// Stand-in members of the trading-account model (COM.Model.TradeAccountModel) that the listing
// and pick screens (004) read and set: the account number, its market, owner, kind and label.
namespace COM.Model
{
    public partial class TradeAccountModel
    {
        public string MarketID { get; set; }
        public string UserID { get; set; }
        public string UserCode { get; set; }
        public string Prop { get; set; }
        public string SettlementAccount { get; set; }
        public string ShowAccount { get; set; }
    }
}
