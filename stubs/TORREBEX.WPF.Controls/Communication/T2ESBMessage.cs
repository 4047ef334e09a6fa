// Stand-in for the maker's T2/ESB client API (TORREBEX.Communication): the request/answer
// message the T2 request layers build and the callback that hands the answer table on.
// The answer comes from the in-process trading server stand-in (../T2Server).
using System;
using System.Collections.Generic;
using System.Data;

namespace TORREBEX.Communication
{
    /// <summary>Hands the answer of an asynchronous T2 request to the caller.</summary>
    public delegate void OnReceivedDataTableDelegate(IT2ESBMessage message, DataTable table);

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
    }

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
