using TORREBEX.WPF.Core;
using System.Windows.Media;

namespace Privirio.Trade.Query.Model
{
    /// <summary>
    /// 今日成交
    /// </summary>
    public class TodayDealModel
    {
        /// <summary>
        /// 委托编号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount { get; set; }

        /// <summary>  
        /// 成交时间
        /// </summary>
        public string DealTime { get; set; }

        /// <summary>
        /// 证券代码
        /// </summary>
        public string StockCode { get; set; }

        /// <summary>  
        /// 证券名称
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
        /// 交易对手 
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>  
        /// 交收账户  
        /// </summary>
        public string TargetAccount { get; set; }

        /// <summary> 
        /// 成交编号
        /// </summary>
        public string DealNo { get; set; }

        /// <summary>
        /// 成交金额
        /// </summary>
        public decimal DealBalance { get; set; }

        /// <summary>  
        /// 成交状态 
        /// </summary>
        public string DealStatus { get; set; }

        /// <summary>
        /// 委托属性
        /// </summary>
        public string EntrustProp { get; set; }

        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustWay { get; set; }

        /// <summary> 
        /// 业务费用 
        /// </summary>
        public decimal BusinessFare { get; set; }

        /// <summary> 
        /// 收付金额 
        /// </summary>
        public decimal IncomeBalance { get; set; }

        /// <summary>
        /// 行颜色
        /// </summary>
        public Brush RowForeground { get; set; }

        /// <summary>
        /// 序号、市场、对手方名称与编号 (当日成交查询)
        /// </summary>
        public int Index { get; set; }
        public string MarketID { get; set; }
        public string OppUserName { get; set; }
        public string OppUserId { get; set; }
    }

    /// <summary>
    /// 今日委托合集
    /// </summary>
    public class TodayEntrustSumModel : ViewModelBase
    {
        /// <summary>
        /// 委托数量
        /// </summary>
        public int OrderAmount { get; set; }

        /// <summary>
        /// 成交数量
        /// </summary>
        public int DealAmount { get; set; }

        /// <summary>
        /// 撤单数量合计
        /// </summary>
        public int RevokeAmount { get; set; }
    }

    /// <summary>
    /// 今日委托
    /// </summary>
    public class TodayOrderModel
    {
        /// <summary>
        /// 行颜色
        /// </summary>
        public Brush RowForeground { get; set; }
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount { get; set; }

        /// <summary> 
        /// 委托渠道 
        /// </summary>
        public string EntrustWay { get; set; }

        /// <summary> 
        /// 委托编号 
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary> 
        /// 委托时间 
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary> 
        /// 委托状态 
        /// </summary>
        public string OrderStatus { get; set; }

        /// <summary> 
        /// 证券代码 
        /// </summary>
        public string StockCode { get; set; }

        /// <summary> 
        /// 证券名称 
        /// </summary>
        public string StockName { get; set; }

        /// <summary> 
        /// 委托价格 
        /// </summary>
        public decimal OrderPrice { get; set; }

        /// <summary> 
        /// 委托数量 
        /// </summary>
        public int OrderAmount { get; set; }

        /// <summary> 
        /// 成交数量 
        /// </summary>
        public int DealAmount { get; set; }

        /// <summary>  
        /// 委托属性 
        /// </summary>
        public string EntrustProp { get; set; }

        /// <summary> 
        /// 冻结金额 
        /// </summary>
        public decimal FrozenBalance { get; set; }

        /// <summary>
        /// 序号、撤单时间、买卖方向、撤单数量、市场、委托编号 (当日委托查询)
        /// </summary>
        public int Index { get; set; }
        public string WithdrawTime { get; set; }
        public string EntrustBs { get; set; }
        public int RevokeAmount { get; set; }
        public string MarketId { get; set; }
        public string EntrustNO { get; set; }
    }

    /// <summary>
    /// 转帐商城
    /// </summary>
    public class TransferMallModel
    {
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketID { get; set; }

        /// <summary>
        /// 证券代码
        /// </summary>
        public string StockCode { get; set; }

        /// <summary>
        /// 配号状态
        /// </summary>
        public string AllotStatus { get; set; }

        /// <summary>
        /// 可申购数量
        /// </summary>
        public int Amount { get; set; }
    }
}
