// Stand-in (stream I17): the snapshot members that 013's footer reads under another product's
// names: Now the last price, PrePrice the previous close, Decimal the change, TradeStatus,
// StockTypeID (product kind; 0 for goods).
namespace Alnonex.Framework.H5Common
{
    public partial class SpotData
    {
        public decimal Now { get { return last; } }
        public decimal PrePrice { get { return preClose; } set { preClose = value; } }
        public decimal? Decimal { get { return chg; } }
        public TradeStatus TradeStatus { get { return tradeStatus; } }
        public int StockTypeID { get; set; }
    }
}
