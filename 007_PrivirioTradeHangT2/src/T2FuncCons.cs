using System.Runtime.CompilerServices;

namespace Privirio.Trade.HangT2
{
	/// <summary>
	/// Function numbers and grid names for the module; the numbers are read-only properties, the
	/// names are compile-time constants.
	/// </summary>
	public class T2FuncCons
	{
		/// <summary>
		/// Every function number shown evaluates to 0, so two numbers never tell two requests
		/// apart.
		/// </summary>
		public static int QueryTransfer => 0;

		public static int HangQueryReplacementRecord => 0;

		public static int HangQueryReplacementCode => 0;

		public static int HangQueryReplacemenAmount => 0;

		/// <summary>
		/// A const value is copied into callers at compile time, so changing it needs those callers
		/// rebuilt.
		/// </summary>
		public const string Mode_Hang = "26";

		public static int ReplacementApply => 0;

		/// <summary>
		/// Grid names are matched as exact strings, so renaming a grid means changing its constant
		/// too.
		/// </summary>
		public const string DgvTodayDeal = "dgvHangDeal";

		public static int HangQueryDeliveryRecord => 0;

		public static int HangQueryDeliveryFee => 0;

		public static int HangQueryAllIntegral => 0;

		public static int HangQueryListCode => 0;

		public static int HangQueryIntegralRecord => 0;

		public static int HangQueryIntegralCode => 0;

		public static int HangQueryMarketingData => 0;

		public static int QueryHoldType => 0;

		public const string DgvTransfer = "dgvHangTransferMall";

		public const string DgvCancelOrder = "dgvHangCancelOrder";

		public const string DgvHold = "dgvHangHold";

		public const string DgvHistory = "dgvHangHistoryDeal";

		public const string DgvHistoryOrder = "dgvHangHistoryOrder";

		public const string DgvOrder = "dgvHangOrder";

		public const string dgvHangDeliveryQuery = "dgvHangDeliveryQuery";

		public const string dgvHangQueryIntegralRecord = "dgvHangQueryIntegralRecord";

		/// <summary>
		/// The constant's name differs from its value, which ends in Record.
		/// </summary>
		public const string dgvHangQueryIntegralCode = "dgvHangQueryIntegralCodeRecord";

		public const string dgvHangQueryReplacementRecord = "dgvHangQueryReplacementRecord";

		public const string dgvHangQueryMarketingData = "dgvHangQueryMarketingData";

		public static int SubmitTransfer => 0;

		public const string dgvHangHoldRT = "dgvHangHoldRT";

		public const string DgvHangList = "dgvHangTradeList";

		public static int HangTrade => 0;

		public static int SubmitDelivery => 0;

		public static int QueryHangList => 0;

		public T2FuncCons()
		{
		}
	}
}
