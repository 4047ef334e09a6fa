using TORREBEX.WPF.Core;
using System;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// 提货申请搓合申报的汇总情况
    /// </summary>
    internal class MatchModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 市场ID
        /// </summary>
        public string MarketID { get; set; }
        /// <summary>
        /// 申报号
        /// </summary>
        public string ApplyNo { get; set; }
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string ProdCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProdName { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public string ApplyDate { get; set; }
        /// <summary>
        /// 申报状态
        /// </summary>
        public string ApplyStatus { get; set; }
        /// <summary>
        /// 申报数量
        /// </summary>
        public decimal ApplyAmount { get; set; }
        /// <summary>
        /// 申报金额
        /// </summary>
        public decimal ApplyMoney { get; set; }
        /// <summary>
        /// 搓合开始时间
        /// </summary>
        public string StartMatch { get; set; }
        /// <summary>
        /// 搓合截止时间
        /// </summary>
        public string EndMatch { get; set; }
        /// <summary>
        /// 多出数量
        /// </summary>
        public string ExtraStr1 { get; set; }
        /// <summary>
        /// 搓合成功
        /// </summary>
        public string ExtraStr2 { get; set; }
        /// <summary>
        /// 搓合失败
        /// </summary>
        public string ExtraStr3 { get; set; }
        /// <summary>
        /// 待申报数量
        /// </summary>
        public string ExtraStr4 { get; set; }
        /// <summary>
        /// 待申报金额
        /// </summary>
        public string ExtraStr5 { get; set; }
    }
}
