/*
 * Event data holding three decimal amounts, each a plain get/set property over its own private
 * field with no checks, so any value, including zero or negatives, passes through unchanged.
 */
using System;
using System.Windows;

namespace Privirio.Continuous.VMBase
{
    public partial class FundInfoUpdateEventArgs : EventArgs
    {
        private decimal canUseBalance;

        public decimal CanUseBalance
        {
            get { return canUseBalance; }
            set { canUseBalance = value; }
        }     
        private decimal transferableBalance;

        public decimal TransferableBalance
        {
            get { return transferableBalance; }
            set { transferableBalance = value; }
        }
        private decimal marketValue;

        /// <summary>
        /// Reads and writes the marketValue field, whose name differs from this property's.
        /// </summary>
        public decimal MarketValueChange
        {
            get { return marketValue; }
            set { marketValue = value; }
        }     
    }
}
