/*
 * A plain data row for the price-distribution chart; it holds values set elsewhere and computes
 * nothing.
 */
namespace PRIVIRIO.Mkt.AnalyseStock.Model
{
    /// <summary>
    /// 分价图的一行：价格、该价格的成交量及其相对最高价成交量的比例（%）
    /// </summary>
    public class SepratePriceData
    {
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Ratio { get; set; }
    }
}
