// TradeKeyValues members the query pages (015, 016) call: the same dictionaries, named by text or
// by KVType.
namespace COM.XmlOperate
{
    public static partial class TradeKeyValues
    {
        public enum KVType
        {
            EntrustBs
        }

        public static string GetDictionValue(string name, string key)
        {
            return GetDictionryValue(name, key);
        }

        public static string GetDictionValue(KVType type, string key)
        {
            return GetDictionryValue(type.ToString(), key);
        }
    }
}
