// Stand-in for the trading-client framework's goods model (COM.Model.GoodsInfo): a good of the
// trading server as its callers read it.
namespace COM.Model
{
    public partial class GoodsInfo
    {
        public string GoodsCode { get; set; }

        /// <summary>最小变动价位</summary>
        public decimal MinimumSpread { get; set; }
    }
}
