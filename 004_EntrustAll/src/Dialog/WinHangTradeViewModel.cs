/*
 * Drives the hang window. It keeps the current entry in a TradeHangModel, loads the product's hang
 * list into a DataView, and turns list rows back into order models for picking. Hanging and direct
 * picking report their outcome through the onClose callback on success and onFail on failure, both
 * passed in by the window. HangConvert builds the list table from a raw reply. As a side effect it
 * refills the static SpotHangTradeRecord.WTBHs with the user's own orders in state 2. Default
 * accounts per market are built once in the constructor and used whenever no explicit account is
 * shown. Revocation plans are only collected here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM.Model;
using COM.XmlOperate;
using PRIVIRIO.Controls.Dialog.Model;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    /// <summary>
    /// 挂牌窗口 (WinHangTrade) 的视图模型: 商品的挂牌列表 (007 QueryHangList), 挂牌 (007 SubmitHangEntrust),
    /// 摘牌 (HangDetailViewModel, 对手委托号), 撤单 (001 HangSubmitRevoke) 与定时撤单计划.
    /// </summary>
    public class WinHangTradeViewModel : ViewModelBase
    {
        private readonly Action<string> onClose;
        private readonly Action<string> onFail;
        private readonly List<HangDelistPlan> plans = new List<HangDelistPlan>();

        /// <summary>
        /// win is not used by this constructor.
        /// </summary>
        public WinHangTradeViewModel(object win, Stock stock, Action<string> onClose, Action<string> onFail)
        {
            this.onClose = onClose;
            this.onFail = onFail;
            TradeHang = new TradeHangModel { HangStock = stock };
            // 每个市场的默认账户: 该市场的第一个交易账户
            foreach (var account in CommDefine.Custom.Tradeaccounts)
            {
                // The first account of each market wins and later ones are skipped. Accounts whose
                // MarketID is not a number are ignored. For example, MarketIDs 1, 1, 2 give
                // defaults for market 1 (the first such account) and market 2.
                int market;
                if (int.TryParse(account.MarketID, out market) && !TradeHang.DefaultAccounts.Contains(market))
                    TradeHang.DefaultAccounts[market] = account;
            }
            // Without a stock, or without a default for its market, TradeAccount stays unset until
            // ShowTradeAccount or the view sets it.
            if (stock != null && TradeHang.DefaultAccounts.Contains(stock.MarketIndex))
                TradeHang.TradeAccount = TradeHang.DefaultAccounts[stock.MarketIndex].TradeAccount;
        }

        public TradeHangModel TradeHang { get; private set; }

        /// <summary>挂牌列表 (表头见 HangTradeRecordField)</summary>
        public DataView HangData
        {
            get { return GetValue(() => HangData); }
            set { SetValue(() => HangData, value); }
        }

        public bool IsNumKeyBoardShow { get; set; }

        /// <summary>数量框的值 (即挂单/摘牌数量)</summary>
        public decimal NumLotAmount
        {
            get { return TradeHang.HangAmount; }
            // Writes through to TradeHang, so Hang and Pick see the typed amount without any
            // copying.
            set { TradeHang.HangAmount = value; OnPropertyChanged("NumLotAmount"); }
        }

        /// <summary>显示 (bShow) 指定账户作为委托账户, 否则回到商品市场的默认账户</summary>
        public void ShowTradeAccount(TradeHangModel hang, string tradeAccount, bool bShow)
        {
            // An empty account with bShow true also falls back to the market default. If there is
            // no default either, the previous account stays.
            if (bShow && !string.IsNullOrEmpty(tradeAccount))
                hang.TradeAccount = tradeAccount;
            else if (hang.HangStock != null && hang.DefaultAccounts.Contains(hang.HangStock.MarketIndex))
                hang.TradeAccount = hang.DefaultAccounts[hang.HangStock.MarketIndex].TradeAccount;
        }

        public void ChangeStock(Stock stock)
        {
            TradeHang.HangStock = stock;
            // The list is reloaded for the new product, using the current TradeAccount.
            LoadHangTradeData();
        }

        /// <summary>查询商品的挂牌列表 (所有账户未成交的挂牌)</summary>
        public void LoadHangTradeData()
        {
            if (TradeHang.HangStock == null)
                return;
            // Each reply replaces HangData wholesale, which the window watches to rebind its grid.
            // Converting the reply also rewrites SpotHangTradeRecord.WTBHs.
            Privirio.Trade.HangT2.T2Func.QueryHangList(TradeHang.HangStock.ProdCode, TradeHang.TradeAccount, 0, "", 0, 0, 0,
                (msg, dt) => HangData = HangConvert.ToRecordTable(dt).DefaultView);
        }

        /// <summary>挂牌: bs 1 买 2 卖, 价格与数量为 TradeHang 的</summary>
        public bool Hang(string bs, out string result)
        {
            // A null stock sends an empty code instead of throwing. The int cast truncates the
            // amount, for example 150.7 becomes 150.
            bool ok = Privirio.Trade.HangT2.T2Func.SubmitHangEntrust(TradeHang.TradeAccount, TradeHang.HangStock == null ? "" : TradeHang.HangStock.ProdCode,
                (int)TradeHang.HangAmount, TradeHang.HangPrice, bs, "1", "1", string.Empty, string.Empty, out result, out _);
            // The outcome goes to the window's callbacks before the method returns.
            Done(ok, result);
            return ok;
        }

        /// <summary>直接摘牌 (不经确认窗口): 以 TradeHang 的账户与数量 (为 0 时全部剩余数量) 摘这一挂牌</summary>
        public bool Pick(HangTradeModel model, out string result)
        {
            // The detail starts from the listing's remaining amount. The pick is made with the
            // window's account instead of the account in the row.
            var detail = new HangDetailViewModel(null, model, false, 0) { TradeAccount = TradeHang.TradeAccount };
            // Only a positive typed amount replaces the remaining amount, so 0 picks all that
            // remains.
            if (TradeHang.HangAmount > 0)
                detail.Amount = TradeHang.HangAmount;
            bool ok = detail.Submit(out result);
            Done(ok, result);
            return ok;
        }

        private void Done(bool ok, string result)
        {
            if (ok)
                onClose(result);
            else
                onFail(result);
        }

        /// <summary>挂牌列表一行对应的挂单</summary>
        public HangTradeModel GetHangTradeModel(DataRow row)
        {
            // The row must come from a HangConvert.ToRecordTable table, since Field<T> needs these
            // columns with these types. The int cast truncates the remaining amount, for example
            // 12.5 becomes 12.
            return new HangTradeModel
            {
                EntrustNo = row.Field<string>(HangTradeRecordField.__hangOrderNum),
                TradeAccount = row.Field<string>(HangTradeRecordField.__account),
                StockCode = row.Field<string>(HangTradeRecordField.__code),
                StockName = row.Field<string>(HangTradeRecordField.__name),
                EntrustBs = row.Field<string>(HangTradeRecordField.__bs),
                Price = row.Field<decimal>(HangTradeRecordField.__price),
                Amount = (int)row.Field<decimal>(HangTradeRecordField.__rest)
            };
        }

        /// <summary>撤销本用户账户的这些挂牌; 其他账户的编号略过</summary>
        public void DelistBatch(string[] entrustNos)
        {
            // Only numbers present in the current list can be revoked, because the account and
            // code come from its rows. With no list loaded, every number is skipped.
            DataTable table = HangData == null ? null : HangData.Table;
            foreach (string no in entrustNos)
            {
                DataRow row = table == null ? null : table.AsEnumerable().FirstOrDefault(r => r.Field<string>(HangTradeRecordField.__hangOrderNum) == no);
                string account = row == null ? null : row.Field<string>(HangTradeRecordField.__account);
                // Numbers not found, or belonging to accounts the user does not hold, are skipped
                // without any message.
                if (account == null || !CommDefine.Custom.Tradeaccounts.Any(a => a.TradeAccount == account))
                    continue;
                string error = string.Empty;
                // Each failure is reported on its own, and the loop goes on with the next number.
                if (!Galriro.SpotSale.T2.T2Func.HangSubmitRevoke(account, no, ref error, row.Field<string>(HangTradeRecordField.__code)))
                    onFail(error);
            }
            // The list is reloaded once, after all attempts.
            LoadHangTradeData();
        }

        public void ModifyPlan(HangDelistPlan plan, bool repeat)
        {
            // Repeat is updated even for a plan that is already listed.
            plan.Repeat = repeat;
            // List.Contains uses default equality, which for HangDelistPlan is reference identity,
            // so the same object is stored only once.
            if (!plans.Contains(plan))
                plans.Add(plan);
        }

        public List<HangDelistPlan> GetValidAllDelistPlans()
        {
            // Adding to or removing from the returned copy leaves the stored list untouched; the
            // plan objects themselves are shared.
            return plans.ToList();
        }
    }

    /// <summary>挂牌窗口的委托输入</summary>
    public class TradeHangModel : ViewModelBase
    {
        public TradeHangModel()
        {
            DefaultAccounts = new DefaultAccountCollection();
        }

        public Stock HangStock
        {
            get { return GetValue(() => HangStock); }
            set { SetValue(() => HangStock, value); }
        }

        public decimal HangPrice
        {
            get { return GetValue(() => HangPrice); }
            set { SetValue(() => HangPrice, value); }
        }

        public decimal HangAmount
        {
            get { return GetValue(() => HangAmount); }
            set { SetValue(() => HangAmount, value); }
        }

        /// <summary>委托账户</summary>
        public string TradeAccount
        {
            get { return GetValue(() => TradeAccount); }
            set { SetValue(() => TradeAccount, value); }
        }

        /// <summary>摘牌不经确认窗口直接委托</summary>
        public bool EnableTrade { get; set; }

        /// <summary>挂牌列表中先选中的一行</summary>
        public int PositionIndex
        {
            get { return GetValue(() => PositionIndex); }
            set { SetValue(() => PositionIndex, value); }
        }

        /// <summary>各市场 (Stock.MarketIndex) 的默认交易账户</summary>
        public DefaultAccountCollection DefaultAccounts { get; private set; }
    }

    public class DefaultAccountCollection : Dictionary<int, TradeAccountModel>
    {
        /// <summary>
        /// A named wrapper for ContainsKey, keyed by Stock.MarketIndex.
        /// </summary>
        public bool Contains(int market)
        {
            return ContainsKey(market);
        }
    }

    /// <summary>定时撤单计划: StartTime (HH:mm:ss) 起每 Interval 分钟撤销挂单中的委托</summary>
    public class HangDelistPlan
    {
        public bool Repeat { get; set; }
        public object ExecuteRefers { get; set; }
        public string StartTime { get; set; }
        public int Interval { get; set; }
        public int TaskType { get; set; }
        public int Second { get; set; }
    }

    /// <summary>挂牌列表的列名</summary>
    public static class HangTradeRecordField
    {
        /// <summary>
        /// These are the column names of the table built by ToRecordTable; GetHangTradeModel and
        /// DelistBatch read rows by them.
        /// </summary>
        public const string __hangOrderNum = "WTBH";
        public const string __hangOrderTime = "WTSJ";
        public const string __hangOrderState = "GDZT";
        public const string __code = "SPDM";
        public const string __name = "SPMC";
        public const string __bs = "MMLB";
        public const string __bsName = "MMFX";
        public const string __price = "WTJG";
        public const string __amount = "WTSL";
        public const string __rest = "SYSL";
        public const string __account = "JYZH";
        /// <summary>撤单按钮的标记: "1"+委托编号 (本用户的挂牌可撤), 否则 "0"+委托编号</summary>
        public const string __cancelTag = "CDBZ";
    }

    /// <summary>挂单状态 (委托状态) 的库值</summary>
    public static class COMField
    {
        /// <summary>
        /// Compared with entrust_status in ToRecordTable to select which of the user's own order
        /// numbers go into SpotHangTradeRecord.WTBHs.
        /// </summary>
        public const string __gdzt_2 = "2";
    }

    /// <summary>挂牌应答到挂牌列表的转换</summary>
    public static class HangConvert
    {
        /// <summary>
        /// Maps raw status values to display text for the state column.
        /// </summary>
        private static readonly Dictionary<string, string> states = new Dictionary<string, string>
        {
            { "2", "已挂牌" }, { "7", "部分摘牌" }, { "8", "已成交" }, { "5", "部撤" }, { "6", "已撤单" }
        };

        public static string OrderStateDislay(string dbValue)
        {
            string text;
            // Null or unknown values pass through unchanged, for example "9" is shown as "9".
            return dbValue != null && states.TryGetValue(dbValue, out text) ? text : dbValue;
        }

        public static string OrderDisplayToDbValue(string display)
        {
            // Reverse lookup by display text. Text that matches no entry is returned as it is, so
            // a raw value shown by OrderStateDislay maps back to itself.
            return states.Where(s => s.Value == display).Select(s => s.Key).FirstOrDefault() ?? display;
        }

        public static DataTable ToRecordTable(DataTable answer)
        {
            // The schema is built even for a null reply, so callers always get the same columns.
            var table = new DataTable("HangTrade");
            foreach (string c in new[] { HangTradeRecordField.__hangOrderNum, HangTradeRecordField.__hangOrderTime, HangTradeRecordField.__hangOrderState,
                HangTradeRecordField.__code, HangTradeRecordField.__name, HangTradeRecordField.__bs, HangTradeRecordField.__bsName, HangTradeRecordField.__account, HangTradeRecordField.__cancelTag })
                table.Columns.Add(c, typeof(string));
            foreach (string c in new[] { HangTradeRecordField.__price, HangTradeRecordField.__amount, HangTradeRecordField.__rest })
                table.Columns.Add(c, typeof(decimal));
            if (answer == null)
                return table;
            // Cleared only when a reply exists, so a null reply leaves the previous numbers in
            // place.
            SpotHangTradeRecord.WTBHs.Clear();
            foreach (DataRow r in answer.Rows)
            {
                // Missing columns read as empty text and unparsable numbers as 0, so a partial
                // reply still yields rows.
                Func<string, string> s = c => answer.Columns.Contains(c) ? Convert.ToString(r[c]) : string.Empty;
                Func<string, decimal> d = c => { decimal v; return decimal.TryParse(s(c), out v) ? v : 0m; };
                string no = s("entrust_no"), account = s("fund_account");
                // A row counts as the user's own when its fund account matches any configured
                // trade account.
                bool own = CommDefine.Custom.Tradeaccounts.Any(a => a.TradeAccount == account);
                if (own && s("entrust_status") == COMField.__gdzt_2)
                    SpotHangTradeRecord.WTBHs.Add(no);
                // Values follow the column order: the nine string columns, then price, amount and
                // rest. The cancel tag is 1 or 0 followed by the number. Rest is the entrust
                // amount minus the dealt and withdrawn amounts, for example 1000 − 300 − 200 =
                // 500. Any bs other than 1 is shown as sell.
                table.Rows.Add(no, s("entrust_time"), OrderStateDislay(s("entrust_status")), s("prod_code"), s("prod_name"), s("entrust_bs"),
                    s("entrust_bs") == "1" ? "买" : "卖", account, (own ? "1" : "0") + no,
                    d("entrust_price"), d("entrust_amount"), d("entrust_amount") - d("business_amount") - d("withdraw_amount"));
            }
            return table;
        }
    }

    /// <summary>本用户挂单中的委托编号 (最近一次挂牌列表), 批量撤单撤销它们</summary>
    public static class SpotHangTradeRecord
    {
        /// <summary>
        /// Shared by all hang windows and rewritten by each ToRecordTable call that has a reply.
        /// </summary>
        public static readonly List<string> WTBHs = new List<string>();
    }
}
