// Stand-in member of the T2 message (see T2ESBMessage.cs) that the continuous-trading lock pages
// (018) show: the answer's text.
namespace TORREBEX.Communication
{
    public partial interface IT2ESBMessage
    {
        /// <summary>应答信息 (错误时为错误信息)</summary>
        string Msg { get; }
    }

    public partial class T2ESBMessage
    {
        public string Msg => IsSuccess ? "成功" : ErrorInfo;
    }
}
