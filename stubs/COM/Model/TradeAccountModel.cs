// Stand-in for the framework's trading-account model (COM.Model.TradeAccountModel): one account
// the user may trade with.
namespace COM.Model
{
    public partial class TradeAccountModel
    {
    }
}
