using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// One row of the position query. The setters are plain auto-properties that call nothing, so a
    /// value changed after the row is bound raises no change notice from here. Fill a row
    /// completely before it is shown.
    /// </summary>
    public partial class HoldModel : ViewModelBase
    {
        private string _marketId;
        private string _tradeAccount;
        private string _prodCode;
        private string _entrustDirection;
        private string _prodName;
        private decimal _holdAmount;
        private decimal _enableAmount;
        private decimal _enableLockedAmount;
        private decimal _averagepriceNew;
        private decimal _averagePrice;
        private decimal _incomeBalance;
        private decimal _averageOpenPrice;
        private decimal _latestBalance;
        private decimal _frozenBailBalance;
        private decimal _lockedFrozen;
        private decimal _mortgageAmount;

        /// <summary>
        /// Row position in the grid. It is set by whoever fills the list, and nothing here keeps it
        /// unique or in sequence.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId { get; set; }

        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount { get; set; }

        /// <summary>
        /// 品种代码
        /// </summary>
        public string ProdCode { get; set; }

        /// <summary>
        /// 持仓方向
        /// </summary>
        public string EntrustDirection { get; set; }

        /// <summary>
        /// 品种名称
        /// </summary>
        public string ProdName { get; set; }

        /// <summary>
        /// 持仓量
        /// </summary>
        public decimal HoldAmount { get; set; }

        /// <summary>
        /// 可用持仓量
        /// </summary>
        public decimal EnableAmount { get; set; }

        /// <summary>
        /// 可用冻结持仓量
        /// </summary>
        public decimal EnableLockedAmount { get; set; }

        /// <summary>
        /// 最新成交均价
        /// </summary>
        public decimal AveragepriceNew { get; set; }

        /// <summary>
        /// 成交均价
        /// </summary>
        public decimal AveragePrice { get; set; }

        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public decimal IncomeBalance { get; set; }

        /// <summary>
        /// 开仓均价
        /// </summary>
        public decimal AverageOpenPrice { get; set; }

        /// <summary>
        /// 最新结算价
        /// </summary>
        public decimal LatestBalance { get; set; }

        /// <summary>
        /// 冻结保证金
        /// </summary>
        public decimal FrozenBailBalance { get; set; }

        /// <summary>
        /// 冻结金额
        /// </summary>
        public decimal LockedFrozen { get; set; }

        /// <summary>
        /// 质押数量
        /// </summary>
        public decimal MortgageAmount { get; set; }
    }
}
