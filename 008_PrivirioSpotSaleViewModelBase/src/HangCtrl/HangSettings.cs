namespace Privirio.Trade.HangCtrl
{
    /// <summary>
    /// Order-screen settings of the listed-goods (hang) trade that the spot-sale pages read
    /// (written here, the lowest part its users all see).
    /// </summary>
    public static partial class HangSettings
    {
        public static bool IsUseKeyboard { get; set; }
    }

    /// <summary>
    /// Order-screen settings of the spot-sale trade that the spot-sale pages read.
    /// </summary>
    public static partial class TradeSettings
    {
        public static bool IsUseKeyboard { get; set; }
    }
}
