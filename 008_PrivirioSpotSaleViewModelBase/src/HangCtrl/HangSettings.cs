using COM.XmlOperate;

namespace Privirio.Trade.HangCtrl
{
    /// <summary>
    /// Order-screen settings of the listed-goods (hang) trade that the spot-sale pages read. The
    /// listing screens' order settings are kept in the "Hang" section of the order settings
    /// (XmlGrobal.OrdRansact, which the settings window writes); a flag not set there takes its
    /// default.
    /// </summary>
    public static partial class HangSettings
    {
        public static bool IsUseKeyboard { get; set; }

        /// <summary>Ask for confirmation, with the order's details, before an order or cancel is sent.</summary>
        public static bool SumbitEntrustInfo { get; set; } = true;

        /// <summary>Query the list again after an order or cancel.</summary>
        public static bool IsRefresh { get; set; } = true;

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

    /// <summary>
    /// Order-screen settings of the spot-sale trade that the spot-sale pages read.
    /// </summary>
    public static partial class TradeSettings
    {
        public static bool IsUseKeyboard { get; set; }

        public static bool IsCheckMaxAmount { get { return HangSettings.IsCheckMaxAmount; } }

        /// <summary>委托价格类型; 其 Remarks 是下单时的委托属性 (entrust_prop), 默认限价 "0".</summary>
        public static EntrustPriceType PriceType { get; set; } = new EntrustPriceType { Name = "限价", Remarks = "0" };
    }

    /// <summary>委托价格类型: 名称与委托属性</summary>
    public class EntrustPriceType
    {
        public string Name { get; set; }

        public string Remarks { get; set; }
    }

    /// <summary>Order direction of a page's texts (its name is the page-part key).</summary>
    public enum OrderType
    {
        Buy,
        Sell
    }
}
