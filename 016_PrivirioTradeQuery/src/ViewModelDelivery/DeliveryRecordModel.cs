/*
 * Carries the details of one pickup application, from its identifying numbers and goods through
 * quantity, method, time and status to the receiver's contact data. Every setter assigns its
 * private field directly, without validation or conversion and without calling any ModelBase
 * member, so callers must supply the values already formatted for display.
 */
using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class DeliveryRecordModel : ModelBase
    {
        private string pickapplyNo;
        private string imsNo;
        private string stockCode;
        private string stockName;
        /// <summary>
        /// Backs Amount, the quantity; a decimal that reads zero until a value is set.
        /// </summary>
        private decimal po;
        private string pickWay;
        /// <summary>
        /// The apply time is kept as text, so no date parsing, time zone handling or chronological
        /// ordering happens in this class.
        /// </summary>
        private string applyTime;
        /// <summary>
        /// Status is free text here; nothing in this class limits it to a fixed set of values.
        /// </summary>
        private string status;
        private string phone;
        private string receiveAddress;
        /// <summary>
        /// Backs Name, the receiver's name, which is separate from the goods name held in
        /// StockName.
        /// </summary>
        private string name;
        private string remark;

		/// <summary>
		/// 提货申请单号
		/// </summary>
		public string PickapplyNo
		{
			get { return pickapplyNo; }
			set { this.pickapplyNo = value; }
		}

		/// <summary>
		/// 现货IMS单号
		/// </summary>
		public string ImsNo
		{
			get { return imsNo; }
			set { this.imsNo = value; }
		}

		/// <summary>
		/// 代码
		/// </summary>
		public string StockCode
		{
			get { return stockCode; }
			set { this.stockCode = value; }
		}

		/// <summary>
		/// 名称
		/// </summary>
		public string StockName
		{
			get { return stockName; }
			set { this.stockName = value; }
		}

		/// <summary>
		/// 单量
		/// </summary>
		public decimal Amount
		{
			get { return po; }
			set { this.po = value; }
		}

		/// <summary>
		/// 提货方式
		/// </summary>
		public string PickWay
		{
			get { return pickWay; }
			set { this.pickWay = value; }
		}

		/// <summary>
		/// 申请时间
		/// </summary>
		public string ApplyTime
		{
			get { return applyTime; }
			set { this.applyTime = value; }
		}

		/// <summary>
		/// 状态
		/// </summary>
		public string Status
		{
			get { return status; }
			set { this.status = value; }
		}

        /// <summary>
        /// 获取或设置 手机
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { this.phone = value; }
        }

        /// <summary>
        /// 获取或设置 收货地址
        /// </summary>
        public string ReceiveAddress
        {
            get { return receiveAddress; }
            set { this.receiveAddress = value; }
        }

        /// <summary>
        /// 获取或设置 收货人
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// 获取或设置 备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { this.remark = value; }
        }

    }
}
