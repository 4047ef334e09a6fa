using System;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 历史成交数据模型
    /// </summary>
    class HistoryDealModel : ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public Int32 Index { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        public String MarketID { get; set; }

        /// <summary>
        /// 交易帐号
        /// </summary>
        public String TradeAccount { get; set; }

        /// <summary>
        /// 成交编号
        /// </summary>
        public Decimal BusinessNo { get; set; }

        /// <summary>
        /// 委托编号
        /// </summary>
        public Decimal EntrustNo { get; set; }

        /// <summary>
        /// 品种代码
        /// </summary>
        public String ProdCode { get; set; }

        /// <summary>
        /// 品种名称
        /// </summary>
        public String ProdName { get; set; }

        /// <summary>
        /// 代理日期
        /// </summary>
        public String BusinessDate { get; set; }

        /// <summary>
        /// 成交时间
        /// </summary>
        public String BusinessTime { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public String TradingDate { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public String GmtTime { get; set; }

        //委托方向
        public string EntrustDirection { get; set; }

        /// <summary>
        /// 委托类型
        /// </summary>
        public string EntrustType { get; set; }

        /// <summary>
        /// 委托类型
        /// </summary>
        public String EntrustStyle { get; set; }
        /// <summary>
        /// 成交数量
        /// </summary>
        public Decimal BusinessAmount { get; set; }

        /// <summary>
        /// 成交价格
        /// </summary>
        public Decimal BusinessPrice { get; set; }

        /// <summary>
        /// 手续费
        /// </summary>
        public Decimal BusinessFare { get; set; }

        /// <summary>
        /// 成交标志
        /// </summary>
        public String TransMark { get; set; }

        /// <summary>
        /// 交收手续费
        /// </summary>
        public Decimal SwapFee { get; set; }

        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public Decimal CloseProfit { get; set; }

        /// <summary>
        /// 交貨地
        /// </summary>
        public String DeliveryPlaceName { get; set; }

        /// <summary>
        /// 會員帳號
        /// </summary>
        public String BrokerAccountNo { get; set; }

        /// <summary>
        /// 對手交易帳號
        /// </summary>
        public String OppTradeAccount { get; set; }
    }
}
