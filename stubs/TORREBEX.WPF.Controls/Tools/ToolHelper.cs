// Stand-in for the platform's tool helpers (TORREBEX.Tools.ToolHelper): logging with the source
// file and method, through UcfContext.
using TORREBEX.WPF.Core;

namespace TORREBEX.Tools
{
    public static partial class ToolHelper
    {
        public static void Log(string file, string method, string msg)
        {
            UcfContext.LogError(file + " " + method + ": " + msg);
        }
    }
}
