// Stand-in members of the quote snapshot (see SpotData.cs) in the financing centre's lower-case
// form, which the spot financing page (003 FinanceViewModel) reads.
namespace Alnonex.Framework.H5Common
{
    public partial class SpotData
    {
        /// <summary>商品代码 (同 ProdCode)</summary>
        public string prodCode => ProdCode;

        /// <summary>市场号</summary>
        public string marketId => MarketNo.ToString();

        /// <summary>行情流水号 (无则为空)</summary>
        public string seqNo { get; set; }

        /// <summary>提前交割比例</summary>
        public string param8 { get; set; }
    }
}
