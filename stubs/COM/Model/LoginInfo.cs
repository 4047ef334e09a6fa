// Stand-in for the framework's login record (COM.Model.LoginInfo): the signed-in customer.
namespace COM.Model
{
    public partial class LoginInfo
    {
        /// <summary>Customer id of the session (GlobalData.UserId).</summary>
        public static string custid => GlobalData.UserId;
    }
}
