// Stand-in for the platform context's event aggregator (TORREBEX.WPF.Core.UcfContext.EventAggregator):
// the parts publish a payload under a topic; no part of this program listens.
namespace TORREBEX.WPF.Core
{
    public partial class UcfEventAggregator
    {
        /// <summary>Hands the payload to the topic's listeners; nothing in this program listens.</summary>
        public void Publish(object payload, bool async, string topic, params string[] receivers)
        {
        }
    }
}
