// Stand-in members of the client settings (COM.Model.PrivirioConfig) that the pick dialogs (004
// PickSell, PickBuy) read: PickFlag (a pick from a quote level is sent at once, without the
// confirm window; off) and the account kind HKEY.ASSERT_TECH ("8", the accounts the dialogs list
// apart).
namespace COM.Model
{
    public static partial class PrivirioConfig
    {
        public static bool PickFlag = false;
    }

    public static class HKEY
    {
        public const string ASSERT_TECH = "8";
    }
}
