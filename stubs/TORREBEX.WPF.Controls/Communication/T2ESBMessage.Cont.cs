// Stand-in members of the T2 message (see T2ESBMessage.cs) that the continuous-trading query view
// models (018) read: the error number and text under their names, and the answer's table set.
using System.Data;

namespace TORREBEX.Communication
{
    public partial interface IT2ESBMessage
    {
        /// <summary>错误号 (文本, "0" 为成功)</summary>
        string ErrNo { get; }

        /// <summary>错误信息</summary>
        string ErrMessage { get; }
    }

    public partial class T2ESBMessage
    {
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
    }
}
