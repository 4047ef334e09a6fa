namespace Privirio.SpotSale.Report
{
    /// <summary>
    /// The values of an amended order as the amend dialog (ChangeOrderWnd) hands them back: account,
    /// goods, side, new price and amount.
    /// </summary>
    public class InOutAsset
    {
        public string Account { get; set; }
        public string ProdCode { get; set; }
        public string EntrustBs { get; set; }
        public decimal Price { get; set; }
        public int Amount { get; set; }

        public string GetProdCode()
        {
            return ProdCode;
        }
    }
}
