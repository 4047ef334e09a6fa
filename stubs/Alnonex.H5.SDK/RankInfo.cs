// Stand-in for the quote framework's order-book level (COM.DataAccess.WebTQuote.RankInfo), here
// beside the snapshot (SpotData) whose levels it shows.
namespace COM.DataAccess.WebTQuote
{
    public partial class RankInfo
    {
        public decimal Price { get; set; }
        /// <summary>Lots at this price.</summary>
        public decimal TotalLots { get; set; }
    }
}
