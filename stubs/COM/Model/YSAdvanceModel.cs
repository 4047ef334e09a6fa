// Stand-in for the trading client's pre-sale advance-delivery event (COM.Model.YSAdvanceModel) that
// Database.YSAdvanceDelegate hands to the listing screens: the buyer's and seller's accounts.
namespace COM.Model
{
    public partial class YSAdvanceModel
    {
        public string BuyerAccountNo { get; set; }
        public string SellerAccountNo { get; set; }
    }
}
