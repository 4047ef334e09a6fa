using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 客户资金
    /// </summary>
    public partial class AssetModel : ViewModelBase
    {
        /// <summary>
        /// 结算账户
        /// </summary>
        private string _SettlementAccount;

        /// <summary>
        /// 结算账号
        /// </summary>
        public string SettlementAccount
        {
            // Every setter in this class only stores the value. None raises a change notification,
            // so a bound view picks up new figures only when it is given a new instance or
            // rebinds.
            get { return _SettlementAccount; }
            set { _SettlementAccount = value; }
        }
        /// <summary>
        /// 资金账户
        /// </summary>
        private string _FundAccount;

        /// <summary>
        /// 资金账户
        /// </summary>
        public string FundAccount
        {
            // String properties start as null and accept null or empty text. No number parsing or
            // formatting happens here, so the caller decides how each figure is written.
            get { return _FundAccount; }
            set { _FundAccount = value; }
        }
        /// <summary>
        /// 用户编码
        /// </summary>
        private string _UserId;

        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        /// <summary>
        /// 币种编号
        /// </summary>
        private string _MoneyType;

        /// <summary>
        /// 币种编号
        /// </summary>
        public string MoneyType
        {
            // MoneyType is passed through unchanged. Amounts in this model carry no currency of
            // their own and are read against this code.
            get { return _MoneyType; }
            set { _MoneyType = value; }
        }
        /// <summary>
        /// 期初余额
        /// </summary>
        private string _BeginBalance;

        /// <summary>
        /// 期初余额
        /// </summary>
        public string BeginBalance
        {
            // BeginBalance is kept as text, while EnableBalance and similar fields are decimal.
            // Any sum across the two kinds needs the text parsed first.
            get { return _BeginBalance; }
            set { _BeginBalance = value; }
        }
        /// <summary>
        /// 冻结保证金总和
        /// </summary>
        private string _FreezeBalanceSum;

        /// <summary>
        /// 冻结保证金总和
        /// </summary>
        public string FreezeBalanceSum
        {
            // FreezeBalanceSum (string) and FrozenBailBalance (decimal) are separate fields with
            // no link between them. Setting one leaves the other unchanged.
            get { return _FreezeBalanceSum; }
            set { _FreezeBalanceSum = value; }
        }
        /// <summary>
        /// 可用余额
        /// </summary>
        private decimal _EnableBalance;

        /// <summary>
        /// 可用余额
        /// </summary>
        public decimal EnableBalance
        {
            // Decimal fields default to 0 when never set. A zero here cannot be told apart from a
            // value the server never sent.
            get { return _EnableBalance; }
            set { _EnableBalance = value; }
        }
        /// <summary>
        /// 冻结保证金合计
        /// </summary>
        private decimal _FrozenBailBalance;

        /// <summary>
        /// 冻结保证金合计
        /// </summary>
        public decimal FrozenBailBalance
        {
            // Frozen_Balance and FrozenBalance are further separate fields with a similar meaning.
            // All of them must be filled if screens read different ones.
            get { return _FrozenBailBalance; }
            set { _FrozenBailBalance = value; }
        }
        /// <summary>
        /// 卖出成交冻结权利金总和
        /// </summary>
        private string _UncomeSellBalance;

        /// <summary>
        /// 卖出成交冻结权利金总和
        /// </summary>
        public string UncomeSellBalance
        {
            get { return _UncomeSellBalance; }
            set { _UncomeSellBalance = value; }
        }
        /// <summary>
        /// 买入成交冻结权利金总和
        /// </summary>
        private string _UncomeBuyBalance;

        /// <summary>
        /// 买入成交冻结权利金总和
        /// </summary>
        public string UncomeBuyBalance
        {
            get { return _UncomeBuyBalance; }
            set { _UncomeBuyBalance = value; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        private string _CreateData;

        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreateData
        {
            get { return _CreateData; }
            set { _CreateData = value; }
        }
        /// <summary>
        /// 交易所预收账款余额
        /// </summary>
        private string _LxPreDepositBanlance;

        /// <summary>
        /// 交易所预收账款余额
        /// </summary>
        public string LxPreDepositBanlance
        {
            // The Lx*Banlance string properties each have a decimal twin with underscores, such as
            // Lx_Pre_Deposit_Banlance. The two are stored independently and never kept in step.
            get { return _LxPreDepositBanlance; }
            set { _LxPreDepositBanlance = value; }
        }
        /// <summary>
        /// 交易所保证金账款
        /// </summary>
        private string _LxExDepositBanlance;

        /// <summary>
        /// 交易所保证金账款
        /// </summary>
        public string LxExDepositBanlance
        {
            get { return _LxExDepositBanlance; }
            set { _LxExDepositBanlance = value; }
        }
        /// <summary>
        /// 交易所手续费
        /// </summary>
        private string _LxFeeFreezeBanlance;

        /// <summary>
        /// 交易所手续费
        /// </summary>
        public string LxFeeFreezeBanlance
        {
            // The string LxFeeFreezeBanlance is independent of the decimal Lx_Fee_Freeze_Banlance.
            // Updating one does not refresh the other.
            get { return _LxFeeFreezeBanlance; }
            set { _LxFeeFreezeBanlance = value; }
        }
        /// <summary>
        /// 代交易所预收账款余额
        /// </summary>
        private string _LxDeDepositBalanceAdv;

        /// <summary>
        /// 代交易所预收账款余额
        /// </summary>
        public string LxDeDepositBalanceAdv
        {
            get { return _LxDeDepositBalanceAdv; }
            set { _LxDeDepositBalanceAdv = value; }
        }
        /// <summary>
        /// 代交易所保证金账款
        /// </summary>
        private string _LxDeDepositBanlance;

        /// <summary>
        /// 代交易所保证金账款
        /// </summary>
        public string LxDeDepositBanlance
        {
            get { return _LxDeDepositBanlance; }
            set { _LxDeDepositBanlance = value; }
        }
        /// <summary>
        /// 代交易所手续费
        /// </summary>
        private string _LxDeFeeFreezeBalanceAdv;

        /// <summary>
        /// 代交易所手续费
        /// </summary>
        public string LxDeFeeFreezeBalanceAdv
        {
            get { return _LxDeFeeFreezeBalanceAdv; }
            set { _LxDeFeeFreezeBalanceAdv = value; }
        }
        /// <summary>
        /// 代交易所总手续费
        /// </summary>
        private string _LxDeFeeFreezeBanlance;

        /// <summary>
        /// 代交易所总手续费
        /// </summary>
        public string LxDeFeeFreezeBanlance
        {
            get { return _LxDeFeeFreezeBanlance; }
            set { _LxDeFeeFreezeBanlance = value; }
        }
        /// <summary>
        /// 交易所手续费
        /// </summary>
        private decimal _Lx_Fee_Freeze_Banlance;

        /// <summary>
        /// 交易所手续费
        /// </summary>
        public decimal Lx_Fee_Freeze_Banlance
        {
            // This is the decimal twin of LxFeeFreezeBanlance. Code that does arithmetic reads
            // this one, not the text.
            get { return _Lx_Fee_Freeze_Banlance; }
            set { _Lx_Fee_Freeze_Banlance = value; }
        }
        /// <summary>
        /// 交易所预收账款余额
        /// </summary>
        private decimal _Lx_Pre_Deposit_Banlance;

        /// <summary>
        /// 交易所预收账款余额
        /// </summary>
        public decimal Lx_Pre_Deposit_Banlance
        {
            get { return _Lx_Pre_Deposit_Banlance; }
            set { _Lx_Pre_Deposit_Banlance = value; }
        }
        /// <summary>
        /// 交易所保证金账款
        /// </summary>
        private decimal _Lx_Ex_Deposit_Banlance;

        /// <summary>
        /// 交易所保证金账款
        /// </summary>
        public decimal Lx_Ex_Deposit_Banlance
        {
            get { return _Lx_Ex_Deposit_Banlance; }
            set { _Lx_Ex_Deposit_Banlance = value; }
        }
        /// <summary>
        /// 代交易所预收账款余额
        /// </summary>
        private decimal _Lx_De_Deposit_Balance_Adv;

        /// <summary>
        /// 代交易所预收账款余额
        /// </summary>
        public decimal Lx_De_Deposit_Balance_Adv
        {
            // This is the decimal twin of LxDeDepositBalanceAdv. Its name spells Balance where the
            // others spell Banlance, so a search on either spelling alone misses it.
            get { return _Lx_De_Deposit_Balance_Adv; }
            set { _Lx_De_Deposit_Balance_Adv = value; }
        }
        /// <summary>
        /// 代交易所手续费
        /// </summary>
        private decimal _Lx_De_Fee_Freeze_Banlance_Adv;

        /// <summary>
        /// 代交易所手续费
        /// </summary>
        public decimal Lx_De_Fee_Freeze_Banlance_Adv
        {
            get { return _Lx_De_Fee_Freeze_Banlance_Adv; }
            set { _Lx_De_Fee_Freeze_Banlance_Adv = value; }
        }
        /// <summary>
        /// 代交易所保证金账款
        /// </summary>
        private decimal _Lx_De_Deposit_Banlance;

        /// <summary>
        /// 代交易所保证金账款
        /// </summary>
        public decimal Lx_De_Deposit_Banlance
        {
            get { return _Lx_De_Deposit_Banlance; }
            set { _Lx_De_Deposit_Banlance = value; }
        }
        /// <summary>
        /// 代交易所总手续费
        /// </summary>
        private decimal _Lx_De_Fee_Freeze_Banlance;

        /// <summary>
        /// 代交易所总手续费
        /// </summary>
        public decimal Lx_De_Fee_Freeze_Banlance
        {
            // This is the decimal twin of LxDeFeeFreezeBanlance, holding the total fee. The Adv
            // field above holds a separate fee figure, and neither is computed from the other.
            get { return _Lx_De_Fee_Freeze_Banlance; }
            set { _Lx_De_Fee_Freeze_Banlance = value; }
        }
        /// <summary>
        /// 股票余额
        /// </summary>
        private string _EquityBalance;

        /// <summary>
        /// 股票余额
        /// </summary>
        public string EquityBalance
        {
            get { return _EquityBalance; }
            set { _EquityBalance = value; }
        }
        /// <summary>
        /// 股票初始余额
        /// </summary>
        private string _BeginEquityBalance;

        /// <summary>
        /// 股票初始余额
        /// </summary>
        public string BeginEquityBalance
        {
            get { return _BeginEquityBalance; }
            set { _BeginEquityBalance = value; }
        }
        /// <summary>
        /// 取现额度
        /// </summary>
        private string _LastCanUseBalance;

        /// <summary>
        /// 取现额度
        /// </summary>
        public string LastCanUseBalance
        {
            get { return _LastCanUseBalance; }
            set { _LastCanUseBalance = value; }
        }
        /// <summary>
        /// 可用金额
        /// </summary>
        private string _CanUseBalance;

        /// <summary>
        /// 可用金额
        /// </summary>
        public string CanUseBalance
        {
            get { return _CanUseBalance; }
            set { _CanUseBalance = value; }
        }
        /// <summary>
        /// 出入金额
        /// </summary>
        private string _IncomeBalanceSum;

        /// <summary>
        /// 出入金额
        /// </summary>
        public string IncomeBalanceSum
        {
            // IncomeBalanceSum and IncomeBalance are separate texts. Nothing here keeps the sum
            // consistent with its parts.
            get { return _IncomeBalanceSum; }
            set { _IncomeBalanceSum = value; }
        }
        /// <summary>
        /// 入金金额
        /// </summary>
        private string _IncomeBalance;

        /// <summary>
        /// 入金金额
        /// </summary>
        public string IncomeBalance
        {
            get { return _IncomeBalance; }
            set { _IncomeBalance = value; }
        }
        /// <summary>
        /// 余额
        /// </summary>
        private string _LatestBalance;

        /// <summary>
        /// 余额
        /// </summary>
        public string LatestBalance
        {
            get { return _LatestBalance; }
            set { _LatestBalance = value; }
        }
        /// <summary>
        /// 冻结保证金合计
        /// </summary>
        private decimal _Frozen_Balance;

        /// <summary>
        /// 冻结保证金合计
        /// </summary>
        public decimal Frozen_Balance
        {
            get { return _Frozen_Balance; }
            set { _Frozen_Balance = value; }
        }
        /// <summary>
        /// 当前余额
        /// </summary>
        private string _CurrentBalance;

        /// <summary>
        /// 当前余额
        /// </summary>
        public string CurrentBalance
        {
            get { return _CurrentBalance; }
            set { _CurrentBalance = value; }
        }
        /// <summary>
        /// 冻结金额
        /// </summary>
        private string _FrozenBalance;

        /// <summary>
        /// 冻结金额
        /// </summary>
        public string FrozenBalance
        {
            get { return _FrozenBalance; }
            set { _FrozenBalance = value; }
        }
        /// <summary>
        /// 总盈亏额
        /// </summary>
        private decimal _SumCloseProfit;

        /// <summary>
        /// 总盈亏额
        /// </summary>
        public decimal SumCloseProfit
        {
            // SumCloseProfit is signed. A negative value is a loss, which matters for profit/loss
            // colouring on the display side.
            get { return _SumCloseProfit; }
            set { _SumCloseProfit = value; }
        }
        /// <summary>
        /// 浮动盈亏率
        /// </summary>
        private string _FloatBanlanceRate;

        /// <summary>
        /// 浮动盈亏率
        /// </summary>
        public string FloatBanlanceRate
        {
            // FloatBanlanceRate and ExchRiskRate are stored as text, so whether they hold a
            // fraction or a percentage depends on whoever sets them.
            get { return _FloatBanlanceRate; }
            set { _FloatBanlanceRate = value; }
        }
        /// <summary>
        /// 风险率
        /// </summary>
        private string _ExchRiskRate;

        /// <summary>
        /// 风险率
        /// </summary>
        public string ExchRiskRate
        {
            get { return _ExchRiskRate; }
            set { _ExchRiskRate = value; }
        }
        /// <summary>
        /// 手续费
        /// </summary>
        private decimal _Fee;

        /// <summary>
        /// 手续费
        /// </summary>
        public decimal Fee
        {
            get { return _Fee; }
            set { _Fee = value; }
        }
        /// <summary>
        /// 当前风险度
        /// </summary>
        private decimal _CurRiskRate;

        /// <summary>
        /// 当前风险度
        /// </summary>
        public decimal CurRiskRate
        {
            // CurRiskRate is a decimal, separate from the text ExchRiskRate. The two are not
            // derived from one another here.
            get { return _CurRiskRate; }
            set { _CurRiskRate = value; }
        }
    }
}
