namespace Alnonex.Framework.H5Common
{
    public partial class SpotData
    {
        public string StockCode { get { return ProdCode; } set { ProdCode = value; } }
        public decimal NewPrice { get { return last; } set { last = value; } }
        public decimal PreClosePrice { get { return preClose; } set { preClose = value; } }
    }
}
