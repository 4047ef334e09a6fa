// Stand-in for the platform's logger (TORREBEX.Tools.Log.LogHelper): writes to UcfContext's log.
using TORREBEX.WPF.Core;

namespace TORREBEX.Tools.Log
{
    public static partial class LogHelper
    {
        public static void WriteFatalLog(string msg)
        {
            UcfContext.LogError(msg);
        }
    }
}
