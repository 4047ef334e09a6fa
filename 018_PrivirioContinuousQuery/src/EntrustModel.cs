/*
 * Holds one order record as a bindable object. Every property except Index keeps its value in a
 * private backing field, and each setter calls the inherited RaisePropertyChanged with a lambda
 * that returns that property. Setters never validate, convert or compare the new value with the
 * old one, so assigning the same value again still raises the change call. Price and quantities
 * are decimals, while direction, status, dates, times and the frozen-margin figures are kept as
 * plain strings exactly as assigned.
 */
using System;
using TORREBEX.WPF.Core;
namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 委托信息
    /// </summary>
    public class EntrustModel : TORREBEX.WPF.Core.ViewModelBase
    {

        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketID {
            get { return _MarketID; }
            // The field is assigned before RaisePropertyChanged runs, so anything reacting to the
            // call reads the new value; the lambda returns the property itself rather than a name
            // string, so a rename keeps the call in step with the property.
            set { _MarketID = value; RaisePropertyChanged(()=> { return MarketID; }); }
        }
        /// <summary>
        /// String backing fields here start as null until first set.
        /// </summary>
        private string _MarketID;

        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get { return _TradeAccount; }
            set { _TradeAccount = value; RaisePropertyChanged(() => { return TradeAccount; }); }
        }
        private string _TradeAccount;

        /// <summary>
        /// 合约代码
        /// </summary>
        public string ProdCode
        {
            get { return _ProdCode; }
            set { _ProdCode = value; RaisePropertyChanged(() => { return ProdCode; }); }
        }
        private string _ProdCode;

        /// <summary>
        /// 买卖方向
        /// EntrustDirection Buy 买  Sell 卖 Quote 双向买卖
        /// </summary>
        public string EntrustDirection
        {
            get { return _EntrustDirection; }
            // Any string is accepted; nothing here limits it to the Buy, Sell or Quote values
            // listed above.
            set { _EntrustDirection = value; RaisePropertyChanged(() => { return EntrustDirection; }); }
        }
        private string _EntrustDirection;

        /// <summary>
        /// 合约名称
        /// </summary>
        public string ProdName
        {
            get { return _ProdName; }
            set { _ProdName = value; RaisePropertyChanged(() => { return ProdName; }); }
        }
        private string _ProdName;

        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustWay
        {
            get { return _EntrustWay; }
            set { _EntrustWay = value; RaisePropertyChanged(() => { return EntrustWay; }); }
        }
        private string _EntrustWay;

        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal EntrustPrice
        {
            get { return _EntrustPrice; }
            set { _EntrustPrice = value; RaisePropertyChanged(() => { return EntrustPrice; }); }
        }
        /// <summary>
        /// Decimal backing fields start at 0, so an unset price reads the same as a real price of
        /// zero.
        /// </summary>
        private decimal _EntrustPrice;

        /// <summary>
        /// 委托数量
        /// </summary>
        public decimal EntrustAmount
        {
            get { return _EntrustAmount; }
            // The entrusted, business and withdraw amounts are set independently; nothing here
            // checks that business plus withdrawn stays within the entrusted amount.
            set { _EntrustAmount = value; RaisePropertyChanged(() => { return EntrustAmount; }); }
        }
        private decimal _EntrustAmount;

        /// <summary>
        /// 成交数量
        /// </summary>
        public decimal BusinessAmount
        {
            get { return _BusinessAmount; }
            set { _BusinessAmount = value; RaisePropertyChanged(() => { return BusinessAmount; }); }
        }
        private decimal _BusinessAmount;

        /// <summary>
        /// 剩余冻结保证金
        /// </summary>
        public string SurplusFrozenBail
        {
            get { return _SurplusFrozenBail; }
            // Kept as a string, unlike the decimal amounts, so the value cannot be summed or
            // compared numerically without parsing it first.
            set { _SurplusFrozenBail = value; RaisePropertyChanged(() => { return SurplusFrozenBail; }); }
        }
        private string _SurplusFrozenBail;

        /// <summary>
        /// 剩余冻结交收手续费
        /// </summary>
        public string SurplusFrozenCommission
        {
            get { return _SurplusFrozenCommission; }
            set { _SurplusFrozenCommission = value; RaisePropertyChanged(() => { return SurplusFrozenCommission; }); }
        }
        private string _SurplusFrozenCommission;

        /// <summary>
        /// 撤消数量
        /// </summary>
        public decimal WithdrawAmount
        {
            get { return _WithdrawAmount; }
            set { _WithdrawAmount = value; RaisePropertyChanged(() => { return WithdrawAmount; }); }
        }
        private decimal _WithdrawAmount;

        /// <summary>
        /// 委托状态
        /// </summary>
        public string EntrustStatus
        {
            get { return _EntrustStatus; }
            // Free text with no fixed set of values enforced here.
            set { _EntrustStatus = value; RaisePropertyChanged(() => { return EntrustStatus; }); }
        }
        private string _EntrustStatus;

        /// <summary>
        /// 委托系统号
        /// </summary>
        public string EntrustNo
        {
            get { return _EntrustNo; }
            set { _EntrustNo = value; RaisePropertyChanged(() => { return EntrustNo; }); }
        }
        private string _EntrustNo;

        /// <summary>
        /// 委托日期
        /// </summary>
        public string EntrustDate
        {
            get { return _EntrustDate; }
            // Date and time are separate, unparsed strings, so sorting on them compares text:
            // "9:30:00" sorts after "10:00:00" unless both use a fixed-width format.
            set { _EntrustDate = value; RaisePropertyChanged(() => { return EntrustDate; }); }
        }
        private string _EntrustDate;

        /// <summary>
        /// 委托时间
        /// </summary>
        public string EntrustTime
        {
            get { return _EntrustTime; }
            set { _EntrustTime = value; RaisePropertyChanged(() => { return EntrustTime; }); }
        }
        private string _EntrustTime;

        /// <summary>
        /// 撤单时间
        /// </summary>
        public string WithdrawTime
        {
            get { return _WithdrawTime; }
            // Stays null until assigned, so an order that was never withdrawn has no value here
            // unless the code filling it supplies one.
            set { _WithdrawTime = value; RaisePropertyChanged(() => { return WithdrawTime; }); }
        }
        private string _WithdrawTime;
    }
}
