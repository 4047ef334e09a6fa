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

        public event Action OnFinshTrade;
        private bool isFocus = false;
       
        public bool IsFocus
        {
            get { return isFocus; }
            // Setting goes through OnFocusChange, so assigning the same value twice has no effect.
            set { OnFocusChange(value); }
        }
        /// <summary>
        /// OnFinshTrade fires only on a change to focused, never on losing focus.
        /// </summary>
        private void OnFocusChange(bool changeValue)
        {
            if (isFocus == changeValue)
                return;
            isFocus = changeValue;
            if (isFocus)
            {
                // Listeners run before the current market subscription switches to this side's
                // stock.
                if (this.OnFinshTrade != null)
                    this.OnFinshTrade();
                // The dictionary indexer requires CurrentStockCode to be present as a key.
                ZMQComm.CurrentMarketSubscribed = ZMQComm.dicLatestMarketSubscribed[this.CurrentStockCode];
            }
        }

        internal void SubSelfHq()
        {
            
        }
        internal void Updata(Stock value)
        {
            // Points the shared current subscription at this side's stock, using the same key
            // lookup as on focus.
            ZMQComm.CurrentMarketSubscribed = ZMQComm.dicLatestMarketSubscribed[this.CurrentStockCode];
        }

        public override void MsgHandle(Stock value, EventArgs args)
        {
      
        }

        internal void Refresh()
        {
           
        }
        public override void RefreshCurrent()
        {
           
        }
    }
}
