/*
 * Holds one plan-entrust record offered for cancellation, with each field exposed through a
 * property whose setter stores the value and passes the property's name to the base class's
 * OnPropertyChanged. Only ApplyAmount and ApplyMoney are numeric; dates, status and the two
 * declaration times stay strings that nothing here parses or checks.
 */
using System;
using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.EntrustAll.Model
{
    /// <summary>
    /// 撤销方案委托数据类
    /// </summary>
    internal class KillApplyModel : TORREBEX.WPF.Core.ViewModelBase
    {
        #region Fields
        /// <summary>
        /// String fields begin as null and the two decimals as 0 until their properties are set.
        /// </summary>
        private string _marketId;
        private string _applyNo;
        private string _tradeAccount;
        private string _prodCode;
        private string _prodName;
        private string _applyDate;
        private string _applyStatus;
        private decimal _applyAmount;//方案份数
        private decimal _applyMoney;//方案金额
        private string _startMatch;
        private string _endMatch;
        #endregion

        /// <summary>
        /// Index has no backing field and no notification, so changes to it after binding are not
        /// announced through this class.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 市场编码
        /// </summary>
        public string MarketId
        {
            get { return _marketId; }
            set { _marketId = value; this.OnPropertyChanged("MarketId"); }
        }
        /// <summary>
        /// 方案编号
        /// </summary>
        public string ApplyNo
        {
            get { return _applyNo; }
            set { _applyNo = value; this.OnPropertyChanged("ApplyNo"); }
        }
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get { return _tradeAccount; }
            set { _tradeAccount = value; this.OnPropertyChanged("TradeAccount"); }
        }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode
        {
            get { return _prodCode; }
            set { _prodCode = value; this.OnPropertyChanged("ProdCode"); }
        }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName
        {
            get { return _prodName; }
            set { _prodName = value; this.OnPropertyChanged("ProdName"); }
        }
        /// <summary>
        /// 委托日期
        /// </summary>
        public string ApplyDate
        {
            get { return _applyDate; }
            // The date is plain text with no format check, so any string is stored and shown as
            // given.
            set { _applyDate = value; this.OnPropertyChanged("ApplyDate"); }
        }
        /// <summary>
        /// 申请状态
        /// </summary>
        public string ApplyStatus
        {
            get { return _applyStatus; }
            // Any status string is accepted; no fixed set of values is enforced here.
            set { _applyStatus = value; this.OnPropertyChanged("ApplyStatus"); }
        }
        /// <summary>
        /// 方案份数
        /// </summary>
        public decimal ApplyAmount
        {
            get { return _applyAmount; }
            // The share count and the money amount are stored separately. For example, 2 shares
            // with money 500 is kept as assigned, not computed from a price.
            set { _applyAmount = value; this.OnPropertyChanged("ApplyAmount"); }
        }
        /// <summary>
        /// 方案金额
        /// </summary>
        public decimal ApplyMoney
        {
            get { return _applyMoney; }
            set { _applyMoney = value; this.OnPropertyChanged("ApplyMoney"); }
        }
        /// <summary>
        /// 发起人方申报时间
        /// </summary>
        public string StartMatch
        {
            get { return _startMatch; }
            // Each assignment calls OnPropertyChanged even when the value is unchanged, since
            // nothing compares old and new values.
            set { _startMatch = value; this.OnPropertyChanged("StartMatch"); }
        }
        /// <summary>
        /// 接收人方申报时间
        /// </summary>
        public string EndMatch
        {
            get { return _endMatch; }
            // The literal "EndMatch" must be kept equal to the property name by hand when
            // renaming.
            set { _endMatch = value; this.OnPropertyChanged("EndMatch"); }
        }
    }
}
