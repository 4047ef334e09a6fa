/*
 * Fills a detail model for the product currently selected in Database.QuoteStock. The constructor
 * creates an empty StockDetailModel and then looks up the matching entry in the T2 stock snapshot
 * cache, copying its fields across. Fixed amounts are divided by 100 and ratios are multiplied by
 * 100 along the way. If there is no selected product or no cache match, CurStock keeps its default
 * values.
 */
using COM.XmlOperate;
using DB.Database;
using TORREBEX.WPF.Core;
using H5SDK.Connection;
using System.Linq.Expressions;

namespace PRIVIRIO.Controls.Dialog
{
    class StockDetailViewModel:ViewModelBase
    {
        private StockDetailModel curStock;
        /// <summary>
        /// Stored through ViewModelBase's GetValue/SetValue, keyed by the property expression,
        /// rather than in the curStock field.
        /// </summary>
        public StockDetailModel CurStock
        {
            get
            {
                return GetValue(() => CurStock);
            }
            set
            {
                SetValue(() => CurStock, value);
            }
        }

        public StockDetailViewModel()
        {
            // The model must exist before the query runs, because the query writes into its
            // properties instead of assigning a new instance.
            CurStock = new StockDetailModel();
            GetQueryCurStockInfo();
        }

        public void GetQueryCurStockInfo()
        {
            // Scale factor. For example, an UpLimitPrice of 123450 becomes 1234.5, and an
            // OpenFeeRatio of 0.0003 becomes 0.03.
            decimal decRatio = 100;
            if(Database.QuoteStock!=null)
            {
                string prodCode = Database.QuoteStock.ProdCode;
                // This is a linear scan, so its cost grows with the size of the cached list.
                foreach (COM.Model.T2StockInfo stock in SnapShotCaches.Instance.T2StockInfoList)
                {
                    // Only the first entry whose code matches is used. When nothing matches, no
                    // field is written.
                    if (stock.StockCode == prodCode)
                    {
                        CurStock.StockCode = stock.StockCode;
                        CurStock.StockName = stock.StockName;
                        CurStock.MarketId = stock.MarketId;
                        CurStock.MinLimitAmount = stock.MinLimitAmount;
                        CurStock.PriceStep = stock.PriceStep;
                        CurStock.ExchangeUnit = stock.ExchangeUnit;
                        CurStock.UpLimitPrice = stock.UpLimitPrice / decRatio;
                        CurStock.DownLimitPrice = stock.DownLimitPrice / decRatio;
                        CurStock.DeliveryEndDate = stock.DeliveryEndDate;
                        CurStock.GradeName = stock.Grade;
                        CurStock.OpenFeeFixing = stock.OpenFeeFixing / decRatio;
                        CurStock.OpenFeeRatio = stock.OpenFeeRatio * decRatio;
                        CurStock.CloseCurrFeeFixing = stock.CloseCurrFeeFixing / decRatio;
                        CurStock.CloseCurrFeeRatio = stock.CloseCurrFeeRatio * decRatio;
                        CurStock.CloseHisFeeFixing = stock.CloseHisFeeFixing / decRatio;
                        CurStock.CloseHisFeeRatio = stock.CloseHisFeeRatio * decRatio;
                        CurStock.LongMarginRatio = stock.LongMarginRatio * decRatio;
                        CurStock.LongMarginFixing = stock.LongMarginFixing / decRatio;
                        CurStock.LongDeliveryFeeFixing = stock.LongDeliveryFeeFixing / decRatio;
                        CurStock.LongDeliveryFeeRatio = stock.LongDeliveryFeeRatio * decRatio;
                        CurStock.ShortMarginRatio = stock.ShortMarginRatio * decRatio;
                        CurStock.ShortMarginFixing = stock.ShortMarginFixing / decRatio;
                        CurStock.ShortDeliveryFeeRatio = stock.ShortDeliveryFeeRatio * decRatio;
                        CurStock.ShortDeliveryFeeFixing = stock.ShortDeliveryFeeFixing / decRatio;
                        CurStock.MarketDate = stock.MarketDate;
                        CurStock.InvalidDate = stock.InvalidDate;
                        CurStock.GoodsUnit = stock.GoodsUnit;
                        // The raw status code is translated into its display value through the
                        // "GoodsStatus" dictionary.
                        CurStock.GoodsStatus = TradeKeyValues.GetDictionryValue("GoodsStatus", stock.GoodsStatus);
                        break;
                    }
                }
            }
        }
    }
}
