// Stand-in for the maker's T2 client (the object behind UcfContext.T2): it takes a request
// message and its named fields and hands it to the in-process trading server stand-in
// (../T2Server/T2Server.cs), synchronously or on a worker thread with a callback; and the request
// data of a named service of the continuous-trading query pages (018: fields with a query flag,
// written as XML for the service, and the ESB header fields).
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Client
    {
        /// <summary>取一个请求消息 (其余参数为分支/系统等, -1 为默认)</summary>
        public IT2ESBMessage GetT2Esbmsg(int functionId, int branchNo, int systemNo, int subSystemNo, int packetType)
        {
            return new T2ESBMessage(functionId);
        }

        /// <summary>归还请求消息</summary>
        public void ReleaseT2Esbmsg(IT2ESBMessage message)
        {
        }

        /// <summary>异步发送, 应答在工作线程上交给回调; 出错时结果集为 null, 错误在消息上</summary>
        public void AsyncGetDataTable(IT2ESBMessage message, OnReceivedDataTableDelegate callback, List<string> names, List<object> values)
        {
            T2ESBMessage msg = Fill(message, names, values);
            Task.Run(() =>
            {
                T2Server.Instance.Handle(msg);
                try
                {
                    callback?.Invoke(msg, msg.GetDataTable(0));
                }
                catch (Exception ex)
                {
                    TORREBEX.WPF.Core.UcfContext.LogException(ex, "T2 callback " + msg.FunctionID);
                }
            });
        }

        /// <summary>同步发送; 出错时抛出 T2Exception</summary>
        public DataTable SyncGetDataTable(IT2ESBMessage message, List<string> names, List<object> values)
        {
            T2ESBMessage msg = Fill(message, names, values);
            T2Server.Instance.Handle(msg);
            if (!msg.IsSuccess)
                throw new T2Exception(msg.ErrorNo, msg.ErrorInfo);
            return msg.GetDataTable(0);
        }

        private static T2ESBMessage Fill(IT2ESBMessage message, List<string> names, List<object> values)
        {
            T2ESBMessage msg = (T2ESBMessage)message;
            for (int i = 0; names != null && i < names.Count; i++)
                msg.AddParamValue(names[i], values != null && i < values.Count ? values[i] : null);
            return msg;
        }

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
