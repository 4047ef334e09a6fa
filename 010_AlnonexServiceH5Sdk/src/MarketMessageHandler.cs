/*
 * Routes incoming spot quotes for one market to callbacks registered by product code, using one
 * table for spot subscribers and one for commodity transactions. Each dispatch stamps the
 * handler's QuoteLevel onto the SpotData before calling the callback. The batch RaiseSubAction
 * runs callbacks on the caller's thread and lets their exceptions propagate. The single-item
 * RaiseSubAction and RaiseTransAction hand each call to the thread pool and log exceptions
 * instead. Because the tables are dictionaries keyed by ProdCode, a code has at most one callback
 * per table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Alnonex.Framework.H5Common;
using Alnonex.H5.SDK;
using TORREBEX.WPF.Core;
using System.Diagnostics;
using System.Threading;

namespace Alnonex.Service.H5Sdk
{
    /// <summary>
    /// 行情会话消息处理器
    /// </summary>
    public class MarketMessageHandler
    {
        /// <summary>
        /// 现货绑定表
        /// </summary>
        internal ConcurrentDictionary<string, Action<SpotData>> subActions = new ConcurrentDictionary<string, Action<SpotData>>();

        /// <summary>
        /// 大宗商品绑定表
        /// </summary>
        internal ConcurrentDictionary<string, Action<SpotData>> transActions = new ConcurrentDictionary<string, Action<SpotData>>();

        /// <summary>
        /// 市场主席Mic
        /// </summary>
        private string mic;
        public string Mic
        {
            get { return mic; }
            set { mic = value; }
        }

        /// <summary>
        /// 会话
        /// </summary>
        private ISession session;
        public ISession Session
        {
            get { return session; }
            set { session = value; }
        }

        private ISession bakupSession;
        public ISession BakupSession
        {
            get { return bakupSession; }
            set { bakupSession = value; }
        }


        /// <summary>
        /// This value is copied into each SpotData's levelMode just before its callback runs.
        /// </summary>
        private QuoteLevel quoteLevel;
        public QuoteLevel QuoteLevel
        {
            get { return quoteLevel; }
            set { quoteLevel = value; }
        }

        /// <summary>
        /// 获取行情会话消息处理器实例
        /// </summary>
        /// <param name="mic"></param>
        public MarketMessageHandler(string mic)
        {
            this.Mic = mic;
        }

        /// <summary>
        /// 处理一批现货行情
        /// </summary>
        /// <param name="spotList"></param>
        public void RaiseSubAction(List<SpotData> spotList)
        {
            // Callbacks run one after another on the calling thread. Codes with no entry are
            // skipped without notice, and an exception from a callback stops the rest of the
            // batch.
            foreach (var item in spotList)
            {
                if (subActions.ContainsKey(item.ProdCode))
                {
                    item.levelMode = this.QuoteLevel;
                    subActions[item.ProdCode](item);
                }
            }
        }

        /// <summary>
        /// 处理一条现货行情
        /// </summary>
        /// <param name="apot"></param>
        public void RaiseSubAction(SpotData apot)
        {
            Action<SpotData> action;
            // The callback is looked up now, so one removed after this point still receives this
            // spot.
            if (subActions.TryGetValue(apot.ProdCode, out action))
            {
                // Queued items may run concurrently and out of order, so two spots for the same
                // code can reach the callback in either order.
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        if (action != null)
                        {
                            apot.levelMode = this.QuoteLevel;
                            action(apot);
                        }
                    }
                    catch (Exception ex)
                    {
                        // 不作接收业务处理，消息通知绑定器异常， 
                        // 停止当前消息分发，等待下一条消息分发。
                        Trace.WriteLine(DateTime.Now.ToShortTimeString() + "-行情消息通知绑定器异常:" + ex.Message);
                        UcfContext.LogError(ex.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// 处理一个现货行情
        /// </summary>
        /// <param name="apot"></param>
        public void RaiseTransAction(SpotData apot)
        {
            Action<SpotData> action;
            if (transActions.TryGetValue(apot.ProdCode, out action))
            {
                // 现货处理
                ThreadPool.QueueUserWorkItem((o) =>
                    {
                        // As in RaiseSubAction, a handler exception is logged and swallowed here
                        // so it does not escape on the pool thread.
                        try
                        {
                            // levelMode is set on the pool thread, so the SpotData instance is
                            // changed after this method has already returned.
                            apot.levelMode = this.QuoteLevel;
                            action(apot);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(DateTime.Now.ToShortTimeString() + "-行情消息通知绑定器异常:" + ex.Message);
                            UcfContext.LogError(ex.ToString());
                        }
                    });
            }
        }
    }
}
