using System;
using System.Runtime.CompilerServices;
using TORREBEX.Communication;

namespace Privirio.Trade.HangT2
{
	/// <summary>
	/// Static entry points for the listed-goods module. Every method shown returns true and never
	/// invokes the callback it is given.
	/// </summary>
	public abstract class T2Func
	{
		/// <summary>
		/// Always succeeds with result set to null, so a caller cannot tell success from failure by
		/// either value.
		/// </summary>
		public static bool SubmitTransfer(string stockCode, string tradeAccount, string marketID, int amount, out string result)
		{
			result = null;
			return true;
		}

		public static bool QueryTransfer(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		public static bool QueryHistoryTransfer(string startDate, string endDate, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		public static bool QueryTodayDeal(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		/// <summary>
		/// The goosMode parameter defaults to an empty string and is not read here.
		/// </summary>
		public static bool QueryDeliveryFee(decimal amount, string code, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return true;
		}

		public static bool QueryAllIntegral(string tradeAccount, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return true;
		}

		public static bool QueryCodeList(string tradeAccount, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return true;
		}

		public static bool QueryIntegralCode(string code, string tradeAccount, OnReceivedDataTableDelegate callback, string goosMode = "")
		{
			return true;
		}

		public static bool QueryDeliveryRecord(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		public static bool QueryIntegralRecord(string tradeAccount, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		public static bool QueryReplacementRecord(string userId, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		public static bool QueryReplacementCode(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		public static bool QueryReplacementAmount(string code, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// Both out values are assigned before returning, as C# requires; errorNo is always 0 and
		/// result always null.
		/// </summary>
		public static bool ReplacementApply(string goodsCode, decimal amount, out string result, out int errorNo)
		{
			result = null;
			errorNo = 0;
			return true;
		}

		public static bool QueryMarketingData(OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		public static bool QueryHoldTypeData(string mode, OnReceivedDataTableDelegate callback, int postionInt = 0)
		{
			return true;
		}

		/// <summary>
		/// The index argument and the decimal startTime and endTime bounds are accepted but not
		/// read.
		/// </summary>
		public static bool QueryHangList(string code, string tradeAccount, decimal price, string entrustWay, int index, decimal startTime, decimal endTime, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// No argument is checked, so an empty or null address or phone still returns true with
		/// errorNo 0.
		/// </summary>
		public static bool SubmitDelivery(string goodsCode, string tradeUserId, string tradeUserName, string tradeAccount, decimal diliveryAmount, DateTime diliveryApplyDate, string diliveryType, string receiveAddress, string pickWay, string phone, string Memo, out string result, out int errorNo)
		{
			result = null;
			errorNo = 0;
			return true;
		}

		/// <summary>
		/// Returns true without reading any argument, so a zero amount or price is not rejected
		/// here.
		/// </summary>
		public static bool SubmitHangEntrust(string tradeAccount, string code, int amount, decimal price, string entrustBs, string listingDirection, string name_flag, string opp_entrust_no, string opp_trade_account, out string result, out int errorNo)
		{
			result = null;
			errorNo = 0;
			return true;
		}
	}
}
