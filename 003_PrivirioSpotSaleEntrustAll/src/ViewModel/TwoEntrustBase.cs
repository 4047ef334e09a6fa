/*
 * Shared base for the buy and sell panels. It listens to its own property changes: a new code
 * subscribes that code's quotes and requeries the maximum quantity, and a new price requeries the
 * maximum. Gaining focus makes this side's latest quote the current subscription. After an order,
 * it refreshes today's orders, holdings and its maximum. The owning view model must set RecivedHq
 * before a code change, since SubSelfHq hands it to the quote helper.
 */
using COM.Communication;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using Privirio.SpotSale.Pickup.ViewModel;
using TORREBEX.WPF.Core;
using Alnonex.Framework.H5Common;
using System;
using System.Timers;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
	/// <summary>
	/// 交易基础类
	/// </summary>
    internal class TwoEntrustBase : SpotEntrustBase
    {

        public TwoEntrustBase()
        {
            // 输入或选中的商品: 订阅其行情, 查名称、资金与最大数量; 价格变了再查最大数量
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "CurrentStockCode")
                    SubSelfHq();
                // A code change runs both SubSelfHq and QueryMax, while a price change runs
                // QueryMax alone.
                if (e.PropertyName == "CurrentStockCode" || e.PropertyName == "Price")
                    QueryMax();
            };
        }

        /// <summary>
        /// Raised each time the panel gains focus, before the subscription switches.
        /// </summary>
        public event Action OnFinshTrade;
        private bool isFocus = false;
       
        public bool IsFocus
        {
            get { return isFocus; }
            set { OnFocusChange(value); }
        }
        private void OnFocusChange(bool changeValue)
        {
            // Only real transitions act. Losing focus just stores the flag.
            if (isFocus == changeValue)
                return;
            isFocus = changeValue;
            if (isFocus)
            {
                if (this.OnFinshTrade != null)
                    this.OnFinshTrade();
                // The dictionary indexer needs a quote for CurrentStockCode to be stored already;
                // otherwise it throws KeyNotFoundException.
                ZMQComm.CurrentMarketSubscribed = ZMQComm.dicLatestMarketSubscribed[this.CurrentStockCode];
            }
        }

        /// <summary>本侧商品行情的接收者 (买卖页的视图模型); 订阅时交回行情助手, 别的页面可能已换掉它</summary>
        internal PRIVIRIO.Controls.BizHelper.HQForTradeHelper.OnRecivedHq RecivedHq;

        internal void SubSelfHq()
        {
            var stock = COM.Common.QuoteRpcHelper.GetInstance().GetStockByCode(this.CurrentStockCode);
            // Codes unknown to QuoteRpcHelper return null, which leaves the helper's receiver and
            // current stock unchanged.
            if (stock != null)
            {
                // The receiver is installed before SetCurrentStock, so quotes for the new stock
                // reach this side's owner.
                PRIVIRIO.Controls.BizHelper.HQForTradeHelper.Instance.ReciveCurStock = RecivedHq;
                PRIVIRIO.Controls.BizHelper.HQForTradeHelper.Instance.SetCurrentStock(stock, true);
            }
        }
        internal void Updata(Stock value)
        {
            // The argument is ignored. Like OnFocusChange, this needs the code's quote in the
            // dictionary.
            ZMQComm.CurrentMarketSubscribed = ZMQComm.dicLatestMarketSubscribed[this.CurrentStockCode];
        }

        public override void MsgHandle(Stock value, EventArgs args)
        {
            // Any message only resubscribes the current code; value and args are unused.
            SubSelfHq();
        }

        internal void Refresh()
        {
           
        }
        /// <summary>委托之后: 当日委托、资金持仓与本侧最大数量重查</summary>
        public override void RefreshCurrent()
        {
            TodayOrderViewModel.GetVm().Refresh();
            AssetAndHoldViewModel.GetHoldVm().Refresh();
            QueryMax();
        }
    }
}
