// Stand-in for the trading-client framework's session globals (COM.Model.GlobalData) that the
// host sets at login and the parts read.
using System.Collections.Generic;
using System.Windows;
using System.Collections;
using System.Linq;
using System.Collections.ObjectModel;
using COM.XmlOperate;

namespace COM.Model
{
    public static partial class GlobalData
    {
        // Read by the continuous-trading parts.
        /// <summary>The goods of the trading server (goods query at login).</summary>
        public static List<GoodsInfo> goodInfoList { get; set; } = new List<GoodsInfo>();

        // Read and set by the shared controls (013).
        /// <summary>Quote-grid columns: key → display name.</summary>
        public static Dictionary<string, string> AllColumns { get; set; } = new Dictionary<string, string>();

        /// <summary>The signed-in operator, the markets of the session and this machine's addresses (set at login).</summary>
        public static Operator CurrentUser { get; set; } = new Operator();
        public static List<LoginMarket> LoginMarkets { get; set; } = new List<LoginMarket>();
        public static string IpAddress { get; set; }
        public static string MacAddress { get; set; }

        /// <summary>Working without the quote server: quote requests are skipped.</summary>
        public static bool OffLineFg { get; set; }

        /// <summary>Theme of the terminal: "Dark" or "White".</summary>
        public static string CurrentThemeStr { get; set; } = "Dark";
        /// <summary>Per-column styles of the quote grid, and their shipped defaults.</summary>
        public static string StyleSrttingPath { get; set; } = "Style/DataGridStyle/ColumnStyleSetting.xml";
        public static string DefaultSrttingPath { get; set; } = "Style/DataGridStyle/ColumnStyleSourceSetting.xml";

        private static ResourceDictionary oldColorStyleDict, oldDataGridDict;

        /// <summary>Quote-grid colours and grid lines in force (merged into the application's resources).</summary>
        public static ResourceDictionary G_OldColorStyleDict { get { return oldColorStyleDict ?? (oldColorStyleDict = new ResourceDictionary()); } }
        /// <summary>Per-column quote-grid styles in force, keyed column name + ColFontSize etc.</summary>
        public static ResourceDictionary G_OldDataGridDict { get { return oldDataGridDict ?? (oldDataGridDict = new ResourceDictionary()); } }

        // Read by the dialogs: the user's invoice details and the keys a hot key may use (letters,
        // digits, F1-F12).
        public static UserBillInfo UserBillInfo { get; set; }

        public static IEnumerable Keys
        {
            get
            {
                return Enumerable.Range((int)System.Windows.Input.Key.D0, 10).Concat(Enumerable.Range((int)System.Windows.Input.Key.A, 26))
                    .Concat(Enumerable.Range((int)System.Windows.Input.Key.F1, 12)).Select(k => (System.Windows.Input.Key)k).ToList();
            }
        }

        // Read by the listing screens (004): the pre-sale goods list and whether it was found.
        public static ObservableCollection<GoodsInfo_ys> goodInfoList_ys = new ObservableCollection<GoodsInfo_ys>();
        public static bool GoodInfoFind_ys;
        /// <summary>Per menu id: whether the goods query of that area returned rows.</summary>
        public static Dictionary<int, bool> UFTGoodsInfoDic = new Dictionary<int, bool>();

        /// <summary>The user is a seller (the pages show the seller's holdings tab).</summary>
        public static bool IsSeller;
        /// <summary>Anonymous orders are allowed.</summary>
        public static bool CanNoName;
        /// <summary>A buy may not be above the best ask, a sell not below the best bid.</summary>
        public static bool IsTradeGetOnePrice;
        /// <summary>Market id of each trading menu.</summary>
        public static Dictionary<int, string> MarketDic = new Dictionary<int, string>();
        /// <summary>The user's trade accounts (the host fills it at login).</summary>
        public static List<TradeAccountModel> TradeAccountList = new List<TradeAccountModel>();
        /// <summary>Registers a view model for the terminal's refresh after a settings change (this host has none).</summary>
        public static void RegesitorUpdateVm(object vm)
        {
        }

        public static List<TradeAccountModel> GetMarketTradeAccount(string marketId)
        {
            return TradeAccountList.Where(a => a.MarketID == marketId).ToList();
        }

        public static MarketBelong GetMarketBelongInfo(List<MarketBelong> list, int menuId)
        {
            return list?.FirstOrDefault(m => m.MenuId == menuId);
        }

        /// <summary>Shares per lot of the product (1 when it is not in the stock list).</summary>
        public static decimal GetPerShare(string code)
        {
            var stock = DB.Database.Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code);
            return stock == null || stock.SharesPerHand <= 0 ? 1 : stock.SharesPerHand;
        }

        // Read and set by the market-data client (010).
        /// <summary>Market code of the trading market; its init date from the quote server is tradeDate.</summary>
        public static string tradeMarket { get; set; }

        public static string tradeDate { get; set; }

        /// <summary>Whether the product names were loaded at start.</summary>
        public static bool IsGetInfo { get; set; }

        // Read by the T2 request layers.
        /// <summary>当前交易账号 (资金账号)</summary>
        public static string Account { get; set; }

        /// <summary>当前用户号</summary>
        public static string UserId { get; set; }
    }
}
