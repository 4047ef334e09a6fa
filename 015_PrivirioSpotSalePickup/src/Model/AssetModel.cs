using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// The properties are plain auto-properties, so setting one raises no change notification
    /// through the base class. A bound view only shows new values if the whole instance is replaced
    /// or a refresh is raised elsewhere. Unset strings stay null, and unset amounts read as zero,
    /// not as missing.
    /// </summary>
    public class AssetModel : TORREBEX.WPF.Core.ViewModelBase
    {
        #region 字段&属性

        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount
        {
            get;

            set;
        }
        /// <summary>
        /// 计算机号
        /// </summary>
        public string CalcAccount
        {
            get;

            set;
        }
        /// <summary>
        /// 交易用户
        /// </summary>
        public string UserId
        {
            get; set;
        }
        /// <summary>
        /// 交易结算账户
        /// </summary>
        public string SettlementAccount
        {
            get; set;
        }
        /// <summary>
        /// 资金账户
        /// </summary>
        public string FundAccount
        {
            get;

            set;
        }
        /// <summary>
        /// 币种
        /// </summary>
        public string Currency
        {
            get;

            set;
        }
        /// <summary>
        /// 期初余额    
        /// </summary>
        public decimal BeginBalance
        {
            get;

            set;
        }
        /// <summary>
        /// 已入金额
        /// </summary>
        public decimal FundInSum
        {
            get;

            set;
        }
        /// <summary>
        /// 已出金额  
        /// </summary>
        public decimal FundOutSum
        {
            get;

            set;
        }
        /// <summary>
        /// 已出入金额合计  
        /// </summary>
        public decimal FundInOutSum
        {
            // This total is stored as given and is not derived from FundInSum and FundOutSum.
            // Nothing in this class keeps the three consistent, so whoever fills them must supply
            // matching values.
            get;

            set;
        }
        /// <summary>
        /// 盈亏，买方浮盈    
        /// </summary>
        public decimal UncomeBuyBalance
        {
            get;

            set;
        }
        /// <summary>
        /// 盈亏，卖方浮盈    
        /// </summary>
        public decimal UncomeSellBalance
        {
            get;

            set;
        }
        /// <summary>
        /// 盈亏，平仓盈亏    
        /// </summary>
        public decimal CompensateBalance
        {
            get;

            set;
        }
        /// <summary>
        /// 履约冻结   
        /// </summary>
        public decimal FrozenPerformanceDeposit
        {
            get;

            set;
        }
        /// <summary>
        /// 履约需冻结   
        /// </summary>
        public decimal NeedPerformanceDeposit
        {
            get;

            set;
        }
        /// <summary>
        /// 买卖金额   
        /// </summary>
        public decimal Ext3
        {
            get;

            set;
        }
        /// <summary>
        /// 入金金额  
        /// </summary>
        public decimal Ext4
        {
            get;

            set;
        }
        /// <summary>
        /// 出金金额   
        /// </summary>
        public decimal Ext5
        {
            get;

            set;
        }
        /// <summary>
        /// 过户保证金   
        /// </summary>
        public decimal Ext6
        {
            get;

            set;
        }
        /// <summary>
        /// 过户增加金额   
        /// </summary>
        public decimal Ext7
        {
            get;

            set;
        }
        /// <summary>
        /// 冻结保证金   
        /// </summary>
        public decimal Ext11
        {
            get;

            set;
        }
        /// <summary>
        /// 差价冻结   
        /// </summary>
        public decimal Ext12
        {
            get;

            set;
        }
        /// <summary>
        /// 冻结手续费   
        /// </summary>
        public decimal Ext14
        {
            get;

            set;
        }
        /// <summary>
        /// 冻结卖出数量   
        /// </summary>
        public decimal Ext15
        {
            // Despite sitting among money fields, this holds a quantity, not an amount. Do not add
            // it into balance or freeze totals.
            get;

            set;
        }
        /// <summary>
        /// 转让增加金额   
        /// </summary>
        public decimal Ext16
        {
            get;

            set;
        }
        /// <summary>
        /// 结算准备金-上日余额    
        /// </summary>
        public decimal CurrentBalance
        {
            get;

            set;
        }
        /// <summary>
        /// 可用资金余额    
        /// </summary>
        public decimal CanUseBalance
        {
            // This is stored as received, not computed from the balances and freezes here.
            // Changing a component does not change this value.
            get;

            set;
        }
        /// <summary>
        /// 冻结资金合计    
        /// </summary>
        public decimal FreezeBalanceSum
        {
            // This is likewise stored, not summed from the individual freeze fields. It can differ
            // from their total if they are filled separately.
            get;

            set;
        }
        /// <summary>
        /// 进行中履约增加    
        /// </summary>
        public decimal PsdAppendBalance
        {
            // This property and psdAppendBalance are two distinct members that differ only by the
            // case of the first letter. The same is true of PsdAppendTransferBalance and
            // psdAppendTransferBalance. Renaming or merging one of a pair changes which member
            // serializers and bindings resolve. Callers from case-insensitive languages cannot
            // tell the pair apart.
            get;

            set;
        }
        /// <summary>
        /// 进行中履约增加    
        /// </summary>
        public decimal PsdAppendTransferBalance
        {
            // This shares its description with PsdAppendBalance, but it is a separate value. Keep
            // the two apart when mapping fields.
            get;

            set;
        }
        /// <summary>
        /// 冻结资金    
        /// </summary>
        public decimal FrozenBalance
        {
            get;

            set;
        }
        /// <summary>
        /// 买方委托冻结资金    
        /// </summary>
        public decimal DepositFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 买方委托冻结差价    
        /// </summary>
        public decimal DiffFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 买方委托冻结手续费    
        /// </summary>
        public decimal FeeFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 买方委托冻结货款    
        /// </summary>
        public decimal GoodsFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 手续费冻结资金    
        /// </summary>
        public decimal lxFeeFreezeBanlance
        {
            get;

            set;
        }
        /// <summary>
        /// 进行中履约冻结保证金    
        /// </summary>
        public decimal psdDepositFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 进行中履约冻结差价    
        /// </summary>
        public decimal psdDiffFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 进行中履约冻结手续费    
        /// </summary>
        public decimal psdFeeFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 进行中履约冻结货款    
        /// </summary>
        public decimal psdGoodsFreeze
        {
            get;

            set;
        }
        /// <summary>
        /// 进行中履约冻结货款    
        /// </summary>
        public decimal psdAppendBalance
        {
            // This is a different member from PsdAppendBalance despite the shared spelling.
            get;

            set;
        }
        /// <summary>
        /// 进行中履约冻结货款    
        /// </summary>
        public decimal psdAppendTransferBalance
        {
            // This is a different member from PsdAppendTransferBalance despite the shared
            // spelling.
            get;

            set;
        }

        /// <summary>
        /// 当前余额、可用资金、总资产 (资产查询)
        /// </summary>
        public decimal CurBalance { get; set; }
        public decimal AvailableFunds { get; set; }
        public decimal TotalAsset { get; set; }
        /// <summary>
        /// 扩展字段1-5
        /// </summary>
        public string ExtraStr1 { get; set; }
        public string ExtraStr2 { get; set; }
        public string ExtraStr3 { get; set; }
        public string ExtraStr4 { get; set; }
        public string ExtraStr5 { get; set; }

        #endregion
    }
}
