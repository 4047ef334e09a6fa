// Stand-in for the framework's T2 sender (COM.T2.SendT2Msg): sends a function number with named
// fields and hands the answer to the callback; errors are logged (and shown by the caller).
using System.Collections.Generic;
using TORREBEX.Communication;

namespace COM.T2
{
    public static partial class SendT2Msg
    {
        public static bool AsyncSendT2(int funcNo, List<string> keys, List<object> values, OnReceivedDataTableDelegate callback, string funcName, bool showError)
        {
            T2Exception ex = null;
            return T2Operate.AsyncSendT2(funcNo, funcName, keys, values, callback, ref ex);
        }
    }
}
