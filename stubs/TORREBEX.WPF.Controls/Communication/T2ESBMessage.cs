// Stand-in for the maker's T2/ESB client API (TORREBEX.Communication): the request/answer
// message the T2 request layers build (its interface in IT2ESBMessage.cs), the callback that hands
// the answer table on, and the T2 error. The answer comes from the in-process trading server
// stand-in (../T2Server).
using System;
using System.Collections.Generic;
using System.Data;

namespace TORREBEX.Communication
{
    /// <summary>Hands the answer of an asynchronous T2 request to the caller.</summary>
    public delegate void OnReceivedDataTableDelegate(IT2ESBMessage message, DataTable table);

    /// <summary>T2 请求/应答消息</summary>
    public partial class T2ESBMessage : IT2ESBMessage
    {
        private readonly List<KeyValuePair<string, object>> paras = new List<KeyValuePair<string, object>>();
        private DataSet result;

        public T2ESBMessage(int functionId)
        {
            FunctionID = functionId;
        }

        public int FunctionID { get; private set; }

        public int SystemNo { get; set; }

        public bool IsSuccess => ErrorNo == 0;

        public bool ErrorOccured => ErrorNo != 0;

        public int ErrorNo { get; private set; }

        public int ErrorCode => ErrorNo;

        public string ErrorInfo { get; private set; }

        /// <summary>请求字段, 按添加顺序</summary>
        public IList<KeyValuePair<string, object>> Params => paras;

        public void AddParamValue(string name, object value)
        {
            paras.Add(new KeyValuePair<string, object>(name, value));
        }

        /// <summary>服务端写入应答</summary>
        public void SetAnswer(int errorNo, string errorInfo, DataTable table)
        {
            ErrorNo = errorNo;
            ErrorInfo = errorInfo ?? string.Empty;
            result = new DataSet();
            if (table != null)
                result.Tables.Add(table);
        }

        public DataTable GetDataTable(int index)
        {
            return result != null && index < result.Tables.Count ? result.Tables[index] : null;
        }

        public DataSet GetDataSet()
        {
            return result;
        }

        public string GetItemValue(string name)
        {
            DataTable dt = GetDataTable(0);
            if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains(name))
                return string.Empty;
            return Convert.ToString(dt.Rows[0][name]);
        }

        // the continuous-trading query view models (018): the error number and text under their
        // names, and the answer's table set
        public string ErrNo
        {
            get { return ErrorNo.ToString(); }
        }

        public string ErrMessage
        {
            get { return ErrorInfo; }
        }

        /// <summary>应答结果集 (无应答时为空集)</summary>
        public DataSet Package
        {
            get { return GetDataSet() ?? new DataSet(); }
        }

        public string Msg => IsSuccess ? "成功" : ErrorInfo;

        public T2MessageHeader Header { get; } = new T2MessageHeader();

        // a routed request (016's today's deals page): the route text that names the request and its
        // fields, and the handler its answer goes to (COM.TradeCore.Utilities.PublicVariable.T2Lien
        // sends it)
        public string RouteString { get; set; }

        public OnReceivedDataTableDelegate AsyncReceiveMessageHandler { get; set; }

        public string Result => ErrorInfo;
    }

    /// <summary>T2 通信异常: 错误号和错误信息</summary>
    public partial class T2Exception : Exception
    {
        public T2Exception(int errorNo, string errorInfo)
            : base(errorInfo)
        {
            ErrorNo = errorNo;
            ErrorInfo = errorInfo;
        }

        public int ErrorNo { get; private set; }

        public string ErrorInfo { get; private set; }
    }
}
