/*
 * Supplies the plugin menu as one string from which the host loads each page by assembly file,
 * type name and menu key.
 */
namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 插件入口: 连续交易面板 (012) 由此取查询菜单页 ("文件.dll|页面类型|菜单键", 以 ';' 分隔);
    /// 交易页为 022 的买卖页
    /// </summary>
    public class PPage
    {
        /// <summary>
        /// The last entry has no trailing ';', and PgDeal is listed under two keys.
        /// </summary>
        public string GetMenuString()
        {
            return "Privirio.Continuous.BuyAndSell.dll|Privirio.Continuous.BuyAndSell.PgBuyAndSell|TRADE;"
                + "Privirio.Continuous.Query.dll|Privirio.Continuous.Query.PgAsset|ASSET;"
                + "Privirio.Continuous.Query.dll|Privirio.Continuous.Query.LockHold|HOLD;"
                + "Privirio.Continuous.Query.dll|Privirio.Continuous.Query.PgDeal|FLOWWATER;"
                + "Privirio.Continuous.Query.dll|Privirio.Continuous.Query.PgDeal|OUTOFASSET";
        }
    }
}
