/*
 * Holds one row of summarized deal figures for a goods code: the signing quantity, average price
 * and total amount, the matching transfer figures, the transfer gain and the stamp tax. Every
 * value is a plain settable property with no logic here, so totals, averages and gain are kept as
 * supplied and are not derived from quantity and price. Amounts use decimal, which keeps base-10
 * money values exact.
 */
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    public partial class SummaryDealModel : ViewModelBase
    {
        private string _goodsCode;
        private string _goodsName;
        private decimal _signAmount;
        private decimal _signAveragePrice;
        private decimal _signCommissionBalance;
        private decimal _transferAmount;
        private decimal _transferAveragePrice;
        private decimal _transferCommissionBalance;
        private decimal _gainBalance;
        private decimal _accretionTax;

        /// <summary>
        /// Index is set from outside like the other values; nothing in this class assigns or checks
        /// it.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCode { get; set; }

        /// <summary>
        /// 品种名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 签订数量
        /// </summary>
        public decimal SignAmount { get; set; }

        /// <summary>
        /// 签订均价
        /// </summary>
        public decimal SignAveragePrice { get; set; }

        /// <summary>
        /// 签订总金额
        /// </summary>
        public decimal SignCommissionBalance { get; set; }

        /// <summary>
        /// 转让数量
        /// </summary>
        public decimal TransferAmount { get; set; }

        /// <summary>
        /// 转让均价
        /// </summary>
        public decimal TransferAveragePrice { get; set; }

        /// <summary>
        /// 转让总金额
        /// </summary>
        public decimal TransferCommissionBalance { get; set; }

        /// <summary>
        /// 转让盈亏
        /// </summary>
        public decimal GainBalance { get; set; }

        /// <summary>
        /// 印花税
        /// </summary>
        public decimal AccretionTax { get; set; }
    }
}
