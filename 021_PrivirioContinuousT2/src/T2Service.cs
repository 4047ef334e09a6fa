/*
 * Wraps numbered back-end trading functions as static calls: each public method picks a function
 * number from T2FuncCons, lays out its request as alternating field-name and value arguments, and
 * passes them to one of three private senders. Send posts asynchronously, and the reply table
 * reaches the caller's OnReceivedDataTableDelegate. Submit waits for the reply and returns the
 * table or null, with a message in an out string. Sync is Submit with that message dropped.
 * Requests with no account argument use the Account property, read afresh on each call, and lists
 * of hold or lock details travel as XML bytes built by Pack.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using COM.Model;
using COM.T2;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.T2
{
	/// <summary>
	/// T2业务服务类: 按 T2FuncCons 的功能号组包发送, 应答结果集交给回调或输出参数;
	/// 提交失败时 result 为错误信息. 未带账号的请求用连续交易账号 Account.
	/// </summary>
	public class T2Service
	{
		/// <summary>
		/// 连续交易账号 (市场 2): 会话账户表 GlobalData.TradeAccountList 中的 (登录时填写); 没有时为当前账号 GlobalData.Account
		/// </summary>
		public static string Account
		{
			get
			{
				// Takes the first market "2" trade account whose TradeAccount is non-empty, so
				// entries with a blank account are skipped rather than returned.
				TradeAccountModel model = GlobalData.GetMarketTradeAccount("2").FirstOrDefault(a => !string.IsNullOrEmpty(a.TradeAccount));
				// When no such entry exists, the session account GlobalData.Account is used
				// instead.
				return model != null ? model.TradeAccount : GlobalData.Account;
			}
		}

		/// <summary>
		/// 关联账户获取
		/// </summary>
		public static string GetRelateAccount()
		{
			// The request is keyed by user id rather than fund account; a null table means the
			// synchronous call failed.
			DataTable dt = Sync(T2FuncCons.GetRelationAccount, "关联账户获取", "user_id", GlobalData.UserId);
			if (dt == null)
			{
				return null;
			}
			// Returns the first row whose fund_account differs from GlobalData.Account (the
			// session account, not the Account property); if every row matches or the table is
			// empty, the method returns null.
			foreach (DataRow row in dt.Rows)
			{
				if (row["fund_account"].ToString() != GlobalData.Account)
				{
					return row["fund_account"].ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// 客户资产查询
		/// </summary>
		/// <param name="strSettlementAccount"></param>
		/// <param name="callback"></param>
		public static bool QueryAsset(string strSettlementAccount, OnReceivedDataTableDelegate callback)
		{
			// The settlement account goes alongside the default fund account; the bool is whatever
			// the asynchronous send reports, and the data reach callback later.
			return Send(T2FuncCons.QueryAsset, "客户资产查询", callback, "fund_account", Account, "settlement_account", strSettlementAccount);
		}

		/// <summary>
		/// 持仓查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHold(OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.QueryHold, "持仓查询", callback, "fund_account", Account);
		}

		/// <summary>
		/// 持仓查询，今日建仓及历史持仓
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHold_HisAndToday(OnReceivedDataTableDelegate callback)
		{
			// Only the function number differs from QueryHold; the field set and the label passed
			// are the same.
			return Send(T2FuncCons.QueryHold_HisAndToday, "持仓查询", callback, "fund_account", Account);
		}

		/// <summary>
		/// 持仓明细查询
		/// </summary>
		/// <param name="holdbs"></param>
		/// <param name="goodsCode"></param>
		/// <param name="callback"></param>
		public static bool QueryHoldDetail(string holdbs, string goodsCode, OnReceivedDataTableDelegate callback)
		{
			// The side and product code are passed through exactly as given, next to the default
			// fund account.
			return Send(T2FuncCons.QueryHoldDetail, "持仓明细查询", callback, "fund_account", Account, "hold_bs", holdbs, "prod_code", goodsCode);
		}

		/// <summary>
		/// 锁定持仓明细查询
		/// </summary>
		/// <param name="holdbs"></param>
		/// <param name="goodsCode"></param>
		/// <param name="callback"></param>
		public static bool QueryHoldLock(string holdbs, string goodsCode, OnReceivedDataTableDelegate callback)
		{
			// Uses the lock query function with the same field layout as QueryHoldDetail.
			return Send(T2FuncCons.QueryLock, "锁定持仓明细查询", callback, "fund_account", Account, "hold_bs", holdbs, "prod_code", goodsCode);
		}

		/// <summary>
		/// 当日委托查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryTodayOrder(OnReceivedDataTableDelegate callback, int action_in)
		{
			return Send(T2FuncCons.QueryTodayOrder, "当日委托查询", callback, "fund_account", Account, "action_in", action_in);
		}

		/// <summary>
		/// 当日成交查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryTodayDeal(OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.QueryTodayDeal, "当日成交查询", callback, "fund_account", Account);
		}

		/// <summary>
		/// 当日成交汇总查询
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="callback"></param>
		public static bool QuerySummaryDeal(string tradeAccount, OnReceivedDataTableDelegate callback)
		{
			// Unlike most queries here, the fund account comes from the caller instead of the
			// Account property.
			return Send(T2FuncCons.QuerySummaryDeal, "当日成交汇总查询", callback, "fund_account", tradeAccount);
		}

		/// <summary>
		/// 当日委托查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryTodayOrder(OnReceivedDataTableDelegate callback, int action_in, int entrust_bs, string goods_code)
		{
			// entrust_bs values of zero or below are sent as an empty string, e.g. 0 becomes ""
			// while 2 becomes "2"; goods_code is passed as given.
			return Send(T2FuncCons.QueryTodayOrder, "当日委托查询", callback, "fund_account", Account, "action_in", action_in,
				"entrust_bs", entrust_bs > 0 ? entrust_bs.ToString() : "", "prod_code", goods_code);
		}

		/// <summary>
		/// 额度/出入金查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryQuotaInfo(OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.QueryQuotaInfo, "额度/出入金查询", callback, "fund_account", Account);
		}

		/// <summary>
		/// 拆分合同委托
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="codeFar"></param>
		/// <param name="amount"></param>
		/// <param name="price"></param>
		/// <param name="holdDetailNo"></param>
		/// <param name="entrustProp"></param>
		/// <param name="entrustWay"></param>
		/// <param name="entrustBS"></param>
		/// <param name="entrustTS"></param>
		/// <param name="closeOrder"></param>
		/// <param name="transMark"></param>
		/// <param name="result"></param>
		/// <param name="entrustNO"></param>
		public static bool SubmitEntrust_DetailChange(string tradeAccount, string code, string codeFar, decimal amount, decimal price, string holdDetailNo, string entrustProp, string entrustWay, string entrustBS, string entrustTS, string closeOrder, string transMark, out string result, out string entrustNO)
		{
			// Sends the near and far product codes together with the hold detail number; on
			// failure, result carries the message left by SyncSendT2.
			DataTable dt = Submit(T2FuncCons.SubmitEntrust, "拆分合同委托", out result,
				"fund_account", tradeAccount, "prod_code", code, "prod_code_far", codeFar, "entrust_amount", amount, "entrust_price", price,
				"hold_detail_no", holdDetailNo, "entrust_prop", entrustProp, "entrust_way", entrustWay, "entrust_bs", entrustBS,
				"entrust_ts", entrustTS, "close_order", closeOrder, "trans_mark", transMark);
			// On success, the entrust number is read from the first reply row; on failure,
			// entrustNO is null and result holds the error text.
			entrustNO = dt == null ? null : dt.Rows[0]["entrust_no"].ToString();
			return dt != null;
		}

		/// <summary>
		/// 委托报单
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="entrustTS"></param>
		/// <param name="entrustBS"></param>
		/// <param name="price"></param>
		/// <param name="amount"></param>
		/// <param name="result"></param>
		public static bool SubmitEntrust(string tradeAccount, string code, string entrustTS, string entrustBS, decimal price, decimal amount, List<DeliveryPlaceModelData> selectPlaceList, string transMark, out string result, int advanceDate = 0)
		{
			// Delegates to the netting overload with no counterparty: an empty opposite account
			// and opp_entrust_no 0, which that overload sends as an empty string.
			return SubmitEntrust(tradeAccount, string.Empty, 0m, code, entrustTS, entrustBS, price, amount, selectPlaceList, transMark, out result, advanceDate);
		}
		/// <summary>
		/// 持仓明细委托 (盘后转让): 按持仓序列报单, result 为应答信息
		/// </summary>
		public static bool SubmitEntrust(string tradeAccount, string code, string entrustTS, string entrustBS, decimal price, decimal amount, string holdDetailNo, List<DeliveryPlaceModelData> selectPlaceList, string transMark, int advanceDate, ref string result)
		{
			// Delivery places are joined by commas, e.g. values A and B give "A,B"; a null list
			// sends an empty string.
			string places = selectPlaceList == null ? string.Empty : string.Join(",", selectPlaceList.Select(a => a.Value));
			// result is a ref parameter, but Submit writes it as out, so any value the caller
			// passed in is overwritten before it is read.
			DataTable dt = Submit(T2FuncCons.SubmitEntrust, "委托报单", out result,
				"fund_account", tradeAccount, "prod_code", code, "entrust_ts", entrustTS, "entrust_bs", entrustBS, "entrust_price", price,
				"entrust_amount", amount, "hold_detail_no", holdDetailNo, "delivery_place", places, "trans_mark", transMark, "advance_date", advanceDate);
			if (dt != null)
			{
				// On success, the generic success text set by Submit is replaced by a message
				// carrying the entrust number from the first reply row.
				result = "委托成功，委托号：" + dt.Rows[0]["entrust_no"];
			}
			return dt != null;
		}

		/// <summary>
		/// 轧差委托报单
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="entrustTS"></param>
		/// <param name="entrustBS"></param>
		/// <param name="price"></param>
		/// <param name="amount"></param>
		/// <param name="result"></param>
		public static bool SubmitEntrust(string tradeAccount, string opp_trade_account, decimal opp_entrust_no, string code, string entrustTS, string entrustBS, decimal price, decimal amount, List<DeliveryPlaceModelData> selectPlaceList, string transMark, out string result, int advanceDate = 0)
		{
			string places = selectPlaceList == null ? string.Empty : string.Join(",", selectPlaceList.Select(a => a.Value));
			// opp_entrust_no above zero is sent as its decimal text, while zero or less becomes an
			// empty string; this is how the plain overload sends no counterparty order.
			DataTable dt = Submit(T2FuncCons.SubmitEntrust, "委托报单", out result,
				"fund_account", tradeAccount, "prod_code", code, "entrust_ts", entrustTS, "entrust_bs", entrustBS,
				"entrust_price", price, "entrust_amount", amount, "delivery_place", places, "trans_mark", transMark,
				"advance_date", advanceDate, "opp_fund_account", opp_trade_account, "opp_entrust_no", opp_entrust_no > 0 ? opp_entrust_no.ToString() : "");
			if (dt != null)
			{
				result = "委托成功，委托号：" + dt.Rows[0]["entrust_no"];
			}
			return dt != null;
		}

		/// <summary>
		/// 申请锁定
		/// </summary>
		public static bool LockPosition(string tradeAccount, string goodsCode, decimal lockedAmount, List<HoldDetailModel> longLockPositionDetail, List<HoldDetailModel> shortLockPositionDetail, out string result)
		{
			// Each detail list is serialized into its own XML byte field, and a null list still
			// produces a table with columns and no rows.
			return Submit(T2FuncCons.LockPosition, "申请锁定", out result, "fund_account", tradeAccount, "prod_code", goodsCode,
				"amount", lockedAmount, "long_detail", Add2Pack(null, longLockPositionDetail), "short_detail", Add2Pack(null, shortLockPositionDetail)) != null;
		}

		/// <summary>
		/// 申请解锁
		/// </summary>
		public static bool UnLockPosition(string tradeAccount, decimal unLockedAmount, string lockedNo, List<LockedDetailModel> longUnLockPositionDetail, List<LockedDetailModel> shortUnLockPositionDetail, out string result)
		{
			// Identifies the lock by serial_no; UnLockPosition_new sends the same function keyed
			// by prod_code instead.
			return Submit(T2FuncCons.UnLockPosition, "申请解锁", out result, "fund_account", tradeAccount, "serial_no", lockedNo,
				"unlock_amount", unLockedAmount, "long_detail", AddPack(null, longUnLockPositionDetail), "short_detail", AddPack(null, shortUnLockPositionDetail)) != null;
		}
		/// <summary>
		/// 申请解锁
		/// </summary>
		public static bool UnLockPosition_new(string tradeAccount, decimal unLockedAmount, string goods_code, List<LockedDetailModel> longUnLockPositionDetail, List<LockedDetailModel> shortUnLockPositionDetail, out string result)
		{
			// Same function number and detail packing as UnLockPosition; the product code takes
			// the place of the lock serial number.
			return Submit(T2FuncCons.UnLockPosition, "申请解锁", out result, "fund_account", tradeAccount, "prod_code", goods_code,
				"unlock_amount", unLockedAmount, "long_detail", AddPack(null, longUnLockPositionDetail), "short_detail", AddPack(null, shortUnLockPositionDetail)) != null;
		}

		/// <summary>
		/// 持仓明细打包上送
		/// </summary>
		private static byte[] Add2Pack(object packer, List<HoldDetailModel> holds)
		{
			// The table name and its four columns define the XML that the long and short detail
			// fields carry.
			DataTable dt = new DataTable("HoldDetail");
			dt.Columns.Add("goods_code");
			dt.Columns.Add("order_no");
			dt.Columns.Add("direction");
			dt.Columns.Add("amount");
			// A null list is treated as empty, giving a table with a schema but no rows.
			foreach (HoldDetailModel hold in holds ?? new List<HoldDetailModel>())
			{
				// amount falls back to RemainAmount when it is null, e.g. amount null with
				// RemainAmount 5 writes 5. Values are stored as text, because columns added by
				// name alone are string columns.
				dt.Rows.Add(hold.GoodsCode, hold.OrderNo, hold.Direction, hold.amount ?? hold.RemainAmount);
			}
			return Pack(dt);
		}

		/// <summary>
		/// 锁定明细打包上送
		/// </summary>
		private static byte[] AddPack(object packer, List<LockedDetailModel> lockeds)
		{
			// Only two columns: the locked detail number and the amount to release.
			DataTable dt = new DataTable("LockedDetail");
			dt.Columns.Add("locked_detail_no");
			dt.Columns.Add("amount");
			// A null list is treated as empty, so the packed table has a schema and no rows.
			foreach (LockedDetailModel locked in lockeds ?? new List<LockedDetailModel>())
			{
				dt.Rows.Add(locked.LockedDetailNo, locked.Amount);
			}
			return Pack(dt);
		}

		/// <summary>
		/// 锁定查询
		/// </summary>
		public static bool LockPositionQuery(string lockedNo, OnReceivedDataTableDelegate callback)
		{
			// Same lock query function as QueryHoldLock, but filtered by serial_no instead of side
			// and product.
			return Send(T2FuncCons.QueryLock, "锁定查询", callback, "fund_account", Account, "serial_no", lockedNo);
		}

		/// <summary>
		/// 解锁查询
		/// </summary>
		public static bool UnLockQuery(string lockedNo, string lockedStatus, OnReceivedDataTableDelegate callback)
		{
			// The status filter is passed through as given, next to the lock serial number.
			return Send(T2FuncCons.QueryUnLock, "解锁查询", callback, "fund_account", Account, "serial_no", lockedNo, "status", lockedStatus);
		}

		/// <summary>
		/// 历史成交查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHistoryDeal(int begin, int end, OnReceivedDataTableDelegate callback)
		{
			// begin_date and end_date are sent as the integers passed in, with no checking or
			// conversion here.
			return Send(T2FuncCons.QueryHistoryDeal, "历史成交查询", callback, "fund_account", Account, "begin_date", begin, "end_date", end);
		}

		/// <summary>
		/// 历史成交查询2
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHistoryDeal(OnReceivedDataTableDelegate callback)
		{
			// Omits begin_date and end_date entirely rather than sending zeros.
			return Send(T2FuncCons.QueryHistoryDeal, "历史成交查询", callback, "fund_account", Account);
		}

		/// <summary>
		/// 历史委托查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHistoryOrder(int begin, int end, OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.QueryHistoryOrder, "历史委托查询", callback, "fund_account", Account, "begin_date", begin, "end_date", end);
		}

		/// <summary>
		/// 商品查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetGoosInfo(OnReceivedDataTableDelegate callback)
		{
			// Sends only the fund account; GetGoodsInfo adds a prod_code filter.
			return Send(T2FuncCons.QueryGoodsInfo, "商品查询", callback, "fund_account", Account);
		}

		/// <summary>
		/// 商品查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetGoodsInfo(OnReceivedDataTableDelegate callback, string goods_code)
		{
			return Send(T2FuncCons.QueryGoodsInfo, "商品查询", callback, "fund_account", Account, "prod_code", goods_code);
		}
		public static bool GetGoodsInfo2(string goods_code, out int result)
		{
			// Unlike GetGoodsInfo, no fund_account is sent with this synchronous query.
			DataTable dt = Sync(T2FuncCons.QueryGoodsInfo, "商品查询", "prod_code", goods_code);
			// result is the row count, and 0 on failure; a successful call with no rows also gives
			// 0 but returns true.
			result = dt == null ? 0 : dt.Rows.Count;
			return dt != null;
		}
		/// <summary>
		/// 提单查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool ReceiptQuery(string varietyCode, OnReceivedDataTableDelegate callback)
		{
			// Filters receipts by variety code for the default account.
			return Send(T2FuncCons.ReceiptQuery, "提单查询", callback, "fund_account", Account, "variety_code", varietyCode);
		}

		/// <summary>
		/// 申请质押
		/// </summary>
		/// <param name="goodsCode"></param>
		/// <param name="holdDetailNo"></param>
		/// <param name="holdAmount"></param>
		/// <param name="receiptNo"></param>
		public static bool SupportApply(string goodsCode, string holdDetailNo, decimal holdAmount, string receiptNo, out string result)
		{
			// Sends one pledge per call; SupportApply_local repeats this for a list.
			return Submit(T2FuncCons.SupportApply, "申请质押", out result, "fund_account", Account, "prod_code", goodsCode,
				"hold_detail_no", holdDetailNo, "amount", holdAmount, "receipt_no", receiptNo) != null;
		}

		/// <summary>
		/// 申请质押
		/// </summary>
		public static bool SupportApply_local(IList<SupportApplyItem> list, out string result)
		{
			// Starts empty, so a null or empty list returns true with an empty message.
			result = string.Empty;
			foreach (SupportApplyItem item in list ?? new List<SupportApplyItem>())
			{
				// Items are sent one by one in list order. The first failure stops the loop, and
				// result keeps that item's error; no later item is sent, and no call is made to
				// reverse items already submitted.
				if (!SupportApply(item.GoodsCode, item.HoldDetailNo, item.HoldAmount, item.ReceiptNo, out result))
				{
					return false;
				}
			}
			// After full success, result holds the success text of the last item.
			return true;
		}

		/// <summary>
		/// 撤销质押
		/// </summary>
		/// <param name="mortgageNo"></param>
		public static bool SupportRevoke(string mortgageNo, out string result)
		{
			// Revocation is keyed only by the pledge serial number, with Account as the fund
			// account.
			return Submit(T2FuncCons.SupportRevoke, "撤销质押", out result, "fund_account", Account, "serial_no", mortgageNo) != null;
		}

		/// <summary>
		/// 提交交收申请
		/// </summary>
		public static bool SubmitDeliveryApply(string tradeAccount, string code, string receiptCode, string deliverMode, decimal deliver_price, decimal amount, string entrust_bs, string is_middle, string settlementAccount, out string result)
		{
			// Every field is sent even when empty; deliver_price travels under the field name
			// "price".
			return Submit(T2FuncCons.DeliveryApplyEntrust, "提交交收申请", out result, "fund_account", tradeAccount, "prod_code", code,
				"receipt_no", receiptCode, "deliver_mode", deliverMode, "price", deliver_price, "amount", amount, "entrust_bs", entrust_bs,
				"is_middle", is_middle, "settlement_account", settlementAccount) != null;
		}

		/// <summary>
		/// 撤销交收
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="deliveryNo"></param>
		/// <param name="result"></param>
		public static bool RevokeDeliveryEntrust(string tradeAccount, string deliveryNo, out string result)
		{
			// The delivery request is identified by its serial number under the caller's account.
			return Submit(T2FuncCons.RevokeDeliveryEntrust, "撤销交收", out result, "fund_account", tradeAccount, "serial_no", deliveryNo) != null;
		}

		/// <summary>
		/// 查询交收
		/// </summary>
		/// <param name="stockCode"></param>
		/// <param name="entrustDirection"></param>
		/// <param name="callback"></param>
		public static bool QueryDelivery(string TtradeAccount, string stockCode, string entrustDirection, int begin, int end, OnReceivedDataTableDelegate callback)
		{
			// Uses the caller's account rather than Account, together with the direction and an
			// integer date range.
			return Send(T2FuncCons.QueryDelivery, "查询交收", callback, "fund_account", TtradeAccount, "prod_code", stockCode,
				"entrust_bs", entrustDirection, "begin_date", begin, "end_date", end);
		}
		/// <summary>
		/// 获取远期交收延指定天数的日期
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="goodsCode"></param>
		public static bool GetAdvanceDeliveryDate(OnReceivedDataTableDelegate callback, string goodsCode)
		{
			// No fund_account is sent, only the product code.
			return Send(T2FuncCons.AdvanceDeliveryDate, "获取远期交收日期", callback, "prod_code", goodsCode);
		}
		/// <summary>
		/// 库单查询
		/// </summary>
		/// <param name="stockType"></param>
		/// <param name="callback"></param>
		public static bool WarehouseReceiptQuery(string stockType, OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.WarehouseReceiptQuery, "库单查询", callback, "fund_account", Account, "stock_type", stockType);
		}

		/// <summary>
		/// 交割地查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetDeliveryPlaceQuery(OnReceivedDataTableDelegate callback)
		{
			// Sends no fields at all, so Keys and Values receive an empty array.
			return Send(T2FuncCons.DeliveryPlaceQuery, "交割地查询", callback);
		}

		/// <summary>
		/// 可用余额查询
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableBanlanceQuery(string tradeAccount, string code, OnReceivedDataTableDelegate callback)
		{
			// The caller's account and product code are sent; the reply arrives through callback.
			return Send(T2FuncCons.EnableBalanceQuery, "可用余额查询", callback, "fund_account", tradeAccount, "prod_code", code);
		}
		/// <summary>
		/// 可用余额查询同步-可用金额
		/// </summary>
		public static bool synEnableBanlanceQuery(string tradeAccount, out DataRow DataRow)
		{
			// Synchronous, and unlike EnableBanlanceQuery it sends no product code.
			DataTable dt = Sync(T2FuncCons.EnableBalanceQuery, "可用余额查询", "fund_account", tradeAccount);
			// Exposes only the first reply row; a failed call and an empty table both give null
			// and a false return.
			DataRow = dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
			return DataRow != null;
		}
		/// <summary>
		/// 可用余额查询同步-报单余额
		/// </summary>
		public static bool synReportBanlanceQuery(out DataRow DataRow)
		{
			// Same pattern on the order-balance function, using the Account property.
			DataTable dt = Sync(T2FuncCons.ReportBanlanceQuery, "报单余额查询", "fund_account", Account);
			DataRow = dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
			return DataRow != null;
		}

		/// <summary>
		/// 异地交割模式查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetTransDescInfo(OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.TransDescInfo, "异地交割模式查询", callback);
		}

		/// <summary>
		/// 可用数量查询
		/// </summary>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableAmountQuery(string account, string code, string EntrustDirection, decimal price, string MarkOrTransfer, OnReceivedDataTableDelegate callback)
		{
			// The price is sent as a decimal, and MarkOrTransfer goes under trans_mark.
			return Send(T2FuncCons.EnableAmountQuery, "可用数量查询", callback, "fund_account", account, "prod_code", code,
				"entrust_bs", EntrustDirection, "entrust_price", price, "trans_mark", MarkOrTransfer);
		}

		/// <summary>
		/// 获取单品种转让标志及转让/手续费
		/// </summary>
		/// <param name="code"></param>
		public static bool TransMarkInfoQuery(string code, string EntrustDirection, decimal price, decimal Amount, ref decimal swap_fee)
		{
			// Same request as QuerySwapFee, fixed to the Account property.
			DataTable dt = Sync(T2FuncCons.TransMarkQuery, "转让标志查询", "fund_account", Account, "prod_code", code,
				"entrust_bs", EntrustDirection, "entrust_price", price, "entrust_amount", Amount);
			// On failure, swap_fee keeps the caller's value, since it is only assigned on success.
			if (dt == null)
			{
				return false;
			}
			// Only swap_fee is read here; QuerySwapFee reads trans_mark from the same row as well.
			swap_fee = Convert.ToDecimal(dt.Rows[0]["swap_fee"]);
			return true;
		}
		public static bool TransMarkInfoQuery2(string code, string EntrustDirection, decimal price, decimal Amount, string tradeAccount, ref SwapFeeMode mode)
		{
			// Creating a model when null means this path always hands QuerySwapFee a non-null
			// mode, and the caller gets that instance back through ref.
			if (mode == null)
			{
				mode = new SwapFeeMode();
			}
			return QuerySwapFee(code, EntrustDirection, price, Amount, tradeAccount, mode);
		}

		public static bool TransMarkInfoQuery1(string code, string EntrustDirection, decimal price, decimal Amount, SwapFeeMode callback)
		{
			// callback is a SwapFeeMode filled in place; if it is null, the request is still sent
			// but the method returns false.
			return QuerySwapFee(code, EntrustDirection, price, Amount, Account, callback);
		}

		/// <summary>
		/// 可用数量查询
		/// </summary>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableAmountQuery(string account, string code, string EntrustDirection, string action_in, OnReceivedDataTableDelegate callback)
		{
			// Sends action_in in place of the price and transfer-mark fields of the other
			// overload.
			return Send(T2FuncCons.EnableAmountQuery, "可用数量查询", callback, "fund_account", account, "prod_code", code,
				"entrust_bs", EntrustDirection, "action_in", action_in);
		}

		/// <summary>
		/// 可用数量查询
		/// </summary>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableAmountQuery(string code, OnReceivedDataTableDelegate callback)
		{
			// Sends only the default account and the product code.
			return Send(T2FuncCons.EnableAmountQuery, "可用数量查询", callback, "fund_account", Account, "prod_code", code);
		}

		/// <summary>
		/// getVarietyCodeByGoodsCode
		/// </summary>
		/// <param name="code"></param>
		public static DataTable GetVarietyByGoodsCode(string code)
		{
			// Returns the raw reply table, or null when the call failed; no account field is sent.
			return Sync(T2FuncCons.GetVarietyByGoodsCode, "品种查询", "prod_code", code);
		}

		/// <summary>
		/// 委托撤单
		/// </summary>
		public static bool RevokeEntrust(string tradeAccount, string entrustNo, bool isShowErrorDialog, out string result)
		{
			// isShowErrorDialog only decides whether a failure is logged through
			// UcfContext.LogError; result and the return value are the same either way.
			bool ok = Submit(T2FuncCons.RevokeEntrust, "委托撤单", out result, "fund_account", tradeAccount, "entrust_no", entrustNo) != null;
			if (!ok && isShowErrorDialog)
			{
				UcfContext.LogError("撤单失败: " + result);
			}
			return ok;
		}

		/// <summary>
		/// 摆盘报单
		/// </summary>
		/// <param name="goodsCode"></param>
		/// <param name="holdDetailNo"></param>
		public static bool SubmitSwap(string marketId, string tradeAccount, string goodsCode, string holdBs, string holdDetailNo, string strIp, string strMac, decimal HoldAmount, bool isShowErrorDialog, out string result)
		{
			// The market id and the client ip and mac go with the hold detail and amount.
			bool ok = Submit(T2FuncCons.SubmitSwap, "摆盘报单", out result, "market_id", marketId, "fund_account", tradeAccount,
				"prod_code", goodsCode, "hold_bs", holdBs, "hold_detail_no", holdDetailNo, "ip", strIp, "mac", strMac, "amount", HoldAmount) != null;
			if (!ok && isShowErrorDialog)
			{
				UcfContext.LogError("摆盘报单失败: " + result);
			}
			return ok;
		}

		/// <summary>
		/// 转让标志及转让手续费
		/// </summary>
		private static bool QuerySwapFee(string code, string entrustDirection, decimal price, decimal amount, string tradeAccount, SwapFeeMode mode)
		{
			// The request is sent before mode is checked, so a null mode still costs a round trip
			// and then returns false.
			DataTable dt = Sync(T2FuncCons.TransMarkQuery, "转让标志查询", "fund_account", tradeAccount, "prod_code", code,
				"entrust_bs", entrustDirection, "entrust_price", price, "entrust_amount", amount);
			if (dt == null || mode == null)
			{
				return false;
			}
			// Both trans_mark and swap_fee come from the first reply row, with swap_fee converted
			// by Convert.ToDecimal.
			mode.TransMark = dt.Rows[0]["trans_mark"].ToString();
			mode.SwapFee = Convert.ToDecimal(dt.Rows[0]["swap_fee"]);
			return true;
		}

		/// <summary>
		/// 异步发送, fields 为 字段名, 值, 字段名, 值 ...
		/// </summary>
		private static bool Send(int funcNo, string funcName, OnReceivedDataTableDelegate callback, params object[] fields)
		{
			// ex exists only to satisfy the ref parameter and is not inspected afterwards. Success
			// is the bool returned by AsyncSendT2, and the data arrive later through callback.
			T2Exception ex = null;
			return T2Operate.AsyncSendT2(funcNo, funcName, T2Operate.Keys(fields), T2Operate.Values(fields), callback, ref ex);
		}

		/// <summary>
		/// 同步查询; 失败返回 null
		/// </summary>
		private static DataTable Sync(int funcNo, string funcName, params object[] fields)
		{
			string result;
			// The message is discarded, so callers of Sync learn only success versus failure,
			// through null.
			return Submit(funcNo, funcName, out result, fields);
		}

		/// <summary>
		/// 同步发送; 失败返回 null, result 为错误信息
		/// </summary>
		private static DataTable Submit(int funcNo, string funcName, out string result, params object[] fields)
		{
			T2Exception ex = null;
			// result starts empty, so it is assigned even if SyncSendT2 leaves it untouched.
			result = string.Empty;
			DataTable dt = T2Operate.SyncSendT2(funcNo, funcName, T2Operate.Keys(fields), T2Operate.Values(fields), ref ex, ref result);
			if (ex == null)
			{
				// On success, result is overwritten with the function label followed by the
				// success word, e.g. "撤销交收" gives "撤销交收成功"; on failure, it keeps the text
				// SyncSendT2 wrote.
				result = funcName + "成功";
			}
			// The table is returned only while ex stayed null; any exception object turns the
			// result into null, which is the failure signal every caller tests.
			return ex == null ? dt : null;
		}

		/// <summary>
		/// Writes the table together with its schema, so the bytes carry column names and types as
		/// well as rows; the stream is disposed after ToArray copies its contents.
		/// </summary>
		private static byte[] Pack(DataTable dt)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				dt.WriteXml(ms, XmlWriteMode.WriteSchema);
				return ms.ToArray();
			}
		}
	}
}
