/*
 * Keeps one shared instance that tracks the stock currently chosen for trading and passes its
 * ninety-level transaction data from SpotService to a single listener. SetCurrentStock records the
 * stock, unsubscribes the previously remembered stock and the new one, then starts a thread that
 * fetches a snapshot and subscribes to pushes. Both the snapshot and later pushes go through
 * SpotCallback to the ReciveCurStock delegate, which callers set to receive data. SetFlag and
 * InsertTransaction use none of this state: one classifies a trade price as buy, sell or neutral,
 * the other keeps a transaction list ordered by time.
 */
namespace PRIVIRIO.Controls.BizHelper
{
    using COM.Model;
    using Alnonex.Framework.H5Common;
    using Alnonex.Framework.H5Service;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using PRIVIRIO.Controls;
    using BizWeb;

    public class HQForTradeHelper
    {
        private static HQForTradeHelper _Instance;
        private object thisLock = new object();
        /// <summary>
        /// Gets every SpotData the helper receives, the first snapshot and each pushed update
        /// alike; while it is null, incoming data is dropped.
        /// </summary>
        public OnRecivedHq ReciveCurStock;
        private static int nameID = 10000;
        private Stock unSubScribeStock;//上一只取消报价的Stock

        private Thread thread;
        private bool _changeStockFlag;
        private Stock curStock;
        private bool _firstUpdateFlag;

        private HQForTradeHelper()
        {
        }

        public void SetCurrentStock(Stock stock, bool flag)
        {
            // Once _changeStockFlag is true it stays true, because a false argument never clears
            // it.
            if (!this._changeStockFlag)
            {
                this._changeStockFlag = flag;
            }
            {
                this.curStock = stock;
                this._firstUpdateFlag = true;
                // curStock is already the new stock here, so CancelSubscribe unsubscribes the
                // remembered stock, then remembers and unsubscribes this one before the thread
                // subscribes it again.
                this.CancelSubscribe();
                // Each call starts a new thread while earlier ones may still be running, so
                // InitialStockData compares stock codes before subscribing.
                this.thread = new Thread(delegate(object obj) {
                    this.InitialStockData((Stock) obj);
                });
                this.thread.Start(this.curStock);
            }
        }
        
		/// <summary>
		/// Example: curr 10.05, prev bid 10.00, prev offer 10.04, curr bid 10.06 fails the first
		/// two tests (below the bid, above the offer) and hits the third inner test, giving
		/// Neuttype.
		/// </summary>
		public int SetFlag(decimal curr_px, decimal prev_bidpx, decimal prev_offerpx, decimal curr_bidpx)
		{
			int flag = 0;
			if(curr_px>=curr_bidpx && curr_bidpx!=0)
			{
				flag = (int)Enumratio.Buytype;
			}
			else if(curr_px<=prev_offerpx)
			{
				flag = (int)Enumratio.Sellype;
			}
			else
			{
				if(curr_px == curr_bidpx)
				{
					flag = (int)Enumratio.Buytype;
				}
				else if(curr_px == prev_offerpx)
				{
					flag = (int)Enumratio.Sellype;
				}
				else if(curr_px >= prev_offerpx && curr_bidpx > 0 )
				{
					flag =  (int)Enumratio.Neuttype;
				}
				else
				{
					// In the last fallback the price goes to whichever previous quote is nearer,
					// and a tie goes to buy.
					if(Math.Abs(curr_px - prev_bidpx)<=Math.Abs(curr_px - prev_offerpx))
					{
						flag = (int)Enumratio.Buytype;
					}
					else
					{
						flag = (int)Enumratio.Sellype;
					}
				}
			}
			return flag;
		}
		/// <summary>
		/// Inserts tran before the first entry with a later time, so an empty list or a list with
		/// no later entry simply receives it at the end.
		/// </summary>
		public void InsertTransaction(TransactionInfo tran, ObservableCollection<TransactionInfo> tarTransactions, int tickcount)
        {
            if (tarTransactions.Count <= 0)
            {
                tarTransactions.Add(tran);
                return;
            }
            // Only tran's hour, minute and second are kept, on a fixed date, and each stored
            // TranTime is compared with that value.
            DateTime dateTime = new DateTime(2000, 1, 1, tran.TranTime.Hour, tran.TranTime.Minute, tran.TranTime.Second, 0);
            int index = 0;
            while (index < tarTransactions.Count)
            {
                if (tarTransactions[index].TranTime > dateTime)
                {
                    tarTransactions.Insert(index, tran);
                    return;
                }
                if (tarTransactions[index].TranTime != dateTime)
                {
                    index++;
                    continue;
                }
                // For an entry in the same second, tran goes before it only when its tickcount is
                // higher; otherwise the method returns and tran is not added.
                if (tickcount > tarTransactions[index].TickCount)
                {
                    tarTransactions.Insert(index, tran);
                    while ((index + 1) < tarTransactions.Count)
                    {
                        if (dateTime.AddSeconds(2.0) <= tarTransactions[index + 1].TranTime)
                        {
                            tarTransactions.RemoveAt(index + 1);
                            index++;
                            continue;
                        }
                        return;
                    }
                    return;
                }
                return;
            }
            tarTransactions.Add(tran);
        }
        
		public Stock CurStock
        {
            get
            {
				Stock temp = null;
                try
                {
					temp = this.curStock;
                }
                catch (Exception)
                {
                }
                return temp;
            }
        }
        /// <summary>
        /// Created on first read and returned on every later read.
        /// </summary>
        public static HQForTradeHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new HQForTradeHelper();
                }
                return _Instance;
            }
        }
        
		
		public decimal GetLastPx()
		{
			return this.curStock.LastPx;
		}
        private void CancelSubscribe()
        {
            if (this.unSubScribeStock != null)
            {
                SpotService.UnsubscribeNinetyLevelTransactionInfo(this.unSubScribeStock.StockCode, this.unSubScribeStock.StockMarket.ToString());
            }
            if (this.curStock != null)
            {
                this.unSubScribeStock = this.curStock;
            }
            SpotService.UnsubscribeNinetyLevelTransactionInfo(this.curStock.StockCode, this.curStock.StockMarket.ToString());
        }

        /// <summary>
        /// The snapshot and subscription use curStock, not selectStock, and the same callback name
        /// each time, built from nameID.
        /// </summary>
        private void InitialStockData(Stock selectStock)
        {
            string callBack = "hqToTran_" + nameID;
            SpotData data = SpotService.NinetyLevelTransactionInfo(callBack, this.curStock.StockCode, this.curStock.StockMarket.ToString());
            // A later SetCurrentStock may have changed curStock while the fetch ran; only if the
            // codes still match is the snapshot forwarded and the subscription made.
            if (this.curStock.StockCode == selectStock.StockCode)
            {
                if (data != null)
                {
                    this.SpotCallback(data);
                }
                SpotService.SubscribeNinetyLevelTransactionInfo(callBack, this.curStock.StockCode, this.curStock.StockMarket.ToString(), new SpotService.CallBackHandler(this.SpotCallback));
            }
        }
        
        private void SpotCallback(SpotData data)
        {
			if(ReciveCurStock!=null)
			{
				ReciveCurStock(data);
			}
        }

#region

        public delegate void OnRecivedHq(SpotData hq);

#endregion
    }
}
