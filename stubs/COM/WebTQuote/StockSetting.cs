// Stand-in for the quote framework's display settings (COM.WebTQuote.StockSetting) and its
// invalid-value marker (DEF). The settings keep the terminal's defaults until the host sets them.
namespace COM.WebTQuote
{
    public static partial class StockSetting
    {
        /// <summary>Levels the hang panel shows (6–10; anything else means 5).</summary>
        public static int SpotHangPanelDataGetRows { get; set; } = 5;
        /// <summary>Show no pressure gap for a level that repeats a price or equals the last price.</summary>
        public static bool ShowPressureSpot { get; set; }
        /// <summary>Treat a level at the last price like a repeated level.</summary>
        public static bool IsShow5PostionCurPrice { get; set; }
    }

    public static partial class DEF
    {
        /// <summary>Marks a quote value that the server did not send.</summary>
        public const decimal LnvalidData = decimal.MinValue;
    }
}
