/*
 * Holds one display row of bar data built by KLineDataPanel: a preformatted date text, open, high,
 * low and close prices, traded amount and balance, and the price change and change rate.
 */
namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Has plain getters and setters with no change notification, so a bound grid shows values as
    /// they were when the row was loaded; KLineDataPanel builds new rows for each page instead of
    /// editing them.
    /// </summary>
    public class KentityData
    {
        /// <summary>
        /// Stored as ready text rather than a DateTime, so its form comes from the period and
        /// culture used when the row was built.
        /// </summary>
        private string _dateTime;
        private decimal _openPx;
        private decimal _highPx;
        private decimal _lowPx;
        private decimal _closePx;
        /// <summary>
        /// Amount and balance are whole numbers, while the prices and change values are decimals.
        /// </summary>
        private long _businessAmount;
        private long _businessBalance;
        private decimal _priceChangeRate;
        private decimal _priceChange;

        public string dateTime
        {
            get
            {
                return this._dateTime;
            }
            set
            {
                this._dateTime = value;
            }
        }

        public decimal openPx
        {
            get
            {
                return this._openPx;
            }
            set
            {
                this._openPx = value;
            }
        }

        public decimal highPx
        {
            get
            {
                return this._highPx;
            }
            set
            {
                this._highPx = value;
            }
        }

        public decimal lowPx
        {
            get
            {
                return this._lowPx;
            }
            set
            {
                this._lowPx = value;
            }
        }

        public decimal closePx
        {
            get
            {
                return this._closePx;
            }
            set
            {
                this._closePx = value;
            }
        }

        public long businessAmount
        {
            get
            {
                return this._businessAmount;
            }
            set
            {
                this._businessAmount = value;
            }
        }

        public long businessBalance
        {
            get
            {
                return this._businessBalance;
            }
            set
            {
                this._businessBalance = value;
            }
        }

        public decimal priceChangeRate
        {
            get
            {
                return this._priceChangeRate;
            }
            set
            {
                this._priceChangeRate = value;
            }
        }

        public decimal priceChange
        {
            get
            {
                return this._priceChange;
            }
            set
            {
                this._priceChange = value;
            }
        }
    }
}
