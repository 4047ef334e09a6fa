namespace Privirio.Continuous.RushToBuy
{
    /// <summary>
    /// 插件入口 (竞买): 连续交易面板 (012) 由此取菜单页; 竞买没有页面, 菜单串为空
    /// </summary>
    public class PPage
    {
        public string GetMenuString()
        {
            return string.Empty;
        }
    }
}
