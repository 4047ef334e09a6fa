// Stand-ins for the framework's session variables (COM.T2.DataInterface: KH the user,
// KH_INFO the account, PRIVIRIO_Ver the program's version, from the session globals) and its
// statement review request (COM.T2.T2FuncCtrl.PrivirioReviewPaper: asks the trading stand-in for the
// account's statement of that day, 330012; when there is none the review is refused and the caller's
// action runs, on the caller's thread).
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using COM.Model;
using TORREBEX.Communication;

namespace COM.T2
{
    public static class DataInterface
    {
        public static object GetVariableIfc(string name)
        {
            switch (name)
            {
                case "KH": return GlobalData.UserId ?? "";
                case "KH_INFO": return GlobalData.Account ?? "";
                case "PRIVIRIO_Ver": return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
                default: return "";
            }
        }
    }

    public static class T2FuncCtrl
    {
        public const int QueryStatementFunc = 330012;

        public static void PrivirioReviewPaper(string id, string date, Action refused)
        {
            T2Exception ex = null;
            string msg = null;
            string day = DateTime.TryParse(date, out DateTime d) ? d.ToString("yyyyMMdd") : date;
            DataTable dt = T2Operate.SyncSendT2(QueryStatementFunc, "结算单查询", new List<string> { "fund_account", "begin_date", "end_date" },
                new List<object> { GlobalData.Account, day, day }, ref ex, ref msg);
            if (dt == null || dt.Rows.Count == 0)
                refused?.Invoke();
        }
    }
}
