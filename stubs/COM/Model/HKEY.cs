// Stand-in for the client's account-kind keys (COM.Model.HKEY) that the pick dialogs (004
// PickSell, PickBuy) read: ASSERT_TECH ("8") is the kind of the accounts the dialogs list apart.
namespace COM.Model
{
    public static class HKEY
    {
        public const string ASSERT_TECH = "8";
    }
}
