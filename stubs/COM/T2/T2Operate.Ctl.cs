// T2 helpers (COM.T2.T2Operate, see T2Operate.cs) in the forms the shared controls (013) call.
using System.Data;

namespace COM.T2
{
    public static partial class T2Operate
    {
        /// <summary>Unpacks a packed answer field (a byte array); null for anything else.</summary>
        public static DataTable GetDtFromByteArray(object data)
        {
            var bytes = data as byte[];
            return bytes == null ? null : GetDtFromByteArray(bytes);
        }
    }
}
