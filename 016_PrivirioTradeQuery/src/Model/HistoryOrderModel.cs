namespace Privirio.Trade.Query.Model
{
    /// <summary>
    /// 历史委托
    /// </summary>
    public class HistoryOrderModel
    {
        /// <summary>
        /// 委托编号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 委托时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 委托日期
        /// </summary>
        public System.DateTime OrderDate { get; set; }

        /// <summary>
        /// 委托状态
        /// </summary>
        public string OrderStatus { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string StockCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal OrderPrice { get; set; }

        /// <summary>
        /// 委托量
        /// </summary>
        public int OrderAmount { get; set; }

        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal DealPrice { get; set; }

        /// <summary>
        /// 成交量
        /// </summary>
        public int DealAmount { get; set; }

        /// <summary>
        /// 委托属性
        /// </summary>
        public string EntrustProp { get; set; }

        /// <summary>
        /// 序号、买卖方向、撤单时间、撤单数量、交易账户、市场 (历史委托查询)
        /// </summary>
        public int Index { get; set; }
        public string EntrustBs { get; set; }
        public string RevokeTime { get; set; }
        public int RevokeAmount { get; set; }
        public string TradeAccount { get; set; }
        public string MarketID { get; set; }
    }
}
