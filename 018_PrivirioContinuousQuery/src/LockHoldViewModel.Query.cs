/*
 * Queries holdings and lock records for the continuous trading account, submits locks and keeps a
 * lazily filled cache of goods rows. QueryHoldInfo and QueryLockInfo first make sure the side and
 * status maps exist by calling RefreshCurrent, then send their query. Lock rows are mapped to
 * LockModel, and the side code is turned into text through dicHold. SubmitToLock takes the goods
 * code from the selected hold, else the selected lock, else GoodsCode. Goods, GetNameFromNumber,
 * GetUnitAmount and GetUnitString share one cache, so each code is queried at most once, even a
 * code that returns no row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using COM.Model;
using COM.Msg;
using COM.TQ;
using Privirio.Continuous.T2;
using Privirio.Continuous.T2.Enum;
using Privirio.Continuous.T2.Model;
using TORREBEX.Communication;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 持仓锁定: 持仓与锁单查询, 提交锁定 (301550)
    /// </summary>
    public partial class LockHoldViewModel
    {
        /// <summary>
        /// 商品信息 (代码 → 商品行), 查询后留用
        /// </summary>
        private readonly Dictionary<string, DataRow> goods = new Dictionary<string, DataRow>();

        /// <summary>
        /// 查询用的交易账号 (连续交易账号) 与批次号
        /// </summary>
        private string mAccount
        {
            // Read from BasicInfo.TradeAccount on every access, not stored.
            get { return BasicInfo.TradeAccount; }
        }

        private string mBatchNo = string.Empty;

        /// <summary>
        /// 锁单状态下拉的项: 全部与各状态文本
        /// </summary>
        public List<string> LockedStatusDomainModel
        {
            get
            {
                // The status list is built lazily: the first read triggers RefreshCurrent.
                if (ListLockedStatus == null)
                    RefreshCurrent();
                return ListLockedStatus;
            }
        }

        /// <summary>
        /// 锁单列表
        /// </summary>
        public ObservableCollection<LockModel> LockList
        {
            get { return lockList; }
            set { SetValue(() => LockList, ref lockList, value); }
        }

        private ObservableCollection<LockModel> lockList;

        /// <summary>
        /// 最近一次提交的结果
        /// </summary>
        public bool LockResult { get; set; }

        public LockFromOptionEnum LockFrom { get; set; }

        public FunctionalBlockEnum FunctionalBlock { get; set; }

        public HoldModel HoldModelSelected { get; set; }

        public LockModel LockedModelSelected { get; set; }

        /// <summary>
        /// 采购预计交收量
        /// </summary>
        public string PPlan
        {
            // PPlan and SPlan are other names for PurchasePlan and SalePlan; reading or writing
            // either name touches the same value.
            get { return PurchasePlan; }
            set { PurchasePlan = value; }
        }

        /// <summary>
        /// 销售预计交收量
        /// </summary>
        public string SPlan
        {
            get { return SalePlan; }
            set { SalePlan = value; }
        }

        /// <summary>
        /// 持仓查询 (方向为下拉所选文本, 空为全部)
        /// </summary>
        public void QueryHoldInfo(string userAccount, string pMarketId, string sMarketId, string goodsCode, object holdBs)
        {
            // dicHold is needed for the side text mapping, so it is loaded on first use.
            if (dicHold == null)
                RefreshCurrent();
            GoodsCode = goodsCode;
            // A null direction selection becomes Define.ALL.
            HoldQuery(holdBs == null ? Define.ALL : holdBs.ToString(), goodsCode);
        }

        /// <summary>
        /// 锁单查询: 连续交易账号的锁定记录 (标的, 状态文本)
        /// </summary>
        public void QueryLockInfo(string userAccount, string pMarketId, string sMarketId, string goodsCode, object status)
        {
            if (dicLock == null)
                RefreshCurrent();
            // Turns the selected status text back into its code by searching the values of
            // dicLock. A text with no match, or a null selection, gives an empty code, which is
            // then sent as the status filter.
            string code = dicLock.FirstOrDefault(kv => kv.Value == (status as string)).Key ?? string.Empty;
            DataTable dt;
            // A null goodsCode is sent as an empty string.
            IT2ESBMessage msg = ContinuousChannel.Send(T2FuncCons.QueryLock,
                new Dictionary<string, object> { { "fund_account", mAccount }, { "prod_code", goodsCode ?? "" }, { "status", code } }, out dt);
            // On failure the error is shown and LockList keeps its previous contents.
            if (!msg.IsSuccess)
            {
                MessageShow.Message(msg.ErrorInfo, MsgBoxButton.Error, "锁单查询失败: ");
                return;
            }
            // Replaces the whole collection through the setter. A side code found in dicHold is
            // shown as its text, otherwise as the raw code. amount and frozen_amount are cast
            // directly to decimal, and the lock time joins init_date and init_time with one space.
            LockList = new ObservableCollection<LockModel>(dt.Rows.Cast<DataRow>().Select(r => new LockModel
            {
                LockNo = r["serial_no"].ToString(),
                TradeAccount = r["fund_account"].ToString(),
                GoodsCode = r["prod_code"].ToString(),
                GoodsName = r["prod_name"].ToString(),
                LockType = dicHold.ContainsKey(r["side"].ToString()) ? dicHold[r["side"].ToString()] : r["side"].ToString(),
                LockAmount = (decimal)r["amount"],
                CanLockQty = (decimal)r["frozen_amount"],
                Status = r["status"].ToString(),
                LockTime = r["init_date"] + " " + r["init_time"],
            }));
        }

        /// <summary>
        /// 提交锁定: 所选持仓 (或锁单) 的商品, 数量; 结果提示
        /// </summary>
        public bool SubmitToLock(decimal? amount)
        {
            // A selected hold wins over a selected lock; with neither, the last queried GoodsCode
            // is used.
            string code = HoldModelSelected != null ? HoldModelSelected.GoodsCode : LockedModelSelected != null ? LockedModelSelected.GoodsCode : GoodsCode;
            string msg;
            // A null amount is submitted as 0.
            bool ok = LockHold(mAccount, code, amount.GetValueOrDefault(), out msg);
            // The same server message is shown, as info on success or as an error otherwise.
            MessageShow.Message(msg, ok ? MsgBoxButton.Info : MsgBoxButton.Error);
            return ok;
        }

        /// <summary>
        /// Looks up the cache by code, with null treated as the empty key. On a miss it queries the
        /// goods once and stores the row even when it is null, so an unknown code is not queried
        /// again.
        /// </summary>
        private DataRow Goods(string code)
        {
            DataRow row;
            if (!goods.TryGetValue(code ?? "", out row))
            {
                DataTable dt;
                // Only the returned table is used; a null table leaves the row null.
                ContinuousChannel.Send(T2FuncCons.QueryGoodsInfo, new Dictionary<string, object> { { "fund_account", null }, { "prod_code", code ?? "" } }, out dt);
                // Compares against code itself, so a null code never matches a row.
                row = dt == null ? null : dt.Rows.Cast<DataRow>().FirstOrDefault(r => r["prod_code"].ToString() == code);
                goods[code ?? ""] = row;
            }
            return row;
        }

        /// <summary>
        /// 商品代码 → 名称
        /// </summary>
        private string GetNameFromNumber(string code, string kind)
        {
            DataRow row = Goods(code);
            // Unknown goods fall back to the code itself as the name.
            return row == null ? code : row["prod_name"].ToString();
        }

        /// <summary>
        /// 每手数量 (商品的交易单位, 无则 1)
        /// </summary>
        private decimal GetUnitAmount(string code)
        {
            DataRow row = Goods(code);
            // Without a row or an exchange_unit column the unit is 1; otherwise the column is cast
            // to decimal.
            decimal unit = row == null || !row.Table.Columns.Contains("exchange_unit") ? 1m : (decimal)row["exchange_unit"];
            // Zero or negative units also become 1, so the result is always positive; for example
            // 0 gives 1 and 25 stays 25.
            return unit > 0 ? unit : 1m;
        }

        /// <summary>
        /// 数量单位的文字 (商品无单位时为空)
        /// </summary>
        private string GetUnitString(string code)
        {
            DataRow row = Goods(code);
            // Gives an empty string when the goods row or its unit column is missing.
            return row == null || !row.Table.Columns.Contains("unit") ? string.Empty : row["unit"].ToString();
        }

        /// <summary>
        /// 持仓可否解锁: 每行皆可 (调用处不给出行; 解锁数量由服务端按锁定记录核对)
        /// </summary>
        private bool CanUnLock()
        {
            return true;
        }
    }
}
