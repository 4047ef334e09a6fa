// Stand-in for the quote SDK connection's display texts (Alnonex.Service.H5Sdk.SdkConnection):
// the level names of the five-level quote and the buy/sell marks of the tick list.
using System.Collections.Generic;

namespace Alnonex.Service.H5Sdk
{
    public partial class SdkConnection
    {
        public static SdkConnection Instance { get; } = new SdkConnection();

        /// <summary>Level names by level number 1–5.</summary>
        public string[] QuotaFiveIndexLite { get; } = { "", "一", "二", "三", "四", "五" };

        /// <summary>Direction of a trade: 0 buy, 1 sell.</summary>
        public Dictionary<int, string> BS_Dic { get; } = new Dictionary<int, string> { { 0, "B" }, { 1, "S" } };
    }
}
