// Stand-in for the framework's quote subscription channel (COM.Communication.ZMQComm): the snapshot
// of the goods the order screen follows and the latest snapshots by code, as the screens set them.
using System.Collections.Generic;
using Alnonex.Framework.H5Common;

namespace COM.Communication
{
    public static partial class ZMQComm
    {
        /// <summary>当前订阅 (跟随) 的商品行情</summary>
        public static SpotData CurrentMarketSubscribed { get; set; }

        /// <summary>已订阅商品的最新行情, 按代码</summary>
        public static Dictionary<string, SpotData> dicLatestMarketSubscribed { get; set; } = new Dictionary<string, SpotData>();
    }
}
