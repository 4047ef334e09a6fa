// Stand-in (stream T2): the T2 client the parts reach through UcfContext.T2.
using TORREBEX.Communication;

namespace TORREBEX.WPF.Core
{
    public static partial class UcfContext
    {
        /// <summary>T2 通信</summary>
        public static readonly T2Client T2 = new T2Client();
    }
}
