// Stand-in for the framework's goods contract record (COM.Model.T2StockInfo): limits, fees and
// margins of a traded goods as the trading server keeps them (fixed amounts and limit prices in
// hundredths, ratios as fractions), as the goods detail dialog reads them.
namespace COM.Model
{
    public partial class T2StockInfo
    {
        public string StockCode { get; set; }
        public string StockName { get; set; }
        public string MarketId { get; set; }
        public decimal MinLimitAmount { get; set; }
        public decimal PriceStep { get; set; }
        public decimal ExchangeUnit { get; set; }
        public decimal UpLimitPrice { get; set; }
        public decimal DownLimitPrice { get; set; }
        public string DeliveryEndDate { get; set; }
        public string Grade { get; set; }
        public decimal OpenFeeFixing { get; set; }
        public decimal OpenFeeRatio { get; set; }
        public decimal CloseCurrFeeFixing { get; set; }
        public decimal CloseCurrFeeRatio { get; set; }
        public decimal CloseHisFeeFixing { get; set; }
        public decimal CloseHisFeeRatio { get; set; }
        public decimal LongMarginRatio { get; set; }
        public decimal LongMarginFixing { get; set; }
        public decimal LongDeliveryFeeFixing { get; set; }
        public decimal LongDeliveryFeeRatio { get; set; }
        public decimal ShortMarginRatio { get; set; }
        public decimal ShortMarginFixing { get; set; }
        public decimal ShortDeliveryFeeRatio { get; set; }
        public decimal ShortDeliveryFeeFixing { get; set; }
        public string MarketDate { get; set; }
        public string InvalidDate { get; set; }
        public string GoodsUnit { get; set; }
        public string GoodsStatus { get; set; }
    }
}
