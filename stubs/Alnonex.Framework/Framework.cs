// Stand-in for another product's application framework that 013's footer
// (HomePageFooter) uses: COM.Core.Framework.Instance with its services (GetService<T>: the quote
// connector COM.Interface.IHqConnector, here the snapshot of a product and the subscription to its
// pushes, from the market-data client 010) and its container (ContainerControl: the offered
// trading action, the portfolio's products).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Interface;
using COM.Model;

namespace COM.Interface
{
    /// <summary>行情连接: 产品的快照, 订阅与退订</summary>
    public interface IHqConnector
    {
        SpotData GetUnitSpotData(Stock stock);

        void SubScribeStock(Stock stock, Action<Stock> callback);

        void UnSubScribeStock(Stock stock);
    }
}

namespace COM.Core
{
    public enum enumActionType
    {
        EmptyAction,
        Buy,
        Sell
    }

    /// <summary>交易容器: 可做的交易动作与投资组合的产品</summary>
    public class ContainerControl
    {
        public enumActionType Action { get; set; }

        public ObservableCollection<Stock> Stocks { get; } = new ObservableCollection<Stock>();
    }

    public class Framework
    {
        public static Framework Instance { get; } = new Framework();

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>
        {
            { typeof(IHqConnector), new HqConnector() }
        };

        public ContainerControl ContainerControl { get; } = new ContainerControl();

        public T GetService<T>()
        {
            object s;
            return services.TryGetValue(typeof(T), out s) ? (T)s : default(T);
        }

        /// <summary>行情连接: 010 的快照 (产品代码与 HqTypeCode 的市场)</summary>
        private class HqConnector : IHqConnector
        {
            public SpotData GetUnitSpotData(Stock stock)
            {
                return stock == null || string.IsNullOrEmpty(stock.StockCode) ? null : QuoteService.GetSpotQuote(new SpotSecu(stock.StockCode, stock.StockMarket));
            }

            /// <summary>产品的每次快照推送回调该产品</summary>
            public void SubScribeStock(Stock stock, Action<Stock> callback)
            {
                QuoteService.AddSpotSubList(new List<SpotSecu> { new SpotSecu(stock.StockCode, stock.StockMarket) }, data => callback(stock));
            }

            /// <summary>页脚各产品的推送随程序始终; 它退订的 (NoSampleAct 的产品) 不经此订阅</summary>
            public void UnSubScribeStock(Stock stock)
            {
            }
        }
    }
}
