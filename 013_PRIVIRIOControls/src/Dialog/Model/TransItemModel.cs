/*
 * Carries one holding line for a transfer dialog. The constructor fixes the market, hold account,
 * product code, direction and the hold and enable quantities, and only getters expose them.
 * StockName and Stock can be replaced later. Selection, the chosen account and trading values such
 * as price, amount, limits and spreads start at their defaults and are filled in afterwards. Every
 * setter here only stores its value and raises no change notification.
 */
using System.Windows;
using COM.TradeCore;
using TORREBEX.Communication;
using COM.T2;
using COM.Model;

namespace PRIVIRIO.Controls.Dialog.Model
{
    public partial class TransItemModel : TORREBEX.WPF.Core.ViewModelBase
    {

        // 证券
        private Stock _stock;

        // 是否勾选
        private bool _isSelected;

        /// <summary>
        /// The account picked for the transfer. It is kept apart from _tradeAccount, which only the
        /// constructor sets and HoldTradeAccount returns; nothing here links the two.
        /// </summary>
        private TradeAccountModel _selectAccount;

        /// <summary>
        /// Zero until assigned after construction, because the constructor does not set these.
        /// </summary>
        private decimal _price;
        private decimal _amount;
        private int _reportableQuantity;
        private decimal _canUseBalance;

        /// <summary>
        /// Held as a string rather than a number.
        /// </summary>
        private string _decimalDigits;
        private decimal _minimumSpread;
        private decimal _minimumExchangeAmount;
        private decimal _upPrice;
        private decimal _downPrice;

        private string _marketId;
        private string _tradeAccount;
        private string _prodCode;
        private string _prodName;
        private string _holdEntrustDirection;
        private decimal _holdAmount;
        private decimal _enableAmount;

        /// <summary>
        /// Stores every argument as given, without null or range checks, so a null stock or
        /// negative quantities pass through unchanged.
        /// </summary>
        public TransItemModel(string marketId, string tradeAccount, string prodCode, string prodName, string entrustDirection, decimal holdAmount, decimal enableAmount, Stock stock)
        {
            _marketId = marketId;
            _tradeAccount = tradeAccount;
            _prodCode = prodCode;
            _prodName = prodName;
            // The direction argument is stored as the holding's direction and read back through
            // EntrustDirection.
            _holdEntrustDirection = entrustDirection;
            _holdAmount = holdAmount;
            _enableAmount = enableAmount;
            _stock = stock;
        }

        public string MarketId
        {
            get { return _marketId; }
        }

        public string HoldTradeAccount
        {
            get { return _tradeAccount; }
        }

        public decimal HoldAmount
        {
            get { return _holdAmount; }
        }

        public decimal EnableAmount
        {
            get { return _enableAmount; }
        }

        public Stock Stock
        {
            get { return _stock; }
            // Settable, so the Stock supplied to the constructor can be replaced.
            set { _stock = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Returns the product code given to the constructor; it cannot be changed later.
        /// </summary>
        public string StockCode
        {
            get { return _prodCode; }
        }

        public string StockName
        {
            get { return _prodName; }
            // Unlike StockCode, the name can be overwritten after construction.
            set { _prodName = value; }
        }

        public string EntrustDirection
        {
            get { return _holdEntrustDirection; }
        }

        public TradeAccountModel SelectAccount
        {
            get { return _selectAccount; }
            set { _selectAccount = value; }
        }

        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public int ReportableQuantity
        {
            get { return _reportableQuantity; }
            set { _reportableQuantity = value; }
        }

        public decimal CanUseBalance
        {
            get { return _canUseBalance; }
            set { _canUseBalance = value; }
        }

        public string DecimalDigits
        {
            get { return _decimalDigits; }
            set { _decimalDigits = value; }
        }

        public decimal MinimumSpread
        {
            get { return _minimumSpread; }
            set { _minimumSpread = value; }
        }

        public decimal MinimumExchangeAmount
        {
            get { return _minimumExchangeAmount; }
            set { _minimumExchangeAmount = value; }
        }

        /// <summary>
        /// UpPrice and DownPrice are stored independently; nothing here checks that Price lies
        /// between them.
        /// </summary>
        public decimal UpPrice
        {
            get { return _upPrice; }
            set { _upPrice = value; }
        }

        public decimal DownPrice
        {
            get { return _downPrice; }
            set { _downPrice = value; }
        }
    }
}
