/*
 * Base for order view models that tracks the business number and the current code, name and
 * market. Setting a new code raises its change, looks the stock up, fills the quote panel for it
 * and routes later quote pushes for it into this view model. Derived classes then react through
 * OnCodeChange. The export hooks default to doing nothing and report success.
 */
using Alnonex.Framework.H5Common;
using COM.Model;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Converter;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 下单视图模型的基类: 业务号, 代码/名称/市场; 代码改变时跟随该商品的行情
    /// (HQForTradeHelper: 先以商品初始化五档与成交, 之后的推送交给 updateTransactionAndFiveQuotation)
    /// </summary>
    public abstract class TradeViewModelBase : ViewModelBase
    {
        private string stockCode;

        /// <summary>
        /// 业务号 (BuySellConfig: 方向与价格类型)
        /// </summary>
        public int BizId { get; set; }

        public string StockCode
        {
            get { return stockCode; }
            set
            {
                // Setting the same code does nothing, so there is no repeated notification and no
                // new quote subscription.
                if (stockCode == value)
                {
                    return;
                }
                stockCode = value;
                Notify("StockCode");
                FollowQuote(value);
                OnCodeChange(value);
            }
        }

        public string StockName { get; set; }

        public string Market { get; set; }

        private void FollowQuote(string code)
        {
            Stock stock = MarketHelper.GetStock(code);
            StockName = stock == null ? string.Empty : stock.StockName;
            Market = stock == null ? string.Empty : stock.Market;
            Notify("StockName");
            // An unknown code clears the name and market but returns without changing the quote
            // subscription. Market raises no change.
            if (stock == null)
            {
                return;
            }
            InitTransactionAndFiveQuotation(stock);
            // Plain assignment on the shared HQForTradeHelper instance, so only the view model
            // that most recently changed to a known code receives pushes. It is set before
            // SetCurrentStock so pushes for the new stock reach this view model.
            HQForTradeHelper.Instance.ReciveCurStock = hq => updateTransactionAndFiveQuotation(hq);
            HQForTradeHelper.Instance.SetCurrentStock(stock, true);
        }

        protected virtual void OnCodeChange(string code)
        {
        }

        protected virtual void InitTransactionAndFiveQuotation(Stock stock)
        {
        }

        protected virtual void updateTransactionAndFiveQuotation(SpotData stock, bool isFirst = false)
        {
        }

        public virtual bool Export2Excel(string file, out string result)
        {
            // By default nothing is written and the export reports success with an empty result.
            result = string.Empty;
            return true;
        }

        public virtual bool CanExport()
        {
            return true;
        }
    }
}
