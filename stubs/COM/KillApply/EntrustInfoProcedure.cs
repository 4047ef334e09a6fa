// Stand-ins for what the spot-sale application-cancel page (003 KillApplyViewModel) calls outside
// the program: the database's stored-procedure client (ESBConnection.ExecuteStoredProcedure_Query),
// which here answers PRIVIRIO.QUERY_ENTRUST_INFO from the trading stand-in's orders of the
// session account (GlobalData.Account) in the create_time window of the condition (the first two
// 14-digit times in it; other conditions are not read); the answer's parser
// (AppHelper.MessageManager); the 申商通 application-limit service (MessageDialog.YshBuilder,
// ResultManager): no limits or cut-off times are set, so its checks pass unless the caller
// gives one; the work-day calendar and language setting (ViewModelLocator); and the English page
// loader (M2ViewLoader), which opens nothing.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.T2
{
    /// <summary>存储过程客户端</summary>
    public partial class ESBConnection
    {
        /// <summary>执行查询存储过程; 出错时返回 null</summary>
        public IT2ESBMessage ExecuteStoredProcedure_Query(string procedure, string condition, string thread, enumBizType type)
        {
            if (procedure != "PRIVIRIO.QUERY_ENTRUST_INFO")
            {
                UcfContext.LogError("存储过程[" + procedure + "]不存在");
                return null;
            }
            string[] times = Regex.Matches(condition ?? "", @"\d{14}").Cast<Match>().Select(m => m.Value.Substring(0, 8)).ToArray();
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(T2FuncPara.QueryHistoryOrder, -1, -1, -1, -1);
            var names = new List<string> { "fund_account", "begin_date", "end_date" };
            var values = new List<object> { GlobalData.Account, times.Length > 0 ? times[0] : "", times.Length > 1 ? times[1] : "" };
            try
            {
                UcfContext.T2.SyncGetDataTable(msg, names, values);
            }
            catch (T2Exception ex)
            {
                UcfContext.LogError(procedure + ": " + ex.ErrorInfo);
            }
            return msg;
        }
    }
}

namespace AppHelper
{
    /// <summary>应答解析</summary>
    public class MessageManager
    {
        private static readonly MessageManager instance = new MessageManager();

        public static MessageManager GetInstance()
        {
            return instance;
        }

        /// <summary>应答结果集 (失败时为一张空表)</summary>
        public DataSet AnalysisData(IT2ESBMessage esbmsg)
        {
            DataSet ds = esbmsg.GetDataSet() ?? new DataSet();
            if (ds.Tables.Count == 0)
                ds.Tables.Add(new DataTable());
            return ds;
        }
    }
}

namespace ConstValue
{
    public static class ConstValues
    {
        /// <summary>委托信息查询线程</summary>
        public const string Q_ENTRUST_INFO_THREAD = "Q_ENTRUST_INFO";
    }
}

namespace Privirio.SpotSale.CtrlContent.MessageDialog
{
    using Privirio.SpotSale.Pickup.Common;

    public static class MessageDialog
    {
        /// <summary>申商通信息: 申购限额、排除类型、账户、截止时间等 (未设置的为空)</summary>
        public static Dictionary<string, string> YshBuilder(Dictionary<string, string> dic, SecondBusinessType type)
        {
            dic = dic ?? new Dictionary<string, string>();
            foreach (string key in new[] { "applyLimit", "excludeType", "yshAccount", "yshPwd", "otherApplyLimit", "otherApplyCutoffTime", "applyCutoffTime", "special", "applyCutoffTimePre" })
                if (!dic.ContainsKey(key))
                    dic[key] = "";
            dic["yshAccount"] = GlobalData.Account;
            return dic;
        }

        public static void Show(string msg)
        {
            System.Windows.MessageBox.Show(msg);
        }
    }
}

namespace Privirio.SpotSale.Pickup.Common
{
    public enum SecondBusinessType
    {
        Browser
    }

    /// <summary>申购次数与时间检查</summary>
    public class ResultManager
    {
        private static readonly ResultManager instance = new ResultManager();

        public static ResultManager GetInstance()
        {
            return instance;
        }

        /// <summary>最近一次不通过的原因</summary>
        public string msg { get; private set; }

        /// <summary>未超过申购次数 (限额为空不限)</summary>
        public bool ApplyNumIsOver(string applyLimit, string excludeType, string account, string pwd, string otherApplyLimit, string type)
        {
            return Limit(applyLimit, account) && Limit(otherApplyLimit, account);
        }

        /// <summary>未过截止时间 (HHmmss, 为空不限)</summary>
        public bool ApplyTimeIsOver(string otherCutoffTime, string cutoffTime, string special, string cutoffTimePre)
        {
            string now = DateTime.Now.ToString("HHmmss");
            foreach (string t in new[] { otherCutoffTime, cutoffTime })
                if (!string.IsNullOrEmpty(t) && string.CompareOrdinal(now, t) > 0)
                {
                    msg = "已过申购截止时间" + t;
                    return false;
                }
            return true;
        }

        public bool AreaApplyNumIsOver(string applyLimit, string excludeType, string account, string pwd)
        {
            return Limit(applyLimit, account);
        }

        private bool Limit(string limit, string account)
        {
            int max;
            if (!int.TryParse(limit, out max))
                return true;
            IT2ESBMessage m = new ESBConnection().ExecuteStoredProcedure_Query("PRIVIRIO.QUERY_ENTRUST_INFO",
                DateTime.Today.ToString("yyyyMMdd") + "000000 " + DateTime.Today.ToString("yyyyMMdd") + "235959", "", enumBizType.query);
            DataTable dt = m == null ? null : m.GetDataTable(0);
            if (dt != null && dt.Rows.Count >= max)
            {
                msg = "账户" + account + "今日申购已达" + max + "次";
                return false;
            }
            return true;
        }
    }

    /// <summary>工作日与版本设置</summary>
    public class ViewModelLocator
    {
        private static readonly ViewModelLocator instance = new ViewModelLocator();

        public static ViewModelLocator GetInstance()
        {
            return instance;
        }

        public DateManager dateManager { get; } = new DateManager();

        public SysVersion sysVersion { get; } = new SysVersion();
    }

    public class DateManager
    {
        /// <summary>上一工作日 yyyyMMdd</summary>
        public string PreWorkSatrtday => WorkDay(-1);

        /// <summary>下一工作日 yyyyMMdd</summary>
        public string NextWorkday => WorkDay(1);

        /// <summary>设置的起止时间 (未设置为空)</summary>
        public string SetStartTime { get; set; } = "";

        public string SetEndTime { get; set; } = "";

        private static string WorkDay(int step)
        {
            DateTime d = DateTime.Today.AddDays(step);
            while (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday)
                d = d.AddDays(step);
            return d.ToString("yyyyMMdd");
        }
    }

    public class SysVersion
    {
        /// <summary>界面语言: 0 中文, 1 英文</summary>
        public string lang { get; set; } = "0";
    }

    public class CommonTools
    {
        private static readonly CommonTools instance = new CommonTools();

        public static CommonTools GetInstance()
        {
            return instance;
        }

        /// <summary>做市模式</summary>
        public bool IsMarketModel { get; set; }
    }

    /// <summary>英文界面的页面载入 (此程序只有中文界面)</summary>
    public class M2ViewLoader
    {
        private static readonly M2ViewLoader instance = new M2ViewLoader();

        public static M2ViewLoader GetInstance()
        {
            return instance;
        }

        public void LoadPage(object viewModel, string pageName)
        {
            UcfContext.LogInfo("英文页面[" + pageName + "]未提供");
        }
    }

    /// <summary>英文界面的撤销申请页视图模型</summary>
    public class KillApplyEnViewModel
    {
    }
}
