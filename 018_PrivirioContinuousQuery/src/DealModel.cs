/*
 * Holds one deal row for display, with every value kept as text as received. These auto-properties
 * raise no change notification, so a value changed after the row is bound is not pushed to the
 * view by them.
 */
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 成交情况的一行 (成交应答的 Column1–Column17)
    /// </summary>
    public class DealModel : ViewModelBase
    {
        public bool IsSecondRow { get; set; }
        /// <summary>委托号</summary>
        public string OrderNumber { get; set; }
        public string OrderType { get; set; }
        public string BuySell { get; set; }
        public string Bondshares { get; set; }
        public string OrderQuantity { get; set; }
        public string OrderPrice { get; set; }
        public string OrderState { get; set; }
        public string DealReacode { get; set; }
        public string ExecutionConfirm { get; set; }
        public string DRDate { get; set; }
        /// <summary>成交数量</summary>
        public string SuccessFlag { get; set; }
        public string SuccessPrice { get; set; }
        /// <summary>
        /// SummaryDeal leaves out rows whose value is "--" and counts any other unparsable text as
        /// 0.
        /// </summary>
        public string SuccessMoney { get; set; }
        public string BrokerInstitutions { get; set; }
        /// <summary>角色类型</summary>
        public string JueSeLeiXing { get; set; }
        public string TransactionDifference { get; set; }
        public string DateProDiff { get; set; }
    }
}
