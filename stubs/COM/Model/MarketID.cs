// Stand-in for the framework's market kinds (COM.Model.MarketID): the members the market-analysis
// views (014) compare a product's Stock.MarketType with.
namespace COM.Model
{
    public enum MarketID
    {
        Index,
        SHA,
        DCE,
        WH,
        SHF,
        HK,
        GI,
        CF,
        LME,
        FE,
    }
}
