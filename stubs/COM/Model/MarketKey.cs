// Stand-in for the framework's quote key (COM.Model.MarketKey): the message the quote channel
// hands to views (IHandle<MarketKey>) when the quoted product changes.
namespace COM.Model
{
    public partial class MarketKey
    {
        /// <summary>Market code (XCSM).</summary>
        public string Market { get; set; }
        /// <summary>Product code.</summary>
        public string InstrumentID { get; set; }
    }
}
