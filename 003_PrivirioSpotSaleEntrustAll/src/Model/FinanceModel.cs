/*
 * Holds one margin-finance record as a set of bindable properties. Each setter backed by a field
 * stores the value and then passes the property's own name to the base class's OnPropertyChanged,
 * so bound views can be told about the change. Amounts and rates are decimals, while day counts,
 * contract counts and the confirm time stay strings that nothing here parses. No member reads
 * another, so each value is kept exactly as assigned.
 */
using System;
using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.EntrustAll.Model
{
    /// <summary>
    /// 融资融券数据
    /// </summary>
    internal partial class FinanceModel : TORREBEX.WPF.Core.ViewModelBase
    {
        #region Fields

        /// <summary>
        /// String fields start as null and decimal fields as 0 until their property is set, so a
        /// new record shows empty text and zero amounts.
        /// </summary>
        private string _lendingNo;
        private string _lendingMemberNo;
        private string _settleAccount;
        private string _moneyType;
        private decimal _financeLendingAmount;//授出额度
        private decimal _financeUsedAmount;//已用额度
        private decimal _financeFrozenAmount;//冻结额度

        /// <summary>
        /// The rate is stored with no scaling, so whatever unit the caller supplies, such as 0.05
        /// or 5, is exposed unchanged.
        /// </summary>
        private decimal _financRates;//融资费率折算
        private string _financDays;//融资天数
        private string _financeConstraints;//融资合约个数
        private string _financeConfirmTime;//确认时间
        private decimal _compRates;//平台提成费率
        /// <summary>
        /// The available amount is not derived here from the granted, used and frozen amounts. With
        /// granted 100, used 30 and frozen 10, it still holds only what the caller assigned, not
        /// 60.
        /// </summary>
        private decimal _freeAmount;//可用额度
        private decimal _totalFinancAmount;//合计融资金额
        #endregion

        #region Properties
        /// <summary>
        /// Index is an auto-property with no OnPropertyChanged call, so later changes to it raise
        /// no notification through this class.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 合约编码
        /// </summary>
        public string LendingNo
        {
            get { return _lendingNo; }
            // No equality check comes before the call, so assigning the same value again still
            // triggers OnPropertyChanged; every setter here behaves this way.
            set { _lendingNo = value; this.OnPropertyChanged("LendingNo"); }
        }
        /// <summary>
        /// 委托编号
        /// </summary>
        public string LendingMemberNo
        {
            get { return _lendingMemberNo; }
            set { _lendingMemberNo = value; this.OnPropertyChanged("LendingMemberNo"); }

        }
        /// <summary>
        /// 交易账号
        /// </summary>
        public string SettleAccount
        {
            get { return _settleAccount; }
            set { _settleAccount = value; this.OnPropertyChanged("SettleAccount"); }
        }
        /// <summary>
        /// 币种
        /// </summary>
        public string MoneyType
        {
            get { return _moneyType; }
            set { _moneyType = value; this.OnPropertyChanged("MoneyType"); }
        }
        /// <summary>
        /// 授出额度/敞口
        /// </summary>
        public decimal FinanceLendingAmount
        {
            get { return _financeLendingAmount; }
            // The name passed to OnPropertyChanged is a literal. Renaming the property without
            // changing this string leaves the two out of step, and the compiler does not catch it.
            set { _financeLendingAmount = value; this.OnPropertyChanged("FinanceLendingAmount"); }
        }
        /// <summary>
        /// 已用额度/敞口
        /// </summary>
        public decimal FinanceUsedAmount
        {
            get { return _financeUsedAmount; }
            set { _financeUsedAmount = value; this.OnPropertyChanged("FinanceUsedAmount"); }  
        }
        /// <summary>
        /// 冻结额度
        /// </summary>
        public decimal FinanceFrozenAmount
        {
            get { return _financeFrozenAmount; }
            set { _financeFrozenAmount = value; this.OnPropertyChanged("FinanceFrozenAmount"); }
        }
        /// <summary>
        /// 融资费率
        /// </summary>
        public decimal FinancRates
        {
            get { return _financRates; }
            set { _financRates = value; this.OnPropertyChanged("FinancRates"); }
        }
       
        /// <summary>
        /// 融资天数
        /// </summary>
        public string FinancDays
        {
            get { return _financDays; }
            // The day count is kept as text, so values such as "30" or "" are accepted as-is, and
            // arithmetic needs a parse by the caller.
            set { _financDays = value; this.OnPropertyChanged("FinancDays"); }

        }
        /// <summary>
        /// 合约个数
        /// </summary>
        public string FinanceConstraints
        {
            get { return _financeConstraints; }
            // The contract count is also text and is not checked against any numeric range here.
            set { _financeConstraints = value; this.OnPropertyChanged("FinanceConstraints"); }
        }
        /// <summary>
        /// 确认时间
        /// </summary>
        public string FinanceConfirmTime
        {
            get { return _financeConfirmTime; }
            // The confirm time is free text with no date parsing or format check applied.
            set { _financeConfirmTime = value; this.OnPropertyChanged("FinanceConfirmTime"); }
        }

        /// <summary>
        /// 平台提成费率
        /// </summary>
        public decimal CompRates
        {
            get { return _compRates; }
            set { _compRates = value; this.OnPropertyChanged("CompRates"); }
        }
        /// <summary>
        /// 可用额度
        /// </summary>
        public decimal FreeAmount
        {
            get { return _freeAmount; }
            set { _freeAmount = value; this.OnPropertyChanged("FreeAmount"); }
        }
        /// <summary>
        /// 合计融资金额
        /// </summary>
        public decimal TotalFinancAmount
        {
            get { return _totalFinancAmount; }
            set { _totalFinancAmount = value; this.OnPropertyChanged("TotalFinancAmount"); }
        }
        /// <summary>
        /// 合并批次编码
        /// </summary>
        public string BatchNoStr
        {
            get { return _batchNoStr; }
            set { _batchNoStr = value; this.OnPropertyChanged("BatchNoStr"); }
        }


        /// <summary>
        /// Declared after its property and private by default, this field stays null until
        /// BatchNoStr is assigned.
        /// </summary>
        string _batchNoStr;

        #endregion

    }
}
