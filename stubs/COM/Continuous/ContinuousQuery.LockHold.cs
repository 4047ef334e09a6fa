// Stand-ins for the trading-client framework pieces that the continuous-trading hold lock page
// (018 LockHold) uses, routed to the trading server for the continuous account:
//   BackgroundDispatcher (COM.TQ)  runs a query worker in process: the worker DLL named by the
//        caller is not loaded; its query is sent (see workers below) and its rows are handed to
//        the callback (on the caller's synchronization context, when it has one) as the worker shapes them (hold rows as H_* columns: the goods, its
//        available amount, side 1 = buyer's hold, lock code 1 when part of it is locked);
//   SingleMessage/TradeCommonProcessor/T2Message  a request to a trading service URL; the lock
//        URL is the lock function (301550);
//   HPublicCache, GlobalVariables (logger), AppErrCode, ExportHelper, EnumHelper (enum
//        descriptions), text/date conversions; the lock enums and input model (COM.Model);
//   ConfigHelper (the app settings, 0 when unset) and comDataConvert (COM.XmlOperate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using COM.Model;
using TORREBEX.Communication;

namespace COM.TQ
{
    public delegate void CallbackHandler(IT2ESBMessage esbmsg, DataTable dataTable);

    public class BackgroundDispatcher
    {
        private static readonly BackgroundDispatcher instance = new BackgroundDispatcher();

        /// <summary>Query workers: function number and the request fields of the worker's arguments, in order.</summary>
        private static readonly Dictionary<string, KeyValuePair<int, string[]>> workers = new Dictionary<string, KeyValuePair<int, string[]>>
        {
            ["Privirio.Continuous.Query.LockHoldQueryWorker.dll"] = new KeyValuePair<int, string[]>(305635, new[] { "fund_account", "batch_no", "hold_bs", "prod_code" }),
            ["Privirio.Continuous.Query.LockPositionQueryWorker.dll"] = new KeyValuePair<int, string[]>(305638, new[] { "fund_account", "batch_no", "serial_no", "status" }),
        };

        public static BackgroundDispatcher GetInstance()
        {
            return instance;
        }

        /// <summary>Runs the worker's query on a pool thread; the callback gets its rows on the caller's
        /// synchronization context (the UI thread) when it has one.</summary>
        public void Push(string directory, string worker, object[] args, CallbackHandler callback)
        {
            KeyValuePair<int, string[]> w = workers[worker];
            System.Threading.SynchronizationContext caller = System.Threading.SynchronizationContext.Current;
            CallbackHandler answer = caller == null ? callback : (m, t) => caller.Post(_ => callback(m, t), null);
            System.Threading.Tasks.Task.Run(() =>
            {
                var fields = new Dictionary<string, object>();
                for (int i = 0; i < w.Value.Length && i < args.Length; i++)
                    fields[w.Value[i]] = Convert.ToString(args[i]) == "全部" ? "" : Convert.ToString(args[i]) ?? "";
                IT2ESBMessage msg = ContinuousChannel.Send(w.Key, fields, out DataTable dt);
                answer(msg, w.Key == 305635 ? HoldRows(dt) : dt);
            });
        }

        private static DataTable HoldRows(DataTable holds)
        {
            if (holds == null)
                return null;
            var dt = new DataTable("H");
            foreach (string c in new[] { "H_VARIETY", "H_NUM", "H_BACK1", "H_BACK2", "H_BACK3", "H_BACK4", "H_BACK5", "H_CONTRACT", "H_WAREHOUSE", "H_ID", "H_INNER_BH", "H_BUILD_TIME", "H_COUNT" })
                dt.Columns.Add(c);
            foreach (DataRow r in holds.Rows)
                dt.Rows.Add(r["prod_code"], r["enable_amount"], "1", "", "", "", "", "", "", r["prod_code"], r["fund_account"], "",
                    Convert.ToDecimal(r["frozen_amount"]) > 0 ? "1" : "0");
            return dt;
        }
    }

    /// <summary>Trading service URLs.</summary>
    public static class T2Message
    {
        /// <summary>Hold lock: the lock function.</summary>
        public const string LockedHoldUrl = "301550";
    }

    /// <summary>A request to a trading service URL with its input model.</summary>
    public class SingleMessage
    {
        public SingleMessage(string url, object input)
        {
            Url = url;
            Input = input;
        }

        public string Url { get; private set; }

        public object Input { get; private set; }
    }

    public static class TradeCommonProcessor
    {
        /// <summary>Sends the request (its input's fields as the server names them); error is the server's text, empty on success.</summary>
        public static void SendNoCallBack(SingleMessage message, out string error)
        {
            var fields = new Dictionary<string, object>();
            var input = message.Input as LockHoldInputModel;
            if (input != null)
            {
                fields["fund_account"] = input.TradeAccount;
                fields["prod_code"] = input.GoodsCode;
                fields["amount"] = input.LockAmount;
                fields["purchase_plan"] = input.PurchasePlan;
                fields["sale_plan"] = input.SalePlan;
            }
            IT2ESBMessage msg = ContinuousChannel.Send(int.Parse(message.Url), fields, out _);
            error = msg.IsSuccess ? string.Empty : msg.ErrorInfo;
        }
    }

    /// <summary>Values the pages keep between visits.</summary>
    public class HPublicCache
    {
        private static readonly HPublicCache instance = new HPublicCache();

        public static HPublicCache GetInstance()
        {
            return instance;
        }

        public Hashtable HashData { get; } = new Hashtable();
    }

    public class AppErrCode
    {
        public static readonly AppErrCode ERR_PROCESS_EXCEPTION = new AppErrCode { Code = -1, ErrMsg = "处理异常" };

        public int Code { get; private set; }

        public string ErrMsg { get; private set; }
    }

    public class GlobalVariables
    {
        public static GlobalVariables Instance { get; } = new GlobalVariables();

        public AppLogger Logger { get; } = new AppLogger();

        public class AppLogger
        {
            public void Error(AppErrCode code, string text, Exception ex)
            {
                TORREBEX.WPF.Core.UcfContext.LogError(text + "[" + code.Code + "]: " + ex);
            }
        }
    }

    public static class EnumHelper
    {
        /// <summary>Description (or name) of each member → its value.</summary>
        public static Dictionary<string, int> GetDescriptions(Type enumType)
        {
            return enumType.GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(
                f => (f.GetCustomAttribute<DescriptionAttribute>() ?? new DescriptionAttribute(f.Name)).Description, f => (int)f.GetValue(null));
        }
    }

    public static class ExportHelper
    {
        /// <summary>The list's rows (public properties) as comma-separated text.</summary>
        public static bool Export2Excel(string file, IEnumerable list, out string result)
        {
            new COM.Common.ExcelHelper(file).DatatableToExcel(DB.MSSQL.DataConvert.ToDataTable(list));
            result = "导出成功";
            return true;
        }
    }

    public static class ConvertExtensions
    {
        /// <summary>The text as a number; 0 when it is none.</summary>
        public static decimal ToDecimal(this string s)
        {
            decimal d;
            return decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        /// <summary>The value as a date (yyyyMMdd or the given format); MinValue when it is none.</summary>
        public static DateTime ToDateTime(this object value, string format)
        {
            string s = Convert.ToString(value);
            DateTime d;
            return DateTime.TryParseExact(s, new[] { "yyyyMMdd", format }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }
    }
}

namespace COM.Model
{
    /// <summary>Input of the hold lock request.</summary>
    public class LockHoldInputModel
    {
        public string TradeAccount { get; set; }
        public string GoodsCode { get; set; }
        public string PurchasePlan { get; set; }
        public string SalePlan { get; set; }
        public string LockAmount { get; set; }
    }

    /// <summary>Lock states (codes of the lock records).</summary>
    public enum LockedStatus
    {
        [Description("刷卡成功")] Locked = 0,
        [Description("已解锁")] Unlocked = 1,
        [Description("部分解锁")] PartUnlocked = 2,
    }

    /// <summary>Lock code of a hold.</summary>
    public enum LockedDescription
    {
        [Description("未锁定")] None = 0,
        [Description("已锁定")] Locked = 1,
    }

    /// <summary>Side of a hold.</summary>
    public enum HoldBs
    {
        [Description("买方")] Buy = 1,
        [Description("卖方")] Sell = 2,
    }

    public enum HoldType
    {
        [Description("普通")] Normal = 0,
        [Description("计数")] CountType = 1,
    }
}

namespace COM.XmlOperate
{
    public static class ConfigHelper
    {
        /// <summary>The app setting as a number; 0 when unset.</summary>
        public static int GetConfigInt(string key)
        {
            int v;
            return int.TryParse(ConfigurationManager.AppSettings[key], out v) ? v : 0;
        }
    }

    public static class comDataConvert
    {
        public static string Cstr(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The value as a number in text (0 when it is none).</summary>
        public static string Cdec(object value)
        {
            decimal d;
            return (decimal.TryParse(Cstr(value), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m).ToString(CultureInfo.InvariantCulture);
        }
    }
}
