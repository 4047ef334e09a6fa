using System;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 根据品种分组的历史成交数据模型
    /// </summary>
    public class HistoryDealModelGroupByCode : ViewModelBase, ICloneable
    {
        #region Constructor

        /// <summary>
        /// 根据品种分组的历史成交数据模型-构造函数
        /// </summary>
        public HistoryDealModelGroupByCode()
            : base()
        {
        }

        #endregion

        #region Public Property

        /// <summary>
        /// 序号
        /// </summary>
        public Int32 Index { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public String GoodsCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public String GoodsName { get; set; }

        /// <summary>
        /// 委托方向
        /// </summary>
        public String EntrustDirection { get; set; }

        /// <summary>
        /// 报单方式
        /// </summary>
        public String EntrustWay { get; set; }

        /// <summary>
        /// 成交类型
        /// </summary>
        public String TransMark { get; set; }

        /// <summary>
        /// 成交日期
        /// </summary>
        public String BusinessDate { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public String TradingDate { get; set; }

        /// <summary>
        /// 成交数量
        /// </summary>
        public Decimal BusinessAmount { get; set; }

        /// <summary>
        /// 平均价格
        /// </summary>
        public Decimal AvgBusinessPrice { get; set; }

        /// <summary>
        /// 成交金额
        /// </summary>
        public Decimal BusinessBalance { get; set; }

        /// <summary>
        /// 手续费
        /// </summary>
        public Decimal BusinessFare { get; set; }

        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public Decimal CloseProfit { get; set; }

        #endregion

        /// <summary>
        /// 克隆方法
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone gives a shallow copy: every property here is a string or a value
            // type, and strings are immutable, so the copy shares no state the caller could change
            // through the original. It does not copy whatever fields ViewModelBase holds by value
            // in a deep sense, so any reference fields declared there end up shared between the
            // original and the clone. Returns object, so callers must cast back to
            // HistoryDealModelGroupByCode.
            return this.MemberwiseClone();
        }
    }
}
