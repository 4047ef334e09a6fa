// Stand-in for the platform's common functions (TORREBEX.Tools.CommFunctions).
using System.ComponentModel;

namespace TORREBEX.Tools
{
    public static partial class CommFunctions
    {
        /// <summary>Whether the code runs in a designer.</summary>
        public static bool IsInDesignMode()
        {
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }
    }
}
