// Stand-in for the quote framework's order-field kind (COM.QuotationDataBase.EntrustParaType):
// which order field a click on the quote fills.
namespace COM.QuotationDataBase
{
    public enum EntrustParaType
    {
        Price,
        Amount
    }
}
