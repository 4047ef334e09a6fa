namespace Privirio.Trade.HangCtrl
{
    /// <summary>
    /// Order-screen settings of the listed-goods (hang) trade that the spot-sale pages read
    /// (written here, the lowest part its users all see).
    /// </summary>
    public static partial class HangSettings
    {
        public static bool IsUseKeyboard { get; set; }

        /// <summary>Ask for confirmation, with the order's details, before an order or cancel is sent.</summary>
        public static bool SumbitEntrustInfo { get; set; } = true;

        /// <summary>Query the list again after an order or cancel.</summary>
        public static bool IsRefresh { get; set; } = true;
    }

    /// <summary>
    /// Order-screen settings of the spot-sale trade that the spot-sale pages read.
    /// </summary>
    public static partial class TradeSettings
    {
        public static bool IsUseKeyboard { get; set; }
    }
}
