// K-line bar (Alnonex.Framework.H5Common.Kentity, see KLine.cs): the change against the bar
// before, which the K-line data panel (013) lists, and its time as the K-line store keys it.
namespace Alnonex.Framework.H5Common
{
    public partial class Kentity
    {
        public decimal priceChange { get; set; }
        public decimal priceChangeRate { get; set; }

        /// <summary>Time of the bar, yyyyMMddHHmm.</summary>
        public long TIME { get { return date * 10000L + minTime; } }
    }
}
