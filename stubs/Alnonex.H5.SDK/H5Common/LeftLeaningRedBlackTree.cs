// Stand-in for the H5 framework's sorted map (Alnonex.Framework.H5Common.LeftLeaningRedBlackTree):
// keys kept in the caller's order (SortedDictionary is itself a red-black tree); a later Add of a
// key replaces its value; GetValue of a missing key gives the default (null).
using System;
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    public partial class LeftLeaningRedBlackTree<TKey, TValue>
    {
        private readonly SortedDictionary<TKey, TValue> items;

        public LeftLeaningRedBlackTree(Comparison<TKey> keyComparison)
        {
            items = new SortedDictionary<TKey, TValue>(Comparer<TKey>.Create(keyComparison));
        }

        public void Add(TKey key, TValue value)
        {
            lock (items)
            {
                items[key] = value;
            }
        }

        public TValue GetValue(TKey key)
        {
            lock (items)
            {
                TValue value;
                return items.TryGetValue(key, out value) ? value : default(TValue);
            }
        }
    }
}
