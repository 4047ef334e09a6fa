/*
 * Lets the trading page configure the five-level quote panel and attach it by code to one
 * security's live quote updates.
 */
using COM.Model;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Converter;

namespace PRIVIRIO.Controls.ViewModel
{
    /// <summary>
    /// 买卖页对五档面板的设定: 买卖按钮可用, 点价给买方/卖方, 以及按代码载入行情 (SetID)
    /// </summary>
    public partial class FivePostionViewModel
    {
        private string setId;

        public bool BuyEnabled { get; set; }

        public bool SellEnabled { get; set; }

        /// <summary>
        /// 点价交给买入面板
        /// </summary>
        public bool ClickCurStkBuy { get; set; }

        /// <summary>
        /// 点价交给卖出面板
        /// </summary>
        public bool ClickCurStkSell { get; set; }

        /// <summary>
        /// 价格按最小价位换算
        /// </summary>
        public bool NeedConvertor { get; set; }

        /// <summary>
        /// 显示该代码的五档 (跟随其行情推送)
        /// </summary>
        public string SetID
        {
            get { return setId; }
            set
            {
                // The code is stored even when no security matches; in that case nothing is
                // reloaded and the previous quote feed stays attached.
                setId = value;
                Stock stock = MarketHelper.GetStock(value);
                if (stock == null)
                {
                    return;
                }
                InitFivePostion();
                // The callback is assigned, not added, so the shared helper feeds only the view
                // model that most recently set an ID.
                HQForTradeHelper.Instance.ReciveCurStock = hq => UpdataUI(hq);
                HQForTradeHelper.Instance.SetCurrentStock(stock, true);
            }
        }
    }
}
