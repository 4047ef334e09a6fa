// Stand-in for the maker's platform context (TORREBEX.WPF.Core.UcfContext): logging, the event
// aggregator and the T2 client that the program's parts reach through it. Its members are kept
// in the partial files beside this one.
namespace TORREBEX.WPF.Core
{
    public static partial class UcfContext
    {
    }
}
