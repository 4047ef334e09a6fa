// Stand-in for the maker's T2/ESB client API (TORREBEX.Communication): the request/answer
// message the T2 request layers build and the callback that hands the answer table on.
using System.Data;

namespace TORREBEX.Communication
{
    /// <summary>Hands the answer of an asynchronous T2 request to the caller.</summary>
    public delegate void OnReceivedDataTableDelegate(IT2ESBMessage message, DataTable table);

    /// <summary>A T2 request and, once answered, its answer.</summary>
    public interface IT2ESBMessage
    {
    }
}
