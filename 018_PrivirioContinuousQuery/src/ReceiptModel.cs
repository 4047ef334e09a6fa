/*
 * Holds one warehouse receipt row for display, with a selection flag, receipt and warehouse
 * identifiers, the owner, and weights given in kilograms. The class is partial, so other
 * declarations of ReceiptModel may add members.
 */
using System;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    //仓单查询模型
    public partial class ReceiptModel : ViewModelBase
    {
        public int Index { get; set; }//序号

        /// <summary>
        /// A plain auto-property, so setting it in code raises no change notification for a bound
        /// checkbox.
        /// </summary>
        public bool IsCheck { get; set; }//选择

        public string No { get; set; }//仓单号

        public string WhCmpNo { get; set; }//交割仓库

        public string WhCmpName { get; set; }//交割仓库名称

        public string VarietyName { get; set; }//品种名

        public string VarietyCode { get; set; }//品种代码

        public string UserId { get; set; }//期货账户

        public string DepositorName { get; set; }//货主名称

        public string StatUnit { get; set; }//计价单位

        public decimal RegWeight { get; set; }//重量(kg)

        public decimal FreeWeight { get; set; }//可用重量(kg)

        public decimal FrozenWeight { get; set; }//冻结重量(kg)

        public decimal DeliveryAmount { get; set; }//交割量(kg)
    }
}
