/*
 * A bindable row for one order in a confirmation list. Each property except Index keeps its value
 * in a private backing field. Each setter stores the value first and then calls OnPropertyChanged
 * with the property's name as a literal string, so a bound view reads the new value when it is
 * notified. EntrustPrice and EntrustAmount are decimals and start at 0. Every other field is a
 * string and starts as null until it is set.
 */
using System.ComponentModel;
using TORREBEX.WPF.Core;
namespace PRIVIRIO.Controls.Dialog
{
    public class EntrustConfirmModel : ViewModelBase
    {
        /// <summary>
        /// Auto-property with no change notification, so changing Index after the row is bound does
        /// not refresh a view showing it.
        /// </summary>
        public int Index { get; set; }
        private string _EntrustGuid;
        public string EntrustGuid
        {
            get { return _EntrustGuid; }
            // The string passed must match the property name exactly; if the property is renamed
            // without updating the literal, bound controls stop refreshing.
            set { _EntrustGuid = value; OnPropertyChanged("EntrustGuid"); }
        }
        private string _MarketID;
        public string MarketID
        {
            get { return _MarketID; }
            set { _MarketID = value; OnPropertyChanged("MarketID"); }
        }
        private string _TradeAccount;
        /// <summary>
        /// TradeAccount is the only property that carries a Description attribute, holding a
        /// display label for code that reads attributes by reflection.
        /// </summary>
        [Description("交易账号")]
        public string TradeAccount
        {
            get { return _TradeAccount; }
            set { _TradeAccount = value; OnPropertyChanged("TradeAccount"); }
        }
        private string _ProdCode;
        public string ProdCode
        {
            get { return _ProdCode; }
            set { _ProdCode = value; OnPropertyChanged("ProdCode"); }
        }
        private string _EntrustDirection;
        public string EntrustDirection
        {
            get { return _EntrustDirection; }
            set { _EntrustDirection = value; OnPropertyChanged("EntrustDirection"); }
        }
        private string _ProdName;
        public string ProdName
        {
            get { return _ProdName; }
            set { _ProdName = value; OnPropertyChanged("ProdName"); }
        }
        private string _EntrustWay;
        public string EntrustWay
        {
            get { return _EntrustWay; }
            set { _EntrustWay = value; OnPropertyChanged("EntrustWay"); }
        }
        /// <summary>
        /// Kept as decimal rather than double, so prices keep exact decimal digits.
        /// </summary>
        private decimal _EntrustPrice;
        public decimal EntrustPrice
        {
            get { return _EntrustPrice; }
            set { _EntrustPrice = value; OnPropertyChanged("EntrustPrice"); }
        }
        private decimal _EntrustAmount;
        public decimal EntrustAmount
        {
            get { return _EntrustAmount; }
            set { _EntrustAmount = value; OnPropertyChanged("EntrustAmount"); }
        }
        private string _EntrustInfo;
        public string EntrustInfo
        { get { return _EntrustInfo; } set { _EntrustInfo = value; OnPropertyChanged("EntrustInfo"); } }
        private string _EntrustNo;
        public string EntrustNo
        { get { return _EntrustNo; } set { _EntrustNo = value; OnPropertyChanged("EntrustNo"); } }
    }
}
