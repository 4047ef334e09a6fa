/*
 * Serves the lock record page. QueryFun dispatches on a request name to account queries,
 * unlocking, lock and unlock record queries or a reload of the state lists, and raises
 * RefreshFinished after each case. Lock queries go through QueryLocks, which sends synchronously
 * and hands the message and table to a callback. Unlock queries go through QueryUnLocks, which
 * decides from the shape of the key whether it is an account or a lock number. State lists come
 * from the fixed cacheStates table, and text-to-code conversions search dicLock or dicUnLock by
 * value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using COM.Model;
using COM.Msg;
using DB.MSSQL;
using Privirio.Continuous.T2;
using TORREBEX.Communication;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 锁仓记录: 锁定查询 (305638), 解锁查询 (301552), 解锁 (301551)
    /// </summary>
    public partial class LockRecordViewModel
    {
        /// <summary>
        /// 状态字典: 编码 → 显示文本
        /// </summary>
        private static readonly Dictionary<string, string[][]> cacheStates = new Dictionary<string, string[][]>
        {
            ["HOLD_LOCK_STATE"] = new[] { new[] { "0", "已锁定" }, new[] { "2", "部分解锁" }, new[] { "1", "已解锁" } },
            ["HOLD_UNLOCK_STATE"] = new[] { new[] { "1", "解锁成功" } },
        };

        /// <summary>
        /// 买卖方向: 编码 → 文本
        /// </summary>
        private readonly Dictionary<string, string> dicTradeSide = new Dictionary<string, string> { { "1", "买入" }, { "2", "卖出" } };

        public Dictionary<string, string> DicTradeSide
        {
            get { return dicTradeSide; }
        }

        /// <summary>
        /// 当前交易账户: 账号, 可解锁数量, 市场
        /// </summary>
        public TTAccountInfo CurTTAccountInfo { get; set; }

        public class TTAccountInfo
        {
            public string AC_TA_NO { get; set; }

            public decimal CanUnLockAmount { get; set; }

            public string CanUnLockMarket { get; set; }
        }

        /// <summary>
        /// 页面的功能调用: 账户查询, 解锁, 锁定/解锁记录查询, 状态重载, 清空; 完成后通知刷新结束
        /// </summary>
        public void QueryFun(object request, string name)
        {
            // Each case casts request to the entity type its case expects; a request of another
            // type makes the cast throw before RefreshFinished is raised.
            switch (name)
            {
                case "TT_ACC_BEFORE_RT_LOCK":
                    QueryAccount(((ClientEntities.FUN_TT_ACC_BEFORE_RT_LOCK_C)request).QryPara.SearchKey);
                    break;
                case "FUN_CHECK_RECORD":
                    RequestEntities.FUN_CHECK_RECORD_Q q = ((ClientEntities.FUN_CHECK_RECORD_C)request).QryPara;
                    string msg;
                    // Unlocks the entered amount against the lock number last set from the grid
                    // selection, or against an empty number if none is set.
                    UnLockHold(q.AC_TA_NO, q.SL_VO, LockedNo ?? "", out msg);
                    // Success is judged from the message text: only a message ending in "成功" is
                    // shown as info.
                    MessageShow.Message(msg, msg.EndsWith("成功") ? MsgBoxButton.Info : MsgBoxButton.Error, "解锁: ");
                    // Re-queries the account so the unlockable amount reflects the unlock.
                    QueryAccount(q.AC_TA_NO);
                    break;
                case "FUN_LOCK_REDORD":
                    QueryLocks(((ClientEntities.FUN_TT_ACC_BEFORE_RT_LOCK_C)request).QryPara.SearchKey, "", "", CallbackLockListQuery);
                    break;
                case "FUN_CACHE_TOYALAB":
                    GetLockedStatus();
                    RefreshData();
                    break;
                case "TT_ACC_BEFORE_RT_UNLOCK":
                    QueryUnLocks(((ClientEntities.FUN_TT_ACC_BEFORE_RT_UNLOCK_C)request).QryPara.SearchKey, "");
                    break;
                default:
                    RefreshData();
                    break;
            }
            // Runs after every case, including the default, so the page's one-shot handler
            // re-enables its controls.
            OnRefreshFinished();
        }

        /// <summary>
        /// 账户的可解锁数量 (其锁定未解部分之和)
        /// </summary>
        private void QueryAccount(string tradeAccount)
        {
            QueryLocks(tradeAccount, "", "", (msg, dt) =>
            {
                // Sums nnot_release_namount over all returned rows; rows of 30 and 20 give 50, and
                // a null table gives 0.
                decimal locked = dt == null ? 0m : dt.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["nnot_release_namount"]));
                // A failed query clears the account number but still stores the sum;
                // CanUnLockMarket is always "2".
                CurTTAccountInfo = new TTAccountInfo { AC_TA_NO = msg.IsSuccess ? tradeAccount : "", CanUnLockAmount = locked, CanUnLockMarket = "2" };
            });
        }

        /// <summary>
        /// Passes both the message and the table to callback, which decides how to treat a failed
        /// message.
        /// </summary>
        private static void QueryLocks(string tradeAccount, string lockedNo, string status, OnReceivedDataTableDelegate callback)
        {
            DataTable dt;
            // A null account is sent as an empty string; lockedNo and status are sent as given.
            IT2ESBMessage msg = ContinuousChannel.Send(T2FuncCons.QueryLock,
                new Dictionary<string, object> { { "fund_account", tradeAccount ?? "" }, { "serial_no", lockedNo }, { "status", status } }, out dt);
            callback(msg, dt);
        }

        /// <summary>
        /// 连续交易账户的锁定记录 (按锁仓指令号, 状态)
        /// </summary>
        private void QueryLockRecord(string lockedNo, string status)
        {
            // Sends an empty account, so only lockedNo and status act as filters.
            QueryLocks("", lockedNo, status, CallbackLockListQuery);
        }

        /// <summary>
        /// 解锁记录 (按交易账户或锁仓指令号, 状态)
        /// </summary>
        private void QueryUnLockRecord(string key, string status)
        {
            QueryUnLocks(key, status);
        }

        private void QueryUnLocks(string key, string status)
        {
            // Only a key of exactly six digits counts as an account: "123456" fills fund_account,
            // while "12345" or "A12345" fills lock_no. A null or empty key sends both fields
            // empty.
            bool isAccount = !string.IsNullOrEmpty(key) && key.All(char.IsDigit) && key.Length == 6;
            DataTable dt;
            IT2ESBMessage msg = ContinuousChannel.Send(T2FuncCons.QueryUnLock, new Dictionary<string, object>
            {
                { "fund_account", isAccount ? key : "" }, { "lock_no", isAccount ? "" : key ?? "" }, { "status", status },
            }, out dt);
            // The result goes to CallbackUnLockListQuery whether or not the query succeeded.
            CallbackUnLockListQuery(msg, dt);
        }

        private void QueryUnLockHoldPosition(string tradeAccount, decimal lockedAmount, string lockedNo, out string strMsg)
        {
            // Only strMsg reports the outcome to the caller.
            T2Service.UnLockPosition(tradeAccount, lockedAmount, lockedNo, null, null, out strMsg);
        }

        private DataTable GetCacheState(string name)
        {
            // Builds a table with two columns, value_member and display_member, from cacheStates;
            // an unknown name gives the columns with no rows.
            var dt = new DataTable(name);
            dt.Columns.Add("value_member");
            dt.Columns.Add("display_member");
            string[][] states;
            if (cacheStates.TryGetValue(name, out states))
            {
                foreach (string[] s in states)
                    dt.Rows.Add(s[0], s[1]);
            }
            return dt;
        }

        /// <summary>
        /// 状态文本 → 编码 ("全部" 或未知为空)
        /// </summary>
        private string ConvertEnumTextToEnumValue(string name, string text)
        {
            // Only HOLD_UNLOCK_STATE uses the unlock map; every other name uses dicLock.
            Dictionary<string, string> dic = name == "HOLD_UNLOCK_STATE" ? dicUnLock : dicLock;
            // The first pair with equal text wins; no match gives an empty string.
            return dic.FirstOrDefault(kv => kv.Value == text).Key ?? string.Empty;
        }

        /// <summary>
        /// 推送的锁定变化: 重新查询当前账户
        /// </summary>
        private void ProcessMessage(object message)
        {
            // Ignores the message content and only re-queries when a current account with a
            // non-empty number is set.
            if (CurTTAccountInfo != null && !string.IsNullOrEmpty(CurTTAccountInfo.AC_TA_NO))
                QueryAccount(CurTTAccountInfo.AC_TA_NO);
        }

        public new void RefreshCommand(object obj)
        {
            // Hides the inherited member of the same name and runs the base command with the same
            // parameter.
            base.RefreshCommand.Execute(obj);
        }

        /// <summary>
        /// 各表依次写成逗号分隔文件, 表前一行为标题
        /// </summary>
        private void ExportExcel(string title, List<ObtainListData> tables, string file)
        {
            // The title is the first line. Each table then adds a header line of column names and
            // one line per row, joined with commas, so a row of 1, "A", 2.5 becomes "1,A,2.5".
            var sb = new StringBuilder(title).AppendLine();
            foreach (ObtainListData get in tables)
            {
                // Each delegate is called once, at export time, to get its current table.
                DataTable dt = get();
                sb.AppendLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow r in dt.Rows)
                    sb.AppendLine(string.Join(",", r.ItemArray));
            }
            // Replaces any existing file and writes it as UTF-8.
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }
    }
}
