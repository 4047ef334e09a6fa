// Stand-in for the maker's platform context (TORREBEX.WPF.Core.UcfContext): logging, the event
// aggregator and the T2 client that the program's parts reach through it. Logging goes to
// System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using TORREBEX.Communication;

namespace TORREBEX.WPF.Core
{
    public static partial class UcfContext
    {
        public static void LogInfo(string msg, object data = null)
        {
            Trace.WriteLine(msg, "INFO");
        }

        public static void LogDebug(string msg, object data = null)
        {
            Trace.WriteLine(msg, "DEBUG");
        }

        public static void LogError(string msg, object data = null)
        {
            Trace.WriteLine(msg, "ERROR");
        }

        public static void LogException(Exception ex, string msg)
        {
            Trace.WriteLine(msg + Environment.NewLine + ex, "ERROR");
        }

        public static UcfEventAggregator EventAggregator { get; } = new UcfEventAggregator();

        /// <summary>T2 通信</summary>
        public static readonly T2Client T2 = new T2Client();
    }
}
