/*
 * Wraps each spot-trading T2 function in a static method that lays its request fields out as a
 * flat name, value, name, value list. Orders and cancels go through Submit, which sends
 * synchronously and turns a T2Exception into a null table plus an error text. Every query goes
 * through Send, which sends asynchronously and leaves the reply to the callback. Query is Send
 * with the account and paging fields put in front, so every paged request starts with
 * fund_account, position_str and request_num. Apart from reading GlobalData the class keeps no
 * state, so its methods can be called in any order.
 */
using System.Collections.Generic;
using System.Data;
using COM.Model;
using COM.T2;
using TORREBEX.Communication;

namespace Galriro.SpotSale.T2
{
    /// <summary>
    /// 现货交易 T2 请求: 按 T2FuncCons 的功能号和字段组包发送, 应答结果集交给回调或输出参数.
    /// 查询返回 false 表示请求未发出 (回调不会到来). 未带账号的请求用当前账号 GlobalData.Account.
    /// </summary>
    public static class T2Func
    {
        #region 委托/撤单

        /// <summary>
        /// 委托下单
        /// </summary>
        /// <param name="result">成功时为委托号提示, 失败时为错误信息</param>
        public static bool SubmitEntrust(string tradeAccount, string code, decimal amount, decimal price, string entrustProp, string entrustType, string entrustBs, out string result)
        {
            // Amount and price go into the field list as decimal objects, not as formatted
            // strings. If Submit fails, result already holds the error text it was given.
            DataTable dt = Submit(T2FuncCons.SubmitEntrust, "委托", out result,
                "fund_account", tradeAccount, "prod_code", code, "entrust_amount", amount, "entrust_price", price,
                "entrust_prop", entrustProp, "entrust_type", entrustType, "entrust_bs", entrustBs);
            // Success with no rows still returns true, but result then keeps whatever text
            // SyncSendT2 left in it, which may be empty. Only a non-empty table yields the
            // entrust_no message.
            if (dt != null && dt.Rows.Count > 0)
                result = "委托成功，委托号：" + dt.Rows[0]["entrust_no"];
            // The return depends only on whether a T2Exception was raised, not on how many rows
            // came back.
            return dt != null;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        public static bool SubmitRevoke(string tradeAccount, string entrustNo, out string result, string code = "")
        {
            // prod_code is always sent; with the default argument its value is the empty string.
            DataTable dt = Submit(T2FuncCons.SubmitCancel, "撤单", out result,
                "fund_account", tradeAccount, "entrust_no", entrustNo, "prod_code", code);
            // The success text repeats the caller's entrustNo rather than a value read from the
            // reply table.
            if (dt != null)
                result = "撤单成功，委托号：" + entrustNo;
            return dt != null;
        }

        /// <summary>
        /// 挂牌撤单
        /// </summary>
        public static bool HangSubmitRevoke(string tradeAccount, string entrustNo, ref string errorInfo, string code)
        {
            // Keeps the Submit path unchanged and only adapts its out string to the caller's ref
            // errorInfo.
            string result;
            bool ok = SubmitRevoke(tradeAccount, entrustNo, out result, code);
            // errorInfo is overwritten only on failure; on success the caller's existing value is
            // left as it was.
            if (!ok)
                errorInfo = result;
            return ok;
        }

        #endregion

        #region 查询

        /// <summary>
        /// 查询持仓
        /// </summary>
        public static bool QueryHold(string goodsMode, OnReceivedDataTableDelegate callback, int postionInt = 0)
        {
            // postionInt is passed through as position_str, so a caller pages by sending the start
            // position it wants.
            return Query(T2FuncCons.QueryHold, "查询持仓", callback, postionInt, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 查询销售方持仓
        /// </summary>
        public static bool QuerySellerHold(string goodsMode, OnReceivedDataTableDelegate callback, int postionInt = 0)
        {
            return Query(T2FuncCons.QuerySellerHold, "查询销售方持仓", callback, postionInt, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 查询资金
        /// </summary>
        public static bool QueryFunds(OnReceivedDataTableDelegate callback)
        {
            // Sends once without paging fields and always uses the session account.
            return Send(T2FuncCons.QueryAsset, "查询资金", callback, "fund_account", GlobalData.Account);
        }

        /// <summary>
        /// 查询资金及可用 (enable_balance_t)
        /// </summary>
        public static bool QueryInfo(string tradeAccount, string code, OnReceivedDataTableDelegate callback, string goodsMode)
        {
            // Uses the caller's tradeAccount, not GlobalData.Account, so another account can be
            // queried.
            return Send(T2FuncCons.QueryInfo, "查询资金信息", callback, "fund_account", tradeAccount, "prod_code", code, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 查询可委托量 (enable_buy / enable_sell)
        /// </summary>
        public static bool GetMaxEntrust(string tradeAccount, string code, decimal price, OnReceivedDataTableDelegate callback, string goodsMode)
        {
            // entrust_price travels as a decimal, the same way SubmitEntrust sends its price.
            return Send(T2FuncCons.GetMaxEntrust, "查询可委托量", callback, "fund_account", tradeAccount, "prod_code", code,
                "entrust_price", price, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 获取商品信息, code 为空时取全部
        /// </summary>
        public static bool GetGoodsInfo(string code, OnReceivedDataTableDelegate callback, string goodsMode)
        {
            // An empty code is still sent as prod_code with an empty value; the field is never
            // left out.
            return Send(T2FuncCons.QueryGoodInfo, "获取商品信息", callback, "prod_code", code, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 查询当前用户可交易该商品的账号
        /// </summary>
        public static bool GetGoodsAccount(string code, OnReceivedDataTableDelegate callback)
        {
            // Keyed by user_id instead of fund_account, so the reply lists accounts rather than
            // one account's data.
            return Send(T2FuncCons.QueryGoodsAccount, "查询商品交易账号", callback, "user_id", GlobalData.UserId, "prod_code", code);
        }

        /// <summary>
        /// 查询当日委托
        /// </summary>
        public static bool QueryTodayOrder(string sortField, OnReceivedDataTableDelegate callback, int postionInt = 0, string entrustBs = "", string entrustStatus = "")
        {
            // Empty direction and status filters are sent as empty strings, not dropped from the
            // request.
            return Query(T2FuncCons.QueryTodayOrder, "查询当日委托", callback, postionInt,
                "sort_field", sortField, "entrust_bs", entrustBs, "status_list", entrustStatus);
        }

        /// <summary>
        /// 查询历史成交
        /// </summary>
        public static bool QueryHistoryDeal(string startDate, string endDate, OnReceivedDataTableDelegate callback, string goodsMode, int postionInt)
        {
            // This overload and the next share one function number; they differ only in which
            // filters they send.
            return Query(T2FuncCons.QueryHistoryDeal, "查询历史成交", callback, postionInt,
                "begin_date", startDate, "end_date", endDate, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 查询历史成交 (按商品、买卖方向; queryType 同查询历史委托)
        /// </summary>
        public static bool QueryHistoryDeal(string startDate, string endDate, string prodCode, string entrustBs, OnReceivedDataTableDelegate callback, int queryType, int postionInt = 0)
        {
            // query_type goes out as an int, unlike the string dates next to it.
            return Query(T2FuncCons.QueryHistoryDeal, "查询历史成交", callback, postionInt,
                "begin_date", startDate, "end_date", endDate, "prod_code", prodCode, "entrust_bs", entrustBs, "query_type", queryType);
        }

        /// <summary>
        /// 查询历史委托
        /// </summary>
        public static bool QueryHistoryOrder(string startDate, string endDate, string prodCode, string entrustBs, OnReceivedDataTableDelegate callback, int queryType, int postionInt = 0)
        {
            return Query(T2FuncCons.QueryHistoryOrder, "查询历史委托", callback, postionInt,
                "begin_date", startDate, "end_date", endDate, "prod_code", prodCode, "entrust_bs", entrustBs, "query_type", queryType);
        }

        /// <summary>
        /// 查询交收
        /// </summary>
        public static bool QueryDelivery(string code, string startDate, string endDate, string goodsMode, OnReceivedDataTableDelegate callback, int postionInt)
        {
            return Query(T2FuncCons.QueryDelivery, "查询交收", callback, postionInt,
                "prod_code", code, "begin_date", startDate, "end_date", endDate, "goods_mode", goodsMode);
        }

        /// <summary>
        /// 查询中签
        /// </summary>
        public static bool QueryLuck(int startDate, int endDate, OnReceivedDataTableDelegate callback)
        {
            // Position is always 0 here, so only the first page of OnceQueryAmount rows can be
            // requested.
            return Query(T2FuncCons.QueryLuck, "查询中签", callback, 0, "begin_date", startDate, "end_date", endDate);
        }

        /// <summary>
        /// 查询配号
        /// </summary>
        public static bool QueryMatch(int startDate, int endDate, OnReceivedDataTableDelegate callback)
        {
            return Query(T2FuncCons.QueryMatch, "查询配号", callback, 0, "begin_date", startDate, "end_date", endDate);
        }

        /// <summary>
        /// 金融-配比-查询
        /// </summary>
        public static bool QueryFinance(string startDate, string endDate, OnReceivedDataTableDelegate callback)
        {
            // Dates are strings here, while QueryLuck and QueryMatch take them as ints.
            return Query(T2FuncCons.QueryFinance, "查询融资", callback, 0, "begin_date", startDate, "end_date", endDate);
        }

        /// <summary>
        /// 查询资金明细
        /// </summary>
        public static bool QueryFundsDetail(string startDate, string endDate, string prodCode, OnReceivedDataTableDelegate callback, int postionInt = 0)
        {
            return Query(T2FuncCons.QueryFundsDetail, "查询资金明细", callback, postionInt,
                "begin_date", startDate, "end_date", endDate, "prod_code", prodCode);
        }

        /// <summary>
        /// 查询结算单
        /// </summary>
        public static bool QueryStatement(string startDate, string endDate, OnReceivedDataTableDelegate callback)
        {
            // Goes through Send, not Query, so no position_str or request_num is added.
            return Send(T2FuncCons.QueryStatement, "查询结算单", callback, "fund_account", GlobalData.Account, "begin_date", startDate, "end_date", endDate);
        }

        /// <summary>
        /// 查询月结算单 (yyyyMM)
        /// </summary>
        public static bool QueryMoonthlyStatement(string startMonth, string endMonth, OnReceivedDataTableDelegate callback)
        {
            // Month bounds are sent under the same begin_date and end_date names as the daily
            // statement.
            return Send(T2FuncCons.MonthlyStatement, "查询月结算单", callback, "fund_account", GlobalData.Account, "begin_date", startMonth, "end_date", endMonth);
        }

        /// <summary>
        /// 查询配股 (可认购的配售)
        /// </summary>
        public static bool QueryConfirmAddition(string code, string shareholderAccount, string marketId, OnReceivedDataTableDelegate callback)
        {
            return Send(T2FuncCons.QueryConfirmAddition, "查询配股", callback, "fund_account", GlobalData.Account,
                "prod_code", code, "shareholder_account", shareholderAccount, "market_id", marketId);
        }

        /// <summary>
        /// 确认配股 (认购一笔配售), 应答为该账号的配售
        /// </summary>
        public static bool SubmitRation(string shareholderAccount, string code, string marketId, string serialNo, string operatorNo, OnReceivedDataTableDelegate callback)
        {
            // Every argument travels as a string, including serialNo and operatorNo.
            return Send(T2FuncCons.SubmitRation, "确认配股", callback, "fund_account", GlobalData.Account,
                "shareholder_account", shareholderAccount, "prod_code", code, "market_id", marketId, "serial_no", serialNo, "operator_no", operatorNo);
        }

        #endregion

        #region 发送

        /// <summary>
        /// 当前账号的分页查询, 每页 T2Data.OnceQueryAmount 条
        /// </summary>
        private static bool Query(int funcNo, string funcName, OnReceivedDataTableDelegate callback, int postionInt, params object[] fields)
        {
            // Example: QueryHold("1", cb, 40) sends fund_account, Account, position_str, 40,
            // request_num, OnceQueryAmount, goods_mode, "1", with the fixed fields first and the
            // caller's fields after them.
            var all = new List<object> { "fund_account", GlobalData.Account, "position_str", postionInt, "request_num", T2Data.OnceQueryAmount };
            all.AddRange(fields);
            return Send(funcNo, funcName, callback, all.ToArray());
        }

        /// <summary>
        /// 异步发送, fields 为 字段名, 值, 字段名, 值 ...
        /// </summary>
        private static bool Send(int funcNo, string funcName, OnReceivedDataTableDelegate callback, params object[] fields)
        {
            T2Exception ex = null;
            // ex is passed by ref but never read afterwards, so only the returned bool reports the
            // outcome.
            return T2Operate.AsyncSendT2(funcNo, funcName, T2Operate.Keys(fields), T2Operate.Values(fields), callback, ref ex);
        }

        /// <summary>
        /// 同步发送; 失败时返回 null, result 为错误信息
        /// </summary>
        private static DataTable Submit(int funcNo, string funcName, out string result, params object[] fields)
        {
            T2Exception ex = null;
            // result must be set before the call because an out parameter cannot be passed on by
            // ref unassigned.
            result = string.Empty;
            DataTable dt = T2Operate.SyncSendT2(funcNo, funcName, T2Operate.Keys(fields), T2Operate.Values(fields), ref ex, ref result);
            // Any raised exception discards the table, even a non-null one, so callers see failure
            // only as null, while result keeps the text SyncSendT2 wrote.
            return ex == null ? dt : null;
        }

        #endregion
    }
}
