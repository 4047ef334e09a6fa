namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// Identifies which statement tab is meant: the daily statement or the monthly statement.
    /// </summary>
    public enum StatementTabID
    {
        /// <summary>
        /// 資金对账单
        /// </summary>
        Statement,

        /// <summary>
        /// 月结单
        /// </summary>
        MonthlyStatement
    }
}
