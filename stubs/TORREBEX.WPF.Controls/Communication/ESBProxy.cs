// Stand-in for the platform's synchronous ESB client (TORREBEX.Communication.T2: ESBMessage,
// T2ESBProxy; ESBServerInfo; HSMessage<T>, a message carrying its answer): the request goes to the
// in-process trading server stand-in (T2Server) under the same function number; the ESB field
// names of a holder and goods (stockholder_id, commodity_id) are the trading server's fund_account
// and prod_code.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using TORREBEX.WPF.Core;

namespace TORREBEX.Communication
{
    /// <summary>ESB 服务端</summary>
    public partial class ESBServerInfo
    {
        public static readonly ESBServerInfo T2Instance = new ESBServerInfo();
    }

    /// <summary>带应答数据的消息</summary>
    public partial class HSMessage<T> : T2ESBMessage
    {
        public HSMessage(int functionId) : base(functionId) { }

        public T RetData { get; set; }
    }

    public static partial class ESBMessageExtensions
    {
        /// <summary>应答数据: HSMessage 的 RetData, 否则第一个结果集</summary>
        public static T GetValue<T>(this IT2ESBMessage message) where T : class
        {
            var hs = message as HSMessage<T>;
            return hs != null ? hs.RetData : message.GetDataTable(0) as T;
        }

        extension(IT2ESBMessage message)
        {
            /// <summary>错误信息</summary>
            public string ErrMsg => message.ErrorInfo;
        }
    }
}

namespace TORREBEX.Communication.T2
{
    /// <summary>ESB 请求消息, 功能号为文本</summary>
    public partial class ESBMessage : T2ESBMessage
    {
        public ESBMessage(string functionNo) : base(int.Parse(functionNo, CultureInfo.InvariantCulture)) { }
    }

    public static partial class T2ESBProxy
    {
        private static readonly Dictionary<string, string> FieldNames = new Dictionary<string, string>
        {
            ["stockholder_id"] = "fund_account",
            ["commodity_id"] = "prod_code",
        };

        /// <summary>同步发送; 出错时返回 null</summary>
        public static DataTable SendRequest(ESBServerInfo server, IT2ESBMessage message)
        {
            var msg = (T2ESBMessage)message;
            var names = msg.Params.Select(p => FieldNames.TryGetValue(p.Key, out string n) ? n : p.Key).ToList();
            var values = msg.Params.Select(p => p.Value).ToList();
            try
            {
                return UcfContext.T2.SyncGetDataTable(new T2ESBMessage(msg.FunctionID), names, values);
            }
            catch (T2Exception)
            {
                return null;
            }
        }
    }
}
