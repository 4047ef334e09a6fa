// Stand-in for the framework's client session values (COM.T2.ClientPublic) the listed-goods
// holdings page (016) reads: the account logged in (GlobalData.Account).
using COM.Model;

namespace COM.T2
{
    public static partial class ClientPublic
    {
        public static string LoginAccount
        {
            get { return GlobalData.Account; }
        }
    }
}
