using COM.XmlOperate;

namespace Privirio.Trade.HangCtrl
{
    /// <summary>
    /// The listing screens' order settings, kept in the "Hang" section of the order settings
    /// (XmlGrobal.OrdRansact, which the settings window writes); a flag not set there takes its default.
    /// </summary>
    public static partial class HangSettings
    {
        private static bool Get(string section, string key, bool dflt)
        {
            bool value;
            return XmlGrobal.OrdRansact.ContainsKey(section) && XmlGrobal.OrdRansact[section].TryGetValue(key, out value) ? value : dflt;
        }

        public static bool IsClear { get { return Get("Hang", "IsClear", false); } }
        public static bool IsClearAmount { get { return Get("Hang", "IsClearAmount", true); } }
        public static bool DisplayResult { get { return Get("Hang", "DisplayResult", true); } }
        public static bool IsLinkHq { get { return Get("Hang", "IsLinkHq", true); } }
        public static bool IsCheckPrice { get { return Get("Hang", "IsCheckPrice", true); } }
        public static bool IsCheckMaxAmount { get { return Get("Hang", "IsCheckMaxAmount", true); } }
        public static bool IsShowFivePostion { get { return Get("Hang", "IsShowFivePostion", true); } }
        public static bool IsShowTimePostion { get { return Get("Hang", "IsShowTimePostion", true); } }
        public static bool IsPriceLinkage { get { return Get("Hang", "IsPriceLinkage", true); } }
    }

    public static partial class TradeSettings
    {
        public static bool IsCheckMaxAmount { get { return HangSettings.IsCheckMaxAmount; } }
    }

    /// <summary>Order direction of a page's texts (its name is the page-part key).</summary>
    public enum OrderType
    {
        Buy,
        Sell
    }
}
