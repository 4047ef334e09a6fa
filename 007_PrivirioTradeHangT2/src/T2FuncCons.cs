/*
 * Holds the function numbers that T2Func sends, plus the grid names and answer field names used
 * with the replies. Each function number is an expression-bodied property that reads T2FuncPara on
 * every access. The string names are constants fixed at compile time.
 */
using System.Runtime.CompilerServices;

namespace Privirio.Trade.HangT2
{
	/// <summary>
	/// Function numbers and grid names for the module; the numbers are read from the T2FuncPara
	/// settings (config\HangT2FuncPara.xml), the names are compile-time constants.
	/// </summary>
	public class T2FuncCons
	{
		/// <summary>
		/// Each call of T2Func.QueryTransfer reads this again, so it always returns the current
		/// T2FuncPara value.
		/// </summary>
		public static int QueryTransfer => COM.XmlOperate.T2FuncPara.QueryTransfer;

		public static int HangQueryReplacementRecord => COM.XmlOperate.T2FuncPara.HangQueryReplacementRecord;

		public static int HangQueryReplacementCode => COM.XmlOperate.T2FuncPara.HangQueryReplacementCode;

		public static int HangQueryReplacemenAmount => COM.XmlOperate.T2FuncPara.HangQueryReplacemenAmount;

		/// <summary>
		/// T2Func.SubmitHangEntrust sends this as the entrust_prop field of every listing order.
		/// Because it is const, callers in other assemblies hold a copy of the value and must be
		/// rebuilt if it changes.
		/// </summary>
		public const string Mode_Hang = "26";

		public static int ReplacementApply => COM.XmlOperate.T2FuncPara.ReplacementApply;

		public const string DgvTodayDeal = "dgvHangDeal";

		public static int HangQueryDeliveryRecord => COM.XmlOperate.T2FuncPara.HangQueryDeliveryRecord;

		/// <summary>
		/// T2Func.QueryDeliveryFee sends this number through Query, so the request also carries the
		/// current account and paging fields.
		/// </summary>
		public static int HangQueryDeliveryFee => COM.XmlOperate.T2FuncPara.HangQueryDeliveryFee;

		public static int HangQueryAllIntegral => COM.XmlOperate.T2FuncPara.HangQueryAllIntegral;

		public static int HangQueryListCode => COM.XmlOperate.T2FuncPara.HangQueryListCode;

		/// <summary>
		/// T2Func.QueryIntegralRecord sends this number through Send with an explicit account
		/// rather than GlobalData.Account.
		/// </summary>
		public static int HangQueryIntegralRecord => COM.XmlOperate.T2FuncPara.HangQueryIntegralRecord;

		public static int HangQueryIntegralCode => COM.XmlOperate.T2FuncPara.HangQueryIntegralCode;

		public static int HangQueryMarketingData => COM.XmlOperate.T2FuncPara.HangQueryMarketingData;

		public static int QueryHoldType => COM.XmlOperate.T2FuncPara.QueryHoldType;

		public const string DgvTransfer = "dgvHangTransferMall";

		/// <summary>
		/// Settings name of the answer's output fields (as 015 names it for the spot-sale queries), and
		/// the transfer answer's fields: account, exchange, goods code, status, quantity.
		/// </summary>
		public const string LabOutParams = "T2OutPara";

		public const string EI_CACODE = "EI_CACODE";

		public const string EI_EXCH = "EI_EXCH";

		public const string EI_STCD = "EI_STCD";

		public const string EI_STNM = "EI_STNM";

		public const string EI_QTTY = "EI_QTTY";

		public const string DgvCancelOrder = "dgvHangCancelOrder";

		public const string DgvHold = "dgvHangHold";

		public const string DgvHistory = "dgvHangHistoryDeal";

		public const string DgvHistoryOrder = "dgvHangHistoryOrder";

		public const string DgvOrder = "dgvHangOrder";

		public const string dgvHangDeliveryQuery = "dgvHangDeliveryQuery";

		public const string dgvHangQueryIntegralRecord = "dgvHangQueryIntegralRecord";

		public const string dgvHangQueryIntegralCode = "dgvHangQueryIntegralCodeRecord";

		public const string dgvHangQueryReplacementRecord = "dgvHangQueryReplacementRecord";

		public const string dgvHangQueryMarketingData = "dgvHangQueryMarketingData";

		/// <summary>
		/// T2Func.SubmitTransfer sends this number synchronously, so the caller waits for the
		/// server's answer.
		/// </summary>
		public static int SubmitTransfer => COM.XmlOperate.T2FuncPara.SubmitTransfer;

		public const string dgvHangHoldRT = "dgvHangHoldRT";

		public const string DgvHangList = "dgvHangTradeList";

		/// <summary>
		/// Used for listing orders placed through T2Func.SubmitHangEntrust, which waits for the
		/// server's answer.
		/// </summary>
		public static int HangTrade => COM.XmlOperate.T2FuncPara.HangTrade;

		public static int SubmitDelivery => COM.XmlOperate.T2FuncPara.SubmitDelivery;

		/// <summary>
		/// T2Func.QueryHangList sends this with the row offset and page size
		/// T2Data.OnceQueryAmount.
		/// </summary>
		public static int QueryHangList => COM.XmlOperate.T2FuncPara.QueryHangList;

		public T2FuncCons()
		{
		}
	}
}
