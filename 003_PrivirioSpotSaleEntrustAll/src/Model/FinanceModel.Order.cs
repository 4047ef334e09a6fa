/*
 * Holds one financing order row as bindable string properties plus a NeedCancel flag. Each setter
 * stores the value and then calls OnPropertyChanged with a hand-written property name. There is no
 * equality check, so assigning an unchanged value still notifies and bound cells refresh.
 */
namespace Privirio.SpotSale.EntrustAll.Model
{
    /// <summary>
    /// 融资页委托列表的一行 (FinanceViewModel.DealDt 填写)
    /// </summary>
    internal partial class FinanceModel
    {
        /// <summary>
        /// Every value is kept as a string, null until first assigned, so numbers keep the text
        /// they were given and are not parsed here.
        /// </summary>
        private string prodCode, prodName, marketId, buyOrSell, showSelective, restAmount, initOrderNumber, confirmTime;
        private string entrustPrice, entrustNumber, guaranteeRatio, rate, feeList, orderStatus, showStatus, avgPrice, fundBalance;
        /// <summary>
        /// Starts false, so a new row counts as not cancellable until it is set.
        /// </summary>
        private bool needCancel;

        /// <summary>
        /// The name string must match the property name exactly; renaming one without the other
        /// leaves bound columns stale.
        /// </summary>
        public string ProdCode { get { return prodCode; } set { prodCode = value; OnPropertyChanged("ProdCode"); } }
        public string ProdName { get { return prodName; } set { prodName = value; OnPropertyChanged("ProdName"); } }
        public string MarketId { get { return marketId; } set { marketId = value; OnPropertyChanged("MarketId"); } }
        /// <summary>买卖方向 (BuyOrSell 的值)</summary>
        public string BuyOrSell { get { return buyOrSell; } set { buyOrSell = value; OnPropertyChanged("BuyOrSell"); } }
        public string ShowSelective { get { return showSelective; } set { showSelective = value; OnPropertyChanged("ShowSelective"); } }
        /// <summary>未成交数量</summary>
        public string RestAmount { get { return restAmount; } set { restAmount = value; OnPropertyChanged("RestAmount"); } }
        /// <summary>委托号</summary>
        public string InitOrderNumber { get { return initOrderNumber; } set { initOrderNumber = value; OnPropertyChanged("InitOrderNumber"); } }
        public string ConfirmTime { get { return confirmTime; } set { confirmTime = value; OnPropertyChanged("ConfirmTime"); } }
        /// <summary>
        /// Price and quantity stay strings, so any sorting on these columns compares text, not
        /// numbers.
        /// </summary>
        public string EntrustPrice { get { return entrustPrice; } set { entrustPrice = value; OnPropertyChanged("EntrustPrice"); } }
        public string EntrustNumber { get { return entrustNumber; } set { entrustNumber = value; OnPropertyChanged("EntrustNumber"); } }
        /// <summary>融资比例 (%)</summary>
        public string GuaranteeRatio { get { return guaranteeRatio; } set { guaranteeRatio = value; OnPropertyChanged("GuaranteeRatio"); } }
        public string Rate { get { return rate; } set { rate = value; OnPropertyChanged("Rate"); } }
        public string FeeList { get { return feeList; } set { feeList = value; OnPropertyChanged("FeeList"); } }
        public string OrderStatus { get { return orderStatus; } set { orderStatus = value; OnPropertyChanged("OrderStatus"); } }
        public string ShowStatus { get { return showStatus; } set { showStatus = value; OnPropertyChanged("ShowStatus"); } }
        /// <summary>融资均价</summary>
        public string AvgPrice { get { return avgPrice; } set { avgPrice = value; OnPropertyChanged("AvgPrice"); } }
        /// <summary>
        /// Setting the field directly, not through this property, raises no notification.
        /// </summary>
        public string FundBalance { get { return fundBalance; } set { fundBalance = value; OnPropertyChanged("FundBalance"); } }
        /// <summary>可撤单</summary>
        public bool NeedCancel { get { return needCancel; } set { needCancel = value; OnPropertyChanged("NeedCancel"); } }
    }
}
