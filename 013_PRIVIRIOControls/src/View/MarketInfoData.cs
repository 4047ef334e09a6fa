/*
 * Bindable footer figures for the market-info item. Each setter stores the value and then raises
 * OnPropertyChanged with the property's name, even when the value is unchanged, so bound views
 * refresh on every assignment.
 */
using System;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// Market-wide figures of the footer's market-info item: the northbound flow (now, bought,
    /// sold, net) with its time, and the hang, pick and overall totals.
    /// </summary>
    public class MarketInfoData : ViewModelBase
    {
        /// <summary>
        /// The amounts start at 0 and the time at DateTime.MinValue until a setter runs.
        /// </summary>
        private decimal northNow, northBuy, northSell, northTotalBuy, hangTotal, godTotal, allTotal;
        private DateTime northDateTime;

        /// <summary>
        /// The string given to OnPropertyChanged must match the property name exactly, or bindings
        /// do not update, so renaming a property means changing its string too.
        /// </summary>
        public decimal NorthNow { get { return northNow; } set { northNow = value; OnPropertyChanged("NorthNow"); } }
        public decimal NorthBuy { get { return northBuy; } set { northBuy = value; OnPropertyChanged("NorthBuy"); } }
        public decimal NorthSell { get { return northSell; } set { northSell = value; OnPropertyChanged("NorthSell"); } }
        public decimal NorthTotalBuy { get { return northTotalBuy; } set { northTotalBuy = value; OnPropertyChanged("NorthTotalBuy"); } }
        public DateTime NorthDateTime { get { return northDateTime; } set { northDateTime = value; OnPropertyChanged("NorthDateTime"); } }
        public decimal HangTotal { get { return hangTotal; } set { hangTotal = value; OnPropertyChanged("HangTotal"); } }
        public decimal GodTotal { get { return godTotal; } set { godTotal = value; OnPropertyChanged("GodTotal"); } }
        public decimal AllTotal { get { return allTotal; } set { allTotal = value; OnPropertyChanged("AllTotal"); } }
    }
}
