// Stand-in for the trading-client framework's program settings (COM.Model.PrivirioConfig): the
// listing screens' follow-the-latest-price box and quote levels, the pick dialogs' PickFlag (a pick
// from a quote level is sent at once, without the confirm window; off), the quote-server list of the
// market-data client (010), and the query pages' (016) message caption and business area.
using System.IO;

namespace COM.Model
{
    public static partial class PrivirioConfig
    {
        public static bool ShowFollow = true;
        public static int FivePostionCount = 5;

        /// <summary>The quote-server list, relative to the program folder.</summary>
        public static string H5ServerPath { get; set; } = Path.Combine("config", "H5Server.xml");

        public static bool PickFlag = false;

        /// <summary>Caption of the query pages' message boxes.</summary>
        public static string MsgInfo { get; set; } = "提示";

        /// <summary>The business area (an enumBizType value) whose display texts the query pages use.</summary>
        public static int BizType { get; set; }
    }
}
