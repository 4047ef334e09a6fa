// Stand-in for the web quote service (BizWeb.SpotService) the order screens follow one product
// with: its snapshot and subscription, passed on to the market-data client (QuoteService); nothing
// while that client is not logged in.
using System;
using System.Collections.Generic;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;

namespace BizWeb
{
    /// <summary>Direction of a trade: 0 buy, 1 sell, 2 neutral.</summary>
    public enum Enumratio
    {
        Buytype = 0,
        Sellype = 1,
        Neuttype = 2
    }

    public static partial class SpotService
    {
        public delegate void CallBackHandler(SpotData data);

        private static readonly Dictionary<string, Action<SpotData>> subscribed = new Dictionary<string, Action<SpotData>>();
        private static readonly Dictionary<string, CallBackHandler> handlers = new Dictionary<string, CallBackHandler>();

        /// <summary>Snapshot of the product code in market (a market or quote-type code).</summary>
        public static SpotData NinetyLevelTransactionInfo(string callBack, string code, string market)
        {
            if (!QuoteService.connectStatic)
                return null;
            return QuoteService.GetSpotQuote(new SpotSecu(code, H5CommonData.FormatMicString(market)));
        }

        public static void SubscribeNinetyLevelTransactionInfo(string callBack, string code, string market, CallBackHandler handler)
        {
            if (!QuoteService.connectStatic)
                return;
            // A product keeps one callback: subscribing it again hands its pushes to the new handler.
            string key = code + "|" + market;
            Action<SpotData> action;
            lock (subscribed)
            {
                handlers[key] = handler;
                if (subscribed.ContainsKey(key))
                    return;
                subscribed[key] = action = d => Forward(key, d);
            }
            QuoteService.AddSpotSubList(new List<SpotSecu> { new SpotSecu(code, H5CommonData.FormatMicString(market)) }, action);
        }

        /// <summary>Passes a push on to the product's handler while it is subscribed.</summary>
        private static void Forward(string key, SpotData data)
        {
            CallBackHandler handler;
            lock (subscribed)
                handlers.TryGetValue(key, out handler);
            handler?.Invoke(data);
        }

        public static void UnsubscribeNinetyLevelTransactionInfo(string code, string market)
        {
            Action<SpotData> action;
            lock (subscribed)
            {
                if (!subscribed.TryGetValue(code + "|" + market, out action))
                    return;
                subscribed.Remove(code + "|" + market);
                handlers.Remove(code + "|" + market);
            }
            QuoteService.CancelSpotSubList(new List<SpotSecu> { new SpotSecu(code, H5CommonData.FormatMicString(market)) }, action);
        }
    }
}
