/*
 * Acts as a small message bus. Views register under string IDs, and Send hands a value to every
 * registered object implementing IHandle of that value's type. The quote-stock change event is
 * turned into a MarketKey message. The class also links a list's inner ScrollViewer with an
 * external horizontal scroll bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using COM.Model;
using DB.Database;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Mkt.AnalyseStock.Common
{
    /// <summary>
    /// 行情消息：登记的视图（IHandle&lt;T&gt;）收到当前行情证券的 MarketKey 及分笔；分笔列表的滚动条辅助
    /// </summary>
    public static class QuoteUtil
    {
        private static readonly Dictionary<string, object> handles = new Dictionary<string, object>();

        static QuoteUtil()
        {
            // The subscription is made by the static constructor, so quote changes are relayed
            // only after QuoteUtil has first been used; a null stock is ignored.
            Database.OnQuoteStockChangeEvent += (stock, e) =>
            {
                if (stock != null)
                    Send(new MarketKey { Market = stock.StockMarket, InstrumentID = stock.ProdCode }, "Database.QuoteStock");
            };
        }

        public static void Regist(object handle, string handleID)
        {
            lock (handles) handles[handleID] = handle;
        }

        public static void RemoveHandle(string handleID)
        {
            lock (handles) handles.Remove(handleID);
        }

        /// <summary>去掉该编号及其下属（“编号.”开头）的登记</summary>
        public static void RemoveHandleByParentHandleID(string parentHandleID)
        {
            // Matches the ID itself and its dotted children: for "A" it removes "A" and "A.x.y"
            // but keeps "AB". The keys are copied first because a Dictionary cannot change while
            // it is being enumerated.
            lock (handles)
                foreach (var key in handles.Keys.Where(k => k == parentHandleID || k.StartsWith(parentHandleID + ".")).ToList())
                    handles.Remove(key);
        }

        /// <summary>把消息交给登记的、处理该类消息的视图</summary>
        public static void Send<T>(T value, string srcHandleID)
        {
            List<IHandle<T>> targets;
            // Handlers run outside the lock over a copied list, so a handler may register or
            // remove entries without breaking the enumeration.
            lock (handles) targets = handles.Values.OfType<IHandle<T>>().ToList();
            foreach (var h in targets)
                h.MsgHandle(value, srcHandleID);
        }

        public static ScrollViewer GetScrollViewer(DependencyObject element)
        {
            if (element is ScrollViewer)
                return (ScrollViewer)element;
            // Searches depth-first and returns the first ScrollViewer found, or null when the
            // element has no visual children yet.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var sv = GetScrollViewer(VisualTreeHelper.GetChild(element, i));
                if (sv != null)
                    return sv;
            }
            return null;
        }

        /// <summary>外部滚动条随列表的滚动范围设置</summary>
        public static void SetQuoteScroll(TextBlock title, ListBox list, ScrollBar bar)
        {
            list.Dispatcher.BeginInvoke(new Action(() => SetQuoteScrollByQuote(title, list, bar)));
        }

        public static void SetQuoteScrollByQuote(TextBlock title, ListBox list, ScrollBar bar)
        {
            var sv = GetScrollViewer(list);
            if (sv == null)
                return;
            bar.Minimum = 0;
            // With a scrollable width of 300 and a viewport of 200, the bar spans 0 to 300 with a
            // thumb sized for 200, and its value mirrors the current offset.
            bar.Maximum = sv.ScrollableWidth;
            bar.ViewportSize = sv.ViewportWidth;
            bar.Value = sv.HorizontalOffset;
        }

        /// <summary>列表随外部滚动条滚动</summary>
        public static void SetQuoteScrollByScrollView(ScrollViewer sv, ScrollBar bar)
        {
            if (sv != null)
                sv.ScrollToHorizontalOffset(bar.Value);
        }
    }
}
