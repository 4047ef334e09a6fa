// Stand-in for the H5 framework's quote data types (Alnonex.Framework.H5Common): a snapshot with
// its depth and trades, an instrument key, and their enums; members as the market-data client
// (010) fills and reads them.
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    public enum QuoteLevel
    {
        Level1 = 1,
        Level2 = 2,
    }

    public enum TradeStatus
    {
        none,
        normal,
        halt,
        noData,
        unlist,
        unlistend,
        pasue,
        unlistpasue,
        delisting,
        TRADE_STATUS_CONTINUOUS = normal,
        TRADE_STATUS_SUSPENDED = halt,
        TRADE_STATUS_CONTINUOUS_SCREENED = pasue,
    }

    public partial class SpotData
    {
        public string ProdCode { get; set; }
        public string ProdName { get; set; }
        public string HqTypeCode { get; set; }
        public string MarketMic { get; set; }
        public int MarketNo { get; set; }
        public QuoteLevel levelMode { get; set; }
        public int sharesPerHand { get; set; }
        public List<Transaction> Transactions { get; set; }
        public decimal open { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        public decimal close { get; set; }
        public decimal last { get; set; }
        public decimal lastVol { get; set; }
        public decimal preClose { get; set; }
        public decimal realPreClose { get; set; }
        public decimal buypx { get; set; }
        public long buysize { get; set; }
        public decimal sellpx { get; set; }
        public long sellsize { get; set; }
        public List<BidOfferInfo> bidInfos { get; set; }
        public List<BidOfferInfo> offerInfos { get; set; }
        public decimal chg { get; set; }
        public decimal chgPct { get; set; }
        public decimal amplitude { get; set; }
        public decimal orderPct { get; set; }
        public decimal orderDiff { get; set; }
        public decimal uppx { get; set; }
        public decimal downpx { get; set; }
        public decimal wavg { get; set; }
        public decimal invol { get; set; }
        public decimal outvol { get; set; }
        public decimal circulationShares { get; set; }
        public decimal totalShares { get; set; }
        public decimal marketValue { get; set; }
        public decimal circulationValue { get; set; }
        public decimal turnoverRatio { get; set; }
        public decimal pe { get; set; }
        public decimal dynPb { get; set; }
        public long dataTimeStamp { get; set; }
        public int mins { get; set; }
        public decimal volRatio { get; set; }
        public long vol { get; set; }
        public decimal turnover { get; set; }
        public long tolBuyAmount { get; set; }
        public long tolSellAmount { get; set; }
        public long fallCount { get; set; }
        public long riseCount { get; set; }
        public long memberCount { get; set; }
        public decimal Amount { get; set; }
        public decimal SettleMent { get; set; }
        public decimal PrevSettle { get; set; }
        public double AmountDelta { get; set; }
        public TradeStatus tradeStatus { get; set; }
    }

    public partial class BidOfferInfo
    {
        public decimal Price { get; set; }
        public long Amount { get; set; }
    }

    public partial class Transaction
    {
        public long businessTime { get; set; }
        public decimal hqPx { get; set; }
        public decimal businessAmount { get; set; }
        public long businessCount { get; set; }
        public int businessDirection { get; set; }
        public int transKind { get; set; }
    }

    public partial class SpotSecu
    {
        public SpotSecu(string secuCode, string marketMic)
        {
            SecuCode = secuCode;
            MarketMic = marketMic;
        }

        public string SecuCode { get; set; }
        public string ProdName { get; set; }
        public string HqTypeCode { get; set; }
        public string MarketMic { get; set; }
        public long SpecialMarker { get; set; }
        public List<ChiSpelling> ChiSpellingGroup { get; set; }
    }

    public partial class ChiSpelling
    {
        public string chiSpelling { get; set; }
    }

    public partial class StockBase
    {
        public string ProdCode { get; set; }
        public string HqTypeCode { get; set; }
        public string ProdName { get; set; }
    }
}
