// Stand-in for the framework's order-book level (COM.Model.EntrustInfo): one price level of the
// five/ten-level quote with its amounts and the change since the last push. Price, EntrustPx and
// EntrustPrice are the level's one price, Name the level name (EntrustStr) and Amount its amount
// (EntrustAmount), under the names the views and view models use.
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public partial class EntrustInfo : ViewModelBase
    {
        private decimal price, entrustAmount, amountDiff, priceDiff, businessAmount, contract, pressure;
        private int entrustCount, entrustIndex;
        private string entrustStr, hangStr;
        private bool hangFlag;

        /// <summary>Level name shown beside the price (卖一, 买一 …).</summary>
        public string EntrustStr { get { return entrustStr; } set { entrustStr = value; OnPropertyChanged("EntrustStr"); OnPropertyChanged("Name"); } }
        public string Name { get { return EntrustStr; } set { EntrustStr = value; } }
        public int EntrustIndex { get { return entrustIndex; } set { entrustIndex = value; OnPropertyChanged("EntrustIndex"); } }

        public decimal Price
        {
            get { return price; }
            set
            {
                price = value;
                OnPropertyChanged("Price");
                OnPropertyChanged("EntrustPx");
                OnPropertyChanged("EntrustPrice");
            }
        }

        public decimal EntrustPx { get { return Price; } set { Price = value; } }
        public decimal EntrustPrice { get { return Price; } set { Price = value; } }

        public decimal EntrustAmount { get { return entrustAmount; } set { entrustAmount = value; OnPropertyChanged("EntrustAmount"); OnPropertyChanged("Amount"); } }
        public decimal Amount { get { return EntrustAmount; } set { EntrustAmount = value; } }
        public int EntrustCount { get { return entrustCount; } set { entrustCount = value; OnPropertyChanged("EntrustCount"); } }
        /// <summary>Change of the level's amount since the previous push.</summary>
        public decimal AmountDiff { get { return amountDiff; } set { amountDiff = value; OnPropertyChanged("AmountDiff"); } }
        public decimal PriceDiff { get { return priceDiff; } set { priceDiff = value; OnPropertyChanged("PriceDiff"); } }
        /// <summary>Own hanging orders at this level.</summary>
        public string HangStr { get { return hangStr; } set { hangStr = value; OnPropertyChanged("HangStr"); } }
        public bool HangFlag { get { return hangFlag; } set { hangFlag = value; OnPropertyChanged("HangFlag"); } }

        /// <summary>Traded amount (lots × lot size) at this level.</summary>
        public decimal BusinessAmount { get { return businessAmount; } set { businessAmount = value; OnPropertyChanged("BusinessAmount"); } }
        /// <summary>Lots at this level.</summary>
        public decimal Contract { get { return contract; } set { contract = value; OnPropertyChanged("Contract"); } }
        /// <summary>Relative gap to the neighbouring level.</summary>
        public decimal Pressure { get { return pressure; } set { pressure = value; OnPropertyChanged("Pressure"); } }
    }
}
