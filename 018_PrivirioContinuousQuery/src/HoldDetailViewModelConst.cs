/*
 * Constant keys that select which named query the hold-detail page runs. Because they are const,
 * their values are compiled into every caller.
 */
namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 持有明细页的命名查询 (服务名 "查询名.shengshengHold_" + 键)
    /// </summary>
    public static class HoldDetailViewModelConst
    {
        public const string QueryHoldDetailKey = "HoldDetail";
        public const string QuerySupportListKey = "SupportList";
        public const string QuerySupportKey = "Support";
        public const string QueryReceiptKey = "Receipt";
    }
}
