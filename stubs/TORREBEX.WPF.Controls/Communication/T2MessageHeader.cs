// Stand-in for the T2 message header (TORREBEX.Communication.T2MessageHeader) that the
// continuous-trading query pages (018) use: its AdditionalInfo carries the caller's request key
// back with the answer.
namespace TORREBEX.Communication
{
    public class T2MessageHeader
    {
        /// <summary>请求方附带的信息, 随应答带回</summary>
        public string AdditionalInfo { get; set; }
    }
}
