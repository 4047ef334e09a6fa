// Stand-ins for the trading-client framework's VT message layer that the continuous-trading lock
// detail window (018 LockDetail) uses, routed to the trading server for the continuous account:
//   T2ESBCommunication (COM.T2Com)  answers a VT query: VT470 (locked details of a lock: the
//        account's open lock records, LockedNo = the lock's serial number when given) with the
//        VT column codes below (dates as DateTime, amounts as decimal);
//   TradeManagerInMemory  the unlock request: the lock (LockedNo) of the account (AccountType)
//        releases UnLockedAmount (301551); the answer's text comes back;
//   ManagerT2ESBMsg, DataTransform (COM.DALProvider), the menu-code table
//        (SystemModelNameSpace.DicMenuCodeCollection: the unlock function of the VM_90xx codes)
//        and the side texts (COM.Model.UnitContents).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using TORREBEX.Communication;

namespace COM.T2Com
{
    public class T2ESBCommunication
    {
        /// <summary>VT470 answer columns: contract, expiry, receipt, mark, warehouse, deal date, side (B/S), amount,
        /// price weight, average price, available, held, long available, short available.</summary>
        public static readonly string[] LockedDetailColumns = { "VT471", "VT472", "VT473", "VT474", "VT475", "VT476", "VT477", "VT478", "VT479", "VT480", "VT481", "VT482", "VT483", "VT484" };

        private static readonly T2ESBCommunication instance = new T2ESBCommunication();

        public static T2ESBCommunication CreateInstance()
        {
            return instance;
        }

        /// <summary>Code of the capital query that goes with a VT query.</summary>
        public string _StrVT_Cap_Code
        {
            get { return "VT494"; }
        }

        /// <summary>Answers the VT query of the series (VT470).</summary>
        public IT2ESBMessage Query(string seriesId, Dictionary<string, Dictionary<string, string>> message, out DataTable table)
        {
            Dictionary<string, string> fields;
            message.TryGetValue(seriesId, out fields);
            string lockedNo = fields != null && fields.ContainsKey("LockedNo") ? fields["LockedNo"] ?? "" : "";
            DataTable locks;
            IT2ESBMessage msg = ContinuousChannel.Send(305638, new Dictionary<string, object> { { "serial_no", lockedNo }, { "status", "" } }, out locks);
            DataTable goods;
            ContinuousChannel.Send(305630, new Dictionary<string, object> { { "fund_account", null } }, out goods);
            table = new DataTable(seriesId);
            Type[] types = { typeof(string), typeof(DateTime), typeof(string), typeof(string), typeof(string), typeof(DateTime), typeof(string),
                typeof(decimal), typeof(decimal), typeof(decimal), typeof(decimal), typeof(decimal), typeof(decimal), typeof(decimal) };
            for (int i = 0; i < LockedDetailColumns.Length; i++)
                table.Columns.Add(LockedDetailColumns[i], types[i]);
            foreach (DataRow r in locks == null ? new DataRow[0] : locks.Rows.Cast<DataRow>().Where(x => Convert.ToDecimal(x["frozen_amount"]) > 0))
            {
                DataRow g = goods == null ? null : goods.Rows.Cast<DataRow>().FirstOrDefault(x => x["prod_code"].ToString() == r["prod_code"].ToString());
                decimal rest = Convert.ToDecimal(r["frozen_amount"]);
                bool buy = r["side"].ToString() == "1";
                table.Rows.Add(r["prod_name"], Date(g != null && g.Table.Columns.Contains("delivery_date") ? g["delivery_date"] : null), r["serial_no"], "", "",
                    Date(r["init_date"]), buy ? "B" : "S", rest, 1m, 0m, rest, Convert.ToDecimal(r["amount"]), buy ? rest : 0m, buy ? 0m : rest);
            }
            return msg;
        }

        private static DateTime Date(object value)
        {
            DateTime d;
            return DateTime.TryParseExact(Convert.ToString(value), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }
    }

    public static class ManagerT2ESBMsg
    {
        /// <summary>Key and fields of the unlock request head.</summary>
        public const string keyEximgrade = "VT800";

        public static readonly Dictionary<string, string> dicEximgrade = new Dictionary<string, string> { { "MessageType", "Unlock" } };
    }

    public class TradeManagerInMemory
    {
        /// <summary>Lock fields of the unlock body (none kept in memory: empty).</summary>
        public Dictionary<string, string> UnlockBodyDic(decimal unlockedAmount)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>Sends the unlock of the request head (key: the function); msg is the server's text.</summary>
        public bool SendUnlockquest(string key, Dictionary<string, string> request, Dictionary<string, Dictionary<string, string>> t2Message,
            Dictionary<string, Dictionary<string, string>> body, out string msg)
        {
            IT2ESBMessage answer = ContinuousChannel.Send(int.Parse(key), new Dictionary<string, object>
            {
                { "fund_account", request.ContainsKey("AccountType") ? request["AccountType"] : "" },
                { "serial_no", request.ContainsKey("LockedNo") ? request["LockedNo"] : "" },
                { "unlock_amount", request.ContainsKey("UnLockedAmount") ? request["UnLockedAmount"] : "0" },
            }, out _);
            msg = answer.IsSuccess ? "解锁成功" : answer.ErrorInfo;
            return answer.IsSuccess;
        }
    }
}

namespace COM.DALProvider
{
    public static class DataTransform
    {
        public static Dictionary<string, string> ConvertToDictionary(Dictionary<string, string> source)
        {
            return new Dictionary<string, string>(source);
        }
    }
}

namespace SystemModelNameSpace
{
    public static class DicMenuCodeCollection
    {
        /// <summary>Menu codes → function: unlock with long and short, with none, with one of them.</summary>
        public static readonly Dictionary<string, string> DicCodeParam = new Dictionary<string, string>
        {
            { "VM_9002", "301551" }, { "VM_9008", "301551" }, { "VM_9009", "301551" },
        };
    }
}

namespace COM.Model
{
    public static class UnitContents
    {
        public const string Buy = "买入";
        public const string Sale = "卖出";
    }
}
