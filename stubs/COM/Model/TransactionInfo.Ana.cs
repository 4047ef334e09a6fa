// Tick model (COM.Model.TransactionInfo, see TransactionInfo.cs): the text fields the price-volume
// table (014 SepratePriceViewModel) reads and writes.
namespace COM.Model
{
    public partial class TransactionInfo
    {
        /// <summary>Product code of the tick.</summary>
        public string InstrumentID { get; set; }
        public string Price { get; set; }
        public string Quantity { get; set; }
        /// <summary>Share of the total volume, as shown ("5.8%").</summary>
        public string Precent { get; set; }
    }
}
