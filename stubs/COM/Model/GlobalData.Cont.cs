// Session globals (COM.Model.GlobalData) that the continuous-trading parts read; the host fills
// them at login.
using System.Collections.Generic;

namespace COM.Model
{
    public static partial class GlobalData
    {
        /// <summary>The goods of the trading server (goods query at login).</summary>
        public static List<GoodsInfo> goodInfoList { get; set; } = new List<GoodsInfo>();
    }
}
