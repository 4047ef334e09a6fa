using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using TORREBEX.Communication;

namespace Privirio.Trade.HangT2
{
	/// <summary>
	/// Static entry points for the listed-goods module: each builds a T2 request (numbers from
	/// T2FuncCons), sends it through COM.T2.T2Operate and hands the answer table to the callback,
	/// or the result text and error number to the out parameters. A query that returns false was
	/// not sent, and its callback does not come.
	/// </summary>
	public abstract class T2Func
	{
		/// <summary>
		/// 调入商城; on failure result holds the server's error text.
		/// </summary>
		public static bool SubmitTransfer(string stockCode, string tradeAccount, string marketID, int amount, out string result)
		{
			int errorNo;
			return Submit(T2FuncCons.SubmitTransfer, "调入商城", out result, out errorNo,
				"fund_account", tradeAccount, "prod_code", stockCode, "market_id", marketID, "amount", amount);
		}

		public static bool QueryTransfer(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Query(T2FuncCons.QueryTransfer, "查询调入商城", callback, postionInt);
		}

		/// <summary>
		/// 历史调入商城 (功能号 315433, 016 按此号取字段)
		/// </summary>
		public static bool QueryHistoryTransfer(string startDate, string endDate, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Query(315433, "查询历史调入商城", callback, postionInt, "begin_date", startDate, "end_date", endDate);
		}

		public static bool QueryTodayDeal(OnReceivedDataTableDelegate callback, int postionInt = 0, string entrustBs = "")
		{
			return Query(T2FuncPara.QueryTodayDeal, "查询挂牌当日成交", callback, postionInt, "entrust_bs", entrustBs);
		}

		public static bool QueryDeliveryFee(decimal amount, string code, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return Query(T2FuncCons.HangQueryDeliveryFee, "查询提货费用", callback, 0, "prod_code", code, "entrust_amount", amount, "goods_mode", goosMode);
		}

		public static bool QueryAllIntegral(string tradeAccount, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return Send(T2FuncCons.HangQueryAllIntegral, "查询积分", callback, "fund_account", tradeAccount, "goods_mode", goosMode);
		}

		public static bool QueryCodeList(string tradeAccount, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return Send(T2FuncCons.HangQueryListCode, "查询可提货商品", callback, "fund_account", tradeAccount, "goods_mode", goosMode);
		}

		public static bool QueryIntegralCode(string code, string tradeAccount, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return Send(T2FuncCons.HangQueryIntegralCode, "查询商品积分", callback, "fund_account", tradeAccount, "prod_code", code, "goods_mode", goosMode);
		}

		public static bool QueryDeliveryRecord(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Query(T2FuncCons.HangQueryDeliveryRecord, "查询提货记录", callback, postionInt);
		}

		public static bool QueryIntegralRecord(string tradeAccount, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Send(T2FuncCons.HangQueryIntegralRecord, "查询中奖记录", callback, "fund_account", tradeAccount,
				"position_str", postionInt, "request_num", T2Data.OnceQueryAmount);
		}

		public static bool QueryReplacementRecord(string userId, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Send(T2FuncCons.HangQueryReplacementRecord, "查询置换记录", callback, "user_id", userId,
				"position_str", postionInt, "request_num", T2Data.OnceQueryAmount);
		}

		public static bool QueryReplacementCode(OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.HangQueryReplacementCode, "查询可置换商品", callback);
		}

		public static bool QueryReplacementAmount(string code, OnReceivedDataTableDelegate callback)
		{
			return Query(T2FuncCons.HangQueryReplacemenAmount, "查询可置换数量", callback, 0, "prod_code", code);
		}

		/// <summary>
		/// errorNo is the server's error number (0 on success) and result its text.
		/// </summary>
		public static bool ReplacementApply(string goodsCode, decimal amount, out string result, out int errorNo)
		{
			return Submit(T2FuncCons.ReplacementApply, "置换申请", out result, out errorNo,
				"fund_account", GlobalData.Account, "user_id", GlobalData.UserId, "prod_code", goodsCode, "amount", amount);
		}

		public static bool QueryMarketingData(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Query(T2FuncCons.HangQueryMarketingData, "查询营销数据", callback, postionInt);
		}

		public static bool QueryHoldTypeData(string mode, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return Query(T2FuncCons.QueryHoldType, "查询持仓类型", callback, postionInt, "goods_mode", mode);
		}

		/// <summary>
		/// The open listings of all accounts for the code; index is the row offset.
		/// </summary>
		public static bool QueryHangList(string code, string tradeAccount, decimal price, string entrustWay, int index, decimal startTime, decimal endTime, OnReceivedDataTableDelegate callback)
		{
			return Send(T2FuncCons.QueryHangList, "查询挂牌列表", callback, "prod_code", code, "trade_account", tradeAccount,
				"entrust_price", price, "entrust_way", entrustWay, "position_str", index, "request_num", T2Data.OnceQueryAmount,
				"start_time", startTime, "end_time", endTime);
		}

		/// <summary>
		/// The server checks the arguments; a refusal comes back in errorNo and result.
		/// </summary>
		public static bool SubmitDelivery(string goodsCode, string tradeUserId, string tradeUserName, string tradeAccount, decimal diliveryAmount, DateTime diliveryApplyDate, string diliveryType, string receiveAddress, string pickWay, string phone, string Memo, out string result, out int errorNo)
		{
			return Submit(T2FuncCons.SubmitDelivery, "提货申请", out result, out errorNo,
				"prod_code", goodsCode, "user_id", tradeUserId, "user_name", tradeUserName, "fund_account", tradeAccount,
				"amount", diliveryAmount, "apply_date", diliveryApplyDate.ToString("yyyyMMdd"), "delivery_type", diliveryType,
				"receive_address", receiveAddress, "pick_way", pickWay, "phone", phone, "remark", Memo);
		}

		/// <summary>
		/// The server refuses a zero amount or price; the refusal comes back in errorNo and result.
		/// </summary>
		public static bool SubmitHangEntrust(string tradeAccount, string code, int amount, decimal price, string entrustBs, string listingDirection, string name_flag, string opp_entrust_no, string opp_trade_account, out string result, out int errorNo)
		{
			return Submit(T2FuncCons.HangTrade, "挂牌委托", out result, out errorNo,
				"fund_account", tradeAccount, "prod_code", code, "entrust_amount", amount, "entrust_price", price,
				"entrust_bs", entrustBs, "entrust_prop", T2FuncCons.Mode_Hang, "listing_direction", listingDirection,
				"name_flag", name_flag, "opp_entrust_no", opp_entrust_no, "opp_fund_account", opp_trade_account);
		}

		/// <summary>
		/// 当前账号的分页查询, 每页 T2Data.OnceQueryAmount 条
		/// </summary>
		private static bool Query(int funcNo, string funcName, OnReceivedDataTableDelegate callback, int postionInt, params object[] fields)
		{
			List<object> all = new List<object> { "fund_account", GlobalData.Account, "position_str", postionInt, "request_num", T2Data.OnceQueryAmount };
			all.AddRange(fields);
			return Send(funcNo, funcName, callback, all.ToArray());
		}

		/// <summary>
		/// 异步发送, fields 为 字段名, 值, 字段名, 值 ...
		/// </summary>
		private static bool Send(int funcNo, string funcName, OnReceivedDataTableDelegate callback, params object[] fields)
		{
			T2Exception ex = null;
			return T2Operate.AsyncSendT2(funcNo, funcName, T2Operate.Keys(fields), T2Operate.Values(fields), callback, ref ex);
		}

		/// <summary>
		/// 同步发送; 失败时 result 为错误信息, errorNo 为错误号
		/// </summary>
		private static bool Submit(int funcNo, string funcName, out string result, out int errorNo, params object[] fields)
		{
			T2Exception ex = null;
			result = string.Empty;
			T2Operate.SyncSendT2(funcNo, funcName, T2Operate.Keys(fields), T2Operate.Values(fields), ref ex, ref result);
			errorNo = ex == null ? 0 : ex.ErrorNo;
			if (ex == null)
			{
				result = funcName + "成功";
			}
			return ex == null;
		}
	}
}
