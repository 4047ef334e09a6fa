// Stand-in for the quote framework's order-field kind (COM.Model.EntrustParaType):
// which order field a click on the quote fills.
namespace COM.Model
{
    public enum EntrustParaType
    {
        买入,
        卖出,
        Price,
        Amount,
        price = Price,
        amount = Amount
    }
}
