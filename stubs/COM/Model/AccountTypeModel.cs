// Stand-in for the trading client's account-kind model (COM.Model.AccountTypeModel): a kind of
// trade account (self-run, client …) the pick dialogs offer.
namespace COM.Model
{
    public partial class AccountTypeModel
    {
        public string TypeID { get; set; }
        public string TypeName { get; set; }
    }
}
