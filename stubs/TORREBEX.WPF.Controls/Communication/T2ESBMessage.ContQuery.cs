// Stand-in members of the T2 message (see T2ESBMessage.cs) that the continuous-trading query
// pages (018) use: the answer's text, and the header whose AdditionalInfo carries the caller's
// request key back with the answer; and the T2 client's request data of a named service
// (fields with a query flag, written as XML for the service, and the ESB header fields).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial interface IT2ESBMessage
    {
        /// <summary>应答信息 (错误时为错误信息)</summary>
        string Msg { get; }

        /// <summary>消息头</summary>
        T2MessageHeader Header { get; }
    }

    public class T2MessageHeader
    {
        /// <summary>请求方附带的信息, 随应答带回</summary>
        public string AdditionalInfo { get; set; }
    }

    public partial class T2ESBMessage
    {
        public string Msg => IsSuccess ? "成功" : ErrorInfo;

        public T2MessageHeader Header { get; } = new T2MessageHeader();
    }

    public partial class T2Client
    {
        private readonly List<KeyValuePair<string, string>> requestData = new List<KeyValuePair<string, string>>();

        /// <summary>命名服务的请求字段 (isQuery: 作查询条件)</summary>
        public void AddRequestData(string name, object value, bool isQuery)
        {
            requestData.Add(new KeyValuePair<string, string>(name, Convert.ToString(value)));
        }

        /// <summary>请求字段写成 XML: &lt;Request&gt;&lt;名&gt;值&lt;/名&gt;…&lt;/Request&gt;</summary>
        public string ConvertRequestInfoToXml()
        {
            return new XElement("Request", requestData.Select(d => new XElement(d.Key, d.Value))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>ESB 头字段 (请求字段个数)</summary>
        public Dictionary<string, object> getT2EsbDic()
        {
            return new Dictionary<string, object> { { "field_count", requestData.Count } };
        }
    }
}
