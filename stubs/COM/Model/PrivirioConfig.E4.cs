// Stand-in members of the client settings (COM.Model.PrivirioConfig) that the listing screens
// (004) read: the follow-the-latest-price box and the number of quote levels shown.
namespace COM.Model
{
    public static partial class PrivirioConfig
    {
        public static bool ShowFollow = true;
        public static int FivePostionCount = 5;
    }
}
