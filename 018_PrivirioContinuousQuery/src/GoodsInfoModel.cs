/*
 * Holds one commodity's trading parameters as a bindable object, using the same pattern as the
 * order record: each property except Index writes a private field and then calls the inherited
 * RaisePropertyChanged with a lambda returning that property. Nothing is validated or checked for
 * equality, so every assignment raises the change call, even when the value is the same as before.
 * Coded settings such as trade mode and delivery mode are decimals, while the type is free text.
 */
using System;
using TORREBEX.WPF.Core;
namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 商品信息
    /// </summary>
    public class GoodsInfoModel : ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCode {
            get { return _GoodsCode; }
            // The value is stored first and the change is raised after, so listeners see the
            // updated code.
            set { _GoodsCode = value; RaisePropertyChanged(() => { return GoodsCode; }); }
        }
        private string _GoodsCode;

        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName
        {
            get { return _GoodsName; }
            set { _GoodsName = value; RaisePropertyChanged(() => { return GoodsName; }); }
        }
        private string _GoodsName;

        /// <summary>
        /// 商品单位
        /// </summary>
        public string GoodsUnit
        {
            get { return _GoodsUnit; }
            set { _GoodsUnit = value; RaisePropertyChanged(() => { return GoodsUnit; }); }
        }
        private string _GoodsUnit;

        /// <summary>
        /// 商品类型
        /// Stocks 股票  
        /// Future 期货
        /// CashCommodity  现货商品
        /// SpotCommodity 电子交易系统
        /// Gold 黄金 Security 有价证券
        /// Index 指数
        /// Currency 外汇
        /// </summary>
        public string GoodsType
        {
            get { return _GoodsType; }
            // Any string is accepted; the categories listed above are not enforced here.
            set { _GoodsType = value; RaisePropertyChanged(() => { return GoodsType; }); }
        }
        private string _GoodsType;

        /// <summary>
        /// 交收方式
        /// </summary>
        public decimal DeliveryMode
        {
            get { return _DeliveryMode; }
            // A decimal code whose meaning is not defined in this class; it defaults to 0.
            set { _DeliveryMode = value; RaisePropertyChanged(() => { return DeliveryMode; }); }
        }
        private decimal _DeliveryMode;

        /// <summary>
        /// 交易方式1：做多，2：做空，3：双向
        /// </summary>
        public decimal TradeMode
        {
            get { return _TradeMode; }
            // No range check, so values other than 1, 2 or 3, such as 4 or 1.5, are stored as
            // given.
            set { _TradeMode = value; RaisePropertyChanged(() => { return TradeMode; }); }
        }
        private decimal _TradeMode;

        /// <summary>
        /// 最小开仓差价
        /// </summary>
        public decimal MinimumSpread
        {
            get { return _MinimumSpread; }
            set { _MinimumSpread = value; RaisePropertyChanged(() => { return MinimumSpread; }); }
        }
        /// <summary>
        /// Like the other decimal limits, this defaults to 0 until set.
        /// </summary>
        private decimal _MinimumSpread;

        /// <summary>
        /// 交易单位
        /// </summary>
        public decimal ExchangeUnit
        {
            get { return _ExchangeUnit; }
            set { _ExchangeUnit = value; RaisePropertyChanged(() => { return ExchangeUnit; }); }
        }
        private decimal _ExchangeUnit;

        /// <summary>
        /// 最小交收量
        /// </summary>
        public decimal MinDeliveryAmount
        {
            get { return _MinDeliveryAmount; }
            set { _MinDeliveryAmount = value; RaisePropertyChanged(() => { return MinDeliveryAmount; }); }
        }
        private decimal _MinDeliveryAmount;

        /// <summary>
        /// 上限价
        /// </summary>
        public decimal UpPrice
        {
            get { return _UpPrice; }
            // UpPrice and DownPrice are set separately; nothing here ensures DownPrice does not
            // exceed UpPrice. Both start at 0.
            set { _UpPrice = value; RaisePropertyChanged(() => { return UpPrice; }); }
        }
        private decimal _UpPrice;

        /// <summary>
        /// 下限价
        /// </summary>
        public decimal DownPrice
        {
            get { return _DownPrice; }
            set { _DownPrice = value; RaisePropertyChanged(() => { return DownPrice; }); }
        }
        private decimal _DownPrice;
    }
}
