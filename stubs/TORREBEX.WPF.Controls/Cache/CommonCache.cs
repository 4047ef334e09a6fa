// Stand-in for the platform's shared in-memory cache (TORREBEX.WPF.Cache.CommonCache).
using System.Collections.Concurrent;

namespace TORREBEX.WPF.Cache
{
    public partial class CommonCache<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, TValue> items = new ConcurrentDictionary<TKey, TValue>();

        public static CommonCache<TKey, TValue> Instance { get; } = new CommonCache<TKey, TValue>();

        public void Set(TKey key, TValue value)
        {
            items[key] = value;
        }
    }
}
