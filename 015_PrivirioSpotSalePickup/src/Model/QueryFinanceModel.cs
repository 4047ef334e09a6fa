using TORREBEX.WPF.Core;
using System;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// 按天数查询资金列表
    /// </summary>
    internal class QueryFinanceModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 天数
        /// </summary>
        public string Days { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string MoneyType { get; set; }
        /// <summary>
        /// 利率
        /// </summary>
        public decimal Rate { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal Balance { get; set; }
        /// <summary>
        /// 生成日期
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// These spare text fields get no meaning from this class, unlike MatchModel's documented
        /// ones. Being plain auto-properties, they raise no change notification of their own when
        /// set.
        /// </summary>
        public string ExtraStr1 { get; set; }
        public string ExtraStr2 { get; set; }
        public string ExtraStr3 { get; set; }
        public string ExtraStr4 { get; set; }
        public string ExtraStr5 { get; set; }
    }
}
