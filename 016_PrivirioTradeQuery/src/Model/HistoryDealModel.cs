using System;

namespace Privirio.Trade.Query.Model
{
    /// <summary>
    /// 历史成交
    /// </summary>
    public class HistoryDealModel
    {
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount { get; set; }

        /// <summary>
        /// 委托号
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 成交号
        /// </summary>
        public string DealNo { get; set; }
        /// <summary>
        /// 成交时间
        /// </summary>
        public string DealTime { get; set; }

         /// <summary>
        /// 成交日期
        /// </summary>
        public DateTime DealDate { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string StockCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal DealPrice { get; set; }

        /// <summary>
        /// 成交数量
        /// </summary>
        public int DealAmount { get; set; }

        /// <summary>
        /// 成交业务
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// 成交金额
        /// </summary>
        public decimal DealBalance { get; set; }

        /// <summary>
        /// 手续费
        /// </summary>
        public decimal Farex { get; set; }

        /// <summary>
        /// 委托属性
        /// </summary>
        public string EntrustProp { get; set; }

        /// <summary>
        /// 对方账号
        /// </summary>
        public string OppAccount { get; set; }

        /// <summary>
        /// 对方户名
        /// </summary>
        public string OppName { get; set; }

        /// <summary>
        /// 交易盈亏类型
        /// </summary>
        public string TradeProfitType { get; set; }

        /// <summary>
        /// 交易盈亏
        /// </summary>
        public decimal TradeProfit { get; set; }

        /// <summary>
        /// 商品代码、名称、成交金额、对手方名称与编号 (成交单导出)
        /// </summary>
        public string ProdCode { get; set; }
        public string ProdName { get; set; }
        public decimal DealMoney { get; set; }
        public string oppUserName { get; set; }
        public string oppUserId { get; set; }
        /// <summary>
        /// 序号、买卖方向、合同号、买方与卖方、委托号、市场与备用字段 (016 历史成交)
        /// </summary>
        public int Index { get; set; }
        public string EntrustBs { get; set; }
        public string ContractNo { get; set; }
        public string BuyerId { get; set; }
        public string SellId { get; set; }
        public string EntrustNo { get; set; }
        public string MarketID { get; set; }
        public string ExtraStr1 { get; set; }
        public string ExtraStr2 { get; set; }
        public string ExtraStr3 { get; set; }
        public string ExtraStr4 { get; set; }
        public string ExtraStr5 { get; set; }
    }
}
