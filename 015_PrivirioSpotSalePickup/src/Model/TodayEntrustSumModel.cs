using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// Totals row for the day's orders, notified through TORREBEX.WPF.Core.ViewModelBase. OrderAmount
    /// and DealAmount are set separately, so bindings can briefly show one updated and the other
    /// not.
    /// </summary>
    public class TodayEntrustSumModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 总委托数量
        /// </summary>
        private int orderAmount;
        public int OrderAmount
        {
            get { return orderAmount; }
            set
            {
                if (orderAmount != value)
                {
                    orderAmount = value;
                    OnPropertyChanged("OrderAmount");
                }
            }
        }

        /// <summary>
        /// 累计成交数量
        /// </summary>
        private int dealAmount;
        public int DealAmount
        {
            get { return dealAmount; }
            set
            {
                if (dealAmount != value)
                {
                    dealAmount = value;
                    OnPropertyChanged("DealAmount");
                }
            }
        }

        /// <summary>
        /// 总委托数量 under the name the today's-order list sets (OrderAmount), and the cancelled total
        /// </summary>
        public int EntrustAmount
        {
            get { return OrderAmount; }
            set { OrderAmount = value; }
        }

        private int revokeAmount;
        public int RevokeAmount
        {
            get { return revokeAmount; }
            set
            {
                if (revokeAmount != value)
                {
                    revokeAmount = value;
                    OnPropertyChanged("RevokeAmount");
                }
            }
        }
    }
}
