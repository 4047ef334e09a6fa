// Stand-in (stream I17): the short names of the product record (COM.Model.Stock) that 013's footer
// reads: C the code, M the market (HqTypeCode), MarkerName the name.
namespace COM.Model
{
    public partial class Stock
    {
        public string C { get { return ProdCode; } set { ProdCode = value; } }
        public string M { get { return HqTypeCode; } set { HqTypeCode = value; } }
        public string MarkerName { get { return ProdName; } set { ProdName = value; } }
    }
}
