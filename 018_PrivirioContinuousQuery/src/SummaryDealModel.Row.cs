/*
 * This part of SummaryDealModel holds the quote and deal figures of one contract row. The nullable
 * numbers let a row carry no value instead of zero.
 */
namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 合约成交汇总的行情与成交数 (成交汇总查询应答)
    /// </summary>
    public partial class SummaryDealModel
    {
        public string MarketID { get; set; }
        public string MarketName { get; set; }
        public string TradeAccount { get; set; }
        public decimal? NewPrice { get; set; }
        /// <summary>
        /// The volumes are strings, while the prices beside them are decimal?, so a reader must
        /// parse them.
        /// </summary>
        public string BidVolume { get; set; }
        public decimal? BidPrice { get; set; }
        public string AskVolume { get; set; }
        public decimal? AskPrice { get; set; }
        public decimal? AveragePrice { get; set; }
        public decimal? OpenPrice { get; set; }
        public decimal? HighestPrice { get; set; }
        public decimal? LowestPrice { get; set; }
        public decimal? SettlementPrice { get; set; }
        public int? BusinessAmount { get; set; }
        public decimal? BusinessTurnover { get; set; }
        public int? OpenInterest { get; set; }
        public decimal? LimitUp { get; set; }
        public decimal? LimitDown { get; set; }
        public decimal? StockChange { get; set; }
    }
}
