/*
 * Adds the lock page fields to the hold row, plus two read-only views over other members: HoldBS
 * repeats TradeDir and CanLockQty repeats HoldAmount. Because these two are computed, they raise
 * no notification of their own, which RefreshPanel covers.
 */
using System;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 持仓锁定页的持仓行
    /// </summary>
    public partial class HoldModel
    {
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public string WareHouse { get; set; }
        /// <summary>买卖方向 (买方/卖方)</summary>
        public string TradeDir { get; set; }
        public string Unit { get; set; }
        public string HoldID { get; set; }
        public string HoldInnerID { get; set; }
        public string HoldVarietyType { get; set; }
        public string HoldType { get; set; }
        public DateTime SignDate { get; set; }
        public string OrderCode { get; set; }
        public string ExpireDate { get; set; }
        public string LockedStatus { get; set; }
        public bool CanUnlock { get; set; }

        /// <summary>
        /// 持仓方向: 即买卖方向
        /// </summary>
        public string HoldBS
        {
            get { return TradeDir; }
        }

        /// <summary>
        /// 可锁定数量: 持仓的可用数量
        /// </summary>
        public decimal? CanLockQty
        {
            get { return HoldAmount; }
        }

        /// <summary>
        /// 重新通知各列的显示
        /// </summary>
        public void RefreshPanel()
        {
            // An empty property name tells WPF bindings that every property changed. All columns
            // are then read again, the computed ones included.
            Notify(string.Empty);
        }
    }
}
