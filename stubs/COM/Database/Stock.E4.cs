// Stand-in members of the product record (DB.Database.Stock) that the pick screens (004) send at:
// the best bid and best offer of the last snapshot (SnapShotCaches.copy fills them).
namespace COM.Model
{
    public partial class Stock
    {
        public decimal BuyOnePic { get; set; }
        public decimal SellOnePic { get; set; }
    }
}
