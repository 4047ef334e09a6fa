// Stand-in for the H5 framework's quote data types (Alnonex.Framework.H5Common): a snapshot with
// its depth and trades, an instrument key, and their enums; members as the market-data client
// (010) fills and reads them.
using System.Collections.Generic;
using System.Linq;
using COM.DataAccess.WebTQuote;
using COM.Enumerate;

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

        public ProductType ProductType { get; set; }
        public string ProductCode { get { return ProdCode; } set { ProdCode = value; } }
        /// <summary>Reference price of the change: the previous close.</summary>
        public decimal RefPrice { get { return preClose; } set { preClose = value; } }
        public decimal LastPrice { get { return last; } set { last = value; } }
        /// <summary>Current price, the last trade's.</summary>
        public decimal Price { get { return last; } set { last = value; } }
        public decimal FilledAmount { get { return vol; } set { vol = (long)value; } }
        public decimal MinLot { get { return sharesPerHand; } set { sharesPerHand = (int)value; } }
        /// <summary>Bid levels, best first.</summary>
        public List<RankInfo> BuyPrice { get { return Levels(bidInfos); } }
        /// <summary>Offer levels, best first.</summary>
        public List<RankInfo> SellPrice { get { return Levels(offerInfos); } }

        /// <summary>Names of the intraday chart (013 ChartTimeCtrl).</summary>
        public SpotCodeInfo CodeInfo { get { return new SpotCodeInfo { Code = ProdCode }; } }
        /// <summary>Time of the quote as text; empty means now.</summary>
        public string Sjhm { get; set; }
        public decimal UpLimit { get { return uppx; } set { uppx = value; } }
        public decimal DownLimit { get { return downpx; } set { downpx = value; } }
        public decimal ClearAvgPrice { get { return wavg; } set { wavg = value; } }
        public decimal AvgPrice { get { return wavg; } set { wavg = value; } }

        private static List<RankInfo> Levels(List<BidOfferInfo> infos)
        {
            return infos == null ? null : infos.Select(i => new RankInfo { Price = i.Price, TotalLots = i.Amount }).ToList();
        }

        public string StockCode { get { return ProdCode; } set { ProdCode = value; } }
        public decimal NewPrice { get { return last; } set { last = value; } }
        public decimal PreClosePrice { get { return preClose; } set { preClose = value; } }

        /// <summary>A copy whose lists are its own (the listing screens, 004).</summary>
        public SpotData DeepClone()
        {
            var copy = (SpotData)MemberwiseClone();
            copy.Transactions = Transactions == null ? null : new List<Transaction>(Transactions);
            copy.bidInfos = bidInfos == null ? null : new List<BidOfferInfo>(bidInfos);
            copy.offerInfos = offerInfos == null ? null : new List<BidOfferInfo>(offerInfos);
            return copy;
        }

        // The financing centre's lower-case names, read by the spot financing page (003 FinanceViewModel).
        /// <summary>商品代码 (同 ProdCode)</summary>
        public string prodCode => ProdCode;

        /// <summary>市场号</summary>
        public string marketId => MarketNo.ToString();

        /// <summary>行情流水号 (无则为空)</summary>
        public string seqNo { get; set; }

        /// <summary>提前交割比例</summary>
        public string param8 { get; set; }

        // The names the footer (013) reads: Now the last price, PrePrice the previous close, Decimal
        // the change, StockTypeID the product kind (0 for goods).

        public decimal Now { get { return last; } }
        public decimal PrePrice { get { return preClose; } set { preClose = value; } }
        public decimal? Decimal { get { return chg; } }
        public TradeStatus TradeStatus { get { return tradeStatus; } }
        public int StockTypeID { get; set; }

        /// <summary>Market number and code under the analysis view models' names.</summary>
        public int MarketIndex { get { return MarketNo; } set { MarketNo = value; } }
        public string Code { get { return ProdCode; } set { ProdCode = value; } }
        public bool HaveQuotation { get; set; }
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
