using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// Plain holder with no base class; setters only assign fields, so a WPF binding on these
    /// properties won't see later changes unless the item is re-bound.
    /// </summary>
    public class DeliveryIntegralCodeRecord
    {
        private decimal aIntegral;
        private decimal aUnit;
        private string gCode;
        private string gName;
        private decimal gIntegral;
        private decimal totalIntegral;
        private decimal delivertUnit;

		/// <summary>
		/// 获取或设置 可用积分
		/// </summary>
		public decimal AvailableIntegral
		{
			get { return aIntegral; }
			set { this.aIntegral = value; }
		}

		/// <summary>
		/// 获取或设置 可用单位
		/// </summary>
		public decimal AvailableLots
		{
			get { return aUnit; }
			set { this.aUnit = value; }
		}

		/// <summary>
		/// 获取或设置 商品代码
		/// </summary>
		public string GoodsCode
		{
			get { return gCode; }
			set { this.gCode = value; }
		}

		/// <summary>
		/// 获取或设置 商品名称
		/// </summary>
		public string GoodsName
		{
			get { return gName; }
			set { this.gName = value; }
		}

		/// <summary>
		/// 获取或设置 累加积分
		/// </summary>
		public decimal TotalIntegral
		{
			get { return totalIntegral; }
			set { this.totalIntegral = value; }
		}

		/// <summary>
		/// 获取或设置 提货单量
		/// </summary>
		public decimal DeliveryUnit
		{
			// No check here keeps DeliveryUnit within AvailableLots or above zero.
			get { return delivertUnit; }
			set { this.delivertUnit = value; }
		}

		/// <summary>
		/// 获取或设置 商品积分
		/// </summary>
		public decimal GoodsIntegral
		{
			get { return gIntegral; }
			set { this.gIntegral = value; }
		}

        /// <summary>
        /// 重写
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns empty text, so a list showing this item without a template displays a blank
            // entry.
            return "";
        }
    }
}
