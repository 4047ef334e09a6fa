// Stand-in for the trading client's pre-sale goods record (COM.Model.GoodsInfo_ys): what 004's
// GoodsInfoViewModel_YS reads from the goods query into GlobalData.goodInfoList_ys.
namespace COM.Model
{
    public partial class GoodsInfo_ys
    {
        public string GoodCode { get; set; }
        public string StockName { get; set; }
        public int StepAmount { get; set; }
        public string MaketId { get; set; }
        public decimal StepPrice { get; set; }
        public string FormatPrice { get; set; }
        public int DecimalCount { get; set; }
        public decimal UpPrice { get; set; }
        public decimal DownPrice { get; set; }
        public int minAmount { get; set; }
    }
}
