/*
 * Shows the tick-by-tick transaction list for the stock in focus and keeps the list's horizontal
 * position in step with a separate quote scroll bar. On load the control registers with QuoteUtil
 * for MarketKey and TransactionInfo messages and replays the database's current quote stock as a
 * MarketKey; Unloaded removes both handle registrations. A stock-market key for a new instrument
 * makes the view model request transactions, and each TransactionInfo reply updates the view
 * model, pads TranscationDetails with leading nulls to Count + 2 rows and scrolls to the end.
 * Count is sized from the configured panel height when the wrap panel loads, and the list's
 * ScrollViewer is cached when lb_fenBiList loads or found later in the visual tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TORREBEX.WPF.Core;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using COM.Interface;
using COM.Model;
using Alnonex.Framework.SDK.H5Service;
using TORREBEX.WPF.Controls;
using PRIVIRIO.Mkt.AnalyseStock.Common;
using COM.XmlOperate;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public partial class FOneControl : UserControl, IHandle<MarketKey>, IHandle<TransactionInfo>
    {
        #region 属性

        #region ViewModel
        /// <summary>
        /// ViewModel
        /// </summary>
        public FOneViewModel ViewModel
        {
            // The view model lives in DataContext, so the getter returns null if DataContext is
            // replaced by an object of another type.
            get { return DataContext as FOneViewModel; }
            set { DataContext = value; }
        }
        #endregion

        #region ViewModel
        /// <summary>
        /// ScrollView
        /// </summary>
        private ScrollViewer DataGridScrollView;
        #endregion

        #region IndexStock
        /// <summary>
        /// 逐笔第一条显示的索引
        /// </summary>
        private int IndexStock;
        #endregion

        #region wrapPanelLoaded
        /// <summary>
        /// wrapPanel加载
        /// </summary>
        private bool wrapPanelLoaded;
        #endregion

        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public FOneControl()
        {
            InitializeComponent();
            // The handlers below read ViewModel without null checks, so they depend on this
            // instance staying the DataContext.
            ViewModel = new FOneViewModel();
        }
        #endregion


        #region 公共事件处理方法

        private void FOneControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unregisters by the same parent ID that fonecontrol_Loaded passes to
            // QuoteUtil.Regist, plus the handle named for the view model, so an unloaded control
            // stops taking quote messages.
            QuoteUtil.RemoveHandleByParentHandleID("AnalyseStock.FOneControl");
            QuoteUtil.RemoveHandle("Mkt.AnalyseStock.ViewModel.FOneViewModel");
        }

        private void fonecontrol_Loaded(object sender, RoutedEventArgs e)
        {
            // Raises a change notification for LastTransactionInfo so bindings refresh when the
            // control is loaded again with data already held.
            this.ViewModel.Rise(o => o.LastTransactionInfo);
            QuoteUtil.Regist(this, "AnalyseStock.FOneControl");
            // Replays the database's selected stock through the MarketKey handler, so a freshly
            // loaded control can request transactions without waiting for the next message;
            // nothing happens when no stock is selected.
            var stock = DB.Database.Database.QuoteStock;
            if (stock != null)
                ((IHandle<MarketKey>)this).MsgHandle(new MarketKey { Market = stock.StockMarket, InstrumentID = stock.ProdCode }, "Database.QuoteStock");
        }

        /// <summary>
        /// 挪动水平滚动条
        /// </summary>
        public void OffSetScrollView()
        {
            // Acts only when the ScrollViewer is attached under a visual parent, because the
            // parent's DesiredSize is read below.
            if (this.ViewModel.ScrollViewer != null && this.ViewModel.ScrollViewer.VisualParent != null)
            {
                // Saved offsets above 160 are replaced by the parent's desired width; smaller
                // ones, e.g. 120, are restored exactly.
                if (this.ViewModel.ScrollLoction > 160)
                {
                    this.ViewModel.ScrollViewer.ScrollToHorizontalOffset(
                        this.ViewModel.ScrollViewer.VisualParent.DesiredSize.Width);
                }
                else
                {
                    this.ViewModel.ScrollViewer.ScrollToHorizontalOffset(
                        this.ViewModel.ScrollLoction);
                }
            }
        }

        #endregion
        #region 行情逻辑处理方法

        #region 单个MarketKey订阅回调
        /// <summary>
        /// 单个MarketKey订阅回调
        /// </summary>
        /// <param name="value">单个MarketKey值</param>
        /// <param name="srcHandleID">消息发送句柄</param>
        void IHandle<MarketKey>.MsgHandle(MarketKey value, string srcHandleID)
        {
            // The key is stored even when it is null or from another market, so OneMarketKey
            // always holds the last message.
            this.ViewModel.OneMarketKey = value;
          
            // Requests only when the plate type is the stock market, the key's market belongs to
            // it, and the instrument differs from the last TransactionInfo or none exists yet; a
            // repeated key for the same instrument sends nothing.
            if (value != null && (this.ViewModel.PlateType == CommonConsts.STOCK_MARKET && this.ViewModel.PlateType.ContainValue(value.Market))
                && (this.ViewModel.LastTransactionInfo == null || value.InstrumentID != this.ViewModel.LastTransactionInfo.InstrumentID))
            {
                this.ViewModel.RequestTransactionInfo(value.InstrumentID);
            }

        }
        #endregion
        #region 首位个股切换历史股票标的
        /// <summary>
        /// 首位个股切换历史股票标的
        /// </summary>
        private void ChangeAnalyseStock(bool isUpward)
        {
            if (this.ViewModel.LastTransactionInfo == null)
            {
                return;
            }
            // Returns early when there is no saved list or it is empty.
            Dictionary<string, string>[] stockMaps = ViewModel.ReadAnalyseStockList();
            if ((stockMaps == null) || (stockMaps.Length == 0))
                return;
            int prevIndex = -1;
            List<Dictionary<string, string>> stockBox = new List<Dictionary<string, string>>();
            // stockBox keeps the original order, because the shifts below overwrite stockMaps in
            // place and the moved entry must still be read from its old slot.
            stockBox.AddRange(stockMaps);
            int stockLenth = stockBox.Count;
            if (ViewModel.LastTransactionInfo != null)
            {
                // With duplicate codes, the last matching index wins.
                for (int i = 0; i < stockLenth; ++i)
                {
                    if (stockMaps[i][TCommon.K_ePresentCode] == ViewModel.LastTransactionInfo.InstrumentID)
                        prevIndex = i;

                }
            }
            // An instrument missing from the list gets a new entry with its market and index or
            // stock type from the HS service; the array grows by one and the entry goes first when
            // isUpward is true, last otherwise, so [A,B] with X becomes [X,A,B] or [A,B,X].
            if (-1 == prevIndex)
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                map[TCommon.K_ePresentCode] = this.ViewModel.LastTransactionInfo.InstrumentID;
                map[TCommon.K_ePresentMarket] = HSServiceAgent.getHSService().getMarketByCode(this.ViewModel.LastTransactionInfo.InstrumentID);
                map[TCommon.K_eSzse_type] = HSServiceAgent.getHSService().isIndex(this.ViewModel.LastTransactionInfo.InstrumentID) ? TCommon.K_nMarketOFIndexStock.ToString() : TCommon.K_nMarketOFCMStock.ToString();
                Array.Resize(ref stockMaps, stockLenth + 1);
                for (int i = stockLenth - 1; i >= 0; --i)
                {
                    if (isUpward == true)
                        stockMaps[i + 1] = stockMaps[i];
                }
                if (isUpward == true)
                    stockMaps[0] = map;
                else
                    stockMaps[stockLenth] = map;
            }
            else
            {
                // Moving up rotates the entry to the front: [A,B,C] with C current becomes
                // [C,A,B]; an entry already first returns without saving.
                if (isUpward == true)
                {
                    if (0 == prevIndex)
                        return;
                    for (int i = prevIndex; i > 0; --i)
                        stockMaps[i] = stockMaps[i - 1];
                    stockMaps[0] = stockBox[prevIndex];
                }
                else
                {
                    // Moving down rotates it to the end: [A,B,C] with A current becomes [B,C,A];
                    // an entry already last returns without saving.
                    if (stockLenth - 1 == prevIndex)
                        return;
                    for (int i = prevIndex; i < stockLenth - 1; ++i)
                        stockMaps[i] = stockMaps[i + 1];
                    stockMaps[stockLenth - 1] = stockBox[prevIndex];
                }
            }
         
            // The list is saved under the plate type, and only when one is set.
            if (null != ViewModel.PlateType)
                AnalyzeStockParam.saveAnalyseStockList(ViewModel.PlateType, stockMaps);
        }


        #endregion
        #region 暂时未使用的事件
        private void lb_fenBiList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        #endregion

        #endregion

        #region 从SDK获取分笔数据处理方法

        #region 从SDK获取对应品种数据回调
        /// <summary>
        /// 从SDK获取对应品种数据回调
        /// </summary>
        /// <param name="value">LastTransactionInfo值</param>
        /// <param name="srcHandleID">消息发送句柄</param>
        void IHandle<TransactionInfo>.MsgHandle(TransactionInfo value, string srcHandleID)
        {
            // The view model applies the new data first, so the padding below works on the updated
            // list.
            this.ViewModel.ModifyTransactionInfo(value);
            IndexStock = 49;
            // Leading null rows fill the list to Count + 2 entries, e.g. Count 20 with 5 details
            // inserts 17 nulls for 22 rows, keeping real rows at the end where the view scrolls.
            while (this.ViewModel.TranscationDetails.Count < (this.ViewModel.Count + 2))
            {
                this.ViewModel.TranscationDetails.Insert(0, null);
            }
            // Swapping the first null for another null leaves the count unchanged while still
            // changing the collection.
            if (this.ViewModel.TranscationDetails.Count > 0)
            {
                // virtualWrapPanel主动刷新
                this.ViewModel.TranscationDetails.RemoveAt(0);
                this.ViewModel.TranscationDetails.Insert(0, null);
                // virtualWrapPanel加载成功
                if (wrapPanelLoaded)
                {
                    // HorizontalScroll加载成功
                    if (DataGridScrollView != null)
                        this.DataGridScrollView.ScrollToEnd();
                    // HorizontalScroll加载失败
                    else
                        this.InitalOutHorizontalScroll();
                }
            }
        }
        #endregion
        private void virtualWrapPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows fit at 21 units each in the quick-info height minus 150, with 5 as the fallback
            // when that is not positive: height 570 gives (570 - 150) / 21 = 20 rows.
            int StockScrollWrapPanelHeight = 5;
            if (SettingService.FQuickInfoHeight - 150 > 0)
            {
                StockScrollWrapPanelHeight = (SettingService.FQuickInfoHeight - 150) / 21;
            }

            // TradingInfoCount acts as a minimum: 20 fitted rows with 30 configured gives Count
            // 30.
            this.ViewModel.Count = StockScrollWrapPanelHeight >= SettingService.TradingInfoCount
                ? StockScrollWrapPanelHeight
                : SettingService.TradingInfoCount;

            // Same padding and refresh as in the TransactionInfo handler, now using the newly
            // sized Count.
            while (this.ViewModel.TranscationDetails.Count < (this.ViewModel.Count + 2))
            {
                this.ViewModel.TranscationDetails.Insert(0, null);
            }
            if (this.ViewModel.TranscationDetails.Count > 0)
            {
                // virtualWrapPanel主动刷新
                this.ViewModel.TranscationDetails.RemoveAt(0);
                this.ViewModel.TranscationDetails.Insert(0, null);
                // virtualWrapPanel加载成功
                if (wrapPanelLoaded)
                {
                    // HorizontalScroll加载成功
                    if (DataGridScrollView != null)
                        this.DataGridScrollView.ScrollToEnd();
                    // HorizontalScroll加载失败
                    else
                        this.InitalOutHorizontalScroll();
                }
            }
        }
        #endregion
        #region 水平滚动条事件处理方法

        private void lb_fenBiList_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            QuoteUtil.SetQuoteScroll(this.tb_stockName, this.lb_fenBiList, this.QuoteScroll);

            // wrapPanel加载成功
            wrapPanelLoaded = true;
            // If no ScrollViewer is found here, later refreshes call InitalOutHorizontalScroll to
            // look again.
            this.DataGridScrollView =
                QuoteUtil.GetScrollViewer(this.lb_fenBiList);
            if (DataGridScrollView != null)
                this.DataGridScrollView.ScrollToEnd();
        }

        private void InitalOutHorizontalScroll()
        {
            // Returns the first direct child of par that is a ScrollViewer, or null; it searches
            // one level only.
            Func<DependencyObject, DependencyObject> getChild = par =>
            {
                if (par == null)
                {
                    return null;
                }
                var cnt = System.Windows.Media.VisualTreeHelper.GetChildrenCount(par);

                for (int i = 0; i < cnt; i++)
                {
                    var c = System.Windows.Media.VisualTreeHelper.GetChild(par, i);
                    if (c is ScrollViewer)
                    {
                        return c;
                    }
                }
                return null;
            };

            // The list's visual parent is tried first, then its direct children; because getChild
            // returns only ScrollViewers, the loop ends on its first pass.
            var parent = System.Windows.Media.VisualTreeHelper.GetParent(this.lb_fenBiList);
            if (parent is ScrollViewer)
            {
                DataGridScrollView = parent as ScrollViewer;
            }
            else
            {
                var item = getChild(parent);
                while (item != null)
                {
                    if (item is ScrollViewer)
                    {
                        DataGridScrollView = item as ScrollViewer;
                        break;
                    }
                    else
                    {
                        item = getChild(item);
                    }
                }
            }
            // Falls back to QuoteUtil's lookup when the visual-tree search finds nothing.
            if (null == DataGridScrollView)
            {
                DataGridScrollView = QuoteUtil.GetScrollViewer(this.lb_fenBiList);
            }
            if (null != DataGridScrollView)
            {
                // The template's horizontal scroll bar part is looked up once and captured by the
                // handler below; it stays null without a template or that part.
                var scrollBarLeft = DataGridScrollView.Template == null
                    ? null
                    : DataGridScrollView.Template.FindName("PART_HorizontalScrollBar", DataGridScrollView) as ScrollBar;
                // Both callers reach this method only while DataGridScrollView is null, so the
                // handler is attached when a viewer is first found.
                DataGridScrollView.ScrollChanged += (s, e) =>
                {
                    // Hidden keeps the quote scroll bar's layout space while there is nothing to
                    // scroll.
                    if (DataGridScrollView.ScrollableWidth == 0)
                        this.QuoteScroll.Visibility = Visibility.Hidden;
                    else
                        this.QuoteScroll.Visibility = Visibility.Visible;

                    QuoteUtil.SetQuoteScrollByQuote(this.tb_stockName, this.lb_fenBiList, this.QuoteScroll);
                    if (scrollBarLeft != null)
                    {
                        // Removing before adding keeps QuoteScroll_Scroll attached once, however
                        // often ScrollChanged fires.
                        scrollBarLeft.Scroll -= QuoteScroll_Scroll;
                        scrollBarLeft.Scroll += QuoteScroll_Scroll;
                    }
                    if (e != null)
                    {
                        // Stores the offset that OffSetScrollView later restores.
                        this.ViewModel.ScrollLoction = e.HorizontalOffset;
                    }
                };
            }
        }

        private void QuoteScroll_Scroll(object sender, ScrollEventArgs e)
        {
            // Syncs only while the stock name shows the localized text for this resource key;
            // otherwise the two scroll bars stay independent.
            if (this.tb_stockName.Text == COM.Layout.MultiLanguage.ReadString("SJO5KK8_28AG"))
            {
                QuoteUtil.SetQuoteScrollByScrollView(this.DataGridScrollView, this.QuoteScroll);
                // Saves the offset for OffSetScrollView and returns keyboard focus to the list.
                this.ViewModel.ScrollLoction = DataGridScrollView.HorizontalOffset;
                this.lb_fenBiList.Focus();
            }
        }
        #endregion


    }

}
