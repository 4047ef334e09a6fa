/*
 * Holds one row of a delivery integral listing: a sequence number, the goods code and name, and
 * the integral. Each value sits in a private field behind a property that stores whatever it is
 * given, without checks.
 */
using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class DeliveryIntegralRecordModel
    {
        private int no;
        private string stockCode;
        private string stockName;
        /// <summary>
        /// Backs Integral; as a decimal it reads zero until set.
        /// </summary>
        private decimal po;

		/// <summary>
		/// 序号
		/// </summary>
		public int Number
		{
			get { return no; }
			set { this.no = value; }
		}

		/// <summary>
		/// 商品代码
		/// </summary>
		public string StockCode
		{
			get { return stockCode; }
			set { this.stockCode = value; }
		}

		/// <summary>
		/// 商品名称
		/// </summary>
		public string StockName
		{
			get { return stockName; }
			set { this.stockName = value; }
		}

		/// <summary>
		/// 获取或设置 提货积分
		/// </summary>
		public decimal Integral
		{
			get { return po; }
			set { this.po = value; }
		}
    }
}
