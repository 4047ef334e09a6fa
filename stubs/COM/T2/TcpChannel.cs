// Stand-in for the trading channel's log (COM.T2.TcpChannel.LogInfo): the line goes to the
// platform log (UcfContext.LogInfo); the kind and target name the channel's own log files.
using TORREBEX.WPF.Core;

namespace COM.T2
{
    public enum LogLogType
    {
        Log,
    }

    public enum LogType
    {
        File,
    }

    public static partial class TcpChannel
    {
        public static void LogInfo(string message, LogLogType kind, LogType target)
        {
            UcfContext.LogInfo(message);
        }
    }
}
