/*
 * Holds the send settings for continuous entrusts, and a modify-style entrust that first revokes
 * the named old order, if there is one, and then submits the new one.
 */
using System.Globalization;
using COM.Model;

namespace Privirio.Continuous
{
	/// <summary>
	/// 连续交易发送委托的设置: 客户端委托编号的前缀; IsSendEntrustMsgToT2 为 -1 时冲指令不发送到 T2
	/// </summary>
	public static class ContinuousSendMsg
	{
		/// <summary>
		/// A single shared mutable instance, so every caller reads and writes the same settings.
		/// </summary>
		public static readonly EntrustSendParams eirtparams = new EntrustSendParams();

		public class EntrustSendParams
		{
			public string EntrustNoHead { get; set; } = string.Empty;

			public int IsSendEntrustMsgToT2 { get; set; }
		}
	}
}

namespace Privirio.Continuous.T2
{
	/// <summary>
	/// 连续交易委托 (修改指令): 先撤掉 CancelNo 所指委托的未成交部分, 再按新价格数量报单; 应答写在委托的 ReportResult
	/// </summary>
	public static class EntrustUfxManage
	{
		public static bool ConinuousEntrust(EntrustInfoModel entrust, int entrustType)
		{
			string result;
			// The new order is sent whatever the revoke returned, and result is reused, so
			// ReportResult ends up holding only the submit's text.
			if (!string.IsNullOrEmpty(entrust.CancelNo))
			{
				T2Service.RevokeEntrust(T2Service.Account, entrust.CancelNo, false, out result);
			}
			decimal price, amount;
			// A price or amount that does not parse becomes 0; parsing uses the invariant culture,
			// so "12.5" gives 12.5 whatever the machine's locale.
			decimal.TryParse(entrust.EntrustPrice, NumberStyles.Any, CultureInfo.InvariantCulture, out price);
			decimal.TryParse(entrust.EntrustAmount, NumberStyles.Any, CultureInfo.InvariantCulture, out amount);
			// TradeDirection "-1" maps to "2" and every other value maps to "1".
			bool ok = T2Service.SubmitEntrust(T2Service.Account, entrust.ProductA_CODE, "0", entrust.TradeDirection == "-1" ? "2" : "1", price, amount, null, string.Empty, out result);
			entrust.ReportResult = result;
			return ok;
		}
	}
}
