using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 会员营销数据模型
    /// </summary>
    public class MarketingDataModel : ModelBase
    {
        #region 属性
        /// <summary>
        /// 会员账户
        /// </summary>
        public string UserId
        {
            // These are plain auto-properties, so a set runs no code from ModelBase and raises
            // nothing itself.
            get;
            set;
        }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string UserName
        {
            get;
            set;
        }
        /// <summary>
        /// 应收价格
        /// </summary>
        public decimal ActualPrice
        {
            // No price here is derived from another; each decimal is stored as assigned, with no
            // rounding or range check.
            get;
            set;
        }
        /// <summary>
        /// 交收计算价格
        /// </summary>
        public decimal TransPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 交收应收价格
        /// </summary>
        public decimal ActualTransPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 实际金币
        /// </summary>
        public decimal GoodsPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 可使用金币
        /// </summary>
        public decimal GroupPrice
        {
            // Credit amounts are decimal, so fractional values stay exact.
            get;
            set;
        }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCode
        {
            get;
            set;
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName
        {
            get;
            set;
        }
        #endregion
    }
}
