using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 替代记录数据模型
    /// </summary>
    public class ReplacementRecordModel
    {
        #region 属性
        /// <summary>
        /// 申请单号
        /// </summary>
        public string ApplyNo { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName { get; set; }
        /// <summary>
        /// 替代量
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public string ApplyDate { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
        #endregion
    }
}
