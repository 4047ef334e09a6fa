/*
 * Loads lock or hold details for the detail window, matches the user's selected rows to the buy
 * and sell amounts, and unlocks the matched lock rows. Each QueryLockPositionDetail call appends
 * its list to shownDetails, and ProcessYcControl searches those lists newest first and fills
 * picked, which execute consumes. The calls must therefore come in the order query, then
 * ProcessYcControl, then execute. picked is cleared only at the start of a new match or after
 * every unlock succeeds.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Comm;
using COM.Model;
using Privirio.Continuous.T2;
using TORREBEX.Communication;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 明细表: 可解锁的锁定明细 / 可锁定的持仓明细, 按明细解锁 (301551)
    /// </summary>
    public partial class PlanDetailedViewModel
    {
        /// <summary>
        /// 最近一次查询的明细 (窗口的两张表)
        /// </summary>
        private readonly List<List<HoldDetailModel>> shownDetails = new List<List<HoldDetailModel>>();

        /// <summary>
        /// 解锁类型: 文本 → 编码
        /// </summary>
        private static readonly Dictionary<string, string> controlTypes = new Dictionary<string, string> { { "买单解锁", "1" }, { "卖单解锁", "2" } };

        /// <summary>
        /// 明细查询: lockPosition 为假时是连续交易账号未解完的锁定 (数量为未解锁数), 为真时是可锁定的持仓 (数量为可用数)
        /// </summary>
        public List<HoldDetailModel> QueryLockPositionDetail(string marketId, bool lockPosition)
        {
            DataTable dt;
            // No filter parameters are sent; lockPosition only chooses between the hold query and
            // the lock query.
            IT2ESBMessage msg = ContinuousChannel.Send(lockPosition ? T2FuncCons.QueryHold : T2FuncCons.QueryLock, new Dictionary<string, object>(), out dt);
            // A failed query or a null table gives an empty list, which is still added to
            // shownDetails.
            IEnumerable<DataRow> rows = msg.IsSuccess && dt != null ? dt.Rows.Cast<DataRow>() : new DataRow[0];
            // Drops rows whose quantity is zero or negative; the quantity is enable_amount for
            // holds and frozen_amount for locks. innerBondCode holds the lock serial_no for locks,
            // which execute later sends as the lock number, and the goods code for holds.
            List<HoldDetailModel> list = rows.Where(r => (decimal)r[lockPosition ? "enable_amount" : "frozen_amount"] > 0).Select(r => new HoldDetailModel
            {
                MarketID = marketId,
                TradeAccount = r["fund_account"].ToString(),
                GoodsCode = r["prod_code"].ToString(),
                GoodsName = r["prod_name"].ToString(),
                depName = r["prod_name"].ToString(),
                holdDate = lockPosition ? string.Empty : r["init_date"].ToString(),
                innerBondCode = r[lockPosition ? "prod_code" : "serial_no"].ToString(),
                totalHoldAmount = (decimal)r[lockPosition ? "enable_amount" : "frozen_amount"],
            }).ToList();
            // Lists accumulate across queries and are never removed here, so older lists remain
            // candidates for matching.
            shownDetails.Add(list);
            return list;
        }

        /// <summary>
        /// 所选明细 (scope 1, 数量大于 0) 记入买/卖两表 (键为行号): 买表是所选合计等于买方数量的明细表, 卖表是等于卖方数量的另一张 (取最近查询的)
        /// </summary>
        public bool ProcessYcControl(decimal purchaseAmount, decimal saleAmount, Dictionary<int, decimal> listP, Dictionary<int, decimal> listS, string marketId)
        {
            // Starts a fresh selection; listP and listS are not cleared here.
            picked.Clear();
            List<HoldDetailModel> purchase = null;
            // Searches the newest list first. The first list whose selected total equals
            // purchaseAmount becomes the buy list. Otherwise a list whose total equals saleAmount
            // fills listS, but only while listS is empty. With totals 100 (newest) and 60, buy 100
            // and sell 60, the newest list is the buy list and the older one the sell list. If
            // both amounts are 100, the newest still goes to buy and the older to sell.
            foreach (List<HoldDetailModel> rows in Enumerable.Reverse(shownDetails))
            {
                // amount.Value always has a value here because Selected passes only rows with an
                // amount above zero.
                decimal sum = rows.Where(Selected).Sum(r => r.amount.Value);
                if (purchase == null && purchaseAmount > 0 && sum == purchaseAmount)
                {
                    purchase = rows;
                    Pick(rows, listP);
                }
                else if (saleAmount > 0 && sum == saleAmount && listS.Count == 0)
                {
                    Pick(rows, listS);
                }
            }
            // True when at least one row was picked for either side.
            return picked.Count > 0;
        }

        /// <summary>
        /// 所选的明细及其解锁数量
        /// </summary>
        private readonly List<KeyValuePair<HoldDetailModel, decimal>> picked = new List<KeyValuePair<HoldDetailModel, decimal>>();

        private static bool Selected(HoldDetailModel row)
        {
            // A row counts only when scope is 1 and its amount is above zero; a null amount counts
            // as 0.
            return row.scope == 1 && row.amount.GetValueOrDefault() > 0;
        }

        private void Pick(List<HoldDetailModel> rows, Dictionary<int, decimal> list)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (Selected(rows[i]))
                {
                    // Keys are row indexes within that list, so selected rows 0 and 3 give keys 0
                    // and 3.
                    list[i] = rows[i].amount.Value;
                    picked.Add(new KeyValuePair<HoldDetailModel, decimal>(rows[i], rows[i].amount.Value));
                }
            }
        }

        public string GetControlTypeDictionaryValues(string text)
        {
            string code;
            // Unknown text gives an empty code.
            return controlTypes.TryGetValue(text, out code) ? code : string.Empty;
        }

        /// <summary>
        /// 执行解锁: 所选各明细 (锁定单) 解锁其数量; 第一条失败即停止, message 为服务端信息
        /// </summary>
        public bool execute(ControlDetailIn controlIn, ref string message, string code)
        {
            foreach (KeyValuePair<HoldDetailModel, decimal> p in picked)
            {
                // Unlocks each picked row on T2Service.Account with its picked amount and its
                // innerBondCode as the lock number. Each call overwrites message, so it ends with
                // the text of the last call. The first failure returns false at once and leaves
                // picked as it is.
                if (!T2Service.UnLockPosition(T2Service.Account, p.Value, p.Key.innerBondCode, null, null, out message))
                    return false;
            }
            // Reached only after every row succeeded.
            picked.Clear();
            return true;
        }
    }
}
