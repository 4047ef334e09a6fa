// Stand-in for the framework's quote key (COM.Model.MarketKey): the message the quote channel
// hands to views (IHandle<MarketKey>) when the quoted product changes, with the members the spread
// screen (014) reads.
namespace COM.Model
{
    public partial class MarketKey
    {
        /// <summary>Market code (XCSM).</summary>
        public string Market { get; set; }
        /// <summary>Product code.</summary>
        public string InstrumentID { get; set; }

        /// <summary>Product code, as InstrumentID.</summary>
        public string Code { get { return InstrumentID; } set { InstrumentID = value; } }
        /// <summary>Market number of the product.</summary>
        public int MarketType { get; set; }
        /// <summary>Channel the key came on (1101: first product of a pair, 1102: second).</summary>
        public int ChannelType { get; set; }
        /// <summary>Sender's mark (-3: navigation from above).</summary>
        public int Stamp { get; set; }
    }
}
