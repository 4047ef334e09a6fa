// Stand-in for the quote framework's trade-request channel (Alnonex.Framework.Control.Expand:
// TradeRequest, TradeExBusiness, TradeUuidUtil; Alnonex.Framework.ES.FunctionID) that the lock
// screen uses: the captcha comes from the trading server stand-in (314322, as rand_num); relogin
// and the password check go to the sign-in stand-in (COM.T2.MembershipBiz). Each
// OnReceivedDataTableDelegate among the callbacks gets the answer, on the caller's thread.
using System;
using System.Data;
using System.Threading;
using COM.T2;
using TORREBEX.Communication;

namespace Alnonex.Framework.ES
{
    public enum FunctionID
    {
        H5103_COMMON_NOTLOCAL_AND_PASSWORD = 103,
        H5105_PUBQUERY_PICTURE = 105,
        H5291_RELOGIN = 291
    }
}

namespace Alnonex.Framework.Control.Expand
{
    using Alnonex.Framework.ES;

    public enum TradeUuidSource
    {
        LOGIN_UUID
    }

    public static partial class TradeUuidUtil
    {
        public static string CreateUuid(TradeUuidSource source)
        {
            return Guid.NewGuid().ToString("N");
        }
    }

    /// <summary>User-behaviour fields sent with a relogin.</summary>
    public partial class TradeExBusiness
    {
        public int NImitate { get; set; }
        public string StrSourceSubmitformHeight { get; set; }
        public string StrSourceCheckCodeWidth { get; set; }
        public string StrAccountXY { get; set; }
        public string StrAccounttime { get; set; }
        public string StrPasswordXY { get; set; }
        public string StrPasswordtime { get; set; }
    }

    public partial class TradeRequest
    {
        public static TradeRequest Instance { get; } = new TradeRequest();

        /// <summary>paras[0] is the FunctionID, the rest its fields in the caller's order.</summary>
        public void Request(object[] paras, object[] callbacks)
        {
            int func = (int)paras[0];
            SynchronizationContext caller = SynchronizationContext.Current;
            if (func == (int)FunctionID.H5105_PUBQUERY_PICTURE)
            {
                MembershipBiz.GetLoginCheckCode(Convert.ToString(paras[1]), (msg, table) =>
                    Answer(caller, func, msg.ErrorNo, msg.ErrorInfo, "rand_num", msg.GetItemValue("check_code"), callbacks));
                return;
            }
            string info;
            bool ok = MembershipBiz.CheckLogin(Convert.ToString(paras[1]), Convert.ToString(paras[2]), "", "", out info);
            Answer(caller, func, ok ? 0 : -1, info, "user_token", ok ? TradeUuidUtil.CreateUuid(TradeUuidSource.LOGIN_UUID) : "", callbacks);
        }

        private static void Answer(SynchronizationContext caller, int func, int errorNo, string errorInfo, string name, string value, object[] callbacks)
        {
            DataTable table = new DataTable();
            table.Columns.Add(name);
            table.Rows.Add(value);
            T2ESBMessage msg = new T2ESBMessage(func);
            msg.SetAnswer(errorNo, errorInfo, table);
            SendOrPostCallback deliver = state =>
            {
                foreach (object callback in callbacks)
                    (callback as OnReceivedDataTableDelegate)?.Invoke(msg, table);
            };
            if (caller == null)
                deliver(null);
            else
                caller.Post(deliver, null);
        }
    }
}
