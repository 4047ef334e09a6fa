/*
 * Plain row of a warehouse receipt query answer. The coded fields (type, member, status, frozen
 * state) are held as CodeModel and the three dates are kept as unparsed strings.
 */
using COM.Model;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 仓单查询应答的一行
    /// </summary>
    public partial class ReceiptModel
    {
        public string ReceiptNo { get; set; }
        public CodeModel ReceiptType { get; set; }
        public string ReceiptClass { get; set; }
        public CodeModel MemberCode { get; set; }
        /// <summary>
        /// TransAmt is the only numeric field; the differences and rates stay as text, so no
        /// arithmetic or formatting happens on this model.
        /// </summary>
        public decimal TransAmt { get; set; }
        /// <summary>非关联部分、差额与比例</summary>
        public string UnAssText { get; set; }
        public string UnAssDifference { get; set; }
        public string UnAssTextRate { get; set; }
        /// <summary>关联部分、差额与比例</summary>
        public string AssText { get; set; }
        public string AssDifference { get; set; }
        public string AssTextRate { get; set; }
        public string BefJmDay { get; set; }
        public CodeModel ReceiptStatus { get; set; }
        public CodeModel FrozenStatus { get; set; }
        /// <summary>仓单日期, 交收日期, 强制交收日期</summary>
        public string Date1 { get; set; }
        public string Date2 { get; set; }
        public string Date3 { get; set; }
    }
}
