// Stand-in for the trading client's language tables (COM.Layout.MultiLanguage): no table is
// shipped, so a text is looked up under its key and the key itself comes back.
namespace COM.Layout
{
    public static partial class MultiLanguage
    {
        public static string ReadString(string key)
        {
            return key;
        }
    }
}
