/*
 * Holds the detail fields of one traded item for binding: identity, unit and status text, price
 * limits and step, fee, margin and delivery rates, and dates. Every property is stored through the
 * base class's GetValue/SetValue, which is passed a lambda that names the property itself. No
 * validation, parsing or conversion happens here.
 */
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 商品详细信息
    /// </summary>
    public class StockDetailModel : ViewModelBase
    {
        /// <summary>
        /// The identity and status fields are plain strings, stored exactly as they were set.
        /// </summary>
        public string MarketId
        {
            get { return GetValue(() => MarketId); }
            set { SetValue(() => MarketId, value); }
        }

        public string MarketName
        {
            get { return GetValue(() => MarketName); }
            set { SetValue(() => MarketName, value); }
        }

        public string GoodType
        {
            get { return GetValue(() => GoodType); }
            set { SetValue(() => GoodType, value); }
        }

        public string StockCode
        {
            get { return GetValue(() => StockCode); }
            set { SetValue(() => StockCode, value); }
        }

        public string StockName
        {
            get { return GetValue(() => StockName); }
            set { SetValue(() => StockName, value); }
        }

        public string GoodsUnit
        {
            get { return GetValue(() => GoodsUnit); }
            set { SetValue(() => GoodsUnit, value); }
        }

        public string GoodsStatus
        {
            get { return GetValue(() => GoodsStatus); }
            set { SetValue(() => GoodsStatus, value); }
        }

        /// <summary>
        /// This property and the numeric properties below it are decimal values, so they keep exact
        /// fractional digits, such as a price step of 0.01.
        /// </summary>
        public decimal MinLimitAmount
        {
            get { return GetValue(() => MinLimitAmount); }
            set { SetValue(() => MinLimitAmount, value); }
        }

        public decimal PriceStep
        {
            get { return GetValue(() => PriceStep); }
            set { SetValue(() => PriceStep, value); }
        }

        public decimal ExchangeUnit
        {
            get { return GetValue(() => ExchangeUnit); }
            set { SetValue(() => ExchangeUnit, value); }
        }

        /// <summary>
        /// The upper and lower limit prices are independent values. Nothing here checks that
        /// UpLimitPrice is at least DownLimitPrice.
        /// </summary>
        public decimal UpLimitPrice
        {
            get { return GetValue(() => UpLimitPrice); }
            set { SetValue(() => UpLimitPrice, value); }
        }

        public decimal DownLimitPrice
        {
            get { return GetValue(() => DownLimitPrice); }
            set { SetValue(() => DownLimitPrice, value); }
        }

        /// <summary>
        /// Open, close-current and close-history fees each come as a pair: a fixed amount and a
        /// ratio, held in separate properties.
        /// </summary>
        public decimal OpenFeeFixing
        {
            get { return GetValue(() => OpenFeeFixing); }
            set { SetValue(() => OpenFeeFixing, value); }
        }

        public decimal OpenFeeRatio
        {
            get { return GetValue(() => OpenFeeRatio); }
            set { SetValue(() => OpenFeeRatio, value); }
        }

        public decimal CloseCurrFeeFixing
        {
            get { return GetValue(() => CloseCurrFeeFixing); }
            set { SetValue(() => CloseCurrFeeFixing, value); }
        }

        public decimal CloseCurrFeeRatio
        {
            get { return GetValue(() => CloseCurrFeeRatio); }
            set { SetValue(() => CloseCurrFeeRatio, value); }
        }

        public decimal CloseHisFeeFixing
        {
            get { return GetValue(() => CloseHisFeeFixing); }
            set { SetValue(() => CloseHisFeeFixing, value); }
        }

        public decimal CloseHisFeeRatio
        {
            get { return GetValue(() => CloseHisFeeRatio); }
            set { SetValue(() => CloseHisFeeRatio, value); }
        }

        /// <summary>
        /// Margin uses the same ratio/fixed pairing, kept separately for the long and short sides.
        /// </summary>
        public decimal LongMarginRatio
        {
            get { return GetValue(() => LongMarginRatio); }
            set { SetValue(() => LongMarginRatio, value); }
        }

        public decimal LongMarginFixing
        {
            get { return GetValue(() => LongMarginFixing); }
            set { SetValue(() => LongMarginFixing, value); }
        }

        public decimal ShortMarginRatio
        {
            get { return GetValue(() => ShortMarginRatio); }
            set { SetValue(() => ShortMarginRatio, value); }
        }

        public decimal ShortMarginFixing
        {
            get { return GetValue(() => ShortMarginFixing); }
            set { SetValue(() => ShortMarginFixing, value); }
        }

        /// <summary>
        /// Dates are kept as strings, so their format is whatever the setter supplies. They are
        /// never parsed or compared here.
        /// </summary>
        public string MarketDate
        {
            get { return GetValue(() => MarketDate); }
            set { SetValue(() => MarketDate, value); }
        }

        public string InvalidDate
        {
            get { return GetValue(() => InvalidDate); }
            set { SetValue(() => InvalidDate, value); }
        }

        public string DeliveryEndDate
        {
            get { return GetValue(() => DeliveryEndDate); }
            set { SetValue(() => DeliveryEndDate, value); }
        }

        public string GradeName
        {
            get { return GetValue(() => GradeName); }
            set { SetValue(() => GradeName, value); }
        }

        /// <summary>
        /// Delivery fees repeat the ratio/fixed pairing, separately for the long and short sides.
        /// </summary>
        public decimal LongDeliveryFeeRatio
        {
            get { return GetValue(() => LongDeliveryFeeRatio); }
            set { SetValue(() => LongDeliveryFeeRatio, value); }
        }

        public decimal LongDeliveryFeeFixing
        {
            get { return GetValue(() => LongDeliveryFeeFixing); }
            set { SetValue(() => LongDeliveryFeeFixing, value); }
        }

        public decimal ShortDeliveryFeeRatio
        {
            get { return GetValue(() => ShortDeliveryFeeRatio); }
            set { SetValue(() => ShortDeliveryFeeRatio, value); }
        }

        public decimal ShortDeliveryFeeFixing
        {
            get { return GetValue(() => ShortDeliveryFeeFixing); }
            set { SetValue(() => ShortDeliveryFeeFixing, value); }
        }
    }
}
