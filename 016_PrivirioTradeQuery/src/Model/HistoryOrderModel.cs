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
        public string OrderDate { get; set; }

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
    }
}
