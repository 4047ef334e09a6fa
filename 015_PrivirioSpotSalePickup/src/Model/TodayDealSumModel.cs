using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// Totals row for the day's trades. Notifies through TORREBEX.WPF.Core.ViewModelBase, not the
    /// ModelBase used by the row models.
    /// </summary>
    public class TodayDealSumModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 成交金额合计 under the name 016's today's-deal list uses; the same value as DealMoney.
        /// </summary>
        public decimal DealBalance
        {
            get { return DealMoney; }
            set { DealMoney = value; }
        }

        /// <summary>
        /// 成交金额
        /// </summary>
        private decimal dealMoney;
        public decimal DealMoney
        {
            get { return dealMoney; }
            set
            {
                // decimal equality ignores scale, so storing 12.50 over 12.5 raises no change and
                // the screen keeps showing 12.5.
                if (dealMoney != value) 
                { 
                    dealMoney = value; 
                    OnPropertyChanged("DealMoney"); 
                }
            }
        }

        /// <summary>
        /// 手续费
        /// </summary>
        private decimal farex;
        public decimal Farex
        {
            get { return farex; }
            set
            {
                if (farex != value)
                {
                    farex = value;
                    OnPropertyChanged("Farex");
                }
            }
        }

        /// <summary>
        /// 总成交数量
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
    }
}
