/*
 * Holds the tick list for the analysis panel. RequestTransactionInfo fetches a stock's ticks and
 * broadcasts them one by one through QuoteUtil. ModifyTransactionInfo appends a row and records it
 * as the latest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using PRIVIRIO.Mkt.AnalyseStock.Common;
using PRIVIRIO.Mkt.AnalyseStock.Model;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分笔视图模型：当前证券的当日分笔
    /// </summary>
    public class FOneViewModel : ViewModelBase
    {
        public ObservableCollection<TransactionInfo> TranscationDetails { get; } = new ObservableCollection<TransactionInfo>();

        /// <summary>最后一笔</summary>
        public TransactionInfo LastTransactionInfo { get; set; }

        public MarketKey OneMarketKey { get; set; }

        /// <summary>所看的板块</summary>
        public MarketPlate PlateType { get; set; } = CommonConsts.STOCK_MARKET;

        /// <summary>列表显示的条数</summary>
        public int Count { get; set; }

        public FOneScrollViewer ScrollViewer { get; set; }

        public double ScrollLoction { get; set; }

        public void Rise<T>(Expression<Func<FOneViewModel, T>> property)
        {
            // The lambda must be a bare property access, so vm => vm.Count raises "Count"; a
            // boxing or conversion in the body makes the cast fail.
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// 取证券的当日分笔，按时间顺序交给登记的分笔视图
        /// </summary>
        public void RequestTransactionInfo(string instrumentID)
        {
            Stock stock = DataQurey.CurrentInstance.GetStockInfo(instrumentID);
            var current = DataQurey.CurrentInstance.GetCurrentStockInfo();
            // Stocks missing from the full list still work when they are the current quote stock.
            if (stock == null && current != null && current.ProdCode == instrumentID)
                stock = current;
            if (stock == null)
                return;
            ObservableCollection<TransactionInfo> ticks;
            DataQurey.CurrentInstance.GetTransactions2(stock, out ticks);
            // The list is cleared before sending, so rows added in response to the messages start
            // from an empty list.
            TranscationDetails.Clear();
            // OrderBy is stable, so ticks with equal BusinessTime keep the service's order.
            foreach (var tick in ticks.OrderBy(t => t.BusinessTime))
                QuoteUtil.Send(tick, "Mkt.AnalyseStock.ViewModel.FOneViewModel");
        }

        public void ModifyTransactionInfo(TransactionInfo value)
        {
            TranscationDetails.Add(value);
            LastTransactionInfo = value;
        }

        public Dictionary<string, string>[] ReadAnalyseStockList()
        {
            return AnalyzeStockParam.readAnalyseStockList(PlateType);
        }
    }

    /// <summary>
    /// 分笔列表的滚动区，其容器可见
    /// </summary>
    public class FOneScrollViewer : ScrollViewer
    {
        public new UIElement VisualParent
        {
            // Hides the protected base member with a public one; it yields null when the parent is
            // not a UIElement.
            get { return base.VisualParent as UIElement; }
        }
    }
}
