/*
 * Ties a buy panel and a sell panel to the same market data. Both panels are given one quote
 * callback. When a quote arrives, it is stored as the current subscription in ZMQComm, both
 * panels' prices follow it through Refresh and UpdatePirce, and the five-level quote display is
 * redrawn. Price following is gated by _isLatest. Holdings come from the shared
 * AssetAndHoldViewModel instance, and export is handed to it.
 */
using COM.Communication;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.ViewModel;
using TORREBEX.WPF.Core;
using Alnonex.Framework.H5Common;
using System.Timers;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 买入卖出数据模型
    /// </summary>
    internal class BuyAndSellViewModel : ITradeFunc, IExport2File, ITradeViewModelSet, IUpdataUC
    {    
        /// <summary>
        /// While false, incoming quotes neither move the panel prices nor update latestPrice, so
        /// SetIsLatest(true) restores the last price stored while following was on.
        /// </summary>
        private  bool _isLatest = true;
        private decimal latestPrice;
        private BuyBase spotBuy;
        private SellBase spotSell;
        private AssetAndHoldViewModel vmHold;

        public BuyAndSellViewModel()
        {
            spotBuy = new BuyBase();
            spotSell = new SellBase();
            vmHold = AssetAndHoldViewModel.GetHoldVm();
            // One callback serves both sides, so a quote subscribed by either side moves the
            // prices of both panels.
            spotBuy.RecivedHq = spotSell.RecivedHq = RecivedHq;
        }

        /// <summary>
        /// 跟随商品的行情到达: 记为当前订阅, 价格跟随 (Refresh), 五档显示
        /// </summary>
        private void RecivedHq(SpotData hq)
        {
            // The dictionary and the current subscription are written before Refresh because
            // Refresh reads both of them to pick the quote.
            ZMQComm.dicLatestMarketSubscribed[hq.StockCode] = hq;
            ZMQComm.CurrentMarketSubscribed = hq;
            Refresh();
            PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance().UpdataUI(hq, PrivirioConfig.FivePostionCount);
        }

        public void ActFinshTrade()
        {
        }

        public BuyBase SpotBuy
        {
            get { return spotBuy; }
        }

        public SellBase SpotSell
        {
            get { return spotSell; }
        }
        public AssetAndHoldViewModel VMHold
        {
            get { return vmHold; }
        }
        /// <summary>
        /// EntrustParaType.买入 sets the buy price, and any other target goes to the sell side;
        /// UpdataStock is then called with that side's own current code.
        /// </summary>
        internal void DealClick(EntrustParaType target, decimal value)
        {            
            if (target==EntrustParaType.买入)
            {
                SpotBuy.Price = value;                
                SpotBuy.UpdataStock(SpotBuy.CurrentStockCode, false);
              
            }else{              
                SpotSell.Price = value;            
                SpotSell.UpdataStock(SpotSell.CurrentStockCode, false);   
              
            }
           
        }
        protected void UpdatePirce(SpotData stock,bool isFirst){                                     
            if(!_isLatest)
                return;
            // A NewPrice of zero or below falls back to the previous close, e.g. NewPrice 0 with
            // PreClosePrice 12.5 gives 12.5.
            decimal tempPrice = stock.NewPrice<=0?stock.PreClosePrice :stock.NewPrice;
            latestPrice = tempPrice ;
            if (isFirst)
            {
                
                SpotBuy.Price = tempPrice;                
                SpotSell.Price = tempPrice;
                return;
            }
            // Equal prices skip the setter, so no Price change reaches TwoEntrustBase's handler,
            // which reruns QueryMax.
            if (SpotBuy.Price != tempPrice)
            {
                SpotBuy.Price = tempPrice;
            }
            if (SpotSell.Price != tempPrice)
            {
                SpotSell.Price = tempPrice;
            }
        }
       public void DgDoubleClick(object obj)
       {
           // Only holding rows react, and they load the held product into the sell side.
           if (obj is HoldModel)
           {
               var ss = obj as HoldModel;
               SpotSell.UpdataStock(ss.ProdCode, false);
           }
       }
        public void SetIsLatest(bool isLatest)
        {
            _isLatest = isLatest;
            // Turning following back on snaps both sides to latestPrice. Turning it off leaves the
            // typed prices alone.
            if (isLatest)
            {
                SpotBuy.Price = latestPrice;
                SpotSell.Price = latestPrice;
            }
        }
        public void LoadPage()
        {
            SpotBuy.CasNextFocus(SpotQuantitative.单击累加);
            SpotSell.CasNextFocus(SpotQuantitative.单击累加);
        }

        public void Refresh()
        {           
            // The dictionary entry for the current code is preferred. If the dictionary exists but
            // lacks that code, stock stays null and prices are untouched. The current subscription
            // is only used directly when the dictionary is null.
            if (ZMQComm.CurrentMarketSubscribed == null)
                return;
            SpotData stock=null;
            if (ZMQComm.dicLatestMarketSubscribed!=null)
            {
                ZMQComm.dicLatestMarketSubscribed.TryGetValue(ZMQComm.CurrentMarketSubscribed.StockCode, out stock);
            }
            else
            {
                stock=ZMQComm.CurrentMarketSubscribed;
            }
            if(stock!=null)
                UpdatePirce(stock, false);
        }

        public void UnLoadPage()
        {
          
        }
        public void Update()
        {
            SpotBuy.Update(new Stock());
            SpotSell.Update(new Stock());   
            // Only the buy side is refreshed here. Its RefreshCurrent also reloads the shared
            // today-order and holdings views, and then it requeries only the buy side's maximum.
            SpotBuy.RefreshCurrent();
        }

        public bool CanExport()
        {
            return true;
        }

        public bool Export2Excel(string file, out string result)
        {
            result = "";
            // Any value set above is replaced by the holdings view model's result.
            return VMHold.Export2Excel(file, out result);
        }
    }
}
