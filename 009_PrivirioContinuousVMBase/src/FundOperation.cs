/*
 * Lazily creates a single shared BuySellViewModel for the fund bar. Every call starts a fund
 * refresh, and the floating P/L arrives later through FundInfoUpdated.
 */
namespace Privirio.Continuous.BLL.Controller
{
    using Privirio.Continuous.VMBase;

    /// <summary>
    /// 资金栏的视图模型: 连续交易账户的资金 (可用/可转/浮动盈亏), 每次取用时刷新
    /// </summary>
    public static class FundOperation
    {
        private static BuySellViewModel fundVm;

        public static BuySellViewModel GetViewModel()
        {
            if (fundVm == null)
            {
                fundVm = new BuySellViewModel();
            }
            fundVm.RefreshFundInfo();
            return fundVm;
        }
    }
}
