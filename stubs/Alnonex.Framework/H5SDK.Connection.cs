// Stand-in for the quote SDK's K-line store link (H5SDK.Connection; kept out of the SDK assembly,
// where a top-level H5SDK namespace would hide the SDK's H5SDK class): a query packet, the client
// that sends it and the local K-line store. The stand-in has no K-line store server: a query gets
// no answer (res stays null), so nothing is removed from the local store.
using System.Collections;
using System.Collections.Generic;

namespace H5SDK.Connection
{
    /// <summary>A store query or answer: named integer fields.</summary>
    public partial class packet
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public packet(string baseName, string query, int type)
        {
            BaseName = baseName;
            Query = query;
            Type = type;
        }

        public string BaseName { get; }
        public string Query { get; }
        public int Type { get; }

        public int GetInt(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }
    }

    public static partial class h5Helper
    {
        public static packet GetPacket(string baseName, string query, int type)
        {
            return new packet(baseName, query, type);
        }
    }

    public static partial class connManager
    {
        public static StoreClient client { get; } = new StoreClient();
    }

    public partial class StoreClient
    {
        /// <summary>Sends the query and waits for the answer; false (no answer) without a store server.</summary>
        public bool sendAndWait(packet req, ref packet res, int timeout)
        {
            res = null;
            return false;
        }
    }

    /// <summary>The local K-line store (not kept by the stand-in).</summary>
    public static partial class sqlData
    {
        public static void DeleteFirstData(string baseName, string tableName, ArrayList args)
        {
        }
    }
}
