using TORREBEX.WPF.Core;
using System;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// 提货申请
    /// </summary>
    internal class LuckModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketID { get; set; }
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
        /// 上市日期
        /// </summary>
        public string ListDate { get; set; }
        /// <summary>
        /// 成交日期
        /// </summary>
        public string TradeDate { get; set; }
        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal DealPrice { get; set; }
        /// <summary>
        /// 成交数量
        /// </summary>
        public decimal DealAmount { get; set; }
        /// <summary>
        /// 成交金额
        /// </summary>
        public decimal DealBalance { get; set; }
        
        /// <summary>
        /// These five spare text fields get no meaning or format from this class. MatchModel
        /// documents its own ExtraStr1 to ExtraStr5 as counts and amounts, but those meanings do
        /// not carry over here. Like every property here, they are plain auto-properties that raise
        /// no change notification themselves, so a bound list shows a later change only after the
        /// row is refreshed or replaced.
        /// </summary>
        public string ExtraStr1 { get; set; }
        public string ExtraStr2 { get; set; }
        public string ExtraStr3 { get; set; }
        public string ExtraStr4 { get; set; }
        public string ExtraStr5 { get; set; }
    }
}
