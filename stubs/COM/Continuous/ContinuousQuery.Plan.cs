// Stand-ins for the trading-client framework pieces that the continuous-trading plan details
// window (018 PlanDetailed) uses besides its hold-detail rows (HoldDetailModel.cs): the trade
// account model, the unlock control models and their factory (Comm: ControlDetailIn holds the
// control list and the detail rows, each with the row's sequence and amount), the operation
// log (COM.PubVal.CommPubVal: a line per call in a dated file under the given folder), and the
// page framework's button and query-right keys (PageManager: the query rights are granted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace COM.Model
{
    /// <summary>A trade account as the plan window names it.</summary>
    public class AccountModel
    {
        public bool? accountType { get; set; }
        public string traderAlias { get; set; }
        public string accountName { get; set; }
        public string accountNo { get; set; }
        /// <summary>Enabled funds.</summary>
        public decimal AvailableSum { get; set; }
    }

    public static class ExButtonKeyDefine
    {
        public const string LockPlan = "LockPlan";
    }

    public enum EnumButtonID
    {
        Refresh = 0,
        Dealcommission = 1,
        ExcelOut = 2,
    }

    public enum DataGridEnum
    {
        PlanDetailedQuery,
    }

    public static class QuerySecurityDefine
    {
        public const string PC_WH003 = "PC_WH003";
    }

    /// <summary>Operation type sent with the hold-detail query.</summary>
    public static class EmumInfo
    {
        public static int OperationType { get; set; }
    }

    public static class PageManager
    {
        /// <summary>Drops a grid's locally kept query (none is kept).</summary>
        public static void DeleteLockalQuery(DataGridEnum grid)
        {
        }

        /// <summary>The session's query rights: all are granted.</summary>
        public static bool IsQuerySecurity(string right)
        {
            return true;
        }
    }
}

namespace Comm
{
    public class ControlModel
    {
        public int quantity { get; set; }
        public string control_type { get; set; }
        public string newControlFlags { get; set; }
    }

    /// <summary>An unlock detail row (seq, amount), also the list of such rows.</summary>
    public class ControlDetailModel : List<ControlDetailModel>
    {
        public string User { get; set; }
        public string Terminal { get; set; }
        public int seq { get; set; }
        public int lockQuantity { get; set; }
    }

    /// <summary>An unlock request of a market: control list and detail rows.</summary>
    public class ControlDetailIn
    {
        public ControlDetailIn(string marketId)
        {
        }

        public List<ControlModel> control_list { get; } = new List<ControlModel>();

        public ControlDetailModel control_detail { get; set; } = new ControlDetailModel();
    }

    public static class CommGet
    {
        public static ControlDetailModel Get_ControlDetail()
        {
            return new ControlDetailModel();
        }

        public static ControlModel Get_Control()
        {
            return new ControlModel();
        }
    }
}

namespace COM.PubVal
{
    public static class CommPubVal
    {
        private static string folder = ".";

        public static void InitLogger(string path)
        {
            folder = path;
            Directory.CreateDirectory(path);
        }

        public static class Log
        {
            public static void Info(string text)
            {
                File.AppendAllText(Path.Combine(folder, DateTime.Today.ToString("yyyyMMdd") + ".log"), DateTime.Now.ToString("HH:mm:ss ") + text + Environment.NewLine, Encoding.UTF8);
            }
        }
    }
}
