using Privirio.SpotSale.ViewModelBase;
using System;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 持仓类别数据模型
    /// </summary>
    public class HoldTypeModel
    {
        #region 属性
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string StockCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string StockName { get; set; }
        /// <summary>
        /// 期初数量
        /// </summary>
        public int InitAmount { get; set; }
        /// <summary>
        /// 可卖数量
        /// </summary>
        public int EnableSellAmount { get; set; }
        /// <summary>
        /// 成本价
        /// </summary>
        public decimal CostPrice { get; set; }
        /// <summary>
        /// 现价
        /// </summary>
        public decimal CurrentPrice { get; set; }
        /// <summary>
        /// 市值
        /// </summary>
        public decimal MarketValue { get; set; }
        /// <summary>
        /// 持仓来源
        /// </summary>
        public string HoldSource { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }

        #endregion
    }
}
