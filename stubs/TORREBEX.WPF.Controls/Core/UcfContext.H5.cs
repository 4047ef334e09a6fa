// Stand-in for the platform context's event aggregator (TORREBEX.WPF.Core.UcfContext.EventAggregator):
// hands a payload published under a topic to the handlers subscribed to that topic.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TORREBEX.WPF.Core
{
    public static partial class UcfContext
    {
        public static UcfEventAggregator EventAggregator { get; } = new UcfEventAggregator();
    }

    public partial class UcfEventAggregator
    {
        private readonly Dictionary<string, Action<object>> handlers = new Dictionary<string, Action<object>>();

        /// <summary>Handlers of the topic get the payload, on a pool thread when async.</summary>
        public void Publish(object payload, bool async, string topic, params string[] receivers)
        {
            Action<object> handler;
            lock (handlers)
            {
                handlers.TryGetValue(topic, out handler);
            }
            if (handler == null)
            {
                return;
            }
            if (async)
            {
                Task.Run(() => handler(payload));
            }
            else
            {
                handler(payload);
            }
        }

        public void Subscribe(string topic, Action<object> handler)
        {
            lock (handlers)
            {
                Action<object> current;
                handlers.TryGetValue(topic, out current);
                handlers[topic] = current + handler;
            }
        }
    }
}
