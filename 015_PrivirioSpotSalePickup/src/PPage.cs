namespace Privirio.SpotSale.Pickup
{
    /// <summary>
    /// 插件入口: 连续交易面板 (012) 由此取本插件的菜单页 ("文件.dll|页面类型|菜单键")
    /// </summary>
    public class PPage
    {
        public string GetMenuString()
        {
            return "Privirio.SpotSale.Pickup.dll|Privirio.SpotSale.Pickup.View.PQFundsDetail|PICKUP";
        }
    }
}
