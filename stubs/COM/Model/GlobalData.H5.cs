// Session globals the market-data client (010) reads and sets (see GlobalData.cs).
namespace COM.Model
{
    public static partial class GlobalData
    {
        /// <summary>Market code of the trading market; its init date from the quote server is tradeDate.</summary>
        public static string tradeMarket { get; set; }

        public static string tradeDate { get; set; }

        /// <summary>Whether the product names were loaded at start.</summary>
        public static bool IsGetInfo { get; set; }
    }
}
