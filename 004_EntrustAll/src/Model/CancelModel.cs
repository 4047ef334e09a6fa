/*
 * Holds one order row for a cancel list. Only the check flag raises a change notification, and
 * only when its value actually changes; the order fields (account, number, time, status, stock,
 * prices, amounts, entrust property and way) notify nothing when set.
 */
using TORREBEX.WPF.Core;

namespace EntrustAll.Model
{
    public class CancelModel : ViewModelBase
    {
        private bool isCheck;
        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                if (isCheck != value)
                {
                    isCheck = value;
                    OnPropertyChanged("IsCheck");
                }
            }
        }

        public string TradeAccount { get; set; }

        public string OrderNo { get; set; }

        public string OrderTime { get; set; }

        public string OrderStatus { get; set; }

        public string StockCode { get; set; }

        public string StockName { get; set; }

        public decimal OrderPrice { get; set; }

        public int OrderAmount { get; set; }

        public decimal DealPrice { get; set; }

        public int DealAmount { get; set; }

        public string EntrustProp { get; set; }

        public string EntrustWay { get; set; }
    }
}
