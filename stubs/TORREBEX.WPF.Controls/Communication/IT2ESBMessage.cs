// Stand-in for the maker's T2/ESB message interface (TORREBEX.Communication.IT2ESBMessage): a T2
// request the request layers build and, once the trading server stand-in has answered, its answer
// (error number and text, the answer's tables and fields), with the error and header members under
// the continuous-trading query view models' (018) names, and the route and answer handler of a
// routed request (016's today's deals page).
using System.Data;

namespace TORREBEX.Communication
{
    /// <summary>A T2 request and, once answered, its answer.</summary>
    public partial interface IT2ESBMessage
    {
        /// <summary>功能号</summary>
        int FunctionID { get; }

        /// <summary>子系统号</summary>
        int SystemNo { get; set; }

        /// <summary>应答成功 (ErrorNo 为 0)</summary>
        bool IsSuccess { get; }

        bool ErrorOccured { get; }

        /// <summary>错误号, 0 为成功</summary>
        int ErrorNo { get; }

        int ErrorCode { get; }

        /// <summary>错误信息</summary>
        string ErrorInfo { get; }

        /// <summary>应答的提示: 错误信息 (成功时为空)</summary>
        string Result { get; }

        /// <summary>添加请求字段</summary>
        void AddParamValue(string name, object value);

        /// <summary>应答结果集</summary>
        DataTable GetDataTable(int index);

        DataSet GetDataSet();

        /// <summary>应答第一行中的字段值</summary>
        string GetItemValue(string name);

        /// <summary>错误号 (文本, "0" 为成功)</summary>
        string ErrNo { get; }

        /// <summary>错误信息</summary>
        string ErrMessage { get; }

        /// <summary>应答信息 (错误时为错误信息)</summary>
        string Msg { get; }

        /// <summary>消息头</summary>
        T2MessageHeader Header { get; }

        /// <summary>路由串: 名称@字段@字段…</summary>
        string RouteString { get; set; }

        /// <summary>应答的回调</summary>
        OnReceivedDataTableDelegate AsyncReceiveMessageHandler { get; set; }
    }
}
