// Stand-in members of the trading client's session globals (COM.Model.GlobalData) that the
// pre-sale listing screens (004) read: the pre-sale goods list and whether it was found.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.XmlOperate;

namespace COM.Model
{
    public static partial class GlobalData
    {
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
        /// <summary>View models the host refreshes after a settings change.</summary>
        public static List<object> UpdateVmList = new List<object>();

        public static void RegesitorUpdateVm(object vm)
        {
            if (!UpdateVmList.Contains(vm))
                UpdateVmList.Add(vm);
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
    }
}
