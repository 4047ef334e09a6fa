// Stand-in for the trading client's pre-order row (COM.Model.TradeModel.HangPreBuyModel): an order
// kept in the listing screens' pre-buy/pre-sell list until it is sent.
using System.ComponentModel;

namespace COM.Model.TradeModel
{
    public partial class HangPreBuyModel : INotifyPropertyChanged
    {
        private bool isCheck;
        private bool preEntrustFlag;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TradeAccount { get; set; }
        public string StockCode { get; set; }
        public string StockName { get; set; }
        public int OrderAmount { get; set; }
        public decimal OrderPrice { get; set; }
        public bool IsNoName { get; set; }

        /// <summary>The row was sent.</summary>
        public bool PreEntrustFlag { get { return preEntrustFlag; } set { preEntrustFlag = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PreEntrustFlag")); } }

        /// <summary>The row is ticked for sending.</summary>
        public bool IsCheck { get { return isCheck; } set { isCheck = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsCheck")); } }
    }
}
