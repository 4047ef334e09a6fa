namespace Privirio.Continuous.DealerApply
{
    /// <summary>
    /// 插件入口: 连续交易面板 (012) 由此取交收申请页 (现货申购菜单)
    /// </summary>
    public class PPage
    {
        public string GetMenuString()
        {
            return "Privirio.Continuous.DealerApply.dll|Privirio.Continuous.DealerApply.PgDealerApply|UNMATCH";
        }
    }
}
