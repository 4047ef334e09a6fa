// IT2ESBMessage members of a routed request (016's today's deals page): the route text that names
// the request and its fields, and the handler its answer goes to (TradeCore's route client
// COM.TradeCore.Utilities.PublicVariable.T2Lien sends it).
namespace TORREBEX.Communication
{
    public partial interface IT2ESBMessage
    {
        /// <summary>路由串: 名称@字段@字段…</summary>
        string RouteString { get; set; }

        /// <summary>应答的回调</summary>
        OnReceivedDataTableDelegate AsyncReceiveMessageHandler { get; set; }
    }

    public partial class T2ESBMessage
    {
        public string RouteString { get; set; }

        public OnReceivedDataTableDelegate AsyncReceiveMessageHandler { get; set; }
    }
}
