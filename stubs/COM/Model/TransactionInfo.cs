// Stand-in for the framework's tick model (COM.Model.TransactionInfo): one trade of the tick list,
// and the text fields the price-volume table (014 SepratePriceViewModel) reads and writes.
using System;

namespace COM.Model
{
    public partial class TransactionInfo
    {
        /// <summary>Traded amount in lots.</summary>
        public decimal BusinessAmount { get; set; }
        /// <summary>Time of the trade as the quote sends it (HHmmss…).</summary>
        public long BusinessTime { get; set; }
        public decimal HqPrice { get; set; }
        /// <summary>0 buy, 1 sell, 2 neutral.</summary>
        public int BusinessDirection { get; set; }
        public string BusinessDictStr { get; set; }
        /// <summary>1 up, -1 down, 0 unchanged against the trade before.</summary>
        public int PriceChgFlag { get; set; }
        /// <summary>First trade of a new minute block: the list draws a line above it.</summary>
        public bool LineFlag { get; set; }
        public DateTime TranTime { get; set; }
        public int TickCount { get; set; }

        // The price-volume table (014).
        /// <summary>Product code of the tick.</summary>
        public string InstrumentID { get; set; }
        public string Price { get; set; }
        public string Quantity { get; set; }
        /// <summary>Share of the total volume, as shown ("5.8%").</summary>
        public string Precent { get; set; }
    }
}
