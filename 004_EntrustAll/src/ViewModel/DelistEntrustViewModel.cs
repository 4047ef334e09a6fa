/*
 * View model for a delisting entry page, fixed as buy or sell by a constructor flag. It follows
 * the current product from Database and keeps HQForTradeHelper pointed at it. Each quote the
 * helper pushes redraws one side of the shared five-level depth view and sets Enable from that
 * side's size. Setting CurStock refreshes the displayed code and name and re-selects the quote
 * product. Order query and export are forwarded to a shared TodayOrderViewModel. LoadPage attaches
 * two event handlers that UnLoadPage detaches, so the two calls must be paired.
 */
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.Query.ViewModel;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ViewModel;
using Alnonex.Framework.H5Common;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using System;

namespace EntrustAll.ViewModel
{
    class DelistEntrustViewModel : ViewModelBase,ITradeFunc
    {
        /// <summary>
        /// Fixed at construction; chooses the buy-side or sell-side depth update and size check in
        /// UpdatePirce.
        /// </summary>
        bool m_isBuy;
        public DelistEntrustViewModel(bool isBuy)
        {
            m_isBuy = isBuy;
        }

        /// <summary>
        /// Order matters. The quote handler is attached before MsgHandle copies Database.QuoteStock
        /// into CurStock, and that copy already triggers OnStockCodeChange. SubHQ(true) then forces
        /// the helper to the same product. The database change event is subscribed last, after the
        /// initial state is built.
        /// </summary>
        public void LoadPage()
        {
            HQForTradeHelper handler = HQForTradeHelper.Instance;
            handler.ReciveCurStock += UpdatePirce;
            MsgHandle(Database.QuoteStock, null);
            SubHQ(true);
            FivePostionViewModel.GetInstance().UpdataUI(null, 1);
            VmOrder.LoadPage();

            Database.OnQuoteStockChangeEvent += MsgHandle;
        }   

        /// <summary>
        /// Only the stock is used; setting it through CurStock means an unchanged value triggers
        /// nothing.
        /// </summary>
        void MsgHandle(Stock arg1, EventArgs arg2)
        {
            CurStock = arg1;
        }

        /// <summary>
        /// Event-handler form of the update, passing false for the second argument.
        /// </summary>
        void UpdatePirce(SpotData stock) { UpdatePirce(stock, false); }

        void UpdatePirce(SpotData stock, bool isHis)
        {
            if (m_isBuy)
            {
                // Buy side: the depth view is redrawn from the stock, and Enable is true only when
                // data exists with a nonzero buysize.
                FivePostionViewModel.GetInstance().UpdataBuyUI(stock, PrivirioConfig.FivePostionCount, 5);
                if ((stock==null)||( stock.buysize==0))
                {
                    Enable = false;
                }
                else
                {
                    Enable = true;
                }
            }
            else
            {
                // Sell side is the mirror case: for example, a quote with sellsize 0 sets Enable
                // to false.
                FivePostionViewModel.GetInstance().UpdataSellUI(stock, PrivirioConfig.FivePostionCount);
                if ((stock == null) || (stock.sellsize == 0))
                {
                    Enable = false;
                }
                else
                {
                    Enable = true;
                }
            }       
        }

        protected void SubHQ(bool refresh = false)
        {
            // When the helper or this page has no current stock, the helper is always set, even to
            // null, and the method returns. With both set, the call happens only when refresh is
            // true or the products differ by reference. For example, the same stock with refresh
            // false makes no call.
            if (HQForTradeHelper.Instance.CurStock == null || CurStock == null)
            {
                HQForTradeHelper.Instance.SetCurrentStock(CurStock, true);
                return;
            }
            if (refresh || HQForTradeHelper.Instance.CurStock != CurStock)
            {
                HQForTradeHelper.Instance.SetCurrentStock(CurStock, true);
            }
        }

        public void Refresh()
        {
            VmOrder.Refresh();
        }

        public void UnLoadPage()
        {
            // Undoes both subscriptions made in LoadPage, so an unloaded page no longer receives
            // quote or product changes.
            Database.OnQuoteStockChangeEvent -= MsgHandle;
            HQForTradeHelper handler = HQForTradeHelper.Instance;
            handler.ReciveCurStock -= UpdatePirce;
        }

        #region 成交查询
        TodayOrderViewModel vmOrder;
        /// <summary>
        /// Fetched lazily with TodayOrderViewModel.GetVm on first access, and kept afterwards.
        /// </summary>
        public TodayOrderViewModel VmOrder
        {
            get
            {
                if (vmOrder == null)
                {
                    vmOrder = TodayOrderViewModel.GetVm();
                }
                return vmOrder;
            }
        }
        #endregion

        #region 其他属性
        Stock curStock;
        public Stock CurStock
        {
            get
            {
                return curStock;
            }
            set
            {
                // OnStockCodeChange runs only when the reference changes, so setting the same
                // Stock again is a no-op.
                if (curStock != value)
                {
                    curStock = value;
                    OnStockCodeChange(value);
                }
            }
        }

        string stockCode;
        public string StockCode
        {
            get
            {
                // The header comes from the "Buy" display setting for SpotSale_Delist on both the
                // buy and sell pages. An empty code shows just the header; for example, header
                // "Code: " with code "A1" gives "Code: A1".
                string head = IniOperate.GetDisplaySetting("Buy", "Code", enumBizType.SpotSale_Delist);
                return string.Format(head + "{0}", stockCode);
            }
            set
            {
                // Change notification compares the raw stored code, not the formatted text the
                // getter returns.
                if (stockCode != value)
                {
                    stockCode = value;
                    OnPropertyChanged("StockCode");
                }
            }
        }

        string stockName;
        public string StockName
        {
            get
            {
                string head = IniOperate.GetDisplaySetting("Buy", "Name", enumBizType.SpotSale_Delist);
                return string.Format(head + "{0}", stockName);
            }
            set
            {
                if (stockName != value)
                {
                    stockName = value;
                    OnPropertyChanged("StockName");
                }
            }
        }

        bool enable;
        public bool Enable
        {
            get { return enable; }
            set
            {
                if (enable != value)
                {
                    enable = value;
                    OnPropertyChanged("Enable");
                }
            }
        }

        /// <summary>
        /// 股货代码发生变化时，更新代码、名称和五档行情
        /// </summary>
        private void OnStockCodeChange(Stock value)
        {
            // A null product resets the depth view and the quote subscription, then blanks the
            // code and name.
            if (value == null)
            {
                FivePostionViewModel.GetInstance().InitFivePostion();
                ResetUIWhenCodeEmpty();

                StockCode = string.Empty;
                StockName = string.Empty;
                return;
            }

            StockCode = value.ProdCode;
            StockName = value.ProdName;
            // A real product re-selects quotes with refresh forced, even when the helper already
            // holds an equal stock.
            SubHQ(true);
        }

        protected void ResetUIWhenCodeEmpty()
        {
            // Here CurStock is null, so SubHQ takes its first branch and sets the helper to null.
            SubHQ(true);
            FivePostionViewModel.GetInstance().UpdataUI(null, 1);
        }

        #endregion

        #region 导出功能
        /// <summary>
        /// Every export and paging member below just forwards to the shared order list view model.
        /// </summary>
        public string GetUseFor()
        {
            return VmOrder.GetUseFor();
        }

        public bool Export2Excel(string file, out string result)
        {
            return VmOrder.Export2Excel(file, out result);
        }

        public bool CanExport()
        {
           return VmOrder.CanExport();
        }

        public bool CanGetMore()
        {
            return VmOrder.CanGetMore();
        }

        public void GetMore()
        {
            VmOrder.GetMore();
        }

        public bool HasMore()
        {
            return VmOrder.HasMore();
        }

        public bool IsMoreGetting()
        {
            return VmOrder.IsMoreGetting();
        }
        #endregion
    }
}
